/*
 * Stores the player's account values behind getters. AddGold and AddJewel work by passing the
 * summed total to SetGold and SetJewel, so both routes leave exactly one money log entry for each
 * change. All other setters only store their value.
 */
using UnityEngine;
using System;

/// <summary>
/// The logged-in player's account as the server sent it. Gold and jewel changes are logged
/// through Secretary.
/// </summary>
public class PangUser
{
	private string userID;
	private string userName;

	private int gold;
	private int jewel;
	private int level;
	private int experience;
	private int bestScore;
	private int weekScore;
	private int actionPoint;

	/// <summary>
	/// These are set only through SetLoggedDateNow and SetLoggedDateBefore, and both start at
	/// DateTime's default.
	/// </summary>
	private DateTime loggedDateNow;
	private DateTime loggedDateBefore;

	public int UserSeq { get; set; }
	public string UserPass { get; set; }
	public int FaceSeq { get; set; }
	public int GuildSeq { get; set; }
	public bool IsHaveGuild { get; set; }
	public bool IsHaveFace { get; set; }
	public string BitcoinAddress { get; set; }
	public int Rank { get; set; }
	public int GuildRank { get; set; }

	public string UserID { get { return userID; } }
	public string UserName { get { return userName; } }

	/// <summary>
	/// This is the only way to set UserID and UserName; it also fills UserSeq, BitcoinAddress and
	/// GuildSeq.
	/// </summary>
	public void SetUserInfo(int _seq, string _id, string _name, string _bitcoinAddress, string _email, int _guildSeq)
	{
		UserSeq = _seq;
		userID = _id;
		userName = _name;
		BitcoinAddress = _bitcoinAddress;
		GuildSeq = _guildSeq;
	}

	public int GetGold { get { return gold; } }
	public int GetJewel { get { return jewel; } }
	public int GetLevel { get { return level; } }
	public int GetExperience { get { return experience; } }
	public int GetBestScore { get { return bestScore; } }
	public int GetWeekScore { get { return weekScore; } }
	public int GetActionPoint { get { return actionPoint; } }
	public DateTime GetLoggdeDateNow { get { return loggedDateNow; } }
	public DateTime GetLoggedDateBefore { get { return loggedDateBefore; } }

	public void SetGold(int _gold)
	{
		gold = _gold;
		Secretary.AddLog_MONEY(MONEYTYPE.GOLD, gold);
	}

	// A negative amount spends; the log records the new total.
	public void AddGold(int _amount)
	{
		SetGold(gold + _amount);
	}

	public void SetJewel(int _jewel)
	{
		jewel = _jewel;
		Secretary.AddLog_MONEY(MONEYTYPE.JEWEL, jewel);
	}

	public void AddJewel(int _amount)
	{
		// With jewel at 5, AddJewel(3) sets and logs 8, and AddJewel(-5) leaves 0.
		SetJewel(jewel + _amount);
	}

	public void SetLevel(int _level) { level = _level; }
	public void SetExperience(int _experience) { experience = _experience; }
	public void SetBestScore(int _bestScore) { bestScore = _bestScore; }
	public void SetWeekScore(int _weekScore) { weekScore = _weekScore; }
	public void SetActionPoint(int _actionPoint) { actionPoint = _actionPoint; }
	public void SetLoggedDateNow(DateTime _date) { loggedDateNow = _date; }
	public void SetLoggedDateBefore(DateTime _date) { loggedDateBefore = _date; }
}
