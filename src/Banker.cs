/*
 * Singleton holding private static totals and stacked amounts for three currencies, plus a change
 * limit.
 */
using UnityEngine;

public class Banker:Singleton<Banker>
{
    private const int MAX_CHANGE_VALUE = 10000;     static private int stackGold;
    static private int stackJewel;
    static private int stackCash;      static private int gold;
    static private int jewel;
    static private int cash;
}
