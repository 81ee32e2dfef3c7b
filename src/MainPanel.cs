/*
 * Drives the load, main, play and score screens chosen by mainType and routes their buttons to
 * login, game start, shops and sharing. The score path plays a sound, shows the score panel and
 * runs SetScorePanel. SetScorePanel settles gold, score and experience, then wires the confirm
 * button to GoLevelUp or GoMAIN. The per-platform input and label arrays are indexed by casting
 * PlatformManager.platform to int, so each array needs an entry at that position. Login and
 * main-screen navigation are guarded by flags that block repeat presses for one second.
 */
using UnityEngine;
using System.Collections;
using Facebook.MiniJSON;

public class MainPanel : MonoBehaviour {

	public MAINPANELTYPE mainType;

	public UISprite _btnLoadtoMain;
	public UILabel actionLabel;

	public UIInput[] _uiSPIDs;
	public UIInput[] _uiSPPWs;

	public UILabel[] _uiGold;
	public UILabel[] _uiJewel;


	public UILabel _uiLevel;
	public UISprite _uiExp;

	public UILabel _uiScoreLevel;
	public UILabel _uiScoreGold;
	public UILabel _uiScoreTotal;
	public UIButton _uiScoreConfirmBtn;
	
	public GameObject _ScorePanel;
	public LevelUpPanel _LevelUpPanel;

	public GameObject fXlevelUp;
	private int UIEXPMAXSIZE = 200;

	/// <summary>
	/// Set while a login runs and for one second after it, so repeated presses start no second
	/// login.
	/// </summary>
	private bool loginButtonCheck;
	/// <summary>
	/// Set while switching to the main view and for one second after, so double taps cause only one
	/// switch.
	/// </summary>
	private bool chkButton;

	public void Init()
	{
		switch(mainType)
		{
			case MAINPANELTYPE.PLAY :
				StartCoroutine(Singleton<GameManger>.GetInstance.GameStart());
				break;
			case MAINPANELTYPE.MAIN :
				SetMainPanel();
				break;
			case MAINPANELTYPE.LOAD:
                break;
			case MAINPANELTYPE.SCORE :
				AudioClip sound = Resources.Load("Sound/LevelScore") as AudioClip;
				GetComponent<AudioSource>().PlayOneShot(sound);

				// The level-up panel is hidden first so the score panel appears alone even if a
				// previous round left the level-up panel open.
				NGUITools.SetActive(_LevelUpPanel.gameObject, false);
				NGUITools.SetActive(_ScorePanel, true);
 				SetScorePanel();
				break;
		}
	}
	
	//Load Panel
	public void BtnGoClick()
	{
		// Web builds start without spending a ticket. Other platforms must spend one through
		// UseTicket, and a false result opens the not-enough popup instead.
		if (PlatformManager.platform == PLATFORMTYPE.WEB)
		{
			Singleton<PanelManager>.GetInstance.ViewChange(MAINPANELTYPE.PLAY);
			Singleton<GameManger>.GetInstance.GameStart();	
		}
		else if (!TicketAgent.UseTicket())
		{
			PopupManager.OpenPopup(POPTYPE.NOTENOUGH);
		}
		else
		{
			Singleton<PanelManager>.GetInstance.ViewChange(MAINPANELTYPE.PLAY);
			Singleton<GameManger>.GetInstance.GameStart();	
		}
	}
	
	public void BtnLoginClick()
	{
		StartCoroutine(LoginCheck());
	}

	public IEnumerator LoginCheck()
	{
		if (loginButtonCheck)
		{
			yield break;
		}
		loginButtonCheck = true;
		// Credentials come from the input slot for the current platform. The login coroutine is
		// awaited before UserDataBounder.Logged is read.
		yield return StartCoroutine(DataBounder<UserDataBounder>.Instance.Login(_uiSPIDs[(int)PlatformManager.platform].value, _uiSPPWs[(int)PlatformManager.platform].value, false));

		if (UserDataBounder.Logged)
		{
			GoMAIN();
		}
		else
		{
			// On failure the load screen is shown again and both fields of the current platform
			// are cleared.
			Singleton<PanelManager>.GetInstance.ViewChange(MAINPANELTYPE.LOAD);

			_uiSPIDs[(int)PlatformManager.platform].value = string.Empty;
			_uiSPPWs[(int)PlatformManager.platform].value = string.Empty;
		}

		// The guard stays set for one more second after the outcome, which absorbs double taps.
		yield return new WaitForSeconds(1.0f);
		loginButtonCheck = false;
	}

