// Creates, in code, the scene's objects that the game's jobs use, with their fields set as the
// scene would set them. It calls no game method: the engine stand-in makes Unity's calls.
using System.Linq;
using UnityEngine;

public static class SceneBuilder
{
	/// <summary>
	/// The number of platforms sizes every per-platform array. The loops below use the index 0 to
	/// Platforms-1 both as the array slot and, cast to PLATFORMTYPE, to name the child.
	/// </summary>
	static readonly int Platforms = System.Enum.GetValues(typeof(PLATFORMTYPE)).Length;

	public static void Build()
	{
		// All objects and field wiring below come between BeginScene and the EndScene call at the
		// end.
		EngineHost.BeginScene();

		// Creation order is the order of the Start calls: the services, the server link and the
		// popups start before GameManger, whose Start may log in at once.
		Camera mainCamera = New("Main Camera", null).AddComponent<Camera>();
		// Only the UI camera goes into platforms.uiCameras; the main camera is handed to
		// PanelManager as mainViewCam.
		Camera uiCamera = New("UI Camera", null).AddComponent<Camera>();
		Camera facebookCamera = New("UI Facebook Camera", null).AddComponent<Camera>();

		GameObject services = New("TeamSummoner", null);
		services.AddComponent<TeamSummoner>();
		// Custodian is read from this object after TeamSummoner is added, and nothing here adds
		// it, so it must already be on the object by then. The background-music source is made on
		// the same object.
		services.GetComponent<Custodian>().getAudioBGM = services.AddComponent<AudioSource>();

		GameObject root = New("UI Root", null);
		UserDataBounder bounder = New("UserDataBounder", root.transform).AddComponent<UserDataBounder>();
		PlatformManager platforms = New("PlatformManager", root.transform).AddComponent<PlatformManager>();
		New("AdmobManager", root.transform).AddComponent<AdmobManager>();
		// Each popup is a child named after its POPTYPE, which is how PopupOf finds it again.
		// These nine get a plain PopPanel; the shops get a ShopPanel.
		Transform popups = New("PopupManager", root.transform).AddComponent<PopupManager>().transform;
		foreach (POPTYPE type in new[] { POPTYPE.QUIT, POPTYPE.ONEBUTTON_MESSAGE, POPTYPE.SIGNUP, POPTYPE.LEADERBOARD,
			POPTYPE.CHARACTER, POPTYPE.OPTION, POPTYPE.NOTENOUGH, POPTYPE.ITEM, POPTYPE.MESSAGE })
			Popup<PopPanel>(popups, type);
		New("ItemData", root.transform).AddComponent<ItemData>();
		// One item row prefab, made outside the UI root, serves all three shops. Its Price and
		// Count labels start empty, and clicking the row calls its Buy method.
		ItemPanel itemRow = Prefab("ItemPanel").AddComponent<ItemPanel>();
		itemRow.Price = Label(itemRow.transform, "Price", "");
		itemRow.Count = Label(itemRow.transform, "Count", "");
		itemRow.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(itemRow, "Buy"));
		foreach (ShopType shop in new[] { ShopType.COIN, ShopType.JEWEL, ShopType.HEART })
		{
			// The popup type is built from the shop's name: COIN gives COINSHOP. A shop kind with
			// no matching POPTYPE makes Enum.Parse throw.
			ShopPanel panel = Popup<ShopPanel>(popups, (POPTYPE)System.Enum.Parse(typeof(POPTYPE), shop + "SHOP"));
			panel.Type = shop;
			// The grid sits inside a scroll view under the shop panel.
			panel.grid = New("grid", New("scroll", panel.transform).AddComponent<UIScrollView>().transform).AddComponent<UIGrid>();
			panel.itemRow = itemRow;
		}
		PanelManager panels = New("PanelManager", root.transform).AddComponent<PanelManager>();
		GameManger game = New("GameManger", root.transform).AddComponent<GameManger>();

		panels.mainViewCam = mainCamera.transform;
		panels.backSpace = New("backSpace", root.transform);
		platforms.uiCameras = new[] { uiCamera };
		platforms.uiFacebookCamera = facebookCamera;
		game.Loading = New("Loading", root.transform);
		game.panelGuide = New("panelGuide", root.transform).AddComponent<UIPanel>();
		Sprite(game.panelGuide.transform, "guide", "guide");
		game.EffectSound = game.gameObject.AddComponent<AudioSource>();
		game.NearSound = game.gameObject.AddComponent<AudioSource>();

