using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;
using System.Xml;
using UnityEngine;
using Xunit;

/// <summary>The rules the online jobs rest on, run in this process on the engine stand-in.</summary>
[Collection("engine")]
public class EngineRuleTests
{
	static EngineRuleTests() { Environment.SetEnvironmentVariable("GAME_DATA", Run.NewData()); }

	class Probe : DataBounder<Probe> { }

	[Fact]
	public void DataBounderHandsOnDataWhateverTheMessageAndNothingOnBrokenAnswers()
	{
		HttpListener listener = new HttpListener();
		int port = Run.FreePort();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Dictionary<string, string> answers = new Dictionary<string, string>
		{
			{ "/ok", "<document><MESSAGE>NONE_ERROR</MESSAGE><DATA><USERINFO SEQ=\"7\"/></DATA></document>" },
			{ "/wrong", " <document><MESSAGE>WRONG_QUERY</MESSAGE><DATA><X/></DATA></document> " },
			{ "/nodata", "<document><MESSAGE>NONE_ERROR</MESSAGE></document>" },
			{ "/broken", "<document><MESSAGE>" },
		};
		System.Threading.Tasks.Task.Run(() =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext c = listener.GetContext();
				string body;
				c.Response.StatusCode = answers.TryGetValue(c.Request.Url.AbsolutePath, out body) ? 200 : 404;
				byte[] bytes = Encoding.UTF8.GetBytes(body ?? "missing");
				c.Response.OutputStream.Write(bytes, 0, bytes.Length);
				c.Response.Close();
			}
		});
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
		Probe probe = new GameObject("probe").AddComponent<Probe>();
		Dictionary<string, string> form = new Dictionary<string, string> { { "SQLTYPE", "LOGIN" } };
		try
		{
			foreach (bool ios in new[] { false, true })
			{
				Func<string, string> fetch = path =>
				{
					string result = "not called";
					IEnumerator call = ios ? probe.GetDatabyXMLbyIOS(form, n => result = n == null ? "null" : n.InnerXml, "http://game.example" + path)
						: probe.GetDatabyXML(form, n => result = n == null ? "null" : n.InnerXml, "http://game.example" + path);
					probe.StartCoroutine(call);
					EngineHost.Frame();
					return result;
				};
				Assert.Equal("<USERINFO SEQ=\"7\" />", fetch("/ok"));
				Assert.Equal("<X />", fetch("/wrong"));
				Assert.Equal("null", fetch("/nodata"));
				Assert.Equal("not called", fetch("/broken"));
				Assert.Equal("not called", fetch("/missing"));
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SERVER", null);
			UnityEngine.Object.DestroyImmediate(probe.gameObject);
			listener.Stop();
		}
		// A destroyed instance is not a quit: the next access makes a new one.
		Probe made = Probe.Instance;
		Assert.NotNull(made);
		UnityEngine.Object.DestroyImmediate(made.gameObject);
	}

	[Fact]
	public void CatalogueLoadsOnceAnItemInAnyLocale()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			new GameObject("items").AddComponent<ItemData>();
			new GameObject("items again").AddComponent<ItemData>();
			Assert.Equal(new[] { 0.99f, 4.99f }, ItemData.GetItemInfo(ShopType.JEWEL).ConvertAll(i => i.Price));
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void TicketsRefillFromTimeAwayUpToFiveAndTheTimerCountsDown()
	{
		DateTime now = new DateTime(2026, 12, 14, 12, 0, 0);
		// Twenty minutes away: three tickets, two minutes carried over.
		TicketAgent.Summon(now.AddMinutes(-20), now, 1, 0);
		GameObject host = new GameObject("tickets");
		host.AddComponent<TicketAgent>().StartCoroutine(TicketAgent.StartTicketCheck());
		Assert.Equal(4, TicketAgent.GetTicketCount());
		Assert.Equal("03:59", TicketAgent.timerString);
		for (int i = 0; i < 30; i++) EngineHost.Frame();
		Assert.Equal("03:58", TicketAgent.timerString);

		// Saved seconds count too; the refill stops at five and drops the rest.
		TicketAgent.Summon(now.AddMinutes(-10), now, 3, 900);
		TicketAgent.SetLifeTimer(900);
		Assert.Equal(5, TicketAgent.GetTicketCount());
		Assert.Equal(TimeSpan.Zero, TicketAgent.lifeTimer);

		TicketAgent.Summon(now, now, 7, 0);
		TicketAgent.AddMaxTicket();
		Assert.True(TicketAgent.UseTicket());
		Assert.Equal(6, TicketAgent.GetTicketCount());
		TicketAgent.Summon(now, now, 0, 0);
		Assert.False(TicketAgent.UseTicket());
		TicketAgent.AddMaxTicket();
		Assert.Equal(5, TicketAgent.GetTicketCount());
		UnityEngine.Object.DestroyImmediate(host);
	}

	static PlayerData Player(string name, int score, int population = 0, int seq = 0)
	{
		return new PlayerData { UserName = name, WeekScore = score, Population = population, UserSeq = seq };
	}

	[Fact]
	public void LeaderBoarderSortsRanksAndChecksGuildPopulation()
	{
		UserDataBounder.user = new PangUser { Rank = 9, GuildRank = 9 };
		LeaderBoarder.ListPlayers = new List<PlayerData> { Player("a", 10), Player("b", 30), Player("c", 20) };
		LeaderBoarder.ListFriends = new List<PlayerData> { Player("b", 30) };
		LeaderBoarder.ListGuild = new List<PlayerData> { Player("g1", 900, 100, 1), Player("g2", 50, 200, 2), Player("g3", 70, 10, 3) };
		PlayerData me = Player("me", 25);
		LeaderBoarder.Summon(me);
		// Added after the sort: last until the next one, with the stored ranks.
		Assert.Same(me, LeaderBoarder.ListPlayers[3]);
		Assert.Equal(9, me.Rank);

		LeaderBoarder.ListSort();
		Assert.Equal(new[] { "b", "me", "c", "a" }, LeaderBoarder.ListPlayers.ConvertAll(p => p.UserName));
		Assert.Equal(new[] { 1, 2, 3, 4 }, LeaderBoarder.ListPlayers.ConvertAll(p => p.Rank));
		Assert.Equal(2, me.Rank);
		Assert.Equal(2, me.Rank2);
		Assert.Equal(new[] { "g1", "g3", "g2" }, LeaderBoarder.ListGuild.ConvertAll(p => p.UserName));

		// Average population 103, so the limit is 108.15; under 15 always joins.
		Assert.True(LeaderBoarder.GuildJoinCheck(1));
		Assert.False(LeaderBoarder.GuildJoinCheck(2));
		Assert.True(LeaderBoarder.GuildJoinCheck(3));
	}
}
