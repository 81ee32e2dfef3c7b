using UnityEngine;

// Placeholder until its own issue: the screenshot post and app request on Facebook.
public class FacebookController : Singleton<FacebookController>
{
	public void PostScreenshot()
	{
	}

	public void AppRequest()
	{
	}
}
