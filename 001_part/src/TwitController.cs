using UnityEngine;

// Placeholder until its own issue: the screenshot post on Twitter.
public class TwitController : Singleton<TwitController>
{
	public void PostScreehShot()
	{
	}
}