		// The main panels, in MAINPANELTYPE order: mainPanels[|value / 2000| - 1].
		MAINPANELTYPE[] order = System.Enum.GetValues(typeof(MAINPANELTYPE)).Cast<MAINPANELTYPE>().OrderByDescending(t => t).ToArray();
		// The panels are built in descending value order. The positions used below (start, load,
		// main and play, then the score panel and the wait panel) hold only while the enum keeps
		// that order.
		panels.mainPanels = order.Select(t => MainPanelOf(root.transform, t)).ToArray();
		MainPanel start = panels.mainPanels[0], load = panels.mainPanels[1], main = panels.mainPanels[2];
		MainPanel play = panels.mainPanels[3];

		// The sixth panel holds only a wait message.
		Label(panels.mainPanels[5].transform, "wait", "Please wait...");
		Button(start.transform, "BtnGameStart", start);

		// LOAD: one login panel a platform, with its own ID and password inputs.
		platforms.loginPanel = new UIPanel[Platforms];
		// The ID and password arrays share the login panels' slots, so slot i's inputs live in
		// platform i's panel. Every panel's inputs have the same names, so Program's type command
		// reaches the first visible pair.
		load._uiSPIDs = new UIInput[Platforms];
		load._uiSPPWs = new UIInput[Platforms];
		for (int i = 0; i < Platforms; i++)
		{
			platforms.loginPanel[i] = New("login_" + (PLATFORMTYPE)i, load.transform).AddComponent<UIPanel>();
			load._uiSPIDs[i] = Input(platforms.loginPanel[i].transform, "_uiSPIDs");
			load._uiSPPWs[i] = Input(platforms.loginPanel[i].transform, "_uiSPPWs");
		}
		Button(load.transform, "BtnLoginClick", load);
		Button(load.transform, "BtnSignUpClick", load);

		// MAIN: one money panel a platform, the level, the play button, the shops, options, sharing.
		platforms.gamePanel = new UIPanel[Platforms];
		// Likewise, each platform's money panel gets one gold label and one jewel label, both
		// starting at 0.
		main._uiGold = new UILabel[Platforms];
		main._uiJewel = new UILabel[Platforms];
		for (int i = 0; i < Platforms; i++)
		{
			platforms.gamePanel[i] = New("game_" + (PLATFORMTYPE)i, main.transform).AddComponent<UIPanel>();
			main._uiGold[i] = Label(platforms.gamePanel[i].transform, "_uiGold", "0");
			main._uiJewel[i] = Label(platforms.gamePanel[i].transform, "_uiJewel", "0");
		}
		main._uiLevel = Label(main.transform, "_uiLevel", "1");
		main._uiExp = Sprite(main.transform, "_uiExp", "exp_bar");
		main.actionLabel = Label(main.transform, "actionLabel", "");
		// The bounder's coin price label sits on MAIN, which is also its return panel.
		bounder.coinPrice = Label(main.transform, "coinPrice", "");
		bounder.returnPanel = main;
		Button(main.transform, "BtnGoClick", main);
		Button(main.transform, "BtnShopCoinClick", main);
		platforms.buyJewelPanel = New("buyJewelPanel", main.transform).AddComponent<UIPanel>();
		// The jewel shop button sits inside buyJewelPanel, a per-platform panel held by
		// PlatformManager, not directly on MAIN.
		Button(platforms.buyJewelPanel.transform, "BtnShopJewelClick", main);
		Button(main.transform, "BtnShopHeartClick", main);
		Button(main.transform, "BtnOptionClick", main);
		Button(main.transform, "BtnMailClick", main);
		// Only the sprites of the two share buttons are kept; they get their own atlas at the end.
		platforms.shares = new[] { Button(main.transform, "ShareFacebook", main).GetComponent<UISprite>(),
			Button(main.transform, "ShareTwitter", main).GetComponent<UISprite>() };
		Button(main.transform, "InviteWithFacebook", main);
		// This button on MAIN calls GameManger, not the main panel.
		Button(main.transform, "OpenBitcoinLink", game);

		// Slot 4 becomes the score panel.
		BuildRound(game, play, panels.mainPanels[4], root.transform);

