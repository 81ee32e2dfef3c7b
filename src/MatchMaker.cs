using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The board of one round: a grid of coins at integer cells. Dragging a coin onto a neighbour swaps
/// them; a line of three or more of one kind pops, the coins above fall, new ones fill from the top
/// and new lines pop in turn. A swap that makes no line goes back. Items (bomb, clock) go off when
/// touched.
/// Rules the callers leave open, taken plainly: a popped coin gives 10 points, 1 gold and one step
/// of the boom gauge, which is full after a tenth of the bar's width in steps; coins turn angry
/// when WatchMender's last ten seconds begin; a clock gives 5 seconds back; a bomb clears the 3x3
/// cells around it; a board with no possible move is laid out anew.
/// </summary>
public class MatchMaker : MonoBehaviour
{
	public static int score;
	public static int gold;
	public static int pang;
	public static int boomCount = 1;
	public static bool IsPlay;

	private const int POINT = 10;
	private const int GOLD = 1;
	private const float CLOCK_SECONDS = 5f;

	public int width = 7;
	public int height = 7;
	// One prefab a CoinType, in the enum's order.
	public GameObject[] coinPrefabs;

	public bool isPlaySound;
	public float hintDealay = 5f;
	public bool SelectedClock;

	public AudioClip _pangSound;
	public AudioClip _boomSound;
	public AudioClip _nearTimeSound;
	public AudioClip _lastPangSound;
	public AudioClip _timerOverSound;

	private Coin[,] cells;
	private bool busy;
	private bool ended;
	private bool clockPlaced;
	private bool dragging;
	private int dragX, dragY;
	private float lastMoveTime;
	private System.Random random = new System.Random();

	public void SetGame(int _boomBarWidth)
	{
		score = 0;
		gold = 0;
		pang = 0;
		boomCount = Mathf.Max(1, _boomBarWidth / 10);
		LayOut();
	}

	public void GameStart()
	{
		for (int x = 0; x < width; x++)
			for (int y = 0; y < height; y++)
				cells[x, y].SetTargetFixedPosion(x, y);
		lastMoveTime = Time.time;
	}

	public void AddItemBoom()
	{
		PlaceItem(CoinType.BOMB);
	}

	public void AddItemRandom()
	{
		PlaceItem(random.Next(2) == 0 ? CoinType.BOMB : CoinType.CLOCK);
	}

	public IEnumerator LastCoroutine()
	{
		ended = true;
		while (busy)
		{
			yield return null;
		}

		// The items left on the board go off; the clocks give no time any more.
		for (int x = 0; x < width; x++)
			for (int y = 0; y < height; y++)
				if (cells[x, y] != null && IsItem(cells[x, y].Type))
					yield return StartCoroutine(UseItem(x, y));

		foreach (Coin coin in cells)
			coin.SetIsTimeUpCoin();
		yield return new WaitForSeconds(0.5f);
	}

	public void GameEnd()
	{
		StopAllCoroutines();
		IsPlay = false;
	}

	void Update()
	{
		if (cells == null || ended)
			return;

		if (WatchMender.nearTimeOn)
			foreach (Coin coin in cells)
				if (coin != null && !coin.isMovingGem && !coin.isAngry)
					coin.SetIsAngryCoin();

		if (!IsPlay || busy || Time.timeScale == 0)
			return;

		if (SelectedClock && !clockPlaced)
		{
			clockPlaced = true;
			PlaceItem(CoinType.CLOCK);
		}

		if (Time.time - lastMoveTime >= hintDealay)
		{
			lastMoveTime = Time.time;
			foreach (Coin coin in FindMove())
				coin.OnHint();
		}

		Vector3 local = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
		int x = Mathf.RoundToInt(local.x), y = Mathf.RoundToInt(local.y);
		bool inside = x >= 0 && x < width && y >= 0 && y < height;

		if (Input.GetMouseButtonDown(0) && inside)
		{
			if (IsItem(cells[x, y].Type))
			{
				StartCoroutine(Play(UseItem(x, y)));
			}
			else
			{
				dragging = true;
				dragX = x;
				dragY = y;
			}
		}
		else if (Input.GetMouseButton(0) && dragging && inside && Mathf.Abs(x - dragX) + Mathf.Abs(y - dragY) == 1)
		{
			dragging = false;
			if (!IsItem(cells[x, y].Type))
				StartCoroutine(Play(Swap(dragX, dragY, x, y)));
		}

		if (Input.GetMouseButtonUp(0))
			dragging = false;
	}

