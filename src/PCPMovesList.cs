/*
 * Generates the candidate moves for both sides of a PCPBoard, with captures taking precedence, and
 * ranks the moving side's options into the index topChoice. The constructor reads the level from
 * the first element of prevCompMoves, fills both lists through CalcMoves, then runs CalcTop for
 * the side to move. CalcTop starts from each move's own score. From level 2 it subtracts PCPStay
 * penalties for the vacated source square and punishes a repeated move. From level 3 InterCheck,
 * through InterfsWith, InterfLoad and ReCalcMoves, measures how each candidate changes the value
 * of the other moves that share squares with it. cpuStays is filled in the level-2 pass and read
 * by InterfLoad, so that pass must run before InterCheck.
 */
using System;
using System.Collections;
using System.Linq;

namespace WpfApplication2
{
    internal class PCPMovesList
    {
        public PCPBoard board;
        private bool whiteTurn;
        private ArrayList whiteMoves;
        private ArrayList blackMoves;
        private PCPGrades grades;
        /// <summary>
        /// Element 0 is the level as a boxed int. The entry at Count-2 is read as a PCPMove for the
        /// repetition check.
        /// </summary>
        private ArrayList prevCompMoves;
        private int intLevel; //from level to number
        /// <summary>
        /// One PCPStay per move of the moving side, in list order, added during CalcTop's level-2
        /// pass and found by movId in GetStayListId. It stays empty at level 1 or when only one
        /// move exists.
        /// </summary>
        private ArrayList cpuStays = new ArrayList();
        /// <summary>
        /// Index into the moving side's list chosen by CalcTop, or -1 when that side has no move.
        /// </summary>
        public int topChoice = -1;
        public PCPMovesList(PCPGrades grades, PCPBoard board, ArrayList prevCompMoves, bool whiteTurn)
        {
            this.prevCompMoves = prevCompMoves;
            // An empty prevCompMoves throws here. The level gates the stay pass (above 1) and the
            // interference pass (above 2).
            intLevel = (int)prevCompMoves[0];
            this.board = board;
            this.grades = grades;
            this.whiteTurn = whiteTurn;
            Debug.Post("PCPMovesList", "------------------------------------------------------------------------FILL UP MOVES: WHITE", false, false, 1);
            whiteMoves = CalcMoves(true);
            Debug.Post("PCPMovesList", "------------------------------------------------------------------------FILL UP MOVES: BLACK", false, false, -3);
            blackMoves = CalcMoves(false);
            Debug.Post("PCPMovesList", "------------------------------------------------------------------------/FILL UP MOVES", false, false, -1);
            // The opponent's list is built in either case because InterCheck uses it as the set of
            // replies. topChoice stays -1 when the side to move has nothing.
            if (whiteTurn){
                if (whiteMoves.Count > 0)
                    topChoice = CalcTop(whiteMoves, blackMoves, true);
            } else {
                if (blackMoves.Count > 0)
                    topChoice = CalcTop(blackMoves, whiteMoves, false);
            }
        }
        /// <summary>
        /// Requires a non-empty cpuMoves, which the constructor ensures, because index 0 seeds
        /// topScore. All three arrays start at zero, so a pass skipped by the level adds nothing.
        /// </summary>
        private int CalcTop(ArrayList cpuMoves, ArrayList plrMoves, bool whiteTurn)
        {
            double[] FullScores = new double[cpuMoves.Count];
            double[] StayPenalty = new double[cpuMoves.Count];
            double[] InterfScores = new double[cpuMoves.Count];
            int topI=0;
            double topScore;
            double tmpScore;
            int i;

            for (i = 0; i < cpuMoves.Count; i++)
                FullScores[i] = GetSelection(i, whiteTurn).GetScore();
            if (intLevel > 1)
            {
                Debug.Post("PCPMovesList", "------------------------------------------------------------------------FILL UP STAYS: CPU", false, false, 1);
                // With a single move there is no choice to make, so stay penalties stay zero and
                // cpuStays stays empty.
                if (cpuMoves.Count > 1)
                for (i = 0; i < cpuMoves.Count; i++)
                {
                    PCPMove tmpMov = (PCPMove)cpuMoves[i];
                    // GetSelection with whiteTurn reads the same list as cpuMoves, so this is the
                    // source square of move i.
                    PCPStay tmpSt = new PCPStay(grades, board, GetSelection(i, whiteTurn).GetSrc(), tmpMov.movId);
                    cpuStays.Add(tmpSt);
                    StayPenalty[i] = tmpSt.GetScore();
                    Debug.Post("PCPMovesList", "*** FullScores[" + i + "] = " + FullScores[i], false, false, 1);

                    // Each protected square the stay reports is re-scored as a PCPStay on the
                    // board after the move, and the lowest of those scores is taken off the
                    // penalty. E.g. a penalty of 4 with protected re-scores 3 and 1 becomes 4 - 1
                    // = 3.
                    if(tmpSt.GetProt() > 0)
                    {
                        double lowest = 0;
                        for(int j = 0; j < tmpSt.GetProt();j ++)
                        {
                            Debug.Post("PCPMovesList", "PCPSTAY for: " + tmpMov.GetSrc() + " to "+tmpMov.GetDst()+"(" + tmpSt.GetProtId(j) + ")", false, false, 1);
                            PCPBoard tmpB = board.Copy(tmpMov.changesSq);
                            PCPStay tmpPSt = new PCPStay(grades, tmpB, tmpSt.GetProtId(j), tmpMov.movId);
                            Debug.UnTab();
                            // j == 0 seeds lowest with the first score, so a positive first value
                            // is not masked by the initial 0.
                            if (j == 0 || tmpPSt.GetScore() < lowest)
                                lowest = tmpPSt.GetScore();
                        }
                        StayPenalty[i] -= lowest;
                    }

                    // More than two entries are needed because slot 0 holds the level. The move at
                    // Count-2 is matched by src and dst, and a match costs 5 points.
                    if (prevCompMoves.Count > 2)
                    {
                        PCPMove PrevMove = (PCPMove)prevCompMoves[prevCompMoves.Count-2];
                        PCPMove CurMove = (PCPMove)cpuMoves[i];
                        if (PrevMove.GetSrc() == CurMove.GetSrc()
                    && PrevMove.GetDst() == CurMove.GetDst())
                        {
                            FullScores[i] -= 5;
                            Debug.Post("PCPMovesList", "-5 for repetition", false, false, 0);
                        }
                    }
                    Debug.Post("PCPMovesList", "*** FullScores[" + i + "] = " + FullScores[i] + " - "+StayPenalty[i]
                        +" = "+(FullScores[i]-StayPenalty[i]), false, false, -1);
                }
                Debug.Post("PCPMovesList", "------------------------------------------------------------------------/FILL UP STAYS: CPU", false, false, -1);

            }
            if (intLevel > 2)
            {
                Debug.Post("PCPMovesList", "------------------------------------------------------------------------FILL UP INTERCHECK: CPU", false, false, 1);
                InterCheck(InterfScores, cpuMoves, plrMoves);
                Debug.Post("PCPMovesList", "------------------------------------------------------------------------/FILL UP INTERCHECK: CPU", false, false, -1);
            }

            // The combined score is FullScores - StayPenalty + InterfScores. The first move seeds
            // the maximum, and later moves must beat it strictly or win the tie vote below.
            topScore = FullScores[0] - StayPenalty[0] + InterfScores[0];
            Debug.Post("PCPMovesList", 0 + ": " + FullScores[0] + " - " + StayPenalty[0] + " + " + InterfScores[0] + " = " + topScore, false, false, 1);
            for (i = 1; i < cpuMoves.Count; i++)
            {


                tmpScore = FullScores[i] - StayPenalty[i] + InterfScores[i];
                Debug.Post("PCPMovesList", i + ": " + FullScores[i] + " - " + StayPenalty[i] + " + " + InterfScores[i] + " = " + tmpScore
                    +" vs "+topScore, false, false, 0);
                if (tmpScore > topScore)
                {
                    topI = i;
                    topScore = tmpScore;
                }
                else if (tmpScore == topScore)
                {
                    // Equal totals go to a vote. Each component where move i is strictly higher
                    // counts +1, and anything else counts -1. Move i wins only on a positive sum.
                    // E.g. full 10 vs 8, penalty 3 vs 1, interference equal gives +1 +1 -1 = 1, so
                    // move i is taken.
                    int fullgrade = 0;
                    if (FullScores[i] > FullScores[topI]) { fullgrade++; } else { fullgrade--; }
                    if (StayPenalty[i] > StayPenalty[topI]) { fullgrade++; } else { fullgrade--; }
                    if (InterfScores[i] > InterfScores[topI]) { fullgrade++; } else { fullgrade--; }
                    if (fullgrade > 0) topI = i;
                }
                Debug.UnTab();
            }
            Debug.UnTab();
            return topI;
        }
        /// <summary>
        /// Divides each CPU move's interference sum by the number of moves on both sides and halves
        /// it. E.g. a sum of 6 with 3 CPU moves and 1 player move gives 6 / 4 / 2 = 0.75. total is
        /// at least 1 because cpuMoves is non-empty.
        /// </summary>
        private void InterCheck(double[] InterfScores, ArrayList cpuMoves, ArrayList plrMoves)
        {
            int total = cpuMoves.Count + plrMoves.Count;
            Debug.Post("PCPMovesList", "InterCheck", false, false, 1);
            int i;
            double tmpInter;

            for (i = 0; i < cpuMoves.Count; i++)
            {
                Debug.Post("PCPMovesList", "*** List[" + i + "]:", false, false, 1);
                tmpInter = (InterfsWith((PCPMove)cpuMoves[i], cpuMoves, plrMoves)) / total;
                Debug.Post("PCPMovesList", "InterfScores[" + ( i) + "] = " + tmpInter + " / 2 = " + tmpInter / 2, false, false, 0);
                InterfScores[i] = tmpInter / 2;
                Debug.UnTab();
            }
            Debug.UnTab();
        }