		// The guild panel beside MAIN, the message panels on top.
		panels._GuildPanel = New("GuildPanel", root.transform).AddComponent<GuildPanel>();
		TweenPosition slide = panels._GuildPanel.gameObject.AddComponent<TweenPosition>();
		// The guild panel slides 400 units right in x, from -5230 to -4830, in 0.3 seconds. The
		// tween stays off until it is played.
		slide.from = new Vector3(-5230, 117, 0);
		slide.to = new Vector3(-4830, 117, 0);
		slide.duration = 0.3f;
		slide.enabled = false;
		GuildSelectPanel select = panels._GuildPanel.gameObject.AddComponent<GuildSelectPanel>();
		// The slide button calls OnClickSlide on the GuildSelectPanel that shares the guild
		// object.
		select.SlideBtn = Button(panels._GuildPanel.transform, "OnClickSlide", select).transform;
		panels.OneBtnMessage = MessagePanel<OneButtonMessagePanel>(root.transform, "OneBtnMessage", "Ok");
		panels.TwoBtnMessage = MessagePanel<TwoButtonMessagePanel>(root.transform, "TwoBtnMessage", "Yes", "No");
		panels.TwoBtnImgMessage = MessagePanel<TwoButtonImageMessagePanel>(root.transform, "TwoBtnImgMessage", "Yes", "No");
		// The first UILabel is the one MessagePanel made before its buttons, since buttons carry
		// only a sprite. The true argument includes inactive children, which matters because these
		// panels were deactivated.
		panels.OneBtnMessage.Label = panels.OneBtnMessage.GetComponentsInChildren<UILabel>(true)[0];
		panels.TwoBtnMessage.Label = panels.TwoBtnMessage.GetComponentsInChildren<UILabel>(true)[0];
		panels.TwoBtnImgMessage.Label = panels.TwoBtnImgMessage.GetComponentsInChildren<UILabel>(true)[0];

		// Popups are filled last, because the leaderboard wiring also gives the guild panel its
		// grid and rows.
		FillPopups(popups, game, panels._GuildPanel);

		New("WebPager", root.transform).AddComponent<WebPager>().pageMaterial = new Material { name = "page" };
		root.AddComponent<UIFounder>();
		// The art is absent: each sprite gets a blank atlas, by the part of the interface it is in.
		UIAtlas gameAtlas = Atlas("Game"), guideAtlas = Atlas("GuideIOS"), guildAtlas = Atlas("GuildUIIOS"), shareAtlas = Atlas("FacebookSide");
		// The passes run from broad to narrow. Every sprite under UI Root first gets the game
		// atlas, and then the guide, guild and share sprites are moved to their own. Objects
		// outside the root are not reached.
		foreach (UISprite sprite in root.GetComponentsInChildren<UISprite>(true)) sprite.atlas = gameAtlas;
		foreach (UISprite sprite in game.panelGuide.GetComponentsInChildren<UISprite>(true)) sprite.atlas = guideAtlas;
		foreach (UISprite sprite in panels._GuildPanel.GetComponentsInChildren<UISprite>(true)) sprite.atlas = guildAtlas;
		foreach (UISprite sprite in platforms.shares) sprite.atlas = shareAtlas;

