/*
 * Checks the rules the menu tests rely on by calling frmMain's private helpers through Game: how
 * getdir names the direction between two squares, how Z and slash turn relative to the last step,
 * that DataHash changes with the score table, how TSEntry shifts entries, and when the tick is
 * slowed.
 */
using System;
using System.Collections;
using System.Linq;
using n3310_snake;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests
{
	[Fact]
	public void Directions_wrap_at_the_edges_and_Z_and_slash_turn_from_every_direction()
	{
		Game.Run(g =>
		{
			// From square to square on the 20x9 field: 1 up, 2 right, 3 down, 4 left.
			var steps = new[] { new[] { 21, 1, 1 }, new[] { 21, 22, 2 }, new[] { 21, 41, 3 }, new[] { 21, 20, 4 },
				new[] { 0, 160, 1 }, new[] { 19, 0, 2 }, new[] { 160, 0, 3 }, new[] { 0, 19, 4 } };
			// The last four pairs cross an edge: 0 up wraps to 160 in row 8, while 19 right to 0
			// and 0 left to 19 wrap within row 0.
			foreach (int[] s in steps)
				Assert.Equal(s[2], (int)g.Call("getdir", s[0], s[1]));

			g.Click("miNew_Click");
			// Last step into square 50 from each side: Z turns left of it, / right of it.
			foreach (int[] s in new[] { new[] { 70, 49, 51 }, new[] { 49, 30, 70 }, new[] { 30, 51, 49 }, new[] { 51, 70, 30 } })
			{
				// The second square of this two-square snake fixes the last step; for example, 70
				// into 50 is up, so Z gives 49 and the slash gives 51.
				g["snake"] = new ArrayList { 50, s[0] };
				g.Key(System.Windows.Forms.Keys.Z);
				Assert.Equal(s[1], g.Call("NextSquare", 50, g["snakeDir"]));
				g.Key(System.Windows.Forms.Keys.OemQuestion);
				Assert.Equal(s[2], g.Call("NextSquare", 50, g["snakeDir"]));
			}
		});
	}

	[Fact]
	public void The_checksum_no_longer_matches_a_changed_name_score_or_order()
	{
		Game.Run(g =>
		{
			Func<string[], int[], int> hash = (n, s) => (int)g.Call("DataHash", "20:9\r\n", n, s);
			int table = hash(new[] { "A", "B", "C" }, new[] { 3, 2, 1 });
			Assert.Equal(table, hash(new[] { "A", "B", "C" }, new[] { 3, 2, 1 }));
			Assert.NotEqual(table, hash(new[] { "A", "X", "C" }, new[] { 3, 2, 1 }));
			Assert.NotEqual(table, hash(new[] { "A", "B", "C" }, new[] { 3, 2, 9 }));
			// Swapping two whole entries keeps the same names and scores, so only their order
			// differs.
			Assert.NotEqual(table, hash(new[] { "B", "A", "C" }, new[] { 2, 3, 1 }));
		});
	}

	[Fact]
	public void A_new_entry_shifts_the_lower_entries_down_and_drops_the_last()
	{
		string maze = Game.Maze("t_shift.txt", "T.H...", "......");
		Game.Run(g =>
		{
			g.Click("MazeMenuItemClick", "miMaze", maze);
			g["score"] = 999;
			g["last_used_name"] = "N";
			var expected = new[] { "N 999,A 300,B 200", "A 300,N 999,B 200", "A 300,B 200,N 999" };
			for (int pos = 0; pos < 3; pos++)
			{
				g["names"] = new[] { "A", "B", "C" };
				g["scores"] = new[] { 300, 200, 100 };
				// look closes the name box without touching it, so N, the last used name, is kept.
				Game.Answer(() => g.Call("TSEntry", pos), look: f => f.Close());
				var names = (string[])g["names"];
				var scores = (int[])g["scores"];
				Assert.Equal(expected[pos], string.Join(",", names.Select((n, i) => n + " " + scores[i])));
			}
		});
	}

	[Fact]
	public void The_tick_is_slowed_when_the_square_ahead_is_deadly_but_not_when_it_is_the_tails()
	{
		Game.Run(g =>
		{
			g.Click("miNew_Click");
			g.Food(160);
			g.Put(89, 2);
			g.Tick();
			// A wall at 89 lies ahead after the step to 88, so the tick interval is 100 ms rather
			// than the 67 seen below.
			Assert.Equal(100, g.Timer.Interval);

			// The snake curls so that after the step to square 1 its tail, square 2, is ahead.
			foreach (int s in g.Snake) g.Put(s, 0);
			g.Put(89, 0);
			var curl = new[] { 0, 20, 21, 22, 2, 3 };
			g["snake"] = new ArrayList(curl);
			foreach (int s in curl) g.Put(s, 1);
			g.Tick();
			// snakeDir is still right from the new game, so the head goes from 0 to 1 and 3 drops
			// off the tail; square 2 ahead is now the tail, which moves away, so the tick stays at
			// 67.
			Assert.Equal(new[] { 1, 0, 20, 21, 22, 2 }, g.Snake);
			Assert.Equal(67, g.Timer.Interval);
		});
	}
}
