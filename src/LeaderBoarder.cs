/*
 * Keeps leaderboard entries in three static lists (all players, friends, guild) ordered by weekly
 * score with 1-based ranks. Summon marks the local user's entry ItsMe, stores it in userData and
 * adds it to the player and friend lists when no entry has the same UserName; later lookups go by
 * UserName, so names act as identity. Changes that affect order end in ListSort, which needs
 * userData set, re-sorts all three lists, renumbers Rank and writes the user's positions into
 * userData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PlayerData
{
	private bool itsMe;
	private int userSeq;				//seq
	private string userName;			//유저명
	private int _rank;					//랭킹
	private int _level;					//레벨
	private int _population;			//세균 수
	private int _bestScore;				//베스트 점수
	private int _weekScore;				//금주 점수
	private int _faceSeq = 1;
	
	public PlayerData()
	{
		this.itsMe = false;
	}
	
	public bool ItsMe
	{
		get{
			return this.itsMe;	
		} 
		set{
			this.itsMe = value;	
		}
	}	
	
	public int UserSeq
	{
		get{
			return this.userSeq;	
		} 
		set{
			this.userSeq = value;	
		}
	}	
	
	public string UserName
	{
		get{
			return this.userName;	
		} 
		set{
			this.userName = value;	
		}
	}
	
	public int Level
	{
		get{
			return this._level;	
		} 
		set{
			this._level = value;	
		}
	}
	
	public int BestScore
	{
		get{
			return this._bestScore;	
		} 
		set{
			this._bestScore = value;	
		}
	}
	
	public int WeekScore
	{
		get{
			return this._weekScore;	
		} 
		set{
			this._weekScore = value;	
		}
	}
	
	public int Rank
	{
		get{
			return this._rank;	
		} 
		set{
			this._rank = value;	
		}
	}	
	
	/// <summary>
	/// ListSort writes the user's friend-list position here.
	/// </summary>
	public int Rank2 {
		get; set;
	}
	
	public int FaceSeq
	{
		get{
			return this._faceSeq;	
		} 
		set{
			this._faceSeq = value;	
		}
	}
	
	public int Population
	{
		get{
			return _population;
		}
		set {
			_population = value;
		}
	}
}


public class LeaderBoarder : Singleton<LeaderBoarder>
{
	private const float GUILD_POPUALTION_MAX_PERCENT = 0.05f;
	private const int GUILD_POPUALTION_MAX_NONCHECK = 15;
	
	public static PlayerData userData;
	public static List<PlayerData> ListPlayers = new List<PlayerData>();
	public static List<PlayerData> ListFriends = new List<PlayerData>();
	public static List<PlayerData> ListGuild = new List<PlayerData>();
	
	public enum RANKARRAY {
		PLAYERS,
		FRIENDS
	}
	
	public static void Summon(PlayerData _userData)
	{
		_userData.ItsMe = true;
		
		userData = _userData;
		
		ListSort();

		// 랭킹에 없으면
		if(ListPlayers.Find(x => x.UserName == _userData.UserName) == null)
		{
			ListPlayers.Add(_userData);
		}
		if(ListFriends.Find(x => x.UserName == _userData.UserName) == null)
		{
			ListFriends.Add(_userData);
		}
		
	}
	
	// 친구 목록에 유저 추가시 리스트를 새로고쳐줌
	public static void ReSummonForFriendsData() {
		// Re-adds the user if absent, then re-sorts so friend ranks take in the newly added
		// friend.
		if(ListFriends.Find(x => x.UserName == userData.UserName) == null)
		{
			ListFriends.Add(userData);
		}
		
		ListSort();
	}
	
	/// <summary>
	/// Requires the user's entry in both lists, as placed there by Summon; otherwise Find returns
	/// null and the assignment throws.
	/// </summary>
	public static void ChangeCharacter(int _charcterNum)
	{
		userData.FaceSeq=_charcterNum;
		
		PlayerData pData;
		
		pData = ListPlayers.Find(x => x.UserName == userData.UserName);
		pData.FaceSeq = _charcterNum;
		
		pData = ListFriends.Find(x => x.UserName == userData.UserName);
		pData.FaceSeq = _charcterNum;
	}
	
	/// <summary>
	/// Returns how many places the user rose in each list, indexed by RANKARRAY, as old 0-based
	/// index minus new one: index 5 to index 2 gives 3, and a drop is negative. The old position is
	/// that of the entry marked ItsMe, the new one that of _userData.
	/// </summary>
	public static int[] RankIncreaseCheck(PlayerData _userData) {
		PlayerData formerUserData = LeaderBoarder.ListPlayers.Find(x => x.ItsMe);
		int[] formerRankArray = new int[2];
		
		formerRankArray[(int)RANKARRAY.PLAYERS] = LeaderBoarder.ListPlayers.IndexOf(formerUserData);
		formerRankArray[(int)RANKARRAY.FRIENDS] = LeaderBoarder.ListFriends.IndexOf(formerUserData);
		
		formerUserData = _userData;
		ListSort();
		
		int[] returnArray = new int[2];
		
		returnArray[(int)RANKARRAY.PLAYERS] = formerRankArray[(int)RANKARRAY.PLAYERS] - LeaderBoarder.ListPlayers.IndexOf(formerUserData);
		returnArray[(int)RANKARRAY.FRIENDS] = formerRankArray[(int)RANKARRAY.FRIENDS] - LeaderBoarder.ListFriends.IndexOf(formerUserData);
		return returnArray;
	}
	
	/// <summary>
	/// Adds without the name check that Summon makes.
	/// </summary>
	public static void AddFriend(PlayerData _player)
	{
		ListFriends.Add(_player);
		ListSort();
	}

	//score순으로 정렬
	public static void ListSort() {
		ListPlayers.Sort(new PlayerDataScoreComparer());
		ListFriends.Sort(new PlayerDataScoreComparer());
		ListGuild.Sort(new PlayerDataScoreComparer());
		
		// Fallbacks used when the user's name is absent: Rank from UserDataBounder.user.Rank,
		// Rank2 from its GuildRank.
		int userRank = UserDataBounder.user.Rank;
		int userRank2 = UserDataBounder.user.GuildRank;
		
		int FRankCount = 1;
		foreach (PlayerData playerData in LeaderBoarder.ListFriends) {
			playerData.Rank = FRankCount;
			
			if(playerData.UserName == userData.UserName) {
				userRank2 = FRankCount;
			}
			
			FRankCount++;
		}
		
		int PRankCount = 1;
		// An entry in both lists, such as the user's, keeps the Rank from this later loop; its
		// friend position survives only in userData.Rank2.
		foreach (PlayerData playerData in LeaderBoarder.ListPlayers) {
			playerData.Rank = PRankCount;
			
			if(playerData.UserName == userData.UserName) {
				userRank = PRankCount;
			}
			
			PRankCount++;
		}
		
		int GRankCount = 1;
		foreach (PlayerData playerData in LeaderBoarder.ListGuild) {
			playerData.Rank = GRankCount;
			
			GRankCount++;
		}
		
		userData.Rank = userRank;
		userData.Rank2 = userRank2;
	}
	
	public static PlayerData GetUserPlayerData() {
		return LeaderBoarder.ListPlayers.Find(x => x.UserName == userData.UserName);
	}
	
	/// <summary>
	/// Copies only WeekScore; the player list must hold the name, while a missing friend entry is
	/// skipped.
	/// </summary>
	public static void UpdateUserData(PlayerData _user) {
		PlayerData pData;
		
		pData = ListPlayers.Find(x => x.UserName == _user.UserName);
		pData.WeekScore = _user.WeekScore;
		
		pData = ListFriends.Find(x => x.UserName == _user.UserName);
		if(pData != null)
			pData.WeekScore = _user.WeekScore;
		
		ListSort();
	}
	
	public static bool GuildJoinCheck(int _guildSeq) {
		int totalPopu = 0;
		int averagePopu = 0;
		foreach(PlayerData data in ListGuild) {
			totalPopu += data.Population;
		}
		// Integer division over a non-empty ListGuild: a total of 100 over 3 entries gives 33.
		averagePopu = totalPopu / ListGuild.Count;
		
		PlayerData guildData = ListGuild.Find(x => x.UserSeq == _guildSeq);
		// Joinable with under 15 members, or under the average plus 5%: with average 33 the limit
		// is 34.65, so 34 passes and 35 fails.
		return guildData.Population < GUILD_POPUALTION_MAX_NONCHECK || guildData.Population < averagePopu + (averagePopu * GUILD_POPUALTION_MAX_PERCENT);
	}
	
	private class PlayerDataScoreComparer : IComparer<PlayerData> {
		#region IComparer implementation
		public int Compare (PlayerData x, PlayerData y)
		{
			// Descending by WeekScore, so 900 sorts ahead of 500; List.Sort is unstable, so tied
			// entries may swap between calls.
			return -x.WeekScore.CompareTo(y.WeekScore);
		}
		public int Compare (System.Object x, System.Object y)
		{
			return Compare((PlayerData)x, (PlayerData)y);
		}
		
		#endregion
		
	}
}
