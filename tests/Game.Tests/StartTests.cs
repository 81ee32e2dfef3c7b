/*
 * Starts the game on fresh data folders without a server. The first run shows the guide beside the
 * login panel and writes the default switches to PlayerPrefs.txt; a second run in the same folder
 * skips the guide. The quit popup opens on Escape or Space, closes on its close button, and
 * quitting ends the run with exit code 0.
 */
using System.IO;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartShowsGuideAndLoginThenNotTheGuide()
	{
		string data = Run.NewData();
		string first = Run.Player(data, "look");
		Assert.Contains("== guide", first);
		Assert.Contains("== panel LOAD", first);
		Assert.Contains("input _uiSPIDs", first);
		Assert.Contains("input _uiSPPWs", first);
		Assert.Contains("button BtnLoginClick", first);
		Assert.Contains("button BtnSignUpClick", first);
		string prefs = File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt"));
		Assert.Contains("Custodian_SOUND\t1", prefs);
		Assert.Contains("Custodian_EFFECT\t1", prefs);
		Assert.Contains("Custodian_PUSH\t1", prefs);

		string second = Run.Player(data, "look");
		Assert.DoesNotContain("== guide", second);
		Assert.Contains("== panel LOAD", second);
	}

	[Fact]
	public void EscapeOrSpaceOpensQuitWhichClosesOrEnds()
	{
		int code;
		// code receives the run's exit code.
		string output = Run.Player(Run.NewData(), "key Escape;look;click btnClose_Click;look;key Space;click BtnQuitClick;look", out code);
		// Two parts mean the QUIT popup appeared in exactly one look: the one after Escape.
		string[] looks = output.Split("== popup QUIT");
		Assert.Equal(2, looks.Length);
		Assert.Contains("button BtnQuitClick", looks[1]);
		Assert.Equal(0, code);
		// The last look never ran: the Player ended on BtnQuitClick.
		Assert.Equal(2, output.Split("== panel LOAD").Length - 1);
	}
}
