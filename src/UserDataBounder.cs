/*
 * Keeps the logged-in player's state in static fields and syncs it with a game server through
 * coroutines. Each request builds a form dictionary that always carries an SQLTYPE key. It sends
 * the form with GetDatabyXMLbyIOS on iOS or GetDatabyXML elsewhere, and a callback stores the
 * reply in a local XmlNode. Login builds a new PangUser from the USERINFO attributes, seeds
 * LevelAppraiser and ScoreRefree, then starts LeaderboardRefresh. LeaderboardRefresh updates the
 * user, starts TicketAgent outside the web build and rebuilds the LeaderBoarder lists. Most other
 * calls read the static user, so they need a completed Login first, while GetCoinValue polls a
 * price for the component's whole life.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
public class UserDataBounder : DataBounder<UserDataBounder>
{
    /// <summary>
    /// Set true only at the end of a successful Login and reset in Start; it blocks repeat logins
    /// and gates the refresh on focus.
    /// </summary>
    public static bool Logged;
    /// <summary>
    /// Shared profile, null until Login parses a reply; LeaderboardRefresh, GuildJoin,
    /// SelectUserCharacter and InsertBitcoinAddress all dereference it.
    /// </summary>
    public static PangUser user = null;
    /// <summary>
    /// Latest price from GetCoinValue, rounded to two decimals; stays 0 until the first poll
    /// succeeds.
    /// </summary>
    public static float bitCoinValue = 0;
	public static bool forDebug;
	public MainPanel returnPanel;
	public UILabel coinPrice;
	/// <summary>
	/// Result of the last IDCheck, true only when the server reports HAVE as "0"; a null reply
	/// leaves the previous value.
	/// </summary>
	public static bool enableID = false;

    void Start()
    {
        Logged = false;
        // Runs until the component is destroyed; the first request fires at once because the timer
        // starts at its threshold.
        StartCoroutine(GetCoinValue());
    }

    public IEnumerator Login(string _id, string _pw, bool _isFacebook)
    {
        // A second call while logged in does nothing, not even the loading overlay.
        if (Logged)
        {
            yield break;
        }

        // ---------- Loading
        Singleton<GameManger>.GetInstance.Loading.SetActive(true);

        // --------------
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
		
		dictionary.Add("userid", _id);
		dictionary.Add("userpw", _pw);
		
		// Facebook only changes SQLTYPE here and, below, the endpoint on Android and iOS; other
		// platforms keep the default endpoint.
		if(_isFacebook)
		{
			dictionary.Add("SQLTYPE", "FACEBOOKLOGIN");
		}
		else
		{
			dictionary.Add("SQLTYPE", "LOGIN");
		}
		
		string connectURL = "https://api.example/bitGameMobile/puzzle/game_pang_login_insert2.asp";

		if(_isFacebook)
		{ 
			switch( PlatformManager.platform )
			{
				case PLATFORMTYPE.ANDROID:
					connectURL = "https://api.example/bitGameMobile/puzzle/game_pang_facebooklogin_insert.asp";
					break; 

				case PLATFORMTYPE.IOS: 
					connectURL = "https://api.example:58428/bitGameMobile/puzzle/game_pang_facebooklogin_insert2.asp";
					break; 
			}
		}

        XmlNode dataNode = null;

        // id, pw Exist Check
        if ( !string.IsNullOrEmpty(_id) && !string.IsNullOrEmpty(_pw) )
        {
            if( PlatformManager.platform == PLATFORMTYPE.IOS )
                yield return StartCoroutine( GetDatabyXMLbyIOS(dictionary, (XmlNode value) => { dataNode = value; }, connectURL) );
            else
                yield return StartCoroutine( GetDatabyXML(dictionary, (XmlNode value) => { dataNode = value; }, connectURL) );

            if (dataNode != null)
            {
                // A reply with no child nodes counts as a failed login; DATA_COMPLETE is an
                // inherited field that other requests also overwrite.
                DATA_COMPLETE = (dataNode.ChildNodes.Count > 0);
                if (DATA_COMPLETE)
                {
                    // Every attribute read below must be present and parse; a missing one or a
                    // non-numeric value throws and ends the coroutine before Logged is set.
                    XmlNode userNode = dataNode.SelectSingleNode("USERINFO");
                    user = new PangUser();
                    user.UserPass = _pw;
                    user.UserSeq = int.Parse(userNode.Attributes.GetNamedItem("SEQ").InnerText);
                    user.SetActionPoint(int.Parse(userNode.Attributes.GetNamedItem("ACTIONPOINT").InnerText));
                    user.SetGold(int.Parse(userNode.Attributes.GetNamedItem("GOLD").InnerText));
                    user.SetJewel(int.Parse(userNode.Attributes.GetNamedItem("JEWEL").InnerText));
                    user.SetLevel(int.Parse(userNode.Attributes.GetNamedItem("LEVEL").InnerText));
                    user.SetExperience(int.Parse(userNode.Attributes.GetNamedItem("EXP").InnerText));
                    user.SetBestScore(int.Parse(userNode.Attributes.GetNamedItem("BESTSCORE").InnerText));
                    user.SetWeekScore(int.Parse(userNode.Attributes.GetNamedItem("WEEKSCORE").InnerText));
                    user.SetUserInfo(int.Parse(userNode.Attributes.GetNamedItem("SEQ").InnerText), userNode.Attributes.GetNamedItem("NAME").InnerText, userNode.Attributes.GetNamedItem("NAME").InnerText, string.Empty, string.Empty, 0);
                    user.SetLoggedDateNow(DateTime.Parse( userNode.Attributes.GetNamedItem("DATE").InnerText ));
                    user.SetLoggedDateBefore(DateTime.Parse( userNode.Attributes.GetNamedItem("LOGDATE").InnerText ));
                    user.FaceSeq = int.Parse(userNode.Attributes.GetNamedItem("FACE").InnerText);
                    user.GuildSeq = int.Parse(userNode.Attributes.GetNamedItem("GUILD").InnerText);
                    // Membership is derived from the number: GUILD "0" gives no guild, "15" gives
                    // a guild.
                    user.IsHaveGuild = user.GuildSeq > 0;
                    // Only the exact value 1 counts, so "2" gives false.
                    user.IsHaveFace = (int.Parse(userNode.Attributes.GetNamedItem("HAVEFACE").InnerText) == 1);
                    user.BitcoinAddress = userNode.Attributes.GetNamedItem("BITCOIN").InnerText;
					user.Rank = int.Parse(userNode.Attributes.GetNamedItem("RANK").InnerText);
                    
                    // Credentials are stored through CryptoGrapher only after a full parse, so
                    // failed attempts leave the stored pair unchanged.
                    CryptoGrapher.SetString("IOS_LOGIN_ID", _id);
                    CryptoGrapher.SetString("IOS_LOGIN_PASS", _pw);

                    // Seeds the level and score trackers from server values; the full
                    // UpdateUserData reads level, experience and scores back from them.
                    LevelAppraiser.Summon(user.GetLevel, user.GetExperience);
                    ScoreRefree.Summon(user.GetBestScore, user.GetWeekScore);
					// Not awaited, so Logged becomes true before the leaderboard reply arrives.
					StartCoroutine( LeaderboardRefresh() );
                    Logged = true;
                }
            }
        }

        // ---------- Loading Off
        Singleton<GameManger>.GetInstance.Loading.SetActive(false);
    }

	/// <summary>
	/// Needs a non-null user; it runs after Login, after SelectUserCharacter and whenever the app
	/// regains focus while logged in.
	/// </summary>
	public IEnumerator LeaderboardRefresh()
    {
        string connectURL = ServerAddress + "game_pang_leaderboard.asp";

        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary.Add( "userseq", user.UserSeq.ToString() );
        dictionary.Add("SQLTYPE", "LEADERBOARD");

        XmlNode dataNode = null;
        if( PlatformManager.platform == PLATFORMTYPE.IOS )
            yield return StartCoroutine( GetDatabyXMLbyIOS(dictionary, (XmlNode value) => { dataNode = value; }, connectURL) );
        else
            yield return StartCoroutine( GetDatabyXML(dictionary, (XmlNode value) => { dataNode = value; }, connectURL) );

        if (dataNode != null)
        {
            DATA_COMPLETE = (dataNode.ChildNodes.Count > 0);
			if( DATA_COMPLETE )
            {
                XmlNode userNode = dataNode.SelectSingleNode("USERINFO");
                user.SetActionPoint(int.Parse(userNode.Attributes.GetNamedItem("ACTIONPOINT").InnerText));
                user.SetLoggedDateNow(DateTime.Parse(userNode.Attributes.GetNamedItem("DATE").InnerText));
                user.SetLoggedDateBefore(DateTime.Parse(userNode.Attributes.GetNamedItem("LOGDATE").InnerText));
                user.Rank = int.Parse(userNode.Attributes.GetNamedItem("RANK").InnerText);
                user.GuildRank = int.Parse(userNode.Attributes.GetNamedItem("GUILDRANK").InnerText);
                user.SetWeekScore(int.Parse(userNode.Attributes.GetNamedItem("WEEKSCORE").InnerText));

                // ACTIONTIME is read only outside the web build, where TicketAgent gets the two
                // log dates, action points and that time.
                if( PlatformManager.platform != PLATFORMTYPE.WEB )
                {
                    int actiontime = int.Parse(userNode.Attributes.GetNamedItem("ACTIONTIME").InnerText);
                    TicketAgent.Summon(user.GetLoggedDateBefore, user.GetLoggdeDateNow, user.GetActionPoint, actiontime);
                    // Every successful refresh starts another StartTicketCheck coroutine.
                    StartCoroutine( TicketAgent.StartTicketCheck() );
                }
                
                // Leaderboard lists are rebuilt only when the reply has children; otherwise the
                // previous lists remain.
                SetLeaderBoard(dataNode);
            }
        }
   }

	/// <summary>
	/// Order matters: guild list, then guild members, then players, then the own entry, and the
	/// popup is refreshed last from the finished data.
	/// </summary>
	public void SetLeaderBoard(XmlNode _dataNode)
	{
		AddGuildData( _dataNode );
		// Without a guild ListFriends is not reset and keeps whatever it held before.
		if( user.IsHaveGuild )
		{
			AddFriendsData( _dataNode );
		}

		XmlNodeList nodeList_leader = _dataNode.SelectNodes("PLAYERS");
		// Replaced rather than appended, so each PLAYERS row appears once per refresh.
		LeaderBoarder.ListPlayers = new List<PlayerData>(); 
		
		foreach ( XmlNode node in nodeList_leader) 
		{
			PlayerData _player = new PlayerData();
			_player.ItsMe = false;
			_player.Level = int.Parse(node.Attributes.GetNamedItem("LEVEL").InnerText);
			_player.UserName = node.Attributes.GetNamedItem("NAME").InnerText;
			_player.WeekScore = int.Parse(node.Attributes.GetNamedItem("SCORE").InnerText);
			_player.FaceSeq = int.Parse(node.Attributes.GetNamedItem("FACE").InnerText);
            
			LeaderBoarder.ListPlayers.Add(_player);
		}

		// The player's own entry comes from user, with Rank as overall rank and Rank2 as the guild
		// rank.
		LeaderBoarder.Summon(new PlayerData() { 
			BestScore = user.GetBestScore,
			ItsMe = true,
			Level = user.GetLevel, 
			UserName = user.UserName, 
			WeekScore = user.GetWeekScore,
			Rank = user.Rank,
			Rank2 = user.GuildRank,
			FaceSeq = user.FaceSeq
		});
		
		(PopupManager.popupList[POPTYPE.LEADERBOARD] as PopPanel).SetLeaderBoard();
	}
    
	/// <summary>
	/// GUILD rows describe guilds: SCORE becomes WeekScore, PERSON becomes Population, and SEQ
	/// fills both FaceSeq and UserSeq.
	/// </summary>
	public void AddGuildData( XmlNode _dataNode )
	{
		LeaderBoarder.ListGuild = new List<PlayerData>();
		
		XmlNodeList nodeList_leader = _dataNode.SelectNodes("GUILD");

		foreach ( XmlNode node in nodeList_leader) 
		{
			PlayerData _player = new PlayerData();

            _player.ItsMe = false;
			_player.WeekScore = int.Parse(node.Attributes.GetNamedItem("SCORE").InnerText);
			_player.Population = int.Parse(node.Attributes.GetNamedItem("PERSON").InnerText);
			_player.FaceSeq = int.Parse(node.Attributes.GetNamedItem("SEQ").InnerText);
			_player.UserSeq = int.Parse(node.Attributes.GetNamedItem("SEQ").InnerText);



			LeaderBoarder.ListGuild.Add(_player);
		}
	}
	
	/// <summary>
	/// Rebuilds the member list from GUILDPLAYERS rows; used by SetLeaderBoard and by GuildJoin
	/// with the join reply.
	/// </summary>
	public void AddFriendsData( XmlNode _dataNode )
	{
		LeaderBoarder.ListFriends = new List<PlayerData>();

		XmlNodeList nodeList_leader = _dataNode.SelectNodes("GUILDPLAYERS");
         
		foreach ( XmlNode node in nodeList_leader) 
		{
			int _seq = int.Parse(node.Attributes.GetNamedItem("SEQ").InnerText);
     
			PlayerData _player = new PlayerData();
            _player.ItsMe = false;
			_player.Level = int.Parse(node.Attributes.GetNamedItem("LEVEL").InnerText);
			_player.UserName = node.Attributes.GetNamedItem("NAME").InnerText;
			_player.WeekScore = int.Parse(node.Attributes.GetNamedItem("SCORE").InnerText);
			_player.FaceSeq = int.Parse(node.Attributes.GetNamedItem("FACE").InnerText);
			_player.UserSeq = _seq;
            LeaderBoarder.ListFriends.Add(_player);
		}
	}
	
	/// <summary>
	/// Reads user.GuildSeq, so the guild must be set before calling, as GuildJoin does.
	/// </summary>
	public void GuildLeaderBoardRefresh()
	{
		Singleton<PanelManager>.GetInstance._GuildPanel.GuildInit(user.GuildSeq);
		Singleton<PanelManager>.GetInstance._GuildPanel.OnPanel();
	}
	
	/// <summary>
	/// Any non-null reply counts as success, with no child-count check; the guild is set locally,
	/// members reloaded, sorted and the panel reopened.
	/// </summary>
	public IEnumerator GuildJoin( int guildNum )
    {
        string connectURL = ServerAddress + "game_pang_joinguild2.asp";

        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary.Add( "userseq", user.UserSeq.ToString() );
        dictionary.Add( "guildidx", guildNum.ToString() );
        dictionary.Add("SQLTYPE", "GUILDJOIN");

        XmlNode dataNode = null;
        if( PlatformManager.platform == PLATFORMTYPE.IOS )
            yield return StartCoroutine( GetDatabyXMLbyIOS(dictionary, (XmlNode value) => { dataNode = value; }, connectURL) );
        else
            yield return StartCoroutine( GetDatabyXML(dictionary, (XmlNode value) => { dataNode = value; }, connectURL) );


        if (dataNode != null)
        {
            user.GuildSeq = guildNum;
            user.IsHaveGuild = true;
            AddFriendsData( dataNode );
            LeaderBoarder.ListSort();
            GuildLeaderBoardRefresh();
        }
    }

	/// <summary>
	/// Local state and LeaderBoarder change before the request, so the choice shows even if the
	/// server call fails; the form uses the static user's seq, not _user's.
	/// </summary>
	public IEnumerator SelectUserCharacter(PangUser _user, int _characterNum)
	{
        string connectURL = ServerAddress + "game_pang_addface2.asp";

		_user.FaceSeq = _characterNum;
		_user.IsHaveFace = true;
		LeaderBoarder.ChangeCharacter( _characterNum );
		
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary.Add( "userseq", user.UserSeq.ToString() );
		dictionary.Add( "faceid", _characterNum.ToString() );
        dictionary.Add("SQLTYPE", "FACEADD");

        XmlNode dataNode = null;
        if( PlatformManager.platform == PLATFORMTYPE.IOS )
            yield return StartCoroutine( GetDatabyXMLbyIOS(dictionary, (XmlNode value) => { dataNode = value; }, connectURL) );
        else
            yield return StartCoroutine( GetDatabyXML(dictionary, (XmlNode value) => { dataNode = value; }, connectURL) );

        // Runs whether or not a reply arrived, pulling rank and ticket data again.
        StartCoroutine( LeaderboardRefresh() );
    }
    
	public IEnumerator InsertBitcoinAddress( string _id, string _address )
	{
		string connectURL = ServerAddress + "game_pang_user_bitcoin2.asp";

		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add( "userseq", user.UserSeq.ToString() );
		dictionary.Add( "address", _address );
		dictionary.Add("SQLTYPE", "BITCOINADDRESS");

		// The reply is only stored, never inspected.
		XmlNode dataNode = null;
        if( PlatformManager.platform == PLATFORMTYPE.IOS )
            yield return StartCoroutine( GetDatabyXMLbyIOS(dictionary, (XmlNode value) => { dataNode = value; }, connectURL) );
        else
            yield return StartCoroutine( GetDatabyXML(dictionary, (XmlNode value) => { dataNode = value; }, connectURL) );
	}
	
    /// <summary>
    /// Short sync: gold, jewel, ticket count and the remaining life timer in seconds; the reply is
    /// ignored.
    /// </summary>
    public IEnumerator UpdateUserData(PangUser _user)
    {
        string connectURL = ServerAddress + "game_pang_userupdatesimple_logger2.asp";

        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary.Add("userseq", _user.UserSeq.ToString() );
        dictionary.Add("gold", _user.GetGold.ToString() );
        dictionary.Add("jewel", _user.GetJewel.ToString() );
        dictionary.Add("action", TicketAgent.GetTicketCount().ToString() );
        dictionary.Add("actiontime", TicketAgent.lifeTimer.TotalSeconds.ToString() );
        dictionary.Add("SQLTYPE", "UPDATESIMPLE");

        XmlNode dataNode = null;
        if( PlatformManager.platform == PLATFORMTYPE.IOS )
            yield return StartCoroutine( GetDatabyXMLbyIOS(dictionary, (XmlNode value) => { dataNode = value; }, connectURL) );
        else
            yield return StartCoroutine( GetDatabyXML(dictionary, (XmlNode value) => { dataNode = value; }, connectURL) );
    }

    /// <summary>
    /// Full sync after a game: level and experience come from LevelAppraiser, scores from
    /// ScoreRefree and the log from Secretary, plus the amounts just earned.
    /// </summary>
    public IEnumerator UpdateUserData(PangUser _user, int _getScore, int _getGold)
    {
        string connectURL = ServerAddress + "game_pang_userupdate_logger2.asp";

        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary.Add("userseq", _user.UserSeq.ToString() );
        dictionary.Add("gold", _user.GetGold.ToString() );
        dictionary.Add("jewel", _user.GetJewel.ToString() );
        dictionary.Add("level", LevelAppraiser.Level().ToString() );
        dictionary.Add("exp", LevelAppraiser.Experience().ToString());
        dictionary.Add("bscore", ScoreRefree.BestScore.ToString());
        dictionary.Add("wscore", ScoreRefree.WeekScore.ToString());
        dictionary.Add("action", TicketAgent.GetTicketCount().ToString());
		dictionary.Add("userlog", Secretary.UploadLogString());
		dictionary.Add("getgold", _getGold.ToString());
		dictionary.Add("getscore", _getScore.ToString());
        dictionary.Add("actiontime", TicketAgent.lifeTimer.TotalSeconds.ToString());
        dictionary.Add("SQLTYPE", "UPDATE");
        
        XmlNode dataNode = null;
        if( PlatformManager.platform == PLATFORMTYPE.IOS )
            yield return StartCoroutine( GetDatabyXMLbyIOS(dictionary, (XmlNode value) => { dataNode = value; }, connectURL) );
        else
            yield return StartCoroutine( GetDatabyXML(dictionary, (XmlNode value) => { dataNode = value; }, connectURL) );
    }

    /// <summary>
    /// Callers must wait for this coroutine and then read enableID.
    /// </summary>
    public IEnumerator IDCheck( string _id )
	{
		string connectURL = ServerAddress + "game_pang_idcheck.asp";

		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add( "userid", _id );
		dictionary.Add("SQLTYPE", "IDCHECK");

		XmlNode dataNode = null;
        if( PlatformManager.platform == PLATFORMTYPE.IOS )
            yield return StartCoroutine( GetDatabyXMLbyIOS(dictionary, (XmlNode value) => { dataNode = value; }, connectURL) );
        else
            yield return StartCoroutine( GetDatabyXML(dictionary, (XmlNode value) => { dataNode = value; }, connectURL) );

		if( dataNode != null )
		{
			XmlNode userNode = dataNode.SelectSingleNode("USERID");
			// Only the exact text "0" counts as free; "1" sets enableID false.
			enableID = userNode.Attributes.GetNamedItem("HAVE").InnerText == "0";
		}
	}

    /// <summary>
    /// After any non-null reply it logs in with the same credentials as a non-Facebook user and
    /// shows MAIN if that worked, otherwise LOAD.
    /// </summary>
    public IEnumerator InsertUser(string _id, string _pw, string _bitcoinAddress)
    {
        string connectURL = ServerAddress + "game_pang_user_insert.asp";

        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary.Add("userid", _id );
        dictionary.Add("userpw", _pw );
		dictionary.Add("address", _bitcoinAddress );
        dictionary.Add("SQLTYPE", "INSERTMEMBER2");
        
        XmlNode dataNode = null;
        if( PlatformManager.platform == PLATFORMTYPE.IOS )
            yield return StartCoroutine( GetDatabyXMLbyIOS(dictionary, (XmlNode value) => { dataNode = value; }, connectURL) );
        else
            yield return StartCoroutine( GetDatabyXML(dictionary, (XmlNode value) => { dataNode = value; }, connectURL) );

        if (dataNode != null)
        {
			// Awaited so Logged is read after Login finishes; if already logged in, Login returns
			// at once and MAIN is shown.
			yield return StartCoroutine( Login(_id, _pw, false) );

            if( Logged )
                Singleton<PanelManager>.GetInstance.ViewChange(MAINPANELTYPE.MAIN);
            else
                Singleton<PanelManager>.GetInstance.ViewChange(MAINPANELTYPE.LOAD);
        }
        else
            Singleton<PanelManager>.GetInstance.ViewChange(MAINPANELTYPE.LOAD);
    }

	public IEnumerator GetCoinValue()
	{
		// Each loop adds 0.1 per 0.1-second wait, so a threshold of 180 means about 1800 waits,
		// roughly three minutes plus request time.
		float updateTime = 60.0f * 3;
		float timer = updateTime;

	    while(true)
        {
			timer += 0.1f;
			if(timer > updateTime)
			{
				timer = 0;

	            string url = "http://203.0.113.10/bitcoin/coinvalue.php";

	            Dictionary<string, string> dic = new Dictionary<string, string>();
				dic.Add("sendmessage", "send");

				XmlNode dataNode = null;
                // This poll always uses GetDatabyXML, even on iOS.
                yield return StartCoroutine( GetDatabyXML(dic, (XmlNode value) => { dataNode = value; }, url) );

				if (dataNode != null)
                {
                    DATA_COMPLETE = (dataNode.ChildNodes.Count > 0);
                    if ( DATA_COMPLETE )
	                {
                        XmlNode priceNode = dataNode.SelectSingleNode("PRICE");
		                // Parsed with the invariant culture so a dot is the decimal separator on
		                // every device, then rounded: "1234.567" becomes 1234.57; coinPrice must
		                // be assigned.
		                bitCoinValue = (float)System.Math.Round( float.Parse(priceNode.Attributes.GetNamedItem("DOLLOR").InnerText, System.Globalization.CultureInfo.InvariantCulture), 2 );
						coinPrice.text = bitCoinValue.ToString();
			            Debug.Log(bitCoinValue);
		            }
	            }
			}
			yield return new WaitForSeconds(0.1f);
        }
    }


    /// <summary>
    /// Regaining focus while logged in pulls fresh rank, ticket and leaderboard data.
    /// </summary>
    void OnApplicationFocus(bool _focus)
    {
        if (_focus)
        {
            if(Logged)
                StartCoroutine( LeaderboardRefresh() );
        }
    }

    void OnApplicationQuit()
    {
        // Passes the quit event on to the DataBounder base.
        base.OnApplicationQuit();
    }
}
