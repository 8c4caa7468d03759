/*
 * Works out and shades the moves from one board cell by walking the four diagonals away from the
 * piece on it. Each diagonal's cells go into its own path array. The classification goes into
 * selResult: no move, plain moves, or a capture. The constructors fill those arrays by calling
 * calcPath four times and then grade the result. ClearPrevSelect later walks the same arrays to
 * undo every Select shading. GetCaptId reads them back to find which cell a capture landing jumps
 * over. FillMainSelect and FillSubSelect recolour what was recorded.
 */
using System;
using System.Windows.Media.Media3D;

namespace WpfApplication2
{
    class GFXSelect
    {
        /// <summary>
        /// In each path array, slot 0 holds a status (0 nothing usable, 1 a plain move, 2 a
        /// capture). Slots 1 to 7 hold cell indices, ended by the first -1.
        /// </summary>
        private int[] lf; //Path of selection to left-front
        private int[] rf; //Path of selection to right-front
        private int[] lb; //Path of selection to left-back
        private int[] rb; //Path of selection to right-back
        /// <summary>
        /// The last digit gives the colour and the rest gives the array slot. For example, 71 is
        /// blackPc[7] and 30 is whitePc[3].
        /// </summary>
        private int pieceIndex = -1; //Index of the piece
        public int cellIndex = -1; //Index of the cell
        private int column = -1; //Current column
        private int row = -1; //Current row
        /// <summary>
        /// Set to 0 when no path has a move, 1 when only plain moves exist, and 2 when any path
        /// holds a capture.
        /// </summary>
        public int selResult;
        /// <summary>
        /// True when built by the primary constructor and false when built by the subordinate one.
        /// </summary>
        public bool primary;
        private GFXCell[] gameCl;
        private GFXPiece[] whitePc;
        private GFXPiece[] blackPc;
        private GFXCaptCell whiteCpt;
        private GFXCaptCell blackCpt;
        private bool whiteTurn;
        /// <summary>
        /// When false, calcPath ends every path at its first slot, so no move is recorded.
        /// </summary>
        private bool enabled;

        private string rctoc(int r, int c) { return "bollocks"; }

