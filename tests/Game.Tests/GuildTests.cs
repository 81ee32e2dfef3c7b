/*
 * Drives a signed-in session through the guild section of the main screen. In the first test
 * guild1 starts without a guild, sees the guild list, is refused by a full guild and joins
 * another; the section then lists members instead of guild buttons, and the server's login answer
 * reports the guild. The second test joins a guild directly on the server, then follows the member
 * board through a round, the two positions of the slide button, and a logout into an account that
 * has no guild.
 */
using Xunit;

/// <summary>The guild panel beside MAIN, through the Player and the server stand-in.</summary>
public class GuildTests
{
	[Fact]
	public void UserWithoutGuildSeesGuildsAndJoinsOneThatIsNotFull()
	{
		using (Run.Server server = new Run.Server())
		{
			OnlineTests.SignUp(server, "guild1", "");
			// Sequence 1 is guild1, the first account on this fresh server. It gets a week score
			// of 700 and five tickets, and the member row later shows the 700 as _uiScore.
			OnlineTests.Update(server, 1, 700, 5);
			using (Run.Session player = new Run.Session(server))
			{
				string guild = OnlineTests.Section(player.Do(string.Format(OnlineTests.Login, "guild1", "secret1") + "look"), "guild");
				Assert.Matches(@"button GUILD_000\n.*badge_1\)\n *_uiScore: 9000\n.*emblem_1\)", guild);
				Assert.Matches(@"button GUILD_002\n.*badge_3\)\n *_uiScore: 3000\n.*emblem_2\)", guild);

				Assert.Contains("Label: Are you sure?", player.Do("click GUILD_000;look"));
				Assert.Contains("Label: This guild is already full.", player.Do("click Yes;look"));
				// Ok closes the refusal. The one-second wait comes before look, so the section is
				// listed after the join.
				string member = OnlineTests.Section(player.Do("click Ok;click GUILD_002;click Yes;wait 1;look"), "guild");
				Assert.DoesNotContain("GUILD_", member);
				Assert.Matches(@"\[MEMBER_000\]\n.*badge_1\)\n *_uiUsername: guild1\n *_uiScore: 700", member);
				Assert.Matches(@"\[myRow\]\n.*badge_1\)\n *_uiUsername: guild1", member);
			}
			// This login is posted after the session is disposed. Its answer carries GUILD="2",
			// the guild joined through GUILD_002.
			Assert.Contains("GUILD=\"2\"", server.Post("game_pang_login_insert2.asp", "userid=guild1&userpw=secret1"));
		}
	}

	[Fact]
	public void MemberBoardShowsAtLoginHidesDuringARoundSlidesAndIsClearedOnLogout()
	{
		using (Run.Server server = new Run.Server())
		{
			OnlineTests.Prepare(server, "guild2");
			OnlineTests.Prepare(server, "loner2");
			// userseq 1 is guild2, the first prepared account. loner2 stays without a guild for
			// the logout check at the end.
			server.Post("game_pang_joinguild2.asp", "userseq=1&guildidx=3");
			using (Run.Session player = new Run.Session(server))
			{
				string main = player.Do(string.Format(OnlineTests.Login, "guild2", "secret1") + "look");
				Assert.Contains("[MEMBER_000]", OnlineTests.Section(main, "guild"));
				Assert.DoesNotContain("== guild", player.Do("click BtnGoClick;click BtnStartClick;wait 3;look"));
				// wait 62 runs out the round, No declines the extra seconds, and the score confirm
				// returns to MAIN, where the member board is shown again.
				Assert.Contains("[MEMBER_000]", OnlineTests.Section(player.Do("wait 62;click No;wait 8;click _uiScoreConfirmBtn;wait 1;look"), "guild"));

				string slid = player.Do("click OnClickSlide;wait 1;look");
				// One slide moves the panel from x -5230 to -4830, a shift of 400, and mirrors the
				// button. A second slide puts both back.
				Assert.Contains("== guild at (-4830.0, 117.0, 0.0)", slid);
				Assert.Contains("button OnClickSlide mirrored", slid);
				string back = player.Do("click OnClickSlide;wait 1;look");
				Assert.Contains("== guild at (-5230.0, 117.0, 0.0)", back);
				Assert.DoesNotContain("mirrored", back);

				string other = player.Do("click BtnOptionClick;click BtnLogoutClick;" + string.Format(OnlineTests.Login, "loner2", "secret1") + "look");
				Assert.DoesNotContain("MEMBER_", other);
				Assert.Contains("button GUILD_000", OnlineTests.Section(other, "guild"));
			}
		}
	}
}
