/*
 * Runs races on the built scene by stepping the engine: starting a level, throttling and braking,
 * wrong-way detection, pausing, the end-of-race payout and the menu routes back. Step waits on
 * game time, while StepUntil counts frames and then asserts. Result re-shows END for a given
 * finish time and reads the paid coins from its label. xUnit runs the constructor before each
 * test, so the static GameData.selectedProp starts fresh every time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
    public RaceTests()
    {
        GameData.selectedProp = new SelectedProp();
    }

    static SeasonShowController Season
    {
        get { return Scene.FindPath("MenuRoot/LEVEL/SeasonShowController").GetComponent<SeasonShowController>(); }
    }

    static void Step(float seconds)
    {
        // Loops until Time.time passes the end, so it relies on Engine.Step advancing game time.
        for (float end = Time.time + seconds; Time.time < end;)
        {
            Engine.Step();
        }
    }

    static void StepUntil(System.Func<bool> done)
    {
        // Caps the wait at 6000 frames and fails if the condition still does not hold.
        for (int i = 0; i < 6000 && !done(); i++)
        {
            Engine.Step();
        }
        Assert.True(done());
    }

    static void StartRace(LevelType type)
    {
        Play.EnterOffline();
        GameData.isNeedUpdateGuide = false;
        GameData.selectedComp = new CompetitionDatas();
        GameData.selectedLevel = Season.levels[0];
        // The type is overwritten on the shared first level, so one setup serves every route.
        GameData.selectedLevel.levelType = type;
        Season.StartLevel();
        Step(0.1f);
    }

    [Fact]
    public void RaceOnHostObjectsFinishesSecondAndPaysTheResult()
    {
        Play.EnterOffline();
        GameData.isAutoAttack = false;
        Season.SelectLevel(0, 0);
        Season.StartLevel();
        Step(2f);
        MotorInputPlayer player = GameStaticData.inputPlayer;
        GameStaticData.ais.ForEach(ai => ai.playerSkin.reach = 0);
        Assert.Equal(MenuType.COUNT_DOWN, MenuRootController.instance.currentType());
        Assert.Equal(0f, player.control.speed);
        float fromStand = 0, toHigh = 0, fromHigh = 0;
        // Records the speed when Drive is entered from Stand or from Drive_HighSpeed, and when
        // Drive_HighSpeed is entered, for the range checks below.
        player.fsm.OnDriveEnter += o =>
        {
            if (player.fsm.lastState() == MotorFSM.State.Stand) fromStand = player.control.speed;
            if (player.fsm.lastState() == MotorFSM.State.Drive_HighSpeed) fromHigh = player.control.speed;
        };
        player.fsm.OnDriveHighSpeedEnter += o => toHigh = player.control.speed;
        StepUntil(() => GameStaticData.myRaceManager.raceState == RaceState.Started);
        Assert.Equal(MenuType.BUTTON_PLAY, MenuRootController.instance.currentType());
        PlayExeMessage.instance.StartSpeedMotor();
        // Accelerates past 150, brakes under 80 to drop out of high speed, then releases and lets
        // the race run to END.
        StepUntil(() => player.control.speed > 150);
        PlayExeMessage.instance.StartBrakeMotor();
        StepUntil(() => player.control.speed < 80);
        PlayExeMessage.instance.EndBrakeMotor();
        StepUntil(() => MenuRootController.instance.currentType() == MenuType.END);

        // Drive starts just above 7, high speed begins just above 100, and slowing returns to
        // Drive below 90.
        Assert.InRange(fromStand, 7.01f, 20f);
        Assert.InRange(toHigh, 100.01f, 110f);
        Assert.InRange(fromHigh, 70f, 89.99f);
        Assert.Equal(2, GameData.selectedLevel.OverRank);
        Assert.True(GameStaticData.ais[0].rr.IsRacerFinished && !GameStaticData.ais[1].rr.IsRacerFinished);
        // rank 2: 80 + first rank (4 - 2) x 20 + record 100 + no-damage task 20 + no damage 25, x1.5
        Assert.Equal("397", Scene.FindPath("MenuRoot/END/coinCountLabel").GetComponent<UILabel>().text);
        // Worked sum: 80 + 40 + 100 + 20 + 25 = 265, and 265 × 1.5 = 397.5 shows as 397; that pay
        // is added to the save's 500 gold.
        Assert.Equal(500 + 397, CommonUtil.GetDataInt("GoldCount", 0));
        Assert.Equal(2, CommonUtil.GetDataInt("Season0Level0Rank", 0));
        // Rank and finish time are saved under the season-level keys.
        Assert.Equal(GameData.selectedLevel.OverTime, CommonUtil.GetDataFloat("Season0Level0RecordTime", 0));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WrongWayIsADistanceFallOfMoreThanPointSevenInOneSample()
    {
        Play.EnterOffline();
        Season.SelectLevel(0, 0);
        Season.StartLevel();
        StepUntil(() => GameStaticData.myRaceManager.raceState == RaceState.Started);
        PlayExeMessage.instance.OnlyPauseGame();
        MotorInputPlayer player = GameStaticData.inputPlayer;
        foreach (float speed in new[] { -4f, -3f, 5f, -4f })
        {
            for (int i = 0; i < 40; i++)
            {
                // While the game is paused the position is moved by hand; each pass is 40 steps of
                // speed / 60, so -4 moves about 40 × -0.067 ≈ -2.67.
                player.transform.position += new Vector3(0f, 0f, speed / 60f);
                Engine.Step();
            }
            // Only the faster backward pass (-4) sets isWrongWay; -3 and the forward pass leave it
            // off.
            Assert.Equal(speed < -3.5f, player.isWrongWay);
        }
        // The last pass is backward, so the wrong-way tip is showing.
        Assert.True(Scene.FindPath("MenuRoot/BUTTON_PLAY/RaceInfoShow/errorWayTip").activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ResultRanksFenceByTimeAndPaysTheFirstImprovementOnce()
    {
        Play.EnterOffline();
        LevelData fence = Season.levels[2];
        GameData.selectedLevel = fence;
        // rank 4 (slower than 16/20/24): no rank pay, but a first record 100 and no damage 25
        Assert.Equal(187, Result(30f));
        // Worked: (0 + 100 + 25) × 1.5 = 187.5 shows as 187; rank 4 is saved and level 3 stays
        // locked.
        Assert.Equal(4, CommonUtil.GetDataInt("Season0Level2Rank", 0));
        Assert.True(CommonUtil.GetDataBool("Season0Level3Lock", true));
        // rank 2: 80 + (4 - 2) x 30 + record 100 + time-limit task 30 + 25
        Assert.Equal(442, Result(18f));
        // (80 + 60 + 100 + 30 + 25) × 1.5 = 442.5 shows as 442, and rank 2 unlocks level 3.
        Assert.False(CommonUtil.GetDataBool("Season0Level3Lock", true));
        // rank 1: 100 + (2 - 1) x 30 + record 100 + 25; the task is paid already
        Assert.Equal(382, Result(15f));
        // rank 2 again: 80 + 25 only
        Assert.Equal(157, Result(17f));
        // (100 + 30 + 100 + 25) × 1.5 = 382.5 gives 382 and (80 + 25) × 1.5 = 157.5 gives 157; the
        // saved record keeps the best time 15, not the later 17.
        Assert.Equal(15f, CommonUtil.GetDataFloat("Season0Level2RecordTime", 0));

        LevelData knockout = Season.levels[1];
        GameData.selectedLevel = knockout;
        // Unlike the fence, this payout comes from counters set by hand, including a coin prop
        // worth 20.
        knockout.playerRank = 2;
        knockout.tasks.ToList().ForEach(t => t.isFinished = true);
        knockout.GetCoinCount = 10;
        knockout.RollerCount = 2;
        knockout.DamageCount = 1;
        GameData.selectedProp.isCoin = true;
        GameData.selectedProp.coinValue = 20;
        knockout.OverRank = 2;
        Assert.Equal(186, Result(50f));
        // The prop is reset because GameData.selectedProp is static.
        GameData.selectedProp = new SelectedProp();
        Assert.Empty(Engine.Exceptions);
    }

    static int Result(float time)
    {
        // Clearing the menu first makes END show anew, so each call reads a freshly computed
        // payout.
        GameData.selectedLevel.OverTime = time;
        MenuRootController.instance.ClearMenu();
        MenuRootController.instance.ShowMenu(MenuType.END);
        return int.Parse(Scene.FindPath("MenuRoot/END/coinCountLabel").GetComponent<UILabel>().text);
    }

    [Fact]
    public void AiHoldsStillBeforeTheStart()
    {
        Play.EnterOffline();
        Season.SelectLevel(0, 0);
        Season.StartLevel();
        // 2.5 s after the start call both AIs still hold the brake with no throttle and zero
        // speed; a second later they drive.
        Step(2.5f);
        Assert.Equal(2, GameStaticData.ais.Count);
        foreach (MotorInputAi ai in GameStaticData.ais)
        {
            Assert.True(ai.Brake && ai.Vertical == 0 && ai.control.speed == 0);
        }
        Step(1f);
        Assert.All(GameStaticData.ais, ai => Assert.True(!ai.Brake && ai.Vertical == 1 && ai.control.speed > 0));
    }

    [Fact]
    public void PauseBesideARiderHoldsTheFightUntilTheResume()
    {
        Play.EnterOffline();
        Season.SelectLevel(0, 0);
        Season.StartLevel();
        StepUntil(() => GameStaticData.myRaceManager.raceState == RaceState.Started);
        Step(0.3f);
        // Pressing and releasing Escape pauses the race.
        Input.SetKey(KeyCode.Escape, true);
        Input.SetKey(KeyCode.Escape, false);
        // a swing begun before the pause ends within attackTime
        Step(0.6f);
        // Counters, race time and positions are taken after the swing ends; three paused seconds
        // must leave all of them unchanged.
        LevelData level = GameData.selectedLevel;
        MotorInputAi ai = GameStaticData.ais[0];
        int knocked = level.KnockedCount, damage = level.DamageCount;
        float time = level.CurrentTime, aiZ = ai.transform.position.z, playerZ = GameStaticData.player.transform.position.z;
        Assert.Equal(MenuType.PAUSE, MenuRootController.instance.currentType());
        Step(3f);
        Assert.Equal((knocked, damage, time, aiZ), (level.KnockedCount, level.DamageCount, level.CurrentTime, ai.transform.position.z));
        Assert.True(ai.Brake && ai.Vertical == 0);
        // After resuming, one second advances the race time by over 0.9 s and moves both riders
        // forward.
        PlayExeMessage.instance.ResumeGame();
        Step(1f);
        Assert.Equal(RaceState.Started, GameStaticData.myRaceManager.raceState);
        Assert.True(level.CurrentTime > time + 0.9f && ai.transform.position.z > aiZ && GameStaticData.player.transform.position.z > playerZ);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BackToMenuGoesWhereTheLevelTypeSays()
    {
        // Each route gives the level type, the expected end menu, the PlayExeMessage method to
        // invoke, the menu it leads to, and the menu one BackMenu below that.
        var routes = new[]
        {
            (LevelType.Classic, MenuType.END, "RestartGame", MenuType.LEVEL_INFO, MenuType.LEVEL),
            (LevelType.Classic, MenuType.END, "NextLevel", MenuType.LEVEL_INFO, MenuType.LEVEL),
            (LevelType.Knockout, MenuType.END, "BackLevel", MenuType.LEVEL, MenuType.MAIN),
            (LevelType.CompetitionClassic, MenuType.END_COMP, "RestartGame", MenuType.COMPETITIONDETAILS, MenuType.COMPETITIONSUMMARY),
            (LevelType.CompetitionFence, MenuType.END_COMP, "BackLevel", MenuType.COMPETITIONSUMMARY, MenuType.MAIN),
            (LevelType.MultiplayerClassic, MenuType.MUITYPLAY_RECORD, "NextLevel", MenuType.MUILTY_PLAYER, MenuType.MAIN),
        };
        foreach (var (type, end, exit, menu, below) in routes)
        {
            StartRace(type);
            GameData.selectedLevel.OverRank = 1;
            PlayExeMessage.instance.OverGame();
            Assert.Equal(end, MenuRootController.instance.currentType());
            // The exit method is called by name through reflection.
            typeof(PlayExeMessage).GetMethod(exit).Invoke(PlayExeMessage.instance, null);
            Step(0.1f);
            Assert.Equal(menu, MenuRootController.instance.currentType());
            MenuRootController.instance.BackMenu(false);
            Assert.Equal(below, MenuRootController.instance.currentType());
            // Only NextLevel on Classic advances to level index 1, and the player object is gone
            // after leaving the race.
            Assert.Equal(exit == "NextLevel" && type == LevelType.Classic ? 1 : 0, GameData.selectedLevel.levelIndex);
            Assert.Null(Scene.FindPath("Player"));
            Assert.Empty(Engine.Exceptions);
        }

        StartRace(LevelType.Classic);
        // With a mission done, leaving the race goes to the mission menu instead.
        GameData.missionDatas[0].state = MissionState.Done;
        PlayExeMessage.instance.BackLevel();
        Step(0.6f);
        Assert.Equal(MenuType.MISSION, MenuRootController.instance.currentType());
    }
}