	// Runs one move with the board held, then restarts the hint delay.
	private IEnumerator Play(IEnumerator move)
	{
		busy = true;
		yield return StartCoroutine(move);
		if (FindMove().Count == 0)
		{
			LayOut();
			for (int x = 0; x < width; x++)
				for (int y = 0; y < height; y++)
					cells[x, y].SetTargetPosition(x, y);
			yield return StartCoroutine(WaitMoves());
		}
		lastMoveTime = Time.time;
		busy = false;
	}

	private IEnumerator Swap(int ax, int ay, int bx, int by)
	{
		Exchange(ax, ay, bx, by);
		yield return StartCoroutine(WaitMoves());

		List<Coin> line = FindLines();
		if (line.Count == 0)
		{
			Exchange(ax, ay, bx, by);
			yield return StartCoroutine(WaitMoves());
		}
		else
		{
			yield return StartCoroutine(PopAndFill(line));
		}
	}

	private IEnumerator UseItem(int x, int y)
	{
		List<Coin> popped = new List<Coin>();
		if (cells[x, y].Type == CoinType.BOMB)
		{
			for (int i = Mathf.Max(0, x - 1); i <= Mathf.Min(width - 1, x + 1); i++)
				for (int j = Mathf.Max(0, y - 1); j <= Mathf.Min(height - 1, y + 1); j++)
					popped.Add(cells[i, j]);
			EffectSpawner.GetInstance.EffectSpawn(EffectList.BOOM, cells[x, y].transform.position);
			PlaySound(_boomSound);
		}
		else
		{
			if (!ended)
				GameManger.GetInstance._StartTime += CLOCK_SECONDS;
			popped.Add(cells[x, y]);
		}
		yield return StartCoroutine(PopAndFill(popped));
	}

	private IEnumerator PopAndFill(List<Coin> coins)
	{
		while (coins.Count > 0)
		{
			score += POINT * coins.Count;
			gold += GOLD * coins.Count;
			pang += coins.Count;
			ScoreRefree.AddScore(POINT * coins.Count);
			PlaySound(_pangSound);

			foreach (Coin coin in coins)
			{
				Vector3 at = coin.transform.position;
				coin.StartCoroutine(coin.GetAnimationWithEffect(EffectSpawner.GetInstance.effectDic[EffectList.POP].GetObject(), transform, at.x, at.y));
				cells[Mathf.RoundToInt(coin.transform.localPosition.x), Mathf.RoundToInt(coin.transform.localPosition.y)] = null;
			}
			yield return new WaitForSeconds(Coin.AnimationTime);
			yield return null;
			foreach (Coin coin in coins)
				Destroy(coin.gameObject);

			Fall();
			yield return StartCoroutine(WaitMoves());
			coins = FindLines();
		}
	}

	// The coins above each gap fall into it and new coins fill the column from the top.
	private void Fall()
	{
		for (int x = 0; x < width; x++)
		{
			int filled = 0;
			for (int y = 0; y < height; y++)
			{
				if (cells[x, y] == null)
					continue;
				if (y != filled)
				{
					cells[x, filled] = cells[x, y];
					cells[x, y] = null;
					cells[x, filled].SetTargetPosition(x, filled);
				}
				filled++;
			}
			for (int y = filled; y < height; y++)
				Spawn(x, y, (CoinType)random.Next(Kinds), height + y - filled).SetTargetPosition(x, y);
		}
	}

	private IEnumerator WaitMoves()
	{
		bool moving = true;
		while (moving)
		{
			yield return null;
			moving = false;
			foreach (Coin coin in cells)
				moving |= coin != null && coin.isMovingGem;
		}
	}

