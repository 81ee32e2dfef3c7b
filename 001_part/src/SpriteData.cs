using UnityEngine;
using System.Collections.Generic;

// Placeholder until its own issue: the coins' animation, angry and time-up sprites.
public class SpriteData
{
	// Three blank frames for each coin type, so a coin's animation finds its frames.
	public static Dictionary<CoinType, Sprite[]> DicCoinSprite = new Dictionary<CoinType, Sprite[]>()
	{
		{ CoinType.RED, new Sprite[3] },
		{ CoinType.BLUE, new Sprite[3] },
		{ CoinType.GREEN, new Sprite[3] },
		{ CoinType.YELLOW, new Sprite[3] },
		{ CoinType.PURPLE, new Sprite[3] }
	};

	// Null: no coin type has an angry look yet.
	public static Sprite GetAngryCoinSprite(CoinType _type)
	{
		return null;
	}

	public static Sprite GetTimeUpCoinSprite(CoinType _type)
	{
		return null;
	}
}