	public void SetID(string _id, string _pw)
	{
		// Writes the given credentials into the current platform's fields, so a later LoginCheck
		// sends them.
		_uiSPIDs[(int)PlatformManager.platform].value = _id;
		_uiSPPWs[(int)PlatformManager.platform].value = _pw;

	}
	
	//Main Panel
	public void SetMainPanel()
	{
		_uiGold[(int)PlatformManager.platform].text = UserDataBounder.user.GetGold.ToString();
		_uiJewel[(int)PlatformManager.platform].text = UserDataBounder.user.GetJewel.ToString();

		_uiLevel.text = LevelAppraiser.Level().ToString();
		// UISprite.fillAmount takes a 0 to 1 fraction, so the experience progress is used
		// directly.
		_uiExp.fillAmount = LevelAppraiser.GetExpProgress();
		
		//start and get guilds		
		Singleton<PanelManager>.GetInstance._GuildPanel.OnPanel();
		
		// A user without a face is sent to character selection first; otherwise the leaderboard
		// opens directly.
		if (!UserDataBounder.user.IsHaveFace)
		{
			PopupManager.OpenPopup(POPTYPE.CHARACTER);
		}
		else
		{
			PopupManager.OpenPopup(POPTYPE.LEADERBOARD);
		}

	}
	
	public void RefreshUserLabel()
	{
		_uiGold[(int)PlatformManager.platform].text = UserDataBounder.user.GetGold.ToString();
		_uiJewel[(int)PlatformManager.platform].text = UserDataBounder.user.GetJewel.ToString();
		
		_uiLevel.text = LevelAppraiser.Level().ToString();
		
		// Ticket counts above five show as an overflow label, so 8 tickets gives "+3". Five or
		// fewer clear the label.
		if (TicketAgent.GetTicketCount() > 5)
		{
			actionLabel.text = string.Format("+{0}", TicketAgent.GetTicketCount() - 5);		
		}
		else
		{
			actionLabel.text = string.Empty;
		}
	}
		
	public void BtnGameStart()
	{
		StartCoroutine(goMain());
	}
	
	public void GoMAIN()
	{
		StartCoroutine(goMain());
	}

	public IEnumerator goMain()
	{
		if (chkButton)
		{
			yield break;
		}
		chkButton = true;
		Singleton<PanelManager>.GetInstance.ViewChange(MAINPANELTYPE.MAIN);
		yield return new WaitForSeconds(1.0f);
		chkButton = false;
	}


	//Score Panel
	public void SetScorePanel()
	{
		// Order matters here. Gold is credited before EndGame and experience are applied, and the
		// local week score is set before UpdateScore saves to the server.
		Secretary.AddLog_GAMEEND();

		// Gold and score are read from static fields that GameManger fills during play.
		int getGold = GameManger.chkGold;
		
		UserDataBounder.user.SetGold(UserDataBounder.user.GetGold + getGold);
		
		bool isBestScore = false;
		bool isWeekScore = false;

		// Level() is read before GetEXP adds experience, so EndGame receives the level the round
		// was played at.
		ScoreRefree.EndGame(GameManger.chkScore, LevelAppraiser.Level(), getGold, out isBestScore, out isWeekScore);
		
		bool isLevelUp = false;
		int levelUpCount = 0;
		// The 110 is passed straight through. isLevelUp decides whether confirming opens level-up
		// or returns to main.
		LevelAppraiser.GetEXP(110, out levelUpCount, out isLevelUp);
		
		// The confirm button is reused every round; clearing it first keeps handlers from earlier
		// rounds from stacking.
		_uiScoreConfirmBtn.onClick.Clear();
		
		if (isLevelUp)
		{
			_uiScoreConfirmBtn.onClick.Add(new EventDelegate(this, "GoLevelUp"));
		}
		else
		{
			_uiScoreConfirmBtn.onClick.Add(new EventDelegate(this, "GoMAIN"));
		}
		
		// The new week score is copied into the user's leaderboard entry, LeaderBoarder.userData
		// and the user record so all three agree.
		PlayerData userPlayer = LeaderBoarder.GetUserPlayerData();
		userPlayer.WeekScore = ScoreRefree.WeekScore;
		
		Debug.Log(ScoreRefree.Score);

		LeaderBoarder.userData.WeekScore = userPlayer.WeekScore;
		UserDataBounder.user.SetWeekScore(userPlayer.WeekScore);
		
		StartCoroutine(UpdateScore(getGold));
	}

