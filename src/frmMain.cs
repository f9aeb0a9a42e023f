/*
 * Runs a grid-based snake game in one window. On load it creates the content folders, fills the
 * option menus from the files found there, applies the saved or default config, and then timer1
 * moves the snake one square per tick. The playfield is a flat list of fieldCont values indexed by
 * square number (row * width + column), and the snake is a list of square numbers with the head
 * first. All drawing goes into the bitmap behind pbField through the shared Graphics g, mostly one
 * square at a time. Each maze file also stores its top three scores and a check value, and it is
 * rewritten when those are missing or do not match. A tileset must be selected before anything is
 * drawn, and SetField must run before SetSnake.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Collections;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace n3310_snake
{
	/// <summary>
	/// Main window and game controller. It holds the whole game state in fields shared by the menu
	/// handlers, the timer and the key handler.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		#region Declarations
		
		//------------------------------------------------------------
		// Snake operations
		//------------------------------------------------------------

		private int fieldx, fieldy;
		/// <summary>
		/// Start squares of the head and tail, taken from the maze's 'H' and 'T' markers and used
		/// by NewGame to lay the snake out again.
		/// </summary>
		private int snake_h, snake_t;
		/// <summary>
		/// Direction applied on the next tick; the key handler changes it between ticks.
		/// </summary>
		private snakeDirs snakeDir;
		/// <summary>
		/// Boxed square numbers, index 0 is the head and the last entry is the tail, so every read
		/// casts to int.
		/// </summary>
		private ArrayList snake = new ArrayList();
		/// <summary>
		/// One fieldCont per square, fieldx * fieldy entries in row-major order; collisions and
		/// food placement read this list rather than the snake list.
		/// </summary>
		private ArrayList field = new ArrayList();
		/// <summary>
		/// Maps tile keys such as "head2" or "wall1010" to ready-rotated bitmaps of tilesize
		/// pixels; CreateTiles rebuilds it.
		/// </summary>
		private Hashtable snakeTiles = new Hashtable();
		/// <summary>
		/// Drawing surface on pbField.Image; it must be recreated whenever that image is replaced,
		/// which SetpbFieldandFormSize does.
		/// </summary>
		private Graphics g;

		//------------------------------------------------------------
		// Appearance stuff
		//------------------------------------------------------------

		private Graphics spg;

		/// <summary>
		/// Edge in pixels of one tileset cell, the tileset width divided by 6; positions are
		/// computed from it before scaling.
		/// </summary>
		private int tilesize;

		/// <summary>
		/// Unscaled pixel border around the field, a quarter of tilesize.
		/// </summary>
		private int margin;

		private Image background;
		
		/// <summary>
		/// File name of the background, or "*none*"; it is saved to the config.
		/// </summary>
		private string background_fn;

		/// <summary>
		/// Whole tileset image from which CreateTile cuts the cells.
		/// </summary>
		private Image tiles;
		
		private string tileset;
		
		private string level;

		private string soundset;

		/// <summary>
		/// Display multiplier for tile sizes and positions; SelectScale may lower it so the window
		/// fits on screen.
		/// </summary>
		private float scale;

		//------------------------------------------------------------
		// Game process control
		//------------------------------------------------------------

		private string last_used_name;
		
		/// <summary>
		/// Menu speed from 1 to 12; it sets the tick interval and the points a piece of food is
		/// worth.
		/// </summary>
		private int speed;

		/// <summary>
		/// Square holding the current food, or -1 when there is none, so DrawFood draws nothing.
		/// </summary>
		private int food_pos = -1;
		
		/// <summary>
		/// Base tick interval in milliseconds, 738 / speed; MoveHead can stretch a single tick
		/// beyond it.
		/// </summary>
		private int timer_iv;
	
		/// <summary>
		/// Food eaten since the last special bonus appeared; at 5 a new special bonus is placed and
		/// the count restarts.
		/// </summary>
		private int sp_bonus_counter;

		/// <summary>
		/// Left one of the two horizontally adjacent squares covered by the special bonus.
		/// </summary>
		private int sp_bonus_pos;

		/// <summary>
		/// Ticks left for the special bonus; -1 means there is none, and 0 makes the next tick
		/// remove it.
		/// </summary>
		private int sp_bonus_time = -1;

		/// <summary>
		/// Which of the four special-bonus graphics (1 to 4) is shown; it becomes part of the tile
		/// key.
		/// </summary>
		private int sp_number;

		/// <summary>
		/// True from NewGame until GameOver; the key handler, pause and the restart question depend
		/// on it.
		/// </summary>
		private bool game_in_progress;
		
		private int score;

		/// <summary>
		/// Content folders, all under the executable's directory; mazes, tilesets and backgrounds
		/// hold files, while each sound set is a subfolder.
		/// </summary>
		public struct Paths
		{
			public static string Mazes = Path.Combine(Application.StartupPath, "mazes");
			public static string Tilesets= Path.Combine(Application.StartupPath, "tilesets");
			public static string Backgrounds = Path.Combine(Application.StartupPath, "backgrounds");
			public static string Soundsets = Path.Combine(Application.StartupPath, "soundsets");
		}
		
		/// <summary>
		/// Form icon turned into a bitmap, set once during load.
		/// </summary>
		public static Image snakeIcon;
		/// <summary>
		/// Dialogs are created once and reused each time they are shown.
		/// </summary>
		frmAbout form_about = new frmAbout();
		frmTopScore form_topscore = new frmTopScore();
		/// <summary>
		/// Raw maze header and rows, each ending in CRLF, exactly as read; it feeds DataHash and
		/// SaveMazeFile writes it back unchanged.
		/// </summary>
		string level_data = "";
		/// <summary>
		/// Top three names and scores of the current maze, slot 0 the best; SetField replaces both
		/// arrays together.
		/// </summary>
		string[] names = new string[3];
		int[] scores = new int[3];
		
		Font text_font = new Font("Arial", 24);
		Font text_font_2 = new Font("Arial", 48);
		Brush text_brush = new SolidBrush(Color.Gold);
		/// <summary>
		/// These flags record which overlay text is on the field so RedrawAll can paint it again
		/// after a full repaint.
		/// </summary>
		bool welcometext;
		bool gameovertext;
		#endregion
		
		#region Windows styuff

		/// <summary>
		/// Displays the field bitmap that g draws into.
		/// </summary>
		private System.Windows.Forms.PictureBox pbField;
		/// <summary>
		/// Drives the game; each tick is one move.
		/// </summary>
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem miGame;
		private System.Windows.Forms.MenuItem miNew;
		private System.Windows.Forms.MenuItem miPause;
		private System.Windows.Forms.MenuItem miQuit;
		private System.Windows.Forms.Label lScore;
		private System.Windows.Forms.Label lSpBonusTime;
		private System.Windows.Forms.PictureBox pbSpBonus;
		private System.Windows.Forms.MenuItem miTopScore;
		private System.Windows.Forms.MenuItem miSpeed;
		private System.Windows.Forms.MenuItem miMaze;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem miBackground;
		private System.Windows.Forms.MenuItem miSound;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem miSettings;
		private System.Windows.Forms.MenuItem miScale;
		private System.Windows.Forms.MenuItem miHelp;
		private System.Windows.Forms.MenuItem miAbout;
		private System.Windows.Forms.MenuItem miOptions;
		private System.Windows.Forms.MenuItem miTileset;
		private System.Windows.Forms.MenuItem miReadme;
		private System.ComponentModel.IContainer components;
		#endregion

		#region Main Sub

		public frmMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Starts the message loop with the main form; the form's Load event does the real
			// setup.
			Application.Run(new frmMain());
		}

		#endregion

		#region PlaySound

		/// <summary>
		/// Win32 sound call; every call here passes flags 1 and a file path, or an empty string.
		/// </summary>
		[DllImport("winmm.dll")]
		private static extern bool PlaySound(string lpszName, int hModule, int dwFlags);

		#endregion
	
		#region Load&InitializeTiles

		/// <summary>
		/// Startup order matters: the bitmaps and Graphics come first, then the folders, then the
		/// menus, because LoadConfig falls back to the first menu item of each kind, and only then
		/// the config and the first draw.
		/// </summary>
		private void frmMain_Load(object sender, System.EventArgs e)
		{
			// Temporary bitmaps; SetpbFieldandFormSize later replaces the field bitmap at its real
			// size.
			pbField.Image = new Bitmap(pbField.Width, pbField.Height);
			pbSpBonus.Image = new Bitmap(pbSpBonus.Width, pbSpBonus.Height);
			spg = Graphics.FromImage(pbSpBonus.Image);
			g = Graphics.FromImage(pbField.Image);

			// Creating content subfolders

			try 
			{
				// Missing folders are created so the menu scans below do not fail on a fresh
				// install.
				if (!System.IO.Directory.Exists(Paths.Mazes))
				{
					System.IO.Directory.CreateDirectory(Paths.Mazes);
				}
				if (!System.IO.Directory.Exists(Paths.Tilesets))
				{
						System.IO.Directory.CreateDirectory(Paths.Tilesets);
				}

				if (!System.IO.Directory.Exists(Paths.Backgrounds))
				{
					System.IO.Directory.CreateDirectory(Paths.Backgrounds);
				}

				if (!System.IO.Directory.Exists(Paths.Soundsets))
				{
					System.IO.Directory.CreateDirectory(Paths.Soundsets);
				}
			}
			catch 
			{
				// Application.Exit only posts the shutdown, so the return is needed to stop the
				// rest of the load.
				System.Windows.Forms.MessageBox.Show("Required subfolders don't exist and cannot be created.");
				System.Windows.Forms.Application.Exit();
				return;
			}

			// Create menus with available content
			
			this.PopulateSpeedMenu();

			// Each Populate method clears its menu first except the speed and scale menus, which
			// are filled once here.
			this.PopulateMazesMenu();

			this.PopulateBackgroundsMenu();

			this.PopulateTilesetsMenu();

			this.PopulateSoundsetMenu();

			this.PopulateScaleMenu();


			// Check available config and exit if it is not sufficient
			
			if (miMaze.MenuItems.Count < 1)
			{
				// LoadConfig reads MenuItems[0] of these menus as a fallback, so an empty maze or
				// tileset menu must stop startup here.
				System.Windows.Forms.MessageBox.Show("You need at least one level file in \"mazes\" directory.");
				System.Windows.Forms.Application.Exit();
				return;
			}
			if (miTileset.MenuItems.Count < 1)
			{
				System.Windows.Forms.MessageBox.Show("You need at least one tileset file in \"tilesets\" directory.");
				System.Windows.Forms.Application.Exit();
				return;
			}

			// to provide sound before music :D
			PlaySound("", 0, 1);

			// Load Snake icon. Called from resource.

			snakeIcon = this.Icon.ToBitmap();

			// Choose config file

			this.LoadConfig();

			// Setting up main window content

			this.RedrawLevel();

			// Drawn after RedrawLevel because the text is painted onto the same bitmap and a full
			// redraw would erase it.
			this.WelcomeText();
		}

		/// <summary>
		/// Builds every tile from the 6 by 4 grid of the tileset. Each base cell is rotated in
		/// 90-degree clockwise steps, so the number in a key follows snakeDirs (1 up, 2 right, 3
		/// down, 4 left). Old bitmaps are disposed first because this runs again whenever a tileset
		/// is picked.
		/// </summary>
		private void CreateTiles()
		{
			foreach (Image tile in snakeTiles.Values)
			{
				tile.Dispose();
			}
			snakeTiles.Clear();

			// A blank transparent bitmap; ClearSquare draws it so only the background shows on the
			// square.
			snakeTiles.Add("empty", new Bitmap(tilesize, tilesize));
			snakeTiles.Add("bonus", CreateTile(2, 1, RotateFlipType.RotateNoneFlipNone));
			
			// Heads keyed by the direction of travel; the head_wom set below is used when food
			// lies directly ahead.
			snakeTiles.Add("head1", CreateTile(0, 0, RotateFlipType.RotateNoneFlipNone));
			snakeTiles.Add("head2", CreateTile(0, 0, RotateFlipType.Rotate90FlipNone));
			snakeTiles.Add("head3", CreateTile(0, 0, RotateFlipType.Rotate180FlipNone));
			snakeTiles.Add("head4", CreateTile(0, 0, RotateFlipType.Rotate270FlipNone));

			snakeTiles.Add("head_wom1", CreateTile(1, 0, RotateFlipType.RotateNoneFlipNone));
			snakeTiles.Add("head_wom2", CreateTile(1, 0, RotateFlipType.Rotate90FlipNone));
			snakeTiles.Add("head_wom3", CreateTile(1, 0, RotateFlipType.Rotate180FlipNone));
			snakeTiles.Add("head_wom4", CreateTile(1, 0, RotateFlipType.Rotate270FlipNone));

			// Straight segments use the same direction twice, for example "trunk22" for moving
			// right.
			snakeTiles.Add("trunk11", CreateTile(0, 1, RotateFlipType.RotateNoneFlipNone));
			snakeTiles.Add("trunk22", CreateTile(0, 1, RotateFlipType.Rotate90FlipNone));
			snakeTiles.Add("trunk33", CreateTile(0, 1, RotateFlipType.Rotate180FlipNone));
			snakeTiles.Add("trunk44", CreateTile(0, 1, RotateFlipType.Rotate270FlipNone));

			// Corner keys are the direction entering the square followed by the direction leaving
			// it, so "trunk41" means it came in moving left and left moving up.
			snakeTiles.Add("trunk41", CreateTile(0, 2, RotateFlipType.RotateNoneFlipNone));
			snakeTiles.Add("trunk12", CreateTile(0, 2, RotateFlipType.Rotate90FlipNone));
			snakeTiles.Add("trunk23", CreateTile(0, 2, RotateFlipType.Rotate180FlipNone));
			snakeTiles.Add("trunk34", CreateTile(0, 2, RotateFlipType.Rotate270FlipNone));

			snakeTiles.Add("trunk14", CreateTile(0, 3, RotateFlipType.RotateNoneFlipNone));
			snakeTiles.Add("trunk21", CreateTile(0, 3, RotateFlipType.Rotate90FlipNone));
			snakeTiles.Add("trunk32", CreateTile(0, 3, RotateFlipType.Rotate180FlipNone));
			snakeTiles.Add("trunk43", CreateTile(0, 3, RotateFlipType.Rotate270FlipNone));

			// Tails keyed by the direction from the tail toward the next segment.
			snakeTiles.Add("tail1", CreateTile(2, 0, RotateFlipType.RotateNoneFlipNone));
			snakeTiles.Add("tail2", CreateTile(2, 0, RotateFlipType.Rotate90FlipNone));
			snakeTiles.Add("tail3", CreateTile(2, 0, RotateFlipType.Rotate180FlipNone));
			snakeTiles.Add("tail4", CreateTile(2, 0, RotateFlipType.Rotate270FlipNone));

			// Thick variants mark squares where food was eaten; they use grid column 1 instead of
			// column 0.
			snakeTiles.Add("thick_trunk11", CreateTile(1, 1, RotateFlipType.RotateNoneFlipNone));
			snakeTiles.Add("thick_trunk22", CreateTile(1, 1, RotateFlipType.Rotate90FlipNone));
			snakeTiles.Add("thick_trunk33", CreateTile(1, 1, RotateFlipType.Rotate180FlipNone));
			snakeTiles.Add("thick_trunk44", CreateTile(1, 1, RotateFlipType.Rotate270FlipNone));

			snakeTiles.Add("thick_trunk41", CreateTile(1, 2, RotateFlipType.RotateNoneFlipNone));
			snakeTiles.Add("thick_trunk12", CreateTile(1, 2, RotateFlipType.Rotate90FlipNone));
			snakeTiles.Add("thick_trunk23", CreateTile(1, 2, RotateFlipType.Rotate180FlipNone));
			snakeTiles.Add("thick_trunk34", CreateTile(1, 2, RotateFlipType.Rotate270FlipNone));

			snakeTiles.Add("thick_trunk14", CreateTile(1, 3, RotateFlipType.RotateNoneFlipNone));
			snakeTiles.Add("thick_trunk21", CreateTile(1, 3, RotateFlipType.Rotate90FlipNone));
			snakeTiles.Add("thick_trunk32", CreateTile(1, 3, RotateFlipType.Rotate180FlipNone));
			snakeTiles.Add("thick_trunk43", CreateTile(1, 3, RotateFlipType.Rotate270FlipNone));

			// Special bonus graphics are two cells wide, columns 4 and 5, with one row per
			// sp_number.
			snakeTiles.Add("sp_bonus11", CreateTile(4, 0, RotateFlipType.RotateNoneFlipNone));
			snakeTiles.Add("sp_bonus12", CreateTile(5, 0, RotateFlipType.RotateNoneFlipNone));

			snakeTiles.Add("sp_bonus21", CreateTile(4, 1, RotateFlipType.RotateNoneFlipNone));
			snakeTiles.Add("sp_bonus22", CreateTile(5, 1, RotateFlipType.RotateNoneFlipNone));

			snakeTiles.Add("sp_bonus31", CreateTile(4, 2, RotateFlipType.RotateNoneFlipNone));
			snakeTiles.Add("sp_bonus32", CreateTile(5, 2, RotateFlipType.RotateNoneFlipNone));

			snakeTiles.Add("sp_bonus41", CreateTile(4, 3, RotateFlipType.RotateNoneFlipNone));
			snakeTiles.Add("sp_bonus42", CreateTile(5, 3, RotateFlipType.RotateNoneFlipNone));

			// Wall keys hold four digits, up, right, down and left, each 1 when that neighbour is
			// also wall, so one tile joins the walls it touches.
			snakeTiles.Add("wall0000", CreateTile(2, 2, RotateFlipType.RotateNoneFlipNone));
			snakeTiles.Add("wall0100", CreateTile(3, 0, RotateFlipType.Rotate270FlipNone));
			snakeTiles.Add("wall1000", CreateTile(3, 0, RotateFlipType.Rotate180FlipNone));
			snakeTiles.Add("wall0001", CreateTile(3, 0, RotateFlipType.Rotate90FlipNone));
			snakeTiles.Add("wall0010", CreateTile(3, 0, RotateFlipType.RotateNoneFlipNone));
			snakeTiles.Add("wall0011", CreateTile(3, 2, RotateFlipType.Rotate180FlipNone));
			snakeTiles.Add("wall0110", CreateTile(3, 2, RotateFlipType.Rotate90FlipNone));
			snakeTiles.Add("wall1100", CreateTile(3, 2, RotateFlipType.RotateNoneFlipNone));
			snakeTiles.Add("wall1001", CreateTile(3, 2, RotateFlipType.Rotate270FlipNone));
			snakeTiles.Add("wall0101", CreateTile(3, 1, RotateFlipType.Rotate90FlipNone));
			snakeTiles.Add("wall1010", CreateTile(3, 1, RotateFlipType.RotateNoneFlipNone));
			snakeTiles.Add("wall1110", CreateTile(3, 3, RotateFlipType.Rotate270FlipNone));
			snakeTiles.Add("wall1101", CreateTile(3, 3, RotateFlipType.Rotate180FlipNone));
			snakeTiles.Add("wall1011", CreateTile(3, 3, RotateFlipType.Rotate90FlipNone));
			snakeTiles.Add("wall0111", CreateTile(3, 3, RotateFlipType.RotateNoneFlipNone));
			snakeTiles.Add("wall1111", CreateTile(2, 3, RotateFlipType.RotateNoneFlipNone));
		}

		/// <summary>
		/// Copies grid cell (x, y) out of the tileset and rotates it; with tilesize 16, cell (3, 2)
		/// is read from the source rectangle at 48, 32, sized 16 by 16.
		/// </summary>
		private Image CreateTile(int x, int y, RotateFlipType rotflip)
		{
			Image img = new Bitmap(tilesize, tilesize);
			Graphics gr = Graphics.FromImage(img);
			gr.DrawImage(tiles, new Rectangle(0, 0, tilesize, tilesize), new Rectangle(x * tilesize, y * tilesize, tilesize, tilesize), GraphicsUnit.Pixel);
			gr.Dispose();
			img.RotateFlip(rotflip);
			return img;
		}

		#endregion

		#region Field&Snake
		
		// This function rather cheks for breakings.

		private bool SetField(string l)
		{
			bool set = false;
			bool full = false;
			string data = "";
			string name;
			// Local arrays that hide the fields of the same name; they are copied to the fields
			// only when the maze is accepted.
			string[] names = new string[3];
			int[] scores = new int[3];
			int hash = 0;
			int saved_hash = 0;

			// initializing
			
			int c_width = -1;
			int c_height = -1;
			int c_head = -1;
			int c_tail = -1;
			ArrayList cont = new ArrayList();

			// Opened outside the try, so a file that cannot be opened throws to the caller instead
			// of showing the invalid-level message.
			StreamReader file = File.OpenText(Path.Combine(Paths.Mazes, l));

			// Checking for errors

			try
			{
				name = file.ReadLine();
				data += name + "\r\n";
				// For "20:9" this gives width 20 and height 9.
				c_width = int.Parse(name.Substring(0, name.IndexOf(":")));
				c_height = int.Parse(name.Substring(name.IndexOf(":")+1, name.Length-name.IndexOf(":")-1));
				ArrayList mix = new ArrayList();
				for (int i = 0; i < c_height; i++)
				{
					name = file.ReadLine();
					data += name + "\r\n";
					// Row characters are joined into one sequence; a row of the wrong length is
					// caught only by the total count check further down.
					mix.AddRange(name.ToCharArray());
				}
				for (int i2 = 0; i2 < mix.Count; i2++)
				{
					switch (mix[i2].ToString())
					{
						case "#":
							cont.Add(fieldCont.wall);
							break;
						case "H":
							// If a marker appears more than once, the last occurrence wins.
							c_head = i2;
							cont.Add(fieldCont.empty);
							break;
						case "T":
							c_tail = i2;
							cont.Add(fieldCont.empty);
							break;
						default:
							cont.Add(fieldCont.empty);
							break;
					}
				}
				// The layout is complete; any failure in the score section below resets the scores
				// but keeps the level.
				set = true; // everything necessary loaded
				try
				{
					for (int i3 = 0; i3 < 3; i3++)
					{
						names[i3] = file.ReadLine();
						scores[i3] = int.Parse(file.ReadLine());
					}
					saved_hash = int.Parse(file.ReadLine());
					hash = DataHash(data, names, scores);
					full = true; // if everything perfect
					// A stored value that does not match the recomputed one means the score
					// entries are replaced with defaults.
					if (saved_hash != hash)
					{
						ResetTopScores(ref names, ref scores);
					}
				}
				catch // reset if data has suitable structure, but hash is not correct
					// or previous version of file (v1.0)
				{
					ResetTopScores(ref names, ref scores);
				}
			}
			catch {}
			finally
			{
				file.Close();
			}

			if (set)
			{
				// Accepts only a grid of exactly width * height squares that holds both markers.
				if (cont.Count == c_width * c_height && c_head != -1 && c_tail != -1)
				{
					int hx = c_head % c_width;
					int hy = c_head / c_width;
					int tx = c_tail % c_width;
					int ty = c_tail / c_width;

					// Head and tail must share a row or a column, because SetSnake fills only
					// straight lines.
					if (hx == tx || hy == ty)
					{
						// The tail must not be next to the head, so the snake is at least three
						// squares long; with width 20 and head 45, a tail at 43 passes and one at
						// 44 fails.
						if (c_tail != c_head +1 && c_tail != c_head -1 && c_tail != c_head + c_width && c_tail != c_head - c_width)
						{
							// Commits the new level; everything from here on mutates form state.
							field.Clear();
							field.AddRange(cont);
							fieldx = c_width;
							fieldy = c_height;
							level = l;
							snake_h = c_head;
							snake_t = c_tail;
							level_data = data;
							this.names = names;
							this.scores = scores;
							SetpbFieldandFormSize();
							
							// drawing
							snake.Clear();
							// The field was just rebuilt, so old food and special-bonus markers
							// would point at stale squares.
							food_pos = -1;
							sp_bonus_time = -1;
							gameovertext = false;
							welcometext = false;

							// Save new data if needed
							
							if (saved_hash != hash || !full) SaveMazeFile(); // the saved_hash != hash is not well placed, but we want
								// to update files with upgraded hash mechanism ASAP

							// Select scale today? O dear
							SelectScale(scale);
							
							// The caller still has to call SetSnake and redraw; this only prepares
							// the field.
							return true;
						}
					}
				}
			}
			// Reached for an unreadable header or rows and for every failed check.
			MessageBox.Show("This level file is not valid.", l, MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}

		// Resize field and form

		private void SetpbFieldandFormSize()
		{
			// Setting visible field Size
			pbField.Size = new Size((int)(((tilesize * fieldx + 2 * margin) * scale) + 2), (int)(((tilesize * fieldy + 2 * margin) * scale) + 2));
			// With tilesize 16, margin 4, width 20 and scale 1, pbField is now (320 + 8) * 1 + 2 =
			// 330 pixels wide. g is bound to the old bitmap, so it is disposed and rebuilt on the
			// new one.
			g.Dispose();
			Image old = pbField.Image;
			pbField.Image = new Bitmap(pbField.Width, pbField.Height);
			old.Dispose();
			g = Graphics.FromImage(pbField.Image);

			// Setting form size
			this.Size = new Size(Math.Max(pbField.Size.Width+ 32 +6+ 2*SystemInformation.Border3DSize.Width , 372), 
				pbField.Size.Height + 144 + 2*SystemInformation.Border3DSize.Height + 
				SystemInformation.CaptionHeight + SystemInformation.MenuHeight);
		}

		/// <summary>
		/// Column of a square number; with fieldx 20, square 45 is in column 5.
		/// </summary>
		private int getxfsn(int square)
		{
			return square % fieldx;
		}
		/// <summary>
		/// Row of a square number; with fieldx 20, square 45 is in row 2.
		/// </summary>
		private int getyfsn(int square)
		{
			return square / fieldx;
		}
		/// <summary>
		/// Inverse of the two helpers above: sn(5, 2) with fieldx 20 is 45.
		/// </summary>
		private int sn(int cx, int cy)
		{
			return cy * fieldx + cx;
		}


		// we suppose that set head and tail are on the same line...

		private void SetSnake(int head, int tail)
		{
			// Lays the snake from head to tail along a row or column and points it away from the
			// tail. With head 45 and tail 43 on one row it adds 45, 44 and 43 and moves right. It
			// appends to the snake list, so that list must already be empty.
			if (getyfsn(head) == getyfsn(tail))
			{
				for (int i = 0; i < Math.Abs(head - tail) + 1; i++)
				{
					if (head > tail)
						snake.Add(head - i);
					else 
						snake.Add(head + i);
				}
				if (head > tail) 
					snakeDir = snakeDirs.right; else
					snakeDir = snakeDirs.left;
			}
			else if (getxfsn(head) == getxfsn(tail))
			{
				for (int i = 0; i < Math.Abs(getyfsn(head) - getyfsn(tail)) + 1; i++)
				{
					if (getyfsn(head) > getyfsn(tail))
						snake.Add(head - i*fieldx);
					else 
						snake.Add(head + i*fieldx);
				}
				if (getyfsn(head) > getyfsn(tail))
					snakeDir = snakeDirs.down; else 
					snakeDir = snakeDirs.up;
			}
			
			// Change content
			for (int i = 0; i < snake.Count; i++)
			{
				// Marks the body on the field so collisions and food placement see it.
				field[(int)snake[i]] = fieldCont.snake;
			}
		}
		
		// Th4 snake's soul ; )

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Restores the base interval, because MoveHead may have stretched the previous tick to
			// 1.5 times its length.
			timer1.Interval = timer_iv;
			if (sp_bonus_time > 0)
			{
				lSpBonusTime.Text = sp_bonus_time.ToString();
			}
			// Removal happens on the tick after the count reaches 0, so the bonus stays on screen
			// for its whole last tick.
			if (sp_bonus_time == 0)
			{
				SpBonusRemove();
			}
			// The next square wraps around the field edges; walls are the only barrier.
			int new_pos = NextSquare((int)snake[0], snakeDir);
			// Moving into the current tail square is allowed because the tail leaves it first;
			// MoveTail has to run before MoveHead here.
			if (new_pos == (int)snake[snake.Count-1]) 
			{
				MoveTail();
				MoveHead(new_pos, false);
			}
			else
				switch ((fieldCont)field[new_pos])
				{
						// Standard move
					case fieldCont.empty:
						MoveTail(); // can be above snake[0]
						MoveHead(new_pos, false);
						break;

						// Bonus move
					case fieldCont.bonus:
						// Food is worth speed points; with no MoveTail the snake grows by one
						// square.
						AddToScore(speed);
						MoveHead(new_pos, true);
						GiveFood();
						sp_bonus_counter++;
						// Every fifth piece of food also places a special bonus.
						if (sp_bonus_counter == 5)
						{
							GiveSpBonus();
							sp_bonus_counter = 0;
						}
						Sound("food");
						break;
					
						// Special bonus move
					case fieldCont.sp_bonus:
						// For example speed 9 with 12 ticks left scores 10 + 45 + 12 = 67; the
						// points are added before the bonus is removed, while the time is still
						// valid.
						AddToScore(10 + speed * 5 + sp_bonus_time);
						SpBonusRemove();
						MoveHead(new_pos, true);
						Sound("bonus");
						break;
						
						// Crashing into the snake or a wall
					case fieldCont.thick_snake:
					case fieldCont.snake:
					// Walls land here through default, as does any other non-free square.
					default:
						Sound("gameover");
						GameOver();
						break;
				}
			// Counted down after the move, so the label shows the value from before this tick.
			if (sp_bonus_time > 0) sp_bonus_time--;
			pbField.Invalidate();
		}

		/// <summary>
		/// Stops play and offers a top-score slot. The score must strictly beat an entry to enter:
		/// with scores 300, 200 and 100, a score of 250 takes slot 1 and a score of 200 takes slot
		/// 2.
		/// </summary>
		private void GameOver()
		{
			game_in_progress = false;
			timer1.Enabled = false;
			GameOverText();
			int pos = -1;
			for (int i = 0; i < 3; i++)
			{
				if (score > scores[i])
				{
					pos = i;
					break;
				}
			}
			if (pos != -1)
			{
				TSEntry(pos);
			}
		}
		/// <summary>
		/// Draws random squares over the whole field until one is empty, then places the food there
		/// and draws it.
		/// </summary>
		private void GiveFood()
		{
			int newbpos = 0;
			Random r = new Random(); // r like random....
			do
			{
				newbpos = r.Next(field.Count);
			}
			while ((fieldCont)field[newbpos] != fieldCont.empty);
			field[newbpos] = fieldCont.bonus;
			food_pos = newbpos;
			DrawFood();
		}

		/// <summary>
		/// Needs two empty squares side by side in one row: it excludes the last column so the pair
		/// does not wrap, and draws below Count - 1 so newbpos + 1 stays in range.
		/// </summary>
		private void GiveSpBonus()
		{
			int newbpos;
			Random r = new Random(); // r like randomnd..... :p
			do
			{
				newbpos = r.Next(field.Count-1);
			}
			while ((fieldCont)field[newbpos] != fieldCont.empty || (fieldCont)field[newbpos+1] != fieldCont.empty || getxfsn(newbpos) == fieldx - 1);
			field[newbpos] = fieldCont.sp_bonus;
			field[newbpos+1] = fieldCont.sp_bonus;
			sp_number = r.Next(4)+1;
			// Lifetime in ticks grows with field size; a 20 by 9 field gives 1 + 29 * 2 / 3 = 20
			// after truncation.
			sp_bonus_time = (int)(1 + (fieldx + fieldy) * 2f / 3);
			sp_bonus_pos = newbpos;
			DrawSpBonus();
			DrawSpBonusIcon();
			lSpBonusTime.Text = sp_bonus_time.ToString();
		}

		/// <summary>
		/// Shows the current special bonus, scaled into two 32-pixel halves of the 64 by 32 box.
		/// The key is built by string concatenation, so sp_number 3 gives "sp_bonus31" and
		/// "sp_bonus32", not a sum.
		/// </summary>
		private void DrawSpBonusIcon()
		{
			if (sp_bonus_time != -1)
			{
				spg.Clear(pbSpBonus.BackColor);
				spg.DrawImage((Image)snakeTiles["sp_bonus" + sp_number + 1], new Rectangle(0, 0, 32, 32), 
					new Rectangle(0, 0, tilesize, tilesize), GraphicsUnit.Pixel);
				spg.DrawImage((Image)snakeTiles["sp_bonus" + sp_number + 2], new Rectangle(32, 0, 
					32, 32), new Rectangle(0, 0, tilesize, tilesize), GraphicsUnit.Pixel);
				pbSpBonus.Invalidate();
			}
		}

		/// <summary>
		/// Frees both squares, marks the bonus as gone (-1) and clears the side display and the two
		/// squares.
		/// </summary>
		private void SpBonusRemove()
		{
			field[sp_bonus_pos] = fieldCont.empty;
			field[sp_bonus_pos+1] = fieldCont.empty;
			sp_bonus_time = -1;
			ClearSpInfo();
			ClearSquare(sp_bonus_pos);
			ClearSquare(sp_bonus_pos+1);
		}

		/// <summary>
		/// Puts the head on new_pos, thick when it ate. If the square beyond is body or wall, other
		/// than the tail that will move away, this one tick is stretched to 1.5 times; with
		/// timer_iv 82 that is 123 ms. Both the new head and the old head, now a trunk, are
		/// redrawn.
		/// </summary>
		private void MoveHead(int new_pos, bool eat)
		{
			if (!eat)
			{
				field[new_pos] = fieldCont.snake;
			}
			else
			{
				field[new_pos] = fieldCont.thick_snake;
			}
			snake.Insert(0, new_pos);
			if (((fieldCont)field[NextSquare(new_pos, snakeDir)] == fieldCont.snake 
				|| (fieldCont)field[NextSquare(new_pos, snakeDir)] == fieldCont.thick_snake 
				|| (fieldCont)field[NextSquare(new_pos, snakeDir)] == fieldCont.wall) 
				&& NextSquare(new_pos, snakeDir) != (int)snake[snake.Count-1])
			{
				timer1.Interval = (int)(1.5f * timer_iv);
			}
			DrawSnakePart(0);
			DrawSnakePart(1);
		}

		/// <summary>
		/// Frees and clears the last square, then redraws the new last segment with a tail tile.
		/// </summary>
		private void MoveTail()
		{
			int old_pos = (int)snake[snake.Count-1];
			field[(int)snake[snake.Count-1]] = fieldCont.empty;
			snake.RemoveAt(snake.Count - 1);
			ClearSquare(old_pos);
			DrawSnakePart(snake.Count-1);
		}
		
		// yeah :D Square -> Position in the field collection
		
		private int NextSquare(int s, snakeDirs dir)
		{
			// Steps one square with wrap-around; adding fieldx - 1 instead of subtracting 1 keeps
			// the modulo non-negative, so going left from column 0 with width 20 gives (0 + 19) %
			// 20 = 19. Any other value is treated as left.
			switch (dir)
			{
				default:
				case snakeDirs.left:
					return sn((getxfsn(s) + fieldx - 1) % fieldx, getyfsn(s));
				case snakeDirs.up:
					return sn(getxfsn(s), (getyfsn(s) + fieldy - 1) % fieldy);
				case snakeDirs.right:
					return sn((getxfsn(s) + 1) % fieldx, getyfsn(s));
				case snakeDirs.down:
					return sn(getxfsn(s), (getyfsn(s) + 1) % fieldy);
			}
		}
		
		// Which way for us?
		
		private snakeDirs getdir(int s_from, int s_to)
		{
			// Direction of the step from s_from to an adjacent s_to, including steps across the
			// wrapped edges; with fieldy 9, row 0 to row 8 in the same column is up. Squares that
			// are not adjacent give 0, which matches no snakeDirs member.
			if (getyfsn(s_from)-1 == getyfsn(s_to) || getyfsn(s_from) == 0 && getyfsn(s_to) == fieldy-1)
			{
				if (getxfsn(s_from) == getxfsn(s_to))
				{
					return snakeDirs.up;
				}
			}
			if (getyfsn(s_from) == getyfsn(s_to))
			{
				if (getxfsn(s_from)+1 == getxfsn(s_to) || getxfsn(s_from) == fieldx-1 && getxfsn(s_to) == 0)
				{
					return snakeDirs.right;
				}
			}
			if (getyfsn(s_from)+1 == getyfsn(s_to) || getyfsn(s_from) == fieldy-1 && getyfsn(s_to) == 0)
			{
				if (getxfsn(s_from) == getxfsn(s_to))
				{
					return snakeDirs.down;
				}
			}
			if (getyfsn(s_from) == getyfsn(s_to))
			{
				if (getxfsn(s_from)-1 == getxfsn(s_to) || getxfsn(s_from) == 0 && getxfsn(s_to) == fieldx-1)
				{
					return snakeDirs.left;
				}
			}
			return 0;
		}

		#endregion

		#region frmMain_KeyDown
		
		// Handles the diretion input. Complicated as hell...

		private void frmMain_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Reversal is checked against the last real move, from snake[1] to snake[0], not
			// against snakeDir, so two quick key presses within one tick cannot turn the snake
			// back into its own neck.
			if (game_in_progress)
				switch (e.KeyCode)
				{
					case Keys.Up:
						if (getdir((int)snake[1], (int)snake[0]) != snakeDirs.down)
						{
							snakeDir = snakeDirs.up;
						}
						e.Handled = true;
						break;
					case Keys.Right:
						if (getdir((int)snake[1], (int)snake[0]) != snakeDirs.left)
						{
							snakeDir = snakeDirs.right;
						}
						e.Handled = true;
						break;
					case Keys.Down:
						if (getdir((int)snake[1], (int)snake[0]) != snakeDirs.up)
						{
							snakeDir = snakeDirs.down;
						}
						e.Handled = true;
						break;
					case Keys.Left:
						if (getdir((int)snake[1], (int)snake[0]) != snakeDirs.right)
						{
							snakeDir = snakeDirs.left;
						}
						e.Handled = true;
						break;
					case Keys.Z:
						// Turns counterclockwise relative to the last move: moving right (2) gives
						// 1 + (0 % 4) = 1, up.
						snakeDir = (snakeDirs)(1 + (((int)getdir((int)snake[1], (int)snake[0]) - 1 - 1) % 4));
						e.Handled = true;
						break;
					case Keys.OemQuestion:
						// Turns clockwise relative to the last move: moving right (2) gives 1 + (2
						// % 4) = 3, down, and left (4) gives 1 + 0 = 1, up.
						snakeDir = (snakeDirs)(1 + (((int)getdir((int)snake[1], (int)snake[0]) - 1 + 1) % 4));
						e.Handled = true;
						break;
				}
		}

		#endregion
	
		#region DrawFunctions

		/// <summary>
		/// Clears the whole field bitmap and tiles the background image across it from the top left
		/// corner.
		/// </summary>
		private void DrawBackground()
		{
			g.Clear(pbField.BackColor);
			for (int i = 0; i < pbField.Width; i+= background.Width)
			{
				for (int j = 0; j < pbField.Height; j+= background.Height)
				{
					g.DrawImage(background, new Rectangle(i, j, background.Width, background.Height));
				}
			}
		}

		// n = number of square, not coordinates!

		private void DrawSquare(int n, Image bmp)
		{
			// Pixel position of square n after scaling; with tilesize 16, margin 4 and scale 1.5,
			// column 5 starts at (80 + 4) * 1.5 = 126.
			int x = (int)((tilesize * getxfsn(n) + margin) * scale);
			int y = (int)((tilesize * getyfsn(n) + margin) * scale);
			int tsize = (int)(tilesize * scale);


			// Fill with background color
			Brush back = new SolidBrush(pbField.BackColor);
			// Filling with the back colour first stops a transparent background or tile from
			// leaving the old square's pixels.
			g.FillRectangle(back, x, y, tsize, tsize);
			back.Dispose();
			// Draw background. There are 4 possible positions...
			g.DrawImage(background, new RectangleF(x, y, tsize, tsize), 
				new RectangleF(x % background.Width, y % background.Height, tsize, tsize), GraphicsUnit.Pixel);
			// The source region is taken modulo the background size so the square matches the
			// tiling from DrawBackground; the extra draws with negative offsets cover a square
			// that crosses a tile seam.
			if (x % background.Width + tsize > background.Width)
			{
				g.DrawImage(background, new RectangleF(x, y, tsize, tsize), 
					new RectangleF(x % background.Width - background.Width, y % background.Height, tsize, tsize), GraphicsUnit.Pixel);
			}
			if (y % background.Height + tsize > background.Height)
			{
				g.DrawImage(background, new RectangleF(x, y, tsize, tsize), 
					new RectangleF(x % background.Width, y % background.Height - background.Height, tsize, tsize), GraphicsUnit.Pixel);
			}
			if (x % background.Width + tsize > background.Width && y % background.Height + tsize  > background.Height)
			{
				g.DrawImage(background, new RectangleF(x, y, tsize, tsize), 
					new RectangleF(x % background.Width - background.Width, y % background.Height - background.Height, tsize, tsize), GraphicsUnit.Pixel);
			}

			// Set attributes for rendering
			ImageAttributes att = new ImageAttributes();
			// The tile is scaled from tilesize to tsize; the wrap mode decides which pixels are
			// sampled past the tile's edges while scaling.
			att.SetWrapMode(WrapMode.TileFlipXY);
			g.DrawImage(bmp, new Rectangle(x, y, tsize, tsize), 0, 0, tilesize, tilesize, GraphicsUnit.Pixel, att);
			att.Dispose();
		}

		#endregion
		
		#region Menu's stuff

		#region Menu Items

		#region Game Menu

		// New

		private void miNew_Click(object sender, System.EventArgs e)
		{
			NewGame();
		}

		/// <summary>
		/// Ends any running game first, which may open the top-score dialog, then reloads the level
		/// from disk. SetSnake must mark the body before GiveFood so food never lands on the snake,
		/// and the redraw comes after both.
		/// </summary>
		private void NewGame()
		{
			if (this.game_in_progress)
			{
				GameOver();
			}
			SetField(level);
			SetSnake(snake_h, snake_t);
			GiveFood();
			sp_bonus_time = -1;
			sp_bonus_counter = 0;
			RedrawAll();
			ClearSpInfo();
			score = 0;
			// Adding 0 only refreshes the score label to "0000".
			AddToScore(0);
			game_in_progress = true;
			timer1.Enabled = true;
			miPause.Checked = false;
		}
		
		// Pause
		
		private void miPause_Click(object sender, System.EventArgs e)
		{
			// Toggles the timer and keeps the menu check in step with it; this does nothing when
			// no game is running.
			if (game_in_progress)
			{
				timer1.Enabled = !timer1.Enabled;
				miPause.Checked = !timer1.Enabled;
			}

		}


		// Quit

		private void miQuit_Click(object sender, System.EventArgs e)
		{
			// Saves here as well as in the Closing handler.
			SaveConfig();
			Application.Exit();
		}

		// Top Scores For Snake...

		private void miTopScore_Click(object sender, System.EventArgs e)
		{
			// Slot -1 shows the table with no editable entry.
			ShowTSForm(-1);	
		}

		#endregion


		#region Help

		// Show about dialog
		
		private void miAbout_Click(object sender, System.EventArgs e)
		{
			this.form_about.Text = "About " + this.Text;
			this.form_about.ShowDialog();
		}


		#endregion

		#region Options -> Speed

		private void PopulateSpeedMenu()
		{
			// Items "1" to "12", with "9 (recommended)"; handlers read the number back out of the
			// text.
			for (int i = 1; i <= 12; i++)
			{
				MenuItem n = new MenuItem(i + (i == 9 ? " (recommended)" : ""), 
					new System.EventHandler(this.SpeedItemClick));
				miSpeed.MenuItems.Add(n);
			}
		}

		/// <summary>
		/// Returns the first run of digits, so "9 (recommended)" gives "9".
		/// </summary>
		private string GetNumberFromString(string text)
		{
			Regex reg = new Regex("[0-9]+");
			Match m = reg.Match(text);
			return m.Value;
		}
		
		/// <summary>
		/// During a game the speed changes only if the player confirms the restart; otherwise the
		/// choice is ignored.
		/// </summary>
		private void SpeedItemClick(object sender, System.EventArgs e)
		{
			MenuItem mi = (MenuItem)sender;
			if (this.game_in_progress)
			{
				if (this.RestartQuestion() == DialogResult.Yes)
				{
					GameOver();
					SelSpeed(int.Parse(this.GetNumberFromString(mi.Text)));
					NewGame();
				}
			}
			else
			{
				SelSpeed(int.Parse(this.GetNumberFromString(mi.Text)));
			}
		}

		private void SelSpeed(int s)
		{
			speed = s;
			// Integer division: speed 9 gives 82 ms, 12 gives 61 ms and 1 gives 738 ms.
			timer_iv = 738 / speed;
			timer1.Interval = timer_iv;
			for (int i = 0; i < miSpeed.MenuItems.Count; i++)
			{
				// Items are matched by their number, not their full text, so the "(recommended)"
				// suffix does not matter.
				if (this.GetNumberFromString(miSpeed.MenuItems[i].Text) == s.ToString())
				{
					miSpeed.MenuItems[i].Checked = true;
				}
				else
				{
					miSpeed.MenuItems[i].Checked = false;
				}
			}
		}

		#endregion
		#region Options -> Maze

		#region Options -> Maze -> Populate&Select

		private void PopulateMazesMenu()
		{
			// Lists every *.txt file in the mazes folder; a file is checked only when it is
			// picked.
			miMaze.MenuItems.Clear();
			DirectoryInfo dir = new DirectoryInfo(Paths.Mazes);
			FileInfo[] files = dir.GetFiles("*.txt");
			foreach(FileInfo f in files)
			{
				MenuItem n = new MenuItem();
				n.Text = f.Name;
				n.Click +=new EventHandler(this.MazeMenuItemClick);
				miMaze.MenuItems.Add(n);
			}
		}

		private void MazeMenuItemClick(object sender, System.EventArgs e)
		{
			MenuItem mi = (MenuItem)sender;
			if (this.game_in_progress)
			{
				if (this.RestartQuestion() == DialogResult.Yes)
				{
					GameOver();
					bool success = this.SelectMaze(mi.Text);
					// A new game starts only when the new maze loaded, otherwise it would start on
					// the previous level's state.
					if (success) NewGame();
				}
			}
			else
			{
				this.SelectMaze(mi.Text);
			}
		}
		/// <summary>
		/// Loads the maze, repaints walls and background, and checks the matching menu item;
		/// nothing changes if SetField rejects the file.
		/// </summary>
		private bool SelectMaze(string maze)
		{
			bool success = this.SetField(maze);
			if (success)
			{
				this.RedrawLevel();
				foreach (MenuItem i in miMaze.MenuItems)
				{
					if (i.Text == maze)
					{
						i.Checked = true;
					}
					else
					{
						i.Checked = false;
					}
				}
			}

			return success;
		}

		// This is simple question. 
		
		private DialogResult RestartQuestion()
		{
			// No is the default button, so a stray Enter key does not restart the game.
			return MessageBox.Show("Game will be restarted. Proceed?", "",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
		}

		#endregion
		#endregion
		#region Options -> Background

		#region Appearance stuff

		/// <summary>
		/// Lists png, jpg and bmp files after "*none*", so item 0 is always "*none*", which
		/// LoadConfig relies on as its fallback.
		/// </summary>
		private void PopulateBackgroundsMenu()
		{
			miBackground.MenuItems.Clear();
			DirectoryInfo backgrounds = new DirectoryInfo(Paths.Backgrounds);
			FileInfo[] bgs1 = backgrounds.GetFiles("*.png");
			FileInfo[] bgs2 = backgrounds.GetFiles("*.jpg");
			FileInfo[] bgs3 = backgrounds.GetFiles("*.bmp");
			ArrayList bgs = new ArrayList();
			bgs.AddRange(bgs1);
			bgs.AddRange(bgs2);
			bgs.AddRange(bgs3);
			miBackground.MenuItems.Add(new MenuItem("*none*", new EventHandler(BackgroundMenuItemClick)));
			foreach(FileInfo f in bgs)
			{
				MenuItem n = new MenuItem();
				n.Text = f.Name;
				n.Click +=new EventHandler(this.BackgroundMenuItemClick);
				miBackground.MenuItems.Add(n);
			}
		}
		private void BackgroundMenuItemClick(object sender, System.EventArgs e)
		{
			MenuItem mi = (MenuItem)sender;
			SelectBackground(mi.Text);
		}
		/// <summary>
		/// A file that fails to load keeps the previous background and name. "*none*" uses a blank
		/// transparent bitmap the size of the field, so the field's back colour shows through.
		/// </summary>
		private void SelectBackground(string bg)
		{

			if (bg != "*none*")
			{
				try
				{
					background = Image.FromFile(Path.Combine(Paths.Backgrounds, bg));
				}
				catch
				{
					MessageBox.Show("This is not valid image file.", bg, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}
			else
			{
				background = new Bitmap(pbField.Width, pbField.Height);
			}
			background_fn = bg;
			RedrawAll();
			foreach (MenuItem i in miBackground.MenuItems)
			{
				if (i.Text == bg)
				{
					i.Checked = true;
				}
				else
				{
					i.Checked = false;
				}
			}
		}

		#endregion

		#endregion
		#region Options -> Tileset

		#region Appearance stuff

		/// <summary>
		/// Only png files are offered as tilesets.
		/// </summary>
		private void PopulateTilesetsMenu()
		{
			miTileset.MenuItems.Clear();
			DirectoryInfo tilesets = new DirectoryInfo(Paths.Tilesets);
			ArrayList tss = new ArrayList();
			tss.AddRange(tilesets.GetFiles("*.png"));
			foreach(FileInfo f in tss)
			{
				MenuItem n = new MenuItem();
				n.Text = f.Name;
				n.Click +=new EventHandler(this.TilesetMenuItemClick);
				miTileset.MenuItems.Add(n);
			}
		}
		private void TilesetMenuItemClick(object sender, System.EventArgs e)
		{
			MenuItem mi = (MenuItem)sender;
			SelectTileset(mi.Text);
		}

		/// <summary>
		/// A tileset must be a grid of 6 by 4 square cells: 96 by 64 gives tilesize 16 and is
		/// accepted, while 96 by 80 is rejected. On success the margin, tiles, window size and
		/// drawing are all rebuilt, and the scale is applied again because bigger tiles may no
		/// longer fit the screen.
		/// </summary>
		private bool SelectTileset(string ts)
		{
			Image i;
			try
			{
				i = Image.FromFile(Path.Combine(Paths.Tilesets, ts));
			}
			catch
			{
				MessageBox.Show("This is not valid image file.", ts, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			int tsize = i.Width / 6;
			if (i.Height == tsize * 4)
			{
				tileset = ts;
				tiles = i;
				tilesize = tsize;
				margin = tilesize / 4;
				CreateTiles();
				SetpbFieldandFormSize();
				RedrawAll();
				foreach (MenuItem mi in miTileset.MenuItems)
				{
					if (mi.Text == ts)
					{
						mi.Checked = true;
					}
					else
					{
						mi.Checked = false;
					}
				}
				SelectScale(scale);
				return true;
			}
			else
			{
				MessageBox.Show("Tileset file has not suitable size.", ts, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}
		#endregion
		#endregion
		#region Options -> Config stuff

		/// <summary>
		/// Reads the seven config lines in the same order SaveConfig writes them; any parse error
		/// replaces all of them with defaults. Each named file or folder is then checked on disk
		/// and, if missing, replaced by the first item of its menu before the settings are applied.
		/// </summary>
		private void LoadConfig()
		{
			if (File.Exists(Path.Combine(System.Windows.Forms.Application.StartupPath, "snake.cfg")))
			{
				StreamReader file = new StreamReader(Path.Combine(System.Windows.Forms.Application.StartupPath, "snake.cfg"));
				try
				{
					speed = int.Parse(file.ReadLine());
					level = file.ReadLine();
					tileset = file.ReadLine();
					background_fn = file.ReadLine();
					soundset = file.ReadLine();
					// Parsed with the current culture, as SaveConfig writes it with ToString.
					scale = float.Parse(file.ReadLine());
					last_used_name = file.ReadLine();
				}
				catch (Exception e)
				{
					MessageBox.Show(e.Message + "\nDefault config will be used.");
					DefaultConfig();
				}
				finally
				{
					file.Close();
				}
			}
			else
			{
				MessageBox.Show("Config file not found.\nDefault config will be used.");
				DefaultConfig();		
			}
			
			// Checking if config file has the right content

			if (!File.Exists(Path.Combine(Paths.Mazes, level)))
			{
				level = miMaze.MenuItems[0].Text;
			}
			if (!File.Exists(Path.Combine(Paths.Tilesets, tileset)))
			{
				tileset = miTileset.MenuItems[0].Text;
			}
			if (background_fn != "*none*" && !File.Exists(Path.Combine(Paths.Backgrounds, background_fn)))
			{
				background_fn = miBackground.MenuItems[0].Text;
			}
			if (soundset != "*no sound*" && !Directory.Exists(Path.Combine(Paths.Soundsets, soundset)))
			{
				soundset = miSound.MenuItems[0].Text;
			}

			// applying config

			UseConfig();
		}

		/// <summary>
		/// Overwrites the whole config file; the line order must stay in step with LoadConfig.
		/// </summary>
		private void SaveConfig()
		{
			try
			{
				StreamWriter file = File.CreateText(Path.Combine(System.Windows.Forms.Application.StartupPath, "snake.cfg"));
				file.WriteLine(speed.ToString());
				file.WriteLine(level);
				file.WriteLine(tileset);
				file.WriteLine(background_fn);
				file.WriteLine(soundset);
				file.WriteLine(scale.ToString());
				file.WriteLine(last_used_name);
				file.Close();
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message + "\nConfig will not be saved.");
			}
		}

		private void frmMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A start that stopped before the config was loaded has nothing to save.
			if (level != null)
				this.SaveConfig();
		}

		// Select all settings

		private void UseConfig()
		{
			// The tileset has to load before the maze because SetField sizes the window from
			// tilesize and tiles must exist before drawing; a failure at either step ends the
			// program.
			SelSpeed(speed);
			SelectBackground(background_fn);
			if (!SelectTileset(tileset))
			{
				MessageBox.Show("Unable to load tileset file.");
				Application.Exit();
				return;
			}
			if (!SelectMaze(level))
			{
				MessageBox.Show("Unable to load maze file.");
				Application.Exit();
				return;
			}
			SelectSoundset(soundset);
			SelectScale(scale);
		}
		
		// Get default settings

		private void DefaultConfig()
		{
			// Built-in file names; LoadConfig swaps any that are not on disk for the first menu
			// entry.
			speed = 11;
			level = "01. No Maze (20x9).txt";
			tileset = "Tileset v1.png";
			background_fn = "yellow_14.jpg";
			soundset = "Soundset v1";
			scale = 1;
			last_used_name = "Anonymous";
		}
		#endregion
		#region Options -> Soundset

		private void PopulateSoundsetMenu()
		{
			// Each subfolder of soundsets is one sound set, after a first "*no sound*" item.
			miSound.MenuItems.Clear();
			DirectoryInfo soundsets = new DirectoryInfo(Paths.Soundsets);
			DirectoryInfo[] sss = soundsets.GetDirectories();
			miSound.MenuItems.Add(new MenuItem("*no sound*", new EventHandler(SoundsetMenuItemClick)));
			foreach(DirectoryInfo f in sss)
			{
				MenuItem n = new MenuItem();
				n.Text = f.Name;
				n.Click +=new EventHandler(this.SoundsetMenuItemClick);
				miSound.MenuItems.Add(n);
			}
		}
		private void SoundsetMenuItemClick(object sender, System.EventArgs e)
		{
			MenuItem mi = (MenuItem)sender;
			SelectSoundset(mi.Text);
		}
		private void SelectSoundset(string ss)
		{
			soundset = ss;
			foreach (MenuItem i in miSound.MenuItems)
			{
				if (i.Text == ss)
				{
					i.Checked = true;
				}
				else
				{
					i.Checked = false;
				}
			}
		}
		/// <summary>
		/// Plays soundsets/&lt;set&gt;/&lt;snd&gt;.wav; this code uses "food", "bonus" and
		/// "gameover".
		/// </summary>
		private void Sound(string snd)
		{
			if (soundset != "*no sound*")
			{
				PlaySound(Path.Combine(Paths.Soundsets, Path.Combine(soundset, snd + ".wav")), 0, 1);
			}
		}

		#endregion
		#region Options -> Scale

		private void PopulateScaleMenu()
		{
			// Item texts come from float.ToString so SelectScale can match them against
			// scl.ToString().
			miScale.MenuItems.Add(0.5f.ToString(), new EventHandler(ScaleItemClick));
			miScale.MenuItems.Add(0.75f.ToString(), new EventHandler(ScaleItemClick));
			miScale.MenuItems.Add(1f.ToString(), new EventHandler(ScaleItemClick));
			miScale.MenuItems.Add(1.25f.ToString(), new EventHandler(ScaleItemClick));
			miScale.MenuItems.Add(1.5f.ToString(), new EventHandler(ScaleItemClick));
			miScale.MenuItems.Add(1.75f.ToString(), new EventHandler(ScaleItemClick));
			miScale.MenuItems.Add(2f.ToString(), new EventHandler(ScaleItemClick));
		}

		private void ScaleItemClick(object sender, EventArgs e)
		{
			MenuItem mi = (MenuItem)sender;
			this.SelectScale(float.Parse(mi.Text));
		}

		/// <summary>
		/// Accepts the scale only if the scaled field plus window chrome fits the working area;
		/// otherwise it tries again 0.25 smaller. For example 2 falling to 1.75 and then to 1.5.
		/// </summary>
		private void SelectScale(float scl)
		{
			if (fieldx*scl*tilesize + 2*margin*scl + 32 + 2*SystemInformation.Border3DSize.Width < SystemInformation.WorkingArea.Width
				&& fieldy*scl*tilesize + 2*margin*scl + 144 + 2*SystemInformation.Border3DSize.Height + 
				SystemInformation.CaptionHeight + SystemInformation.MenuHeight  < SystemInformation.WorkingArea.Height)
			{
				scale = scl;
				SetpbFieldandFormSize();
				RedrawAll();
				foreach (MenuItem mi in miScale.MenuItems)
				{
					if (mi.Text == scl.ToString())
					{
						mi.Checked = true;
					}
					else
					{
						mi.Checked = false;
					}
				}
			}
			else
			{
				this.SelectScale(scl - 0.25f);
			}
		}

		#endregion
		#endregion
		#region Help -> The rest

		/// <summary>
		/// Opens readme.txt with the program associated with text files; errors are shown rather
		/// than thrown.
		/// </summary>
		private void miReadme_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Diagnostics.Process.Start(Path.Combine(System.Windows.Forms.Application.StartupPath, "readme.txt"));
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
		#endregion
		#endregion

		#region Text display
		/// <summary>
		/// Empties the special-bonus counter and icon box.
		/// </summary>
		private void ClearSpInfo()
		{
			lSpBonusTime.Text = "";
			spg.Clear(pbSpBonus.BackColor);
			pbSpBonus.Invalidate();
		}
		#endregion

		#region SnakeDraw
		/// <summary>
		/// Picks the tile for one segment from its neighbours. The head faces the direction from
		/// the neck and opens its mouth when food or a special bonus is straight ahead. The tail
		/// faces its previous segment. Middle squares join the direction in and the direction out,
		/// thick when the field marks them so. Index 0 needs at least two segments.
		/// </summary>
		private void DrawSnakePart(int index)
		{
			int pos = (int)snake[index];
			if (index == 0)
			{
				int next = (int)snake[index + 1];
				if ((fieldCont)field[NextSquare(pos, snakeDir)] == fieldCont.bonus || 
					(fieldCont)field[NextSquare(pos, snakeDir)] == fieldCont.sp_bonus)
				{
					DrawSquare(pos, (Image)snakeTiles["head_wom" + (int)getdir(next, pos)]);
				}
				else
				{
					DrawSquare(pos, (Image)snakeTiles["head" + (int)getdir(next, pos)]);
				}
			}
			else if (index == snake.Count-1)
			{
				int prev = (int)snake[index - 1];	
				DrawSquare(pos, (Image)snakeTiles["tail" + (int)getdir(pos, prev)]);
			}
			else
			{
				int next = (int)snake[index+1];
				int prev = (int)snake[index-1];
				if ((fieldCont)field[pos] == fieldCont.snake)
				{
					DrawSquare(pos, (Image)snakeTiles["trunk" + (int)getdir(next, pos) + (int)getdir(pos, prev)]);
				}
				else
				{
					DrawSquare(pos, (Image)snakeTiles["thick_trunk" + (int)getdir(next, pos) + (int)getdir(pos, prev)]);
				}
			}
		}
		
		/// <summary>
		/// Drawing the blank tile leaves only background and back colour on the square.
		/// </summary>
		private void ClearSquare(int index)
		{
			this.DrawSquare(index, (Image)snakeTiles["empty"]);
		}

		private void DrawSnake()
		{
			for (int i = 0; i < snake.Count; i++)
			{
				DrawSnakePart(i);
			}
		}

		#endregion 

		#region Redraw_and_other_Draw

		/// <summary>
		/// A full repaint wipes the overlay texts, so they are drawn again when their flags are
		/// set.
		/// </summary>
		private void RedrawAll()
		{
			this.RedrawLevel();
			this.RedrawGraphics();
			if (this.gameovertext) GameOverText();
			if (this.welcometext) WelcomeText();
		}

		/// <summary>
		/// Draws the moving content over whatever RedrawLevel left.
		/// </summary>
		private void RedrawGraphics()
		{
			this.DrawSnake();
			this.DrawFood();
			this.DrawSpBonus();
			this.DrawSpBonusIcon();
			pbField.Invalidate();
		}

		/// <summary>
		/// Background and walls only; the snake and food are erased until RedrawGraphics runs.
		/// </summary>
		private void RedrawLevel()
		{
			this.DrawBackground();
			this.DrawField();
			pbField.Invalidate();
		}
		/// <summary>
		/// Skipped while sp_bonus_time is -1; keys use the same concatenation as DrawSpBonusIcon.
		/// </summary>
		private void DrawSpBonus()
		{
			if (sp_bonus_time != -1)
			{
				DrawSquare(sp_bonus_pos, (Image)snakeTiles["sp_bonus" + sp_number + 1]);
				DrawSquare(sp_bonus_pos + 1, (Image)snakeTiles["sp_bonus" + sp_number + 2]);
			}
			
		}
		private void DrawFood()
		{
			if (food_pos != -1)
			{
				DrawSquare(food_pos, (Image)snakeTiles["bonus"]);
			}
		}
		/// <summary>
		/// Only walls are drawn from the field; snake, food and bonus come from their own lists and
		/// positions.
		/// </summary>
		private void DrawField()
		{
			for (int i = 0; i < fieldx*fieldy; i++)
			{
				if ((fieldCont)field[i] == fieldCont.wall)
				{
					this.DrawWall(i);
				}
			}
		}
		/// <summary>
		/// Each digit is 1 only for a wall neighbour that is not reached by wrapping past an edge,
		/// so a wall in the top row with a wall below it gets "wall0010".
		/// </summary>
		private void DrawWall(int index)
		{
			DrawSquare(index, (Image)snakeTiles["wall"
				+ ((fieldCont)field[this.NextSquare(index, snakeDirs.up)] == fieldCont.wall && this.getyfsn(index) != 0 ? "1": "0")
				+ ((fieldCont)field[this.NextSquare(index, snakeDirs.right)] == fieldCont.wall && this.getxfsn(index) != fieldx - 1 ? "1": "0")
				+ ((fieldCont)field[this.NextSquare(index, snakeDirs.down)] == fieldCont.wall && this.getyfsn(index) != fieldy - 1 ? "1": "0")
				+ ((fieldCont)field[this.NextSquare(index, snakeDirs.left)] == fieldCont.wall && this.getxfsn(index) != 0 ? "1": "0")]);
		}

		#endregion

		#region Top Scores in levels
		/// <summary>
		/// Takes the arrays by ref so the caller's local variables point at the new default
		/// entries.
		/// </summary>
		private void ResetTopScores(ref string[] n, ref int[] s)
		{
			MessageBox.Show("Invalid top scores data. Top scores for this level will be cleared.");
			n = new string[]{"Anonymous", "Anonymous", "Anonymous"};
			s = new int[]{300, 200, 100};
		}	

		/// <summary>
		/// Combines the level text and the six score entries, each weighted 1 to 7, into one value
		/// that SetField compares with the one stored in the file.
		/// </summary>
		private int DataHash(string lev_dat, string[] nam, int[] scr)
		{
			return ((lev_dat.GetHashCode() + 2 * nam[0].GetHashCode() + 3 * scr[0].GetHashCode() + 4 * nam[1].GetHashCode() + 
				5 * scr[1].GetHashCode() + 6 * nam[2].GetHashCode() + 7 * scr[2].GetHashCode()) % (int) Math.Pow(2, 31));
		}
	
		/// <summary>
		/// Writes the maze back in the layout SetField reads: the original rows, three name/score
		/// pairs, then a fresh check value.
		/// </summary>
		private void SaveMazeFile()
		{
			try
			{
				StreamWriter file = File.CreateText(Path.Combine(Paths.Mazes, level));
				file.Write(level_data);
				for (int i = 0; i < 3; i++)
				{
					file.WriteLine(names[i]);
					file.WriteLine(scores[i].ToString());
				}
				file.WriteLine(DataHash(level_data, names, scores));
				file.Close();
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message + "\nTop scores will not be saved.");
			}
		}

		/// <summary>
		/// Moves the lower entries down one slot to make room at pos and drops the last one; for
		/// pos 0 it copies slot 1 to 2, then 0 to 1. The slot is prefilled with the last name used
		/// and the name is read back after the modal dialog closes, so the edit is saved.
		/// </summary>
		private void TSEntry(int pos)
		{
			for (int i = 1; i >= pos; i--)
			{
				names[i+1] = names[i];
				scores[i+1] = scores[i];
			}
			scores[pos] = score;
			names[pos] = last_used_name;
			this.form_topscore.Names.Controls[pos].Focus();
			this.form_topscore.ActiveControl = this.form_topscore.Names.Controls[pos];
			this.ShowTSForm(pos);
			names[pos] = this.form_topscore.Names.Controls[pos].Text;
			last_used_name = this.form_topscore.Names.Controls[pos].Text;
			this.SaveMazeFile();
		}
		
		/// <summary>
		/// Fills the dialog's name and score controls in slot order and unlocks only the name at
		/// pos, with all text selected; -1 locks every name. The dialog is modal, so callers resume
		/// after it closes.
		/// </summary>
		private void ShowTSForm(int pos)
		{
			for (int i = 0; i < 3; i++)
			{
				this.form_topscore.Names.Controls[i].Text = names[i];
				this.form_topscore.Scores.Controls[i].Text = scores[i].ToString();
				if (i == pos)
				{
					this.form_topscore.Names.Controls[i].Enabled = true;

				}
				else
				{
					this.form_topscore.Names.Controls[i].Enabled = false;
				}
			}
			this.form_topscore.Cap.Text = "Top Scores - " + level;
			if (pos != -1)
			{
				((TextBox)this.form_topscore.Names.Controls[pos]).SelectAll();
			}
			this.form_topscore.ShowDialog();

		}
		#endregion
		#region Welcome/GameOver Texts

		/// <summary>
		/// Draws the title into the field bitmap, centred, and sets the flag RedrawAll checks.
		/// </summary>
		private void WelcomeText()
		{
			welcometext = true;
			g.DrawString("n3310_snake", text_font_2, text_brush, new Point((int)((pbField.Width - g.MeasureString("n3310_snake", text_font_2).Width) / 2), 32));
			g.DrawString("Marek Nowak, 2004", text_font, text_brush, new Point((int)((pbField.Width - g.MeasureString("Marek Nowak, 2004", text_font).Width) / 2), pbField.Height - 64));
			pbField.Invalidate();
		}

		/// <summary>
		/// Drawn onto the field itself, centred, so a redraw keeps it only through the gameovertext
		/// flag.
		/// </summary>
		private void GameOverText()
		{
			gameovertext = true;
			g.DrawString("Game Over", text_font, text_brush, 
				new Point((int)((pbField.Width - g.MeasureString("Game Over", text_font).Width) / 2), pbField.Height / 2 - 32));
			g.DrawString("Your Score: " + score.ToString(), text_font, text_brush, 
				new Point((int)((pbField.Width - g.MeasureString("Your Score: " + score.ToString(), text_font).Width) / 2), pbField.Height / 2));
			pbField.Invalidate();
		}

		#endregion

		#region core

		/// <summary>
		/// Values run clockwise from 1; tile keys and the relative-turn arithmetic in the key
		/// handler depend on these numbers.
		/// </summary>
		private enum snakeDirs 
		{
			up = 1, right = 2, down = 3, left = 4
		}

		/// <summary>
		/// Contents of one field square; thick_snake is a body square where food was eaten.
		/// </summary>
		private enum fieldCont
		{
			empty = 0, snake = 1, wall = 2, bonus = 3, thick_snake = 4, sp_bonus = 5
		}

		#endregion

		#region Score stuff

		/// <summary>
		/// The label always shows at least four digits: 67 becomes "0067", and larger scores show
		/// every digit.
		/// </summary>
		private void AddToScore(int points)
		{
			score += points;
			lScore.Text = score.ToString("0000");
		}

		#endregion

		#region Components

		/// <summary>
		/// Releases the designer components.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMain));
			this.pbField = new System.Windows.Forms.PictureBox();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.miGame = new System.Windows.Forms.MenuItem();
			this.miNew = new System.Windows.Forms.MenuItem();
			this.miPause = new System.Windows.Forms.MenuItem();
			this.miTopScore = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.miQuit = new System.Windows.Forms.MenuItem();
			this.miOptions = new System.Windows.Forms.MenuItem();
			this.miSpeed = new System.Windows.Forms.MenuItem();
			this.miMaze = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.miTileset = new System.Windows.Forms.MenuItem();
			this.miBackground = new System.Windows.Forms.MenuItem();
			this.miSound = new System.Windows.Forms.MenuItem();
			this.miScale = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.miSettings = new System.Windows.Forms.MenuItem();
			this.miHelp = new System.Windows.Forms.MenuItem();
			this.miReadme = new System.Windows.Forms.MenuItem();
			this.miAbout = new System.Windows.Forms.MenuItem();
			this.lScore = new System.Windows.Forms.Label();
			this.lSpBonusTime = new System.Windows.Forms.Label();
			this.pbSpBonus = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// pbField
			// 
			this.pbField.BackColor = System.Drawing.Color.White;
			this.pbField.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pbField.Location = new System.Drawing.Point(16, 72);
			this.pbField.Name = "pbField";
			this.pbField.Size = new System.Drawing.Size(712, 368);
			this.pbField.TabIndex = 0;
			this.pbField.TabStop = false;
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.miGame,
																					  this.miOptions,
																					  this.miHelp});
			// 
			// miGame
			// 
			this.miGame.Index = 0;
			this.miGame.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				   this.miNew,
																				   this.miPause,
																				   this.miTopScore,
																				   this.menuItem4,
																				   this.miQuit});
			this.miGame.Text = "&Game";
			// 
			// miNew
			// 
			this.miNew.Index = 0;
			this.miNew.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.miNew.Text = "&New";
			this.miNew.Click += new System.EventHandler(this.miNew_Click);
			// 
			// miPause
			// 
			this.miPause.Index = 1;
			this.miPause.Shortcut = System.Windows.Forms.Shortcut.F3;
			this.miPause.Text = "&Pause";
			this.miPause.Click += new System.EventHandler(this.miPause_Click);
			// 
			// miTopScore
			// 
			this.miTopScore.Index = 2;
			this.miTopScore.Shortcut = System.Windows.Forms.Shortcut.F4;
			this.miTopScore.Text = "&Top Scores...";
			this.miTopScore.Click += new System.EventHandler(this.miTopScore_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 3;
			this.menuItem4.Text = "-";
			// 
			// miQuit
			// 
			this.miQuit.Index = 4;
			this.miQuit.Shortcut = System.Windows.Forms.Shortcut.CtrlF4;
			this.miQuit.Text = "&Quit";
			this.miQuit.Click += new System.EventHandler(this.miQuit_Click);
			// 
			// miOptions
			// 
			this.miOptions.Index = 1;
			this.miOptions.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.miSpeed,
																					  this.miMaze,
																					  this.menuItem7,
																					  this.miTileset,
																					  this.miBackground,
																					  this.miSound,
																					  this.miScale,
																					  this.menuItem11,
																					  this.miSettings});
			this.miOptions.Text = "&Options";
			// 
			// miSpeed
			// 
			this.miSpeed.Index = 0;
			this.miSpeed.Text = "&Speed";
			// 
			// miMaze
			// 
			this.miMaze.Index = 1;
			this.miMaze.Text = "&Maze";
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 2;
			this.menuItem7.Text = "-";
			// 
			// miTileset
			// 
			this.miTileset.Index = 3;
			this.miTileset.Text = "&Tileset";
			// 
			// miBackground
			// 
			this.miBackground.Index = 4;
			this.miBackground.Text = "&Background";
			// 
			// miSound
			// 
			this.miSound.Index = 5;
			this.miSound.Text = "S&oundset";
			// 
			// miScale
			// 
			this.miScale.Index = 6;
			this.miScale.Text = "S&cale";
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 7;
			this.menuItem11.Text = "-";
			this.menuItem11.Visible = false;
			// 
			// miSettings
			// 
			this.miSettings.Index = 8;
			this.miSettings.Text = "S&ettings...";
			this.miSettings.Visible = false;
			// 
			// miHelp
			// 
			this.miHelp.Index = 2;
			this.miHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				   this.miReadme,
																				   this.miAbout});
			this.miHelp.Text = "&Help";
			// 
			// miReadme
			// 
			this.miReadme.Index = 0;
			this.miReadme.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.miReadme.Text = "&Read readme.txt file...";
			this.miReadme.Click += new System.EventHandler(this.miReadme_Click);
			// 
			// miAbout
			// 
			this.miAbout.Index = 1;
			this.miAbout.Shortcut = System.Windows.Forms.Shortcut.CtrlF1;
			this.miAbout.Text = "&About...";
			this.miAbout.Click += new System.EventHandler(this.miAbout_Click);
			// 
			// lScore
			// 
			this.lScore.Font = new System.Drawing.Font("Arial", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.lScore.ForeColor = System.Drawing.Color.Gold;
			this.lScore.Location = new System.Drawing.Point(24, 16);
			this.lScore.Name = "lScore";
			this.lScore.Size = new System.Drawing.Size(104, 48);
			this.lScore.TabIndex = 1;
			this.lScore.Text = "0000";
			this.lScore.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lSpBonusTime
			// 
			this.lSpBonusTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lSpBonusTime.Font = new System.Drawing.Font("Arial", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.lSpBonusTime.ForeColor = System.Drawing.Color.Gold;
			this.lSpBonusTime.Location = new System.Drawing.Point(664, 16);
			this.lSpBonusTime.Name = "lSpBonusTime";
			this.lSpBonusTime.Size = new System.Drawing.Size(64, 48);
			this.lSpBonusTime.TabIndex = 2;
			this.lSpBonusTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pbSpBonus
			// 
			this.pbSpBonus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pbSpBonus.Location = new System.Drawing.Point(592, 24);
			this.pbSpBonus.Name = "pbSpBonus";
			this.pbSpBonus.Size = new System.Drawing.Size(64, 32);
			this.pbSpBonus.TabIndex = 3;
			this.pbSpBonus.TabStop = false;
			// 
			// frmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(16)), ((System.Byte)(16)), ((System.Byte)(64)));
			this.ClientSize = new System.Drawing.Size(744, 502);
			this.Controls.Add(this.pbSpBonus);
			this.Controls.Add(this.lSpBonusTime);
			this.Controls.Add(this.lScore);
			this.Controls.Add(this.pbField);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.Name = "frmMain";
			this.Text = "n3310_snake";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMain_KeyDown);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.ResumeLayout(false);
		}
		#endregion
		#endregion
	}
}
