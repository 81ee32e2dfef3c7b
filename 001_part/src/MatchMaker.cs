using UnityEngine;
using System.Collections;

// Placeholder until its own issue: the board (coins, matching, items, scoring) of one round.
public class MatchMaker : MonoBehaviour
{
	public static int score;
	public static int gold;
	public static int pang;
	// GameManger divides pang by it for the bomb bar, so it must not be 0.
	public static int boomCount = 1;
	public static bool IsPlay;

	public bool isPlaySound;
	public float hintDealay;
	public bool SelectedClock;

	public AudioClip _nearTimeSound;
	public AudioClip _lastPangSound;
	public AudioClip _timerOverSound;

	public void SetGame(int _boomBarWidth)
	{
	}

	public void GameStart()
	{
	}

	public void AddItemBoom()
	{
	}

	public void AddItemRandom()
	{
	}

	public IEnumerator LastCoroutine()
	{
		yield break;
	}

	public void GameEnd()
	{
	}
}
