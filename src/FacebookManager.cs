using UnityEngine;
using System.Collections;
using FBManager;

/// <summary>
/// The Facebook build's side of sharing and payments: the feed and the tweet carry the last
/// round's score.
/// </summary>
public class FacebookManager : Singleton<FacebookManager>
{
	// The last round's score, set by the score screen.
	public static int score;

	public void FacebookFeed()
	{
		FB.Feed("My score", string.Format("I scored {0}!", score));
	}

	public IEnumerator PostTwitScreenshot()
	{
		yield return StartCoroutine(SocialHelper.GetInstance.PostImage(SocialType.Twitter));
	}

	// Logs in to Facebook when needed; true once logged in.
	public bool Connect()
	{
		if (!FB.IsLoggedIn)
		{
			FB.Login();
		}
		return FB.IsLoggedIn;
	}

	public void ShareTweet()
	{
		Application.OpenURL("https://twitter.com/intent/tweet?text=" + System.Uri.EscapeDataString(string.Format("I scored {0}!", score)));
	}

	// Facebook payments: the catalogue item's code.
	public void BuyItem(int _code)
	{
		Singleton<PurchaseManager>.GetInstance.Buy("Facebook", _code.ToString(), ItemData.GetItemInfo(ShopType.JEWEL).Find(x => x.Code == _code));
	}
}
