/*
 * Stacks captured pieces at one spot. Each added piece raises the stack top by its msPt.Y, and
 * GetPoint returns the next free place above sPt. The ids of up to 12 held pieces are kept in pid,
 * and total counts them.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

using System.Xml.Linq;


namespace WpfApplication2
{
    class GFXCaptCell
    {
        private Point3D sPt = new Point3D(0, 0, 0);
        double top = 0;
        int total = 0;
        int[] pid = new int[12];

        public GFXCaptCell(Point3D sPt)
        {
            this.sPt = sPt;
        }
        public void AddPiece(GFXPiece piece)
        {
            top += piece.msPt.Y;
            // A thirteenth piece is not recorded; a message box is shown instead, though top still
            // grows.
            if (total > 11) MessageBox.Show("UH-OH SPAGHETTIOS!");
            else pid[total++] = piece.id;
            piece.Select();
        }
        public void Restore(GFXPiece[] pieces, int piece, GFXOpMan opList)
        {
            int a = 0;
            for (; a < 12; a++)        if (pid[a] == piece) break;
            if (a < 12)
            {
                if (a < 11)
                {
                    // The last-held piece is moved into the slot being freed and placed at once at
                    // the freed piece's spot.
                    opList.ReEat(pieces[pid[total - 1]], pieces[pid[a]].sPt);
                    pid[a] = pid[total - 1];
                }
                total--;
                top -= pieces[piece].msPt.Y;
            }

        }

        public Point3D GetPoint()
        {
            return new Point3D(sPt.X, sPt.Y + top, sPt.Z);
        }
    }
}
