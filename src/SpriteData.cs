using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The coins' looks, from Resources/Coin: three frames a CoinType for the pop and hint animation,
/// an angry look for the plain kinds (the items have none) and a time-up look.
/// </summary>
public class SpriteData
{
	public static Dictionary<CoinType, Sprite[]> DicCoinSprite = new Dictionary<CoinType, Sprite[]>();
	private static Dictionary<CoinType, Sprite> dicAngry = new Dictionary<CoinType, Sprite>();
	private static Dictionary<CoinType, Sprite> dicTimeUp = new Dictionary<CoinType, Sprite>();

	static SpriteData()
	{
		foreach (CoinType type in System.Enum.GetValues(typeof(CoinType)))
		{
			DicCoinSprite[type] = new Sprite[] { Load(type + "_0"), Load(type + "_1"), Load(type + "_2") };
			dicTimeUp[type] = Load(type + "_timeup");
			if (type < CoinType.BOMB)
			{
				dicAngry[type] = Load(type + "_angry");
			}
		}
	}

	private static Sprite Load(string name)
	{
		return Resources.Load("Coin/" + name, typeof(Sprite)) as Sprite;
	}

	public static Sprite GetAngryCoinSprite(CoinType _type)
	{
		Sprite sprite;
		return dicAngry.TryGetValue(_type, out sprite) ? sprite : null;
	}

	public static Sprite GetTimeUpCoinSprite(CoinType _type)
	{
		return dicTimeUp[_type];
	}
}
