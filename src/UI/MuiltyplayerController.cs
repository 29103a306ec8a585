using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The multiplayer screen; holds the reward tables of the two multiplayer modes by rank, set in
/// the inspector as JSON (rank slots "0" to "7", each reward kind "0" to "11" with its count).
/// </summary>
public class MuiltyplayerController : MonoBehaviour
{
    public static MuiltyplayerController instance;

    public string classicRewardInfo;
    public string knockoutRewardInfo;

    public MultiRewardInfo classicRewards = new MultiRewardInfo();
    public MultiRewardInfo knockoutRewards = new MultiRewardInfo();

    void Awake()
    {
        instance = this;
        if (!string.IsNullOrEmpty(classicRewardInfo))
            classicRewards.SetRewardInfo(JObject.Parse(classicRewardInfo));
        if (!string.IsNullOrEmpty(knockoutRewardInfo))
            knockoutRewards.SetRewardInfo(JObject.Parse(knockoutRewardInfo));
    }

    /// <summary>
    /// Rewards for a rank from 1 to 8, or null when there are none.
    /// </summary>
    public List<MultiRewardData> GetRewardList(LevelType type, int rank)
    {
        MultiRewardInfo info = type == LevelType.MultiplayerKnockout ? knockoutRewards : classicRewards;
        if (rank < 1 || rank > info.rewards.Length)
        {
            return null;
        }
        return info.rewards[rank - 1].rwdList;
    }
}
