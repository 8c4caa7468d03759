using System;
using System.Collections;

namespace WpfApplication2
{
    /// <summary>
    /// One move of the computer: a step, or a jump that goes on jumping while a jump is open from
    /// where it lands, as the board's clicks do. It keeps the squares it changes, the other squares
    /// its score reads, and a score weighed with PCPGrades.
    /// </summary>
    internal class PCPMove
    {
        private static int nextId = 0;

        public int movId;
        public ArrayList changesSq = new ArrayList();
        public ArrayList affectsSq = new ArrayList();
        // One PCPNext for each jump that follows the first landing square.
        private ArrayList jumps = new ArrayList();
        private int src;
        private int dst;
        private double score;

        //one-square step
        public PCPMove(PCPGrades grades, PCPBoard board, int src, int dst, int movId)
        {
            this.src = src;
            this.dst = dst;
            this.movId = movId < 0 ? nextId++ : movId;
            changesSq.Add(board.GetSq(src).Copy(0));
            changesSq.Add(board.GetSq(dst).Copy(Crown(dst, board.GetSqOcp(src))));
            Score(grades, board, 0);
        }

        //jump over capt to dst, then on while another jump is open
        public PCPMove(PCPGrades grades, PCPBoard board, int src, int capt, int dst, int movId)
        {
            this.src = src;
            this.dst = dst;
            this.movId = movId < 0 ? nextId++ : movId;
            int piece = board.GetSqOcp(src);
            // Jumped pieces stay on their squares until the move ends, so they block the landing
            // squares behind them and are never jumped twice.
            ArrayList taken = new ArrayList();
            PCPNext jump = new PCPNext(board, src, dst, capt);
            while (jump != null)
            {
                int landed = Crown(jump.dst, piece);
                changesSq.Add(board.GetSq(jump.src).Copy(0));
                changesSq.Add(board.GetSq(jump.capt).Copy(0));
                changesSq.Add(board.GetSq(jump.dst).Copy(landed));
                taken.Add(jump.capt);
                // A man crowned by a jump ends the move there.
                jump = landed == piece ? NextJump(board, jump.dst, piece, taken) : null;
                if (jump != null) jumps.Add(jump);
            }
            Score(grades, board, taken.Count);
        }

        private PCPNext NextJump(PCPBoard board, int cur, int piece, ArrayList taken)
        {
            // Men jump forward only, kings in all four directions.
            for (int d = 0; d < (Math.Abs(piece) == 2 ? 4 : 2); d++)
            {
                int capt = Stat.NextSq(cur, 1, piece > 0, d < 2, d % 2 == 0);
                int land = Stat.NextSq(cur, 2, piece > 0, d < 2, d % 2 == 0);
                if (land >= 0 && board.GetSqOcp(capt) * piece < 0 && !taken.Contains(capt)
                    && (land == src || board.GetSqOcp(land) == 0))
                    return new PCPNext(board, cur, land, capt);
            }
            return null;
        }

        private static int Crown(int sq, int piece)
        {
            if (piece == 1 && sq > 27) return 2;
            if (piece == -1 && sq < 4) return -2;
            return piece;
        }

        /// <summary>
        /// Capture, plus the worth of the piece where it ends up (PCPStay: square grade, defenders,
        /// edible and danger zone), less the source square's grade, plus blocked opponent men and
        /// free steps, less the opponent pieces that gain a step onto the square the move left.
        /// </summary>
        private void Score(PCPGrades grades, PCPBoard board, int captures)
        {
            PCPBoard after = board.Copy(changesSq);
            int fin = GetCaptMove() > 0 ? GetCaptMove(GetCaptMove() - 1) : dst;
            int piece = after.GetSqOcp(fin);
            bool white = piece > 0;
            score = grades.capture * captures
                + new PCPStay(grades, after, fin, movId).GetScore()
                - board.GetSqGrade(src, white, grades, Math.Abs(board.GetSqOcp(src)) == 2);
            for (int d = 0; d < 4; d++)
            {
                bool up = d < 2;
                int n = Stat.NextSq(fin, 1, white, up, d % 2 == 0);
                if (n >= 0)
                {
                    Affects(board, n);
                    if (up && after.GetSqOcp(n) == (white ? -1 : 1)) score += grades.block;
                    if (after.GetSqOcp(n) == 0 && (up || Math.Abs(piece) == 2)) score += grades.free;
                }
                n = Stat.NextSq(src, 1, white, up, d % 2 == 0);
                if (n >= 0)
                {
                    Affects(board, n);
                    if (after.GetSqOcp(src) == 0 && after.GetSqOcp(n) * piece < 0
                        && (up || Math.Abs(after.GetSqOcp(n)) == 2)) score -= grades.alley;
                }
            }
            Debug.Post("PCPMove", src + " to " + fin + " (" + movId + "): " + score, false, false, 0);
        }

        private void Affects(PCPBoard board, int id)
        {
            foreach (PCPSquare sq in changesSq) if (sq.GetId() == id) return;
            foreach (PCPSquare sq in affectsSq) if (sq.GetId() == id) return;
            affectsSq.Add(board.GetSq(id).Copy());
        }

        public int GetSrc()
        {
            return src;
        }
        public int GetDst()
        {
            return dst;
        }
        public double GetScore()
        {
            return score;
        }
        //number of landing squares after dst
        public int GetCaptMove()
        {
            return jumps.Count;
        }
        public int GetCaptMove(int a)
        {
            return ((PCPNext)jumps[a]).dst;
        }
    }
}
