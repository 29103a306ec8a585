/*
 * Keeps the three daily mission slots in GameData.dailyMissionDatas and the scene's mission
 * templates in step; each saved slot picks its template by missionIndex. Update copies a slot's
 * level, count and state onto its template. As a Unity message it runs every frame as well as on
 * Start and on enable. UpdateExeCount pulls the daily counters from MissionDataCollector into the
 * saved slots, sets Done or Undone again and writes whatever changed.
 */
using UnityEngine;

/// <summary>
/// 所有日常任务的管理脚本
/// </summary>
public class DailyMissions : MonoBehaviour
{
    public MissionData[] dailyMissionDatas;
    /// <summary>
    /// Holds the slot's count from before this pass; after the switch it decides whether the count
    /// must be written.
    /// </summary>
    private int tempExeCount;
    void Start()
    {
        Update();
    }

    void OnEnable()
    {
        Update();
    }

    void Update()
    {
        if (GameData.dailyMissionDatas == null)
        {
            return;
        }
        // Fixed at three, so GameData.dailyMissionDatas needs three entries, and each missionIndex
        // must be a valid template index.
        for (int i = 0; i < 3; i++)
        {
            dailyMissionDatas[GameData.dailyMissionDatas[i].missionIndex].missionLevel = GameData.dailyMissionDatas[i].missionData.missionLevel;
            dailyMissionDatas[GameData.dailyMissionDatas[i].missionIndex].exeCount = GameData.dailyMissionDatas[i].missionData.exeCount;
            dailyMissionDatas[GameData.dailyMissionDatas[i].missionIndex].missinInfo[dailyMissionDatas[GameData.dailyMissionDatas[i].missionIndex].missionLevel].state = GameData.dailyMissionDatas[i].missionData.state;          
        }
    }

    public void UpdateExeCount()
    {
        if (GameData.dailyMissionDatas == null)
        {
            return;
        }
        Update();
        for (int i = 0; i < 3; i++)
        {
            tempExeCount = GameData.dailyMissionDatas[i].missionData.exeCount;
            // Counters are assigned, not added, so a slot mirrors the daily running total; a type
            // with no case keeps its count.
            switch (dailyMissionDatas[GameData.dailyMissionDatas[i].missionIndex].missinInfo[GameData.dailyMissionDatas[i].missionData.missionLevel].type)
            {
                case MissionInfoType.BuyProp:
                    GameData.dailyMissionDatas[i].missionData.exeCount = MissionDataCollector.dailyBuyPropCount;
                    break;
                case MissionInfoType.GetCoin:
                    GameData.dailyMissionDatas[i].missionData.exeCount = MissionDataCollector.dailyCoinGetCount;
                    break;
                case MissionInfoType.Roller:
                    GameData.dailyMissionDatas[i].missionData.exeCount = MissionDataCollector.dailyRollerCount;
                    break;
                case MissionInfoType.Spiral:
                    GameData.dailyMissionDatas[i].missionData.exeCount = MissionDataCollector.dailySpiralCount;
                    break;
                case MissionInfoType.Knocked:
                    GameData.dailyMissionDatas[i].missionData.exeCount = MissionDataCollector.dailyKnockedCount;
                    break;
                case MissionInfoType.PassLevel:
                    GameData.dailyMissionDatas[i].missionData.exeCount = MissionDataCollector.dailyPassLevelCount;
                    break;                
                default:
                    break;
            }
            if (GameData.dailyMissionDatas[i].missionData.state != MissionState.Received)
            {
                // Example: totalCount 5 with count 5 gives Done, and count 4 gives Undone.
                // Received slots skip this step and keep their stored state.
                if (GameData.dailyMissionDatas[i].missionData.exeCount >= dailyMissionDatas[GameData.dailyMissionDatas[i].missionIndex].missinInfo[GameData.dailyMissionDatas[i].missionData.missionLevel].totalCount)
                    GameData.dailyMissionDatas[i].missionData.state = MissionState.Done;
                else
                    GameData.dailyMissionDatas[i].missionData.state = MissionState.Undone;
                //保存任务完成状态
                CommonUtil.SetDataInt("DailyMission" + i + "State", (int)GameData.dailyMissionDatas[i].missionData.state, false);
            }
            if (tempExeCount != GameData.dailyMissionDatas[i].missionData.exeCount)
            {
                //保存任务执行数量
                CommonUtil.SetDataInt("DailyMission" + i + "Count", GameData.dailyMissionDatas[i].missionData.exeCount, false);
            }
        }
        // One PlayerPrefs.Save after the loop flushes pending preference writes to disk.
        PlayerPrefs.Save();
    }

    public MissionData GetMissionData(int index)
    {
        // index is a slot from 0 to 2, not a template index.
        return dailyMissionDatas[GameData.dailyMissionDatas[index].missionIndex];
    }

}
