using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The board's rules and the round's scoring, run in this process on the engine stand-in.</summary>
[Collection("engine")]
public class BoardRuleTests
{
	static GameObject Prefab(string name)
	{
		GameObject go = EngineHost.MarkPrefab(new GameObject(name));
		go.AddComponent<ParticleSystem>();
		return go;
	}

	static MatchMaker NewBoard()
	{
		EngineHost.BeginScene();
		// Camera.main searches for any live Camera, so a camera left by an earlier board is reused
		// rather than doubled.
		if (Camera.main == null) new GameObject("camera").AddComponent<Camera>();
		EffectSpawner fx = new GameObject("fx").AddComponent<EffectSpawner>();
		fx.effects = new[] { new EffectData { type = EffectList.POP, go = Prefab("pop"), length = 2 },
			new EffectData { type = EffectList.BOOM, go = Prefab("boom"), length = 1 } };
		MatchMaker match = new GameObject("board").AddComponent<MatchMaker>();
		match.gameObject.AddComponent<AudioSource>();
		match.coinPrefabs = System.Enum.GetValues(typeof(CoinType)).Cast<CoinType>().Select(t =>
		{
			GameObject coin = Prefab(t.ToString());
			coin.AddComponent<SpriteRenderer>();
			coin.AddComponent<Coin>().Type = t;
			return coin;
		}).ToArray();
		EngineHost.EndScene();
		match.SetGame(300);
		EngineHost.Frame();
		match.GameStart();
		MatchMaker.IsPlay = true;
		Frames(2);
		return match;
	}

	static void Frames(int n) { for (int i = 0; i < n; i++) EngineHost.Frame(); }

	static Dictionary<Vector2, Coin> Cells(MatchMaker match)
	{
		// Keys are local positions, so coins are looked up by cell; ToDictionary throws if two
		// coins share a position.
		return match.GetComponentsInChildren<Coin>().ToDictionary(c => (Vector2)c.transform.localPosition);
	}

	static bool HasLine(MatchMaker match)
	{
		Dictionary<Vector2, Coin> cells = Cells(match);
		// Each coin below BOMB looks right and up for two more of its kind, which finds every run
		// of three in a row or column from its first cell.
		return cells.Any(p => p.Value.Type < CoinType.BOMB && new[] { new Vector2(1, 0), new Vector2(0, 1) }.Any(d =>
			cells.TryGetValue(p.Key + d, out Coin b) && b.Type == p.Value.Type && cells.TryGetValue(p.Key + d * 2, out Coin c) && c.Type == p.Value.Type));
	}

	// A board with no line: kind (x + 2y) mod 5, then the given cells changed.
	static Dictionary<Vector2, Coin> Pattern(MatchMaker match, params int[] xyKind)
	{
		Dictionary<Vector2, Coin> cells = Cells(match);
		// For example, row 0 reads 0,1,2,3,4,0,1 and column 0 reads 0,2,4,1,3,0,2, so no kind
		// repeats next to itself.
		foreach (KeyValuePair<Vector2, Coin> p in cells) p.Value.Type = (CoinType)(((int)p.Key.x + 2 * (int)p.Key.y) % 5);
		// The arguments are triples of x, y and kind; a cell off the board throws
		// KeyNotFoundException.
		for (int i = 0; i < xyKind.Length; i += 3) cells[new Vector2(xyKind[i], xyKind[i + 1])].Type = (CoinType)xyKind[i + 2];
		Assert.False(HasLine(match));
		return cells;
	}

	// Runs frames until the coins have been at rest for 20 frames: pops, falls and new lines chain.
	static void Settle(MatchMaker match)
	{
		// The calm counter goes back to 0 on any frame with a moving coin; the loop gives up after
		// 1800 frames.
		for (int i = 0, calm = 0; i < 1800 && calm < 20; i++)
		{
			EngineHost.Frame();
			calm = match.GetComponentsInChildren<Coin>().All(c => !c.isMovingGem) ? calm + 1 : 0;
		}
	}

	static void Touch(MatchMaker match, int x1, int y1, int x2, int y2)
	{
		Input.SetMouse(new Vector3(x1, y1, 0), true);
		EngineHost.Frame();
		Input.SetMouse(new Vector3(x2, y2, 0), true);
		EngineHost.Frame();
		Input.SetMouse(new Vector3(x2, y2, 0), false);
		Settle(match);
	}

