/*
 * Covers the shops opened from MAIN: the catalogue entries each lists, gold purchases that ask,
 * pay and are saved on the server, store purchases that answer unpaid on each platform, and the
 * heart shop that opens when a player with no tickets presses Go. PurchaseTests runs in the engine
 * collection and calls the managers of a scene built in this process directly. It switches billing
 * to paid for its own calls, then restores that switch and the GAME_SERVER variable in finally, so
 * later engine tests see the defaults.
 */
using System;
using Xunit;

/// <summary>The shops and purchases, through the Player and the server stand-in.</summary>
public class ShopTests
{
	// A new user, logged in with the given money and tickets.
	static string Login(Run.Server server, string id, int gold, int jewel, int tickets, string script, string platform = "ANDROID")
	{
		OnlineTests.Prepare(server, id, gold, jewel, tickets);
		return Run.Player(Run.NewData(), string.Format(OnlineTests.Login, id, "secret1") + script, server, platform);
	}

	[Fact]
	public void ShopsListTheirCatalogueItems()
	{
		using (Run.Server server = new Run.Server())
		{
			string look = Login(server, "shop1", 5000, 3, 5, "click BtnShopCoinClick;look;click btnClose_Click;click BtnShopJewelClick;look;click btnClose_Click;click BtnShopHeartClick;look");
			// Section keeps one popup's block, so the same ITEM_000 name can be checked separately
			// in each shop.
			Assert.Contains("button ITEM_000\n        Price: 1\n        Count: 1000", OnlineTests.Section(look, "popup COINSHOP"));
			Assert.Contains("button ITEM_001\n        Price: $4.99\n        Count: 55", OnlineTests.Section(look, "popup JEWELSHOP"));
			Assert.Contains("button ITEM_000\n        Price: 500\n        Count: 1", OnlineTests.Section(look, "popup HEARTSHOP"));
		}
	}

	[Fact]
	public void GoldOrJewelPurchasesAskThenPayAndSave()
	{
		using (Run.Server server = new Run.Server())
		{
			// The first buy of ITEM_000 spends the only jewel for 1000 gold. The second, with no
			// jewel left, fails, and gold stays at 6000.
			string look = Login(server, "shop2", 5000, 1, 5, "click BtnShopCoinClick;click ITEM_000;look;click Yes;look;click Ok;click ITEM_000;click Yes;look");
			string[] looks = look.Split("\n==\n");
			Assert.Contains("Label: Do you want to make a purchase?", looks[0]);
			Assert.Contains("Label: Purchase Success!", looks[1]);
			Assert.Contains("_uiGold: 6000", looks[1]);
			Assert.Contains("_uiJewel: 0", looks[1]);
			Assert.Contains("Label: Purchase Fail!", looks[2]);
			Assert.Contains("_uiGold: 6000", looks[2]);
			// The server's login answer shows the values were saved, not only displayed.
			string saved = server.Post("game_pang_login_insert2.asp", "userid=shop2&userpw=secret1");
			Assert.Contains("GOLD=\"6000\"", saved);
			Assert.Contains("JEWEL=\"0\"", saved);
		}
	}

	[Theory]
	[InlineData("ANDROID")]
	[InlineData("IOS")]
	[InlineData("FACEBOOK")]
	public void MoneyPurchaseGoesToTheStoreWhichAnswersUnpaid(string platform)
	{
		using (Run.Server server = new Run.Server())
		{
			// A money item goes to the platform's store, which answers unpaid, so the jewels stay
			// at 3.
			string look = Login(server, "shop3", 5000, 3, 5, "click BtnShopJewelClick;click ITEM_000;look", platform);
			Assert.Contains("Label: Purchase Fail!", look);
			Assert.Contains("_uiJewel: 3", look);
		}
	}

	[Fact]
	public void OutOfTicketsTheHeartShopSellsOneThatStartsARound()
	{
		using (Run.Server server = new Run.Server())
		{
			// With zero tickets, Go leads to the heart shop. A heart is bought for 500 gold, and
			// Go then opens the item popup.
			string look = Login(server, "shop4", 5000, 3, 0, "click BtnGoClick;click BtnShop;look;click ITEM_000;click Yes;click Ok;click btnClose_Click;click BtnGoClick;look");
			string[] looks = look.Split("\n==\n");
			Assert.StartsWith("== popup HEARTSHOP", looks[0].Substring(looks[0].IndexOf("== ")));
			Assert.StartsWith("== popup ITEM", looks[1].Substring(looks[1].IndexOf("== ")));
			Assert.Contains("_uiGold: 4500", looks[1]);
		}
	}
}

/// <summary>The paid branch, by this test's own call to the billing stand-in, on the scene in this process.</summary>
[Collection("engine")]
public class PurchaseTests
{
	[Fact]
	public void PaidStorePurchaseAddsTheJewelsAndSavesThem()
	{
		using (Run.Server server = new Run.Server())
		{
			// Creates buyer1 directly on the server as sequence 1, which the UserSeq below refers
			// to.
			server.Post("game_pang_user_insert.asp", "userid=buyer1&userpw=secret1&address=");
			// GAME_SERVER is set before the scene is built, pointing it at this server.
			Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
			try
			{
				SceneBuilder.Build();
				// One frame runs the scene's start-up before the managers are called.
				UnityEngine.EngineHost.Frame();
				UserDataBounder.user = new PangUser { UserSeq = 1 };
				UserDataBounder.user.SetJewel(3);
				PurchaseManager.GetInstance.consume("jewel_10");
				Assert.Equal(3, UserDataBounder.user.GetJewel);
				Assert.Equal("Purchase Fail!", PanelManager.GetInstance.OneBtnMessage.Label.text);

				StoreBilling.SetPaidForTests(true);
				// Three paid paths run: consume of jewel_10, purchase of jewel_55 and
				// BuyItem(201). Together they take the jewels from 3 to 78, adding 75.
				PurchaseManager.GetInstance.consume("jewel_10");
				PurchaseManager.GetInstance.purchase("jewel_55");
				FacebookManager.GetInstance.BuyItem(201);
				// A further frame lets the purchases complete before the checks.
				UnityEngine.EngineHost.Frame();
				Assert.Equal(78, UserDataBounder.user.GetJewel);
				Assert.Equal("Purchase Success!", PanelManager.GetInstance.OneBtnMessage.Label.text);
				Assert.Equal("78", PanelManager.GetInstance.mainPanels[2]._uiJewel[0].text);
				Assert.Contains("JEWEL=\"78\"", server.Post("game_pang_login_insert2.asp", "userid=buyer1&userpw=secret1"));
			}
			finally
			{
				StoreBilling.SetPaidForTests(false);
				Environment.SetEnvironmentVariable("GAME_SERVER", null);
			}
		}
	}
}
