using UnityEngine;

/// <summary>
/// Screenshot posts to Twitter, through SocialHelper.
/// </summary>
public class TwitController : Singleton<TwitController>
{
	public void PostScreehShot()
	{
		StartCoroutine(SocialHelper.GetInstance.PostImage(SocialType.Twitter));
	}
}
