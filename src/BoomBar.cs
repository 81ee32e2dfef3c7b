/*
 * Drives a segmented progress bar with a price label that steps through a fixed money table.
 * Progresive sets the fill and, only when the value leaves the band of the current level, hands
 * off to levelChange. levelChange recomputes the level from the fill and advances the label one
 * table entry. ResetBar returns all of this to level 1 and the first entry.
 */
using UnityEngine;

public class BoomBar : MonoBehaviour
{
    public UISprite ForeSprite;
    public UILabel moneyLabel;
    /// <summary>
    /// Index into moneys for the label; it only increases until ResetBar, and stops at the last
    /// entry.
    /// </summary>
    private int moneyIndex = 0;

    private string moneyLabelName = "label_money_";
    
    /// <summary>
    /// The bar is split into this many equal bands; level N covers fill values from (N-1)/6 to N/6.
    /// </summary>
    private int labelMaxLevel = 6;
    private int nowLevel = 1;

    int[] moneys = new int[]{1, 10, 100, 1000, 5000, 10000, 50000, 100000, 300000, 500000, 1000000, 2000000, 3000000, 4000000, 5000000, 6000000, 7000000, 8000000, 9000000, 10000000};

    public void ResetBar()
    {
        nowLevel = 1;
        moneyIndex = 0;
        ForeSprite.fillAmount = 0f;
		// {0:C} formats the amount as currency using the current culture.
		moneyLabel.text = string.Format("{0:C} / 1 BTC", moneys[moneyIndex]);
    }

    public void Progresive(float value) 
    {

        ForeSprite.fillAmount = value;

        // Example: at level 1 the band is 0 to 0.1667, so a value of 0.2 falls above it and
        // triggers a level change.
        if (((float)(nowLevel - 1)/labelMaxLevel) > value || ((float)nowLevel / labelMaxLevel) < value)
        {
            levelChange();
        }

    }

    private void levelChange()
    {
        // Tracing 0.2: CeilToInt(0.2 * 6) = CeilToInt(1.2) = 2, which differs from level 1, so the
        // update goes ahead.
        if (nowLevel == Mathf.CeilToInt(ForeSprite.fillAmount * labelMaxLevel))
        {
            return;
        }
        nowLevel = Mathf.CeilToInt(ForeSprite.fillAmount * labelMaxLevel);
        // A fill of 0 gives a ceiling of 0, so the level is held at 1.
        if (nowLevel < 1)
        {
            nowLevel = 1;
        }

        // The label advances by exactly one entry per level change, whichever way the level moved.
        if (moneyIndex < moneys.Length - 1)
        {
            moneyIndex++;
            moneyLabel.text = string.Format("{0:C} / 1 BTC", moneys[moneyIndex]);
        }
        
    }

    private void levelUp()
    {
        nowLevel++;
    }

}
