using UnityEngine;
using FBManager;

/// <summary>
/// Screenshot posts to Facebook (through SocialHelper) and app requests (through the Facebook SDK).
/// </summary>
public class FacebookController : Singleton<FacebookController>
{
	public void PostScreenshot()
	{
		StartCoroutine(SocialHelper.GetInstance.PostImage(SocialType.Facebook));
	}

	public void AppRequest()
	{
		FB.AppRequest("Come and play with me!");
	}
}