        /// <summary>
        /// Collects the CPU moves, then the player moves, that overlap the candidate, along with
        /// stays for the CPU ones. It then revalues them all on the board after the candidate.
        /// ReCalcMoves relies on this CPU-first order to tell the two groups apart.
        /// </summary>
        private double InterfsWith(PCPMove move,
            ArrayList cpuMoves, ArrayList plrMoves)
        {
            Debug.Post("PCPMovesList", "InterfsWith", false, false, 1);
            ArrayList tmpMovesBlock = new ArrayList();
            ArrayList tmpStaysBlock = new ArrayList();
            InterfLoad(move, cpuMoves, tmpMovesBlock, tmpStaysBlock, true);
            InterfLoad(move, plrMoves, tmpMovesBlock, tmpStaysBlock, false);
            PCPBoard tmpBoard = board.Copy(move.changesSq);
            Debug.UnTab();
            return ReCalcMoves(tmpBoard, tmpMovesBlock, tmpStaysBlock);
        }
        /// <summary>
        /// Linear search by movId, returning -1 when no stay matches.
        /// </summary>
        private int GetStayListId(int movId)
        {
            for (int i = 0; i < cpuStays.Count; i++)
            {
               PCPStay tmpSt = (PCPStay) cpuStays[i];
                Debug.Post("PCPMovesList", "GetStayListId: "+tmpSt.movId+" == "+movId, false, false, 3);
                if (tmpSt.movId == movId) return i;
             }
            return -1;
        }
        /// <summary>
        /// Appends only when no entry has the same movId, so a move reached through several shared
        /// squares is listed once; AddToStays does the same for stays.
        /// </summary>
        private void AddToMoves(PCPMove move, ArrayList list)
        {
            for(int i = 0; i< list.Count; i++)
            {
               PCPMove tmpMove = (PCPMove)list[i];
                if (tmpMove.movId == move.movId) return;
            }
            list.Add(move);
        }
        private void AddToStays(PCPStay stay, ArrayList list)
        {
            Debug.Post("PCPMovesList","AddToStays", false, false, 1);
            for (int i = 0; i < list.Count; i++)
            {
                PCPStay tmpStay = (PCPStay)list[i];
                if (tmpStay.movId == stay.movId)
                {
                    Debug.UnTab();
                    return;
                }
            }
            list.Add(stay);
            Debug.UnTab();
        }
        /// <summary>
        /// A move from movList is picked up when one of its changed squares, or else one of its
        /// affected squares, has the id of a square the candidate changes. The candidate itself,
        /// matched by src and dst, is skipped. Stays are copied only for CPU moves that have one in
        /// cpuStays.
        /// </summary>
        public void InterfLoad(PCPMove move, 
            ArrayList movList, ArrayList movListNew, ArrayList stayListNew, bool cpu)
        {
            Debug.Post("PCPMovesList", "InterfLoad " + cpu, false, false, 1);
            for (int j = 0; j < movList.Count; j++)
            {
                PCPMove tmpMov = (PCPMove)movList[j];

                if (tmpMov.GetSrc() == move.GetSrc()
                    && tmpMov.GetDst() == move.GetDst()) continue;

                PCPSquare sq;
                int stayId;
                // flag is set by the first direct overlap and not reset for later candidate
                // squares, so after that only changesSq is searched. Any repeat additions are
                // absorbed by AddToMoves.
                bool flag = false;
                for (int x = 0; x < move.changesSq.Count;x++)
                {
                    sq = (PCPSquare)move.changesSq[x];
                    int moveSqId = sq.GetId();
                    for (int y = 0; y < tmpMov.changesSq.Count; y++)
                    {
                        sq = (PCPSquare)tmpMov.changesSq[y];
                        int tmpMovSqID = sq.GetId();
                        if (moveSqId == tmpMovSqID) 
                        {
                            flag = true;
                            AddToMoves(tmpMov, movListNew);
                            Debug.Post("PCPMovesList", cpu+" && GetStayListId(tmpMov.movId) = "+GetStayListId(tmpMov.movId), false, false, 1);
                            if (cpu && (stayId = GetStayListId(tmpMov.movId)) >= 0)
                                AddToStays(
                                    (PCPStay)cpuStays[stayId]
                                    , stayListNew);
                            Debug.UnTab();
                            break;
                        }
                    }
                    if (!flag)
                    for (int k = 0; k < tmpMov.affectsSq.Count; k++)
                {
                        sq = (PCPSquare)tmpMov.affectsSq[k];
                        int tmpMovSqID = sq.GetId();
                        if (moveSqId == tmpMovSqID)
                    {
                        AddToMoves(tmpMov, movListNew);
                            Debug.Post("PCPMovesList", cpu + " && GetStayListId(tmpMov.movId) = " + GetStayListId(tmpMov.movId), false, false, 1);
                        if (cpu && (stayId = GetStayListId(tmpMov.movId)) >= 0)
                                AddToStays(
                                (PCPStay)cpuStays[stayId], 
                                    stayListNew);
                            Debug.UnTab();
                        break;
                    }
                }
                }
            }
            Debug.UnTab();
        }
 