	static void AssertFullAndAtRest(MatchMaker match)
	{
		Dictionary<Vector2, Coin> cells = Cells(match);
		Assert.Equal(49, cells.Count);
		// 49 distinct positions, each with a whole x and a y from 0 to 6, fill a 7 by 7 board.
		Assert.All(cells, p => Assert.True(p.Key.x == Mathf.RoundToInt(p.Key.x) && p.Key.y >= 0 && p.Key.y < 7 && !p.Value.isMovingGem));
	}

	[Fact]
	public void BoardStartsWithoutLinesPopsLinesAcrossAndDownAndUndoesOtherSwaps()
	{
		MatchMaker match = NewBoard();
		Assert.False(HasLine(match));
		AssertFullAndAtRest(match);

		// Across: swapping (2,0) and (2,1) makes row 0 start with three PURPLE; (5,5) and (6,5) make nothing.
		Dictionary<Vector2, Coin> cells = Pattern(match, 0, 0, 4, 1, 0, 4, 2, 1, 4);
		// The pattern gives (5,5) kind 0 and (6,5) kind 1; swapped, row 5 reads 3,4,1,0 at x 3 to
		// 6 and neither column makes a run, so both coins must return and score stays 0.
		Coin a = cells[new Vector2(5, 5)], b = cells[new Vector2(6, 5)];
		Touch(match, 5, 5, 6, 5);
		Assert.Equal(0, MatchMaker.score);
		Assert.Same(a, Cells(match)[new Vector2(5, 5)]);
		Assert.Same(b, Cells(match)[new Vector2(6, 5)]);

		Coin[] across = { cells[new Vector2(0, 0)], cells[new Vector2(1, 0)], cells[new Vector2(2, 1)] };
		Touch(match, 2, 1, 2, 0);
		Assert.All(across, c => Assert.True(c == null));
		// The bounds are lower ones because coins falling into place can chain further lines.
		Assert.True(MatchMaker.score >= 30 && MatchMaker.gold >= 3 && MatchMaker.pang >= 3);
		AssertFullAndAtRest(match);

		// Down: swapping (5,2) and (4,2) makes column 4 start with three RED.
		int before = MatchMaker.score;
		// (4,2) keeps kind 3 from the pattern, so moving the kind 0 at (5,2) left completes column
		// 4's first three cells.
		cells = Pattern(match, 4, 0, 0, 4, 1, 0, 5, 2, 0);
		Coin[] down = { cells[new Vector2(4, 0)], cells[new Vector2(4, 1)], cells[new Vector2(5, 2)] };
		Touch(match, 5, 2, 4, 2);
		Assert.All(down, c => Assert.True(c == null));
		Assert.True(MatchMaker.score >= before + 30);
		AssertFullAndAtRest(match);
		// The board is destroyed and a frame run so its coins are gone before the next test's
		// scene.
		Object.Destroy(match.gameObject);
		EngineHost.Frame();
	}

	[Fact]
	public void BombClearsTheCellsAroundIt()
	{
		MatchMaker match = NewBoard();
		match.AddItemBoom();
		Frames(30);
		// Single fails unless AddItemBoom left exactly one BOMB on the board after 30 frames.
		Coin bomb = match.GetComponentsInChildren<Coin>().Single(c => c.Type == CoinType.BOMB);
		Vector2 at = bomb.transform.localPosition;
		// Up to nine cells within one step of the bomb in x and y; at a corner only four, and the
		// score bound follows the count.
		List<Coin> area = Cells(match).Where(p => Mathf.Abs(p.Key.x - at.x) <= 1 && Mathf.Abs(p.Key.y - at.y) <= 1).Select(p => p.Value).ToList();
		// Pressing and releasing on the same cell is a tap on the bomb.
		Touch(match, (int)at.x, (int)at.y, (int)at.x, (int)at.y);
		Assert.All(area, c => Assert.True(c == null));
		Assert.True(MatchMaker.score >= 10 * area.Count);
		AssertFullAndAtRest(match);
		Object.Destroy(match.gameObject);
		EngineHost.Frame();
	}

