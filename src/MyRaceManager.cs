using UnityEngine;

/// <summary>
/// The race's own state: on the start message the level's figures start again from zero and the
/// race is idle for the countdown; then it is started, the racers are let go and the play screen
/// of the control mode shows. While it runs unpaused the level's time counts; when the player
/// finishes (or is eliminated) the time and standing are the level's result and the race is over.
/// A pause holds a started race paused until the resume. Leaving the race lets it go idle.
/// </summary>
public class MyRaceManager : MonoBehaviour
{
    public RaceState raceState = RaceState.Idle;
    public float countDownTime = 3f;
    public RacingGameKit.Race_Manager raceManager;
    public MotorInfo motorInfo;

    private bool isOver;

    void Awake()
    {
        GameStaticData.myRaceManager = this;
        GameStaticData.raceManager = raceManager;
        GameStaticData.motorInfo = motorInfo;
        GameStaticData.ais.Clear();
        PlayExeMessage.doStartGame += OnStartGame;
        PlayExeMessage.doCloseAll += OnCloseAll;
        PlayExeMessage.doPauseGame += OnPause;
        PlayExeMessage.doResumeGame += OnResume;
    }

    void OnDestroy()
    {
        PlayExeMessage.doStartGame -= OnStartGame;
        PlayExeMessage.doCloseAll -= OnCloseAll;
        PlayExeMessage.doPauseGame -= OnPause;
        PlayExeMessage.doResumeGame -= OnResume;
    }

    void OnStartGame()
    {
        LevelData level = GameData.selectedLevel;
        level.CurrentTime = level.OverTime = 0;
        level.OverRank = level.DamageCount = level.GetCoinCount = level.KnockedCount = level.RollerCount = level.SpiralCount = 0;
        isOver = false;
        raceState = RaceState.Idle;
        Invoke("StartRace", countDownTime);
    }

    void StartRace()
    {
        raceState = RaceState.Started;
        raceManager.StartRace();
        MenuRootController.instance.ShowMenu(GameData.isInGuideScene || GameData.isButtonMode ? MenuType.BUTTON_PLAY : MenuType.PLAY);
    }

    void Update()
    {
        if (raceState != RaceState.Started || isOver || GameStaticData.pauseController.activatePause)
        {
            return;
        }
        LevelData level = GameData.selectedLevel;
        level.CurrentTime += Time.deltaTime;
        MotorInputPlayer player = GameStaticData.inputPlayer;
        if (player.rr.IsRacerFinished || player.isEliminated)
        {
            isOver = true;
            level.OverTime = level.CurrentTime;
            level.OverRank = player.rr.RacerStanding;
            PlayExeMessage.instance.OverGame();
        }
    }

    void OnPause()
    {
        if (raceState == RaceState.Started && !isOver)
        {
            raceState = RaceState.Paused;
        }
    }

    void OnResume()
    {
        if (raceState == RaceState.Paused)
        {
            raceState = RaceState.Started;
        }
    }

    void OnCloseAll()
    {
        CancelInvoke("StartRace");
        raceState = RaceState.Idle;
    }
}
