/*
 * Adds the behaviour of several popup kinds on top of Popup: the leaderboard with ticket display,
 * options, item slots, character choice, sign-up, logout and shop routing. Init runs the setup for
 * the current type before base.Init. The leaderboard list is rebuilt by destroying the old rows,
 * waiting for the end of the frame, then instantiating one LeaderBoardPanel per
 * LeaderBoarder.ListPlayers entry. Sign-up validates locally, then checks the ID and inserts the
 * user on the server, with a flag blocking repeats for one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopPanel : Popup
{
	public UILabel lbActionPoint;
	public UISprite[] _uiActionPoints;
	
	public LeaderBoardPanel myLeaderBoard;
	public LeaderBoardPanel leaderBoardPanel;
	public UIScrollView leaderBoardScroll;
	public UIGrid leaderBoardGrid;

	public WellemexToggle musicToggle;
	public WellemexToggle effectToggle;
	
	public UILabel heartTimer;

	public UILabel lvup_Level;

	public UILabel coinPrice;

	public UISprite lvup_Jewel;

	public UIInput signup_id;
	public UIInput signup_pw;
	public UIInput signup_pw_confirm;
	public UIInput signup_address;

	public UIInput option_address;
	public string option_addressTemp;

	/// <summary>
	/// Lets SetOptionPanel sync the toggles only once per instance.
	/// </summary>
	private bool optionButtonSet;

	/// <summary>
	/// Held during IDCheck and for one second after it, so repeat taps start no second check.
	/// </summary>
	private bool btnIDCheck;

	public override void Init()
	{
		switch(type)
		{
		case POPTYPE.LEADERBOARD :
			if (PlatformManager.platform != PLATFORMTYPE.WEB)
			{
				// Non-web builds refresh the ticket timer every 0.21 seconds after a one-second
				// delay; each Init replaces the repeat of the one before.
				CancelInvoke("HeartUpdate");
				InvokeRepeating("HeartUpdate", 1.0f, 0.21f);
			}
			break;

		case POPTYPE.OPTION :
			SetOptionPanel();
			break;

		case POPTYPE.ITEM :
			// Opening the item popup turns every equip slot off first.
			foreach(EquipItemSlot slot in Singleton<GameManger>.GetInstance.equipItemSlots)
			{
				slot.OffSlot();
			}
			break;
			
		case POPTYPE.SIGNUP:
			// Placeholder text is written into the label; BtnSignUp compares against the same MSG
			// strings.
			signup_id.gameObject.GetComponent<UILabel>().text = MSG.SIGNUP_ID;
			signup_pw.gameObject.GetComponent<UILabel>().text = MSG.SIGNUP_PASS;
			signup_pw_confirm.gameObject.GetComponent<UILabel>().text = MSG.SIGNUP_CONFIRM;
			signup_address.gameObject.GetComponent<UILabel>().text = MSG.SIGNUP_ADDRESS;
			break;

		}
		base.Init();
	}

	public void HeartUpdate()
	{
		heartTimer.text = TicketAgent.timerString;

		// Sprite i shows when i is below the ticket count. With 3 tickets, sprites 0 to 2 show and
		// the rest hide.
		for (int i =0; i < _uiActionPoints.Length; i++)
		{
			_uiActionPoints[i].gameObject.SetActive((i < TicketAgent.GetTicketCount()));
		}
	}
	public void SetLeaderBoard()
	{
		int i = 0;

		// On web only the overflow label is cleared; the ticket sprites are left as they are.
		if (PlatformManager.platform == PLATFORMTYPE.WEB)
		{
			lbActionPoint.text = string.Empty;
		}
		else
		{
			foreach(UISprite sprite in _uiActionPoints)
			{
				sprite.gameObject.SetActive((i < TicketAgent.GetTicketCount()));
				i++;
			}
			
			// This uses the same overflow rule as the main screen, so 7 tickets shows "+2".
			if (TicketAgent.GetTicketCount() > 5)
			{
				lbActionPoint.text = string.Format("+{0}", TicketAgent.GetTicketCount() - 5);		
			}
			else
			{
				lbActionPoint.text = string.Empty;
			}
		}
		
		StartCoroutine(SetLeaderBoardList());
	}

	public void SetLevelUpPanel()
	{

	}
	
	public IEnumerator LeaderBoardRemove()
	{
		if (leaderBoardGrid != null)
		{
			// Destroy takes effect only at the end of the frame, so the coroutine waits for it.
			// This way the grid holds only the new rows when it repositions.
			foreach(Transform trans in leaderBoardGrid.gameObject.transform)
			{
				Destroy(trans.gameObject);
			}
			yield return new WaitForEndOfFrame();
		}
	}

	public IEnumerator SetLeaderBoardList()
	{
		yield return StartCoroutine(LeaderBoardRemove());
	
		int i = 0;
				
		foreach(PlayerData _player in LeaderBoarder.ListPlayers)
		{
			// Each row is a copy of the leaderBoardPanel template, parented to the grid.
			LeaderBoardPanel control = NGUITools.AddChild(leaderBoardGrid.gameObject, leaderBoardPanel.gameObject).GetComponent<LeaderBoardPanel>();
			// D3 zero-pads the index, so row 7 becomes "BOARD_007" and name order matches list
			// order for up to 999 rows.
			control.transform.name = "BOARD_" + string.Format("{0:D3}", i) ;
			control.SetPanel(_player, false);
			
			// Dragging a row's background scrolls the list because the row's UIDragScrollView is
			// pointed at leaderBoardScroll.
			control._uiBack.transform.GetComponent<UIDragScrollView>().scrollView = leaderBoardScroll;
			control.ResetRank();
            
			i++;
		}
		leaderBoardGrid.Reposition();
		// After repositioning, the grid is placed at y=144 and the scroll view is reset.
		leaderBoardGrid.transform.localPosition = new Vector3(0f, 144f, 0f);
		leaderBoardScroll.ResetPosition();
		
		// The player's own row is filled last, from LeaderBoarder.userData. isGuild is false, so
		// it shows Rank.
		myLeaderBoard.SetPanel(LeaderBoarder.userData, false);
	}
	
	public void SetOptionPanel()
	{
		if (optionButtonSet)
		{
			return;
		}
		optionButtonSet = true;
		// A toggle is clicked only when its stored setting is off, so it matches that setting when
		// the panel first opens.
		if (!Custodian.IsEffectOn)
		{
			effectToggle.OnClick();
		}

		if (!Custodian.IsSoundOn)
		{
			musicToggle.OnClick();
		}
	}

	public void OptionEffectOnClick()
	{
		Custodian.SwitchEffect();
	}

	public void OptionSoundOnClick()
	{
		Custodian.SwitchSound();
	}
	
	public void BtnGoClick()
	{
		// Web skips the ticket. Elsewhere, a failed UseTicket opens the not-enough popup and stops
		// here.
		if (PlatformManager.platform != PLATFORMTYPE.WEB && !TicketAgent.UseTicket())
		{
			PopupManager.OpenPopup(POPTYPE.NOTENOUGH);
			return;
		}

		PopupManager.ClosePopup(POPTYPE.LEADERBOARD);
		PopupManager.OpenPopup(POPTYPE.ITEM);
	}

	// The CHARACTER popup's face buttons pass their face number.
	public void SelectCharacter(int _face)
	{
		Singleton<PanelManager>.GetInstance.TwoBtnMessage.OnPanel(MSG.CHARACTER_SELECT);
		// On confirm, the face is saved by a coroutine that is not awaited, and the character
		// popup is swapped for the leaderboard.
		Singleton<PanelManager>.GetInstance.TwoBtnMessage.YesEvent += () =>
		{
			StartCoroutine(DataBounder<UserDataBounder>.Instance.SelectUserCharacter(UserDataBounder.user, _face));
			PopupManager.ClosePopup(POPTYPE.CHARACTER);
			PopupManager.OpenPopup(POPTYPE.LEADERBOARD);
		};
	}

	public void BtnStartClick()
	{
		Singleton<PanelManager>.GetInstance._GuildPanel.HidePanel();
		
		Singleton<PanelManager>.GetInstance.ViewChange(MAINPANELTYPE.PLAY);
        btnClose_Click();
	}

	public void BtnSignUp()
	{
		// An input still holding its placeholder text counts as empty: both its value and its
		// label are cleared before validation.
		if (signup_id.value == MSG.SIGNUP_ID)
		{
			UILabel lb = signup_id.gameObject.GetComponent<UILabel>();
			signup_id.value = string.Empty;
			lb.text = string.Empty;
		}

		if (signup_pw.value == MSG.SIGNUP_PASS)
		{
			UILabel lb = signup_pw.gameObject.GetComponent<UILabel>();
			signup_pw.value = string.Empty;
			lb.text = string.Empty;
		}

		if (signup_pw_confirm.value == MSG.SIGNUP_CONFIRM)
		{
			UILabel lb = signup_pw_confirm.gameObject.GetComponent<UILabel>();
			signup_pw_confirm.value = string.Empty;
			lb.text = string.Empty;
		}
	
		if (signup_address.value == MSG.SIGNUP_ADDRESS)
		{
			UILabel lb = signup_address.gameObject.GetComponent<UILabel>();
			signup_address.value = string.Empty;
			lb.text = string.Empty;
		}

		// Checks run in order and only the first failure is reported: ID format, then matching
		// passwords, then password format. Each failure sets enableID to false.
		if (!ValidationMember.IsValidID(signup_id.value))
		{			
			UserDataBounder.enableID = false;
			Popup _popup = PopupManager.OpenPopup(POPTYPE.ONEBUTTON_MESSAGE);
			_popup.lb_event.text = MSG.SIGNUP_WRONGNAMETYPE1;
		}
		else if (signup_pw.value != signup_pw_confirm.value)
		{
			UserDataBounder.enableID = false;
			Popup _popup = PopupManager.OpenPopup(POPTYPE.ONEBUTTON_MESSAGE);
			_popup.lb_event.text = MSG.SIGNUP_WRONGPASSTYPE2;
		}
		else if (!(ValidationMember.IsValidPass(signup_pw.value) && ValidationMember.IsValidPass(signup_pw_confirm.value)))
		{
			UserDataBounder.enableID = false;
			Popup _popup = PopupManager.OpenPopup(POPTYPE.ONEBUTTON_MESSAGE);
			_popup.lb_event.text = MSG.SIGNUP_WRONGPASSTYPE1;
		}
		else
		{
			StartCoroutine(IDCheck());
		}
	}
	

	public IEnumerator IDCheck()
	{
		if (btnIDCheck) { yield break; }
		btnIDCheck = true;

		// The server check sets UserDataBounder.enableID, which decides between inserting the user
		// and showing the name error.
		yield return StartCoroutine(DataBounder<UserDataBounder>.Instance.IDCheck(signup_id.value));

		if (UserDataBounder.enableID)
		{
			yield return StartCoroutine(DataBounder<UserDataBounder>.Instance.InsertUser(signup_id.value, signup_pw.value, signup_address.value));
			// ActivePanel(false) closes the sign-up popup only if it is currently open.
			ActivePanel(false);
		}
		else
		{
			Popup _popup = PopupManager.OpenPopup(POPTYPE.ONEBUTTON_MESSAGE);
			_popup.lb_event.text = MSG.SIGNUP_WRONGNAMETYPE2;
			
			Singleton<PanelManager>.GetInstance.OneBtnMessage.OnPanel(MSG.SIGNUP_WRONGNAMETYPE2);
		}

		yield return new WaitForSeconds(1.0f);
		btnIDCheck = false;
	}

	public void BtnQuitClick()
	{
		Application.Quit();
	}
	
	public void BtnLogoutClick()
	{
		StartCoroutine(Logout());
	}
	
	public IEnumerator Logout()
	{
		// The login values are read from CryptoGrapher into the login panel's fields before
		// CryptoGrapher.DeleteAll wipes that store.
		Singleton<PanelManager>.GetInstance.mainPanels[1].SetID(CryptoGrapher.GetString("IOS_LOGIN_ID"), CryptoGrapher.GetString("IOS_LOGIN_PASS"));

		// The lists are replaced with empty ones and both grids are cleared, each removal awaited,
		// before storage, popups and the view are reset.
		LeaderBoarder.ListPlayers = new List<PlayerData>();
		LeaderBoarder.ListGuild = new List<PlayerData>();
		yield return StartCoroutine(LeaderBoardRemove());
		yield return StartCoroutine(Singleton<PanelManager>.GetInstance._GuildPanel.LeaderBoardListRemove());
		
		CryptoGrapher.DeleteAll();
		
		PopupManager.CloseAllPopup();
		Singleton<PanelManager>.GetInstance.ViewChange(MAINPANELTYPE.LOAD);
		PlayerPrefs.DeleteAll();
		
		// The signed-in user is cleared last, after the view has switched to the load screen.
		UserDataBounder.user = null;
		UserDataBounder.Logged = false;
	}

	public void BtnShop()
	{
		PopupManager.ClosePopup(POPTYPE.NOTENOUGH);
		PopupManager.OpenPopup(POPTYPE.HEARTSHOP);
	}

	public void BtnOptionClose()
	{
		// The address is sent to the server only when it differs from the value captured when the
		// popup opened. The local user record is updated immediately, without waiting for the
		// save.
		if (option_addressTemp != option_address.value)
		{
			StartCoroutine(DataBounder<UserDataBounder>.Instance.InsertBitcoinAddress(UserDataBounder.user.UserID, option_address.value));
			UserDataBounder.user.BitcoinAddress = option_address.value;
		}

		btnClose_Click();
	}
}
