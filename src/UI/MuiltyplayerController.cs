using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The multiplayer screen; holds the reward tables of the two multiplayer modes by rank.
/// </summary>
public class MuiltyplayerController : MonoBehaviour
{
    public static MuiltyplayerController instance;

    public MultiRewardInfo classicRewards = new MultiRewardInfo();
    public MultiRewardInfo knockoutRewards = new MultiRewardInfo();

    void Awake()
    {
        instance = this;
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
