/*
 * Serializable data for a reward's type and amount, and for one mission level's goal type, state,
 * reward and target count.
 */
using UnityEngine;

/// <summary>
/// 任务奖励类
/// </summary>
[System.Serializable]
public class MissionReward
{
    public MissionRewardType type;
    public int rewardCount;
}

/// <summary>
/// 单个任务信息类
/// </summary>
[System.Serializable]
public class MissionInfo
{
    public MissionInfoType type;
    public MissionState state;
    public MissionReward reward;
    public int totalCount;
}
