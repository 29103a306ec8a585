using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// The game's static state. Load, which the game's start calls once the login step is done, reads
/// the local store: ClientLogin.LoadLocalData fills the profile, and the save arrays mirror it
/// (same keys: "Motor"+i+"Lock", "Prop"+i+"Count", "Mission"+i+"State", ...). The arrays stay null
/// until then. Callers keep both in step when they change a value.
/// </summary>
public static class GameData
{
    public static int goldCount;
    public static int diamondCount;
    public static int allStarCount;
    public static int motorShowIndex;
    public static int clickModeButtonTimes;

    public static bool isAutoAttack;
    public static bool isButtonMode;
    public static bool isEffectPaused;
    public static bool isShockOpened = true;
    public static bool isNeedMenuGuide;
    public static bool isNeedUpdateGuide;
    public static bool hasRechargeDiamond;
    public static bool hasBuyFirstSpree;
    public static bool IsNeedPost;
    public static bool isAutoLogin;
    public static bool isInGuideScene;
    public static bool isShowDialog;
    public static bool isShowMenuGuide;
    public static bool isStartToPlay;
    public static bool isPlayAnimation;
    public static bool isTryToBuyMotor;
    public static bool isFromMotorView;
    public static bool isTurnLeft;
    public static bool isTurnRight;
    public static bool isWarning;
    public static bool tryToExitGame;

    public static LevelData selectedLevel = new LevelData();
    public static MotorData selectedMotor;
    public static WeaponData selectedWeapon = new WeaponData();
    public static SelectedProp selectedProp = new SelectedProp();
    public static CompetitionDatas selectedComp;

    public static MotorSaveData[] motorDatas;
    public static PropSaveData[] propDatas;
    public static WeaponSaveData[] weaponDatas;
    public static MissionSaveData[] missionDatas;
    public static DailyMissionSaveData[] dailyMissionDatas;
    public static SeasonDatas[] seasonDatas;
    public static MuityplayerInfo[] MuityplayerInfos = NewMuityplayerInfos();

    public static void Load()
    {
        Client.ClientLogin.LoadLocalData();
        MissionDataCollector.Load();
        UserAllInfo user = UserAllInfo.allInfo;

        // A new player starts with 500 gold and 20 diamonds, the defaults every caller reads with.
        user.gold = goldCount = CommonUtil.GetDataInt("GoldCount", 500);
        CommonUtil.SetDataInt("GoldCount", goldCount, false);
        user.diamond = diamondCount = CommonUtil.GetDataInt("DiamondCount", 20);
        CommonUtil.SetDataInt("DiamondCount", diamondCount, false);

        motorShowIndex = user.motorShowIndex;
        clickModeButtonTimes = CommonUtil.GetDataInt("clickModeButtonTimes", 0);
        isAutoAttack = CommonUtil.GetDataBool("isAutoAttack", true);
        isButtonMode = CommonUtil.GetDataBool("isButtonMode", true);
        isEffectPaused = CommonUtil.GetDataBool("isEffectPaused", false);
        isNeedMenuGuide = user.settingDatas.isNeedMenuGuide;
        isNeedUpdateGuide = user.settingDatas.isNeedUpdateGuide;
        hasRechargeDiamond = user.settingDatas.hasRechargeDiamond;
        hasBuyFirstSpree = user.settingDatas.hasBuyFirstSpree;

        propDatas = Mirror(user.propDatas, p => new PropSaveData { propCount = p.propCount });
        weaponDatas = Mirror(user.weaponDatas, w => new WeaponSaveData { weaponCount = w.weaponCount });
        motorDatas = Mirror(user.motorDatas, m => new MotorSaveData
        {
            isLock = m.isLock,
            isHired = m.isHired,
            hiredTimes = m.hiredTimes,
            motorUnits = Mirror(m.motorUnits, u => new MotorUnit { unitGrade = u.unitGrade })
        });
        missionDatas = Mirror(user.missionDatas, m => new MissionSaveData { missionLevel = m.missionLevel, exeCount = m.exeCount, state = m.state });
        LoadSeasons();

        LoadDailyMissions();
        UnityEngine.PlayerPrefs.Save();
    }

    /// <summary>
    /// The seasons and the star total, copied from the profile (after a load, or after a level's
    /// result is read back from the store).
    /// </summary>
    public static void LoadSeasons()
    {
        allStarCount = UserAllInfo.allInfo.allStarCount;
        seasonDatas = Mirror(UserAllInfo.allInfo.seasonDatas, s => JObject.FromObject(s).ToObject<SeasonDatas>());
    }

    /// <summary>
    /// The three daily missions ("DailyMission"+i+"Index", "Level", "Count", "State"); on a new day
    /// their counts, states and the daily counters start again from zero.
    /// </summary>
    static void LoadDailyMissions()
    {
        string today = DateTime.Now.ToString("yyyyMMdd");
        bool isNewDay = CommonUtil.GetDataString("DailyMissionDate", string.Empty) != today;
        if (isNewDay)
        {
            MissionDataCollector.ResetDaily();
            CommonUtil.SetDataString("DailyMissionDate", today, false);
        }
        dailyMissionDatas = new DailyMissionSaveData[3];
        for (int i = 0; i < dailyMissionDatas.Length; i++)
        {
            if (isNewDay)
            {
                CommonUtil.SetDataInt("DailyMission" + i + "Count", 0, false);
                CommonUtil.SetDataInt("DailyMission" + i + "State", (int)MissionState.Undone, false);
            }
            dailyMissionDatas[i] = new DailyMissionSaveData
            {
                missionIndex = CommonUtil.GetDataInt("DailyMission" + i + "Index", i),
                missionData = new MissionSaveData
                {
                    missionLevel = CommonUtil.GetDataInt("DailyMission" + i + "Level", 0),
                    exeCount = CommonUtil.GetDataInt("DailyMission" + i + "Count", 0),
                    state = (MissionState)CommonUtil.GetDataInt("DailyMission" + i + "State", 0)
                }
            };
        }
    }

    static T[] Mirror<S, T>(Dictionary<int, S> source, Func<S, T> copy)
    {
        T[] result = new T[source.Count];
        for (int i = 0; i < result.Length; i++)
            result[i] = copy(source[i]);
        return result;
    }

    public static MuityplayerInfo[] NewMuityplayerInfos()
    {
        // The player is racer 0 and the AI riders 1 to 9.
        MuityplayerInfo[] infos = new MuityplayerInfo[10];
        for (int i = 0; i < infos.Length; i++)
            infos[i] = new MuityplayerInfo();
        return infos;
    }
}

/// <summary>
/// One racer's standing in a multiplayer race.
/// </summary>
public class MuityplayerInfo
{
    public bool IsFinish;
    public int Rank;
    public float Time;
}
