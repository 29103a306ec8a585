// Stand-in for the TalkingData analytics SDK: each call is written to the log.
using UnityEngine;

public static class TalkingDataAnalytics
{
    public static void SetAccount()
    {
        Debug.Log("TalkingData SetAccount " + UserAllInfo.allInfo.account);
    }

    public static void CompletedLevel(LevelData level)
    {
        Debug.Log("TalkingData CompletedLevel " + level.levelName);
    }

    public static void FailLevel(LevelData level, bool isQuit)
    {
        Debug.Log("TalkingData FailLevel " + level.levelName + " quit:" + isQuit);
    }

    public static void CurrencyReward(int count, bool isGold, string reason)
    {
        Debug.Log("TalkingData CurrencyReward " + count + (isGold ? " gold " : " diamond ") + reason);
    }

    public static void ItemPurchase(object item, int count, object cost)
    {
        CostInfo info = cost as CostInfo;
        Debug.Log("TalkingData ItemPurchase " + item + " x" + count + (info != null ? " for " + info.value + " " + info.type : ""));
    }

    public static void ItemUse(string item)
    {
        Debug.Log("TalkingData ItemUse " + item);
    }
}
