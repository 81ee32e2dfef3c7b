/*
 * Checks the platform-facing parts from the outside: screenshot shares that write a PNG into the
 * data folder and post its path, and feed and tweet texts carrying the last round's total. It also
 * checks that the banner is hidden away from MAIN and the score screen, the wallet link for each
 * platform, the web pager fetching page images from the server, and the count of logged button
 * lines against the count in the Error line. AdTests runs in the engine collection and sends an
 * in-app request to the ad controller of a component it creates.
 */
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnionAssets.FLE;
using UnityEngine;
using Xunit;

/// <summary>Sharing, invites, ads, links, the web pager and the atlas check, through the Player.</summary>
public class SocialTests
{
	static string LoggedIn(Run.Server server, string platform, string script, StringBuilder log = null, string data = null)
	{
		// The id is s plus the lower-case platform, so each platform used on one server gets its
		// own account.
		string id = "s" + platform.ToLower();
		OnlineTests.Prepare(server, id);
		// A caller-supplied data folder lets the test inspect the files this run writes there.
		return Run.Player(data ?? Run.NewData(), string.Format(OnlineTests.Login, id, "secret1") + script, server, platform, log);
	}

	[Theory]
	[InlineData("DEBUG")]
	[InlineData("IOS")]
	public void ScreenshotSharesWriteAFileAndPostItsPath(string platform)
	{
		using (Run.Server server = new Run.Server())
		{
			string data = Run.NewData();
			string output = LoggedIn(server, platform, "click ShareFacebook;wait 2;click ShareTwitter;wait 2;click InviteWithFacebook", null, data);
			Match facebook = Regex.Match(output, "Facebook image posted: (.*capture_.*png)");
			Assert.True(File.Exists(facebook.Groups[1].Value));
			// The capture file lies inside this run's data folder.
			Assert.StartsWith(data, facebook.Groups[1].Value);
			Assert.Matches("Twitter image posted: .*capture_.*png", output);
			Assert.Contains("Facebook: app request sent", output);
		}
	}

	[Fact]
	public void FacebookBuildPostsAFeedAndATweetWithTheLastScore()
	{
		using (Run.Server server = new Run.Server())
		using (Run.Session player = RoundTests.Ready(server, platform: "FACEBOOK"))
		{
			string board = player.Do("click BtnGoClick;click BtnStartClick;wait 2;look");
			// Plays one round with a scoring swap, declines the extra seconds and reads the total
			// from the score panel.
			int total = RoundTests.Number(player.Do(RoundTests.Swap(board, true) + ";wait 62;click No;wait 8;look"), "_uiScoreTotal");
			Assert.True(total > 0);
			string output = player.Do("click _uiScoreConfirmBtn;wait 1;click ShareFacebook;click ShareTwitter;look");
			Assert.Contains("Facebook: feed posted: My score - I scored " + total + "!", output);
			// The tweet text is URL-encoded, with spaces as %20 and the exclamation mark as %21.
			Assert.Contains("OpenURL: https://twitter.com/intent/tweet?text=I%20scored%20" + total + "%21", output);
		}
	}

	[Fact]
	public void BannerIsHiddenOffMainAndScoreAndTheWalletLinkFitsThePlatform()
	{
		using (Run.Server server = new Run.Server())
		{
			string output = LoggedIn(server, "ANDROID", "click OpenBitcoinLink;click BtnGoClick;click BtnStartClick;wait 62;click No;wait 8");
			// Expected order: created, hidden, then shown on MAIN; later hidden for the round and
			// shown again on the score screen.
			Assert.Matches("AdMob: banner created\nAdMob: banner hidden\nAdMob: banner shown\n(.*\n)*AdMob: banner hidden\nAdMob: banner shown\n", output);
			Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=piuk.blockchain.android&hl=en", output);
			Assert.Contains("OpenURL: https://itunes.apple.com/us/app/blockchain-bitcoin-wallet/id493253309?mt=8", LoggedIn(server, "IOS", "click OpenBitcoinLink"));
			// WEB gets the same link as ANDROID.
			Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=piuk.blockchain.android&hl=en", LoggedIn(server, "WEB", "click OpenBitcoinLink"));
		}
	}

	[Fact]
	public void WebPagerLoadsAPageImageEveryFifteenSecondsAndTheAtlasCheckCounts()
	{
		using (Run.Server server = new Run.Server())
		{
			StringBuilder log = new StringBuilder();
			// With a page every fifteen seconds, 31 seconds of running yields three page requests.
			Run.Player(Run.NewData(), "wait 31", server, "ANDROID", log);
			// The page fetches may reach the server log after the run returns, so the log is
			// polled for up to five seconds (50 × 100 ms) before counting.
			for (int i = 0; i < 50 && Regex.Matches(server.Log.ToString(), "GET /page/").Count < 3; i++) System.Threading.Thread.Sleep(100);
			Assert.Equal(3, Regex.Matches(server.Log.ToString(), "GET /page/[0-9]+.png").Count);
			Assert.Matches(@"Game : BtnLoginClick\n", log.ToString());
			Assert.DoesNotMatch("GuildUIIOS :|GuideIOS :|FacebookSide :", log.ToString());
			// Each line starting "Game : " is one logged button, and the Error line must carry the
			// same count.
			int count = Regex.Matches(log.ToString(), "^Game : ", RegexOptions.Multiline).Count;
			Assert.Contains("Error: " + count + "\n", log.ToString());
		}
	}
}

[Collection("engine")]
public class AdTests
{
	[Fact]
	public void InAppRequestShowsItsMessageAndRecordsSuccess()
	{
		// A bare host with the ad manager. One frame runs its start-up before the controller
		// instance is used, and the host is destroyed at the end.
		GameObject host = new GameObject("ads");
		host.AddComponent<AdmobManager>();
		EngineHost.Frame();
		AndroidAdMobController.instance.dispatch("on_ad_purchase_request", "gold_pack");
		Assert.Equal(GADInAppResolution.RESOLUTION_SUCCESS, AndroidAdMobController.instance.lastResolution);
		Object.DestroyImmediate(host);
	}
}
