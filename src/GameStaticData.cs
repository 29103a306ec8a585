using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the racers of the current race reach each other through; filled by the race objects as
/// they start.
/// </summary>
public static class GameStaticData
{
    public static List<MotorInputAi> ais = new List<MotorInputAi>();
    public static MotorInputPlayer inputPlayer;
    public static GameObject player;
    public static RacingGameKit.RacerDetail playerDetail;
    public static MyRaceManager myRaceManager;
    public static RacingGameKit.Race_Manager raceManager;
    public static PauseController pauseController;
    public static MotorInfo motorInfo;
}

/// <summary>
/// The AI profiles by AI level.
/// </summary>
[System.Serializable]
public class MotorInfo
{
    public AIMotorAttributeAll[] aiLevelPrefab;
}
