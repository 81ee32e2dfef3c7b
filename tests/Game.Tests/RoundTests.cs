/*
 * Plays rounds on the text board. Ready builds a logged-in account, Board parses the grid rows of
 * a look, HasLine and Swap search for a drag that does or does not make a line of three, and
 * Settled polls until the grid stops changing. The tests cover item slots and their gold cost,
 * scoring, undone swaps, the clock and bomb items, pause, extra seconds paid with a jewel, and the
 * score screen with its level-up. Most assertions compare numbers read with Number, so they hold
 * on any random board.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>A round, from the item popup to the score screen, through the Player and the server stand-in.</summary>
public class RoundTests
{
	// A user with a face, logged in on MAIN with the leaderboard open.
	internal static Run.Session Ready(Run.Server server, int gold = 5000, int jewel = 3, int level = 1, int exp = 0, string platform = "ANDROID")
	{
		// The id is always round1 with five tickets, so each test needs its own server.
		OnlineTests.Prepare(server, "round1", gold, jewel, 5, level, exp);
		Run.Session player = new Run.Session(server, null, platform);
		player.Do(string.Format(OnlineTests.Login, "round1", "secret1") + "look");
		return player;
	}

	/// <summary>
	/// Reads the digits and commas after the label and colon, dropping the commas: "_uiGold: 5,000"
	/// gives 5000. A missing label, or one with no digits, gives 0; only the first match in the
	/// dump is used.
	/// </summary>
	internal static int Number(string look, string label)
	{
		Match m = Regex.Match(look, label + ": ([0-9,]*)");
		return m.Groups[1].Value == string.Empty ? 0 : int.Parse(m.Groups[1].Value.Replace(",", ""));
	}

	static Dictionary<(int, int), char> Board(string look)
	{
		Dictionary<(int, int), char> cells = new Dictionary<(int, int), char>();
		// A board row is a line of two spaces, a single-digit row index, a space and the cells.
		// Each character is stored at (column, row), so only rows 0 to 9 are read.
		foreach (Match row in Regex.Matches(look, @"^  (\d) (\S+)$", RegexOptions.Multiline))
			for (int x = 0; x < row.Groups[2].Value.Length; x++) cells[(x, int.Parse(row.Groups[1].Value))] = row.Groups[2].Value[x];
		return cells;
	}

	static bool HasLine(Dictionary<(int, int), char> cells)
	{
		// True when some letter cell has the same letter one and two steps to the right or down.
		// Keys missing from the dictionary give '\0', which never equals a letter; symbol cells
		// such as '*' and '+' are skipped.
		return cells.Any(p => char.IsLetter(p.Value) && new[] { (1, 0), (0, 1) }.Any(d =>
			cells.GetValueOrDefault((p.Key.Item1 + d.Item1, p.Key.Item2 + d.Item2)) == p.Value
			&& cells.GetValueOrDefault((p.Key.Item1 + 2 * d.Item1, p.Key.Item2 + 2 * d.Item2)) == p.Value));
	}

	// The screen once the board has stopped changing: falls and new lines can chain for a while.
	static string Settled(Run.Session player, string script)
	{
		string look = player.Do(script + ";wait 1;look");
		// Polls once a second until two consecutive looks hold the same cells. SequenceEqual
		// compares the entries in enumeration order. There is no limit, so a board that never
		// settles keeps the test polling.
		for (string last = null; last == null || !Board(last).SequenceEqual(Board(look)); look = player.Do("wait 1;look")) last = look;
		return look;
	}

	// The drag of a swap between plain coins that makes a line, or that makes none.
	internal static string Swap(string look, bool makesLine)
	{
		// Tries each cell with its right and lower neighbour when both are letters. It returns the
		// first drag whose swapped board matches makesLine, or null when none does.
		Dictionary<(int, int), char> cells = Board(look);
		foreach ((int, int) a in cells.Keys)
			foreach ((int, int) b in new[] { (a.Item1 + 1, a.Item2), (a.Item1, a.Item2 + 1) })
			{
				if (!cells.ContainsKey(b) || !char.IsLetter(cells[a]) || !char.IsLetter(cells[b])) continue;
				// The swap is tried on a copy with the two cells exchanged, so cells stays
				// unchanged for the next pair.
				Dictionary<(int, int), char> swapped = new Dictionary<(int, int), char>(cells) { [a] = cells[b], [b] = cells[a] };
				if (HasLine(swapped) == makesLine) return "drag " + a.Item1 + " " + a.Item2 + " " + b.Item1 + " " + b.Item2;
			}
		return null;
	}

	[Fact]
	public void ItemsCostGoldTakeTheFirstFreeSlotAndGiveItBack()
	{
		using (Run.Server server = new Run.Server())
		using (Run.Session player = Ready(server, 2500))
		{
			string look = player.Do("click BtnGoClick;click SelectItemClock;click SelectItemBoom;look");
			Assert.Contains("sprite equipItemSlot1 (item_clock)", look);
			Assert.DoesNotContain("equipItemSlot2", look);
			Assert.Equal(500, Number(look, "_uiGold"));
			// Clicking a selected item again deselects it and refunds it, here back to the full
			// 2500 with no slot shown.
			look = player.Do("click SelectItemClock;look");
			Assert.DoesNotContain("equipItemSlot", look);
			Assert.Equal(2500, Number(look, "_uiGold"));
			// After the refund, new picks fill from slot 1 again.
			look = player.Do("click SelectItemBoom;click SelectItemManifier;look");
			Assert.Contains("sprite equipItemSlot1 (item_bomb)", look);
			Assert.Contains("sprite equipItemSlot2 (item_magnifier)", look);
			Assert.Equal(500, Number(look, "_uiGold"));
		}
	}

	[Fact]
	public void RoundPopsLinesUndoesOtherSwapsCountsDownAndSetsOffTheItems()
	{
		using (Run.Server server = new Run.Server())
		using (Run.Session player = Ready(server))
		{
			// Bomb and clock are bought before the start; the board then holds exactly one '*'
			// cell.
			Assert.Contains("sprite spriteStart", player.Do("click BtnGoClick;click SelectItemBoom;click SelectItemClock;click BtnStartClick;look"));
			string look = player.Do("wait 1.5;look");
			Assert.Equal(59, Number(look, "TimerLabel"));
			Assert.Single(Board(look).Values, c => c == '*');

			// A matching swap scores at least 30, partly fills the bomb bar, and lets the timer
			// run below 59.
			string after = Settled(player, Swap(look, true));
			Assert.True(Number(after, "lb_score") >= 30);
			Assert.Matches(@"bar_boom \(bar_boom, fill 0\.[1-9]", after);
			Assert.True(Number(after, "TimerLabel") < 59);

			// A swap that makes no line is reverted, so a second later the board equals the one
			// before it.
			string undone = player.Do(Swap(after, false) + ";wait 1;look");
			Assert.Equal(Board(after), Board(undone));

			// The clock first: the bomb would clear it when it lies beside it.
			(int, int) clock = Board(undone).Single(p => p.Value == '+').Key;
			// Dragging a cell onto itself sets off its item. The clock adds time: two seconds
			// later the timer is 2 to 3 higher than before, not lower.
			string later = player.Do("drag " + clock.Item1 + " " + clock.Item2 + " " + clock.Item1 + " " + clock.Item2 + ";wait 2;look");
			Assert.InRange(Number(later, "TimerLabel"), Number(undone, "TimerLabel") + 2, Number(undone, "TimerLabel") + 3);

			// Waits for the falls after the clock to end, so the bomb's position is read from a
			// still board.
			string calm = Settled(player, "wait 1");
			(int, int) bomb = Board(calm).Single(p => p.Value == '*').Key;
			int before = Number(calm, "lb_score");
			string boom = Settled(player, "drag " + bomb.Item1 + " " + bomb.Item2 + " " + bomb.Item1 + " " + bomb.Item2);
			Assert.DoesNotContain('*', Board(boom).Values);
			// The bomb clears its own cell and adds at least 40 points.
			Assert.True(Number(boom, "lb_score") >= before + 40);
		}
	}

	[Fact]
	public void PauseHoldsTheClockAndTheBoard()
	{
		using (Run.Server server = new Run.Server())
		using (Run.Session player = Ready(server))
		{
			// Paused three seconds in. The matching swap and the five seconds after it change
			// neither the timer nor the board.
			string paused = player.Do("click BtnGoClick;click BtnStartClick;wait 3;click GamePause;look");
			Assert.Contains("sprite spritePause", paused);
			string held = player.Do(Swap(paused, true) + ";wait 5;look");
			Assert.Equal(Number(paused, "TimerLabel"), Number(held, "TimerLabel"));
			Assert.Equal(Board(paused), Board(held));
			string resumed = player.Do("click GamePause;wait 3;look");
			Assert.True(Number(resumed, "TimerLabel") < Number(held, "TimerLabel"));
		}
	}

	[Theory]
	[InlineData(3, "Yes")]
	[InlineData(0, "Yes")]
	[InlineData(3, "No")]
	public void TenMoreSecondsCostAJewel(int jewels, string answer)
	{
		using (Run.Server server = new Run.Server())
		using (Run.Session player = Ready(server, 5000, jewels))
		{
			// 62 seconds runs past the round's timer and brings up the offer; the timer stays
			// frozen while the question is open.
			string asked = player.Do("click BtnGoClick;click BtnStartClick;wait 62;look");
			Assert.Contains("Label: 10 more seconds?", asked);
			Assert.Equal(Number(asked, "TimerLabel"), Number(player.Do("wait 5;look"), "TimerLabel"));
			string after = player.Do("click " + answer + ";wait 3;look");
			if (jewels > 0 && answer == "Yes")
			{
				// With ten seconds added, the timer reads between 5 and 8 three seconds later.
				Assert.InRange(Number(after, "TimerLabel"), 5, 8);
				// After the score screen the jewel count is 3 - 1 = 2.
				Assert.Equal(2, Number(player.Do("wait 20;click _uiScoreConfirmBtn;wait 1;look"), "_uiJewel"));
				return;
			}
			// Yes with no jewels shows the shortage message, which Ok dismisses; from there on it
			// continues like No.
			if (answer == "Yes")
			{
				Assert.Contains("Label: You don't have 1 jewel", after);
				after = player.Do("click Ok;wait 1;look");
			}
			// Both branches leave the board showing, and the score panel follows within 8 seconds.
			Assert.Contains("== board", after);
			Assert.Contains("== panel SCORE", player.Do("wait 8;look"));
		}
	}

	[Fact]
	public void ScoreScreenAddsGoldSavesScoresAndLevelsUpWithAJewelAtLevelFive()
	{
		using (Run.Server server = new Run.Server())
		using (Run.Session player = Ready(server, 5000, 3, 4, 1400))
		{
			string board = player.Do("click BtnGoClick;click BtnStartClick;wait 2;look");
			int score = Number(player.Do(Swap(board, true) + ";wait 62;look"), "lb_score");
			Assert.True(score >= 30);
			string result = player.Do("click No;wait 8;look");
			Assert.Contains("== panel SCORE", result);
			int gold = Number(result, "_uiScoreGold");
			Assert.True(gold >= 3);
			// The total is score plus gold plus 4 percent of the score by integer division.
			// Example: score 250 and gold 5 give 250 + 5 + 10 = 265.
			Assert.Equal(score + gold + score * 4 / 100, Number(result, "_uiScoreTotal"));

			string levelUp = player.Do("click _uiScoreConfirmBtn;look");
			Assert.Contains("Level: 5", levelUp);
			Assert.Contains("sprite Jewel", levelUp);
			string main = player.Do("click GoMAIN;wait 1;look");
			Assert.Equal(5000 + gold, Number(main, "_uiGold"));
			// Gold grows by the round's gold, and the level 5 bonus adds one jewel, taking 3 to 4.
			Assert.Equal(4, Number(main, "_uiJewel"));
			Assert.Contains("_uiScore: " + Number(result, "_uiScoreTotal"), OnlineTests.Section(main, "popup LEADERBOARD"));
		}
	}
}
