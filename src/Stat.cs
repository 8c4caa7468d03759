/*
 * Builds WPF mesh models for a board, a highlight frame, a single square and a round piece, and
 * converts between square numberings. No mesh shares vertices: AddSquarePts and addCylPts append
 * triangle points, and each builder then adds indices 0 to count-1 in order, so the index count
 * must match the points added. The 32 playable squares are numbered 0 to 31, four per row. rctoi
 * and itorc convert to and from row and column, and NextSq uses them for diagonal moves.
 * BoardToPieces and PiecesToBoard convert between a 32-square array and two 12-slot piece lists.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace WpfApplication2
{
    /*
     * Static methods to create model geometries and record board occupancies
     */

    class Stat
    {
        /// <summary>
        /// The number of vertices in one quad from AddSquarePts; builders multiply it by their quad
        /// count to size the index list.
        /// </summary>
        static int pts = 6; //2 triangles x 3 points = 6 points

        // add 6 points to model (points) of square surface specified by surface centre (s) and dimensions (ms)
        // high indicates normal to face from centre faces outwards (towards light source)
        public static void AddSquarePts(Point3DCollection points, Point3D s, Point3D ms, bool high)
        {
            // The zero component of ms picks the plane, and X is tested before Y; if neither is
            // zero, the quad lies flat at s.Z and ms.Z is ignored. high only reverses the corner
            // order, and WPF treats counter-clockwise corners as the front face, so it flips which
            // side is lit.
            Point3D[] pt = new Point3D[4];
           
            /*
                p 0   1 c
                    x 

                3 h   2 e
            dir = up
            */
            if (ms.X == 0)
            {
                if (high)
                {
                    //point index suggests printing order
                    pt[0] = new Point3D(s.X, s.Y + ms.Y / 2, s.Z + ms.Z / 2);
                    pt[1] = new Point3D(s.X, s.Y - ms.Y / 2, s.Z + ms.Z / 2);
                    pt[2] = new Point3D(s.X, s.Y - ms.Y / 2, s.Z - ms.Z / 2);
                    pt[3] = new Point3D(s.X, s.Y + ms.Y / 2, s.Z - ms.Z / 2);
                }
                else
                {
                    pt[0] = new Point3D(s.X, s.Y + ms.Y / 2, s.Z - ms.Z / 2);
                    pt[1] = new Point3D(s.X, s.Y - ms.Y / 2, s.Z - ms.Z / 2);
                    pt[2] = new Point3D(s.X, s.Y - ms.Y / 2, s.Z + ms.Z / 2);
                    pt[3] = new Point3D(s.X, s.Y + ms.Y / 2, s.Z + ms.Z / 2);
                }

            }
            else if (ms.Y == 0)
            {
                if (high)
                {
                    pt[0] = new Point3D(s.X - ms.X / 2, s.Y, s.Z + ms.Z / 2);
                    pt[1] = new Point3D(s.X + ms.X / 2, s.Y, s.Z + ms.Z / 2);
                    pt[2] = new Point3D(s.X + ms.X / 2, s.Y, s.Z - ms.Z / 2);
                    pt[3] = new Point3D(s.X - ms.X / 2, s.Y, s.Z - ms.Z / 2);
                }
                else
                {
                    // ms.Y is zero in this branch, so s.Y + ms.Y equals s.Y; these corners run in
                    // the reverse order of the high branch.
                    pt[0] = new Point3D(s.X - ms.X / 2, s.Y + ms.Y, s.Z + ms.Z / 2);
                    pt[1] = new Point3D(s.X - ms.X / 2, s.Y + ms.Y, s.Z - ms.Z / 2);
                    pt[2] = new Point3D(s.X + ms.X / 2, s.Y + ms.Y, s.Z - ms.Z / 2);
                    pt[3] = new Point3D(s.X + ms.X / 2, s.Y + ms.Y, s.Z + ms.Z / 2);
                }
            }
            else
            {
                if (high)
                {
                    pt[0] = new Point3D(s.X - ms.X / 2, s.Y - ms.Y / 2, s.Z);
                    pt[1] = new Point3D(s.X + ms.X / 2, s.Y - ms.Y / 2, s.Z);
                    pt[2] = new Point3D(s.X + ms.X / 2, s.Y + ms.Y / 2, s.Z);
                    pt[3] = new Point3D(s.X - ms.X / 2, s.Y + ms.Y / 2, s.Z);
                }
                else
                {
                    pt[0] = new Point3D(s.X - ms.X / 2, s.Y - ms.Y / 2, s.Z);
                    pt[1] = new Point3D(s.X - ms.X / 2, s.Y + ms.Y / 2, s.Z);
                    pt[2] = new Point3D(s.X + ms.X / 2, s.Y + ms.Y / 2, s.Z);
                    pt[3] = new Point3D(s.X + ms.X / 2, s.Y - ms.Y / 2, s.Z);
                }
            }

            // The two triangles (0,1,2) and (0,2,3) share corners 0 and 2, so both keep the
            // winding of the four corners.
            points.Add(pt[0]);
            points.Add(pt[1]);
            points.Add(pt[2]);
            points.Add(pt[0]);
            points.Add(pt[2]);
            points.Add(pt[3]);
        }

        public static GeometryModel3D NewBoardModel(Point3D s, Point3D ms, double bdRim, DiffuseMaterial[] colours)
        {
            // The model is a box of size ms with an inner floor at s.Y, a rim of width bdRim
            // raised to s.Y + ms.Y, and 32 squares at rim height.
            int i = 0;
            Point3DCollection vPoints = new Point3DCollection();
            Int32Collection triangleIndices = new Int32Collection();
            Point3D st = new Point3D(0, 0, 0);
            Point3D es = new Point3D(0, 0, 0);

            //points are added in this order to make calc normals simpler
            //edge surfaces
            st.X = s.X - ms.X / 2 + bdRim / 2;
            // The four rim strips are each ms minus bdRim long and offset by half a rim, so
            // together they tile the frame corner to corner without overlap. With ms.X = ms.Z = 10
            // and bdRim = 1, the first strip is centred at X = s.X - 4.5, Z = s.Z + 0.5 and spans
            // Z from s.Z - 4 to s.Z + 5; the second strip covers the corner left open.
            st.Y = s.Y + ms.Y;
            st.Z = s.Z + bdRim / 2;
            es.X = bdRim;
            es.Y = 0;
            es.Z = ms.Z - bdRim;
            AddSquarePts(vPoints, st, es, true);

            st.X = s.X - bdRim / 2;
            st.Z = s.Z - ms.Z / 2 + bdRim / 2;
            es.X = ms.X - bdRim;
            es.Z = bdRim;
            AddSquarePts(vPoints, st, es, true);

            st.X = s.X + ms.X / 2 - bdRim / 2;
            st.Z = s.Z - bdRim / 2;
            es.X = bdRim;
            es.Z = ms.Z - bdRim;
            AddSquarePts(vPoints, st, es, true);

            st.X = s.X + bdRim / 2;
            st.Z = s.Z + ms.Z / 2 - bdRim / 2;
            es.X = ms.X - bdRim;
            es.Z = bdRim;
            AddSquarePts(vPoints, st, es, true);

            //top
            st.X = s.X;
            // es.Y is still 0, so this is one flat quad of full board size at s.Y, wound the
            // opposite way to the rim strips.
            st.Y = s.Y;
            st.Z = s.Z;
            es.X = ms.X;
            es.Z = ms.Z;
            AddSquarePts(vPoints, st, es, false);

            //edge surfaces' remaining faces of looking backwards
            st.X = s.X - ms.X / 2;
            // From here es.Y = ms.Y, so each wall spans s.Y to s.Y + ms.Y. The walls at s.Z ± ms.Z
            // / 2 have no zero component in X or Y and fall through to the flat-Z branch of
            // AddSquarePts. Opposite walls take opposite high values, so they face opposite ways.
            st.Y = s.Y + ms.Y / 2;
            st.Z = s.Z;
            es.X = 0;
            es.Y = ms.Y;
            es.Z = ms.Z;
            AddSquarePts(vPoints, st, es, false);

            st.X = s.X;
            st.Z = s.Z - ms.Z / 2;
            es.X = ms.X;
            es.Z = 0;
            AddSquarePts(vPoints, st, es, false);

            st.X = s.X + ms.X / 2;
            st.Z = s.Z;
            es.X = 0;
            es.Z = ms.Z;
            AddSquarePts(vPoints, st, es, true);

            st.X = s.X;
            st.Z = s.Z + ms.Z / 2;
            es.X = ms.X;
            es.Z = 0;
            AddSquarePts(vPoints, st, es, true);

            // Nine quads so far: four strips, the floor and four walls. Adding or removing an
            // AddSquarePts call above means changing this count, or the indices fall out of step
            // with the points.
            i += pts * 9;

            //the 32 playing squares, 4 per row
            /*
             l = 1 / 8 of the board inside the rim*/
            double l = (ms.X - bdRim * 2) / 8;
            // Counts the squares still to place in the current row; at zero the row ends and the
            // next row's start is chosen.
            int flip = 4;
            bool toRight = true;
            // Rows start at Z = s.Z + 3.5l and drop by l each time, down to s.Z - 3.5l for the
            // eighth row. Centres in a row are 2l apart and start at s.X - 2.5l on even rows and
            // s.X - 3.5l on odd rows. With l = 1, row 0 sits at X -2.5, -0.5, 1.5, 3.5 and row 1
            // at -3.5, -1.5, 0.5, 2.5.
            double stZ = s.Z + l * 3.5;
            double stX = s.X - l * 2.5;

            // The squares sit at the rim-top height, and with es.Y = 0 each one is a flat quad.
            st.Y = s.Y + ms.Y;
            es.X = l;
            es.Y = 0;
            es.Z = l;

            for (int x = 0; x < 32; x++)
            {
                st.X = stX;
                st.Z = stZ;

                AddSquarePts(vPoints, st, es, true);

                i += pts;

                if (--flip == 0)
                {
                    flip = 4;
                    stZ -= l;
                    if (toRight)
                    {
                        toRight = false;
                        stX = s.X - l * 3.5;
                    }
                    else
                    {
                        toRight = true;
                        stX = s.X - l * 2.5;
                    }
                }
                else
                    stX += l * 2;
            }

            // i is now 54 + 32 * 6 = 246, one index for each stored point.
            for (int x = 0; x < i; x++)
                triangleIndices.Add(x);

            MeshGeometry3D qGeometry = new MeshGeometry3D();
            qGeometry.Positions = vPoints;
            qGeometry.TriangleIndices = triangleIndices;

            GeometryModel3D qModel = new GeometryModel3D();
            qModel.Geometry = qGeometry;
            qModel.Material = colours[0];

            return qModel;
        }

        //used for selected piece square and mover highlighting
        public static GeometryModel3D NewSelectModel(Point3D s, Point3D ms, double rim, DiffuseMaterial[] colours)
        {
            // The same rim strips and outer walls as NewBoardModel, with no floor or squares, plus
            // four inner walls set in by rim; this gives a hollow square frame of twelve quads, so
            // i ends at 72.
            int i = 0;
            Point3DCollection vPoints = new Point3DCollection();
            Int32Collection triangleIndices = new Int32Collection();
            Point3D st = new Point3D();
            Point3D es = new Point3D();


            //points are added in this order to make calc normals simpler
            //edge surfaces
            st.X = s.X - ms.X / 2 + rim / 2;
            st.Y = s.Y + ms.Y;
            st.Z = s.Z + rim / 2;
            es.X = rim;
            es.Y = 0;
            es.Z = ms.Z - rim;
            AddSquarePts(vPoints, st, es, true);

            st.X = s.X - rim / 2;
            st.Z = s.Z - ms.Z / 2 + rim / 2;
            es.X = ms.X - rim;
            es.Z = rim;
            AddSquarePts(vPoints, st, es, true);

            st.X = s.X + ms.X / 2 - rim / 2;
            st.Z = s.Z - rim / 2;
            es.X = rim;
            es.Z = ms.Z - rim;
            AddSquarePts(vPoints, st, es, true);

            st.X = s.X + rim / 2;
            st.Z = s.Z + ms.Z / 2 - rim / 2;
            es.X = ms.X - rim;
            es.Z = rim;
            AddSquarePts(vPoints, st, es, true);

            //edge surfaces' remaining faces of looking backwards
            st.X = s.X - ms.X / 2;
            st.Y = s.Y + ms.Y / 2;
            st.Z = s.Z;
            es.X = 0;
            es.Y = ms.Y;
            es.Z = ms.Z;
            AddSquarePts(vPoints, st, es, false);

            st.X = s.X;
            st.Z = s.Z - ms.Z / 2;
            es.X = ms.X;
            es.Z = 0;
            AddSquarePts(vPoints, st, es, false);

            st.X = s.X + ms.X / 2;
            st.Z = s.Z;
            es.X = 0;
            es.Z = ms.Z;
            AddSquarePts(vPoints, st, es, true);

            st.X = s.X;
            st.Z = s.Z + ms.Z / 2;
            es.X = ms.X;
            es.Z = 0;
            AddSquarePts(vPoints, st, es, true);

            //inner borders
            st.X = s.X - ms.X / 2 + rim;
            // The inner walls keep st.Y = s.Y + ms.Y / 2 and es.Y = ms.Y from the outer walls, so
            // they share their height. Each takes the opposite high value to the outer wall on its
            // side, so the two faces of a rim point opposite ways.
            st.Z = s.Z;
            es.X = 0;
            es.Z = ms.Z - (rim * 2);
            AddSquarePts(vPoints, st, es, true);

            st.X = s.X;
            st.Z = s.Z - ms.Z / 2 + rim;
            es.X = ms.X - (rim * 2);
            es.Z = 0;
            AddSquarePts(vPoints, st, es, true);

            st.X = s.X + ms.X / 2 - rim;
            st.Z = s.Z;
            es.X = 0;
            es.Z = ms.Z - (rim * 2);
            AddSquarePts(vPoints, st, es, false);

            st.X = s.X;
            st.Z = s.Z + ms.Z / 2 - rim;
            es.X = ms.X - (rim * 2);
            es.Z = 0;
            AddSquarePts(vPoints, st, es, false);

            // Twelve quads: four strips, four outer walls and four inner walls.
            i += pts * 12;

            for (int x = 0; x < i; x++)
                triangleIndices.Add(x);

            MeshGeometry3D qGeometry = new MeshGeometry3D();
            qGeometry.Positions = vPoints;
            qGeometry.TriangleIndices = triangleIndices;

            GeometryModel3D qModel = new GeometryModel3D();
            qModel.Geometry = qGeometry;
            qModel.Material = colours[5];


            return qModel;
        }

        public static int addCylPts(Point3DCollection qPoints, Point3D s, double height, double rLarge, double rSmall, int n)
        {
            // Builds the side of a truncated cone about a vertical axis through s, from a ring of
            // radius rSmall at s.Y to a ring of radius rLarge at s.Y + height. height may be
            // negative, or zero for a flat ring. The return value is the number of points added,
            // which callers use to size the index list.
            Point3D tn0, tn1, tn2, tn3;
            tn0 = new Point3D();
            tn1 = new Point3D();
            tn2 = new Point3D();
            tn3 = new Point3D();

            // This local count hides the static pts field inside this method.
            int pts = 0;
            // Floating-point division, so the n segments close the full circle even when n does
            // not divide 360: n = 7 gives about 51.43 degrees each.
            double deg = 360.0 / n;
            double rad = 0.01745329252; //degrees to radians

            for (int x = 0; x < n; x++)
            {
                // Angles run from +Z towards +X, with sine giving X and cosine giving Z; with n =
                // 4 the corners fall at 0, 90, 180 and 270 degrees. tn0 and tn1 lie on the small
                // ring and tn2 and tn3 on the large ring, one segment apart.
                tn0.X = s.X + rSmall * System.Math.Sin(deg * (x + 1) * rad);
                tn0.Y = s.Y;
                tn0.Z = s.Z + rSmall * System.Math.Cos(deg * (x + 1) * rad);

                tn1.X = s.X + rSmall * System.Math.Sin(deg * x * rad);
                tn1.Y = s.Y;
                tn1.Z = s.Z + rSmall * System.Math.Cos(deg * x * rad);

                tn2.X = s.X + rLarge * System.Math.Sin(deg * x * rad);
                tn2.Y = s.Y + height;
                tn2.Z = s.Z + rLarge * System.Math.Cos(deg * x * rad);

                tn3.X = s.X + rLarge * System.Math.Sin(deg * (x + 1) * rad);
                tn3.Y = s.Y + height;
                tn3.Z = s.Z + rLarge * System.Math.Cos(deg * (x + 1) * rad);

                // A positive rSmall gives a four-cornered strip split into two triangles. With
                // rSmall zero, tn0 and tn1 both fall on s, so one triangle (tn0, tn2, tn3) per
                // segment forms a fan, adding 3 points instead of 6.
                if (rSmall > 0)
                {
                    qPoints.Add(tn0);
                    qPoints.Add(tn1);
                    qPoints.Add(tn2);
                    qPoints.Add(tn0);
                    qPoints.Add(tn2);
                    qPoints.Add(tn3);
                    pts += 6;
                }
                else
                {
                    qPoints.Add(tn0);
                    qPoints.Add(tn2);
                    qPoints.Add(tn3);
                    pts += 3;
                }
            }

            return pts;
        }

        //Board square surface with given dimensions and position
        public static GeometryModel3D NewSquareModel(Point3D s, Point3D ms, DiffuseMaterial[] colours)
        {
            // Holds one quad; AddSquarePts adds exactly pts points, so the static pts sizes the
            // index list.
            Point3DCollection vPoints = new Point3DCollection();
            Int32Collection triangleIndices = new Int32Collection();

            AddSquarePts(vPoints, s, ms, true);

            for (int x = 0; x < pts; x++)
                triangleIndices.Add(x);

            MeshGeometry3D qGeometry = new MeshGeometry3D();
            qGeometry.Positions = vPoints;
            qGeometry.TriangleIndices = triangleIndices;

            GeometryModel3D qModel = new GeometryModel3D();
            qModel.Geometry = qGeometry;
            qModel.Material = colours[1];

            return qModel;
        }

        public static GeometryModel3D NewPieceModel(Point3D s, Point3D ms, int clrIndex, int resolution, DiffuseMaterial[] colours)
        {
            // One mesh made of three parts with resolution segments each. The first is an outer
            // wall of radius ms.X / 2 running down from s.Y + ms.Y to s.Y. The second is a funnel
            // from radius 0.2 ms.X at mid-height out to the rim at the top, and the third is a
            // flat disc of radius 0.2 ms.X closing the funnel. No face is added at s.Y. With
            // resolution 20 and a positive ms.X, count reaches 120 + 120 + 60 = 300.
            int count = 0;
            Point3DCollection vPoints = new Point3DCollection();
            Int32Collection triangleIndices = new Int32Collection();
            count += addCylPts(vPoints, new Point3D(s.X, s.Y + ms.Y, s.Z), -ms.Y, ms.X / 2, ms.X / 2, resolution);
            count += addCylPts(vPoints, new Point3D(s.X, s.Y + ms.Y / 2, s.Z), ms.Y / 2, ms.X / 2, ms.X * 0.4 / 2, resolution);
            count += addCylPts(vPoints, new Point3D(s.X, s.Y + ms.Y / 2, s.Z), 0, ms.X * 0.4 / 2, 0, resolution);

            for (int x = 0; x < count; x++)
                triangleIndices.Add(x);

            MeshGeometry3D qGeometry = new MeshGeometry3D();
            qGeometry.Positions = vPoints;
            qGeometry.TriangleIndices = triangleIndices;

            GeometryModel3D qModel = new GeometryModel3D();
            qModel.Geometry = qGeometry;
            qModel.Material = colours[clrIndex];

            return qModel;
        }

        //row column to index
        public static int rctoi(int r, int c)
        {
            // Only squares whose row and column have the same parity are numbered; the others give
            // -1. For either parity, (c + c % 2) / 2 - c % 2 equals c / 2 rounded down, so the
            // index is 4r + c / 2: (3, 3) gives 13 and (0, 6) gives 3.
            int i = -1;

            if (r % 2 == c % 2)
                i = (r * 4) + ((c + (c % 2)) / 2) - (c % 2);

            return i;
        }

        //index to row column
        public static int itorc(int i)
        {
            // Returns 10 * row + column, which NextSq unpacks with / 10 and % 10. Writing i = 4r +
            // k, 2 * (r + i) is 10r + 2k, and adding r % 2 shifts odd rows one column right. For
            // example, i = 13 gives r = 3 and 2 * 16 + 1 = 33, so row 3, column 3.
            int rc;

            if (i < 0 || i > 31)
                return -1;
            else
            {
                rc = i / 4;
                rc = 2 * (rc + i) + (rc % 2);
                return rc;
            }
        }

        //checks if the piece won't fall off the board
        public static bool boundCheck(int r, int c, int e, bool left, bool up)
        {
            // Up adds e to the row and left takes e from the column, as in rowNext and colNext;
            // the result is true only when both stay within 0 to 7.
            if (left && up && (r + e > 7 || c - e < 0))
                return false;
            else if (!left && up && (r + e > 7 || c + e > 7))
                return false;
            else if (left && !up && (r - e < 0 || c - e < 0))
                return false;
            else if (!left && !up && (r - e < 0 || c + e > 7))
                return false;
            else
                return true;
        }

        //row/col jump functions
        public static int rowNext(int r, int e, bool up)
        {
            if (up)
                return r + e;
            else
                return r - e;
        }

        public static int colNext(int c, int e, bool left)
        {
            if (left)
                return c - e;
            else
                return c + e;
        }

        //result of moving id piece by levels squares in the given direction
        public static int NextSq(int id, int levels, bool white, bool up, bool left)
        {
            // up and left are relative to the side that moves: for white they are the board
            // directions, and for black both are flipped, so black's up-left is board down-right.
            // For example, id 9 is row 2, column 2; white up-left by 1 gives rctoi(3, 1) = 12, and
            // black up-left by 1 gives rctoi(1, 3) = 5. Ids outside 0 to 31 and off-board moves
            // give -1.
            int rc;

            if (id < 0 || id > 31)
                return -1;
            else
            {
                rc = itorc(id);

                int c = rc % 10;
                int r = rc / 10;

                // A diagonal move changes row and column by the same amount, so their parities
                // still match and rctoi gets a numbered square.
                if (up && left && boundCheck(r, c, levels, white, white))
                    return rctoi(rowNext(r, levels, white), colNext(c, levels, white));
                else if (up && !left && boundCheck(r, c, levels, !white, white))
                    return rctoi(rowNext(r, levels, white), colNext(c, levels, !white));
                else if (!up && left && boundCheck(r, c, levels, white, !white))
                    return rctoi(rowNext(r, levels, !white), colNext(c, levels, white));
                else if (!up && !left && boundCheck(r, c, levels, !white, !white))
                    return rctoi(rowNext(r, levels, !white), colNext(c, levels, !white));
                else
                    return -1;
            }
        }

        public static void BoardToPieces(int[] board, int[] bl, int[] wh)
        {
            // A negative entry is black and a positive one is white. Each piece is stored as
            // square * 10 plus 1 if the entry is ±2, else plus 0, so board[9] = -2 becomes 91 in
            // bl. Pieces fill the slots from 0 in square order, and unused slots keep -10. With
            // 12-slot lists, a thirteenth piece of one sign throws IndexOutOfRangeException.
            int x;
            int wi = 0, bi = 0;

            //set piece IDs to -10   

            for (x = 0; x < 12; x++)
            {
                bl[x] = -10;
                wh[x] = -10;
            }

            for (x = 0; x < 32; x++)
            {
                if (board[x] < 0)   //is black
                    bl[bi++] = x * 10 + (board[x] == -2 ? 1 : 0);
                else if (board[x] > 0) //is white
                    wh[wi++] = x * 10 + (board[x] == 2 ? 1 : 0);
            } 
        }

        public static PCPBoard PiecesToBoard(int[] bl, int[] wh)
        {
            // Reverses BoardToPieces: any negative slot, such as the -10 filler, is skipped. entry
            // / 10 is the square, and a last digit of 0 gives ±1 while any other digit gives ±2,
            // so wh entry 91 sets board[9] = 2. If two entries name the same square, the last one
            // written wins.
            int x;
            int[] board = new int[32];

            for (x = 0; x < 32; x++)
                board[x] = 0;

            for (x = 0; x < 12; x++)
            {
                if (bl[x] >= 0)   //-10 is empty
                    board[bl[x] / 10] = (bl[x] % 10 == 0 ? -1 : -2);
                if (wh[x] >= 0)
                    board[wh[x] / 10] = (wh[x] % 10 == 0 ? 1 : 2);
            }

            return new PCPBoard(board);
        }
    }
}
