/*
 * Moves one piece, or the selection marker, from its current point to a target in steps that are
 * driven from outside through MovCall. Each call advances x by a fixed step and reads z off the
 * straight line through start and end in the X-Z plane. For a jump it also takes y from a circle
 * through both points. It then writes the point to the model as a TranslateTransform3D. The last
 * step snaps to the target and sets finished, and the end sound waits for a separate PlayEndSound
 * call.
 */
using System;
using System.Windows;
using System.Windows.Media.Media3D;

namespace WpfApplication2
{
    class GFXOp
    {
        private GFXPiece piece;
        private GFXSelectList select;


        private Point3D srcPt;
        private Point3D dstPt;
        private bool jump;


        private int animTimes;
        private int animCnt;


        private double movCircCentX;
        private double movCircCentY;
        private double movRad;

        private double movSlope;
        private double movOffsetXZ;
        private double movDistX;
        private bool flipTurn = false;

        private int soundStart;
        private int soundEnd;
        public int type;
        private bool finished = false;
        private int opId;
        public int gameId;

        public bool IsFinished()
        {
            return finished;
        }
        public bool FlipTurn()
        {
            return flipTurn;
        }
        public int GetId()
        {
            return opId;
        }
        public override string ToString()
        {
            return " GFXOP : [ gameId= " + gameId + " opId= " + opId + " type= " + type + " ] ";
        }

        public GFXOp(GFXPiece piece, Point3D dstPt, bool jump, int animTimes, int type, int opId, int gameId, int soundStart, int soundEnd)
        {

            this.soundStart = soundStart;
            this.soundEnd = soundEnd;
            this.gameId = gameId;

            this.opId = opId;
            Debug.Post("GFXOp", "GFXOp(" + piece.id + ", " + jump + ", " + animTimes + ", " + type + ", " + opId + ", " + gameId + ", " + soundStart + ", " + soundEnd + ")", false, false, 1);
            this.piece = piece;
            this.srcPt = piece.sPt;
            this.dstPt = dstPt;
            this.jump = jump;

            this.animTimes = animTimes;
            this.animCnt = 1;

            this.type = type;

            // type 4 puts the piece at dstPt at once and is already finished when built; every
            // other type only sets up its path here.
            if (type == 4)
            {

                srcPt = dstPt;
                TranslateTransform3D moveTransform = new TranslateTransform3D();
                this.piece.SetPt(srcPt);
                Vector3D translation = piece.GetVect();
                moveTransform.OffsetX = translation.X;
                moveTransform.OffsetY = translation.Y;
                moveTransform.OffsetZ = translation.Z;
                piece.model3D.Transform = moveTransform;
                finished = true;
            }
            else
            {
                if (jump)
                {
                    // The circle's centre lies on the line y = dstPt.Y, where the perpendicular
                    // bisector of start and end crosses it, so both points sit on the circle. For
                    // src (0,1) and dst (2,0), the centre X is 0.75 and the radius is -1.25; only
                    // the radius's square is used.
                    this.movCircCentX = this.XYCalcCentX(srcPt.X, srcPt.Y, dstPt.X, dstPt.Y);
                    this.movCircCentY = dstPt.Y;
                    this.movRad = this.movCircCentX - dstPt.X;
                }

                this.movSlope = this.XZCalcM(srcPt.X, srcPt.Z, dstPt.X, dstPt.Z);
                this.movOffsetXZ = this.XZCalcA(dstPt.X, dstPt.Z, this.movSlope);
                // This is the X distance per step: with animTimes 5 and X going from 0 to 1, it is
                // 0.2. An animTimes of 0 gives an infinite or NaN step, but the first MovCall then
                // meets the end test and snaps to dstPt.
                this.movDistX = (dstPt.X - srcPt.X) / animTimes;
            }


            Debug.UnTab();

        }



        /// <summary>
        /// Builds a type 1 op for the selection marker with a single step, so the MovCall at the
        /// end of this constructor already moves the marker to dstPt and marks the op finished.
        /// </summary>
        public GFXOp(GFXSelectList select, Point3D dstPt, bool flipTurn, int opId, int gameId)
        {
            this.gameId = gameId;
            Debug.Post("GFXOp", "GFXOp(select, " + flipTurn + ", " + opId + ")", false, false, 1);
            this.flipTurn = flipTurn;
            this.opId = opId;
            this.select = select;
            this.srcPt = select.currentPt;
            this.dstPt = dstPt;
            this.jump = false;

            this.animTimes = 1;
            this.animCnt = 1;
            this.type = 1;

            this.movSlope = this.XZCalcM(srcPt.X, srcPt.Z, dstPt.X, dstPt.Z);
            this.movOffsetXZ = this.XZCalcA(dstPt.X, dstPt.Z, this.movSlope);
            this.movDistX = (dstPt.X - srcPt.X);

            Debug.UnTab();
            this.MovCall();

        }