        //Create shading for a new selection
        public GFXSelect(GFXCell[] gameCl, GFXPiece[] whitePc, GFXPiece[] blackPc, GFXCaptCell whiteCpt,
            GFXCaptCell blackCpt, bool whiteTurn, int cellIndex, bool visible, bool clear, int exclude, bool enabled)
        {
            this.gameCl = gameCl;
            this.whitePc = whitePc;
            this.blackPc = blackPc;
            this.whiteCpt = whiteCpt;
            this.blackCpt = blackCpt;
            this.whiteTurn = whiteTurn;
            this.cellIndex = cellIndex;
            this.enabled = enabled;

            // Slots 1 to 7 must start at -1 because calcPath relies on untouched slots to end a
            // path when it returns without writing a terminator.
            lf = new int[8];
            for (int a = 1; a < 8; a++) lf[a] = -1;
            rf = new int[8];
            for (int a = 1; a < 8; a++) rf[a] = -1;
            lb = new int[8];
            for (int a = 1; a < 8; a++) lb[a] = -1;
            rb = new int[8];
            for (int a = 1; a < 8; a++) rb[a] = -1;
            lf[0] = rf[0] = lb[0] = rb[0] = 0;
            primary = true;

            // At this point every path is empty and pieceIndex is -1, so this only resets the
            // shading of the given cell.
            if (clear)
                ClearPrevSelect();


            // The returned value packs row and column as row*10+column. For example, 53 gives row
            // 5 and column 3.
            int rc = Stat.itorc(cellIndex);// current cell integer to r & c conversion
            row = rc / 10;
            column = rc % 10;
            //Only calculate path and fill cells if a piece is on given cell
            if (gameCl[cellIndex].pieceIndex >= 0)
            {
                int piInd = gameCl[cellIndex].pieceIndex;//index of piece
                pieceIndex = piInd;

                // Black pieces search forward with up false and white pieces with up true, and the
                // left flag is mirrored between them. The forward flag is true only on the two
                // front paths.
                if (piInd % 10 == 1)
                {
                    calcPath(blackPc[piInd / 10], lf, true, false, true, visible, exclude, enabled);//Left-Front Path
                    calcPath(blackPc[piInd / 10], rf, false, false, true, visible, exclude, enabled);//Right-Front Path
                    calcPath(blackPc[piInd / 10], lb, true, true, false, visible, exclude, enabled);//Left-Back Path
                    calcPath(blackPc[piInd / 10], rb, false, true, false, visible, exclude, enabled);//Right-Back Path
                }
                else if (piInd % 10 == 0)
                {
                    calcPath(whitePc[piInd / 10], lf, false, true, true, visible, exclude, enabled);//Left-Front Path
                    calcPath(whitePc[piInd / 10], rf, true, true, true, visible, exclude, enabled);//Right-Front Path
                    calcPath(whitePc[piInd / 10], lb, false, false, false, visible, exclude, enabled);//Left-Back Path
                    calcPath(whitePc[piInd / 10], rb, true, false, false, visible, exclude, enabled);//Right-Back Path
                }
                // With no move in any direction, the piece and its cell take colour 7 instead of
                // 4.
                if (lf[0] == 0 && rf[0] == 0 && lb[0] == 0 && rb[0] == 0)
                {
                    selResult = 0;
                    //Fill piece selection
                    if (piInd % 10 == 1)
                        blackPc[piInd / 10].Select(7, visible);
                    else if (piInd % 10 == 0)
                        whitePc[piInd / 10].Select(7, visible);
                    FillMainSelect(7, visible);
                }
                else
                {
                    // A capture takes precedence: ClearPath un-shades and zeroes only the paths
                    // without one, so just capture paths stay marked.
                    if (lf[0] == 2 || rf[0] == 2 || lb[0] == 2 || rb[0] == 2)
                    {
                        ClearPath(lf);
                        ClearPath(rf);
                        ClearPath(lb);
                        ClearPath(rb);
                        selResult = 2;
                    }
                    else selResult = 1;
                    //Fill piece selection
                    if (piInd % 10 == 1)
                        blackPc[piInd / 10].Select(4, visible);
                    else if (piInd % 10 == 0)
                        whitePc[piInd / 10].Select(4, visible);
                    FillMainSelect(4, visible);
                }
            }
        }

