/*
 * Holds one board square: its positions, its colour, the index of the piece on it (-1 once
 * emptied) and its 3D model. The model's material is switched between entries of the shared
 * colours array to mark or clear a selection.
 */
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

using System.Xml.Linq;

namespace WpfApplication2
{
    class GFXCell
    {
        public Point3D sPt;
        public Point3D msPt;

        public int colourIndex;
        public int pieceIndex;

        public GeometryModel3D model3D;
        public DiffuseMaterial[] colours;

        public int selected = -1;

        public GFXCell(Point3D sPt, Point3D msPt, int colour, int pieceIndex, DiffuseMaterial[] colours)
        {
            this.sPt = new Point3D(sPt.X, sPt.Y, sPt.Z);
            this.msPt = new Point3D(msPt.X, msPt.Y, msPt.Z);
            colourIndex = colour;
            this.pieceIndex = pieceIndex;
            this.colours = colours;
        }
        /// <summary>
        /// The marking colour is recorded in every case, but the cell is repainted only when
        /// visible is true.
        /// </summary>
        public void Select(int colour, bool visible)
        {
            selected = colour;
            if (visible)    this.model3D.Material = this.colours[colour];
        }
        public void Select()
        {
            // Clears the mark with -1 and repaints the cell in its own colour.
            selected = -1;
            this.model3D.Material = this.colours[colourIndex];
        }
        public void RemPc()
        {
            pieceIndex = -1;
        }
        public void AddPc(int pieceIndex)
        {
            this.pieceIndex = pieceIndex;
        }
    }
}