	private void Exchange(int ax, int ay, int bx, int by)
	{
		SwapCells(ax, ay, bx, by);
		cells[ax, ay].SetTargetPosition(ax, ay);
		cells[bx, by].SetTargetPosition(bx, by);
	}

	private void SwapCells(int ax, int ay, int bx, int by)
	{
		Coin a = cells[ax, ay];
		cells[ax, ay] = cells[bx, by];
		cells[bx, by] = a;
	}

	// Every coin in a line of three or more of one kind, across or down.
	private List<Coin> FindLines()
	{
		HashSet<Coin> found = new HashSet<Coin>();
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				if (cells[x, y] == null || IsItem(cells[x, y].Type))
					continue;
				CoinType type = cells[x, y].Type;
				int across = 1, down = 1;
				while (x + across < width && cells[x + across, y] != null && cells[x + across, y].Type == type)
					across++;
				while (y + down < height && cells[x, y + down] != null && cells[x, y + down].Type == type)
					down++;
				for (int i = 0; across >= 3 && i < across; i++)
					found.Add(cells[x + i, y]);
				for (int i = 0; down >= 3 && i < down; i++)
					found.Add(cells[x, y + i]);
			}
		}
		return new List<Coin>(found);
	}

	// The coins of one swap that would make a line, or none.
	private List<Coin> FindMove()
	{
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				foreach (int[] to in new int[][] { new int[] { x + 1, y }, new int[] { x, y + 1 } })
				{
					if (to[0] >= width || to[1] >= height || IsItem(cells[x, y].Type) || IsItem(cells[to[0], to[1]].Type))
						continue;
					Coin a = cells[x, y];
					SwapCells(x, y, to[0], to[1]);
					List<Coin> line = FindLines();
					SwapCells(x, y, to[0], to[1]);
					if (line.Count > 0)
					{
						if (!line.Contains(a))
							line.Add(a);
						return line;
					}
				}
			}
		}
		return new List<Coin>();
	}

	// A new board with no ready-made line and at least one possible move.
	private void LayOut()
	{
		if (cells != null)
			foreach (Coin coin in cells)
				Destroy(coin.gameObject);
		cells = new Coin[width, height];
		do
		{
			for (int x = 0; x < width; x++)
			{
				for (int y = 0; y < height; y++)
				{
					CoinType type;
					do
					{
						type = (CoinType)random.Next(Kinds);
					} while ((x >= 2 && cells[x - 1, y].Type == type && cells[x - 2, y].Type == type)
						|| (y >= 2 && cells[x, y - 1].Type == type && cells[x, y - 2].Type == type));
					if (cells[x, y] != null)
						Destroy(cells[x, y].gameObject);
					Spawn(x, y, type, y);
				}
			}
		} while (FindMove().Count == 0);
	}

	private void PlaceItem(CoinType _item)
	{
		List<Coin> plain = new List<Coin>();
		foreach (Coin coin in cells)
			if (!IsItem(coin.Type))
				plain.Add(coin);
		Coin old = plain[random.Next(plain.Count)];
		int x = Mathf.RoundToInt(old.transform.localPosition.x), y = Mathf.RoundToInt(old.transform.localPosition.y);
		Destroy(old.gameObject);
		Spawn(x, y, _item, y).SetTargetPosition(x, y);
	}

	private Coin Spawn(int x, int y, CoinType type, int fromY)
	{
		GameObject go = Instantiate(coinPrefabs[(int)type]) as GameObject;
		go.transform.parent = transform;
		go.transform.localPosition = new Vector3(x, fromY, -1);
		cells[x, y] = go.GetComponent<Coin>();
		return cells[x, y];
	}

	private void PlaySound(AudioClip clip)
	{
		if (isPlaySound && clip != null)
			GetComponent<AudioSource>().PlayOneShot(clip);
	}

	// The plain kinds come first in CoinType; the items follow.
	private const int Kinds = (int)CoinType.BOMB;

	private static bool IsItem(CoinType type)
	{
		return type >= CoinType.BOMB;
	}
}