        /// <summary>
        /// white picks the list, and index is not range-checked here.
        /// </summary>
        public PCPMove GetSelection(int index, bool white)
        {
            if (white)
                return (PCPMove)whiteMoves[index];
            return (PCPMove)blackMoves[index];
        }

        /// <summary>
        /// Rechecks each affected move on newBoard and sums how its value changed. A blocked CPU
        /// move subtracts its old score, and a surviving one adds its move and stay gains. Player
        /// moves use the opposite signs, so a candidate that weakens the opponent raises the
        /// result.
        /// </summary>
        private double ReCalcMoves(PCPBoard newBoard, 
            ArrayList movesList,
            ArrayList staysList)
        {
            double ret = 0;
            Debug.Post("PCPMovesList", "ReCalcMoves(LIST) "+staysList.Count, false, false, 1);
            ArrayList newMoves = new ArrayList();
            PCPMove tmpMov;
            PCPMove NewMove;
            PCPStay tmpStay;
            PCPStay NewStay;
            int dst;
            int cur;
            bool white;
            bool right;
            bool corner;
            bool block;
            bool cpu = true;
            for(int i = 0; i < movesList.Count; i++)
            {
                // The first staysList.Count entries count as CPU moves and pair with staysList by
                // index. With an empty staysList the flag drops at i == 0, and every entry counts
                // as a player move.
                if (i == staysList.Count) cpu = false;

                block = false;
                tmpMov = (PCPMove)movesList[i];
                NewMove = tmpMov;

                // Colour and direction come from the original board, because the source square may
                // differ on newBoard.
                white = board.GetSqOcp(tmpMov.GetSrc()) > 0;
                right = tmpMov.GetDst() > tmpMov.GetSrc() ? white : !white;
                // A move with more than two changed squares is treated as a capture. corner
                // records whether the two-step NextSq with last argument true lands on dst, and
                // cur then holds the one-step square; for other moves cur is -1.
                corner = Stat.NextSq(tmpMov.GetSrc(), tmpMov.changesSq.Count > 2 ? 2 : 1, white, right, true) == tmpMov.GetDst();
                
                cur = tmpMov.changesSq.Count > 2 ? Stat.NextSq(tmpMov.GetSrc(), 1, white, right, corner) : -1;

                // A move whose source square changed value on newBoard is blocked outright.
                if (newBoard.GetSqOcp(tmpMov.GetSrc()) == board.GetSqOcp(tmpMov.GetSrc()))
                {
                        // Place after 2x foe
                        if(cur >= 0)
                        {
                        // If the jumped square still holds a foe, the capture is rebuilt when its
                        // landing is still empty. If the jumped square is now empty, the move
                        // shrinks to a one-step move onto it. Anything else blocks.
                        if (IsFoe(white,newBoard.GetSqOcp(cur)))
                        {
                            if (newBoard.GetSqOcp(tmpMov.GetDst()) == 0)
                                NewMove = new PCPMove(grades, newBoard, tmpMov.GetSrc(), cur, tmpMov.GetDst(), tmpMov.movId);
                            else block = true;
                        }// Place after 1x ally
                        else if (newBoard.GetSqOcp(cur) == 0)
                            NewMove = new PCPMove(grades, newBoard, tmpMov.GetSrc(), cur, tmpMov.movId);
                        else block = true;
                    }
                        else
                    {
                        // Place after 2x empt
                        if (newBoard.GetSqOcp(tmpMov.GetDst()) == 0)
                            NewMove = new PCPMove(grades, newBoard, tmpMov.GetSrc(), tmpMov.GetDst(), tmpMov.movId);
                        //Eating move
                        else if (IsFoe(white, newBoard.GetSqOcp(tmpMov.GetDst())))
                        {
                            // A simple move whose target now holds a foe becomes a capture that
                            // lands one step further along the same line. It is blocked if that
                            // square is off the board or occupied.
                            cur = tmpMov.GetDst();
                            int tmpSq = Stat.NextSq(cur, 1, white, right, corner);
                            dst = tmpSq;
                            if (tmpSq >= 0
                                && newBoard.GetSqOcp(dst) == 0
                                )
                                NewMove = new PCPMove(grades, newBoard, tmpMov.GetSrc(), cur, dst, tmpMov.movId);
                            else block = true;
                        }
                        else block = true;
                    }
                }else block = true;
                // E.g. a CPU move with old score 5 and old stay 2 that now scores 6 with stay 1
                // adds 6 - 5 + 1 - 2 = 0.
                if(cpu)
                {
                    Debug.Post("PCPMovesList", "CPU", false, false, 1);
                    tmpStay = (PCPStay)staysList[i];
                    // The stay is recomputed on newBoard even when blocked, but it is only used in
                    // the unblocked branch.
                    NewStay = new PCPStay(grades, newBoard, tmpMov.GetSrc(), tmpMov.movId);
                    if (block)
                    {
                        Debug.Post("PCPMovesList", "blocked= -(" + tmpMov.GetScore() + ")", false, false, 0);
                        ret -= tmpMov.GetScore();
                    }
                    else
                    {
                        Debug.Post("PCPMovesList", "RECALC RES = (" + NewMove.GetScore() + " - " + tmpMov.GetScore()
                            + ") + (" + NewStay.GetScore() + " - " + tmpStay.GetScore() + ")", false, false, 0);
                        ret += NewMove.GetScore() - tmpMov.GetScore()
                              + NewStay.GetScore() - tmpStay.GetScore();
                    }
                    Debug.UnTab();
                }else 
                {
                    Debug.Post("PCPMovesList", "NOT CPU", false, false, 0);
                    // For a player move a block adds its old score, and a surviving move subtracts
                    // its score gain.
                    if (block)
                    {
                        ret += tmpMov.GetScore();
                    }
                    else
                    {
                        ret -= NewMove.GetScore() - tmpMov.GetScore();
                    }
                }
            }
            Debug.Post("PCPMovesList", "/ReCalcMoves(LIST)", false, false, -1);
            return ret;
        }

