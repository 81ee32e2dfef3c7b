/*
 * Keeps an activity log as one growing string under the "SECRETARY" key through CryptoGrapher.
 * Each AddLog_ method formats a message and hands it to SetLog, which appends a timestamped line.
 * On Start, if the key exists, UpLoadLog runs; it reads the log through UploadLogString, which
 * also deletes and empties the key. Start then stores an empty string, so each session begins with
 * an empty log.
 */
using UnityEngine;
using System.Collections;
using System;

public class Secretary : Singleton<Secretary>
{
    private const string PREFABNAME_SECRETARY = "SECRETARY";

    // Use this for initialization
    private IEnumerator Start()
    {
        // Start returns IEnumerator, so Unity runs it as a coroutine and waits for UpLoadLog to
        // finish before the key is reset.
        if (CryptoGrapher.HasKey(PREFABNAME_SECRETARY))
        {
            yield return StartCoroutine(UpLoadLog());
        }

        CryptoGrapher.SetString(PREFABNAME_SECRETARY, string.Empty);
    }

    public static void AddLog_LOGIN(int _seq, string _id)
    {
        SetLog("PLAYER " + _id + "(seq:" + _seq  + ") Login");
    }

    public static void AddLog_GAMESTART()
    {
        SetLog("Game Started");
    }

    public static void AddLog_GAMEEND()
    {
        SetLog("Game Ended");
    }

    public static void AddLog_ADDTICKET(int _addCount, int _ticketCount)
    {
        SetLog("Ticket Add " + _addCount + ", Left Ticket is " + _ticketCount);
    }

    public static void AddLog_USETICKET(int _ticketCount)
    {
        SetLog("Ticket Use, Left Ticket is " + _ticketCount);
    }

    public static void AddLog_SCORE(int _score)
    {
        SetLog("Game Score is " + _score);
    }

    public static void AddLog_SCORE_ROLLBACK(int _score)
    {
        SetLog("Game Score is Rollback as " + _score);
    }

    public static void AddLog_MONEY(MONEYTYPE _type, int _value)
    {
        SetLog("Money Changed " + _type + " as " + _value);
    }

    public static void AddLog_MONEY_ROLLBACK(MONEYTYPE _type, int _value)
    {
        SetLog("ALERT : Money Rollback " + _type + " as " + _value);
    }

    public static void AddLog_EXP(int _exp)
    {
        SetLog("Experience up as " + _exp);
    }

    public static void AddLog_EXP_ROLLBACK(int _exp)
    {
        SetLog("ALERT : Experience Rollback as " + _exp);
    }

    public static void AddLog_LEVELUP(int _levelUpCount)
    {
        SetLog("Level up as " + _levelUpCount);
    }

    public static void AddLog_LEVELUP_ROLLBACK(int _levelUpCount)
    {
        SetLog("ALERT : Level Rollback as " + _levelUpCount);
    }

    public static void AddLog_BUY_MONEY(MONEYTYPE _type, int _value)
    {
        SetLog("Buy " + _type + " as " + _value);
    }

    public static void AddLog_BUY_MONEY_ROLLBACK(MONEYTYPE _type, int _value)
    {
        SetLog("ALERT : Buy " + _type + " as " + _value);
    }

    public static void AddLog_GET_POST(Post _post)
    {
        SetLog("Post is openned : sequence is " + _post.PostSeq);
    }

    private static void SetLog(string _str)
    {
        // Each entry becomes "<local time> : <message>" followed by CRLF, for example "... : Game
        // Score is 1200". The timestamp format follows the current culture.
        CryptoGrapher.AddString(PREFABNAME_SECRETARY, DateTime.Now.ToString() + " : " + _str + "\r\n");
    }

    public static string UploadLogString()
    {
        string _str = CryptoGrapher.GetString(PREFABNAME_SECRETARY);

        // Deleting and then setting the key leaves it present but empty, so HasKey stays true
        // afterward.
        CryptoGrapher.DeleteKey(PREFABNAME_SECRETARY);
        CryptoGrapher.SetString(PREFABNAME_SECRETARY, string.Empty);

        return _str;
    }

    public static IEnumerator UpLoadLog()
    {
        // The returned log text is discarded here, and the coroutine then yields for one frame.
        UploadLogString();

        yield return null;
    }

    private void OnApplicationQuit()
    {
    }
}
