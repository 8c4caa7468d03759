/*
 * Queues and drives the animations of a board game. Moves, captures, restores and selection-marker
 * moves become GFXOp objects in opList, and a 50 ms DispatcherTimer steps them on the UI thread.
 * Ops that share the ids of the list's first op advance together, so a move and a capture given
 * its id can run as one step. While opList is empty, the same tick runs deferred work: the replay
 * of stored positions and selections, then a queued game start, then queued move generation. opId
 * serves both as the op counter and as the order stamp for the deferred work.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using System.Xml.Linq;


using System.Collections;
using System.Windows.Media.Media3D;

namespace WpfApplication2
{
    class GFXOpMan
    {
        /// <summary>
        /// Scene units per animation step; GetAnimTime divides the X distance by this value.
        /// </summary>
        private static double movDistance = 0.2;

        private int millisecTimer = 50;

        ArrayList opList;
        /// <summary>
        /// The value is -1 when idle, 1 when the stored positions are to be restored next, and 0
        /// while one queued cell selection is replayed per empty tick.
        /// </summary>
        int replayStage = -1;
        private ArrayList move = new ArrayList();



        private int opId = 0;
        public int GetOpId()
        {
            return this.opId;
        }
        public int GetNextOpId()
        {
            return this.opId;
        }

        DispatcherTimer dispatcherTimer;


        private Game game;

        // AddToQueue
        private int[] whites;
        private int[] blacks;
        private bool whiteTurn;

        /// <summary>
        /// Holds the op id taken by QueueMoves, or -1 when no move generation waits; CrtGm holds
        /// the id taken by QueueInit in the same way.
        /// </summary>
        private int CreateMoves = -1;
        private bool CrtGmPlayerWhite = false;
        private bool CrtGmComPlayer = false;
        private bool CrtGmDemo = false;
        private int CrtGm = -1;
        private int CrtGmInt = -1; 

        public GFXOpMan(Game game)
        {
            this.game = game;

            this.opList = new ArrayList();

            this.dispatcherTimer = new DispatcherTimer();
            this.dispatcherTimer.Tick += new EventHandler(ThreadCycle);
            this.dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, this.millisecTimer);
            this.dispatcherTimer.Start();
        }



        private void ThreadCycle(object sender, EventArgs e)
        {
            bool noStepMatched = true;
            bool mergedFinishSoundPlayed = false;

            if (this.opList.Count > 0)
            {
                int currentId, currentGameId;
                // The first op's ids pick the step, so later ops with other ids wait even when
                // they are listed among its ops.
                currentId = GetOp(0).GetId();
                currentGameId = GetOp(0).gameId;
                for(int i = 0; i < this.opList.Count; i++)
                {
                    if (GetOp(i).gameId == currentGameId && GetOp(i).GetId() == currentId)
                    {
                        noStepMatched = false;
                        if (GetOp(i).IsFinished() == true)
                        {
                            // Only the first finished op of the step plays its end sound in a
                            // tick.
                            if (mergedFinishSoundPlayed == false)
                            {
                                GetOp(i).PlayEndSound();
                                mergedFinishSoundPlayed = true;
                            }
                            // The turn flips only for ops of the current game; ops left over from
                            // another game are removed without flipping it.
                            if (GetOp(i).FlipTurn() == true && GetOp(i).gameId == game.gameId) game.FlipTurn();
                            // i is decremented so that the op shifted into this index is not
                            // skipped.
                            RemOp(i--);
                        }
                        else GetOp(i).MovCall();
                    }
                }
                if (noStepMatched)
                {
                    Debug.Post("GFXOpMan", "NEXTOP: " + this.opId + " " + this.opList.Count + "\n THIS SHOULD NOT HAVE HAPPENED", true, false, 3);
                    this.opId = 0;
                }
            }
            else if (this.opList.Count == 0)
            {
                if (replayStage > -1)
                {
                    if (replayStage == 1)
                    {
                        game.RestoreOnBoard(whites, true);
                        game.RestoreOnBoard(blacks, false);
                        replayStage = (move.Count > 0) ? 0 : -1;
                    }
                    else if (replayStage == 0)
                    {
                        if (move.Count < 1) replayStage = -1;
                        else
                        {
                            Debug.Post("GFXOpMan", "movecnt: " + move.Count+" select: " + (int)move[0], false, false, 1);
                            
                            // A selection may queue new ops, and the next selection waits until
                            // those ops have all been removed.
                            game.SelCell((int)move[0]);
                            move.RemoveAt(0);
                            Debug.UnTab();
                        }
                    }
                }
                else if (CreateMoves >= 0 && (CrtGm < 0 || CrtGm > CreateMoves))
                {
                    game.CreateMoves();
                    CreateMoves = -1;
                }
                else if (CrtGm >= 0)
                {
                    CrtGm = -1;
                    
                    Debug.Post("GFXOpMan", "CrtGm: PlayerWhite: " + CrtGmPlayerWhite + " ComPlayer: " + CrtGmComPlayer + " Demo: " + CrtGmDemo + " Int: " + CrtGmInt, false, false, 1);
                    game.Init(CrtGmPlayerWhite, CrtGmComPlayer, CrtGmDemo, new ArrayList(), game.GetGrades(), CrtGmInt);
                    Debug.UnTab();
                }
            }


            // Makes WPF recheck which commands can run, since op and queue state changes here
            // without any input event.
            CommandManager.InvalidateRequerySuggested();

        }
        public void QueueSelect(int select)
        {
            Debug.Post("GFXOpMan", "QueueSelect(select = "+select+")", false, false, 3);
            move.Add(select);
            
            // A replay starts only from idle; during stage 1 the selection waits until the
            // positions have been restored.
            if (replayStage < 0) replayStage = 0;
        }
        public void Select(GFXSelectList select,  GFXCell dest)
        {
            Debug.Post("GFXOpMan", "Select()", false, false, 1);
            // This op is not queued: its constructor runs its one step at once and places the
            // marker on dest.
            new GFXOp(select, dest.sPt, false, this.opId++, game.gameId);
            Debug.UnTab();
        }
        public void UnSelect(GFXSelectList select, bool flipturn)
        {
            Debug.Post("GFXOpMan", "UnSelect(flipturn "+flipturn+")", false, false, 1);
            // Already finished by its constructor, this op is removed on the next tick, which is
            // when the turn flips.
            this.opList.Add(new GFXOp(select, new Point3D(0, 0, 0), flipturn, this.opId++, game.gameId));
            Debug.UnTab();
        }
        public void Move(GFXPiece piece, GFXCell source, GFXCell dest, bool jump)
        {
            Debug.Post("GFXOpMan", "Move(GFXPiece("+piece.id+"), src(pcindex: " + source.pieceIndex + "), dst(pcindex: " + dest.pieceIndex + "), jump "+jump+")", false, false, 1);
            Point3D dstPt = dest.sPt;

            // The cells' piece indexes change at once; only the model is animated afterwards.
            dest.AddPc(source.pieceIndex);
            source.RemPc();

            // A plain move plays sound 1 when it starts, and a jump plays sound 2 when it ends.
            this.opList.Add(new GFXOp(piece, dstPt, jump, this.GetAnimTime(piece.sPt, dstPt), 2, this.opId++, game.gameId, (jump ? 0 : 1), (jump ? 2 : 0)));

            Debug.UnTab();
            
        }
        public void Move(GFXPiece piece, GFXCell source, GFXCell dest, bool jump, bool crown)
        {
            Debug.Post("GFXOpMan", "Move(GFXPiece(" + piece.id + "), GFXCell(pcindex: " + source.pieceIndex + "), GFXCell(pcindex: " + dest.pieceIndex + "), jump " + jump + ", queen "+crown+")", false, false, 1);

            Point3D dstPt = dest.sPt;
            dest.AddPc(source.pieceIndex);
            source.RemPc();

            this.opList.Add(new GFXOp(piece, dstPt, jump, this.GetAnimTime(piece.sPt, dstPt), 2, this.opId++, game.gameId, (jump ? 0 : 1), (jump ? 2 : 0)));

            // Crowns the piece if this move crowns it and it isn't crowned yet; a crown from
            // JustCrowned is taken back when the move doesn't crown.
            if (crown && !piece.Crowned()) piece.Crown(false);
            else if (!crown && piece.JustCrowned())  piece.UnCrown();

            Debug.UnTab();
            
        }
        public void AddToQueue(int[] whites, int[] blacks, bool whiteTurn, bool playerWhite, bool comPlayer, bool demo, ArrayList move)
        {
            Debug.Post("GFXOpMan", "AddToQueue(op " + replayStage + ", whiteTurn " + whiteTurn + ")", false, false, 3);
            replayStage = 1;
            this.whites = whites;
            this.blacks = blacks;
            this.whiteTurn = whiteTurn;
            this.move = move;
        }
        public void QueueInit(bool playerWhite, bool comPlayer, bool demo, int GmInt)
        {
            Debug.Post("GFXOpMan", "QueueInit(playerWhite="+playerWhite+", comPlayer="+comPlayer+", demo="+demo+")", false, false, 3);
            CreateMoves = -1;
            CrtGmPlayerWhite = playerWhite;
            CrtGmComPlayer = comPlayer;
            CrtGmDemo = demo;
            CrtGmInt = GmInt;
            CrtGm = opId++;
        }
        public void QueueMoves()
        {
            Debug.Post("GFXOpMan", "QueueMoves()", false, false, 3);
            CreateMoves = opId++;
        }
        public void Restore(GFXPiece[] pieces, int piece, GFXCell dest, bool jump, GFXCaptCell captSq, GFXOpMan oplist, bool  white)
        {
            Debug.Post("GFXOpMan", "Restore()", false, false, 1);
            Point3D dstPt = dest.sPt;
            // The piece index here is the piece id times 10, plus 1 for black, so black piece 3
            // gives 31.
            dest.AddPc((pieces[piece].id * 10) + (white ? 0 : 1));
            captSq.Restore(pieces, piece, oplist);

            int t = GetAnimTime(pieces[piece].sPt, dstPt);

            Debug.Post("GFXOpMan", "ANIMTIME = " + t, false, false, 0);

            // The current opId is used without advancing it, so this op steps together with the
            // next op created with that id.
            this.opList.Add(new GFXOp(pieces[piece], dstPt, jump, t, 2, this.opId , game.gameId, 0, 2));

            Debug.UnTab();
            

        }

        public void Eat(GFXPiece piece, GFXCell source, GFXCaptCell dest, int opid, bool atOnce)
        {
            Debug.Post("GFXOpMan", "eat start: id: " + piece.id + " srcpcindex: " + source.pieceIndex + " pt: " + dest.GetPoint().ToString(), false, false, 1);

            // The target is read before AddPiece raises the stack top, so the piece lands on the
            // current top.
            Point3D dstPt = dest.GetPoint();

            dest.AddPiece(piece);
            source.RemPc();
            // The caller's opid lets a capture share a step with a move. atOnce makes it one step
            // with no end sound; otherwise the piece arcs there and sound 5 plays at the end.
            if (atOnce) this.opList.Add(new GFXOp(piece, dstPt, true, 1, 3, opid, game.gameId, 0, 0));
            else this.opList.Add(new GFXOp(piece, dstPt, true, this.GetAnimTime(piece.sPt, dstPt), 3, opid, game.gameId, 0, 5));
            Debug.Post("GFXOpMan", "eat end", false, false, -1);
            
        }

        public void ReEat(GFXPiece piece, Point3D dstPt)
        {
            Debug.Post("GFXOpMan", "ReEat(" + piece.id + ", " + dstPt.ToString() + ")", false, false, 1);
            this.opList.Add(new GFXOp(piece, dstPt, false, 1, 4, this.opId, game.gameId, 0, 0));

            Debug.UnTab();
            
        }

        private int GetAnimTime(Point3D src, Point3D dst)
        {
            // Counts whole steps along X only: an X change of 1.0 gives 5 steps, and anything
            // under 0.2 gives 0, in which case the op snaps to its target on its first tick.
            return (int)(Math.Abs((src.X - dst.X) / movDistance));
        }

        public bool RemOp(int index)
        {
            // Returns false and removes nothing for an index outside the list.
            Debug.Post("GFXOpMan", "RemOp(" + index + ")", false, false, 3);
            if (index >= 0 && index < this.opList.Count)
            {

                this.opList.RemoveAt(index);
                return true;
            }
            else    return false;
        }

        public GFXOp GetOp(int index)
        {
            // A negative index shows a popup and returns null; an index past the end throws from
            // ArrayList.
            if (!(index < 0)) return (GFXOp)this.opList[index];
            else
            {
                Debug.Post("GFXOpMan", "eat end", true, false, 3);
                return null;
            }
        }
    }
}
