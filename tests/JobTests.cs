/*
 * Exercises each menu command and key of the game through Game, which runs every test on its own
 * UI thread, calls frmMain's handlers by reflection and answers or inspects the modal boxes they
 * open. Tests that need their own mazes, tilesets or images write t_* files before Game.Run, which
 * deletes them once the test ends. Most game tests start with miNew_Click, move the food with Food
 * so the snake's path is known, and advance the game one tick at a time by calling the tick
 * handler. Squares are numbered row by row, so on the 20x9 field square = 20 * y + x.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using n3310_snake;
using Xunit;

/// <summary>One test for each job of the game's menus and keys.</summary>
public class JobTests
{
	// The shipped 20x9 maze has its tail at (4, 4) and its head at (7, 4), square 87.

	[Fact]
	public void Start_fills_the_menus_from_the_content_and_applies_the_default_config()
	{
		Game.Run(g =>
		{
			// Game.Run deletes snake.cfg, so start reports falling back to the defaults; the
			// asserts below pin those defaults down as speed 11 and the shipped 20x9 maze.
			Assert.Contains("Config file not found.\nDefault config will be used.", g.Said);
			Assert.True(Directory.Exists(frmMain.Paths.Soundsets));
			Assert.Contains(Game.Maze20x9, Game.Items(g.Menu("miMaze")));
			Assert.Equal(new[] { "Tileset v1.png" }, Game.Items(g.Menu("miTileset")));
			Assert.Equal(new[] { "*none*", "yellow_14.jpg" }, Game.Items(g.Menu("miBackground")));
			Assert.Equal(new[] { "*no sound*", "Soundset v1" }, Game.Items(g.Menu("miSound")));
			Assert.Equal("11", Game.Checked(g.Menu("miSpeed")));
			Assert.Equal(Game.Maze20x9, Game.Checked(g.Menu("miMaze")));
			Assert.Equal(20, g["fieldx"]);
			Assert.Equal(9, g["fieldy"]);
			Assert.True((bool)g["welcometext"]);
		});
	}

	[Fact]
	public void A_start_without_a_maze_says_so_and_leaves_the_config_as_it_was()
	{
		Game.Run(g =>
		{
			// The form Game.Run started is disposed first, so only the form built below is live
			// while the mazes directory is empty.
			g.Form.Dispose();
			string config = "5\n" + Game.Maze20x9 + "\nTileset v1.png\n*none*\n*no sound*\n1\nAnonymous\n";
			// This config names the shipped maze; the last assert checks that the refused start
			// did not rewrite it.
			File.WriteAllText(Game.Cfg, config);
			string aside = frmMain.Paths.Mazes + ".aside";
			// The real mazes are moved aside and an empty directory takes their place, so the load
			// finds no level file.
			Directory.Move(frmMain.Paths.Mazes, aside);
			Directory.CreateDirectory(frmMain.Paths.Mazes);
			try
			{
				// Under Mono, Application.Exit inside a shown form's Load leaves Show to throw, so
				// the refused load and the form's own Closing handler are driven here directly.
				var next = new Game(show: false);
				Assert.Equal(new[] { "You need at least one level file in \"mazes\" directory." }, next.Click("frmMain_Load"));
				next.Call("frmMain_Closing", next.Form, new System.ComponentModel.CancelEventArgs());
				next.Form.Dispose();
			}
			finally
			{
				// This runs even when an assertion above fails, so later tests still find the
				// shipped mazes.
				Directory.Delete(frmMain.Paths.Mazes);
				Directory.Move(aside, frmMain.Paths.Mazes);
			}
			Assert.Equal(config, File.ReadAllText(Game.Cfg));
		});
	}

	[Fact]
	public void New_game_lays_the_snake_and_food_and_each_tick_moves_one_square_wrapping_at_the_edge()
	{
		Game.Run(g =>
		{
			// The snake starts with its head on square 87, moving right and four squares long, and
			// the score is shown as four digits.
			g.Click("miNew_Click");
			Assert.Equal(new[] { 87, 86, 85, 84 }, g.Snake);
			Assert.Equal(3, g.At((int)g["food_pos"]));
			Assert.True(g.Timer.Enabled);
			Assert.Equal("0000", g.Score);
			// The food is moved to square 0, off the snake's row, so the ticks below only move the
			// snake and never grow it.
			g.Food(0);
			g.Tick();
			Assert.Equal(new[] { 88, 87, 86, 85 }, g.Snake);
			// From 88, 11 steps reach 99, the last square of row 4; the 12th step wraps to 80, the
			// first square of the same row.
			for (int i = 0; i < 12; i++) g.Tick();
			Assert.Equal(80, g.Head);
		});
	}

	[Fact]
	public void Arrows_turn_but_not_straight_back_and_Z_and_slash_turn_left_and_right_of_the_last_step()
	{
		Game.Run(g =>
		{
			g.Click("miNew_Click");
			g.Food(0);
			// Left is straight back while moving right, so it is ignored and the head still goes
			// to 88.
			g.Key(Keys.Left); g.Tick();
			Assert.Equal(88, g.Head);
			// Up from 88 subtracts one row of 20, giving 68.
			g.Key(Keys.Up); g.Tick();
			Assert.Equal(68, g.Head);
			// Z turns left of the last step (up), giving 67; the slash then turns right of that
			// step (left), which is up, giving 47.
			g.Key(Keys.Z); g.Tick();
			Assert.Equal(67, g.Head);
			g.Key(Keys.OemQuestion); g.Tick();
			Assert.Equal(47, g.Head);
			// Down is straight back after moving up, so it is ignored and the snake keeps going up
			// to 27.
			g.Key(Keys.Down); g.Tick();
			Assert.Equal(27, g.Head);
		});
	}

	[Fact]
	public void Eating_scores_the_speed_and_grows_and_the_fifth_food_brings_the_special_bonus()
	{
		Game.Run(g =>
		{
			g.Click("miNew_Click");
			// The food sits right ahead of the head: eating it adds the speed, 11, to the score,
			// and the tail stays where it was, so the snake gains a square.
			g.Food(88);
			g.Tick();
			Assert.Equal("0011", g.Score);
			Assert.Equal(new[] { 88, 87, 86, 85, 84 }, g.Snake);

			// With the counter set one short, eating the next food brings the special bonus, shown
			// with a 20-tick countdown and a picture that is not transparent.
			g["sp_bonus_counter"] = 4;
			g.Food(89);
			g.Tick();
			int bonus = (int)g["sp_bonus_pos"];
			Assert.Equal(5, g.At(bonus));
			Assert.Equal(5, g.At(bonus + 1));
			Assert.Equal("20", ((Label)g["lSpBonusTime"]).Text);
			Assert.NotEqual(0, ((Bitmap)((PictureBox)g["pbSpBonus"]).Image).GetPixel(16, 16).A);

			// Caught on the next tick, with 19 ticks left: 10 + 5 * 11 + 19.
			g.SpBonus(90);
			// The two foods before this gave 22, so adding the bonus makes the score 0106.
			g.Tick();
			Assert.Equal("0106", g.Score);
			// Catching the bonus sets its time to -1 and blanks the countdown label.
			Assert.Equal(-1, g["sp_bonus_time"]);
			Assert.Equal("", ((Label)g["lSpBonusTime"]).Text);

			// Left alone, it is gone on the 20th tick.
			g["sp_bonus_counter"] = 4;
			// The head moves from 90 to 91 and eats, which brings a new bonus; the food is then
			// parked at 160 and the bonus at 0 and 1, all off row 4, so the snake never reaches
			// them.
			g.Food(91);
			g.Tick();
			g.Food(160);
			g.SpBonus(0);
			// After 19 ticks the bonus still stands; the 20th tick clears both of its squares.
			for (int i = 0; i < 19; i++) g.Tick();
			Assert.Equal(5, g.At(0));
			g.Tick();
			Assert.Equal(0, g.At(0));
			Assert.Equal(0, g.At(1));
		});
	}

	[Fact]
	public void Running_into_a_wall_or_the_snake_ends_the_game()
	{
		Game.Run(g =>
		{
			// A wall (2), the snake (1) and the thick snake (4) are each placed on 88, the square
			// ahead, and each one ends the game.
			foreach (int deadly in new[] { 2, 1, 4 })
			{
				g.Click("miNew_Click");
				g.Food(0);
				g.Put(88, deadly);
				// No box opens, since a score of 0 beats no table entry.
				Assert.Empty(g.Tick());
				Assert.False((bool)g["game_in_progress"]);
				Assert.False(g.Timer.Enabled);
				Assert.True((bool)g["gameovertext"]);
			}
		});
	}

	[Fact]
	public void A_score_that_beats_an_entry_asks_for_the_name_and_stores_it_with_the_checksum()
	{
		string maze = Game.Maze("t_scores.txt", "T.H...", "......");
		Game.Run(g =>
		{
			g.Click("MazeMenuItemClick", "miMaze", maze);
			// end starts a game, sets the score and puts a wall on square 3, right ahead of the
			// head at 2, so the next Tick ends the game with that score.
			Action<int> end = score =>
			{
				g.Click("miNew_Click");
				g["score"] = score;
				g.Put(3, 2);
			};

			// A tie with the third entry does not enter.
			end(100);
			Assert.Empty(g.Tick());

			end(250);
			string[] box = null;
			// 250 lands in second place; look records each name box, types a name into the one
			// that is enabled, and accepts.
			g.Tick(look: f =>
			{
				var t = (frmTopScore)f;
				box = Enumerable.Range(0, 3).Select(i => t.Names.Controls[i].Enabled + " " + t.Names.Controls[i].Text).ToArray();
				t.Names.Controls[1].Text = "Tester";
				((Button)t.AcceptButton).PerformClick();
			});
			// Only the new entry's row can be edited, and it starts with the last used name.
			Assert.Equal(new[] { "False Anonymous", "True Anonymous", "False Anonymous" }, box);
			string[] lines = File.ReadAllLines(Path.Combine(frmMain.Paths.Mazes, maze));
			// The file holds the size line and two rows, then name and score pairs (the old second
			// entry is now third), then the checksum, which must equal DataHash over the level
			// text and the new table.
			Assert.Equal(new[] { "Anonymous", "300", "Tester", "250", "Anonymous", "200" }, lines.Skip(3).Take(6));
			Assert.Equal(g.Call("DataHash", g["level_data"], g["names"], g["scores"]).ToString(), lines[9]);

			// The name typed becomes the default name of the next entry.
			end(260);
			string next = null;
			g.Tick(look: f =>
			{
				next = ((frmTopScore)f).Names.Controls[1].Text;
				((Button)f.AcceptButton).PerformClick();
			});
			Assert.Equal("Tester", next);
		});
	}

	[Fact]
	public void Top_scores_shows_the_maze_table_with_no_name_editable()
	{
		Game.Run(g =>
		{
			string[] rows = null;
			string cap = null;
			// look reads each row's editable flag, name and score, and the caption, then accepts;
			// with no new score, none of the rows can be edited.
			g.Click("miTopScore_Click", look: f =>
			{
				var t = (frmTopScore)f;
				rows = Enumerable.Range(0, 3).Select(i => t.Names.Controls[i].Enabled + " " + t.Names.Controls[i].Text + " " + t.Scores.Controls[i].Text).ToArray();
				cap = t.Cap.Text;
				((Button)t.AcceptButton).PerformClick();
			});
			Assert.Equal(new[] { "False Anonymous 300", "False Anonymous 200", "False Anonymous 100" }, rows);
			Assert.Equal("Top Scores - " + Game.Maze20x9, cap);
		});
	}

	[Fact]
	public void Pause_stops_and_restarts_the_timer_with_the_check_mark()
	{
		Game.Run(g =>
		{
			g.Click("miNew_Click");
			g.Click("miPause_Click");
			Assert.False(g.Timer.Enabled);
			Assert.True(g.Menu("miPause").Checked);
			// The second click undoes the first, so pause toggles both the timer and the check
			// mark.
			g.Click("miPause_Click");
			Assert.True(g.Timer.Enabled);
			Assert.False(g.Menu("miPause").Checked);
		});
	}

	[Fact]
	public void Speed_sets_the_tick_and_during_a_game_asks_before_restarting()
	{
		Game.Run(g =>
		{
			// With no game running, the speed changes at once; speed 9 gives an 82 ms tick and
			// speed 3 below gives 246, three times as long for a third of the speed.
			g.Click("SpeedItemClick", "miSpeed", "9 (recommended)");
			Assert.Equal(82, g.Timer.Interval);
			Assert.Equal("9 (recommended)", Game.Checked(g.Menu("miSpeed")));

			g.Click("miNew_Click");
			g.Food(0);
			g.Tick();
			// The game timer is stopped so the snake stays on 88 while the confirmation box is
			// open.
			g.Timer.Enabled = false;
			// Answering No keeps speed 9 and leaves the game where it was.
			Assert.Equal(new[] { "Game will be restarted. Proceed?" }, g.Click("SpeedItemClick", "miSpeed", "3", DialogResult.No));
			Assert.Equal(9, g["speed"]);
			Assert.Equal(88, g.Head);

			// Answering Yes applies speed 3 and restarts: the snake is back on its starting
			// squares and a game is running.
			g.Click("SpeedItemClick", "miSpeed", "3", DialogResult.Yes);
			Assert.Equal(246, g.Timer.Interval);
			Assert.Equal(new[] { 87, 86, 85, 84 }, g.Snake);
			Assert.True((bool)g["game_in_progress"]);
		});
	}

	[Fact]
	public void Maze_loads_a_valid_file_refuses_a_broken_one_and_resets_a_tampered_score_table()
	{
		// good has wall columns and an appended score table whose checksum does not match; the
		// broken files have a short second row, a head outside the tail's row, and a head right
		// next to the tail.
		string good = Game.Maze("t_good.txt", "#....#", "#T.H.#", "#....#");
		string badRow = Game.Maze("t_row.txt", "T.H...", ".....", "......");
		string notInLine = Game.Maze("t_line.txt", "T.....", "..H...");
		string neighbours = Game.Maze("t_next.txt", "TH....", "......");
		File.AppendAllLines(Path.Combine(frmMain.Paths.Mazes, good), new[] { "X", "9", "Y", "8", "Z", "7", "12345" });
		Game.Run(g =>
		{
			foreach (string broken in new[] { badRow, notInLine, neighbours })
			{
				// Each broken file is refused, and the 20x9 maze stays loaded.
				Assert.Contains("This level file is not valid.", g.Click("MazeMenuItemClick", "miMaze", broken));
				Assert.Equal(Game.Maze20x9, g["level"]);
				Assert.Equal(20, g["fieldx"]);
			}
			// The bad checksum resets the table to the defaults after a warning, but the maze
			// itself loads: square 6, the first square of row 1, is a wall.
			Assert.Equal(new[] { "Invalid top scores data. Top scores for this level will be cleared." },
				g.Click("MazeMenuItemClick", "miMaze", good));
			Assert.Equal(good, Game.Checked(g.Menu("miMaze")));
			Assert.Equal(6, g["fieldx"]);
			Assert.Equal(2, g.At(6));
			Assert.Equal(new[] { "Anonymous", "Anonymous", "Anonymous" }, g["names"]);
			Assert.Equal(new[] { 300, 200, 100 }, g["scores"]);
		});
	}

	[Fact]
	public void Tileset_loads_a_6x4_grid_and_refuses_another_size()
	{
		// 60x40 is six tiles across and four down at 10 pixels each; 60x60 would need tiles 10
		// wide and 15 tall, so it is refused and the earlier tileset is kept.
		string good = Game.Image(frmMain.Paths.Tilesets, "t_good.png", 60, 40);
		string bad = Game.Image(frmMain.Paths.Tilesets, "t_bad.png", 60, 60);
		Game.Run(g =>
		{
			g.Click("TilesetMenuItemClick", "miTileset", good);
			Assert.Equal(10, g["tilesize"]);
			Assert.Equal(good, Game.Checked(g.Menu("miTileset")));
			Assert.Equal(new[] { "Tileset file has not suitable size." }, g.Click("TilesetMenuItemClick", "miTileset", bad));
			Assert.Equal(10, g["tilesize"]);
			Assert.Equal(good, g["tileset"]);
		});
	}

	[Fact]
	public void Background_takes_an_image_or_none_and_refuses_a_file_that_is_not_an_image()
	{
		// This is a .png that holds text, so the menu offers it but loading it fails.
		File.WriteAllText(Path.Combine(frmMain.Paths.Backgrounds, "t_text.png"), "not an image");
		Game.Run(g =>
		{
			// *none* makes a background image the size of the playing field instead of loading a
			// file.
			g.Click("BackgroundMenuItemClick", "miBackground", "*none*");
			var field = (PictureBox)g["pbField"];
			Assert.Equal(field.Size, ((Image)g["background"]).Size);
			Assert.Equal("*none*", Game.Checked(g.Menu("miBackground")));
			g.Click("BackgroundMenuItemClick", "miBackground", "yellow_14.jpg");
			Assert.Equal(new Size(64, 64), ((Image)g["background"]).Size);
			// The failed load keeps yellow_14.jpg as the background.
			Assert.Equal(new[] { "This is not valid image file." }, g.Click("BackgroundMenuItemClick", "miBackground", "t_text.png"));
			Assert.Equal("yellow_14.jpg", g["background_fn"]);
		});
	}

	[Fact]
	public void Soundset_plays_the_chosen_sets_sounds_and_no_sound_plays_nothing()
	{
		Game.Run(g =>
		{
			// Each sound played shows up on standard error as a "PlaySound: " line naming the .wav
			// file, and StdErr captures these lines.
			string set = Path.Combine(frmMain.Paths.Soundsets, "Soundset v1") + Path.DirectorySeparatorChar;
			g.Click("SoundsetMenuItemClick", "miSound", "Soundset v1");
			string played = Game.StdErr(() =>
			{
				// One game plays the three sounds in order: the food at 88 (the fifth, which
				// brings the bonus), the bonus at 89, then a wall at 90.
				g.Click("miNew_Click");
				g["sp_bonus_counter"] = 4;
				g.Food(88);
				g.Tick();
				g.SpBonus(89);
				g.Tick();
				g.Put(90, 2);
				g.Tick();
			});
			Assert.Equal(new[] { "food", "bonus", "gameover" }.Select(s => "PlaySound: " + set + s + ".wav"),
				played.Split('\n').Where(l => l.StartsWith("PlaySound")));

			// With *no sound*, eating plays nothing and standard error stays empty.
			g.Click("SoundsetMenuItemClick", "miSound", "*no sound*");
			Assert.Equal("", Game.StdErr(() =>
			{
				g.Click("miNew_Click");
				g.Food(88);
				g.Tick();
			}));
		});
	}

	[Fact]
	public void Scale_resizes_the_field_and_window_and_falls_back_when_too_large()
	{
		// At scale 2 this maze is wider than the screen, at 1.75 it fits.
		string wide = Game.Maze("t_wide.txt", "T.H".PadRight((SystemInformation.WorkingArea.Width - 40) / 30, '.'));
		Game.Run(g =>
		{
			var field = (PictureBox)g["pbField"];
			// At scale 1.5 the 20x9 field is 494 by 230 pixels, and the window grows beyond it.
			g.Click("ScaleItemClick", "miScale", 1.5f.ToString());
			Assert.Equal(new Size(494, 230), field.Size);
			Assert.True(g.Form.Width > 494);
			Assert.Equal(1.5f.ToString(), Game.Checked(g.Menu("miScale")));

			g.Click("MazeMenuItemClick", "miMaze", wide);
			// The fallback scale also moves the menu's check mark.
			g.Click("ScaleItemClick", "miScale", 2f.ToString());
			Assert.Equal(1.75f, g["scale"]);
			Assert.Equal(1.75f.ToString(), Game.Checked(g.Menu("miScale")));
		});
	}

	[Fact]
	public void Quit_and_closing_save_the_config_that_the_next_start_restores()
	{
		string maze = Game.Maze("t_quit.txt", "T.H...", "......");
		string tiles = Game.Image(frmMain.Paths.Tilesets, "t_quit.png", 60, 40);
		Game.Run(g =>
		{
			// Every setting is changed from its default before quitting, so the restored values
			// can only come from the saved file.
			g.Click("SpeedItemClick", "miSpeed", "5");
			g.Click("MazeMenuItemClick", "miMaze", maze);
			g.Click("TilesetMenuItemClick", "miTileset", tiles);
			g.Click("BackgroundMenuItemClick", "miBackground", "*none*");
			g.Click("SoundsetMenuItemClick", "miSound", "*no sound*");
			g.Click("ScaleItemClick", "miScale", 0.75f.ToString());
			g["last_used_name"] = "Quitter";
			g.Click("miQuit_Click");

			// A second game started over the saved config opens no boxes and restores each
			// setting.
			var next = new Game();
			Assert.Empty(next.Said);
			Assert.Equal(new object[] { 5, maze, tiles, "*none*", "*no sound*", 0.75f, "Quitter" },
				new[] { "speed", "level", "tileset", "background_fn", "soundset", "scale", "last_used_name" }.Select(f => next[f]));

			// Closing the window, and not only Quit, writes the config: the new speed is its first
			// line.
			next.Click("SpeedItemClick", "miSpeed", "7");
			next.Form.Close();
			Assert.Equal("7", File.ReadAllLines(Game.Cfg)[0]);
		});
	}

	[Fact]
	public void About_shows_the_icon_name_and_author_and_OK_closes_it()
	{
		Game.Run(g =>
		{
			string[] shown = null;
			Image icon = null;
			// look gathers the picture and the label texts, sorted so their order on the form does
			// not matter, then accepts.
			var said = g.Click("miAbout_Click", look: f =>
			{
				icon = f.Controls.OfType<PictureBox>().Single().Image;
				shown = f.Controls.OfType<Label>().Select(l => l.Text).OrderBy(t => t).ToArray();
				((Button)f.AcceptButton).PerformClick();
			});
			Assert.Equal(new[] { "About n3310_snake" }, said);
			Assert.NotNull(icon);
			// The box shows the very image held in frmMain.snakeIcon.
			Assert.Same(frmMain.snakeIcon, icon);
			Assert.Equal(new[] { "Marek Nowak, 2004", "n3310_snake" }, shown);
		});
	}

	[Fact]
	public void Readme_opens_readme_txt_beside_the_program_with_the_desktops_opener()
	{
		// A recording opener stands first on PATH.
		string dir = Path.Combine(Path.GetTempPath(), "t_opener");
		string opened = Path.Combine(dir, "opened");
		Directory.CreateDirectory(dir);
		File.Delete(opened);
		// The script named xdg-open writes its argument to a temporary file and then renames it,
		// so the poll below never reads a half-written file.
		File.WriteAllText(Path.Combine(dir, "xdg-open"), "#!/bin/sh\necho \"$1\" > " + opened + ".new && mv " + opened + ".new " + opened + "\n");
		System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(dir, "xdg-open")).WaitForExit();
		string path = Environment.GetEnvironmentVariable("PATH");
		// Its directory goes first on PATH so it is found before any other opener; the finally
		// block puts PATH back.
		Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
		try
		{
			Game.Run(g =>
			{
				Assert.Empty(g.Click("miReadme_Click"));
				// The opener runs in its own process, so the test waits up to five seconds (100
				// times 50 ms) for its output.
				for (int i = 0; i < 100 && !File.Exists(opened); i++) System.Threading.Thread.Sleep(50);
				string readme = Path.Combine(Application.StartupPath, "readme.txt");
				Assert.Equal(readme, File.ReadAllText(opened).Trim());
				Assert.Contains("F2", File.ReadAllText(readme));
			});
		}
		finally { Environment.SetEnvironmentVariable("PATH", path); }
	}
}
