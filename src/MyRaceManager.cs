using UnityEngine;

/// <summary>
/// The race's own state: idle until the start countdown ends, started until the race is left.
/// </summary>
public class MyRaceManager : MonoBehaviour
{
    public RaceState raceState = RaceState.Idle;
    public float countDownTime = 3f;
    public RacingGameKit.Race_Manager raceManager;
    public MotorInfo motorInfo;

    void Awake()
    {
        GameStaticData.myRaceManager = this;
        GameStaticData.raceManager = raceManager;
        GameStaticData.motorInfo = motorInfo;
        GameStaticData.ais.Clear();
        PlayExeMessage.doStartGame += OnStartGame;
        PlayExeMessage.doCloseAll += OnCloseAll;
    }

    void OnDestroy()
    {
        PlayExeMessage.doStartGame -= OnStartGame;
        PlayExeMessage.doCloseAll -= OnCloseAll;
    }

    void OnStartGame()
    {
        raceState = RaceState.Idle;
        Invoke("StartRace", countDownTime);
    }

    void StartRace()
    {
        raceState = RaceState.Started;
    }

    void OnCloseAll()
    {
        CancelInvoke("StartRace");
        raceState = RaceState.Idle;
    }
}
