/*
 * Sets up the main window with ten brushes and a matching array of 3D materials, nine scoring
 * weights, the Game, and two layout grids, then shows the main grid. The Game has one 3D viewport,
 * and the two grids share it: LoadGrid takes it out of one grid and adds it to the other, and
 * moves the camera. The other methods store the player settings on the window and pass calls on to
 * Game or GridGame.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace WpfApplication2
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        GridMain mainGrid;
        GridGame gameGrid;
        Game game;
        PCPGrades grades;

        /// <summary>
        /// Init keeps this in step with the value handed to Game, and OffDraw reads it before
        /// forwarding.
        /// </summary>
        public bool comPlayer = true;
        public bool playerWhite = false;
        public int winWidth = 800;
        /// <summary>
        /// The constructor applies this height with winWidth, so the window opens at the main-menu
        /// size.
        /// </summary>
        public int winMainHeight = 700 + 110;
        public int winGameHeight = 600 + 38;

        #region Main

        public MainWindow()
        {
            InitializeComponent();
            this.Height = winMainHeight;
            this.Width = winWidth;

            //Project colours also defined in GridMain
            //interface colours
            SolidColorBrush[] sCol = new SolidColorBrush[10];
            //status colour defined in GridStatus
            sCol[0] = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0xe4, 0xaa));//BUTTON SUR
            sCol[1] = new SolidColorBrush(Color.FromArgb(0xff, 0xd1, 0x8b, 0x47));//BACK PLANE
            sCol[2] = new SolidColorBrush(Color.FromArgb(0xff, 0xF5, 0xF5, 0xF5));//PLAYER WHITE PIECE
            sCol[3] = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x00, 0x00));//PROMPT TEXT WHITE
            sCol[4] = new SolidColorBrush(Color.FromArgb(0x7F, 0x67, 0xFA, 0x05));//MOVE HIGHLIGHT - GREEN
            sCol[5] = new SolidColorBrush(Color.FromArgb(0x7F, 0xFF, 0xFF, 0x00));//CAPTURE HIGHLIGHT - YELLOW
            sCol[6] = new SolidColorBrush(Color.FromArgb(0x7F, 0xFF, 0x80, 0x00));//HIGHLIGHT - ORANGE
            sCol[7] = new SolidColorBrush(Color.FromArgb(0x7F, 0xFF, 0x00, 0x00));//HIGHLIGHT - RED
            sCol[8] = new SolidColorBrush(Color.FromArgb(0xff, 0xF5, 0xF5, 0x91));//INDICATOR  
            sCol[9] = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0x00, 0x64));//MENU TEXT

            //graphics colours
            DiffuseMaterial[] materials = new DiffuseMaterial[10];

            // materials[k] wraps sCol[k] for every k, so a brush's index is also the index of its
            // 3D material; both arrays hold exactly ten entries.
            materials[0] = new DiffuseMaterial(sCol[0]);
            materials[1] = new DiffuseMaterial(sCol[1]);
            materials[2] = new DiffuseMaterial(sCol[2]);
            materials[3] = new DiffuseMaterial(sCol[3]);
            materials[4] = new DiffuseMaterial(sCol[4]);
            materials[5] = new DiffuseMaterial(sCol[5]);
            materials[6] = new DiffuseMaterial(sCol[6]);
            materials[7] = new DiffuseMaterial(sCol[7]);
            materials[8] = new DiffuseMaterial(sCol[8]);
            materials[9] = new DiffuseMaterial(sCol[9]);

            // PCPGrades reads these by position: def 0.5, block 0.25, dz 0.5, alley 0.25, capture
            // 10, edible 5, corner 1.0, row 0.25, free 0.10; fewer than nine values make its
            // constructor throw.
            double[] iGrades = { 0.5, 0.25, 0.5, 0.25, 10, 5, 1.0, 0.25, 0.10 };
            grades = new PCPGrades(iGrades);

            // materials indices are used by Stat: 0 for the board, 1 for a square and 5 for the
            // highlight. Reordering sCol changes the 3D colours.
            game = new Game(this, materials, true, true, true, grades);
            // GridMain gets the plain brushes, while Game gets the materials built from them.
            mainGrid = new GridMain(this, sCol);

            // The viewport starts in row 1 of the main grid; LoadGrid later moves it between that
            // row and row 0 of the game grid.
            System.Windows.Controls.Grid.SetRow(game.GetViewport(), 1);
            System.Windows.Controls.Grid.SetColumn(game.GetViewport(), 0);

            // A WPF element can have only one parent, so the viewport goes into mainGrid here and
            // reaches gameGrid only through LoadGrid.
            mainGrid.grid.Children.Add(game.GetViewport());

            this.Content = mainGrid.grid;

            // Built after the viewport is placed, and holds no viewport until LoadGrid(2) runs.
            gameGrid = new GridGame(this, sCol);

            
        }
        #endregion


        #region Subs
        
        //Load the specified grid to display
        public void LoadGrid(int grid)
        {
            // The camera moves for any value; a value other than 1 or 2 changes nothing else.
            game.SetCamPos(grid);

            if (grid == 1) //main menu
            {
                // Removal has to come first, because adding an element that still has a parent
                // panel throws InvalidOperationException.
                gameGrid.grid.Children.Remove(game.GetViewport());
                System.Windows.Controls.Grid.SetRow(game.GetViewport(), 1);

                mainGrid.grid.Children.Add(game.GetViewport());
                game.CaptureAll(true, true);
                game.CaptureAll(false, true);

                this.Content = mainGrid.grid;
            }
            else if (grid == 2) //game board display
            {
                // The same re-parenting in the other direction, with the viewport put in row 0 of
                // the game grid.
                mainGrid.grid.Children.Remove(game.GetViewport());
                System.Windows.Controls.Grid.SetRow(game.GetViewport(), 0);

                gameGrid.grid.Children.Add(game.GetViewport());
                game.CaptureAll(true, true);
                game.CaptureAll(false, true);

                this.Content = gameGrid.grid;
                
            }
        }

        //does a prompt display - feedback on what's occuring 
        public void LoadPrompt(int op, string message)
        {
            // Only forwards to gameGrid; nothing here checks op or message.
            gameGrid.LoadPrompt(op, message);
        }

        #region gameFunctions
        //colour, com enemy, show indicators, database stats
        public void Init(bool playerWhite, bool comPlayer, bool demo, int intel)
        {
            // The flags are stored on the window as well as passed to Game, so OffDraw sees the
            // new comPlayer value.
            this.playerWhite = playerWhite;
            this.comPlayer = comPlayer;
            game.QueueInit(playerWhite, comPlayer, demo, intel);
        }

        public int GetGameInteLevel()
        {
            return game.inteLevel;
        }

        public void OffDraw()
        {
            // With comPlayer false the request is dropped, and the caller gets nothing to say so.
            if (comPlayer)
              game.OffDraw();
        }

        public void ResumeTurn()
        {
            // Hands the turn back to Game to build moves again.
            game.CreateMoves();
        }
        #endregion
        #endregion
    }
}
