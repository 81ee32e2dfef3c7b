using UnityEngine;
using System.Collections;

// Placeholder until its own issue: the guild leaderboard beside the main panel.
public class GuildPanel : MonoBehaviour
{
	// Whether the guild panel is slid in; GuildSelectPanel flips it after each slide.
	public static bool guildSlideIn;

	public void GuildInit(int _guildSeq)
	{
	}

	public void OnPanel()
	{
	}

	public void HidePanel()
	{
	}

	public IEnumerator LeaderBoardListRemove()
	{
		yield break;
	}
}
