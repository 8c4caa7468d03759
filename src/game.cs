/*
 * Builds and runs a 3D checkers game in WPF. The constructor lays out 32 playable cells, 12 pieces
 * per side, a camera and lights in a Viewport3D, and routes mouse clicks through a hit test that
 * yields a cell index. Moves made here go through SelCell(int), which selects a piece, moves it,
 * holds back pieces jumped during a multi-capture, can undo a partial chain, and finally writes
 * the turn into the PCPBoard. FlipTurn then probes the side to move, ending the game or starting
 * the computer, whose CreateMoves replays its chosen move as SelCell calls.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Media.Animation;

namespace WpfApplication2
{   
    internal class Game
    {
        private Viewport3D viewport;
        /// <summary>
        /// Cells and pieces are laid out symmetrically around srcPt; msPt is the board size, and
        /// with bdRim it sets the cell size.
        /// </summary>
        private Point3D srcPt, msPt;
        private double bdRim;
        private DiffuseMaterial[] colours;
        /// <summary>
        /// whiteCpt collects black pieces and blackCpt collects white pieces (see CaptureAll and
        /// the Eat calls in SelCell).
        /// </summary>
        GFXCaptCell whiteCpt;
        GFXCaptCell blackCpt;
        /// <summary>
        /// Each cell's pieceIndex codes its occupant: a*10 for white piece a, a*10+1 for black
        /// piece a, and a negative value when empty. So id%10 gives the colour and id/10 the index
        /// into whitePc or blackPc.
        /// </summary>
        GFXCell[] gameCl=new GFXCell[32];
        /// <summary>
        /// Indexed by piece number; FlipTurn rebuilds a piece's cell code from its id as id*10 or
        /// id*10+1.
        /// </summary>
        GFXPiece[] whitePc=new GFXPiece[12],
            blackPc=new GFXPiece[12];
        GFXSelectList gmSelect;
        /// <summary>
        /// captPcsInTurn holds ids of pieces jumped earlier in a capture chain that is still
        /// running; they stay on the board, marked, so the chain can be undone. squaresInTurn lists
        /// the cells the moving piece visited this turn, the source first and the latest landing
        /// cell last.
        /// </summary>
        ArrayList captPcsInTurn=new ArrayList(),
            squaresInTurn=new ArrayList();
        /// <summary>
        /// Highest probe result over all pieces of the side to move, set in FlipTurn and -1 before
        /// any probe. Since SelCell treats result 2 as a capture, 2 here means at least one piece
        /// can capture.
        /// </summary>
        int moveType=-1;
        /// <summary>
        /// Per-cell probe result for the side to move, -1 where that side has no piece; filled in
        /// FlipTurn and passed to every gmSelect.Select call.
        /// </summary>
        int[] turnStatus=new int[32];
        /// <summary>
        /// Cells of pieces jumped this turn, cleared from the logical board one by one when the
        /// turn ends.
        /// </summary>
        ArrayList captured=new ArrayList();
        /// <summary>
        /// whiteSide is the side the camera faces now; FlipBoard compares against it so the camera
        /// turns only when the side really changes.
        /// </summary>
        bool whiteTurn,whiteSide=true;
        GFXOpMan opMan;
        PerspectiveCamera camera;
        AmbientLight ambLight;
        DirectionalLight dirLight;
        PCPGrades grades;
        /// <summary>
        /// Counts CreateMoves calls between balance checks; see CheckBalance.
        /// </summary>
        int chkbal=0;
        PCPBoard board;
        MainWindow main;
        bool playerWhite, comPlayer,demo;
        /// <summary>
        /// Element 0 of each list is an intelligence level set by Init; later elements are recently
        /// chosen moves fed back into PCPMovesList. The demo list is used for black's moves in a
        /// demo.
        /// </summary>
        ArrayList prevCompMoves=new ArrayList(),prevCompMovesDemo=new ArrayList();
        PCPMovesList pcpmoves;
        /// <summary>
        /// gameId is advanced by every CaptureAll call.
        /// </summary>
        public int gameId=0, inteLevel=2;
        
        public Viewport3D GetViewport() { return viewport; }
        public PCPGrades GetGrades() { return grades; }

        /// <summary>
        /// Mode 1 looks almost straight down from above the board centre, and mode 2 looks from a
        /// lower angle. Any other mode leaves the camera as it is.
        /// </summary>
        public void SetCamPos(int mode)
        {
            if (mode==1)
            {
                camera.Position = new Point3D(0, 35, 1);
                camera.LookDirection = new Vector3D(0, -210, -10);
            }
            else if (mode == 2)
            {
                camera.Position = new Point3D(1.75, 16, 23);
                camera.LookDirection = new Vector3D(0, -3, -5);
            }
        }
        
        public void QueueInit(bool playerWhite, bool comPlayer, bool demo, int intel)
        {
            opMan.QueueInit(playerWhite, comPlayer, demo, intel);
        }

        /// <summary>
        /// When everything is built, both sets are moved into the capture cells at once, so the
        /// board starts empty until Init is called. In demo mode Init runs here straight away.
        /// </summary>
        public Game(MainWindow main, DiffuseMaterial[] clrs,bool playerWhite,bool comPlayer,bool demo,PCPGrades grades)
        {
            this.main = main;
            this.demo=demo;
            this.grades=grades;
            opMan = new GFXOpMan(this);
            srcPt=new Point3D(0,0,0);
            msPt=new Point3D(18,1,18);
            bdRim=1;
            colours=clrs;
            whiteTurn=false;
            this.playerWhite=playerWhite;
            this.comPlayer=comPlayer;
            whiteCpt=new GFXCaptCell(new Point3D(10, 0, 8));
            blackCpt=new GFXCaptCell(new Point3D(-10, 0, -8));
            Model3DGroup gmModels=new Model3DGroup();
            camera=new PerspectiveCamera();
            // Replaced at once by SetCamPos(1).
            camera.Position=new Point3D(1.75, 15, 21);
            SetCamPos(1);
            camera.FieldOfView=60;
            ambLight=new AmbientLight();
            ambLight.Color=Color.FromArgb(255, 220, 220, 220);
            gmModels.Children.Add(ambLight);
            dirLight = new DirectionalLight();
            dirLight.Direction=new Vector3D(0,0,-15);
            gmModels.Children.Add(dirLight);
            GeometryModel3D m=Stat.NewBoardModel(srcPt,msPt,bdRim,colours);
            gmModels.Children.Add(m);
            // With msPt.X 18 and bdRim 1, cellSize is (18-2)/8 = 2. Cell centres then sit at ±1,
            // ±3, ±5 and ±7 around srcPt.
            double cellSize=(msPt.X-bdRim*2)/8;
            Point3D p=new Point3D(0, srcPt.Y+msPt.Y, 0),
                    szPt=new Point3D(cellSize, 0,cellSize);
            bool change=false;
            double z=srcPt.Z+cellSize*3.5,
                    x=srcPt.X-cellSize*3.5;
            // Builds the 32 dark squares row by row, four per row, stepping one row of cellSize
            // per four cells; rows alternate between starting at -3.5*cellSize and -2.5*cellSize,
            // and each cell sits 2*cellSize from the last, so only dark squares are made. Cell
            // index order here is the index every other array and the board use.
            for (int a=0, n=0; a<32;a++)
            {
                p.X = x;
                p.Z=z;
                gameCl[a]=new GFXCell(p, szPt, 1, -1, colours);
                gameCl[a].model3D=Stat.NewSquareModel(p, szPt, colours);
                gmModels.Children.Add(gameCl[a].model3D);
                if (++n==4)
                {
                    n=0;
                    z-=cellSize;
                    if (change)
                    {
                        change=false;
                        x=srcPt.X-cellSize*3.5;
                    }
                    else
                    {
                        change=true;
                        x=srcPt.X-cellSize*2.5;
                    }
                }
                else
                    x+=cellSize*2;
            }
            // Pieces stand on the board's top face, 90% of a cell wide and three quarters of the
            // board thickness high.
            p.Y=srcPt.Y+msPt.Y;
            szPt.X=szPt.Z=cellSize*0.9;
            szPt.Y=msPt.Y*0.75;
            change=false;
            z=srcPt.Z+cellSize*3.5;
            x=srcPt.X-cellSize*3.5;
            // Repeats the cell walk, so white piece a sits on cell a for a = 0..11, and that cell
            // gets code a*10.
            for (int a=0, n=0; a<12;a++)
            {
                p.X = x;
                p.Z=z;
                m=Stat.NewPieceModel(p, szPt, 2, 18, colours);
                gmModels.Children.Add(m);
                whitePc[a]=new GFXPiece(a, p, szPt, 2, m, colours);
                gameCl[a].pieceIndex=a*10;
                if (++n==4)
                {
                    n=0;
                    z-=cellSize;
                    if (change)
                    {
                        change=false;
                        x=srcPt.X-cellSize*3.5;
                    }
                    else
                    {
                        change=true;
                        x=srcPt.X-cellSize*2.5;
                    }
                }
                else
                    x+=cellSize*2;
            }
            // Black starts at the opposite corner and walks backwards, so black piece a lands on
            // cell 31-a. For example, piece 0 is at (+3.5, -3.5) cell sizes, exactly where the
            // cell walk put cell 31.
            change=false;
            z=srcPt.Z-cellSize*3.5;
            x=srcPt.X+cellSize*3.5;
            for (int a=0, n=0; a<12;a++)
            {
                p.X = x;
                p.Z=z;
                m=Stat.NewPieceModel(p, szPt, 3, 18, colours);
                gmModels.Children.Add(m);
                blackPc[a]=new GFXPiece(a, p, szPt, 3, m, colours);
                gameCl[31-a].pieceIndex=a*10+1;
                if (++n==4)
                {
                    n=0;
                    z+=cellSize;
                    if (change)
                    {
                        change=false;
                        x=srcPt.X+cellSize*3.5;
                    }
                    else
                    {
                        change=true;
                        x=srcPt.X+cellSize*2.5;
                    }
                }
                else
                    x-=cellSize*2;
            }
            // The selection marker starts at the board centre, one cell wide and half the board
            // thickness high.
            m=Stat.NewSelectModel(new Point3D(srcPt.X,srcPt.Y, srcPt.Z),
                                    new Point3D(cellSize, msPt.Y/2, cellSize),
                                    cellSize*0.05, colours);
            gmModels.Children.Add(m);
            gmSelect=new GFXSelectList(new Point3D(srcPt.X,srcPt.Y,
                                srcPt.Z), m, colours, gameCl, whitePc, blackPc,
                                            whiteCpt, blackCpt, whiteTurn);
            ModelVisual3D vis3D=new ModelVisual3D();
            vis3D.Content=gmModels;
            Viewport3D v3D=new Viewport3D();
            v3D.Children.Add(vis3D);
            v3D.Camera=camera;
            // Only mouse-down on the viewport reaches the game; the handler converts it to a cell
            // index.
            v3D.MouseDown+=new MouseButtonEventHandler(SelCell);
            viewport=v3D;
            // Logical board: 1 on cells 0-11 (white), -1 on cells 20-31 (black), 0 between. These
            // match the values GetBoard writes for uncrowned pieces.
            int[] bl=new int[32];
            for (int a=0;a<12;a++)
            {
                bl[a]=1;
                bl[31-a]=-1;
            }
            board=new PCPBoard(bl);
            CaptureAll(true,true);
            CaptureAll(false,true);
            if (demo)
            {
                Init(playerWhite,comPlayer,true, new ArrayList(), grades,-1);
            }
        }
        
        // public methods

        public void CreateMoves()
        {
            Debug.Post("Game", "CreateMoves()",false,false,1);
            Debug.Post("Game", GetBoard(),false,false,0);
            if (CheckBalance()) 
            { 
                Debug.UnTab(); 
            }
            else
            {
                if (demo && !whiteTurn)
                {
                    pcpmoves=new PCPMovesList(grades,board,prevCompMovesDemo,whiteTurn);
                    prevCompMovesDemo.Add(pcpmoves.GetSelection(pcpmoves.topChoice, whiteTurn));
                    // Keeps at most four entries. Removing index 1 drops the oldest move but keeps
                    // the level at index 0, e.g. [level, m1, m2, m3, m4] becomes [level, m2, m3,
                    // m4].
                    if (prevCompMovesDemo.Count>4) prevCompMovesDemo.RemoveAt(1);
                }
                else
                {
                    pcpmoves=new PCPMovesList(grades,board,prevCompMoves,whiteTurn);
                    prevCompMoves.Add(pcpmoves.GetSelection(pcpmoves.topChoice, whiteTurn));
                    if (prevCompMoves.Count > 4) prevCompMoves.RemoveAt(1);
                }
                
                Debug.Post("Game", "pcpmoves.GetSelection("+pcpmoves.topChoice
                                    +", "+whiteTurn+").GetCaptMoves()",false,false,1);

                // Number of further capture hops after the first jump; zero for a plain move.
                int cpCnt=pcpmoves.GetSelection(pcpmoves.topChoice, whiteTurn).GetCaptMove();
                // The mouse handler ignores the computer's turn, so SelCell(int) is called
                // directly. The first call takes the piece-selection branch and the second the
                // move branch.
                SelCell(pcpmoves.GetSelection(pcpmoves.topChoice, whiteTurn).GetSrc());
                Debug.Post("Game","/SRC SelCell("+pcpmoves.GetSelection(pcpmoves.topChoice, whiteTurn).GetSrc()+")",false,false,-3);
                SelCell(pcpmoves.GetSelection(pcpmoves.topChoice, whiteTurn).GetDst());
                Debug.Post("Game","/DST SelCell("+pcpmoves.GetSelection(pcpmoves.topChoice, whiteTurn).GetDst()+")",false,false,-1);
                Debug.Post("Game","\ntopChoice="+pcpmoves.topChoice+" cnt="+cpCnt+"\n",false,false,1);
                
                // Each later hop is handed to opMan.QueueSelect rather than clicked here.
                for (int a=0;a<cpCnt;a++)
                {
                    opMan.QueueSelect(pcpmoves.GetSelection(pcpmoves.topChoice, whiteTurn).GetCaptMove(a));
                    Debug.Post("Game","/XTRA SelCell("+pcpmoves.GetSelection(pcpmoves.topChoice, whiteTurn).GetCaptMove(a)+")",false,false,-3);
                }
                Debug.UnTab();
                Debug.Post("Game", "/CreateMoves()",false,false,-1);
            }
        }
        /// <summary>
        /// Linear scan of all 32 cells; returns -1 when the piece is not on the board.
        /// </summary>
        public int GetPieceCell(int pieceId)
        {   for (int a=0; a<32; a++) if (gameCl[a].pieceIndex==pieceId) return a; return -1; }

        /// <summary>
        /// Sets up a game from given piece arrays and a side to move. Old remembered moves and move
        /// state are cleared, and both sets go to the capture cells. The arrays are then handed to
        /// opMan.AddToQueue, and the logical board is rebuilt from the same arrays so both views
        /// agree.
        /// </summary>
        public void Init(int[] whites, int[] blacks, bool whiteTurn, bool playerWhite,
            bool comPlayer, bool demo, ArrayList move, PCPGrades grades,int intel)
        {
            inteLevel=intel;
            moveType=-1;
            prevCompMoves.Clear();
            prevCompMovesDemo.Clear();
            // With intel below 1, both sides draw a level from 1 to 3 until the two differ. For
            // example, Next(100) giving 47 and 22 yields 47%3+1 = 3 and 22%3+1 = 2. Otherwise the
            // first list gets intel and the demo list gets 0.
            Random rnd=new Random();
            int intA, intB;
            if (intel<1)
            {
                do
                {
                    intA=rnd.Next(100)%3+1;
                    intB=rnd.Next(100)%3+1;
                } while (intA==intB);
            }
            else
            {
                intA=intel;
                intB=0;
            }
            prevCompMoves.Add(intA);
            prevCompMovesDemo.Add(intB);
            Debug.Post("Game", "Init(whiteTurn="+whiteTurn+", playerWhite="+playerWhite
                                +", comPlayer="+comPlayer+", demo="+demo+")",false,false,1);
            this.whiteTurn=whiteTurn;
            opMan.UnSelect(gmSelect, false);
            CaptureAll(true,false);
            CaptureAll(false,false);
            opMan.AddToQueue(whites,blacks,!whiteTurn,playerWhite,comPlayer,demo,move);
            this.grades=grades;
            board=Stat.PiecesToBoard(blacks,whites);
            this.comPlayer=comPlayer;
            this.playerWhite=playerWhite;
            this.whiteTurn=whiteTurn;
            Debug.UnTab();
            // Against the computer, the camera faces the player, and the computer is started
            // through opMan.QueueMoves when the side to move is not the player's. With two humans
            // the camera faces whoever is to move.
            if (comPlayer)
            {
                FlipSide(playerWhite);
                if (whiteTurn!=playerWhite)
                {
                    Debug.Post("Game", "CreateMoves(CUST INIT)",false,false,1);
                    opMan.QueueMoves();
                    Debug.UnTab();
                }
            }
            else
                FlipSide(whiteTurn);
        }
        /// <summary>
        /// Starts from the opening position with black to move. In a demo the computer starts at
        /// once. Against the computer it starts only if the player is white, and with two humans
        /// the camera turns to black's side.
        /// </summary>
        public void Init(bool playerWhite, bool comPlayer, bool demo,
                         ArrayList move, PCPGrades grades,int intel)
        {
            inteLevel=intel;
            moveType=-1;
            prevCompMoves.Clear();
            prevCompMovesDemo.Clear();
            Random rnd=new Random();
            int intA, intB;
            if (intel<1)
            {
                do
                {
                    intA=rnd.Next(100)%3+1;
                    intB=rnd.Next(100)%3+1;
                } while (intA==intB);
            }
            else
            {
                intA=intel;
                intB=0;
            }
            prevCompMoves.Add(intA);
            prevCompMovesDemo.Add(intB);
            Debug.Post("Game", "Init(playerWhite="+playerWhite+", complayer="+
                comPlayer+", demo="+demo
                +", intA="+prevCompMoves[0]+", intB="+prevCompMovesDemo[0]+")",false,false,1);
            Debug.Post("Game", "INTELLIGENCE: WHITE="+prevCompMoves[0]+" v BLACK="+prevCompMovesDemo[0]+")",false,false,0);
            opMan.UnSelect(gmSelect, false);
            this.comPlayer=comPlayer;
            this.demo=demo;
            this.whiteTurn=false;
            this.playerWhite=playerWhite;
            // Opening layout with cells 0-11 and 20-31 occupied. Each entry is written as cell*10,
            // a last digit of 0 meaning uncrowned in the form RestoreOnBoard reads.
            int[] whites=new int[12],
                    blacks=new int[12],
                    bl=new int[32];
            CaptureAll(true,false);
            CaptureAll(false,false);
            for (int a=0;a<12;a++)
            {
                blacks[a]=a*10;
                bl[a]=1;
                whites[a]=(31-a)*10;
                bl[31-a]=-1;
            }
            board=new PCPBoard(bl);
            opMan.AddToQueue(blacks,whites,whiteTurn,playerWhite,comPlayer,demo,move); 
            this.grades=grades;
            if (demo)
            {
                Debug.Post("Game", "CreateMoves(DEMO)",false,false,1);
                FlipSide(playerWhite);
                opMan.QueueMoves();
                Debug.UnTab();
            }
            else
            {
                if (comPlayer)
                {
                    FlipSide(playerWhite);
                    if (whiteTurn!=playerWhite)
                    {
                        Debug.Post("Game", "CreateMoves(INIT)",false,false,1);
                        opMan.QueueMoves();
                        Debug.UnTab();
                    }
                }
                else
                {
                    FlipSide(false);
                }
            }
        }

        /// <summary>
        /// Sends every piece of one colour still on the board to the opposite capture cell, highest
        /// piece number first. atOnce is passed on to opMan.Eat, and the constructor uses true.
        /// </summary>
        public void CaptureAll(bool white, bool atOnce)
        {   gameId++;
            int cell=-1;
            if (white)
            {   for (int a=11; a>-1; a--)
                {
                    cell=GetPieceCell(a*10);
                    if (cell>-1) opMan.Eat(whitePc[a],gameCl[cell],blackCpt,opMan.GetOpId(),atOnce);
                }
            }
            else
            {   for (int a=11; a>-1; a--)
                {
                    cell=GetPieceCell(a*10+1);
                    if (cell>-1) opMan.Eat(blackPc[a],gameCl[cell],whiteCpt,opMan.GetOpId(),atOnce);
                }
            }
        }
        /// <summary>
        /// Entry a describes piece a: value/10 is its cell, and a last digit of ±1 marks it
        /// crowned, so 231 means cell 23 crowned and 50 means cell 5 plain. A negative entry leaves
        /// the piece off the board, but its crown state is still set.
        /// </summary>
        public void RestoreOnBoard(int[] pieCells, bool white)
        {   int pcCell;
            if (white)
            {
                for (int a=0; a<12; a++)
                {
                    pcCell=pieCells[a];
                    if (Math.Abs(pcCell%10)==1) whitePc[a].Crown(true); else whitePc[a].UnCrown();
                    if (pcCell>-1) opMan.Restore(whitePc, a, gameCl[pcCell/10],true,blackCpt,opMan,true);
                }
            }
            else
            {
                for (int a=0; a<12; a++)
                {
                    pcCell=pieCells[a];
                    if (Math.Abs(pcCell%10)==1) blackPc[a].Crown(true); else blackPc[a].UnCrown();
                    if (pcCell>-1) opMan.Restore(blackPc, a, gameCl[pcCell/10],true,whiteCpt,opMan,false);
                }
                    
            }
        }


        /// <summary>
        /// Records which colour the human plays and turns the camera to that side.
        /// </summary>
        public void FlipSide(bool playerWhite)
        {
            Debug.Post("Game", "FlipSide: "+playerWhite,false,false,1);
            this.playerWhite=playerWhite;
            FlipBoard(this.playerWhite);
            Debug.UnTab();
        }
        /// <summary>
        /// Turns the camera 180 degrees about the vertical axis over 750 ms, but only when the
        /// requested side differs from whiteSide. Facing white, the angle runs from 180 to 0 with
        /// the light along -Z; facing black, it runs from 0 to 180 with the light along +Z. Each
        /// flip replaces camera.Transform, so turns do not stack.
        /// </summary>
        private void FlipBoard(bool whiteSide)
        {   Debug.Post("Game", "flipboard: "+whiteSide+"("+this.whiteSide+")",false,false,1);
            if (whiteSide!=this.whiteSide)
            {
                RotateTransform3D rt=new RotateTransform3D(new AxisAngleRotation3D(
                                                            new Vector3D(0, 1, 0), 1));
                DoubleAnimation da=new DoubleAnimation();
                if (whiteSide)
                {
                    da.From=180; da.To=0;
                    dirLight.Direction=new Vector3D(0,0,-15);
                }
                else
                {
                    da.From=0; da.To=180;
                    dirLight.Direction=new Vector3D(0,0,15);
                }
                da.Duration=new Duration(TimeSpan.FromMilliseconds(750));
                rt.Rotation.BeginAnimation(AxisAngleRotation3D.AngleProperty, da);
                camera.Transform=rt;
                this.whiteSide=whiteSide;
            }
            Debug.UnTab();
        }

         
        /// <summary>
        /// Gives the turn to the other side and works out whether it can move. Each of its pieces
        /// on the board is probed with gmSelect.Select(cell, false, -1, turnStatus), and the result
        /// is stored for that cell, with the maximum kept in moveType. Entries already filled are
        /// visible to later probes.
        /// </summary>
        public void FlipTurn()
        {   Debug.Post("Game", "FlipTurn()",false,false,1);
            moveType=-1;
            // Cleared first, so results from the previous side's probes are not read by this turn.
            for (int a=0;a<32;a++) turnStatus[a]=-1;
            whiteTurn=!whiteTurn;
            int cl, tmp;
            if (whiteTurn)
            {    for (int a=0;a<12;a++)
                {
                    cl=GetPieceCell(whitePc[a].id*10);
                    if (cl>-1)
                    {
                        gmSelect.Select(cl,false, -1, turnStatus);
                        turnStatus[cl]=tmp=gmSelect.GetSelRes();
                        if (tmp>moveType) moveType=turnStatus[cl];
                        
                        // Select() with no arguments clears the probe before the next piece.
                        gmSelect.Select();
                    }
                }
            }
            else
            {   for (int a=0;a<12;a++)
                {
                    cl=GetPieceCell(blackPc[a].id*10+1);
                    if (cl>-1)
                    {
                        gmSelect.Select(cl,false, -1, turnStatus);
                        turnStatus[cl]=tmp=gmSelect.GetSelRes();
                        if (tmp>moveType) moveType=turnStatus[cl];
                        gmSelect.Select();
                    }
                }
            }
            // moveType below 1 means no piece of the side to move can act. A demo restarts with
            // the camera on the other side. Between two humans the other colour wins, e.g.
            // whiteTurn true gives "Blacks win!". Against the computer, the player loses when it
            // is the player's turn.
            if (moveType<1)
            {
                if (demo)
                {
                    Debug.Post("Game", "RELOAD(DEMO)",false,false,1);
                    Init(!playerWhite,comPlayer,demo, new ArrayList(), grades,-1);
                    Debug.UnTab();
                }
                else
                {
                    if (!comPlayer)
                        main.LoadPrompt(2, (whiteTurn?"Blacks":"Whites") +" win!");
                    else
                    {
                        if (whiteTurn==playerWhite)
                            main.LoadPrompt(3, "You've lost!");
                        else
                            main.LoadPrompt(1, "You've won!");
                    }
                }
            }
            else
            {
                // When play goes on, the computer moves on its own turns and on every demo turn;
                // two humans get the camera turned to the side to move.
                if (comPlayer)
                {
                    if (whiteTurn!=playerWhite || demo) opMan.QueueMoves();
                }
                else
                    FlipBoard(whiteTurn);
            }
            Debug.Post("Game", "/FlipTurn()",false,false,-1);
        }

        /// <summary>
        /// Answers the player's draw offer from board.BalanceCheck(). A white player gets a draw
        /// for a negative value or 66, and a black player for a positive value or 66. Anything
        /// else, zero included, is a rejection.
        /// </summary>
        public void OffDraw()
        {   Debug.Post("Game", "BALANCE: "+board.BalanceCheck(),false,false,1);
            if (playerWhite)
            {   if (board.BalanceCheck()<0 || board.BalanceCheck()==66)
                    main.LoadPrompt(2, "Draw.");
                else
                    main.LoadPrompt(6, "Opponent has REJECTED your draw offer.");
            }
            else
            {   if (board.BalanceCheck()>0 || board.BalanceCheck()==66)
                    main.LoadPrompt(2, "Draw.");
                else
                    main.LoadPrompt(6, "Opponent has REJECTED your draw offer.");
            }
            Debug.UnTab();
        }




        /// <summary>
        /// Only every sixth call reads the balance: five calls raise chkbal from 0 to 5 and return
        /// false, and the sixth resets it. Returning true stops CreateMoves from moving. Outside a
        /// demo, 66 prompts a draw offer. For a white player, -1 offers a draw and -2 surrenders,
        /// mirrored by +1 and +2 for a black player. In a demo, any nonzero value restarts through
        /// main.Init with the other side.
        /// </summary>
        private bool CheckBalance()
        {   if (chkbal>4)
            {
                chkbal=0;
                int bal=board.BalanceCheck();
                Debug.Post("Game", "bal: "+bal+"playerWhite: "+playerWhite,false,false,1);
                if (!demo)
                {
                    if (bal==66)
                    {   main.LoadPrompt(4, "Opponent is offering a draw, accept?");
                        Debug.UnTab();
                        return true;
                    }
                    else if (playerWhite && bal<0)
                    {   if (bal==-1) main.LoadPrompt(4, "Opponent is offering a draw, accept?");
                        else if (bal==-2) main.LoadPrompt(1, "Opponent has surrendered, you've won!");
                        Debug.UnTab();
                        return true;
                    }
                    else if (!playerWhite && bal>0)
                    {   if (bal==1) main.LoadPrompt(4, "Opponent is offering a draw, accept?");
                        else if (bal==2) main.LoadPrompt(1, "Opponent has surrendered, you've won!");
                        Debug.UnTab();
                        return true;
                    }
                }
                else if (bal!=0)
                {   main.Init(!main.playerWhite,main.comPlayer,true,-1);
                    Debug.UnTab();
                    return true;
                }
            }
            else chkbal++;
            Debug.UnTab();
            return false;
        }


        /// <summary>
        /// Ignored on the computer's turn and in any demo; otherwise the hit point on the viewport
        /// is mapped to one of the 32 cells.
        /// </summary>
        private void SelCell(object sender, MouseButtonEventArgs e)
        {
            if ( comPlayer && whiteTurn!=playerWhite || demo) return;
            RayMeshGeometry3DHitTestResult hit=VisualTreeHelper.HitTest(viewport,
                                    e.GetPosition(viewport)) as RayMeshGeometry3DHitTestResult;
            if (hit!=null)
            {
                // Cells 0-15 lie at positive Z and 16-31 at negative Z, and in each row the first
                // two cells have negative X. So +2 for X > 0 and +16 for Z < 0 picks the quadrant.
                // For example, a hit at X -5, Z 5 keeps dfltIx 1, and the loop tests cells 0, 1,
                // 4, 5, 8, 9, 12 and 13.
                int dfltIx=1;
                int fndIndex=-1;
                if (hit.PointHit.X>0) dfltIx+=2;
                if (hit.PointHit.Z<0) dfltIx+=16;
                double l, r, f, b;
                // Bounds are the cell's sPt plus or minus half its msPt, so sPt is taken as the
                // centre. A hit on a light square or the rim matches no cell and is dropped.
                for (int a=0; a<4; a++)
                {   l=gameCl[dfltIx-1].sPt.X-gameCl[dfltIx-1].msPt.X/2;
                    r=gameCl[dfltIx-1].sPt.X+gameCl[dfltIx-1].msPt.X/2;
                    f=gameCl[dfltIx-1].sPt.Z-gameCl[dfltIx-1].msPt.Z/2;
                    b=gameCl[dfltIx-1].sPt.Z+gameCl[dfltIx-1].msPt.Z/2;
                    if (hit.PointHit.Z<=b && hit.PointHit.Z>=f &&
                        hit.PointHit.X>=l && hit.PointHit.X<=r)
                    {   fndIndex=dfltIx-1;
                        break;
                    }
                    l=gameCl[dfltIx].sPt.X-gameCl[dfltIx].msPt.X/2;
                    r=gameCl[dfltIx].sPt.X+gameCl[dfltIx].msPt.X/2;
                    f=gameCl[dfltIx].sPt.Z-gameCl[dfltIx].msPt.Z/2;
                    b=gameCl[dfltIx].sPt.Z+gameCl[dfltIx].msPt.Z/2;
                    if (hit.PointHit.Z<=b && hit.PointHit.Z>=f &&
                        hit.PointHit.X>=l && hit.PointHit.X<=r)
                    {   fndIndex=dfltIx;
                        break;
                    }
                    dfltIx+=4;
                }
            if (fndIndex>-1) SelCell(fndIndex);
            }
        }



        /// <summary>
        /// Handles one click on a cell, from the mouse or from CreateMoves. A piece of the side to
        /// move starts a selection. A cell with selected 4, other than the source, receives the
        /// selected piece. The empty source cell undoes a capture chain in progress. Clicking any
        /// piece mid-chain undoes the chain, then selects that piece by calling this method again.
        /// </summary>
        public void SelCell(int index)
        {
            int tmp=-1;
            int cl=index;
            bool turnCont=false;
            int prevPressed=-1;
            Debug.Post("Game", "SelCell("+index+") gameCl[fndIndex].pieceIndex="+gameCl[cl].pieceIndex
                                +" captPcsInTurn.Count="+captPcsInTurn.Count,false,false,1);
            if (gameCl[cl].pieceIndex>-1)
            {
                if (captPcsInTurn.Count>0)
                {
                    Debug.Post("Game","1: reset multiple selections before selecting a new piece",false,false,1);
                    // The clicked cell is saved for the call at the end, and cl switches to the
                    // turn's source, which the piece has left, so the reset block moves the piece
                    // back first.
                    prevPressed=cl;
                    cl=gmSelect.GetPrimaryCell();
                    // ignore earlier captures, all have been 'undone' after
                    // unselecting pieces once
                    captured.Clear();
                    Debug.UnTab();
                }
                else
                {
                    Debug.Post("Game", "2: there's a piece on the cell",false,false,1);
                    tmp=gameCl[cl].pieceIndex;
                    // Clicking a piece of the side not to move does nothing; ids ending in 0 are
                    // white and in 1 black.
                    if (tmp%10==0 && !whiteTurn || tmp%10==1 && whiteTurn) return;
                    else
                    {
                        // A new selection drops cells and captures left from an abandoned one, and
                        // the source becomes the first entry of squaresInTurn.
                        if (squaresInTurn.Count>0)
                        {   captured.Clear();
                            while (squaresInTurn.Count>0) squaresInTurn.RemoveAt(0);
                        }
                        squaresInTurn.Add(cl);
                        gmSelect.Select(cl, true, moveType, turnStatus);
                        opMan.Select(gmSelect, gameCl[cl]);
                    }
                    Debug.UnTab();
                }
            }
            else if (gameCl[cl].selected==4 && cl!=gmSelect.GetPrimaryCell())
            {
                Debug.Post("Game", "3: cell is green, move piece",false,false,1);
                squaresInTurn.Add(cl);
                tmp=gmSelect.GetSelPiece();
                int movingPiece=tmp;
                // The extra true is passed only when the piece lands on its far row: cells 28-31
                // for white, which starts on 0-11, and cells 0-3 for black.
                if (tmp%10==0)
                {
                    if (cl>=28 && cl<=31)
                    {   Debug.Post("Game", "a: pid: "+tmp/10+" src: "+gmSelect.GetCurrentCell()
                                            +" dst: "+cl+" "+(gmSelect.GetSelRes()==2),false,false,1);
                        opMan.Move(whitePc[tmp/10], gameCl[gmSelect.GetCurrentCell()],
                                gameCl[cl], gmSelect.GetSelRes()==2, true);
                        Debug.UnTab();
                    }
                    else
                    {
                        Debug.Post("Game", "b: pid: "+tmp/10+" src: "+gmSelect.GetCurrentCell()
                                            +" dst: "+cl,false,false,1);
                        opMan.Move(whitePc[tmp/10], gameCl[gmSelect.GetCurrentCell()],
                                gameCl[cl], gmSelect.GetSelRes()==2);
                        Debug.UnTab();
                    }
                }
                else
                {
                    if (cl>=0 && cl<=3)
                    {   Debug.Post("Game","c", false, false, 1);
                        opMan.Move(blackPc[tmp/10], gameCl[gmSelect.GetCurrentCell()],
                                gameCl[cl], gmSelect.GetSelRes()==2, true);
                        Debug.UnTab();
                    }
                    else
                    {   Debug.Post("Game", "d", false, false, 1);
                        opMan.Move(blackPc[tmp/10], gameCl[gmSelect.GetCurrentCell()],
                                gameCl[cl], gmSelect.GetSelRes()==2);
                        Debug.UnTab();
                    }
                }
                // Result 2 is a capture, and GetCaptId(cl) gives the cell of the jumped piece.
                if ( gmSelect.GetSelRes()==2 )
                {
                    Debug.Post("Game", "3.1: action is capture, move the enemy piece from the path to the capture spot",false,false,1);
                    captured.Add(gmSelect.GetCaptId(cl));
                    Debug.Post("Game", tmp%10+" == [0] && "+whitePc[tmp/10].JustCrowned()
                                +" || "+tmp%10+" == [1] && "+ blackPc[tmp/10].JustCrowned(),false,false,0);
                    // Either way, tmp becomes the jumped piece's id. A piece crowned by this jump
                    // ends the turn. Otherwise a trial GFXSelect from the landing cell looks for
                    // another capture, continuing the turn if one exists, and is then cleared so
                    // it leaves no marks.
                    if (tmp%10==0 && whitePc[tmp/10].JustCrowned()
                      || tmp%10==1 && blackPc[tmp/10].JustCrowned())
                    {   Debug.Post("Game", "a",false,false,0);
                        tmp=gameCl[gmSelect.GetCaptId(cl)].pieceIndex;
                    }
                    else
                    {   Debug.Post("Game", "b",false,false,1);
                        tmp=gameCl[gmSelect.GetCaptId(cl)].pieceIndex;
                        GFXSelect trialSelect=new GFXSelect(gameCl, whitePc, blackPc,
                                whiteCpt, blackCpt, whiteTurn, cl, false,
                                false, tmp, true);
                        if (trialSelect.selResult==2) turnCont=true;
                        trialSelect.ClearPrevSelect();
                        Debug.UnTab();
                    }

                    // When the chain ends, the piece just jumped and then every held-back piece,
                    // newest first, go to the opposite capture cell, each with a fresh id from
                    // opMan.GetNextOpId().
                    if (!turnCont)
                    {   Debug.Post("Game", "!turnCont: "+movingPiece%10+" : 0 & "+whitePc[movingPiece/10].JustCrowned()
                                          +", "+movingPiece%10+" : 1 & "+ blackPc[movingPiece/10].JustCrowned(),false,false,1);
                        if (tmp%10==0)
                            opMan.Eat(whitePc[tmp/10], gameCl[gmSelect.GetCaptId(cl)],
                                        blackCpt, opMan.GetNextOpId(), false);
                        else
                            opMan.Eat(blackPc[tmp/10], gameCl[gmSelect.GetCaptId(cl)],
                                        whiteCpt, opMan.GetNextOpId(), false);
                        while (captPcsInTurn.Count>0)
                        {
                            tmp=(int)captPcsInTurn[captPcsInTurn.Count-1];
                            if (tmp%10==0)
                                opMan.Eat(whitePc[tmp/10], gameCl[GetPieceCell(tmp)],
                                            blackCpt, opMan.GetNextOpId(), false);
                            else
                                opMan.Eat(blackPc[tmp/10], gameCl[GetPieceCell(tmp)],
                                            whiteCpt, opMan.GetNextOpId(), false);
                            captPcsInTurn.RemoveAt(captPcsInTurn.Count-1);
                        }
                        Debug.UnTab();
                    }
                    else
                    {   if (tmp%10==0) whitePc[tmp/10].Select(6, true);
                        else blackPc[tmp/10].Select(6, true);
                        // While the chain continues, the jumped piece stays on the board marked
                        // with Select(6, true), so a later undo can unmark it or the chain's end
                        // can remove it.
                        captPcsInTurn.Add(tmp);
                    }
                    Debug.UnTab();
                }
                // The just-crowned flag lasts only for the turn in which it was set.
                if (!turnCont)
                {
                    Debug.Post("Game", "3.2: turn has ended",false,false,1);
                    if (movingPiece%10==0 && whitePc[movingPiece/10].JustCrowned()) whitePc[movingPiece/10].UnJustCrowned();
                    if (movingPiece%10==1 && blackPc[movingPiece/10].JustCrowned()) blackPc[movingPiece/10].UnJustCrowned();
                    // The logical board sees one move from the first to the last visited cell,
                    // then each jumped cell cleared with Move(cell, -1). For example,
                    // squaresInTurn [s, a, b] gives Move(s, b).
                    board.Move((int)squaresInTurn[0],(int)squaresInTurn[squaresInTurn.Count-1]);
                    while (captured.Count>0)
                    {   board.Move((int)captured[0],-1);
                        captured.RemoveAt(0);
                    }
                    while (squaresInTurn.Count>0)
                    {
                        squaresInTurn.RemoveAt(0);
                    }
                    gmSelect.Select();
                    opMan.UnSelect(gmSelect,true);
                    Debug.UnTab();
                }
                else
                {
                    // The next jump starts from the landing cell cl, which is handed to
                    // gmSelect.SubSelect.
                    Debug.Post("Game", "3.3: turn continues",false,false,1);
                    gmSelect.SubSelect(cl, true);
                    Debug.UnTab();
                }
                Debug.UnTab();
            }
            // Not an else: a reset asked for by the first branch goes on here, to the emptied source.
            if (cl==gmSelect.GetPrimaryCell() && gameCl[cl].pieceIndex<0)
            {
                // Every held-back piece is unmarked, newest first. The colour of the last one
                // popped shows who moved: jumped white pieces mean a black piece is carried from
                // its current cell back to the source, and the reverse for black. With nothing
                // held back, tmp stays -1 and no piece moves. The source is then reselected from
                // scratch.
                Debug.Post("Game", "4: cell is turn source, reset select",false,false,1);
                captured.Clear();
                while (captPcsInTurn.Count>0)
                {
                    tmp=(int)captPcsInTurn[captPcsInTurn.Count-1];
                    Debug.Post("Game", "tmp="+tmp,false,false,0);
                    if (tmp%10==0)
                        whitePc[tmp/10].Select();
                    else
                        blackPc[tmp/10].Select();
                    captPcsInTurn.RemoveAt(captPcsInTurn.Count-1);
                }
                // tmp > 0 covers every black id, since the smallest is 1.
                if (tmp>-1 && tmp%10==0) opMan.Move(blackPc[gameCl[gmSelect.GetCurrentCell()].pieceIndex/10],
                                    gameCl[gmSelect.GetCurrentCell()], gameCl[cl],    
                                    gmSelect.GetSelRes()==2);
                else if (tmp>0 && tmp%10==1) opMan.Move(whitePc[gameCl[gmSelect.GetCurrentCell()].pieceIndex/10],
                                    gameCl[gmSelect.GetCurrentCell()], gameCl[cl],
                                    gmSelect.GetSelRes()==2);
                tmp=gmSelect.GetPrimaryCell();
                gmSelect.Select();
                gmSelect.Select(tmp,true,moveType,turnStatus);
                Debug.UnTab();
            }
            Debug.UnTab();
            // prevPressed is set only when another piece was clicked mid-chain; that piece is now
            // selected on the restored position.
            if (prevPressed>-1) SelCell(prevPressed);
        }
        
        /// <summary>
        /// Debug text of the board in cell order 0-31. Each cell is 1 or 2 for a plain or crowned
        /// white piece, -1 or -2 for black, and 0 for empty.
        /// </summary>
        public string GetBoard()
        {   string ret="gfx board: { ";
            for (int a=0;a<32;a++)
            {
                if (gameCl[a].pieceIndex>-1)
                {
                    if (gameCl[a].pieceIndex%10==0)
                        ret+=whitePc[gameCl[a].pieceIndex/10].Crowned()?"2":"1";
                    else
                        ret+=blackPc[gameCl[a].pieceIndex/10].Crowned()?"-2":"-1";
                }
                else ret+="0";
                ret+=a<31?", ":" };";
            }
            return ret;
        }
        
    }
}
