using UnityEngine;
using System.Collections;

/// <summary>
/// The guild board beside MAIN: for a user without a guild, a row a guild to join; for a member,
/// a row a member of the user's guild and the user's own row.
/// </summary>
public class GuildPanel : MonoBehaviour
{
	// Whether the panel is slid in; GuildSelectPanel flips it after each slide.
	public static bool guildSlideIn;

	public UIGrid grid;
	public LeaderGuildPanel guildRow;
	public LeaderBoardPanel memberRow;
	public LeaderBoardPanel myRow;

	private int guildSeq;

	public void GuildInit(int _guildSeq)
	{
		guildSeq = _guildSeq;
	}

	public void OnPanel()
	{
		NGUITools.SetActive(gameObject, true);
		// A second call in the same frame replaces the first, so the rows are never mixed.
		StopCoroutine("SetList");
		StartCoroutine("SetList");
	}

	public void HidePanel()
	{
		NGUITools.SetActive(gameObject, false);
	}

	public IEnumerator LeaderBoardListRemove()
	{
		foreach (Transform trans in grid.transform)
		{
			Destroy(trans.gameObject);
		}
		yield return new WaitForEndOfFrame();
	}

	private IEnumerator SetList()
	{
		yield return StartCoroutine(LeaderBoardListRemove());
		// The guilds come with the leaderboard's answer, which may still be on its way after a
		// login (a log out empties the list).
		while (LeaderBoarder.ListGuild.Count == 0)
			yield return null;

		bool isMember = guildSeq > 0 && guildSeq == UserDataBounder.user.GuildSeq;
		NGUITools.SetActive(myRow.gameObject, isMember);
		int i = 0;
		foreach (PlayerData data in isMember ? LeaderBoarder.ListFriends : LeaderBoarder.ListGuild)
		{
			GameObject row = NGUITools.AddChild(grid.gameObject, isMember ? memberRow.gameObject : guildRow.gameObject);
			row.name = string.Format(isMember ? "MEMBER_{0:D3}" : "GUILD_{0:D3}", i++);
			if (isMember)
				row.GetComponent<LeaderBoardPanel>().SetPanel(data, true);
			else
				row.GetComponent<LeaderGuildPanel>().SetPanel(data);
		}
		grid.Reposition();

		if (isMember)
			myRow.SetPanel(LeaderBoarder.userData, true);
	}

	// A guild row's button: the touched row holds its guild.
	public void GuildSelect()
	{
		int seq = UIButton.current.GetComponent<LeaderGuildPanel>().player.UserSeq;
		Singleton<PanelManager>.GetInstance.TwoBtnMessage.OnPanel(MSG.GUILD_REGISTER);
		Singleton<PanelManager>.GetInstance.TwoBtnMessage.YesEvent += () =>
		{
			if (LeaderBoarder.GuildJoinCheck(seq))
				StartCoroutine(DataBounder<UserDataBounder>.Instance.GuildJoin(seq));
			else
				Singleton<PanelManager>.GetInstance.OneBtnMessage.OnPanel(MSG.GUILD_FULL);
		};
	}
}
