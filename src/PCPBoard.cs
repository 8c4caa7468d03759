/*
 * Holds a 32-square checkers position as signed occupancy values and keeps running counters beside
 * it. Positive values count as white and negative as black, and magnitude 2 marks a promoted
 * piece. The constructor builds the squares from an int array and counts pieces. Move edits this
 * board in place and keeps the counters in step by hand. Both Copy overloads instead build a fresh
 * array and pass it through the constructor, which recounts everything. BalanceCheck turns the
 * counters into a small verdict code, and per-square scoring is left to PCPSquare.
 */
namespace WpfApplication2
{
    internal class PCPBoard
    {

        private PCPSquare[] board = new PCPSquare[32];
        /// <summary>
        /// Sum of all occupancy values, so a king counts twice; e.g. two white men and one black
        /// king give 1 + 1 - 2 = 0.
        /// </summary>
        private int pieceBalance = 0;
        private int piecesWhite = 0;
        private int piecesBlack = 0;
        private int piecesTotal = 0;

        //initialize from array
        public PCPBoard(int[] board)
        {

            // The board array needs at least 32 entries. Squares 0, 7, 8, 15, 16, 23, 24 and 31
            // get the corner flag, and 3, 4, 11, 12, 19, 20, 27 and 28 get the preCorner flag,
            // which PCPSquare.GetScore reads.
            for (int i = 0; i < 32; i++)
            {
                this.board[i] = new PCPSquare(i, board[i],
                        (i == 0 || i == 7 || i == 8 || i == 15 || i == 16 || i == 23 || i == 24 || i == 31),
                        (i == 28 || i == 20 || i == 12 || i == 4 || i == 3 || i == 11 || i == 19 || i == 27));
                pieceBalance += board[i];
                if (board[i] < 0)
                {
                    piecesBlack++;
                    piecesTotal++;
                }
                if (board[i] > 0)
                {
                    piecesWhite++;
                    piecesTotal++;
                }
            }
        }
        public int BalanceCheck()
        {
            // Adding the count difference to the occupancy sum weighs each man 2 and each king 3.
            // E.g. 3 white men and a king against 2 black men: pieceBalance = 5 - 2 = 3, so tmp =
            // 3 + 4 - 2 = 5.
            int tmp = pieceBalance + piecesWhite - piecesBlack;
            Debug.Post("PCPBoard", "BalanceCheck: tmp: " + tmp + " piecesBlack " + piecesBlack + " piecesWhite " + piecesWhite + " pieceBalance "+pieceBalance+ " piecesTotal " + piecesTotal, false, false, 3);
            // Checks run in order and the first match wins: 66 for equal counts with at most two
            // black pieces (an empty board included), then -2/-1 when white is ahead, 2/1 when
            // black is ahead, and 0 otherwise. The example above returns -2 through the right-hand
            // clause of the next test, since 4 - 2 > 1 with only two black pieces.
            if (piecesWhite - piecesBlack == 0 && piecesBlack <= 2) return 66;
            //White strongly prev
            if (tmp >= 7 && piecesBlack <= 3 || (piecesWhite - piecesBlack > 1 && piecesBlack <= 2)) return -2;
            //White prev
            if (tmp >= 5 && piecesBlack <= 4 || (piecesWhite - piecesBlack > 0 && piecesBlack <= 2)) return -1;
            //Black strongly prev
            if (tmp <= -7 && piecesWhite <= 3 || (piecesBlack - piecesWhite > 1 && piecesWhite <= 2)) return 2;
            //Black prev
            if (tmp <= -5 && piecesWhite <= 4 || (piecesBlack - piecesWhite > 0 && piecesWhite <= 2)) return 1;
            //Even position
            return 0;
        }

        /// <summary>
        /// Moves the piece from src to dst and promotes it on arrival. A dst outside 0..31 instead
        /// removes the piece at src and lowers the counters. The in-board branch leaves piece
        /// counts alone because a piece only changes square.
        /// </summary>
        public void Move(int src, int dst)
        {
            if (dst >= 0 && dst < 32)
            {
                board[dst].SetOcp(board[src].GetOcp());
                // A white man (1) reaching 28..31 becomes 2, and the balance rises by one to match
                // the new occupancy.
                if (dst > 27 && board[dst].GetOcp() == 1)
                {
                    board[dst].SetOcp(2);
                    pieceBalance ++;
                    Debug.Post("PCPBoard", "1 BALANCE = "+BalanceCheck(), false, false, 3);
                }
                // The same for a black man reaching 0..3: -1 becomes -2 and the balance drops by
                // one.
                if (dst < 4 && board[dst].GetOcp() == -1)
                {
                    board[dst].SetOcp(-2);
                    pieceBalance--;
                    Debug.Post("PCPBoard", "2 BALANCE = " + BalanceCheck(), false, false, 3);
                }
            } else
            {
                piecesTotal--;
                // Subtracting the occupancy keeps pieceBalance equal to the sum of the remaining
                // squares; e.g. removing a black king (-2) adds 2.
                pieceBalance -= board[src].GetOcp();
                if (board[src].GetOcp() < 0)
                    piecesBlack--;
                else if (board[src].GetOcp() > 0)
                    piecesWhite--;
                Debug.Post("PCPBoard", "3 BALANCE = " + BalanceCheck(), false, false, 3);
            }
            // src is cleared in both branches, after its value has been read above.
            board[src].SetOcp(0);
        }

        /// <summary>
        /// Applies the same rules as Move to a snapshot array, so this board is left unchanged and
        /// the returned board recounts its own totals. A dst outside 0..31 just empties src.
        /// </summary>
        public PCPBoard Copy(int src,int dst)
        {
            int[] newBoard = new int[32];
            for (int i = 0; i < 32; i++)
                newBoard[i] = board[i].GetOcp();

            if (dst >= 0 && dst < 32)
            {
                newBoard[dst] = newBoard[src];
                if (dst > 27 && newBoard[dst] == 1)
                    newBoard[dst] = 2;
                if (dst < 4 && newBoard[dst] == -1)
                    newBoard[dst] = -2;
            }
            newBoard[src] = 0;

            return new PCPBoard(newBoard);
        }
        /// <summary>
        /// Writes each PCPSquare in changes into the snapshot by its id, in list order, so a later
        /// entry for the same id wins. An empty list yields a plain copy.
        /// </summary>
        public PCPBoard Copy(System.Collections.ArrayList changes)
        {
            int[] newBoard = new int[32];
            int c = 0;
            for (; c < 32; c++)
                newBoard[c] = board[c].GetOcp();

          for(c = 0; c<changes.Count; c++)
                {
                    PCPSquare tmp = (PCPSquare)changes[c];
                    newBoard[tmp.GetId()] = tmp.GetOcp();
                }
            return new PCPBoard(newBoard);
        }

        public PCPSquare GetSq(int id)
        {
            return board[id];
        } 
        public int GetSqOcp(int id)
        {
            return board[id].GetOcp();
        }
        /// <summary>
        /// The side and king flags come from the caller, not from the occupancy stored on the
        /// square.
        /// </summary>
        public double GetSqGrade(int id, bool white, PCPGrades grades, bool isKing)
        {
            return board[id].GetScore(white, grades, isKing);
        }

        /// <summary>
        /// Produces "{ v0, v1, ..., v31 }" from the occupancy values.
        /// </summary>
        public override string ToString()
        {
            string ret = "{ ";
            for(int i =0; i < 32; i++)
                ret += GetSq(i).GetOcp() + (i < 31 ? ", " : " }");
            return ret;
        }
    }
}
