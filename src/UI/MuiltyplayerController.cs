using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UI;
using UnityEngine;

/// <summary>
/// The multiplayer screen; holds the reward tables of the two multiplayer modes by rank, set in
/// the inspector as JSON (rank slots "0" to "7", each reward kind "0" to "11" with its count), and
/// the level each mode races on.
/// </summary>
public class MuiltyplayerController : MonoBehaviour
{
    public static MuiltyplayerController instance;

    public string classicRewardInfo;
    public string knockoutRewardInfo;

    public MultiRewardInfo classicRewards = new MultiRewardInfo();
    public MultiRewardInfo knockoutRewards = new MultiRewardInfo();
    public LevelData classicLevel;
    public LevelData knockoutLevel;

    void Awake()
    {
        instance = this;
        if (!string.IsNullOrEmpty(classicRewardInfo))
            classicRewards.SetRewardInfo(JObject.Parse(classicRewardInfo));
        if (!string.IsNullOrEmpty(knockoutRewardInfo))
            knockoutRewards.SetRewardInfo(JObject.Parse(knockoutRewardInfo));
    }

    /// <summary>
    /// Starts a race of the mode (MultiplayerClassic or MultiplayerKnockout) once enough stars open
    /// multiplayer; else the function tip tells how many stars are still needed.
    /// </summary>
    public void StartMatch(LevelType mode)
    {
        if (!FunctionSwitchController.instance.IsMultiplayerModeOpened)
        {
            FunctionSwitchController.instance.IsSelectedCompetitionMode = false;
            DialogRootController.instance.ShowDialog(DialogType.FunctionTip);
            return;
        }
        GameData.selectedLevel = mode == LevelType.MultiplayerKnockout ? knockoutLevel : classicLevel;
        GameData.MuityplayerInfos = GameData.NewMuityplayerInfos();
        PlayExeMessage.instance.seasonController.StartLevel();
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
