/*
 * Wraps PlayerPrefs in typed getters and setters with defaults, and holds the reward tables that
 * the formatting and granting helpers index by reward type. The three reward arrays run in
 * parallel, with one entry per type id, so a new reward type needs an entry at the same position
 * in each. setLocalRewardByType adds to the current count and writes the total to GameData, the
 * UserAllInfo profile and PlayerPrefs together, saving at once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The local store (over PlayerPrefs) and the helpers the screens share. A bool is kept as 1/0, a
/// long as text. The trailing bool of SetDataInt/Long/String saves the store at once; false leaves
/// the save to the caller (PlayerPrefs.Save). SetDataBool and SetDataFloat always save.
/// Reward types are the ids the sprees, events and exchange codes use: 0 gold, 1 diamond, 2-7 and
/// 13 props, 8-10 weapons, 11 a motorbike (count is its index), 12 seasons (count unlocks the
/// first count seasons).
/// </summary>
public static class CommonUtil
{
    /// <summary>
    /// A sign's letter picks the branch in setLocalRewardByType, and its digits, if any, pick the
    /// prop or weapon slot; for example, type 2, "p6", adds to prop slot 6.
    /// </summary>
    static readonly string[] rewardSigns = { "g", "d", "p6", "p1", "p2", "p3", "p4", "p5", "w3", "w2", "w1", "m", "s", "p7" };
    static readonly string[] rewardNames = { "金币", "钻石", "导弹道具", "开局冲刺", "氮气翻倍", "抵御伤害", "重置加速", "提升属性", "仙人掌", "链条", "棒球棍", "赛车", "赛季", "氮气瓶" };
    /// <summary>
    /// Type 11 has no fixed sprite; getRewardSpriteName asks UI.UIInfo for the icon of the
    /// motorbike whose index is the count.
    /// </summary>
    static readonly string[] rewardSprites = { "Icon_UI_Gold", "Icon_UI_Gem", "Icon_Prop_Missile", "Icon_Prop_StartSprint", "Icon_Prop_Reserve_Doubled", "Icon_Prop_Shield", "Icon_Prop_RevivalSprint", "Icon_Prop_Performance", "Icon_Weapon_Cactus_Small", "Icon_Weapon_Chain_Small", "Icon_Weapon_Bat_Small", null, "Icon_UI_Season", "Icon_Prop_Nitrogen" };

    public static int GetDataInt(string key, int def)
    {
        return PlayerPrefs.GetInt(key, def);
    }

    public static void SetDataInt(string key, int value, bool isSave)
    {
        PlayerPrefs.SetInt(key, value);
        if (isSave)
            PlayerPrefs.Save();
    }

    public static bool GetDataBool(string key, bool def)
    {
        // Any stored value other than 1 reads as false, while a missing key falls back to def.
        return PlayerPrefs.GetInt(key, def ? 1 : 0) == 1;
    }

    public static void SetDataBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static float GetDataFloat(string key, float def)
    {
        return PlayerPrefs.GetFloat(key, def);
    }

    public static void SetDataFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        PlayerPrefs.Save();
    }

    public static long GetDataLong(string key, long def)
    {
        long value;
        // A missing key, or text that is not a whole number, gives def.
        return long.TryParse(PlayerPrefs.GetString(key, string.Empty), out value) ? value : def;
    }

    public static void SetDataLong(string key, long value, bool isSave)
    {
        SetDataString(key, value.ToString(), isSave);
    }

    public static string GetDataString(string key, string def)
    {
        return PlayerPrefs.GetString(key, def);
    }

    public static void SetDataString(string key, string value, bool isSave)
    {
        PlayerPrefs.SetString(key, value);
        if (isSave)
            PlayerPrefs.Save();
    }

    /// <summary>
    /// Minutes, seconds and hundredths, e.g. 83.456 gives "01:23.45".
    /// </summary>
    public static string GetFormatTime(float time)
    {
        // Flooring to whole hundredths first keeps the three parts consistent; minutes are not
        // wrapped, so 3700 seconds gives "61:40.00".
        int hundredths = Mathf.FloorToInt(time * 100f);
        return string.Format("{0:00}:{1:00}.{2:00}", hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
    }

    public static string GetMotorNameByMotorId(int motorId)
    {
        return MotorShowController.instance.GetMotorDataFromBack(motorId).motorName;
    }

    /// <summary>
    /// The motorbikes a competition allows: its limits list their indexes separated by commas; an
    /// empty list allows every motorbike.
    /// </summary>
    public static int[] getMotorsByPermission(string limits)
    {
        List<int> motors = new List<int>();
        // A null list counts as empty, and parts that are not integers are skipped, so "1, x,3"
        // gives [1, 3]; duplicates are kept.
        foreach (string part in (limits ?? string.Empty).Split(','))
        {
            int index;
            if (int.TryParse(part.Trim(), out index))
                motors.Add(index);
        }
        if (motors.Count == 0)
        {
            for (int i = 0; i < GameData.motorDatas.Length; i++)
                motors.Add(i);
        }
        return motors.ToArray();
    }

    public static string getRewardSpriteName(int type, int count)
    {
        if (type == 11)
            return UI.UIInfo.GetMotorIconName(count);
        return type >= 0 && type < rewardSprites.Length ? rewardSprites[type] : string.Empty;
    }

    public static string getRewardByType(int type, int count)
    {
        if (type == 11)
            return GetMotorNameByMotorId(count);
        return (type >= 0 && type < rewardNames.Length ? rewardNames[type] : string.Empty) + " x" + count;
    }

    /// <summary>
    /// Adds a reward to the store, GameData and the profile.
    /// </summary>
    public static void setLocalRewardByType(int type, int count)
    {
        // An unknown type or a count of zero or less changes nothing.
        if (count <= 0 || type < 0 || type >= rewardSigns.Length)
            return;
        UserAllInfo user = UserAllInfo.allInfo;
        string sign = rewardSigns[type];
        int index;
        // Signs without digits ('g', 'd', 'm', 's') leave index at 0, which only the prop and
        // weapon branches read.
        int.TryParse(sign.Substring(1), out index);
        switch (sign[0])
        {
            case 'g':
                // The total starts from the stored count (500 if none), not from GameData, so
                // GameData is overwritten with the stored value plus the reward.
                user.gold = GameData.goldCount = GetDataInt("GoldCount", 500) + count;
                SetDataInt("GoldCount", user.gold, true);
                break;
            case 'd':
                user.diamond = GameData.diamondCount = GetDataInt("DiamondCount", 20) + count;
                SetDataInt("DiamondCount", user.diamond, true);
                break;
            case 'p':
                // Props and weapons add to the GameData count and copy that total into the profile
                // and the store.
                user.propDatas[index].propCount = GameData.propDatas[index].propCount += count;
                SetDataInt("Prop" + index + "Count", GameData.propDatas[index].propCount, true);
                break;
            case 'w':
                user.weaponDatas[index].weaponCount = GameData.weaponDatas[index].weaponCount += count;
                SetDataInt("Weapon" + index + "Count", GameData.weaponDatas[index].weaponCount, true);
                break;
            case 'm':
                // Here count is a motorbike index, so it must lie within both motorDatas arrays;
                // the bike is unlocked and marked not hired, and each flag is saved.
                GameData.motorDatas[count].isLock = user.motorDatas[count].isLock = false;
                SetDataBool("Motor" + count + "Lock", false);
                GameData.motorDatas[count].isHired = user.motorDatas[count].isHired = false;
                SetDataBool("Motor" + count + "Hired", false);
                break;
            case 's':
                // Season 0 is never touched; count 3 unlocks seasons 1 and 2 and the first level
                // of each, and counts past the season list stop at its end.
                for (int k = 1; k < count && k < GameData.seasonDatas.Length; k++)
                {
                    GameData.seasonDatas[k].isLock = user.seasonDatas[k].isLock = false;
                    SetDataBool("Season" + k + "Lock", false);
                    GameData.seasonDatas[k].levelDatas[0].isLock = user.seasonDatas[k].levelDatas[0].isLock = false;
                    SetDataBool("Season" + k + "Level0Lock", false);
                }
                break;
        }
    }
}
