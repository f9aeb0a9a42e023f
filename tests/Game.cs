using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using n3310_snake;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives frmMain as the program joins it: loads it as Main does, then calls its own handlers
/// and members (by reflection where they are private), answering the modal boxes it opens.
/// </summary>
class Game
{
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
	public static readonly string Cfg = Path.Combine(Application.StartupPath, "snake.cfg");
	public static readonly string Maze20x9 = "01. No Maze (20x9).txt";

	public readonly frmMain Form = new frmMain();
	/// <summary>What the boxes shown at start said.</summary>
	public readonly List<string> Said;

	/// <summary>Shows the form as Main does; unshown, the test drives its handlers itself.</summary>
	public Game(bool show = true)
	{
		Said = show ? Answer(() => Form.Show()) : null;
	}

	/// <summary>
	/// Runs a test on a UI thread of its own with a game started without a config file, then
	/// removes the form and the test's own content files (named t_*).
	/// </summary>
	public static void Run(Action<Game> test)
	{
		Exception failed = null;
		var ui = new Thread(() =>
		{
			File.Delete(Cfg);
			var g = new Game();
			try { test(g); }
			catch (Exception e) { failed = e; }
			g.Form.Dispose();
			foreach (string dir in new[] { frmMain.Paths.Mazes, frmMain.Paths.Tilesets, frmMain.Paths.Backgrounds })
				foreach (string f in Directory.GetFiles(dir, "t_*")) File.Delete(f);
		});
		ui.SetApartmentState(ApartmentState.STA);
		ui.IsBackground = true;
		ui.Start();
		if (!ui.Join(TimeSpan.FromMinutes(1))) throw new TimeoutException("A box was left open.");
		if (failed != null) throw new Exception(failed.Message, failed);
	}

	/// <summary>
	/// Runs act; each modal box it opens is seen by look, which may close it, else it is
	/// answered with answer. Returns what the boxes said: a message box's text, else the title.
	/// </summary>
	public static List<string> Answer(Action act, DialogResult answer = DialogResult.OK, Action<Form> look = null)
	{
		var said = new List<string>();
		var seen = new Dictionary<Form, int>();
		var timer = new System.Windows.Forms.Timer { Interval = 20 };
		timer.Tick += (s, e) =>
		{
			foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
			{
				if (seen.ContainsKey(box))
				{
					// A box that look should have closed is closed after a second.
					if (++seen[box] == 50) { said.Add("(left open)"); box.DialogResult = answer; }
					continue;
				}
				seen[box] = 0;
				FieldInfo text = box.GetType().GetField("msgbox_text", Any);
				said.Add(text != null ? (string)text.GetValue(box) : box.Text);
				if (look != null && text == null) look(box); else box.DialogResult = answer;
			}
		};
		timer.Start();
		try { act(); }
		finally { timer.Dispose(); }
		return said;
	}

	public object this[string field]
	{
		get { return typeof(frmMain).GetField(field, Any).GetValue(Form); }
		set { typeof(frmMain).GetField(field, Any).SetValue(Form, value); }
	}

	public object Call(string method, params object[] args)
	{
		try { return typeof(frmMain).GetMethod(method, Any).Invoke(Form, args); }
		catch (TargetInvocationException e) { throw e.InnerException; }
	}

	/// <summary>Clicks a handler; with item, the item of that menu whose text it is.</summary>
	public List<string> Click(string handler, string menu = null, string item = null, DialogResult answer = DialogResult.OK, Action<Form> look = null)
	{
		object sender = menu == null ? null : Menu(menu).MenuItems.Cast<MenuItem>().First(i => i.Text == item);
		return Answer(() => Call(handler, sender, EventArgs.Empty), answer, look);
	}

	public List<string> Tick(Action<Form> look = null)
	{
		return Answer(() => Call("timer1_Tick", Form, EventArgs.Empty), DialogResult.OK, look);
	}

	public void Key(Keys key)
	{
		Call("frmMain_KeyDown", Form, new KeyEventArgs(key));
	}

	public MenuItem Menu(string name) { return (MenuItem)this[name]; }
	public System.Windows.Forms.Timer Timer { get { return (System.Windows.Forms.Timer)this["timer1"]; } }
	public string Score { get { return ((Label)this["lScore"]).Text; } }
	public int[] Snake { get { return ((ArrayList)this["snake"]).Cast<int>().ToArray(); } }
	public int Head { get { return Snake[0]; } }
	public ArrayList Field { get { return (ArrayList)this["field"]; } }

	/// <summary>What a square holds: 0 empty, 1 snake, 2 wall, 3 food, 4 thick snake, 5 special bonus.</summary>
	public int At(int square) { return (int)Field[square]; }

	public void Put(int square, int what)
	{
		Field[square] = Enum.ToObject(Field[square].GetType(), what);
	}

	/// <summary>Moves the food to square.</summary>
	public void Food(int square)
	{
		Put((int)this["food_pos"], 0);
		Put(square, 3);
		this["food_pos"] = square;
	}

	/// <summary>Moves the special bonus to square and the one right of it.</summary>
	public void SpBonus(int square)
	{
		int old = (int)this["sp_bonus_pos"];
		Put(old, 0); Put(old + 1, 0);
		Put(square, 5); Put(square + 1, 5);
		this["sp_bonus_pos"] = square;
	}

	public static string[] Items(MenuItem menu)
	{
		return menu.MenuItems.Cast<MenuItem>().Select(i => i.Text).ToArray();
	}

	public static string Checked(MenuItem menu)
	{
		return menu.MenuItems.Cast<MenuItem>().Single(i => i.Checked).Text;
	}

	/// <summary>Writes a maze file: the size line, then the rows.</summary>
	public static string Maze(string name, params string[] lines)
	{
		File.WriteAllLines(Path.Combine(frmMain.Paths.Mazes, name),
			new[] { lines[0].Length + ":" + lines.Length }.Concat(lines));
		return name;
	}

	public static string Image(string dir, string name, int width, int height)
	{
		using (var b = new Bitmap(width, height)) b.Save(Path.Combine(dir, name), ImageFormat.Png);
		return name;
	}

	[DllImport("libc")] static extern int dup(int fd);
	[DllImport("libc")] static extern int dup2(int fd, int fd2);
	[DllImport("libc")] static extern int close(int fd);

	/// <summary>What the process wrote to standard error while act ran.</summary>
	public static string StdErr(Action act)
	{
		string file = Path.GetTempFileName();
		int saved = dup(2);
		using (var f = File.OpenWrite(file))
		{
			dup2(f.SafeFileHandle.DangerousGetHandle().ToInt32(), 2);
			try { act(); }
			finally { dup2(saved, 2); close(saved); }
		}
		string text = File.ReadAllText(file);
		File.Delete(file);
		return text;
	}
}
