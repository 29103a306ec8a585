/*
 * Keeps copies of mission, settings and mission-count values and builds JSON patches of what has
 * changed. SCDic fills a copy from a JSON object keyed by the data's long field names. ToPatch
 * compares the copy with a live data object and returns only the values that differ, keyed by the
 * copy's own short field names, or null when nothing differs. ToPatch never updates the copy, so a
 * patch stays relative to the last SCDic or other assignment.
 */
using Newtonsoft.Json.Linq;

public interface ISCDic
{
    void SCDic(JObject json);
}

public interface IUDic
{
    void UDic(JObject json);
}

public interface IToPatch<T>
{
    /// <summary>
    /// The return value is either a JObject holding only changed keys or null, so callers must
    /// check for null.
    /// </summary>
    JObject ToPatch(T data);
}

[System.Serializable]
public class A28 : IToPatch<MissionDatas>, ISCDic
{
    public int a29;
    public int a30;
    public int a31;

    public void SCDic(JObject json)
    {
        // The state is read as an int and compared below with the MissionState value cast to int.
        a29 = (int)SCHelper.Replace(json["missionLevel"]);
        a30 = (int)SCHelper.Replace(json["exeCount"]);
        a31 = (int)SCHelper.Replace(json["state"]);
    }

    /// <summary>
    /// For example, if the copy holds exeCount 2 and the mission has 3, with the other fields
    /// equal, the patch is a single key a30 with the value 3.
    /// </summary>
    public JObject ToPatch(MissionDatas mission)
    {
        JObject pj = new JObject();
        if (a29 != mission.missionLevel)
            pj["a29"] = mission.missionLevel;
        if (a30 != mission.exeCount)
            pj["a30"] = mission.exeCount;
        if (a31 != (int)mission.state)
            pj["a31"] = (int)mission.state;
        if (!pj.HasValues)
            return null;
        return pj;
    }
}

[System.Serializable]
public class A32 : IToPatch<SettingDatas>, ISCDic
{
    /// <summary>
    /// Five of these flags start true and three start false until SCDic overwrites them, so a patch
    /// made before SCDic reports differences from those starting values.
    /// </summary>
    public bool a33 = true;
    public bool a34 = true;
    public bool a35 = true;
    public bool a36;
    public bool a37;
    public bool a38;
    public bool a39 = true;
    public bool a42 = true;

    public void SCDic(JObject json)
    {
        a33 = (bool)SCHelper.Replace(json["isFirstIntoGame"]);
        a34 = (bool)SCHelper.Replace(json["isNeedMenuGuide"]);
        a35 = (bool)SCHelper.Replace(json["isNeedUpdateGuide"]);
        a36 = (bool)SCHelper.Replace(json["hasGetGuideReward"]);
        a37 = (bool)SCHelper.Replace(json["hasRechargeDiamond"]);
        a38 = (bool)SCHelper.Replace(json["hasBuyFirstSpree"]);
        a39 = (bool)SCHelper.Replace(json["isUpdateTipsee"]);
        a42 = (bool)SCHelper.Replace(json["isFirstTimeStart"]);
    }

    /// <summary>
    /// Each flag is compared on its own, so the patch carries only the flags that changed.
    /// </summary>
    public JObject ToPatch(SettingDatas set)
    {
        JObject pj = new JObject();
        if (a33 != set.isFirstIntoGame)
            pj["a33"] = set.isFirstIntoGame;
        if (a34 != set.isNeedMenuGuide)
            pj["a34"] = set.isNeedMenuGuide;
        if (a35 != set.isNeedUpdateGuide)
            pj["a35"] = set.isNeedUpdateGuide;
        if (a36 != set.hasGetGuideReward)
            pj["a36"] = set.hasGetGuideReward;
        if (a37 != set.hasRechargeDiamond)
            pj["a37"] = set.hasRechargeDiamond;
        if (a38 != set.hasBuyFirstSpree)
            pj["a38"] = set.hasBuyFirstSpree;
        if (a39 != set.isUpdateTipsee)
            pj["a39"] = set.isUpdateTipsee;
        if (a42 != set.isFirstTimeStart)
            pj["a42"] = set.isFirstTimeStart;
        if (!pj.HasValues)
            return null;
        return pj;
    }
}

[System.Serializable]
public class A43 : IToPatch<MissionCountDatas>, ISCDic
{
    public int a44;
    public int a45;
    public int a46;
    public int a47;
    public int a48;
    public int a49;
    public int a50;

    /// <summary>
    /// Reads the same seven counters that MissionDataCollector keeps in the profile, under their
    /// long names.
    /// </summary>
    public void SCDic(JObject json)
    {
        a44 = (int)SCHelper.Replace(json["passLevelCount"]);
        a45 = (int)SCHelper.Replace(json["updateMotorCount"]);
        a46 = (int)SCHelper.Replace(json["coinGetCount"]);
        a47 = (int)SCHelper.Replace(json["rollerCount"]);
        a48 = (int)SCHelper.Replace(json["spiralCount"]);
        a49 = (int)SCHelper.Replace(json["knockedCount"]);
        a50 = (int)SCHelper.Replace(json["buyPropCount"]);
    }

    public JObject ToPatch(MissionCountDatas count)
    {
        JObject pj = new JObject();
        if (a44 != count.passLevelCount)
            pj["a44"] = count.passLevelCount;
        if (a45 != count.updateMotorCount)
            pj["a45"] = count.updateMotorCount;
        if (a46 != count.coinGetCount)
            pj["a46"] = count.coinGetCount;
        if (a47 != count.rollerCount)
            pj["a47"] = count.rollerCount;
        if (a48 != count.spiralCount)
            pj["a48"] = count.spiralCount;
        if (a49 != count.knockedCount)
            pj["a49"] = count.knockedCount;
        if (a50 != count.buyPropCount)
            pj["a50"] = count.buyPropCount;
        // Returning null rather than an empty object tells the caller there is nothing to send.
        if (!pj.HasValues)
            return null;
        return pj;
    }
}
