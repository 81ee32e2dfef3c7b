// Creates, in code, the scene's objects that the game's jobs use, with their fields set as the
// scene would set them. It calls no game method: the engine stand-in makes Unity's calls.
using System.Linq;
using UnityEngine;

public static class SceneBuilder
{
	static readonly int Platforms = System.Enum.GetValues(typeof(PLATFORMTYPE)).Length;

	public static void Build()
	{
		EngineHost.BeginScene();

		Camera mainCamera = New("Main Camera", null).AddComponent<Camera>();
		Camera uiCamera = New("UI Camera", null).AddComponent<Camera>();
		Camera facebookCamera = New("UI Facebook Camera", null).AddComponent<Camera>();

		GameObject services = New("TeamSummoner", null);
		services.AddComponent<TeamSummoner>();
		services.GetComponent<Custodian>().getAudioBGM = services.AddComponent<AudioSource>();

		GameObject root = New("UI Root", null);
		GameManger game = New("GameManger", root.transform).AddComponent<GameManger>();
		PanelManager panels = New("PanelManager", root.transform).AddComponent<PanelManager>();
		PlatformManager platforms = New("PlatformManager", root.transform).AddComponent<PlatformManager>();
		UserDataBounder bounder = New("UserDataBounder", root.transform).AddComponent<UserDataBounder>();
		New("AdmobManager", root.transform).AddComponent<AdmobManager>();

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
		panels.mainPanels = order.Select(t => MainPanelOf(root.transform, t)).ToArray();
		MainPanel start = panels.mainPanels[0], load = panels.mainPanels[1], main = panels.mainPanels[2];
		MainPanel play = panels.mainPanels[3];

		Label(panels.mainPanels[5].transform, "wait", "Please wait...");
		Button(start.transform, "BtnGameStart", start);

		// LOAD: one login panel a platform, with its own ID and password inputs.
		platforms.loginPanel = new UIPanel[Platforms];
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

		// MAIN: one money panel a platform, the level, the shops, options, sharing.
		platforms.gamePanel = new UIPanel[Platforms];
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
		bounder.coinPrice = Label(main.transform, "coinPrice", "");
		bounder.returnPanel = main;
		Button(main.transform, "BtnShopCoinClick", main);
		platforms.buyJewelPanel = New("buyJewelPanel", main.transform).AddComponent<UIPanel>();
		Button(platforms.buyJewelPanel.transform, "BtnShopJewelClick", main);
		Button(main.transform, "BtnShopHeartClick", main);
		Button(main.transform, "BtnOptionClick", main);
		Button(main.transform, "BtnMailClick", main);
		platforms.shares = new[] { Button(main.transform, "ShareFacebook", main).GetComponent<UISprite>(),
			Button(main.transform, "ShareTwitter", main).GetComponent<UISprite>() };
		Button(main.transform, "InviteWithFacebook", main);
		Button(main.transform, "OpenBitcoinLink", game);

		// PLAY: the round's timer and boom bars.
		game.bar_timer = Sprite(play.transform, "bar_timer", "bar_timer");
		game.bar_boom = Sprite(play.transform, "bar_boom", "bar_boom");
		game.TimerLabel = Label(play.transform, "TimerLabel", "");
		game.lb_score = Label(play.transform, "lb_score", "");

		// The guild panel beside MAIN, the message panels on top.
		panels._GuildPanel = New("GuildPanel", root.transform).AddComponent<GuildPanel>();
		panels.OneBtnMessage = MessagePanel<OneButtonMessagePanel>(root.transform, "OneBtnMessage", "Ok");
		panels.TwoBtnMessage = MessagePanel<TwoButtonMessagePanel>(root.transform, "TwoBtnMessage", "Yes", "No");
		panels.TwoBtnImgMessage = MessagePanel<TwoButtonImageMessagePanel>(root.transform, "TwoBtnImgMessage", "Yes", "No");
		panels.OneBtnMessage.Label = panels.OneBtnMessage.GetComponentInChildren<UILabel>();
		panels.TwoBtnMessage.Label = panels.TwoBtnMessage.GetComponentInChildren<UILabel>();
		panels.TwoBtnImgMessage.Label = panels.TwoBtnImgMessage.GetComponentInChildren<UILabel>();

		BuildPopups(New("PopupManager", root.transform).AddComponent<PopupManager>().transform, game);

		EngineHost.EndScene();
	}

	static void BuildPopups(Transform parent, GameManger game)
	{
		PopPanel quit = Popup<PopPanel>(parent, POPTYPE.QUIT);
		Label(quit.transform, "question", "Do you want to quit?");
		Button(quit.transform, "BtnQuitClick", quit);

		PopPanel message = Popup<PopPanel>(parent, POPTYPE.ONEBUTTON_MESSAGE);
		message.isEvent = true;
		message.lb_event = Label(message.transform, "lb_event", "");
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

	/// <summary>A button named after the method its onClick calls on the target.</summary>
	public static UIButton Button(Transform parent, string method, MonoBehaviour target)
	{
		GameObject go = New(method, parent);
		go.AddComponent<UISprite>().spriteName = "button";
		UIButton button = go.AddComponent<UIButton>();
		button.onClick.Add(new EventDelegate(target, method));
		return button;
	}
}