		EngineHost.EndScene();
	}

	// PLAY: the round's HUD and the board prefab; SCORE: the score and level-up views; the effects.
	static void BuildRound(GameManger game, MainPanel play, MainPanel score, Transform root)
	{
		game.bar_timer = Sprite(play.transform, "bar_timer", "bar_timer");
		game.bar_timer.width = 300;
		game.TimerLabel = Label(play.transform, "TimerLabel", "");
		game.boomBar = New("boomBar", play.transform).AddComponent<BoomBar>();
		// One sprite serves as both GameManger's bar_boom and the BoomBar's ForeSprite.
		game.bar_boom = game.boomBar.ForeSprite = Sprite(game.boomBar.transform, "bar_boom", "bar_boom");
		game.bar_boom.width = 300;
		game.boomBar.moneyLabel = Label(game.boomBar.transform, "moneyLabel", "");
		game.lb_score = Label(play.transform, "lb_score", "");
		game.spriteStart = Banner(play.transform, "spriteStart");
		game.spriteLastboom = Banner(play.transform, "spriteLastboom");
		game.spriteTimeOver = Banner(play.transform, "spriteTimeOver");
		game.spritePause = Banner(play.transform, "spritePause");
		// The exit control is a bare sprite with no UIButton, so Program's click command cannot
		// reach it.
		game.btnExit = Sprite(play.transform, "btnExit", "exit").gameObject;
		game.itemBoomCurver = Sprite(play.transform, "itemBoomCurver", "item_curver");
		game.btnItemBoom = Button(play.transform, "BtnBoomClick", game).GetComponent<UISprite>();
		Button(play.transform, "GamePause", game);
		game.SoundStart = new AudioClip { name = "SoundStart" };

		// The board is a prefab outside the UI root; GameManger holds it as PlayOBJ.
		MatchMaker board = Prefab("PlayOBJ").AddComponent<MatchMaker>();
		board.gameObject.AddComponent<AudioSource>();
		// There is one coin prefab for each CoinType, in enum value order, so coinPrefabs[i] is
		// the i-th kind. Each has its type set and a sprite loaded from Coin/<type>_0, for example
		// Coin/BOMB_0.
		board.coinPrefabs = System.Enum.GetValues(typeof(CoinType)).Cast<CoinType>().Select(type =>
		{
			GameObject coin = Prefab(type.ToString());
			coin.AddComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Coin/" + type + "_0", typeof(Sprite));
			coin.AddComponent<Coin>().Type = type;
			return coin;
		}).ToArray();
		board._pangSound = new AudioClip { name = "pang" };
		board._boomSound = new AudioClip { name = "boom" };
		board._nearTimeSound = new AudioClip { name = "nearTime" };
		board._lastPangSound = new AudioClip { name = "lastPang" };
		board._timerOverSound = new AudioClip { name = "timerOver" };
		game.PlayOBJ = board.gameObject;

		EffectSpawner effects = New("EffectSpawner", root).AddComponent<EffectSpawner>();
		effects.effects = new[] { new EffectData { type = EffectList.POP, go = Effect("fx_pop"), length = 8 },
			new EffectData { type = EffectList.BOOM, go = Effect("fx_boom"), length = 2 } };

		score._ScorePanel = New("ScorePanel", score.transform);
		score._uiScoreLevel = Label(score._ScorePanel.transform, "_uiScoreLevel", "");
		score._uiScoreGold = Label(score._ScorePanel.transform, "_uiScoreGold", "");
		score._uiScoreTotal = Label(score._ScorePanel.transform, "_uiScoreTotal", "");
		score._uiScoreConfirmBtn = New("_uiScoreConfirmBtn", score._ScorePanel.transform).AddComponent<UIButton>();
		// The level-up view starts hidden, and its two buttons call the score panel.
		score._LevelUpPanel = New("LevelUpPanel", score.transform).AddComponent<LevelUpPanel>();
		score._LevelUpPanel.Level = Label(score._LevelUpPanel.transform, "Level", "");
		score._LevelUpPanel.Jewel = Sprite(score._LevelUpPanel.transform, "Jewel", "jewel");
		Button(score._LevelUpPanel.transform, "BtnLevelupCheck", score);
		Button(score._LevelUpPanel.transform, "GoMAIN", score);
		score._LevelUpPanel.gameObject.SetActive(false);
		score.fXlevelUp = Effect("fx_levelup");
		score.fXlevelUp.AddComponent<DestroyParticle>().destoryTime = 1.5f;
	}

	static UIAtlas Atlas(string name)
	{
		return Prefab(name).AddComponent<UIAtlas>();
	}

	static GameObject Banner(Transform parent, string name)
	{
		// Banners start hidden until the game shows them.
		GameObject banner = Sprite(parent, name, name).gameObject;
		banner.SetActive(false);
		return banner;
	}

	static GameObject Prefab(string name)
	{
		// Makes a top-level object with no parent and hands it to EngineHost.MarkPrefab; the
		// object that call returns is the one used.
		return EngineHost.MarkPrefab(New(name, null));
	}

	static GameObject Effect(string name)
	{
		GameObject effect = Prefab(name);
		effect.AddComponent<ParticleSystem>();
		return effect;
	}

	static PopPanel PopupOf(Transform popups, POPTYPE type)
	{
		// Finds a popup by its POPTYPE name and takes its PopPanel; it is meant for the popups
		// made by Build's first loop.
		return popups.Find(type.ToString()).GetComponent<PopPanel>();
	}

	static void FillPopups(Transform popups, GameManger game, GuildPanel guild)
	{
		PopPanel quit = PopupOf(popups, POPTYPE.QUIT);
		Label(quit.transform, "question", "Do you want to quit?");
		Button(quit.transform, "BtnQuitClick", quit);

		PopPanel message = PopupOf(popups, POPTYPE.ONEBUTTON_MESSAGE);
		message.isEvent = true;
		message.lb_event = Label(message.transform, "lb_event", "");

		PopPanel signup = PopupOf(popups, POPTYPE.SIGNUP);
		signup.signup_id = Input(signup.transform, "signup_id");
		signup.signup_pw = Input(signup.transform, "signup_pw");
		signup.signup_pw_confirm = Input(signup.transform, "signup_pw_confirm");
		signup.signup_address = Input(signup.transform, "signup_address");
		Button(signup.transform, "BtnSignUp", signup);

		// LEADERBOARD: the ticket icons, the heart timer, the rows and the user's own row.
		PopPanel board = PopupOf(popups, POPTYPE.LEADERBOARD);
		// Makes five heart sprites, all named _uiActionPoints; the index only sets the count.
		board._uiActionPoints = Enumerable.Range(1, 5).Select(i => Sprite(board.transform, "_uiActionPoints", "heart")).ToArray();
		board.lbActionPoint = Label(board.transform, "lbActionPoint", "");
		board.heartTimer = Label(board.transform, "heartTimer", "");
		board.leaderBoardScroll = New("leaderBoardScroll", board.transform).AddComponent<UIScrollView>();
		board.leaderBoardGrid = New("leaderBoardGrid", board.leaderBoardScroll.transform).AddComponent<UIGrid>();
		// The leaderboard row template has no parent and is marked a prefab by hand. The guild
		// panel reuses it as memberRow, while myLeaderBoard and myRow are live rows on their
		// panels.
		board.leaderBoardPanel = BoardRow(null, "LeaderBoardPanel");
		EngineHost.MarkPrefab(board.leaderBoardPanel.gameObject);
		board.myLeaderBoard = BoardRow(board.transform, "myLeaderBoard");
		guild.grid = New("grid", guild.transform).AddComponent<UIGrid>();
		guild.memberRow = board.leaderBoardPanel;
		guild.myRow = BoardRow(guild.transform, "myRow");
		guild.guildRow = Prefab("LeaderGuildPanel").AddComponent<LeaderGuildPanel>();
		guild.guildRow._uiRank = Label(guild.guildRow.transform, "_uiRank", "");
		guild.guildRow._uiTopRanks = Enumerable.Range(1, 3).Select(i => Sprite(guild.guildRow.transform, "_uiTopRanks", "badge_" + i)).ToArray();
		guild.guildRow._uiScore = Label(guild.guildRow.transform, "_uiScore", "");
		guild.guildRow._uiFace = Sprite(guild.guildRow.transform, "_uiFace", "");
		guild.guildRow._uiBack = Sprite(guild.guildRow.transform, "_uiBack", "row_back");
		GameObject emblems = New("emblems", guild.guildRow.transform);
		// Emblem samples sit in a hidden child, like the face samples of a board row.
		guild.guildRow._uiFaceSamples = Enumerable.Range(1, 3).Select(i => Sprite(emblems.transform, "emblem", "emblem_" + i)).ToArray();
		emblems.SetActive(false);
		// Clicking a guild row calls GuildSelect on the guild panel, with no arguments.
		guild.guildRow.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(guild, "GuildSelect"));
		Button(board.transform, "BtnGoClick", board);

		PopPanel character = PopupOf(popups, POPTYPE.CHARACTER);
		// Makes Faces buttons, named SelectCharacter1 to SelectCharacter4, each passing its face
		// number to SelectCharacter as the only argument.
		for (int face = 1; face <= Faces; face++) Button(character.transform, "SelectCharacter", character, face);

		PopPanel option = PopupOf(popups, POPTYPE.OPTION);
		option.musicToggle = Toggle(option.transform, "OptionSoundOnClick", option);
		option.effectToggle = Toggle(option.transform, "OptionEffectOnClick", option);
		option.option_address = Input(option.transform, "option_address");
		Button(option.transform, "BtnOptionClose", option);
		Button(option.transform, "BtnLogoutClick", option);

		PopPanel notEnough = PopupOf(popups, POPTYPE.NOTENOUGH);
		Label(notEnough.transform, "notice", "Not enough hearts.");
		Button(notEnough.transform, "BtnShop", notEnough);

		PopPanel item = PopupOf(popups, POPTYPE.ITEM);
		// Three slots named equipItemSlot1 to equipItemSlot3, each a sprite with an EquipItemSlot,
		// go to GameManger; the three item buttons below call GameManger too.
		game.equipItemSlots = Enumerable.Range(1, 3).Select(i => Sprite(item.transform, "equipItemSlot" + i, "").gameObject.AddComponent<EquipItemSlot>()).ToArray();
		Button(item.transform, "SelectItemBoom", game);
		Button(item.transform, "SelectItemManifier", game);
		Button(item.transform, "SelectItemClock", game);
		Button(item.transform, "BtnStartClick", item);
	}

	/// <summary>
	/// Sets both the number of character buttons and the number of face samples in each board row,
	/// so the two always match.
	/// </summary>
	const int Faces = 4;

	// A leaderboard row: name, rank or a top-three badge, week score, face.
	static LeaderBoardPanel BoardRow(Transform parent, string name)
	{
		LeaderBoardPanel row = New(name, parent).AddComponent<LeaderBoardPanel>();
		row._uiRank = Label(row.transform, "_uiRank", "");
		row._uiTopRanks = Enumerable.Range(1, 3).Select(i => Sprite(row.transform, "_uiTopRanks", "badge_" + i)).ToArray();
		row._uiUsername = Label(row.transform, "_uiUsername", "");
		row._uiScore = Label(row.transform, "_uiScore", "");
		row._uiFace = Sprite(row.transform, "_uiFace", "");
		row._uiBack = Sprite(row.transform, "_uiBack", "row_back");
		// Dragging on a row's back scrolls the list the row is in.
		row._uiBack.gameObject.AddComponent<UIDragScrollView>();
		GameObject samples = New("faces", row.transform);
		// Face samples 1 to Faces sit in a hidden child.
		row._uiFaceSamples = Enumerable.Range(1, Faces).Select(i => Sprite(samples.transform, "face", "face_" + i)).ToArray();
		samples.SetActive(false);
		return row;
	}

	// A switch button whose look WellemexToggle flips and whose onClick changes the setting.
	static WellemexToggle Toggle(Transform parent, string method, MonoBehaviour target)
	{
		UIButton button = Button(parent, method, target);
		WellemexToggle toggle = button.gameObject.AddComponent<WellemexToggle>();
		toggle.sprite = button.GetComponent<UISprite>();
		// The chained assignment sets the sprite to switch_on, the same as onSprite, so every
		// switch starts by looking on.
		toggle.onSprite = toggle.sprite.spriteName = "switch_on";
		toggle.offSprite = "switch_off";
		return toggle;
	}

	static MainPanel MainPanelOf(Transform parent, MAINPANELTYPE type)
	{
		MainPanel panel = New(type.ToString(), parent).AddComponent<MainPanel>();
		panel.mainType = type;
		panel.gameObject.AddComponent<AudioSource>();
		return panel;
	}

	static T MessagePanel<T>(Transform parent, string name, params string[] buttons) where T : MonoBehaviour
	{
		GameObject go = New(name, parent);
		T panel = go.AddComponent<T>();
		Label(go.transform, "Label", "");
		foreach (string button in buttons) Button(go.transform, button, panel);
		go.SetActive(false);
		return panel;
	}

	static T Popup<T>(Transform parent, POPTYPE type) where T : Popup
	{
		// The popup is named after its type, which PopupOf needs. Every popup opens centered, 600
		// by 800, with no style, and has a close button that calls btnClose_Click.
		T popup = New(type.ToString(), parent).AddComponent<T>();
		popup.type = type;
		popup.style = POPSTYLE.NONE;
		popup.position = POPPOSITION.CENTER;
		popup.scale = new Vector2(600, 800);
		Button(popup.transform, "btnClose_Click", popup);
		return popup;
	}

	public static GameObject New(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	public static UILabel Label(Transform parent, string name, string text)
	{
		UILabel label = New(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	public static UISprite Sprite(Transform parent, string name, string spriteName)
	{
		UISprite sprite = New(name, parent).AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		return sprite;
	}

	public static UIInput Input(Transform parent, string name)
	{
		GameObject go = New(name, parent);
		go.AddComponent<UILabel>();
		return go.AddComponent<UIInput>();
	}

	/// <summary>A button named after the method its onClick calls on the target, and its arguments.</summary>
	public static UIButton Button(Transform parent, string method, MonoBehaviour target, params object[] parameters)
	{
		// The name is the method plus its arguments run together: SelectCharacter with 3 gives
		// SelectCharacter3. Program's click command finds buttons by this name.
		GameObject go = New(method + string.Concat(parameters), parent);
		// Every button shows the sprite "button", which Look treats as the default and leaves out.
		go.AddComponent<UISprite>().spriteName = "button";
		UIButton button = go.AddComponent<UIButton>();
		// With no arguments the delegate keeps null parameters, so Execute invokes the method with
		// none.
		button.onClick.Add(new EventDelegate(target, method) { parameters = parameters.Length == 0 ? null : parameters });
		return button;
	}
}