        /// <summary>
        /// Each piece of the side tries the two NextSq directions with the fourth argument true,
        /// and magnitude-2 pieces also try the two with it false. A foe on the neighbouring square,
        /// with an empty square two steps on, yields a capture through that foe and sets
        /// captureFound.
        /// </summary>
        private ArrayList CalcMoves(bool white)
        {
            Debug.Post("PCPMovesList", "CalcMoves(" + white + ")", false, false, 1);
            ArrayList ret = new ArrayList();
            ArrayList emptMoves = new ArrayList();

            int i,s;
            bool captureFound = false;
            for (i = 0; i < 32; i++)
            {
                s = board.GetSqOcp(i);
                if ((white && s > 0) || (!white && s < 0))
                {
                    int src = i;
                    int dst;
                    dst = Stat.NextSq(src, 1, white, true, true);
                    {
                        if (dst >= 0)
                        {
                            if (board.GetSqOcp(dst) == 0)
                            {
                                // Simple moves are only buffered, as src and dst pairs, while no
                                // capture is known.
                                if (!captureFound)
                                {
                                    emptMoves.Add(src);
                                    emptMoves.Add(dst);
                                }
                                    
                            }else if(IsFoe(white, board.GetSqOcp(dst))
                                && Stat.NextSq(src, 2, white, true, true) >= 0
                                && board.GetSqOcp(Stat.NextSq(src, 2, white, true, true)) == 0){
                                    captureFound = true;
                                    Debug.Post("PCPMovesList", "*** list["+ret.Count + "]", false, false, 1);
                                    // The capture records src, the jumped square and the landing
                                    // square, with -1 passed as movId.
                                    ret.Add(new PCPMove(grades, board, src, dst, Stat.NextSq(src, 2, white, true, true),-1));
                                    Debug.UnTab();
                                }
                        }
                        dst = Stat.NextSq(src, 1, white, true, false);
                        {
                            if (dst >= 0)
                            {
                                if (board.GetSqOcp(dst) == 0)
                                {
                                    if (!captureFound)
                                    {
                                        emptMoves.Add(src);
                                        emptMoves.Add(dst);
                                    }
                                }
                                else if (IsFoe(white, board.GetSqOcp(dst))
                                    && Stat.NextSq(src, 2, white, true, false) >= 0
                                    && board.GetSqOcp(Stat.NextSq(src, 2, white, true, false)) == 0)
                                {
                                    captureFound = true;
                                    Debug.Post("PCPMovesList", "*** list[" + ret.Count + "]", false, false, 1);
                                    ret.Add(new PCPMove(grades, board, src, dst, Stat.NextSq(src, 2, white, true, false),-1));
                                    Debug.UnTab();
                                }
                            }
                        }
                        //if on board type 2
                        if (Math.Abs(board.GetSqOcp(i)) == 2)
                        {
                            dst = Stat.NextSq(src, 1, white, false, true);
                            {
                                if (dst >= 0)
                                {
                                    if (board.GetSqOcp(dst) == 0)
                                    {
                                        if (!captureFound)
                                        {
                                            emptMoves.Add(src);
                                            emptMoves.Add(dst);
                                        }
                                    }
                                    else if (IsFoe(white, board.GetSqOcp(dst))
                                        && Stat.NextSq(src, 2, white, false, true) >= 0
                                        && board.GetSqOcp(Stat.NextSq(src, 2, white, false, true)) == 0)
                                    {
                                        captureFound = true;
                                        Debug.Post("PCPMovesList", "*** list[" + ret.Count + "]", false, false, 1);
                                        ret.Add(new PCPMove(grades, board, src, dst, Stat.NextSq(src, 2, white, false, true),-1));
                                        Debug.UnTab();
                                    }
                                }
                            }
                            dst = Stat.NextSq(src, 1, white, false, false);
                            {
                                if (dst >= 0)
                                {
                                    if (board.GetSqOcp(dst) == 0)
                                    {
                                        if (!captureFound)
                                        {
                                            emptMoves.Add(src);
                                            emptMoves.Add(dst);
                                        }
                                    }
                                    else if (IsFoe(white, board.GetSqOcp(dst))
                                        && Stat.NextSq(src, 2, white, false, false) >= 0
                                        && board.GetSqOcp(Stat.NextSq(src, 2, white, false, false)) == 0)
                                    {
                                        captureFound = true;
                                        Debug.Post("PCPMovesList", "*** list["+ret.Count + "]", false, false, 1);
                                        ret.Add(new PCPMove(grades, board, src, dst, Stat.NextSq(src, 2, white, false, false),-1));
                                        Debug.UnTab();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Once any capture exists, all buffered simple moves are dropped, including those
            // found before it, so the list holds captures only. Otherwise each buffered pair
            // becomes a PCPMove, in the order found.
            if (!captureFound)
            {
                for (i = 0; i + 1 < emptMoves.Count; i += 2)
                {
                    int src = (int)emptMoves[i];
                    int dst = (int)emptMoves[i + 1];
                    Debug.Post("PCPMovesList", "*** list["+ret.Count + "]", false, false, 1);
                    ret.Add(new PCPMove(grades, board, src, dst, -1));
                    Debug.UnTab();
                }
            }
            Debug.Post("PCPMovesList", "/CalcMoves(" + white + ")", false, false, -1);
            return ret;
        }
        /// <summary>
        /// Zero, an empty square, is never a foe for either side.
        /// </summary>
        private bool IsFoe(bool whiteTurn, int val)
        {
            if (whiteTurn)
                return val < 0;
            return val > 0;
        }

        private PCPMove ListGet(ArrayList list, int id)
        {
            return (PCPMove)list[id];
        }

    }
}
