/*
 * Tracks the score of one run along with the best and weekly records. StartGame zeroes the running
 * tally, and AddScore grows it and its display string during play. EndGame computes the final
 * total from score, level and gold, raises any record it beats, and keeps the replaced record in
 * the Lated fields. Summon seeds both records and sets the Lated values equal to them.
 */
using UnityEngine;

public class ScoreRefree : Singleton<ScoreRefree>
{
    private const int MAX_CHANGE_VALUE = 10000;
    private const int DEFAULT_VALUE = 0;

    private const float LEVELPERCENT = 0.01f;

    public static string ScoreString = 0.ToString();
    private static int stackPlayingScore = 0;

    private static int stackScore = 0;
    private static int nowScore = 0;
    private static int levelScore = 0;

    private static int bestScore = 0;
    private static int weekScore = 0;

    private static int latedBestScore = 0;
    private static int latedWeekScore = 0;


    public static void Summon(int _bestScore, int _weekScore)
    {
        bestScore = _bestScore;
        weekScore = _weekScore;

        latedBestScore = bestScore;
        latedWeekScore = weekScore;
    }

    public static void StartGame()
    {
        stackPlayingScore = 0;
        ScoreString = 0.ToString();
    }

    public static void AddScore(int _score)
    {
        stackPlayingScore += _score;
        ScoreString = string.Format("{0:N}", stackPlayingScore);
    }

    public static void EndGame(int _score, int _level, int _gold, out bool _isBestScore, out bool _isWeekScore)
    {
        // The level bonus is one percent of the score per level: a score of 1000 at level 5 gives
        // 1000 × 0.05 = 50, and the cast truncates any fraction.
        levelScore = (int)(_score * (LEVELPERCENT * _level));
        stackScore = _score;

        _isBestScore = false;
        _isWeekScore = false;

        // With 20 gold, that example totals 1000 + 50 + 20 = 1070, which the N format shows as
        // "1,070.00" under en-US.
        nowScore = _score + levelScore + _gold;
        ScoreString = string.Format("{0:N}", nowScore);

        // The comparison is strict, so a tie does not count as a new record.
        if (nowScore > bestScore)
        {
            _isBestScore = true;
            latedBestScore = bestScore;
            bestScore = nowScore;
        }

        if (nowScore > weekScore)
        {
            _isWeekScore = true;
            latedWeekScore = weekScore;
            weekScore = nowScore;
        }

        // This logs the raw _score passed in, not the total that includes the bonus and gold.
        Secretary.AddLog_SCORE(_score);
    }

    public static int Score
    {
        get
        {
            return nowScore;
        }
        // The setter bodies are empty, so assignments to these properties leave the fields
        // unchanged.
        set
        {
        }
    }
    public static int BestScore
    {
        get
        {
            return bestScore;
        }
        set
        {
        }
    }
    public static int WeekScore
    {
        get
        {
            return weekScore;
        }
        set
        {
        }
    }
    public static int LevelScore
    {
        get
        {
            return levelScore;
        }
        set
        {
        }
    }

    public static int LatedBestScore
    {
        get
        {
            return latedBestScore;
        }
        set
        {
        }
    }

    public static int LatedWeekScore
    {
        get
        {
            return latedWeekScore;
        }
        set
        {
        }
    }
}
