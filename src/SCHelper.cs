/*
 * Holds a snapshot of user data read from server JSON and builds a patch of what the live local
 * data has changed since then. Init fills the scalar fields by name and fills the dictionaries
 * through ConvertHelper.SCDic, whose items read their own nested dictionaries. ToPatch compares
 * each stored value with UserAllInfo.allInfo and writes only the changed values under short keys,
 * recursing through the same item types. Init must run first; otherwise every comparison is made
 * against default values.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class SCHelper
{
    public string username;
    public string nickname;
    public int a0;
    public int a1;
    public int a2;
    public int a3;
    public int a4;
    public int a5;
    public int a6;
    public int a40;
    public int a41 = 0;

    public Dictionary<int, A7> a7 = new Dictionary<int, A7>();
    public Dictionary<int, A10> a10 = new Dictionary<int, A10>();
    public Dictionary<int, A13> a13 = new Dictionary<int, A13>();
    public Dictionary<int, A20> a20 = new Dictionary<int, A20>();
    public Dictionary<int, A28> a28 = new Dictionary<int, A28>();
    public A32 a32 = new A32();
    public A43 a43 = new A43();

    public void Init(JObject json)
    {
        // A null document leaves all fields at their previous values.
        if (json == null) { Debug.Log("Error: serialize userdata is null"); return; }
        // Replace returns null for a missing key, and casting that null to int throws, so each of
        // these keys must be present; the string casts below just yield null instead.
        a0 = (int)Replace(json["gold"]);
        a1 = (int)Replace(json["diamond"]);
        a2 = (int)Replace(json["allStarCount"]);
        a3 = (int)Replace(json["loginCount"]);
        a4 = (int)Replace(json["getrwdyear"]);
        a5 = (int)Replace(json["getrwdweek"]);
        a6 = (int)Replace(json["getrwdday"]);
        a40 = (int)Replace(json["iconID"]);
        a41 = (int)Replace(json["exe"]);

        username = (string)Replace(json["username"]);
        nickname = (string)Replace(json["nickname"]);

        // Entries whose keys appear in this json are replaced by new items, while those not listed
        // keep their old items.
        ConvertHelper.SCDic(json["propDatas"], ref a7);
        ConvertHelper.SCDic(json["weaponDatas"], ref a10);
        ConvertHelper.SCDic(json["motorDatas"], ref a13);
        ConvertHelper.SCDic(json["seasonDatas"], ref a20);
        ConvertHelper.SCDic(json["missionDatas"], ref a28);
        // These two are single objects rather than int-keyed dictionaries, so each reads its JSON
        // directly.
        a32.SCDic(json["settingDatas"] as JObject);
        a43.SCDic(json["missionCount"] as JObject);
    }

    /// <summary>
    /// Always returns an object, possibly empty. For example, if only gold changed from 100 to 120,
    /// the result is {"a0":120}.
    /// </summary>
    public JObject ToPatch()
    {
        JObject pj = new JObject();
        // When a field differs from the snapshot, the patch holds the new local value, not the
        // difference.
        if (a0 != UserAllInfo.allInfo.gold)
            pj["a0"] = UserAllInfo.allInfo.gold;
        if (a1 != UserAllInfo.allInfo.diamond)
            pj["a1"] = UserAllInfo.allInfo.diamond;
        if (a3 != UserAllInfo.allInfo.loginCount)
            pj["a3"] = UserAllInfo.allInfo.loginCount;
        if (a4 != UserAllInfo.allInfo.getrwdyear)
            pj["a4"] = UserAllInfo.allInfo.getrwdyear;
        if (a5 != UserAllInfo.allInfo.getrwdweek)
            pj["a5"] = UserAllInfo.allInfo.getrwdweek;
        if (a6 != UserAllInfo.allInfo.getrwdday)
            pj["a6"] = UserAllInfo.allInfo.getrwdday;
        if (a40 != UserAllInfo.allInfo.iconID)
            pj["a40"] = UserAllInfo.allInfo.iconID;
        if (a41 != UserAllInfo.allInfo.exe)
            pj["a41"] = UserAllInfo.allInfo.exe;

        // Only keys present in both the snapshot and the local dictionary are compared, so an
        // entry added locally after Init never reaches the patch.
        JObject propTOpatch = ConvertHelper.ToPatch(a7, UserAllInfo.allInfo.propDatas);
        if (propTOpatch != null)
            pj["a7"] = propTOpatch;
        JObject weaponTOpatch = ConvertHelper.ToPatch(a10, UserAllInfo.allInfo.weaponDatas);
        if (weaponTOpatch != null)
            pj["a10"] = weaponTOpatch;
        JObject motorTOpatch = ConvertHelper.ToPatch(a13, UserAllInfo.allInfo.motorDatas);
        if (motorTOpatch != null)
            pj["a13"] = motorTOpatch;
        JObject seasonTOpatch = ConvertHelper.ToPatch(a20, UserAllInfo.allInfo.seasonDatas);
        if (seasonTOpatch != null)
            pj["a20"] = seasonTOpatch;
        JObject missionTOpatch = ConvertHelper.ToPatch(a28, UserAllInfo.allInfo.missionDatas);
        if (missionTOpatch != null)
            pj["a28"] = missionTOpatch;
        JObject settingTOpatch = a32.ToPatch(UserAllInfo.allInfo.settingDatas);
        if (settingTOpatch != null)
            pj["a32"] = settingTOpatch;
        JObject countTOpatch = a43.ToPatch(UserAllInfo.allInfo.missionCount);
        if (countTOpatch != null)
            pj["a43"] = countTOpatch;
        return pj;
    }

    /// <summary>
    /// Passes the token through unchanged but logs a null first, so a missing key shows up in the
    /// log before the cast that follows throws or yields null.
    /// </summary>
    public static JToken Replace(JToken token)
    {
        if (!NotNull(token)) { Debug.Log("token is null"); return null; }
        return token;
    }
    public static bool NotNull(JToken tokens) { return !(tokens == null); }
}

/// <summary>
/// Snapshot of one prop entry: SCDic reads propCount and isFree, and ToPatch returns the values
/// that changed in the given PropDatas, or null when nothing changed.
/// </summary>
[System.Serializable]
public class A7 : IToPatch<PropDatas>, ISCDic
{
    public int a8;
    public bool a9 = true;

    public void SCDic(JObject json)
    {
        // Both keys must exist, because a missing one makes the cast throw after Replace logs it.
        a8 = (int)SCHelper.Replace(json["propCount"]);
        a9 = (bool)SCHelper.Replace(json["isFree"]);
    }

    public JObject ToPatch(PropDatas prop)
    {
        JObject pj = new JObject();
        if (a8 != prop.propCount)
            pj["a8"] = prop.propCount;
        if (a9 != prop.isFree)
            pj["a9"] = prop.isFree;
        // Null means unchanged, which lets ConvertHelper.ToPatch leave this key out of the parent
        // object.
        if (!pj.HasValues)
            return null;
        return pj;
    }
}

/// <summary>
/// Weapon-entry snapshot built the same way as A7, from weaponCount and isForever.
/// </summary>
[System.Serializable]
public class A10 : IToPatch<WeaponDatas>, ISCDic
{
    public int a11;
    public bool a12;

    public void SCDic(JObject json)
    {
        a11 = (int)SCHelper.Replace(json["weaponCount"]);
        a12 = (bool)SCHelper.Replace(json["isForever"]);
    }

    public JObject ToPatch(WeaponDatas wepn)
    {
        JObject pj = new JObject();
        if (a11 != wepn.weaponCount)
            pj["a11"] = wepn.weaponCount;
        if (a12 != wepn.isForever)
            pj["a12"] = wepn.isForever;
        if (!pj.HasValues)
            return null;
        return pj;
    }
}

/// <summary>
/// Motor-entry snapshot that also holds an int-keyed dictionary of A18 units, read from motorUnits.
/// </summary>
[System.Serializable]
public class A13 : IToPatch<MotorDatas>, ISCDic
{
    public bool a14 = true;
    public bool a15;
    public bool a16;
    public int a17;

    public Dictionary<int, A18> a18 = new Dictionary<int, A18>();

    public void SCDic(JObject json)
    {
        a14 = (bool)SCHelper.Replace(json["isLock"]);
        a15 = (bool)SCHelper.Replace(json["isHired"]);
        a16 = (bool)SCHelper.Replace(json["isHandsel"]);
        a17 = (int)SCHelper.Replace(json["hiredTimes"]);
        ConvertHelper.SCDic<A18>(json["motorUnits"], ref a18);
    }

    public JObject ToPatch(MotorDatas moto)
    {
        JObject pj = new JObject();
        if (a14 != moto.isLock)
            pj["a14"] = moto.isLock;
        if (a15 != moto.isHired)
            pj["a15"] = moto.isHired;
        if (a16 != moto.isHandsel)
            pj["a16"] = moto.isHandsel;
        if (a17 != moto.hiredTimes)
            pj["a17"] = moto.hiredTimes;
        // If unit 3's grade went from 1 to 2, this adds {"a18":{"3":{"a19":2}}}.
        JObject motoTOpatch = ConvertHelper.ToPatch(a18, moto.motorUnits);
        if (motoTOpatch != null)
            pj["a18"] = motoTOpatch;
        // A nested unit change alone is enough to make this motor appear in its parent patch.
        if (!pj.HasValues)
            return null;
        return pj;
    }
}

/// <summary>
/// Leaf snapshot holding one grade read from unitGrade.
/// </summary>
[System.Serializable]
public class A18 : IToPatch<MotorUnitsDatas>, ISCDic
{
    public int a19;

    public void SCDic(JObject json)
    {
        a19 = (int)SCHelper.Replace(json["unitGrade"]);
    }

    public JObject ToPatch(MotorUnitsDatas unit)
    {
        JObject pj = new JObject();
        if (a19 != unit.unitGrade)
            pj["a19"] = unit.unitGrade;
        if (!pj.HasValues)
            return null;

        return pj;
    }
}

/// <summary>
/// Season snapshot. Like A13 and A22, it stores isLock in a14, so the patch key "a14" means isLock
/// at each of these levels.
/// </summary>
[System.Serializable]
public class A20 : IToPatch<SeasonDatas>, ISCDic
{
    public bool a14 = true;
    public int a21;

    public Dictionary<int, A22> a22 = new Dictionary<int, A22>();

    public void SCDic(JObject json)
    {
        a14 = (bool)SCHelper.Replace(json["isLock"]);
        a21 = (int)SCHelper.Replace(json["starCount"]);

        ConvertHelper.SCDic(json["levelDatas"], ref a22);
    }

    public JObject ToPatch(SeasonDatas sesn)
    {
        JObject pj = new JObject();
        if (a14 != sesn.isLock)
            pj["a14"] = sesn.isLock;
        if (a21 != sesn.starCount)
            pj["a21"] = sesn.starCount;
        JObject levelTOpatch = ConvertHelper.ToPatch(a22, sesn.levelDatas);
        if (levelTOpatch != null)
            pj["a22"] = levelTOpatch;
        if (!pj.HasValues)
            return null;
        return pj;
    }
}

/// <summary>
/// Level snapshot with rank, time, stars, lock and new flags, plus an int-keyed dictionary of A26
/// tasks.
/// </summary>
[System.Serializable]
public class A22 : IToPatch<LevelDatas>, ISCDic
{
    public int a23;
    public float a24;
    public int a21;
    public bool a14 = true;
    public bool a25 = true;

    public Dictionary<int, A26> a26 = new Dictionary<int, A26>();

    public void SCDic(JObject json)
    {
        a23 = (int)SCHelper.Replace(json["playerRank"]);
        a24 = (float)SCHelper.Replace(json["recordTime"]);
        a21 = (int)SCHelper.Replace(json["starCount"]);
        a14 = (bool)SCHelper.Replace(json["isLock"]);
        a25 = (bool)SCHelper.Replace(json["isNew"]);
        ConvertHelper.SCDic(json["tasks"], ref a26);
    }

    public JObject ToPatch(LevelDatas level)
    {
        JObject pj = new JObject();
        if (a23 != level.playerRank)
            pj["a23"] = level.playerRank;
        // recordTime is a float compared exactly, so any difference in value, however small, adds
        // "a24".
        if (a24 != level.recordTime)
            pj["a24"] = level.recordTime;
        if (a21 != level.starCount)
            pj["a21"] = level.starCount;
        if (a14 != level.isLock)
            pj["a14"] = level.isLock;
        if (a25 != level.isNew)
            pj["a25"] = level.isNew;
        JObject levelTOpatch = ConvertHelper.ToPatch(a26, level.tasks);
        if (levelTOpatch != null)
            pj["a26"] = levelTOpatch;
        if (!pj.HasValues)
            return null;
        return pj;
    }
}

/// <summary>
/// Task snapshot holding only the isFinished flag.
/// </summary>
[System.Serializable]
public class A26 : IToPatch<TaskDatas>, ISCDic
{
    public bool a27;

    public void SCDic(JObject json)
    {
        a27 = (bool)SCHelper.Replace(json["isFinished"]);
    }

    public JObject ToPatch(TaskDatas task)
    {
        JObject pj = new JObject();
        if (a27 != task.isFinished)
            pj["a27"] = task.isFinished;
        if (!pj.HasValues)
            return null;
        return pj;
    }
}
