/*
 * Runs one timed round and the item purchases that come before it. At startup it shows the guide
 * on first launch and tries a stored login. The Select methods charge gold and mark an equip slot
 * for each chosen item. GameStart creates the play object, then polls every 0.1 s to update score,
 * boom bar and timer. Near the end it offers one extension by freezing time scale, then plays the
 * closing sequence, opens the score panel and destroys the play object. `startTime` is shared
 * state: yesAddSecond shifts it to extend the clock.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FBManager;

public class GameManger : Singleton<GameManger>
{
    /// <summary>
    /// Captured once in Start so that GameStart can restore both bars to full width at the start of
    /// every round.
    /// </summary>
    private static int BarTimerWidth = 0;
    private static int BarBoomWidth = 0;

	/// <summary>
	/// Ensures the near-end sound plays at most once per round; GameStart clears it.
	/// </summary>
	private static bool nearTimeCheck = false;
    public static bool IsPlaying = false;

    public GameObject PlayOBJ;
    public GameObject Loading;
    public BoomBar boomBar;
    public UISprite bar_timer;
    public UISprite bar_boom;
    public UILabel lb_score;
    public UISprite[] spritesPosition;
    public UISprite[] spritesSparkes;
    public EquipItemSlot[] equipItemSlots;
    public UIPanel panelGuide;
    public AudioSource EffectSound;
    public AudioSource NearSound;
    public AudioClip SoundStart;
    public GameObject spriteStart;
    public GameObject spriteLastboom;
    public GameObject spriteTimeOver;
    public GameObject spritePause;

	public GameObject btnExit;

	private MatchMaker match;

	private GameObject matchBox;

    #region ItemBoom
    public UISprite itemBoomCurver;
	public UISprite btnItemBoom;
    #endregion

    #region Pause
    private bool pauseFlag = false;
    #endregion

    /// <summary>
    /// Final score and gold, copied in TimeGameEnd and zeroed at the start of each round.
    /// </summary>
    public static int chkScore = 0;
	public static int chkGold = 0;

	/// <summary>
	/// Prices are in gold; each one is charged on selection and refunded on deselection.
	/// </summary>
	private int PRICE_ITEM_BOOM = 1000;
	private int PRICE_ITEM_MANIFIER = 1000;
	private int PRICE_ITEM_CLOCK = 2000;
	
	#region itemClock
	/// <summary>
	/// Each item keeps a selected flag and the index of the slot it took, so deselecting can refund
	/// it and clear that same slot.
	/// </summary>
	private bool selectitemBoom = false;
	private int selectBoomPos = 0;
	private bool selectitemManifier = false;
	private int selectManifierPos = 0;
	private bool selectitemClock = false;
	private int selectClockPos = 0;
	#endregion

	private static string TUTORIAL_LOGO = "tutoriallogo";

	#region Timer
	/// <summary>
	/// Round length in seconds; nearTime is the final stretch during which the warning sound
	/// starts.
	/// </summary>
	private float gameTime = 60f;
	private float nearTime = 10f;
	public UILabel TimerLabel;
	/// <summary>
	/// startTime holds the Time.time value at round start, and flowTime is the elapsed time
	/// measured from it.
	/// </summary>
	private float startTime = 0f;
	private float flowTime = 0f;
    #endregion

	private bool nearTimeOn = false;
	private bool nearFlag = false;
    void Awake()
    {

    }

    void Start()
    {
		Loading.SetActive (false);

		// The key is written right after this check, so the guide appears only when the key was
		// absent, that is on the first launch.
		if (PlayerPrefs.HasKey (TUTORIAL_LOGO))
		{
			panelGuide.gameObject.SetActive(false);
		}
		else
		{
			panelGuide.gameObject.SetActive(true);
		}

		PlayerPrefs.SetString (TUTORIAL_LOGO, "SEEN");

		BarTimerWidth = bar_timer.width;
		BarBoomWidth = bar_boom.width;

        // With stored credentials the WAIT panel stays up while Login runs; otherwise the LOAD
        // panel is shown at once.
        if (CryptoGrapher.HasKey("IOS_LOGIN_ID") && CryptoGrapher.HasKey("IOS_LOGIN_PASS"))
        {
            PanelManager.GetInstance.ViewChange(MAINPANELTYPE.WAIT);
            StartCoroutine(Login(CryptoGrapher.GetString("IOS_LOGIN_ID"), CryptoGrapher.GetString("IOS_LOGIN_PASS")));
        }
        else
        {
            PanelManager.GetInstance.ViewChange(MAINPANELTYPE.LOAD);
        }
    }

    /// <summary>
    /// Waits for the login coroutine to finish, then picks START or LOAD according to
    /// `UserDataBounder.Logged`.
    /// </summary>
    IEnumerator Login(string _id, string _pw)
    {
        yield return StartCoroutine(UserDataBounder.Instance.Login(_id, _pw, false));

        if (UserDataBounder.Logged)
        {
            PanelManager.GetInstance.ViewChange(MAINPANELTYPE.START);
        }
        else
        {
            PanelManager.GetInstance.ViewChange(MAINPANELTYPE.LOAD);
        }
    }

    // ボム1発
    public void BtnBoomClick()
    {
		// Needs `match` to be set, so it only works after GameStart has created the play object.
		match.AddItemBoom();
        btnItemBoom.gameObject.SetActive(false);
    }

	/// <summary>
	/// Acts as a toggle. If the item is not selected and gold is short, it returns without changing
	/// anything. Example: with 1500 gold, the first call leaves 500 and fills a slot; the second
	/// call restores 1500 and clears that slot. If no slot is free, the price is still taken and
	/// selectBoomPos keeps its previous index.
	/// </summary>
	public void SelectItemBoom()
	{
		if (!selectitemBoom)
		{
			if (UserDataBounder.user.GetGold < PRICE_ITEM_BOOM)
			{
				return;
			}

			UserDataBounder.user.AddGold (-PRICE_ITEM_BOOM);

			for (int i = 0; i < equipItemSlots.Length; i++)
			{
				if (!equipItemSlots[i]._State)
				{
					selectBoomPos = i;
					equipItemSlots[selectBoomPos].OnSlot ("item_bomb");
					break;
				}
			}
		}
		// The flag is not flipped until the end, so right after a purchase this test still sees
		// false; only one of the two branches runs per call.
		if (selectitemBoom)
		{
			UserDataBounder.user.AddGold (PRICE_ITEM_BOOM);
			equipItemSlots[selectBoomPos].OffSlot ();
		}

		selectitemBoom = !selectitemBoom;
		PanelManager.GetInstance.RefreshUserPanel ();
	}
	
	/// <summary>
	/// Same toggle pattern as SelectItemBoom, with its own flag, slot index and price.
	/// </summary>
	public void SelectItemManifier()
	{
		if (!selectitemManifier)
		{
			if (UserDataBounder.user.GetGold < PRICE_ITEM_MANIFIER)
			{
				return;
			}
			
			UserDataBounder.user.AddGold (-PRICE_ITEM_MANIFIER);

			for (int i = 0; i < equipItemSlots.Length; i++)
			{
				if (!equipItemSlots[i]._State)
				{
					selectManifierPos = i;
					equipItemSlots[selectManifierPos].OnSlot ("item_magnifier");
					break;
				}
			}
		}
		if (selectitemManifier)
		{
			UserDataBounder.user.AddGold (PRICE_ITEM_MANIFIER);
			equipItemSlots[selectManifierPos].OffSlot ();
		}
		selectitemManifier = !selectitemManifier;
		PanelManager.GetInstance.RefreshUserPanel ();
	}
	
	/// <summary>
	/// Same toggle pattern, at the higher clock price.
	/// </summary>
	public void SelectItemClock()
	{
		if (!selectitemClock)
		{
			if (UserDataBounder.user.GetGold < PRICE_ITEM_CLOCK)
			{
				return;
			}
			
			UserDataBounder.user.AddGold (-PRICE_ITEM_CLOCK);

			for (int i = 0; i < equipItemSlots.Length; i++)
			{
				if (!equipItemSlots[i]._State)
				{
					selectClockPos = i;
					equipItemSlots[selectClockPos].OnSlot ("item_clock");
					break;
				}
			}
		}
		if (selectitemClock)
		{
			UserDataBounder.user.AddGold (PRICE_ITEM_CLOCK);
			equipItemSlots[selectClockPos].OffSlot ();
		}
		selectitemClock = !selectitemClock;
		PanelManager.GetInstance.RefreshUserPanel ();
	}

    public void GamePause()
    {
        if (!pauseFlag)
        {
            pause();
        }
        else
        {
            resume();
        }
    }

    public void PlayEffectSound()
    {

    }

    /// <summary>
    /// Clears every selection flag and slot but refunds no gold.
    /// </summary>
    public void AllSlotDisable()
    {
        selectitemBoom = false;
        selectitemClock = false;
        selectitemManifier = false;

        for (int i = 0; i < equipItemSlots.Length; i++)
        {
            equipItemSlots[i].OffSlot();
        }
    }

    void resumeTimeScale()
    {
        Time.timeScale = 1;
    }

    /// <summary>
    /// Costs one jewel. Moving startTime 10 s later lowers flowTime by 10 s, and restoring time
    /// scale releases the loop that GameStart froze.
    /// </summary>
    void yesAddSecond()
    {

		if (UserDataBounder.user.GetJewel >= 1)
		{
			UserDataBounder.user.SetJewel(UserDataBounder.user.GetJewel - 1);

            startTime += 10f;
            Time.timeScale = 1;

        }
        else
        {
            PanelManager.GetInstance.OneBtnMessage.OnPanel("You don't have 1 jewel");
            // The handler is added with += each time this branch runs.
            PanelManager.GetInstance.OneBtnMessage.OkEvent += resumeTimeScale;
        }


    }

    void noAddSecond()
    {

        resumeTimeScale();

    }
    #region Game

	

    public IEnumerator GameStart()
    {
		
		// Limits the extension offer to once per round.
		bool continueFlag = false;
		
        // On every platform except WEB, user data is saved as the round starts.
        if (PlatformManager.platform != PLATFORMTYPE.WEB)
        {
            StartCoroutine(UserDataBounder.Instance.UpdateUserData(UserDataBounder.user));
        }

		ScoreRefree.StartGame ();

		Secretary.AddLog_GAMESTART ();
        btnExit.SetActive(false);

        spriteStart.SetActive(false);
        spriteLastboom.SetActive(false);
        spriteTimeOver.SetActive(false);

        IsPlaying = true;

		nearTimeCheck = false;
		nearTimeOn = false;

        lb_score.text = string.Empty;
        chkScore = chkGold = 0;

        bar_timer.width = BarTimerWidth;
        bar_boom.width = BarBoomWidth;

        boomBar.ResetBar();

        // Each round gets a fresh play object, which is destroyed at the end of GameStart.
        matchBox = Instantiate(PlayOBJ, Vector3.zero, Quaternion.identity) as GameObject;
        match = matchBox.GetComponent<MatchMaker>();
		match.isPlaySound = Custodian.IsEffectOn;
        match.SetGame(bar_boom.width);



        EffectSound.PlayOneShot(SoundStart);
		// The match starts only after the one-second start sprite has finished.
		yield return StartCoroutine(TimeStart());
		match.GameStart();

        //ボムアイテム
        if (selectitemBoom)
        {
            // Clearing the flag before use means the check after the round finds it false, so the
            // consumed item is not refunded.
            selectitemBoom = false;
            BtnBoomClick();
        }
        else
        {
            btnItemBoom.gameObject.SetActive(false);
        }

        //マグニファイアアイテム
        if (selectitemManifier)
        {
            selectitemManifier = false;
            //ヒントを少し短縮に設定
            match.hintDealay = 1f;
            match.AddItemRandom();
        }

        //呼応時計を追加
        match.SelectedClock = selectitemClock;
		selectitemClock = false;

        startTime = Time.time;
        flowTime = 0f;
        
		StartCoroutine(WatchMender.TimerStart(bar_timer.width));
		TimerLabel.text = ((int)gameTime).ToString ();

        // WaitForSeconds runs on scaled time, so this loop stalls while time scale is 0, whether
        // from pause or from the extension dialog.
        while (flowTime < gameTime)
        {
            lb_score.text = string.Format("{0}", MatchMaker.score);
			
			// The pang ratio is clamped into 0..1 by Lerp; for example, 30 of 60 booms gives a
			// fill of 0.5.
			boomBar.Progresive(Mathf.Lerp(0f, 1f, (float)MatchMaker.pang / MatchMaker.boomCount));
            MatchMaker.IsPlay = true;

            // Uses the flowTime from the previous pass, because flowTime is updated on the next
            // line.
            bar_timer.fillAmount = Mathf.Lerp(1f, 0f, flowTime / gameTime);
			flowTime = Time.time - startTime;

			//あと10秒フラグだと効果音がなる。
			//이펙트음 (효과음)
			if (flowTime > (gameTime - nearTime) && !nearTimeCheck)
			{
				nearTimeCheck = true;
				if (match._nearTimeSound != null && match.isPlaySound)
				{
					NearSound.Play ();
				}
			}
			// The cast truncates, so 9.7 s remaining shows as 9.
			TimerLabel.text = ((int)(gameTime - flowTime)).ToString();

			//10秒延長を確認
			if(!continueFlag && (gameTime - flowTime) < 0.2f){
				
				continueFlag = true;
				
				PanelManager.GetInstance.TwoBtnImgMessage.OnPanel(MSG.GAME_ADDSECOND);
				PanelManager.GetInstance.TwoBtnImgMessage.YesEvent += yesAddSecond;
				PanelManager.GetInstance.TwoBtnImgMessage.NoEvent += noAddSecond;
				Time.timeScale = 0;
			}		
			
            yield return new WaitForSeconds(0.1f);

        }
        // _IsPause reports true while the closing sequence runs.
        pauseFlag = true;
        yield return StartCoroutine(TimeLastPang());
        pauseFlag = false;
        MatchMaker.IsPlay = false;

        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(TimeGameEnd());

        IsPlaying = false;

        // Refunds the boom only if it is still selected at this point.
        if (selectitemBoom)
        {
            SelectItemBoom();
        }

        yield return new WaitForSeconds(0.5f);

		PanelManager.GetInstance.ViewChange(MAINPANELTYPE.SCORE);
		
        System.GC.Collect();
		// The match is ended before its host object is destroyed.
		match.GameEnd();
        match = null;
        Destroy(matchBox.gameObject);
    }

    IEnumerator TimeStart()
    {

        NGUITools.SetActive(spriteStart, true);
        yield return new WaitForSeconds(1f);
        NGUITools.SetActive(spriteStart, false);
        
    }
    IEnumerator TimeLastPang()
    {
		if (match._lastPangSound != null && match.isPlaySound)
		{
			EffectSound.PlayOneShot (match._lastPangSound);
		}
        yield return StartCoroutine(spriteLastCoroutine());
		yield return StartCoroutine(match.LastCoroutine ());
    }

    IEnumerator spriteLastCoroutine()
    {
        spriteLastboom.SetActive(true);
        yield return new WaitForSeconds(0.7f);
        spriteLastboom.SetActive(false);
    }

    IEnumerator TimeGameEnd()
    {
        chkScore = MatchMaker.score;
        chkGold = MatchMaker.gold;

        if (match._timerOverSound != null && match.isPlaySound)
        {
            EffectSound.PlayOneShot(match._timerOverSound);
        }
		//시간종료
        spriteTimeOver.SetActive(true);

        yield return new WaitForSeconds(4f);
    }

    #endregion

    #region Pause
    /// <summary>
    /// Remembers whether NearSound was playing, so that resume restarts it only in that case.
    /// </summary>
    private void pause()
    {
        pauseFlag = true;
        Time.timeScale = 0;
        EffectSound.Pause();
        if (NearSound.isPlaying)
        {
            nearFlag = true;
            NearSound.Pause();
        }
        NGUITools.SetActive(spritePause, true);
    }

    private void resume()
    {
        pauseFlag = false;
        Time.timeScale = 1;
        EffectSound.Play();
        if (nearFlag)
        {
            nearFlag = false;
            NearSound.Play();
        }
        NGUITools.SetActive(spritePause, false);
    }

    public bool _IsPause { get { return pauseFlag; } }

    #endregion

    void Update()
    {
		// Either Escape or Space opens the quit popup.
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space)){
			
			PopupManager.OpenPopup(POPTYPE.QUIT);
		}

    }

    /// <summary>
    /// Lets other code read or move the round's start reference, which shifts the remaining time.
    /// </summary>
    public float _StartTime { get { return startTime; } set { startTime = value; } }

	public void OpenBitcoinLink()
	{
		//Buy bit coin
        if (PlatformManager.platform == PLATFORMTYPE.WEB || PlatformManager.platform == PLATFORMTYPE.ANDROID)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=piuk.blockchain.android&hl=en");
        }
        else if (PlatformManager.platform == PLATFORMTYPE.IOS)
        {
            Application.OpenURL("https://itunes.apple.com/us/app/blockchain-bitcoin-wallet/id493253309?mt=8");
        }
        
	}
}