        private double XYCalcCentX(double x1, double y1, double x2, double y2)
        {
            double xRoot = (x1 + x2) / 2;
            double yRoot = (y1 + y2) / 2;
            // This is the slope of the perpendicular bisector. Equal Y values with different X
            // make it infinite, and the centre then falls at the midpoint X.
            double mRoot = -(x1 - x2) / (y1 - y2);

            return xRoot - ((yRoot - y2) / mRoot);
        }

        private double XYCalcY(double ccx, double ccy, double rad, double x)
        {
            double a, b, c;

            // Solves (x-ccx)² + (y-ccy)² = rad² as y² + b·y + a = 0, with c as the discriminant.
            // For centre (0.75,0), radius 1.25 and x 0.75, c is 6.25 and the result is 1.25.
            a = (-rad * rad) + (x * x) + (ccx * ccx) + (ccy * ccy) - (2 * x * ccx);
            b = -2 * ccy;
            c = (b * b) - (4 * a);
            // An x outside the circle has no real y, so the centre's height is used instead.
            if (c < 0) return ccy;
            else
            {
                c = System.Math.Sqrt(c);
                double y1 = (-b + c) / 2;
                double y2 = (-b - c) / 2;
                // Taking the higher root keeps the piece on the upper arc.
                if (y1 > y2) return y1;
                else return y2;
            }
        }

        private double XZCalcM(double x1, double y1, double x2, double y2)
        {
            // Slope and intercept of the line through start and end in the X-Z plane; XZCalcZ
            // reads z for each x off it.
            return (y1 - y2) / (x1 - x2);
        }
        private double XZCalcA(double x, double y, double m)
        {
            return y - (m * x);
        }
        private double XZCalcZ(double x, double m, double a)
        {
            return (m * x) + a;
        }

        public void MovCall()
        {

            if (!this.finished)
            {
                Debug.Post("thread", "MOVCALL " + this.opId + " (type " + this.type + "): " + this.animCnt + " of " + this.animTimes + ", JUMP IS " + this.jump, false, false, 1);



                // The start sound plays on the first step only and is then cleared.
                if (soundStart > 0)
                {
                    Debug.Post("thread", "START SOUND: " + soundStart, false, false, 0);
                    piece.Sound(soundStart);
                    soundStart = 0;
                }

                double y = this.dstPt.Y;

                // srcPt holds the previous step's point, so the move made here is movDistX times
                // the step count. With a step of 0.2, the piece moves 0.2, then 0.4 further, and
                // so on.
                double x = srcPt.X + (this.movDistX * this.animCnt);

                if (this.jump) y = this.XYCalcY(this.movCircCentX, this.movCircCentY, this.movRad, x);
                double z = this.XZCalcZ(x, this.movSlope, this.movOffsetXZ);


                // The op ends on the last counted step or once x passes dstPt.X in the direction
                // of travel. The point is then snapped to dstPt, so overshoot leaves no offset.
                if ((this.animCnt++ >= this.animTimes) || (this.movDistX > 0 && x > this.dstPt.X) || (this.movDistX < 0 && x < this.dstPt.X))
                {
                    Debug.Post("thread", "finished", false, false, 0);
                    x = this.dstPt.X;
                    y = this.dstPt.Y;
                    z = this.dstPt.Z;
                    this.finished = true;
                }
                Debug.UnTab();
                Point3D newPt = new Point3D(x, y, z);
                srcPt = newPt;

                TranslateTransform3D moveTransform = new TranslateTransform3D();
                Vector3D translation;
                // type 1 moves the selection marker; every other type moves the piece model.
                if (this.type == 1)
                {
                    this.select.SetPt(newPt);
                    translation = this.select.GetVect();
                }
                else
                {
                    this.piece.SetPt(newPt);
                    translation = this.piece.GetVect();
                }
                moveTransform.OffsetX = translation.X;
                moveTransform.OffsetY = translation.Y;
                moveTransform.OffsetZ = translation.Z;
                if (this.type == 1)    this.select.model.Transform = moveTransform;
                else                this.piece.model3D.Transform = moveTransform;

                

            }

        }

        /// <summary>
        /// Plays the end sound at most once; GFXOpMan calls this when it removes a finished op.
        /// </summary>
        public void PlayEndSound()
        {
            if (soundEnd > 0)
            {
                Debug.Post("thread", "END SOUND: " + soundEnd, false, false, 0);
                piece.Sound(soundEnd);
                soundEnd = 0;
            }
        }
    }
}
