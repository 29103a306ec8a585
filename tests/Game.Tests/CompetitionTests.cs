/*
 * Covers competition flows in offline play. It redeems an exchange code through the server and
 * builds a LevelData from competition data. It also sums the coins at the end of a fence
 * competition, parses a multiplayer reward table, and runs a whole multiplayer race up to its
 * record board. Placed dialogs are looked up in Scene.placed by component type. Server calls are
 * made under a ServerFixture and awaited with ServerFixture.Pump, whose result is asserted. Most
 * tests end by requiring Engine.Exceptions to be empty.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class CompetitionTests
{
    [Fact]
    public void ExchangeCodeIsRedeemedOnceIntoTheStore()
    {
        Play.EnterOffline();
        using var server = new ServerFixture();
        // Clicking this OK button submits whatever is typed in its exchangeCode field.
        var input = (ExchangeInputOKButton)Scene.placed[typeof(ExchangeInputOKButton)];
        // The counts are read before redeeming, so the asserts check the amounts added: 2 for prop
        // 6 and 1 for prop 7.
        int missiles = GameData.propDatas[6].propCount, nitro = GameData.propDatas[7].propCount;

        DialogRootController.instance.ShowDialog(DialogType.ExchangeCompetitionReward);
        // The code is typed with a leading and an inner space. The second try at "GIFT8888" is
        // refused as already used, so both spellings are taken as the same code.
        input.exchangeCode.value = " GIFT 8888";
        NGUIEvents.Click(input.gameObject);
        Assert.True(ServerFixture.Pump(() => DialogRootController.instance.CurrentType() == DialogType.ExchangeReward));

        Assert.Equal(missiles + 2, CommonUtil.GetDataInt("Prop6Count", 0));
        Assert.Equal(nitro + 1, CommonUtil.GetDataInt("Prop7Count", 0));
        var rows = Scene.placed[typeof(ExchangeRewardDialog)].GetComponentsInChildren<FinishedRewardItem>();
        // The reward dialog lists 7 rows, and one of them shows the missile prop x2 with its icon.
        Assert.Equal(7, rows.Length);
        Assert.Contains(rows, r => r.reward.text == "导弹道具 x2" && r.rewardIcon.spriteName == "Icon_Prop_Missile");

        DialogRootController.instance.CloseDialog();
        DialogRootController.instance.ShowDialog(DialogType.ExchangeCompetitionReward);
        input.exchangeCode.value = "GIFT8888";
        NGUIEvents.Click(input.gameObject);
        // A refusal is awaited as the error label turning non-empty. The unchanged prop 6 count
        // then shows that nothing was granted twice.
        Assert.True(ServerFixture.Pump(() => input.labError.text != ""));
        Assert.Equal("该兑换码已被使用，请重新输入！", input.labError.text);
        Assert.Equal(missiles + 2, CommonUtil.GetDataInt("Prop6Count", 0));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CompetitionLevelIsBuiltFromItsData()
    {
        Play.EnterOffline();
        CompetitionController comps = CompetitionController.instance;
        // Competition 7 has actModel 0, actDirection 1, map 16, limits "0,1,2" and two AI entries.
        // Competition 8 has actModel 1, actDirection 0 and no AI.
        comps.competitions = new[]
        {
            new CompetitionDatas { actId = 7, actName = "R", lapCount = 3, actDirection = 1, actModel = 0, actMap = 16, limits = "0,1,2",
                ai = new[] { new AiDatas { personId = 4, motorId = 7, weaponId = 2 }, new AiDatas { personId = 1, motorId = 99 } } },
            new CompetitionDatas { actId = 8, actDirection = 0, actModel = 1, actMap = 3 },
        };
        comps.UpdateData();
        // Both competitions count as new until one is selected; selecting 7 drops the count to 1.
        Assert.Equal(2, comps.GetNewCompCount());

        CompetitionSummaryController.Instance.SelectComp(7);
        LevelData level = GameData.selectedLevel;
        Assert.Equal(1, comps.GetNewCompCount());
        Assert.Same(comps.GetCompetitionById(7), GameData.selectedComp);
        Assert.Equal(LevelType.CompetitionRace, level.levelType);
        // actDirection 1 gives a reversed level with spawnIndex 1, while competition 8's
        // actDirection 0 gives neither.
        Assert.True(level.isReverse);
        Assert.Equal(1, level.spawnIndex);
        // With AI entries, each of the three player counts is 8; competition 8, without AI, gets
        // 1, 1, 1.
        Assert.Equal(new[] { 8, 8, 8 }, level.playerCount);
        Assert.Equal(("Icon_Map_Space_2", "Level_Space"), (level.levelMap, level.levelScene));
        // Nine AI slots are built from two entries. The first maps personId 4 to aiLevel 4,
        // motorId 7 to BaoMa and weaponId 2 to Chain. The second's motorId 99 gives ChuangZhanJi.
        Assert.Equal(9, level.aiInfos.Length);
        Assert.Equal((4, MotorType.BaoMa, WeaponType.Chain), (level.aiInfos[0].aiLevel, level.aiInfos[0].motorType, level.aiInfos[0].weaponType));
        Assert.Equal(MotorType.ChuangZhanJi, level.aiInfos[1].motorType);
        var dots = MotorIndexPoints.instance.SelectedPoints;
        // With limits "0,1,2", the motor dot at index 2 is shown and the one at index 3 is hidden.
        Assert.True(dots[2].transform.parent.gameObject.activeSelf);
        Assert.False(dots[3].transform.parent.gameObject.activeSelf);

        CompetitionSummaryController.Instance.SelectComp(8);
        // Selecting another competition reuses the same LevelData object and overwrites its
        // fields, so level keeps pointing at the current data.
        Assert.Same(level, GameData.selectedLevel);
        Assert.Equal(LevelType.CompetitionFence, level.levelType);
        Assert.False(level.isReverse);
        Assert.Equal(0, level.spawnIndex);
        Assert.Empty(level.aiInfos);
        Assert.Equal(new[] { 1, 1, 1 }, level.playerCount);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EndCompInfoSumsCoinsAndDoubleGoldStoresThem()
    {
        Play.EnterOffline();
        GameData.selectedComp = new CompetitionDatas { recordTime = 30f };
        // OverTime 35 falls after the first position time (30) and within the second (40), which
        // the expected sum counts as second place.
        GameData.selectedLevel = new LevelData { levelType = LevelType.CompetitionFence, positionTimes = new[] { 30f, 40f, 50f }, OverTime = 35f,
            GetCoinCount = 10, RollerCount = 2, SpiralCount = 1, KnockedCount = 1 };
        GameData.selectedProp = new SelectedProp { isCoin = true, coinValue = 20 };
        int gold = GameData.goldCount;

        // The terms of the comment below add to 80 + 10 + 14 + 8 + 5 + 25 = 142, and 142 × 1.2 =
        // 170.4 is shown as 170.
        PlayExeMessage.instance.OverGame();
        var end = (EndCompInfo)Scene.placed[typeof(EndCompInfo)];
        // (80 for 2nd + 10 + 2*7 + 8 + 5 + 25 no damage) * 1.2
        Assert.Equal("170", end.coinCountLabel.text);
        // Times are shown as minutes, seconds and hundredths. The best time is the competition's
        // record of 30, even though this run took 35.
        Assert.Equal(("00:35.00", "00:30.00"), (end.labFenceCurrentTime.text, end.labFenceBestTime.text));
        Assert.Equal(DialogType.Timeout, DialogRootController.instance.CurrentType());

        // Taking the double-gold reward adds exactly the shown 170 to the stored GoldCount.
        end.ReceiveDoubleGold();
        Assert.Equal(gold + 170, CommonUtil.GetDataInt("GoldCount", 0));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MultiRewardsParseByRankAndKind()
    {
        var info = new MultiRewardInfo();
        // The JSON is {"7":{"0":1,…,"11":12}}: rank 7 holds all 12 kinds, and kind k has count k +
        // 1.
        info.SetRewardInfo(JObject.Parse("{\"7\":{" + string.Join(",", Enumerable.Range(0, 12).Select(k => "\"" + k + "\":" + (k + 1))) + "}}"));
        // Rank 0, which is absent from the JSON, keeps a null rwdList instead of an empty one.
        Assert.Null(info.rewards[0].rwdList);
        var list = info.rewards[7].rwdList;
        Assert.Equal(Enumerable.Range(0, 12).Select(k => (MultiRewardType)k), list.Select(r => r.type));
        // The signs come out in kind order from 0 to 11, so the last entry is p7 with count 12.
        Assert.Equal("g d p6 p1 p2 p3 p4 p5 w3 w2 w1 p7", string.Join(" ", list.Select(r => r.sign)));
        Assert.Equal(12, list[11].count);
    }

    [Fact]
    public void MultiplayerOpensWithStarsAndItsRaceEndsOnThePaidRecordBoard()
    {
        Play.EnterOffline();
        using var server = new ServerFixture();
        var tipCount = Scene.FindPath("DialogRoot/FunctionTip/labNeedCount").GetComponent<UILabel>();
        MuiltyplayerController.instance.StartMatch(LevelType.MultiplayerClassic);
        // Without enough stars, StartMatch opens the FunctionTip dialog with 30 as the needed
        // count. The competition list button asks for 15 and leaves the menu on MAIN.
        Assert.Equal((DialogType.FunctionTip, "30"), (DialogRootController.instance.CurrentType(), tipCount.text));
        DialogRootController.instance.CloseDialog();
        NGUIEvents.Click(ShowCompetitionListButton.instance.gameObject);
        Assert.Equal((DialogType.FunctionTip, "15", MenuType.MAIN), (DialogRootController.instance.CurrentType(), tipCount.text, MenuRootController.instance.currentType()));
        DialogRootController.instance.CloseDialog();

        GameData.allStarCount = 30;
        GameData.isAutoAttack = false;
        MuityplayerInfo[] lastRace = GameData.MuityplayerInfos;
        MuiltyplayerController.instance.StartMatch(LevelType.MultiplayerClassic);
        Engine.Step();
        // Each match builds a fresh MuityplayerInfos array instead of reusing the last race's.
        Assert.NotSame(lastRace, GameData.MuityplayerInfos);
        Assert.Equal(("多人经典", 1), (GameData.selectedLevel.levelName, GameStaticData.ais.Count(ai => ai.name == "AI3")));
        GameStaticData.ais.ForEach(ai => ai.playerSkin.reach = 0);
        PlayExeMessage.instance.StartSpeedMotor();
        // The race is stepped at most 6000 times, until the record menu appears. After that, the
        // test waits for the MultiRaceEnd request to succeed.
        for (int i = 0; i < 6000 && MenuRootController.instance.currentType() != MenuType.MUITYPLAY_RECORD; i++)
            Engine.Step();
        Assert.True(ServerFixture.Pump(() => Interface.webItem != null && Interface.webItem.A == "MultiRaceEnd" && Interface.webItem.Success));

        var board = (UI.MuityplayRecordBoardController)Scene.placed[typeof(UI.MuityplayRecordBoardController)];
        Assert.Equal((2, 2), (GameData.MuityplayerInfos[0].Rank, GameData.selectedLevel.OverRank));
        Assert.Equal(("Icon_Rank_2", "EXP + 35", "105"), (board.PlayerRank.spriteName, board.labExp.text, board.labCoinCount.text));
        // rank 2 of the classic table: 200 gold and a start sprint; 80 for 2nd and 25 for no damage
        Assert.Equal((500 + 200 + 105, 1), (CommonUtil.GetDataInt("GoldCount", 0), CommonUtil.GetDataInt("Prop1Count", 0)));
        JObject sent = (JObject)Interface.webItem.P[0];
        // The request's first parameter carries the new totals, not the increments: 805 = 500 +
        // 200 + 105 gold, one start sprint and 35 experience.
        Assert.Equal((805, 1, 35), ((int)sent["g"], (int)sent["p1"], (int)sent["e"]));

        // the board shown again for rank 3 (100 gold only) sends no start sprint from the race before
        WebItem first = Interface.webItem;
        GameData.MuityplayerInfos[0].Rank = 3;
        // Turning the board off and on again makes it send a fresh request, which is awaited as a
        // webItem other than the first.
        board.gameObject.SetActive(false);
        board.gameObject.SetActive(true);
        Assert.True(ServerFixture.Pump(() => Interface.webItem != first && Interface.webItem.Success));
        Assert.Null(((JObject)Interface.webItem.P[0])["p1"]);
        Assert.Empty(Engine.Exceptions);
    }
}
