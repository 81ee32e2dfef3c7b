/*
 * Exercises the account flow against a server started for each test: sign-up field checks, login,
 * automatic login with a kept data folder, logout, platform differences, the face choice,
 * leaderboard order, ticket refill, the Go button and stored options. Each scenario runs the game
 * with a command script and inspects the text dumps written by each look. The other test classes
 * reuse the internal Signup and Login scripts and the SignUp, Prepare, Update and Section helpers.
 * They build accounts the same way: sign up, read the sequence number from the login answer, then
 * post a face and the stats.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The online jobs, through the Player against the game server stand-in.</summary>
public class OnlineTests
{
	/// <summary>
	/// Formatted with the id, this creates an account with password secret1. It ends in a
	/// one-second wait and a semicolon, so callers can append further commands directly.
	/// </summary>
	internal const string Signup = "click BtnSignUpClick;type signup_id {0};type signup_pw secret1;type signup_pw_confirm secret1;click BtnSignUp;wait 1;";
	/// <summary>
	/// Fills the two login inputs with {0} and {1}, clicks login and waits a second. Like Signup,
	/// it ends in a semicolon so more commands can follow.
	/// </summary>
	internal const string Login = "type _uiSPIDs {0};type _uiSPPWs {1};click BtnLoginClick;wait 1;";

	/// <summary>
	/// Runs Signup and then more on a fresh data folder. An empty more leaves only the sign-up,
	/// which the helpers use to create accounts without a screen dump.
	/// </summary>
	internal static string SignUp(Run.Server server, string id, string more = "look")
	{
		return Run.Player(Run.NewData(), string.Format(Signup, id) + more, server);
	}

	// A new user with a face and the given money, tickets and level, as the server keeps them.
	internal static void Prepare(Run.Server server, string id, int gold = 5000, int jewel = 3, int tickets = 5, int level = 1, int exp = 0)
	{
		SignUp(server, id, "");
		// Logs in through the server endpoint directly and takes the digits after SEQ=" in the
		// answer. Without a match the group value is empty, and int.Parse below throws.
		string seq = Regex.Match(server.Post("game_pang_login_insert2.asp", "userid=" + id + "&userpw=secret1"), "SEQ=\"([0-9]+)").Groups[1].Value;
		// Week score and action time are both 0; the other values pass straight through to Update.
		Update(server, int.Parse(seq), 0, tickets, 0, gold, jewel, level, exp);
	}

	/// <summary>
	/// Cuts one block out of a look dump, from "== " plus header up to the next "\n==" or to the
	/// end; a missing header gives an empty string. Example: for "== panel MAIN\n  x\n== popup A",
	/// the header "panel MAIN" returns "== panel MAIN\n  x". Only the first occurrence of the
	/// header is used.
	/// </summary>
	internal static string Section(string look, string header)
	{
		int at = look.IndexOf("== " + header);
		// Searching from at + 3 skips this block's own "== ", so end lands on the newline before
		// the next block.
		int end = at < 0 ? -1 : look.IndexOf("\n==", at + 3);
		return at < 0 ? string.Empty : end < 0 ? look.Substring(at) : look.Substring(at, end - at);
	}

	[Fact]
	public void SignUpChecksItsFieldsThenLogsInToMain()
	{
		// The server is given 1234.5678, which the main screen shows as coinPrice 1234.57, rounded
		// to two decimals.
		using (Run.Server server = new Run.Server("1234.5678"))
		{
			// One session tries three bad forms in turn: an id containing $, a mismatched
			// confirmation, then a three-letter password. Each look records the message for its
			// step.
			string bad = Run.Player(Run.NewData(), "click BtnSignUpClick;type signup_id ab$;click BtnSignUp;look;"
				+ "type signup_id player1;type signup_pw secret1;type signup_pw_confirm other1;click BtnSignUp;look;"
				+ "type signup_pw abc;type signup_pw_confirm abc;click BtnSignUp;look", server);
			Assert.Contains("lb_event: Allow letters and numbers only.\\n(6~12)", bad);
			Assert.Contains("lb_event: Please check your confirm password.", bad);
			Assert.Contains("lb_event: It is the wrong password.", bad);

			string main = SignUp(server, "player1");
			Assert.Contains("== panel MAIN", main);
			Assert.Contains("_uiGold: 5000", main);
			Assert.Contains("_uiJewel: 3", main);
			Assert.Contains("_uiLevel: 1", main);
			Assert.Contains("coinPrice: 1234.57", main);

			Assert.Contains("Label: The username that is already registered.", SignUp(server, "player1"));
		}
	}

	[Fact]
	public void LoginAutoLoginAndLogout()
	{
		using (Run.Server server = new Run.Server())
		{
			SignUp(server, "player2");
			string data = Run.NewData();
			// The same data folder is reused across runs, so stored login state carries over. A
			// wrong password leaves LOAD showing, with both inputs empty.
			string wrong = Run.Player(data, string.Format(Login, "player2", "wrong99") + "look", server);
			Assert.Contains("== panel LOAD", wrong);
			Assert.Contains("input _uiSPIDs: \n", wrong);
			Assert.Contains("input _uiSPPWs: \n", wrong);

			Assert.Contains("== panel MAIN", Run.Player(data, string.Format(Login, "player2", "secret1") + "look", server));
			// After a correct login has been stored, the next start goes through WAIT and START
			// and reaches MAIN after BtnGameStart, without typing the credentials.
			string again = Run.Player(data, "look;wait 1;look;click BtnGameStart;look", server);
			Assert.StartsWith("== panel WAIT\n  wait: Please wait...", again.Substring(again.IndexOf("== panel")));
			Assert.Contains("== panel START", again);
			Assert.Contains("== panel MAIN", again.Substring(again.IndexOf("== panel START")));

			string logout = Run.Player(data, "wait 1;click BtnGameStart;click BtnOptionClick;click BtnLogoutClick;look", server);
			// After logout the LOAD inputs still hold the last id and password. Even so, the next
			// start in this folder stops on LOAD, so logout ends the automatic login.
			Assert.Contains("input _uiSPIDs: player2", Section(logout, "panel LOAD"));
			Assert.Contains("input _uiSPPWs: secret1", Section(logout, "panel LOAD"));
			Assert.Contains("== panel LOAD", Run.Player(data, "look", server));
		}
	}

	[Fact]
	public void WebHidesTheShareButtonsAndTheJewelShop()
	{
		using (Run.Server server = new Run.Server())
		{
			// The fourth argument picks the platform. SignUp runs with the default one, which
			// shows all three buttons.
			string web = Run.Player(Run.NewData(), string.Format(Signup, "web001") + "look", server, "WEB");
			string android = SignUp(server, "android1");
			foreach (string button in new[] { "ShareFacebook", "ShareTwitter", "BtnShopJewelClick" })
			{
				Assert.DoesNotContain("button " + button, Section(web, "panel MAIN"));
				Assert.Contains("button " + button, Section(android, "panel MAIN"));
			}
		}
	}

	[Fact]
	public void ChosenFaceIsKeptAndOpensTheLeaderboard()
	{
		using (Run.Server server = new Run.Server())
		{
			// The first look after sign-up shows the CHARACTER popup. Choosing face 2 and
			// confirming opens the leaderboard in its place.
			string first = SignUp(server, "player3", "look;click SelectCharacter2;look;click Yes;wait 1;look");
			Assert.Contains("== popup CHARACTER", first);
			Assert.Contains("Label: Is this ok?", first);
			// Only the last popup block is checked, so the earlier CHARACTER block does not count
			// against it.
			string after = first.Substring(first.LastIndexOf("== popup"));
			Assert.StartsWith("== popup LEADERBOARD", after);
			Assert.Contains("sprite _uiFace (face_2)", after);

			// A new data folder logs in afresh; the face already saved on the server keeps the
			// CHARACTER popup from opening.
			string next = Run.Player(Run.NewData(), string.Format(Login, "player3", "secret1") + "look", server);
			Assert.DoesNotContain("== popup CHARACTER", next);
			Assert.Contains("== popup LEADERBOARD", next);
		}
	}

	/// <summary>
	/// Posts face 1 and a stats update for one user. week goes into both bscore and wscore, tickets
	/// into action, and actionTime into actiontime.
	/// </summary>
	internal static void Update(Run.Server server, int seq, int week, int tickets, int actionTime = 0, int gold = 5000, int jewel = 3, int level = 1, int exp = 0)
	{
		server.Post("game_pang_addface2.asp", "userseq=" + seq + "&faceid=1");
		server.Post("game_pang_userupdate_logger2.asp", "userseq=" + seq + "&gold=" + gold + "&jewel=" + jewel + "&level=" + level + "&exp=" + exp + "&bscore=" + week
			+ "&wscore=" + week + "&action=" + tickets + "&actiontime=" + actionTime);
	}

	[Fact]
	public void LeaderboardRanksTheServersPlayersAndRefreshesOnFocus()
	{
		using (Run.Server server = new Run.Server())
		{
			SignUp(server, "alpha1");
			SignUp(server, "bravo1");
			SignUp(server, "charlie1");
			SignUp(server, "delta1");
			// Sequence numbers follow sign-up order, so 1 to 4 are alpha1 to delta1, with week
			// scores 300, 500, 100 and 200. That gives the order bravo1, alpha1, delta1, charlie1.
			Update(server, 1, 300, 7);
			Update(server, 2, 500, 5);
			Update(server, 3, 100, 5);
			Update(server, 4, 200, 5);
			string look = Run.Player(Run.NewData(), string.Format(Login, "alpha1", "secret1") + "look;wait 2;look", server);
			string board = Section(look, "popup LEADERBOARD");
			Assert.True(board.IndexOf("bravo1") < board.IndexOf("alpha1") && board.IndexOf("alpha1") < board.IndexOf("delta1")
				&& board.IndexOf("delta1") < board.IndexOf("charlie1"));
			// alpha1, second, is shown with badge_2. charlie1, fourth, gets a numeric rank instead
			// of a badge.
			Assert.Contains("sprite _uiTopRanks (badge_2)\n        _uiUsername: alpha1", board);
			Assert.Contains("_uiRank: 4\n        _uiUsername: charlie1", board);
			// alpha1 was given seven tickets, which the board labels +2.
			Assert.Contains("lbActionPoint: +2", board);
			Assert.Contains("[myLeaderBoard]\n    sprite _uiTopRanks (badge_2)\n    _uiUsername: alpha1", board);

			string data = Run.NewData();
			Run.Player(data, string.Format(Login, "charlie1", "secret1"), server);
			string refreshed = Run.Player(data, "wait 1;click BtnGameStart;look;wait 1", server);
			// charlie1 is raised to 900 between runs. The focus command makes the board fetch
			// again, so charlie1 now shows first with badge_1.
			Update(server, 3, 900, 5);
			refreshed = Run.Player(data, "wait 1;click BtnGameStart;focus;wait 1;look", server);
			Assert.Contains("[myLeaderBoard]\n    sprite _uiTopRanks (badge_1)\n    _uiUsername: charlie1", Section(refreshed, "popup LEADERBOARD"));
		}
	}

	[Fact]
	public void TicketsAreSpentRefillOverTimeAndRunOut()
	{
		using (Run.Server server = new Run.Server())
		{
			SignUp(server, "echo1");
			Update(server, 1, 0, 0, 0);
			string run = Run.Player(Run.NewData(), string.Format(Login, "echo1", "secret1")
				+ "wait 2;look;click BtnGoClick;look;click btnClose_Click;wait 361;look;click BtnGoClick;look", server);
			// Each look's dump is followed by a line holding only ==, so splitting on it gives one
			// string per look, in script order.
			string[] looks = run.Split("\n==\n");
			Assert.DoesNotContain("_uiActionPoints", looks[0]);
			// With no tickets, the refill countdown reads just under six minutes (05:5x) after the
			// two-second wait.
			Assert.Contains("heartTimer: 05:5", looks[0]);
			Assert.Contains("== popup NOTENOUGH", looks[1]);
			// After 361 seconds, just past six minutes, the board counts one ticket. Go then opens
			// the item popup instead of NOTENOUGH.
			Assert.Equal(1, Section(looks[2], "popup LEADERBOARD").Split("sprite _uiActionPoints").Length - 1);
			Assert.Contains("== popup ITEM", looks[3]);
			Assert.DoesNotContain("== popup LEADERBOARD", looks[3]);

			// Twelve minutes of saved progress refill two tickets at login.
			Update(server, 1, 0, 1, 720);
			string refilled = Run.Player(Run.NewData(), string.Format(Login, "echo1", "secret1") + "wait 2;look", server);
			// One saved ticket plus the two refilled gives the three icons counted here.
			Assert.Equal(3, Section(refilled, "popup LEADERBOARD").Split("sprite _uiActionPoints").Length - 1);
		}
	}

	[Fact]
	public void MainsGoButtonStartsARoundForATicketExceptOnWeb()
	{
		using (Run.Server server = new Run.Server())
		{
			Prepare(server, "golf01", tickets: 1);
			string go = string.Format(Login, "golf01", "secret1") + "click btnClose_Click;click BtnGoClick;wait 2;look";
			// On WEB the round starts, but the server's ticket count stays at 1. The default
			// platform spends that ticket, so the third run with none left gets NOTENOUGH.
			Assert.Contains("== board", Run.Player(Run.NewData(), go, server, "WEB"));
			Assert.Contains("ACTIONPOINT=\"1\"", server.Post("game_pang_login_insert2.asp", "userid=golf01&userpw=secret1"));
			Assert.Contains("== board", Run.Player(Run.NewData(), go, server));
			Assert.Contains("ACTIONPOINT=\"0\"", server.Post("game_pang_login_insert2.asp", "userid=golf01&userpw=secret1"));
			Assert.Contains("== popup NOTENOUGH", Run.Player(Run.NewData(), go, server));
		}
	}

	[Fact]
	public void OptionsAreStoredAndTheAddressGoesToTheServer()
	{
		using (Run.Server server = new Run.Server())
		{
			string data = Run.NewData();
			Run.Player(data, string.Format(Signup, "foxtrot1") + "click BtnOptionClick;click OptionSoundOnClick;click OptionEffectOnClick;"
				+ "type option_address 1NewAddress;click BtnOptionClose", server);
			// Options are written to PlayerPrefs.txt in the data folder as key, tab, value; sound
			// switched off is stored as 0.
			Assert.Contains("Custodian_SOUND\t0", File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
			// The next start reuses the folder, and the option popup reads the stored switches and
			// address back.
			string next = Run.Player(data, "wait 1;click BtnGameStart;click BtnOptionClick;look", server);
			string option = Section(next, "popup OPTION");
			Assert.Contains("button OptionSoundOnClick (switch_off)", option);
			Assert.Contains("button OptionEffectOnClick (switch_off)", option);
			Assert.Contains("input option_address: 1NewAddress", option);
		}
	}
}
