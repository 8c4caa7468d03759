/*
 * Builds the pieces and screens of a 3D checkers game in WPF. GFXPiece wraps one GeometryModel3D
 * and shows selection or crowning by swapping its Material for an entry of a shared
 * DiffuseMaterial palette. It also keeps a start point and an original point so their difference
 * gives the piece's displacement, and it plays a random click sound. GridGame is the in-game bar:
 * row 1 of its grid holds either the three action buttons or a two-button prompt, and promptOp
 * records which prompt is showing so its buttons know what to do. GridMain is the start menu; it
 * turns its check box and radio buttons into arguments for MainWindow.LoadGrid and
 * MainWindow.Init.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;

// ***************************************************************************
// GFXPiece class
//

namespace WpfApplication2
{

	using System.Windows.Media.Media3D;

	/// <summary>
	/// One board piece. Its colours palette is indexed by colourIndex and by selection colours, and
	/// crowning moves the index to 8 or 9, so the palette needs at least ten entries.
	/// </summary>
	class GFXPiece
	{
		/// <summary>
		/// sPt is the current start point and oPt keeps the construction-time position, so GetVect
		/// returns how far the piece has moved; e.g. sPt (3,0,2) with oPt (1,0,2) gives (2,0,0).
		/// </summary>
		public Point3D sPt;
		public Point3D oPt;  // original pt

		/// <summary>
		/// Set only by Crown outside initial setup, and cleared by UnJustCrowned or UnCrown, so it
		/// marks a crown gained during play that has not yet been handled.
		/// </summary>
		private Boolean justCrowned = false;
		public Point3D msPt;  // model pt
		public int id;
		public GeometryModel3D model3D;
		private DiffuseMaterial[] colours;
		public int colourIndex;
		/// <summary>
		/// Holds the colour last passed to Select(int, bool), or -1 after Select() deselects.
		/// </summary>
		private int selected = -1;
		private bool crowned;
		private bool white;
		/// <summary>
		/// Each piece has its own player, so a new sound replaces whatever this piece was playing.
		/// </summary>
		private MediaPlayer mediaPlayer = new MediaPlayer();

		public GFXPiece(int id, Point3D sPt, Point3D msPt, int colourIndex, GeometryModel3D model3D, DiffuseMaterial[] colours)
		{
			// Decided once from the starting colourIndex; it stays true after crowning changes the
			// index from 2 to 8, so drag sounds keep matching the piece's side.
			this.white = colourIndex == 2;
			this.id = id;
			this.sPt = new Point3D(sPt.X, sPt.Y, sPt.Z);
			// Stored separately from sPt, so a later SetPt moves only sPt and oPt stays the
			// reference point for GetVect.
			this.oPt = new Point3D(sPt.X, sPt.Y, sPt.Z);
			this.msPt = new Point3D(msPt.X, msPt.Y, msPt.Z);
			this.colourIndex = colourIndex;
			this.crowned = false;
			this.model3D = model3D;
			this.colours = colours;
		}

		//Play a sound associated with each piece type
		public void Sound(int type)
		{
			// Types 3, 4 and 6 and any value below 1 return here without opening a file.
			if (type < 1 || type == 3 || type == 4 || type == 6) return;

			// r.Next(100) % 4 picks a file suffix from 0 to 3; e.g. a draw of 57 gives 57 % 4 = 1,
			// so a white piece drags with the "dragw1" clip.
			Random r = new Random();
			String s = AppDomain.CurrentDomain.BaseDirectory + "\\clicks";

			// drag sounds
			if (type == 1)
			{
				// White pieces and all others use separate drag clip sets, told apart by the
				// letter w or b after "drag".
				if (white)
					s = AppDomain.CurrentDomain.BaseDirectory + "\\clicks" + "\\drag" + "w" + r.Next(100) % 4 + ".mp3";
				else s = AppDomain.CurrentDomain.BaseDirectory + "\\clicks" + "\\drag" + "b" + r.Next(100) % 4 + ".mp3";
			}

			// drop on board
			else if (type == 2)
			{
				s = AppDomain.CurrentDomain.BaseDirectory + "\\clicks" + "\\dropb" + r.Next(100) % 4 + ".mp3";
			}

			// pickup from board
			else if (type == 3)
			{
				s = AppDomain.CurrentDomain.BaseDirectory + "\\clicks" + "\\pkupb" + r.Next(100) % 4 + ".mp3";
			}


			// pickup from tray
			else if (type == 4)
			{
				s = AppDomain.CurrentDomain.BaseDirectory + "\\clicks" + "\\pkupt" + r.Next(100) % 4 + ".mp3";
			}

			// drop on tray
			else if (type == 5)
			{
				s = AppDomain.CurrentDomain.BaseDirectory + "\\clicks" + "\\dropt" + r.Next(100) % 4 + ".mp3";
			}

			// stack on tray
			else if (type == 6)
			{
				s = AppDomain.CurrentDomain.BaseDirectory + "\\clicks" + "\\stack" + r.Next(100) % 4 + ".mp3";
			}

			// Opening a new Uri on this piece's player replaces the previous clip before Play
			// starts it.
			mediaPlayer.Open(new Uri(s));
			mediaPlayer.Play();
		}

		public bool Crowned()
		{
			return crowned;
		}

		public bool JustCrowned()
		{
			return this.justCrowned;
		}

		public void UnJustCrowned()
		{
			// Sound(6) is stopped by the guard at the top of Sound, so this call clears the flag
			// without playing anything.
			Sound(6);
			justCrowned = false;
		}

		// set sPt
		public void SetPt(Point3D pt)
		{
			this.sPt = pt;
		}

		// overload: set the vector of the startPt - orginalPt
		public void GetVect(ref Vector3D vect)
		{
			// Writes into the caller's vector through ref instead of returning a new one; the
			// result is the same as GetVect().
			vect.X = this.sPt.X - this.oPt.X;
			vect.Y = this.sPt.Y - this.oPt.Y;
			vect.Z = this.sPt.Z - this.oPt.Z;
		}

		// return the vect for startPt - originalPt
		public Vector3D GetVect()
		{
			return new Vector3D(this.sPt.X - this.oPt.X, this.sPt.Y - this.oPt.Y, this.sPt.Z - this.oPt.Z);

		}

		// select a piece but don't make it visible if not visible
		public void Select(int colour, bool visible)
		{
			// The chosen colour is always recorded, but the material only changes when visible is
			// true, so a hidden piece can be marked selected without being shown.
			this.selected = colour;
			if (visible) this.model3D.Material = this.colours[colour];
		}

		// deselect a piece
		public void Select()
		{
			// Restores colours[colourIndex] rather than a fixed colour, so a crowned piece goes
			// back to its crowned material.
			this.selected = -1;
			this.model3D.Material = this.colours[this.colourIndex];
		}

		// crown a piece
		public void Crown(bool initSetup)
		{
			// The guard makes a second Crown call do nothing, so colourIndex is not remapped twice
			// and justCrowned is not set again.
			if (!this.crowned)
			{
				this.crowned = true;
				// Only indexes 2 and 3 have crowned versions (8 and 9); any other index keeps its
				// material but the piece still counts as crowned.
				if (this.colourIndex == 2) this.colourIndex = 8;
				else if (this.colourIndex == 3) this.colourIndex = 9;
				this.model3D.Material = this.colours[this.colourIndex];
				// When initSetup is true the piece is crowned without being flagged, so kings
				// placed while setting up the board are not treated as newly crowned.
				if (!initSetup) justCrowned = true;
			}
		}

		// uncrown a piece
		public void UnCrown()
		{
			// Reverses Crown: 8 goes back to 2 and 9 to 3, the material is refreshed, and any
			// pending justCrowned flag is dropped.
			if (this.crowned)
			{
				this.crowned = false;
				if (this.colourIndex == 8) this.colourIndex = 2;
				else if (this.colourIndex == 9) this.colourIndex = 3;
				this.model3D.Material = this.colours[this.colourIndex];
				justCrowned = false;
			}
		}
	}
}

// ***************************************************************************
// GridGame class
//

namespace WpfApplication2
{

	using System.Windows.Controls;

	/// <summary>
	/// The in-game control bar. Its grid has a 500-pixel row above a 100-pixel row, and the bottom
	/// row holds either gameManGrid or promptGrid; LoadPrompt and the prompt handlers swap them.
	/// </summary>
	class GridGame
	{
		private Grid gameManGrid;

		private Button drawBtn = new Button();
		private Button surrBtn = new Button();
		private Button backBtn = new Button();

		public Grid grid;

		private Grid promptGrid;
		/// <summary>
		/// -1 means no prompt is shown; 1 to 3 are game-over prompts, 4 is a draw offer, 5 asks to
		/// confirm surrender, and 6 offers surrender or continue.
		/// </summary>
		private Int32 promptOp = -1;
		private TextBlock prmptMsg = new TextBlock();
		private Button prmptBtnA = new Button();
		private Button prmptBtnB = new Button();

		private MainWindow main;
		/// <summary>
		/// LoadPrompt uses entries 4 to 7, so the array must hold at least eight brushes.
		/// </summary>
		private SolidColorBrush[] brushes;

		// Constructor
		public GridGame(MainWindow main, SolidColorBrush[] brushes)
		{
			this.main = main;
			this.brushes = brushes;
			// grid is built first because gameManGrid is then added to it; promptGrid is built but
			// only attached when a prompt loads.
			this.grid = CreateGameGrid();
			this.gameManGrid = CreateGameManGrid();
			this.promptGrid = CreatePromptGrid();
			grid.Children.Add(gameManGrid);
		}

		private Grid CreateGameGrid()
		{
			Grid g = new Grid();

			g.HorizontalAlignment = HorizontalAlignment.Center;
			g.VerticalAlignment = VerticalAlignment.Center;

			ColumnDefinition c = new ColumnDefinition();
			// Widths come from main.winWidth once, when the grid is built.
			c.Width = new GridLength(main.winWidth);
			g.ColumnDefinitions.Add(c);

			RowDefinition r;
			r = new RowDefinition();
			r.Height = new GridLength(500);
			g.RowDefinitions.Add(r);

			r = new RowDefinition();
			r.Height = new GridLength(100);
			g.RowDefinitions.Add(r);

			return g;
		}


		private Grid CreateGameManGrid()
		{
			Grid g = new Grid();

			// place this grid here
			Grid.SetRow(g, 1);
			Grid.SetColumn(g, 0);

			g.HorizontalAlignment = HorizontalAlignment.Center;
			g.VerticalAlignment = VerticalAlignment.Center;

			ColumnDefinition c;
			c = new ColumnDefinition();
			// Three equal columns of winWidth/3; each button is winWidth/4 wide and centred, which
			// leaves space between them.
			c.Width = new GridLength(main.winWidth / 3);
			g.ColumnDefinitions.Add(c);

			c = new ColumnDefinition();
			c.Width = new GridLength(main.winWidth / 3);
			g.ColumnDefinitions.Add(c);

			c = new ColumnDefinition();
			c.Width = new GridLength(main.winWidth / 3);
			g.ColumnDefinitions.Add(c);

			RowDefinition r;
			r = new RowDefinition();
			r.Height = new GridLength(100);
			g.RowDefinitions.Add(r);

			// set up buttons
			drawBtn.Content = "OFFER DRAW";
			drawBtn.FontSize = 14;
			drawBtn.FontWeight = FontWeights.Bold;
			drawBtn.VerticalAlignment = VerticalAlignment.Center;
			drawBtn.HorizontalAlignment = HorizontalAlignment.Center;
			Grid.SetRow(drawBtn, 0);
			Grid.SetColumn(drawBtn, 0);
			drawBtn.Click += DrawBtn;
			drawBtn.Width = main.winWidth / 4;
			drawBtn.Height = 50;
			g.Children.Add(drawBtn);

			surrBtn.Content = "SURRENDER";
			surrBtn.FontSize = 14;
			surrBtn.FontWeight = FontWeights.Bold;
			surrBtn.VerticalAlignment = VerticalAlignment.Center;
			surrBtn.HorizontalAlignment = HorizontalAlignment.Center;
			Grid.SetRow(surrBtn, 0);
			Grid.SetColumn(surrBtn, 1);
			surrBtn.Click += SurrBtn;
			surrBtn.Width = main.winWidth / 4;
			surrBtn.Height = 50;
			g.Children.Add(surrBtn);

			backBtn.Content = "BACK TO MENU";
			backBtn.FontSize = 14;
			backBtn.FontWeight = FontWeights.Bold;
			backBtn.Foreground = new SolidColorBrush(Colors.Black);
			backBtn.VerticalAlignment = VerticalAlignment.Center;
			backBtn.HorizontalAlignment = HorizontalAlignment.Center;
			Grid.SetRow(backBtn, 0);
			Grid.SetColumn(backBtn, 2);
			backBtn.Click += BackBtn;
			backBtn.Width = main.winWidth / 4;
			backBtn.Height = 50;
			g.Children.Add(backBtn);

			return g;
		}

		private Grid CreatePromptGrid()
		{
			Grid g = new Grid();

			// place this grid here
			g.HorizontalAlignment = HorizontalAlignment.Center;
			g.VerticalAlignment = VerticalAlignment.Center;
			Grid.SetRow(g, 1);
			Grid.SetColumn(g, 0);

			ColumnDefinition c;
			c = new ColumnDefinition();
			c.Width = new GridLength(main.winWidth / 2);
			g.ColumnDefinitions.Add(c);
			c = new ColumnDefinition();
			c.Width = new GridLength(main.winWidth / 2);
			g.ColumnDefinitions.Add(c);

			RowDefinition r;
			r = new RowDefinition();
			r.Height = new GridLength(50);
			g.RowDefinitions.Add(r);
			r = new RowDefinition();
			r.Height = new GridLength(50);
			g.RowDefinitions.Add(r);

			// set up buttons
			prmptMsg.FontSize = 14;
			prmptMsg.FontWeight = FontWeights.Bold;
			prmptMsg.VerticalAlignment = VerticalAlignment.Center;
			prmptMsg.HorizontalAlignment = HorizontalAlignment.Center;
			Grid.SetRow(prmptMsg, 0);
			Grid.SetColumn(prmptMsg, 0);
			// The message spans both columns and sits above the two choice buttons.
			prmptMsg.SetValue(Grid.ColumnSpanProperty, 2);
			g.Children.Add(prmptMsg);

			prmptBtnA.FontSize = 14;
			prmptBtnA.FontWeight = FontWeights.Bold;
			prmptBtnA.VerticalAlignment = VerticalAlignment.Center;
			prmptBtnA.HorizontalAlignment = HorizontalAlignment.Center;
			Grid.SetRow(prmptBtnA, 1);
			Grid.SetColumn(prmptBtnA, 0);
			prmptBtnA.Click += PrmptBtnA;
			prmptBtnA.Width = main.winWidth / 3;
			prmptBtnA.Height = 40;
			g.Children.Add(prmptBtnA);

			prmptBtnB.FontSize = 14;
			prmptBtnB.FontWeight = FontWeights.Bold;
			prmptBtnB.VerticalAlignment = VerticalAlignment.Center;
			prmptBtnB.HorizontalAlignment = HorizontalAlignment.Center;
			Grid.SetRow(prmptBtnB, 1);
			// Column 2 is past the two columns defined here; WPF puts an out-of-range Grid.Column
			// in the last column, so the button sits in column 1.
			Grid.SetColumn(prmptBtnB, 2);
			prmptBtnB.Click += PrmptBtnB;
			prmptBtnB.Width = main.winWidth / 3;
			prmptBtnB.Height = 40;
			g.Children.Add(prmptBtnB);

			return g;
		}

		public void LoadPrompt(Int32 op, String message)
		{
			// Read before promptOp is overwritten. If a prompt is already up, the grid is only
			// relabelled and not added again, because adding a child that is already in Children
			// throws.
			Boolean promptShown = promptOp > 0;

			prmptMsg.Text = message;
			promptOp = op;

			// game over set up...
			if (op > 0 && op < 4)
			{
				prmptBtnA.Content = "Play Again";
				prmptBtnB.Content = "Back to Menu";
				if (op == 1)
				{
					promptGrid.Background = brushes[4];
				}
				else if (op == 2)
				{
					promptGrid.Background = brushes[6];
				}
				else
				{
					promptGrid.Background = brushes[7];
				}
			}

			// offering draw set up...
			else if (op == 4)
			{
				prmptBtnA.Content = "Accept";
				prmptBtnB.Content = "Reject";
				promptGrid.Background = brushes[5];
			}

			// surrender set up...
			else if (op == 5)
			{
				prmptBtnA.Content = "Yes";
				prmptBtnB.Content = "No";
				promptGrid.Background = brushes[6];
			}

			// resume game set up...
			else if (op == 6)
			{
				prmptBtnA.Content = "Surrender";
				prmptBtnB.Content = "Continue";
				promptGrid.Background = brushes[6];
			}

			if (!promptShown)
			{
				// show prompt
				grid.Children.Remove(gameManGrid);
				grid.Children.Add(promptGrid);
			}
		}

		// Button handler for prompt choice A
		private void PrmptBtnA(object sender, EventArgs e)
		{

			// if in game over state
			if (promptOp > 0 && promptOp < 4)
			{
				// "Play Again" calls Init with the negation of main.playerWhite and the current
				// intelligence level, then puts the game buttons back and clears promptOp.
				this.main.Init(!this.main.playerWhite, this.main.comPlayer, false, main.GetGameInteLevel());
				grid.Children.Remove(promptGrid);
				grid.Children.Add(gameManGrid);
				promptOp = -1;
			}

			// if pending draw offer...
			else if (promptOp == 4)
			{
				// Accepting a draw turns the open prompt into game-over op 2. Because a prompt is
				// already shown, LoadPrompt only relabels it.
				LoadPrompt(2, "Draw.");
			}

			// surrender
			else if (promptOp == 5)
			{
				// Confirming surrender ends the game as op 3, so the next choice is Play Again or
				// Back to Menu.
				LoadPrompt(3, "You've surrendered, opponent's won");
			}

			// surrender chosen from the resume prompt
			else if (promptOp == 6)
			{
				// Surrender chosen here still goes through the op 5 confirmation before the game
				// ends.
				LoadPrompt(5, "Surrender game to opponent?");
			}
		}

		// Button handler for prompt choice B
		private void PrmptBtnB(object sender, EventArgs e)
		{
			// if in game over state...
			if (promptOp > 0 && promptOp < 4)
			{
				// From a game-over prompt, choice B returns to the menu: the window takes the menu
				// height, grid 1 loads, and Init runs with level -1. The shared cleanup below
				// still runs afterwards.
				this.main.Height = main.winMainHeight;
				main.LoadGrid(1);
				main.Init(main.playerWhite, true, true, -1); // true,true means main
			}

			// if ignoring draw offer ... resume game
			if (promptOp == 4)
				main.ResumeTurn();

			// Runs for every op, so the bar always returns to the game buttons with promptOp reset
			// to -1, even after going back to the menu.
			grid.Children.Remove(promptGrid);
			grid.Children.Add(gameManGrid);
			promptOp = -1;
		}

		// Button handler for offering draw in game
		private void DrawBtn(object sender, EventArgs e)
		{
			// Only MainWindow is told; this grid shows a prompt only if LoadPrompt is called.
			this.main.OffDraw();
		}

		// Button handler for surrender in game
		private void SurrBtn(object sender, EventArgs e)
		{
			this.LoadPrompt(5, "Surrender game to opponent?");
		}

		// Button handler for going back to the menu
		private void BackBtn(object sender, EventArgs e)
		{
			// Does the same menu return as prompt choice B after game over, but leaves the bottom
			// row and promptOp unchanged.
			this.main.Height = main.winMainHeight;
			main.LoadGrid(1);
			main.Init(main.playerWhite, true, true, -1);
		}
	}
}

// ***************************************************************************
// GridMain class
//

namespace WpfApplication2
{
	using System.Windows.Controls;

	/// <summary>
	/// The start menu. Rows of 100, 500, 70 and 120 pixels hold the title in row 0, the start
	/// button in row 2 and the options in row 3; row 1 is left empty.
	/// </summary>
	class GridMain
	{

		private MainWindow main;
		private SolidColorBrush[] brushes;

		/// <summary>
		/// Defaults are a checked computer player, White selected and Intermediate intelligence.
		/// </summary>
		private CheckBox comPlayerChk = new CheckBox();

		private RadioButton BlackRdo = new RadioButton();
		private RadioButton WhiteRdo = new RadioButton();

		private RadioButton EasyRdo = new RadioButton();
		private RadioButton MedRdo = new RadioButton();
		private RadioButton HardRdo = new RadioButton();

		public Grid grid;

		// Constructor
		public GridMain(MainWindow main, SolidColorBrush[] brushes)
		{
			this.main = main;
			this.brushes = brushes;

			this.grid = CreateMainGrid();
		}

		// Create the Main grid
		private Grid CreateMainGrid()
		{
			Grid g;
			g = new Grid();
			g.Width = main.winWidth;
			g.HorizontalAlignment = HorizontalAlignment.Center;
			g.VerticalAlignment = VerticalAlignment.Center;

			ColumnDefinition c;
			c = new ColumnDefinition();
			c.Width = new GridLength(main.winWidth);
			g.ColumnDefinitions.Add(c);

			RowDefinition r;

			r = new RowDefinition();
			r.Height = new GridLength(100);
			g.RowDefinitions.Add(r);

			r = new RowDefinition();
			r.Height = new GridLength(500);
			g.RowDefinitions.Add(r);

			r = new RowDefinition();
			r.Height = new GridLength(70);
			g.RowDefinitions.Add(r);

			r = new RowDefinition();
			r.Height = new GridLength(120);
			g.RowDefinitions.Add(r);

			TextBlock t = new TextBlock();
			t.Text = "Grade Checkers";
			t.FontSize = 64;
			t.FontWeight = FontWeights.Bold;
			t.Foreground = brushes[1];
			t.VerticalAlignment = VerticalAlignment.Bottom;
			t.HorizontalAlignment = HorizontalAlignment.Center;
			Grid.SetRow(t, 0);
			Grid.SetColumn(t, 0);

			// start button
			Button b = new Button();
			b.Content = "START GAME";
			b.FontSize = 14;
			b.FontWeight = FontWeights.Bold;
			b.Foreground = new SolidColorBrush(Colors.Black);
			b.VerticalAlignment = VerticalAlignment.Center;
			b.HorizontalAlignment = HorizontalAlignment.Center;
			Grid.SetRow(b, 2);
			Grid.SetColumn(b, 0);
			b.Click += StartGame;
			b.Width = 200;
			b.Height = 50;

			// computer options grid
			Grid og = new Grid();
			Grid.SetRow(og, 3);
			Grid.SetColumn(og, 0);
			og.Width = main.winWidth/2;
			og.HorizontalAlignment = HorizontalAlignment.Center;
			og.VerticalAlignment = VerticalAlignment.Center;

			ColumnDefinition co;
			co = new ColumnDefinition();
			co.Width = new GridLength(main.winWidth/4);
			og.ColumnDefinitions.Add(co);
			co = new ColumnDefinition();
			co.Width = new GridLength(main.winWidth / 4);
			og.ColumnDefinitions.Add(co);

			RowDefinition ro;
			ro = new RowDefinition();
			ro.Height = new GridLength(120);
			og.RowDefinitions.Add(ro);


			StackPanel p1 = new StackPanel();
			p1.Width = main.winWidth / 4;
			p1.HorizontalAlignment = HorizontalAlignment.Center;
			Grid.SetRow(p1, 0);
			Grid.SetColumn(p1, 0);

			comPlayerChk.Content = "COMP PLAYER";
			comPlayerChk.FontSize = 14;
			comPlayerChk.FontWeight = FontWeights.Bold;
			comPlayerChk.Foreground = new SolidColorBrush(Colors.Black);
			comPlayerChk.VerticalAlignment = VerticalAlignment.Center;
			comPlayerChk.HorizontalAlignment = HorizontalAlignment.Left;
			comPlayerChk.IsChecked = true;
			comPlayerChk.Click += ChkClick;
			p1.Children.Add(comPlayerChk);

			BlackRdo.Content = "Black";
			BlackRdo.FontSize = 14;
			BlackRdo.FontWeight = FontWeights.Bold;
			BlackRdo.Foreground = new SolidColorBrush(Colors.Black);
			BlackRdo.VerticalAlignment = VerticalAlignment.Center;
			BlackRdo.HorizontalAlignment = HorizontalAlignment.Left;
			BlackRdo.GroupName = "compColour";
			p1.Children.Add(BlackRdo);

			WhiteRdo.Content = "White";
			WhiteRdo.FontSize = 14;
			WhiteRdo.FontWeight = FontWeights.Bold;
			WhiteRdo.Foreground = new SolidColorBrush(Colors.Black);
			WhiteRdo.VerticalAlignment = VerticalAlignment.Top;
			WhiteRdo.HorizontalAlignment = HorizontalAlignment.Left;
			WhiteRdo.GroupName = "compColour";
			WhiteRdo.IsChecked = true;
			p1.Children.Add(WhiteRdo);


			StackPanel p2 = new StackPanel();
			p2.Width = main.winWidth / 4;
			p2.HorizontalAlignment = HorizontalAlignment.Center;
			Grid.SetRow(p2, 0);
			Grid.SetColumn(p2, 1);

			TextBlock p2m = new TextBlock();
			p2m.Text = "Intelligence:";
			p2m.FontSize = 14;
			p2m.FontWeight = FontWeights.Bold;
			p2m.Foreground = new SolidColorBrush(Colors.Black);
			p2m.VerticalAlignment = VerticalAlignment.Center;
			p2m.HorizontalAlignment = HorizontalAlignment.Left;
			p2.Children.Add(p2m);

			EasyRdo.Content = "Basic";
			EasyRdo.FontSize = 14;
			EasyRdo.FontWeight = FontWeights.Bold;
			EasyRdo.Foreground = new SolidColorBrush(Colors.Black);
			EasyRdo.VerticalAlignment = VerticalAlignment.Top;
			EasyRdo.HorizontalAlignment = HorizontalAlignment.Left;
			EasyRdo.GroupName = "compInt";
			p2.Children.Add(EasyRdo);

			MedRdo.Content = "Intermediate";
			MedRdo.FontSize = 14;
			MedRdo.FontWeight = FontWeights.Bold;
			MedRdo.Foreground = new SolidColorBrush(Colors.Black);
			MedRdo.VerticalAlignment = VerticalAlignment.Top;
			MedRdo.HorizontalAlignment = HorizontalAlignment.Left;
			MedRdo.GroupName = "compInt";
			MedRdo.IsChecked = true;
			p2.Children.Add(MedRdo);

			HardRdo.Content = "High";
			HardRdo.FontSize = 14;
			HardRdo.FontWeight = FontWeights.Bold;
			HardRdo.Foreground = new SolidColorBrush(Colors.Black);
			HardRdo.VerticalAlignment = VerticalAlignment.Top;
			HardRdo.HorizontalAlignment = HorizontalAlignment.Left;
			HardRdo.GroupName = "compInt";
			p2.Children.Add(HardRdo);

			g.Children.Add(t);
			g.Children.Add(b);

			og.Children.Add(p1);
			og.Children.Add(p2);
			g.Children.Add(og);
			return g;
		}

		private void StartGame(object sender, EventArgs e)
		{
			// The window takes the game height and grid 2 loads before Init starts the game.
			this.main.Height = main.winGameHeight;
			main.LoadGrid(2);

			// The intelligence level starts at 1 for Basic; Intermediate adds 1 and High adds 2,
			// e.g. High checked gives 1 + 2 = 3.
			Int32 i = 1;
			if (MedRdo.IsChecked.Value)
				i = i + 1;
			else if (HardRdo.IsChecked.Value)
				i = i + 2;
			// The first argument is whether Black is checked, and the computer-player flag is read
			// from the check box, not from main.comPlayer.
			this.main.Init(this.BlackRdo.IsChecked.Value, this.comPlayerChk.IsChecked.Value, false, i); // false = not main
		}

		private void ChkClick(object sender, EventArgs e)
		{
			// main.comPlayer is flipped rather than set from the check box, so the two stay equal
			// only if they start equal.
			main.comPlayer = !main.comPlayer;
			// The colour and intelligence choices can only be changed while a computer opponent is
			// selected.
			BlackRdo.IsEnabled = WhiteRdo.IsEnabled = EasyRdo.IsEnabled =
				MedRdo.IsEnabled = HardRdo.IsEnabled = comPlayerChk.IsChecked.Value;
		}
	}
}
