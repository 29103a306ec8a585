/*
 * Serializable lottery configuration: each LotteryData entry has an index, award type, name and
 * probabilities value, plus arrays of level-count rows and motor-id rows, each row with its own
 * probabilities value.
 */
using UnityEngine;
using UI;

[System.Serializable]
public class LotteryLevelData
{
    public int lotteryLevelCount;
    public int probabilities;
}

[System.Serializable]
public class MotorLotteryData
{
    public int motorId;
    public int probabilities;
}

[System.Serializable]
public class LotteryData
{
    public int lotteryIndex;
    public LotteryAwardType type;
    public string lotteryName;

    [HideInInspector]
    public int lotteryCount;
    public LotteryLevelData[] lotteryLevelData;
    public MotorLotteryData[] motorLotteryData;
    public int probabilities;
}
