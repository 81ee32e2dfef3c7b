using UnityEngine;
using System.Collections;

// Placeholder until its own issue: the Facebook build's feed, tweet and payments.
public class FacebookManager : Singleton<FacebookManager>
{
	// The last round's score, for the feed.
	public static int score;

	public void FacebookFeed()
	{
	}

	public IEnumerator PostTwitScreenshot()
	{
		yield break;
	}

	public bool Connect()
	{
		return false;
	}

	public void ShareTweet()
	{
	}

	// Facebook payments: the catalogue item's code.
	public void BuyItem(int _code)
	{
		Singleton<PurchaseManager>.GetInstance.Buy("Facebook", _code.ToString(), ItemData.GetItemInfo(ShopType.JEWEL).Find(x => x.Code == _code));
	}
}
