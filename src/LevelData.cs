public enum LevelType
{
    Guide,
    Classic,
    Knockout,
    Fence,
    CompetitionClassic,
    // CompetitionController names the competition race so; everything else reads CompetitionClassic.
    CompetitionRace = CompetitionClassic,
    CompetitionFence,
    MultiplayerClassic,
    MultiplayerKnockout
}

public enum TaskType
{
    NoDamage,
    Spiral,
    Roller,
    Knocked,
    GetCoin,
    UseMotor,
    UseWeapon,
    LimitTime
}

/// <summary>
/// A level's extra task; exeCount is the goal (a count, a motor or weapon index, or a time limit).
/// </summary>
[System.Serializable]
public class LevelTask
{
    public TaskType type;
    public int exeCount;
    public bool isFinished;
}

[System.Serializable]
public class LevelAIInfo
{
    public int aiLevel;
    public MotorType motorType;
    public WeaponType weaponType;
}

/// <summary>
/// A level's settings and the figures of the race being run on it. The race code keeps
/// CurrentTime, OverTime and OverRank up to date and counts the stunts.
/// </summary>
[System.Serializable]
public class LevelData
{
    public int seasonIndex;
    public int levelIndex;
    public string levelName;
    public string levelMap;
    public string levelScene;
    public LevelType levelType;
    public int lapCount;
    public bool isReverse;
    public int spawnIndex;
    public bool isPrewarm;
    public bool isNeedUpdate;
    public int startValue;
    public int[] playerCount;
    public float[] positionTimes;
    public LevelAIInfo[] aiInfos;
    public LevelTask[] tasks;

    public int playerRank;
    public float recordTime;

    public float CurrentTime;
    public float OverTime;
    public int OverRank;
    public bool isFail;
    public int DamageCount;
    public int GetCoinCount;
    public int KnockedCount;
    public int RollerCount;
    public int SpiralCount;

    /// <summary>
    /// Fence levels are ranked by time: faster than positionTimes[0] is 1st, than [1] 2nd, and so
    /// on, slower than all of them is last. Races keep the standing they finished in (OverRank).
    /// </summary>
    public int GetRank(float time)
    {
        if ((levelType != LevelType.Fence && levelType != LevelType.CompetitionFence) || positionTimes == null || positionTimes.Length == 0)
            return OverRank;
        int rank = 1;
        while (rank <= positionTimes.Length && time >= positionTimes[rank - 1])
            rank++;
        return rank;
    }
}
