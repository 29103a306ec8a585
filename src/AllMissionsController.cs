/*
 * Tracks which missions are Done and scrolls the mission list toward one of them. DoneCount
 * tallies Done states and records whether a daily mission or which add-up mission is Done. The
 * next OnEnable uses that record to set barMission, then clears it. Init must run before other
 * code reads instance.
 */
using UnityEngine;

/// <summary>
/// 所有任务管理脚本
/// </summary>
public class AllMissionsController : MonoBehaviour
{
    public static AllMissionsController instance;
    public MissionData[] addUpMissions;
    public DailyMissions dailyMissions;
    public UIScrollBar barMission;     //出现完成的任务脚本

    private bool isDailyMission = false;
    /// <summary>
    /// Indexes GameData.missionDatas in DoneCount but addUpMissions in OnEnable, so the two must
    /// list missions in the same order; -1 means none is recorded.
    /// </summary>
    private int doneMissionIndex = -1;

    public void Init()
    {
        instance = this;
    }

    void OnEnable()
    {
        if (isDailyMission)
        {
            barMission.value = 0;
            isDailyMission = false;
            doneMissionIndex = -1;
        }
        else if (doneMissionIndex >= 0)
        {
            // Example: a parent at local x 1395 gives 1395 / 2790 = 0.5.
            barMission.value = addUpMissions[doneMissionIndex].transform.parent.localPosition.x / 2790f;
            isDailyMission = false;
            doneMissionIndex = -1;
        }
    }

    /// <summary>
    /// 更新每个任务的完成次数
    /// </summary>
    public void UpdateAllMissions()
    {
        for (int i = 0; i < addUpMissions.Length; ++i)
        {
            addUpMissions[i].UpdateExeCount();
        }
        dailyMissions.UpdateExeCount();
    }


    /// <summary>
    /// 统计所有已经完成的任务数量
    /// </summary>
    public int DoneCount()
    {
        int doneCount = 0;
        if (GameData.missionDatas != null)
        {
            // Only the first 10 saved missions and the first 3 daily slots are read. Example:
            // missions 2 and 7 plus daily slot 0 Done returns 3, leaves doneMissionIndex at 7 and
            // sets isDailyMission.
            for (int i = 0; i < 10; ++i)
            {
                if (GameData.missionDatas[i].state == MissionState.Done)
                {
                    ++doneCount;
                    doneMissionIndex = i;
                }
            }
        }
        if (GameData.dailyMissionDatas != null)
        {
            for (int i = 0; i < 3; ++i)
            {
                if (GameData.dailyMissionDatas[i].missionData.state == MissionState.Done)
                {
                    doneCount++;
                    isDailyMission = true;
                }
            }
        }
        return doneCount;
    }
}
