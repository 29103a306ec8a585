/*
 * Checks how race counters, purchases and saved PlayerPrefs turn into mission states and the
 * mission board's scroll bar. It also covers the daily sign-in reward and the finish tags on the
 * level info board. Level builds a Classic level named L1 with OverRank 2 and the given tasks.
 * Most tests enter offline on a new save, set GameData.selectedLevel, show a menu and then check
 * the states that result.
 */
using System;
using UnityEngine;
using Xunit;

public class MissionTests
{
    const string Board = "MenuRoot/MISSION/AllMissionsController";

    static LevelData Level(params LevelTask[] tasks)
    {
        return new LevelData { levelName = "L1", levelType = LevelType.Classic, OverRank = 2, tasks = tasks };
    }

    [Fact]
    public void RaceCountersMakeRollerMissionDone()
    {
        Play.EnterOffline();
        // Moving item 4 to x 1240 fixes where the bar should scroll once that mission is done.
        Scene.FindPath(Board + "/Grid/Item4").transform.localPosition = new Vector3(1240, 0, 0);
        GameData.selectedLevel = Level(new LevelTask(), new LevelTask());
        GameData.selectedLevel.RollerCount = 3;
        // Showing END collects the level's three rollers into the missions.
        MenuRootController.instance.ShowMenu(MenuType.END);
        Engine.Step();

        // Three rollers finish mission 4 but not mission 5, in GameData and in the profile alike;
        // daily slot 2 counts them too.
        Assert.Equal(MissionState.Done, GameData.missionDatas[4].state);
        Assert.Equal(MissionState.Done, UserAllInfo.allInfo.missionDatas[4].state);
        Assert.Equal(MissionState.Undone, GameData.missionDatas[5].state);
        Assert.Equal(3, GameData.dailyMissionDatas[2].missionData.exeCount);
        Assert.Equal(1, AllMissionsController.instance.DoneCount());
        MenuRootController.instance.ShowMenu(MenuType.MISSION);
        // The bar scrolls to the done item: 1240 / 2790 ≈ 0.444.
        Assert.Equal(1240 / 2790f, Scene.FindPath(Board + "/barMission").GetComponent<UIScrollBar>().value, 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RestartKeepsDoneMissionAndItsCount()
    {
        Play.EnterOffline();
        GameData.selectedLevel = Level(new LevelTask(), new LevelTask());
        GameData.selectedLevel.RollerCount = 3;
        MenuRootController.instance.ShowMenu(MenuType.END);
        Engine.Step();

        // Rebuilding the scene and entering offline again reloads missions from the save, keeping
        // mission 4 done with its count of 3.
        Scene.Build();
        Engine.Step();
        Client.ClientLogin.instance.DoLoginFail();
        MenuRootController.instance.ShowMenu(MenuType.MISSION);
        Engine.Step();

        Assert.Equal(MissionState.Done, GameData.missionDatas[4].state);
        Assert.Equal(3, Scene.FindPath(Board + "/Grid/Item4/Mission").GetComponent<MissionData>().exeCount);
        Assert.Equal(1, AllMissionsController.instance.DoneCount());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ReceivedStaysAndDailyStatesAreStoredBySlot()
    {
        PlayerPrefs.DeleteAll();
        // Daily slot 0 holds mission index 2 and slot 2 holds index 0; mission 4 is saved as
        // Received and mission 5 as Done.
        CommonUtil.SetDataInt("DailyMission0Index", 2, false);
        CommonUtil.SetDataInt("DailyMission2Index", 0, false);
        CommonUtil.SetDataInt("Mission4State", (int)MissionState.Received, false);
        CommonUtil.SetDataInt("Mission5State", (int)MissionState.Done, false);
        Scene.Build();
        Engine.Step();
        Client.ClientLogin.instance.DoLoginFail();
        Engine.Step();
        // This Received is set only in memory and is not written to the slot's saved state.
        GameData.dailyMissionDatas[1].missionData.state = MissionState.Received;

        // Five rollers and a diamond prop purchase feed the counters before the board recounts.
        MissionDataCollector.CollectRoller(5);
        Interface.DiamondBuyProp(0, 2, 10, null);
        AllMissionsController.instance.UpdateAllMissions();

        // Received survives the recount, while mission 5's saved Done is recomputed to Undone.
        Assert.Equal(MissionState.Received, GameData.missionDatas[4].state);
        Assert.Equal(MissionState.Undone, GameData.missionDatas[5].state);
        Assert.Equal(MissionState.Received, GameData.dailyMissionDatas[1].missionData.state);
        // States and counts are saved per slot: slot 0 records Done with 5, and slots 1 and 2 stay
        // Undone.
        Assert.Equal((int)MissionState.Done, CommonUtil.GetDataInt("DailyMission0State", -1));
        Assert.Equal(5, CommonUtil.GetDataInt("DailyMission0Count", -1));
        Assert.Equal((int)MissionState.Undone, CommonUtil.GetDataInt("DailyMission1State", -1));
        Assert.Equal((int)MissionState.Undone, CommonUtil.GetDataInt("DailyMission2State", -1));
        // The purchase finishes mission 1, which makes two missions done.
        Assert.Equal(MissionState.Done, GameData.missionDatas[1].state);
        Assert.Equal(2, AllMissionsController.instance.DoneCount());
        UIScrollBar bar = Scene.FindPath(Board + "/barMission").GetComponent<UIScrollBar>();
        // Showing the board sets the bar back to 0 here.
        bar.value = 0.5f;
        MenuRootController.instance.ShowMenu(MenuType.MISSION);
        Assert.Equal(0, bar.value);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SignInRewardIsDueOncePerDayAndCountsByWeek()
    {
        Play.EnterOffline();
        UserAllInfo u = UserAllInfo.allInfo;
        GameData.IsNeedPost = false;
        RewardDate date = RewardDate.sharedInstance();
        // due sets the last reward date and the login date as year, week and weekday,
        // reinitialises RewardDate and asks whether a reward is due.
        Func<int, int, int, int, int, int, bool> due = (y, w, d, y2, w2, d2) =>
        {
            u.getrwdyear = y; u.getrwdweek = w; u.getrwdday = d;
            u.loginYear = y2; u.loginWeekOfYear = w2; u.loginDayOfWeek = d2;
            date.InitDate();
            return date.isTodayReward();
        };
        // The same day is not due; the next weekday, the next week and a new year after week 52
        // are all due.
        Assert.False(due(2026, 10, 3, 2026, 10, 3));
        Assert.True(due(2026, 10, 3, 2026, 10, 4));
        Assert.True(due(2026, 10, 7, 2026, 11, 1));
        Assert.True(due(2025, 52, 7, 2026, 1, 1));

        // Within the same week the login count carries over; receiving adds the 100 gold reward to
        // 500, raises the count to 5 and stores weekday 4.
        u.loginCount = 4;
        Assert.True(due(2026, 10, 3, 2026, 10, 4));
        Assert.Equal(4, date.getLoginCount());
        date.SetRewardCount(100, DailyRewardType.Gold);
        date.receivedTodayReward();
        Assert.Equal(600, GameData.goldCount);
        Assert.Equal(5, CommonUtil.GetDataInt("LoginCount", 0));
        Assert.Equal(4, CommonUtil.GetDataInt("LoginDayOfWeek", 0));
        GameData.IsNeedPost = false;
        // After receiving, the same day is no longer due.
        date.InitDate();
        Assert.False(date.isTodayReward());

        // A reward in an earlier week resets the login count to 0.
        Assert.True(due(2026, 10, 4, 2026, 11, 1));
        Assert.Equal(0, date.getLoginCount());
        UserAllInfo local = new UserAllInfo();
        // A default profile's reward date is due against any later login, but not while a post is
        // pending.
        Assert.True(due(local.loginYear, local.loginWeekOfYear, local.loginDayOfWeek, 2099, 1, 1));
        GameData.IsNeedPost = true;
        Assert.False(due(local.loginYear, local.loginWeekOfYear, local.loginDayOfWeek, 2099, 1, 1));
        // IsNeedPost is static, so it is cleared again.
        GameData.IsNeedPost = false;
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LevelBoardShowsTasksAndFinishTags()
    {
        Play.EnterOffline();
        // A level without tasks shows goNoTask and hides goTask.
        GameData.selectedLevel = Level();
        MenuRootController.instance.ShowMenu(MenuType.LEVEL_INFO);
        GameObject info = Scene.FindPath("MenuRoot/LEVEL_INFO/CurrentLevelInfo");
        Assert.True(info.transform.Find("goNoTask").gameObject.activeSelf);
        Assert.False(info.transform.Find("goTask").gameObject.activeSelf);
        Assert.Equal("L1", info.transform.Find("labLevelName").GetComponent<UILabel>().text);
        Assert.Equal("经典赛", info.transform.Find("labLevelType").GetComponent<UILabel>().text);

        // These are the counters and selections the finish tags are judged against: weapon 2,
        // damage 2, spirals 3, rollers 3, knocked 3 and coins 50.
        GameData.selectedWeapon.weaponIndex = 2;
        LevelData level = GameData.selectedLevel = Level(new LevelTask(), new LevelTask());
        level.DamageCount = 2; level.SpiralCount = 3; level.RollerCount = 3; level.KnockedCount = 3; level.GetCoinCount = 50;
        GameObject task = Scene.FindPath("MenuRoot/LEVEL_INFO/CurrentLevelTaskInfo1");
        // Each case is a type, a task count and whether finishTag shows. NoDamage holds when
        // damage is at most the count, while Spiral, Roller, Knocked and GetCoin hold when the
        // counter reaches it. UseMotor and UseWeapon hold when the selected index matches, and
        // LimitTime 999 is not finished.
        var cases = new (TaskType, int, bool)[]
        {
            (TaskType.NoDamage, 2, true), (TaskType.NoDamage, 1, false), (TaskType.Spiral, 3, true), (TaskType.Spiral, 4, false),
            (TaskType.Roller, 4, false), (TaskType.Knocked, 3, true), (TaskType.GetCoin, 51, false), (TaskType.GetCoin, 50, true),
            (TaskType.UseMotor, GameData.selectedMotor.motorIndex, true), (TaskType.UseMotor, 5, false),
            (TaskType.UseWeapon, 2, true), (TaskType.UseWeapon, 1, false), (TaskType.LimitTime, 999, false),
        };
        foreach (var (type, count, finished) in cases)
        {
            level.tasks[1] = new LevelTask { type = type, exeCount = count };
            // Turning the task view off and on makes it read the replaced task.
            task.SetActive(false);
            task.SetActive(true);
            Assert.True(finished == task.transform.Find("finishTag").gameObject.activeSelf, type + " " + count);
        }
        // The label shows UIInfo.GetTaskInfo's text for the last case.
        Assert.Equal(UI.UIInfo.GetTaskInfo(level.tasks[1]), task.transform.Find("taskInfo").GetComponent<UILabel>().text);
        Assert.Empty(Engine.Exceptions);
    }
}