	[Fact]
	public void EndGameAddsTheLevelBonusAndGoldAndKeepsRecords()
	{
		ScoreRefree.Summon(13000, 20000);
		// The asserts trace 12345 + 864 + 50 = 13259, above the best of 13000, which moves to
		// LatedBestScore, and below the week's 20000.
		ScoreRefree.EndGame(12345, 7, 50, out bool best, out bool week);
		Assert.Equal(864, ScoreRefree.LevelScore);
		Assert.Equal(13259, ScoreRefree.Score);
		Assert.True(best);
		Assert.False(week);
		Assert.Equal(13000, ScoreRefree.LatedBestScore);
		Assert.Equal(13259, ScoreRefree.BestScore);
		// The second round must not beat the 13259 the first one stored.
		ScoreRefree.EndGame(13209, 0, 50, out best, out week);
		Assert.False(best);
	}

	[Fact]
	public void ExperienceLevelsUpPastEachStepThatGrowsByFifteenPercent()
	{
		LevelAppraiser.Summon(1, 0);
		LevelAppraiser.GetEXP(110, out int count, out bool up);
		Assert.False(up);
		Assert.Equal(1, LevelAppraiser.Level());
		// 250 + 110 = 360 passes the first step of 300, leaving 60 into level 2, whose step is 300
		// × 1.15 = 345.
		LevelAppraiser.Summon(1, 250);
		LevelAppraiser.GetEXP(110, out count, out up);
		Assert.True(up);
		Assert.Equal(2, LevelAppraiser.Level());
		Assert.Equal(345, LevelAppraiser.NeedExp());
		Assert.Equal(60, LevelAppraiser.StepExp());

		// Two steps at once: 300 then 345 to level 3, whose step needs 396.
		LevelAppraiser.Summon(1, 0);
		LevelAppraiser.GetEXP(1000, out count, out up);
		Assert.Equal(2, count);
		Assert.Equal(3, LevelAppraiser.Level());
		Assert.Equal(396, LevelAppraiser.NeedExp());
		// A saved level above what the experience reaches drops to it: 500 is past 300, short of 645.
		LevelAppraiser.Summon(3, 500);
		Assert.Equal(2, LevelAppraiser.Level());
		// StepExp counts past the last step reached: 500 − 300 = 200.
		Assert.Equal(200, LevelAppraiser.StepExp());
	}

	[Fact]
	public void CoinsTurnAngryOnlyInTheTimersLastTenSeconds()
	{
		MatchMaker match = NewBoard();
		match.StartCoroutine(WatchMender.TimerStart(300));
		Frames(30);
		Assert.DoesNotContain(match.GetComponentsInChildren<Coin>(), c => c.isAngry);
		// The timer started with 300 is run for up to 3000 frames, or until the warning comes on.
		for (int i = 0; i < 3000 && !WatchMender.nearTimeOn; i++) EngineHost.Frame();
		// The width must be above 0 and at most a fifth of 300, that is 60.
		Assert.InRange(WatchMender.width, 1, 300 * 0.2f);
		EngineHost.Frame();
		Assert.Contains(match.GetComponentsInChildren<Coin>(), c => c.isAngry);
		// The warning is static; the other boards here start without it, as a new round does.
		WatchMender.nearTimeOn = false;
		Object.Destroy(match.gameObject);
		EngineHost.Frame();
	}

	[Fact]
	public void BoomBarMovesItsMoneyLabelOneStepPerBandChange()
	{
		BoomBar bar = new GameObject("bar").AddComponent<BoomBar>();
		bar.ForeSprite = bar.gameObject.AddComponent<UISprite>();
		bar.moneyLabel = bar.gameObject.AddComponent<UILabel>();
		bar.ResetBar();
		string first = bar.moneyLabel.text;
		// 0.1 leaves the label as ResetBar set it; 0.4 moves it to 10, 0.45 keeps 10, and 0.05
		// moves it to 100, while the fill takes the last value given.
		bar.Progresive(0.1f);
		Assert.Equal(first, bar.moneyLabel.text);
		bar.Progresive(0.4f);
		Assert.Equal(string.Format("{0:C} / 1 BTC", 10), bar.moneyLabel.text);
		bar.Progresive(0.45f);
		Assert.Equal(string.Format("{0:C} / 1 BTC", 10), bar.moneyLabel.text);
		bar.Progresive(0.05f);
		Assert.Equal(string.Format("{0:C} / 1 BTC", 100), bar.moneyLabel.text);
		Assert.Equal(0.05f, bar.ForeSprite.fillAmount);
		Object.Destroy(bar.gameObject);
	}
}
