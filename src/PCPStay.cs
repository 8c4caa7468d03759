using System;
using System.Collections;

namespace WpfApplication2
{
    /// <summary>
    /// What the piece on one square is worth if it stays there: the square's grade, plus def for
    /// each own piece behind it, less edible when an opponent can jump it, less dz for each
    /// opponent piece next to it.
    /// </summary>
    internal class PCPStay
    {
        public int movId;
        private double score;
        // Squares behind the piece, where an attacker from the front would have to land, that hold
        // an own piece.
        private ArrayList prot = new ArrayList();

        public PCPStay(PCPGrades grades, PCPBoard board, int sq, int movId)
        {
            this.movId = movId;
            int piece = board.GetSqOcp(sq);
            bool white = piece > 0;
            score = board.GetSqGrade(sq, white, grades, Math.Abs(piece) == 2);
            bool edible = false;
            for (int d = 0; d < 4; d++)
            {
                bool up = d < 2, left = d % 2 == 0;
                int n = Stat.NextSq(sq, 1, white, up, left);
                if (n < 0) continue;
                int val = board.GetSqOcp(n);
                if (val * piece < 0)
                {
                    score -= grades.dz;
                    // A man jumps only forward, toward this piece from its front; a king from any
                    // side. The square beyond this piece must be empty.
                    int land = Stat.NextSq(sq, 1, white, !up, !left);
                    if ((up || Math.Abs(val) == 2) && land >= 0 && board.GetSqOcp(land) == 0)
                        edible = true;
                }
                else if (val * piece > 0 && !up) prot.Add(n);
            }
            score += grades.def * prot.Count - (edible ? grades.edible : 0);
        }

        public double GetScore()
        {
            return score;
        }
        public int GetProt()
        {
            return prot.Count;
        }
        public int GetProtId(int j)
        {
            return (int)prot[j];
        }
    }
}
