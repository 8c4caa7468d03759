using System;
using System.Windows;
using System.Windows.Media.Media3D;
using System.Collections;

namespace WpfApplication2
{
    /// <summary>
    /// Keeps the list of selections for one move: index 0 is the primary piece selection, and each
    /// later entry is a follow-on cell in a multi-jump.
    /// </summary>
    class GFXSelectList
    {
        public Point3D currentPt; //Current location of the mouse in 3D space
        public Point3D origPt;//Original point
        public GeometryModel3D model; //Current model to be shaded
        private DiffuseMaterial[] colours;
        private GFXCell[] gameCl;
        private GFXPiece[] whitePc;
        private GFXPiece[] blackPc;
        private GFXCaptCell whiteCpt;
        private GFXCaptCell blackCpt;
        private bool whiteTurn;
        private int pieceIndex = -1;
        private int moveType = -1;
        private int[] turnStatus;
        private ArrayList seList;

        //Given initial set up info, set everything up. Should be able to
        //just create instance from main program, and select based off cell index
        public GFXSelectList(Point3D spt, GeometryModel3D model3D, DiffuseMaterial[] colours, GFXCell[] gameCl, GFXPiece[] whitePc,
            GFXPiece[] blackPc, GFXCaptCell whiteCpt, GFXCaptCell blackCpt, bool whiteTurn)
        {
            currentPt = spt;
            origPt = new Point3D(currentPt.X, currentPt.Y, currentPt.Z);
            model = model3D;
            this.colours = colours;
            this.gameCl = gameCl;
            this.whitePc = whitePc;
            this.blackPc = blackPc;
            this.whiteCpt = whiteCpt;
            this.blackCpt = blackCpt;
            this.whiteTurn = whiteTurn;
            seList = new ArrayList();
        }

        public int GetSelPiece()
        {
            return pieceIndex;
        }

        public int GetSelRes()
        {
            // The result always comes from the primary selection, never from follow-on ones.
            if (seList.Count > 0)
                return GetSelection(0).selResult;
            else return -1;
        }

        public int GetCurrentCell()
        {
            if (seList.Count > 0)
                return (GetSelection(seList.Count - 1).cellIndex);
            else return -1;
        }

        public int GetPrimaryCell()
        {
            if (seList.Count > 0)
                return (GetSelection(0).cellIndex);
            else return -1;
        }

        public Vector3D GetVect()
        {
            return new Vector3D(currentPt.X - origPt.X, currentPt.Y - origPt.Y, currentPt.Z - origPt.Z);
        }

        public void SetPt(Point3D pt)
        {
            currentPt = pt;
        }

        public GFXSelect GetSelection(int index)
        {
            return (GFXSelect)seList[index];
        }

        //primary selection
        public void Select(int cellIndex, bool visible, int moveType, int[] turnStatus)
        {
            this.turnStatus = turnStatus;
            // The turn status is stored even when the cell index is negative and nothing is
            // selected.
            if (cellIndex < 0)
                return;

            this.moveType = moveType;

            //Clear Previous selections
            for (int a = seList.Count - 1; a >= 0; a--)
                GetSelection(a).ClearPrevSelect();
            if (seList.Count > 0)
                seList.RemoveRange(0, seList.Count);
            //if this selection is a capture move, act normally, else the move will be inhibited
            if (moveType > turnStatus[cellIndex])
                seList.Add(new GFXSelect(gameCl, whitePc, blackPc, whiteCpt, blackCpt, whiteTurn, cellIndex, visible, true, -1, false));
            else
                seList.Add(new GFXSelect(gameCl, whitePc, blackPc, whiteCpt, blackCpt, whiteTurn, cellIndex, visible, true, -1, true));
            
            if (visible)
                model.Material = colours[5];
            // The piece index is read after the new selection is built, so it reflects the piece
            // on the clicked cell even when no path exists.
            pieceIndex = gameCl[cellIndex].pieceIndex;//Always store correct piece index for deletion purposes
        }

        //Subordinate (left over) selections
        public void SubSelect(int cellIndex, bool visible)
        {
            if (cellIndex < 0)
                return;

            //Fill in subordinate cells
            int i = seList.Count - 1;
            GetSelection(i).FillSubSelect(6, visible);
            //Fill in original cell
            if (i == 0)
                GetSelection(0).FillMainSelect(5, visible);
            else GetSelection(i).FillMainSelect(6, visible);

            //Add the next to the selection list
            seList.Add(new GFXSelect(GetSelection(0), gameCl, whitePc, blackPc, whiteCpt, blackCpt, whiteTurn, cellIndex, visible, -1));

            //Fill the next cell
            if (visible)
                model.Material = colours[5];
        }

        //Clear previous selection
        public void Select()
        {
            for (int a = seList.Count - 1; a >= 0; a--)
                GetSelection(a).ClearPrevSelect();
            if (seList.Count > 0)
                seList.RemoveRange(0, seList.Count);
        }

        /// <summary>
        /// Searches from the primary selection outward and returns the first captured cell found.
        /// </summary>
        public int GetCaptId(int cellId)
        {
            int ret = -1;
            for (int a = 0; a < seList.Count; a++)
            {
                ret = GetSelection(a).GetCaptId(cellId);
                if (ret != -1) break;
            }
            return ret;
        }
    }
}
