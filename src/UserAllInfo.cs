/*
 * Holds the player's profile in one static instance and lays the server's JSON over it. JObjToUser
 * reads top-level scalars through Read and hands each nested dictionary to ConvertHelper.UDic. The
 * settings and mission counters read their own keys through their UDic methods, where each data
 * class reads its scalars with Read and its nested dictionaries through ConvertHelper. A key that
 * is missing or null keeps the current value, so field-initializer defaults such as isLock = true
 * stand until the server sends otherwise. After the overlay, allStarCount is recomputed from the
 * seasons instead of being read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;

/// <summary>
/// The player's profile. The JSON names of the fields are the ones SCHelper.Init reads, and the
/// profile the server sends (JObjToUser) uses the same names.
/// </summary>
public class UserAllInfo
{
    /// <summary>
    /// This is the single shared profile; UIInfo.ShowSeverInfo logs it and WebManager.AddItem takes
    /// the player's username from it.
    /// </summary>
    public static UserAllInfo allInfo = new UserAllInfo();
    public static SCHelper sc = new SCHelper();

    public string account;
    public string password;
    public string username;
    public string nickname;

    public string channelId = string.Empty;
    public int versionId = 3;
    public string provinceId = string.Empty;
    public string cityId = string.Empty;
    public string networkId = string.Empty;

    public int gold;
    public int diamond;
    public int allStarCount;
    public int loginCount;
    public int getrwdyear;
    public int getrwdweek;
    public int getrwdday;
    public int iconID;
    public float exe;

    /// <summary>
    /// This is Unix seconds kept as text, which UIInfo.GetTime(string) parses back.
    /// </summary>
    public string loginTime;
    public int loginYear;
    public int loginWeekOfYear;
    public int loginDayOfWeek;

    /// <summary>
    /// JObjToUser never sets these or the account, password, channel and location fields, so they
    /// keep whatever is assigned elsewhere.
    /// </summary>
    public long lastGoldLotteryTime;
    public long lastDiamondLotteryTime;
    public bool isMonthAvailable;

    public int motorShowIndex;
    public int seasonShowIndex;
    public int weaponShowIndex;

    public Dictionary<int, PropDatas> propDatas = new Dictionary<int, PropDatas>();
    public Dictionary<int, WeaponDatas> weaponDatas = new Dictionary<int, WeaponDatas>();
    public Dictionary<int, MotorDatas> motorDatas = new Dictionary<int, MotorDatas>();
    public Dictionary<int, SeasonDatas> seasonDatas = new Dictionary<int, SeasonDatas>();
    public Dictionary<int, MissionDatas> missionDatas = new Dictionary<int, MissionDatas>();
    public SettingDatas settingDatas = new SettingDatas();
    public MissionCountDatas missionCount = new MissionCountDatas();

    public UserAllInfo()
    {
        // Until the server sends the login date, it is the local clock's: year, week of year
        // (weeks start on Monday) and day of week from 1 (Monday) to 7 (Sunday), as RewardDate
        // counts them.
        DateTime now = DateTime.Now;
        // Worked example: Sunday gives 7, Monday 1 and Saturday 6, because DayOfWeek numbers
        // Monday as 1. With CalendarWeekRule.FirstDay, week 1 is the week containing 1 January, so
        // if that day is a Sunday, the next Monday starts week 2.
        GregorianCalendar gc = new GregorianCalendar();
        loginYear = gc.GetYear(now);
        loginWeekOfYear = gc.GetWeekOfYear(now, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
        loginDayOfWeek = now.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)now.DayOfWeek;
        // Unix seconds are counted from UTC, so this value does not depend on the device's time
        // zone.
        loginTime = DateTimeOffset.Now.ToUnixTimeSeconds().ToString();
    }

    /// <summary>
    /// Applies the profile the server sends over the local one (a key left out keeps the local
    /// value).
    /// </summary>
    public void JObjToUser(JObject json)
    {
        // A null profile changes nothing, not even allStarCount.
        if (json == null)
            return;
        // Each key is applied in order. If a token cannot convert to the field's type, ToObject
        // throws and the keys before it stay applied.
        Read(json, "username", ref username);
        Read(json, "nickname", ref nickname);
        Read(json, "gold", ref gold);
        Read(json, "diamond", ref diamond);
        Read(json, "loginCount", ref loginCount);
        Read(json, "getrwdyear", ref getrwdyear);
        Read(json, "getrwdweek", ref getrwdweek);
        Read(json, "getrwdday", ref getrwdday);
        Read(json, "iconID", ref iconID);
        Read(json, "exe", ref exe);
        Read(json, "loginTime", ref loginTime);
        Read(json, "loginYear", ref loginYear);
        Read(json, "loginWeekOfYear", ref loginWeekOfYear);
        Read(json, "loginDayOfWeek", ref loginDayOfWeek);
        // Json.NET's JObject indexer gives null for a missing key, and that null is what reaches
        // ConvertHelper.UDic.
        ConvertHelper.UDic(json["propDatas"], ref propDatas);
        ConvertHelper.UDic(json["weaponDatas"], ref weaponDatas);
        ConvertHelper.UDic(json["motorDatas"], ref motorDatas);
        ConvertHelper.UDic(json["seasonDatas"], ref seasonDatas);
        ConvertHelper.UDic(json["missionDatas"], ref missionDatas);
        // "as JObject" turns a missing key or a non-object token into null, and Read then leaves
        // every setting unchanged because it checks for a null json.
        settingDatas.UDic(json["settingDatas"] as JObject);
        missionCount.UDic(json["missionCount"] as JObject);

        // The total is reset before summing so that repeated calls do not add up. For example,
        // seasons with 3 and 5 stars give 8, and no seasons gives 0.
        allStarCount = 0;
        foreach (SeasonDatas season in seasonDatas.Values)
            allStarCount += season.starCount;
    }

    public static void Read<T>(JObject json, string key, ref T value)
    {
        // A null json, a missing key or an explicit JSON null all leave value untouched; only a
        // present, non-null token overwrites it.
        JToken token = json == null ? null : json[key];
        if (token != null && token.Type != JTokenType.Null)
            value = token.ToObject<T>();
    }
}

public class PropDatas : IUDic
{
    public int propCount;
    /// <summary>
    /// A prop counts as free until the server sends isFree false.
    /// </summary>
    public bool isFree = true;

    public void UDic(JObject json)
    {
        UserAllInfo.Read(json, "propCount", ref propCount);
        UserAllInfo.Read(json, "isFree", ref isFree);
    }
}

public class WeaponDatas : IUDic
{
    public int weaponCount;
    public bool isForever;

    public void UDic(JObject json)
    {
        UserAllInfo.Read(json, "weaponCount", ref weaponCount);
        UserAllInfo.Read(json, "isForever", ref isForever);
    }
}

public class MotorDatas : IUDic
{
    /// <summary>
    /// Bikes start locked; a profile without this key keeps them locked.
    /// </summary>
    public bool isLock = true;
    public bool isHired;
    public bool isHandsel;
    public int hiredTimes;
    public Dictionary<int, MotorUnitsDatas> motorUnits = new Dictionary<int, MotorUnitsDatas>();

    public void UDic(JObject json)
    {
        UserAllInfo.Read(json, "isLock", ref isLock);
        UserAllInfo.Read(json, "isHired", ref isHired);
        UserAllInfo.Read(json, "isHandsel", ref isHandsel);
        UserAllInfo.Read(json, "hiredTimes", ref hiredTimes);
        // The null check is needed because indexing a null json would throw, while Read already
        // handles null itself.
        ConvertHelper.UDic(json == null ? null : json["motorUnits"], ref motorUnits);
    }
}

public class MotorUnitsDatas : IUDic
{
    public int unitGrade;

    public void UDic(JObject json)
    {
        UserAllInfo.Read(json, "unitGrade", ref unitGrade);
    }
}

public class SeasonDatas : IUDic
{
    public bool isLock = true;
    /// <summary>
    /// This season-level count is what JObjToUser adds into allStarCount; the levels' own starCount
    /// values are not summed.
    /// </summary>
    public int starCount;
    public Dictionary<int, LevelDatas> levelDatas = new Dictionary<int, LevelDatas>();

    public void UDic(JObject json)
    {
        UserAllInfo.Read(json, "isLock", ref isLock);
        UserAllInfo.Read(json, "starCount", ref starCount);
        // The guard works as in MotorDatas: it keeps a null json from being indexed.
        ConvertHelper.UDic(json == null ? null : json["levelDatas"], ref levelDatas);
    }
}

public class LevelDatas : IUDic
{
    public int playerRank;
    public float recordTime;
    public int starCount;
    public bool isLock = true;
    public bool isNew = true;
    public Dictionary<int, TaskDatas> tasks = new Dictionary<int, TaskDatas>();

    public void UDic(JObject json)
    {
        UserAllInfo.Read(json, "playerRank", ref playerRank);
        UserAllInfo.Read(json, "recordTime", ref recordTime);
        UserAllInfo.Read(json, "starCount", ref starCount);
        UserAllInfo.Read(json, "isLock", ref isLock);
        UserAllInfo.Read(json, "isNew", ref isNew);
        ConvertHelper.UDic(json == null ? null : json["tasks"], ref tasks);
    }
}

public class TaskDatas : IUDic
{
    public bool isFinished;

    public void UDic(JObject json)
    {
        UserAllInfo.Read(json, "isFinished", ref isFinished);
    }
}

public class MissionDatas : IUDic
{
    public int missionLevel;
    public int exeCount;
    public MissionState state;

    public void UDic(JObject json)
    {
        UserAllInfo.Read(json, "missionLevel", ref missionLevel);
        UserAllInfo.Read(json, "exeCount", ref exeCount);
        // The token is converted to the MissionState enum by ToObject, the same way as the other
        // fields.
        UserAllInfo.Read(json, "state", ref state);
    }
}

public class SettingDatas : IUDic
{
    /// <summary>
    /// These flags start true, so a new or empty profile is treated as first-run until the server
    /// sends false.
    /// </summary>
    public bool isFirstIntoGame = true;
    public bool isNeedMenuGuide = true;
    public bool isNeedUpdateGuide = true;
    public bool hasGetGuideReward;
    public bool hasRechargeDiamond;
    public bool hasBuyFirstSpree;
    public bool isUpdateTipsee = true;
    public bool isFirstTimeStart = true;

    public void UDic(JObject json)
    {
        UserAllInfo.Read(json, "isFirstIntoGame", ref isFirstIntoGame);
        UserAllInfo.Read(json, "isNeedMenuGuide", ref isNeedMenuGuide);
        UserAllInfo.Read(json, "isNeedUpdateGuide", ref isNeedUpdateGuide);
        UserAllInfo.Read(json, "hasGetGuideReward", ref hasGetGuideReward);
        UserAllInfo.Read(json, "hasRechargeDiamond", ref hasRechargeDiamond);
        UserAllInfo.Read(json, "hasBuyFirstSpree", ref hasBuyFirstSpree);
        UserAllInfo.Read(json, "isUpdateTipsee", ref isUpdateTipsee);
        UserAllInfo.Read(json, "isFirstTimeStart", ref isFirstTimeStart);
    }
}

public class MissionCountDatas : IUDic
{
    public int passLevelCount;
    public int updateMotorCount;
    public int coinGetCount;
    public int rollerCount;
    public int spiralCount;
    public int knockedCount;
    public int buyPropCount;

    public void UDic(JObject json)
    {
        UserAllInfo.Read(json, "passLevelCount", ref passLevelCount);
        UserAllInfo.Read(json, "updateMotorCount", ref updateMotorCount);
        UserAllInfo.Read(json, "coinGetCount", ref coinGetCount);
        UserAllInfo.Read(json, "rollerCount", ref rollerCount);
        UserAllInfo.Read(json, "spiralCount", ref spiralCount);
        UserAllInfo.Read(json, "knockedCount", ref knockedCount);
        UserAllInfo.Read(json, "buyPropCount", ref buyPropCount);
    }
}
