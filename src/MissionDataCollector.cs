/// <summary>
/// The counters the missions read. The running totals live in the profile (missionCount) and are
/// stored under "PassLevelCount", "CoinGetCount", ...; the daily ones only in the store under
/// "Daily"+name, and ResetDaily clears them.
/// </summary>
public static class MissionDataCollector
{
    /// <summary>
    /// Every total getter and Collect method goes through this property, so they all act on
    /// whatever missionCount object UserAllInfo.allInfo holds at the moment of the call, not on a
    /// copy taken earlier.
    /// </summary>
    static MissionCountDatas Count
    {
        get { return UserAllInfo.allInfo.missionCount; }
    }

    /// <summary>
    /// The running totals are read from memory, not from the store, so they match the store only
    /// after Load has run or after the Collect methods have written them.
    /// </summary>
    public static int passLevelCount { get { return Count.passLevelCount; } }
    public static int updateMotorCount { get { return Count.updateMotorCount; } }
    public static int coinGetCount { get { return Count.coinGetCount; } }
    public static int rollerCount { get { return Count.rollerCount; } }
    public static int spiralCount { get { return Count.spiralCount; } }
    public static int knockedCount { get { return Count.knockedCount; } }
    public static int buyPropCount { get { return Count.buyPropCount; } }

    /// <summary>
    /// The daily getters read the store on every call; a key that was never written gives 0.
    /// </summary>
    public static int dailyPassLevelCount { get { return Daily("PassLevelCount"); } }
    public static int dailyCoinGetCount { get { return Daily("CoinGetCount"); } }
    public static int dailyRollerCount { get { return Daily("RollerCount"); } }
    public static int dailySpiralCount { get { return Daily("SpiralCount"); } }
    public static int dailyKnockedCount { get { return Daily("KnockedCount"); } }
    public static int dailyBuyPropCount { get { return Daily("BuyPropCount"); } }

    /// <summary>
    /// Copies the stored running totals into the profile, with 0 for any missing key. Call it
    /// before the getters or any Collect method, because each Collect adds to the in-memory total
    /// and then writes that total back over the stored one.
    /// </summary>
    public static void Load()
    {
        Count.passLevelCount = CommonUtil.GetDataInt("PassLevelCount", 0);
        Count.updateMotorCount = CommonUtil.GetDataInt("UpdateMotorCount", 0);
        Count.coinGetCount = CommonUtil.GetDataInt("CoinGetCount", 0);
        Count.rollerCount = CommonUtil.GetDataInt("RollerCount", 0);
        Count.spiralCount = CommonUtil.GetDataInt("SpiralCount", 0);
        Count.knockedCount = CommonUtil.GetDataInt("KnockedCount", 0);
        Count.buyPropCount = CommonUtil.GetDataInt("BuyPropCount", 0);
    }

    /// <summary>
    /// UpdateMotorCount has no daily counter, so it is missing from this list. Each zero is written
    /// with the false flag, and the store is saved once after the loop.
    /// </summary>
    public static void ResetDaily()
    {
        foreach (string name in new string[] { "PassLevelCount", "CoinGetCount", "RollerCount", "SpiralCount", "KnockedCount", "BuyPropCount" })
            CommonUtil.SetDataInt("Daily" + name, 0, false);
        UnityEngine.PlayerPrefs.Save();
    }

    public static void CollectPassLevel(int count)
    {
        // The += adds to the profile total and passes the new total on to the store; for example,
        // a total of 4 plus a count of 1 stores 5. Passing a level does not touch its daily
        // counter here; CollectDailyPassLevel does that separately.
        CommonUtil.SetDataInt("PassLevelCount", Count.passLevelCount += count, true);
    }

    public static void CollectDailyPassLevel(int count)
    {
        AddDaily("PassLevelCount", count);
    }

    public static void CollectUpdateMotor(int count)
    {
        // The motor-upgrade counter keeps only a running total.
        CommonUtil.SetDataInt("UpdateMotorCount", Count.updateMotorCount += count, true);
    }

    public static void CollectCoinGet(int count)
    {
        CommonUtil.SetDataInt("CoinGetCount", Count.coinGetCount += count, true);
        AddDaily("CoinGetCount", count);
    }

    public static void CollectRoller(int count)
    {
        CommonUtil.SetDataInt("RollerCount", Count.rollerCount += count, true);
        AddDaily("RollerCount", count);
    }

    public static void CollectSpiral(int count)
    {
        CommonUtil.SetDataInt("SpiralCount", Count.spiralCount += count, true);
        AddDaily("SpiralCount", count);
    }

    public static void CollectBuyProp(int count)
    {
        CommonUtil.SetDataInt("BuyPropCount", Count.buyPropCount += count, true);
        AddDaily("BuyPropCount", count);
    }

    public static void CollectKnocked(int count)
    {
        CommonUtil.SetDataInt("KnockedCount", Count.knockedCount += count, true);
        AddDaily("KnockedCount", count);
    }

    static int Daily(string name)
    {
        return CommonUtil.GetDataInt("Daily" + name, 0);
    }

    static void AddDaily(string name, int count)
    {
        // This reads the current value and writes it back increased; for example, a stored 2 plus
        // a count of 3 stores 5.
        CommonUtil.SetDataInt("Daily" + name, Daily(name) + count, true);
    }
}