	private IEnumerator UpdateScore(int _getGold)
	{
		// The "#,###" format prints 12345 as "12,345" and prints nothing at all for 0.
		_uiScoreLevel.text = string.Format("{0:#,###}", ScoreRefree.LevelScore);
		_uiScoreTotal.text = string.Format("{0:#,###}", ScoreRefree.Score);
		_uiScoreGold.text = string.Format("{0:#,###}", _getGold);
		FacebookManager.score = ScoreRefree.Score;
		
		// The save is awaited, so the leaderboard refresh starts only after it completes.
		yield return StartCoroutine(DataBounder<UserDataBounder>.Instance.UpdateUserData(UserDataBounder.user, ScoreRefree.Score, _getGold));

		StartCoroutine(DataBounder<UserDataBounder>.Instance.LeaderboardRefresh());
	}
		
	public void GoLevelUp()
	{
		AudioClip sound = Resources.Load("Sound/LevelUp") as AudioClip;
		GetComponent<AudioSource>().PlayOneShot(sound);
		
		NGUITools.SetActive(_LevelUpPanel.gameObject, true);
		NGUITools.SetActive(_ScorePanel, false);
		
		// The effect is spawned at world position (3,7,0), rotated 270 degrees about X.
		// BtnLevelupCheck spawns it the same way.
		Instantiate(fXlevelUp, new Vector3(3,7,0), Quaternion.Euler(new Vector3(270, 0, 0)));
	}

	public void BtnLevelupCheck()
	{
		Instantiate(fXlevelUp, new Vector3(3,7,0), Quaternion.Euler(new Vector3(270, 0, 0)));
	}
		
	public void BtnShopCoinClick()
	{
		PopupManager.OpenPopup(POPTYPE.COINSHOP);
	}
	
	public void BtnShopJewelClick()
	{
		PopupManager.OpenPopup(POPTYPE.JEWELSHOP);
	}

	public void BtnShopHeartClick()
	{
		PopupManager.OpenPopup(POPTYPE.HEARTSHOP);
	}

	public void BtnOptionClick()
	{
		// The option popup is seeded with the user's stored address. The same value is kept in
		// option_addressTemp so PopPanel.BtnOptionClose can tell whether it changed.
		PopPanel _panel = PopupManager.OpenPopup(POPTYPE.OPTION) as PopPanel;
		_panel.option_address.value = UserDataBounder.user.BitcoinAddress;
		_panel.option_addressTemp = UserDataBounder.user.BitcoinAddress;
	}
	
	public void BtnMailClick()
	{
		PopupManager.OpenPopup(POPTYPE.MESSAGE);
	}
	
	public void BtnSignUpClick()
	{
		PopupManager.OpenPopup(POPTYPE.SIGNUP);
	}


	public void ShareFacebook()
	{
		// The share route depends on the platform; the web branch does nothing.
		if (PlatformManager.platform == PLATFORMTYPE.DEBUG || PlatformManager.platform == PLATFORMTYPE.IOS)
		{
			Singleton<FacebookController>.GetInstance.PostScreenshot();
		}
		else if (PlatformManager.platform == PLATFORMTYPE.FACEBOOK)
		{
			Singleton<FacebookManager>.GetInstance.FacebookFeed();
		}
		else if (PlatformManager.platform == PLATFORMTYPE.WEB)
		{
		}
	}
	
	public void ShareTwitter()
	{
		if (PlatformManager.platform == PLATFORMTYPE.DEBUG)
		{
			StartCoroutine(Singleton<FacebookManager>.GetInstance.PostTwitScreenshot());
		}
		else if (PlatformManager.platform == PLATFORMTYPE.IOS)
		{
			Singleton<TwitController>.GetInstance.PostScreehShot();
		}
		else if (PlatformManager.platform == PLATFORMTYPE.FACEBOOK)
		{
			// On the Facebook platform the tweet is shared only when Connect returns true.
			if (Singleton<FacebookManager>.GetInstance.Connect())
			{
				Singleton<FacebookManager>.GetInstance.ShareTweet();
			}
		}
		else if (PlatformManager.platform == PLATFORMTYPE.WEB)
		{
		}
	}

	public void InviteWithFacebook()
	{
		Singleton<FacebookController>.GetInstance.AppRequest();
	}
}