        //Create shading for a subordinate selection
        public GFXSelect(GFXSelect parent, GFXCell[] gameCl, GFXPiece[] whitePc, GFXPiece[] blackPc, GFXCaptCell whiteCpt,
            GFXCaptCell blackCpt, bool whiteTurn, int cellIndex, bool visible, int exclude)
        {
            this.gameCl = gameCl;
            this.whitePc = whitePc;
            this.blackPc = blackPc;
            this.whiteCpt = whiteCpt;
            this.blackCpt = blackCpt;
            this.whiteTurn = whiteTurn;
            // A subordinate selection always computes paths and has no disabled mode.
            enabled = true;

            lf = new int[8];
            for (int a = 1; a < 8; a++) lf[a] = -1;
            rf = new int[8];
            for (int a = 1; a < 8; a++) rf[a] = -1;
            lb = new int[8];
            for (int a = 1; a < 8; a++) lb[a] = -1;
            rb = new int[8];
            for (int a = 1; a < 8; a++) rb[a] = -1;
            lf[0] = rf[0] = lb[0] = rb[0] = 0;
            primary = false;

            // The field has not been set yet and still holds its initial -1, so this clear does
            // not run.
            if (this.cellIndex >= 0)
                ClearPrevSelect();

            int rc = Stat.itorc(cellIndex);// current cell integer to r & c conversion
            row = rc / 10;
            column = rc % 10;

            // Assigned after the clear check, so later ClearPrevSelect and FillMainSelect calls
            // act on this new cell.
            this.cellIndex = cellIndex;
            //Only calculate path and fill cells if a piece is on given cell
            if (gameCl[cellIndex].pieceIndex >= 0)
            {
                int piInd = gameCl[cellIndex].pieceIndex;//index of piece
                pieceIndex = piInd;

                if (piInd % 10 == 1)
                {
                    calcPath(blackPc[piInd / 10], lf, true, false, true, visible, exclude, enabled);//Left-Front Path
                    calcPath(blackPc[piInd / 10], rf, false, false, true, visible, exclude, enabled);//Right-Front Path
                    calcPath(blackPc[piInd / 10], lb, true, true, false, visible, exclude, enabled);//Left-Back Path
                    calcPath(blackPc[piInd / 10], rb, false, true, false, visible, exclude, enabled);//Right-Back Path
                }
                else if (piInd % 10 == 0)
                {
                    calcPath(whitePc[piInd / 10], lf, false, true, true, visible, exclude, enabled);//Left-Front Path
                    calcPath(whitePc[piInd / 10], rf, true, true, true, visible, exclude, enabled);//Right-Front Path
                    calcPath(whitePc[piInd / 10], lb, false, false, false, visible, exclude, enabled);//Left-Back Path
                    calcPath(whitePc[piInd / 10], rb, true, false, false, visible, exclude, enabled);//Right-Back Path
                }
                // The classification and shading below are the same as in the primary constructor.
                if (lf[0] == 0 && rf[0] == 0 && lb[0] == 0 && rb[0] == 0)
                {
                    selResult = 0;
                    //Fill piece selection
                    if (piInd % 10 == 1)
                        blackPc[piInd / 10].Select(7, visible);
                    else if (piInd % 10 == 0)
                        whitePc[piInd / 10].Select(7, visible);
                    FillMainSelect(7, visible);
                }
                else
                {
                    if (lf[0] == 2 || rf[0] == 2 || lb[0] == 2 || rb[0] == 2)
                    {
                        ClearPath(lf);
                        ClearPath(rf);
                        ClearPath(lb);
                        ClearPath(rb);
                        selResult = 2;
                    }
                    else selResult = 1;
                    //Fill piece selection
                    if (piInd % 10 == 1)
                        blackPc[piInd / 10].Select(4, visible);
                    else if (piInd % 10 == 0)
                        whitePc[piInd / 10].Select(4, visible);
                    FillMainSelect(4, visible);
                }
            }
        }

        /// <summary>
        /// Tries lf, rf, lb, then rb, and the first path that answers wins. Returns -1 when no
        /// capture path contains cellId.
        /// </summary>
        public int GetCaptId(int cellId)
        {
            int ret = GetCapt(lf, cellId);
            if (ret == -1) ret = GetCapt(rf, cellId);
            if (ret == -1) ret = GetCapt(lb, cellId);
            if (ret == -1) ret = GetCapt(rb, cellId);
            return ret;
        }

        /// <summary>
        /// Only a capture path is searched. If cellId appears anywhere on it, the first occupied
        /// cell is returned, which is the jumped cell at slot 1 while the board is unchanged. For
        /// example, a path {2, 34, 45, -1, ...} with cellId 45 returns 34.
        /// </summary>
        private int GetCapt(int[] path, int cellId)
        {
            if (path[0] != 2)
                return -1;
            int ret = -1;
            bool flag = false;
            for (int a = 1; a < 8 && path[a] != -1; a++)
            {
                if (path[a] == cellId)
                {
                    flag = true; break;
                }
            }
            if (flag == true)
            {
                for (int a = 1; a < 8 && path[a] != -1; a++)
                {
                    if (gameCl[path[a]].pieceIndex > -1)
                    {
                        ret = path[a]; break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Status goes to 0 so FillSubSelect and GetCapt skip this path. The cell entries are kept,
        /// so ClearPrevSelect can still reset them later.
        /// </summary>
        private void ClearPath(int[] path)
        {
            if (path[0] != 2)
            {
                path[0] = 0;
                for (int a = 1; path[a] != -1; a++)
                    gameCl[path[a]].Select();
            }
        }

        //Clear previous selection
        public void ClearPrevSelect()
        {
            // Resets the shading of every recorded cell and of any piece on it, in the order lf,
            // lb, rf, rb. It then resets the main cell and the selected piece.
            int ind;
            for (int a = 1; a < 8 && lf[a] != -1; a++)
            {
                ind = gameCl[lf[a]].pieceIndex;
                if (ind >= 0)
                {
                    if (ind % 10 == 0)
                        whitePc[ind / 10].Select();
                    else blackPc[ind / 10].Select();
                }
                gameCl[lf[a]].Select();
                // Writing -1 back leaves the array empty, so a second call only touches the main
                // cell.
                lf[a] = -1;
            }
            for (int a = 1; a < 8 && lb[a] != -1; a++)
            {
                ind = gameCl[lb[a]].pieceIndex;
                if (ind >= 0)
                {
                    if (ind % 10 == 0)
                        whitePc[ind / 10].Select();
                    else blackPc[ind / 10].Select();
                }
                gameCl[lb[a]].Select();
                lb[a] = -1;
            }
            for (int a = 1; a < 8 && rf[a] != -1; a++)
            {
                ind = gameCl[rf[a]].pieceIndex;
                if (ind >= 0)
                {
                    if (ind % 10 == 0)
                        whitePc[ind / 10].Select();
                    else blackPc[ind / 10].Select();
                }
                gameCl[rf[a]].Select();
                rf[a] = -1;
            }
            for (int a = 1; a < 8 && rb[a] != -1; a++)
            {
                ind = gameCl[rb[a]].pieceIndex;
                if (ind >= 0)
                {
                    if (ind % 10 == 0)
                        whitePc[ind / 10].Select();
                    else blackPc[ind / 10].Select();
                }
                gameCl[rb[a]].Select();
                rb[a] = -1;
            }
            // All statuses return to 0 so nothing treats the old paths as moves.
            lf[0] = rf[0] = lb[0] = rb[0] = 0;

            //Clear main cell
            gameCl[cellIndex].Select();
            //clear piece
            if (pieceIndex >= 0)
            {
                // Same colour rule as elsewhere: a last digit of 0 means white, and anything else
                // means black.
                if (pieceIndex % 10 == 0)
                    whitePc[pieceIndex / 10].Select();
                else blackPc[pieceIndex / 10].Select();
            }
        }

        //Core path calculation function
        private void calcPath(GFXPiece selPiece, int[] path, bool left, bool up, bool forward, bool visible, int exclude, bool enabled)
        {
            //Start loop at current cell
            int tr = row;
            int tc = column;
            int tmp;// for swaping and computation purposes
            // The start row and column stay fixed, and step a names the a-th cell along the
            // diagonal. The loop ends at the first cell that decides the path: off the board,
            // empty, friendly, or an enemy.
            for (int a = 1; a < 8; a++)
            {
                // A disabled selection writes -1 into slot 1, which leaves the path empty with
                // status 0.
                if (Stat.boundCheck(tr, tc, a, left, up) == false || enabled == false)
                {
                    path[a] = -1;
                    return;
                }

                tmp = Stat.rctoi(Stat.rowNext(tr, a, up), Stat.colNext(tc, a, left));
                // An empty cell adds a move only when it is adjacent (a is 1) and the piece may
                // move that way. An empty cell beyond a capture ends the path unrecorded, and its
                // slot is still -1 from setup.
                if (gameCl[tmp].pieceIndex < 0)//If the cell is empty
                {
                    if (a == 1 &&//First time through loop and...
                        (forward || //The current piece is an original piece to the given turn, or..
                        selPiece.Crowned())) //The current piece is a crowned piece
                    {
                        gameCl[tmp].Select(4, visible);
                        path[a] = tmp;
                        // An existing capture status is not lowered to a plain move.
                        if (path[0] != 2)
                            path[0] = 1;
                    }
                    return;
                }
                // The exclude value is compared only with occupied cells, so the -1 passed by
                // callers never matches. Friendliness means the same last digit as the piece on
                // the start cell.
                if (exclude == gameCl[tmp].pieceIndex
                    || gameCl[tmp].pieceIndex % 10 == gameCl[Stat.rctoi(tr, tc)].pieceIndex % 10) //If cell has a friendly piece on it
                {
                    // The test reads as (a == 1 && forward) || Crowned(). The blocker is recorded
                    // with colour 7 but the status is left as it was, so only ClearPrevSelect
                    // later resets it.
                    if (a == 1 && forward == true || selPiece.Crowned()) //If forward or the piece is crowned
                    {
                        gameCl[tmp].Select(7, visible);
                        path[a] = tmp;
                        if (a < 7)
                            path[a + 1] = -1;
                    }
                    else path[a] = -1;
                    return;
                }
                // Once a capture is on this path, the next occupied cell ends the path as a
                // blocker, so no second jump is recorded along the same line.
                if (path[0] == 2)//If path contains a capture
                {
                    gameCl[tmp].Select(7, visible);
                    path[a] = tmp;
                    if (a < 7)
                        path[a + 1] = -1;
                    return;
                }

                //If that surrounding cell has an enemy on it, check surrounding cell +1
                if (Stat.boundCheck(tr, tc, a + 1, left, up))
                {
                    //Check if next surrounding cell is free
                    int tmpNxt = Stat.rctoi(Stat.rowNext(tr, a + 1, up), Stat.colNext(tc, a + 1, left));

                    //if the cell is free and forward is true, or...
                    //the cell is free and the piece is crowned and it wasn't just crowned...
                    if (gameCl[tmpNxt].pieceIndex < 0 && (forward == true ||
                        (selPiece.Crowned() == true && selPiece.JustCrowned() == false)))
                    {
                        // The jumped cell takes colour 6 and the landing cell colour 4. A piece
                        // crowned this turn can jump only in its forward directions.
                        gameCl[tmp].Select(6, visible);
                        path[a] = tmp;

                        //Fill in plus cell
                        gameCl[tmpNxt].Select(4, visible);
                        // The pre-increment stores the landing cell in the next slot and moves a
                        // past it. For example, with a at 1 the landing goes to slot 2 and the
                        // loop resumes at step 3.
                        path[++a] = tmpNxt;

                        path[0] = 2;
                        // Scanning goes on from the cell after the landing, so what lies beyond it
                        // can still be marked.
                        continue;
                    }
                    else
                    {
                        // The landing cell is occupied, or the jump is not allowed this way, so
                        // the enemy is recorded as a colour 7 blocker and the status is unchanged.
                        gameCl[tmp].Select(7, visible);
                        path[a] = tmp;
                        if (a < 7)
                            path[a + 1] = -1;
                    }
                    return;
                }
                else
                {
                    // The landing cell would be off the board, so the enemy only blocks.
                    gameCl[tmp].Select(7, visible);
                    path[a] = tmp;
                    if (a < 7)
                        path[a + 1] = -1;
                    return;
                }
            }
        }

        //Fills main cell with specified colour
        public void FillMainSelect(int colour, bool visible)
        {
            // Uses the colour code given by the caller, such as 7, 4, 5 or 6 in the shown calls.
            gameCl[cellIndex].Select(colour, visible);
        }

        //Fills entire selection path with specified colour
        public void FillSubSelect(int colour, bool visible)
        {
            int a = 0;
            // Paths with status 0 are skipped, which covers both empty paths and paths zeroed by
            // ClearPath. Recorded blockers and jumped cells are recoloured along with landing
            // cells.
            if (lf[0] != 0)//if a path was calculated in said direction
            {
                for (a = 1; a < 8 && lf[a] != -1; a++)
                {
                    gameCl[lf[a]].Select(colour, visible);
                }
            }
            if (lb[0] != 0)
            {
                for (a = 1; a < 8 && lb[a] != -1; a++)
                {
                    gameCl[lb[a]].Select(colour, visible);
                }
            }
            if (rf[0] != 0)
            {
                for (a = 1; a < 8 && rf[a] != -1; a++)
                {
                    gameCl[rf[a]].Select(colour, visible);
                }
            }
            if (rb[0] != 0)
            {
                for (a = 1; a < 8 && rb[a] != -1; a++)
                {
                    gameCl[rb[a]].Select(colour, visible);
                }
            }
        }
    }
}
