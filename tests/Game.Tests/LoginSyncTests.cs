/*
 * Drives login and profile sync against a ServerFixture and checks how local saves load into
 * UserAllInfo. Tests that touch the profile start from FreshProfile, which resets the engine,
 * wipes PlayerPrefs and replaces the static profile, because these tests share static game state.
 * The login test pumps until login data arrives, then changes gold and pumps until the post
 * completes. The patch test snapshots the profile with SCHelper and diffs it after one edit.
 */
using System.Linq;
using Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UI;
using UnityEngine;
using Xunit;

public class LoginSyncTests
{
    static void FreshProfile()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        UserAllInfo.allInfo = new UserAllInfo();
    }

    [Fact]
    public void LoginPullsProfileThenUploadsOnlyTheGoldChange()
    {
        FreshProfile();
        // Clearing adsList lets the later NotNull check prove that the login data filled it.
        PopupAdsController.instance.adsList = null;
        using var server = new ServerFixture();
        Scene.Build();
        Engine.Step();

        Scene.FindPath("Account/loginDialog").GetComponent<LoginDialogController>().QuicklyLogin();
        Assert.True(ServerFixture.Pump(() => ClientLogin.instance.isGetLoginData));
        // These values come from the fixture's login reply: lottery open, and a pay cap of 30 in
        // place of the default 10.
        Assert.True(FunctionSwitchController.instance.IsLotteryOpened);
        Assert.Equal(30, FunctionSwitchController.instance.MaxPayValue);
        Assert.False(CommonUtil.GetDataBool("isFirstIntoGame", true));
        Assert.Equal(2, NoticeController.instance.noticeDatas.Length);
        Assert.Equal(2, CompetitionController.instance.competitions.Length);
        Assert.NotNull(PopupAdsController.instance.adsList);
        Assert.Equal(MenuType.MAIN, MenuRootController.instance.currentType());

        // Raising gold marks the profile as needing a post; five game seconds later the post goes
        // out, and the pump waits for IsNeedPost to clear.
        Interface.GoldChange(UserAllInfo.allInfo.gold + 100, false);
        Assert.True(GameData.IsNeedPost);
        Engine.Step(5f);
        Assert.True(ServerFixture.Pump(() => !GameData.IsNeedPost));
        Assert.Equal("PostAllInfo", Interface.webItem.A);
        // The upload is a patch holding only the changed gold under its short key a0, not the
        // whole profile.
        Assert.Equal("{\"a0\":" + UserAllInfo.allInfo.gold + "}", Interface.webItem.P[0].ToString(Formatting.None));

        WebCallBackType? answer = null;
        // The callback gets Success before PostAllInfo returns, since the result is checked with
        // no pump in between.
        ClientLogin.instance.PostAllInfo(t => answer = t);
        Assert.Equal(WebCallBackType.Success, answer);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void StarsAndLevelLocksFollowTheLoadRule()
    {
        FreshProfile();
        CommonUtil.SetDataInt("Season0Level0Rank", 1, false);
        CommonUtil.SetDataBool("Season0Level0Task0", true);
        CommonUtil.SetDataBool("Season0Level0Task1", true);
        CommonUtil.SetDataInt("Season0Level2Rank", 3, false);
        CommonUtil.SetDataInt("Season0Level3Rank", 4, false);
        CommonUtil.SetDataBool("Season0Level2Lock", false);
        CommonUtil.SetDataBool("Season2Level3Lock", false);

        ClientLogin.LoadLocalData();
        var seasons = UserAllInfo.allInfo.seasonDatas;

        // Stars per level: rank 1 plus two finished tasks gives 5, rank 3 gives 1, and rank 4 and
        // an unplayed level give 0; the total is 5 + 1 = 6.
        Assert.Equal(new[] { 5, 0, 1, 0, 0, 0 }, seasons[0].levelDatas.Values.Select(l => l.starCount));
        Assert.Equal(6, UserAllInfo.allInfo.allStarCount);
        // Level 0 is open and level 2 opens from its stored false; levels 1 and 3 stay locked, and
        // in season 2 the stored false for level 3 does not unlock it.
        Assert.Equal(new[] { false, true, false, true }, seasons[0].levelDatas.Values.Take(4).Select(l => l.isLock));
        Assert.True(seasons[2].levelDatas[0].isLock && seasons[2].levelDatas[3].isLock);
    }

    [Fact]
    public void SwitchesKeepDefaultsOnZeroOrUnparsableInput()
    {
        Engine.Reset();
        var f = new GameObject("switches").AddComponent<FunctionSwitchController>();

        // Zero, negative and unparsable strings are ignored, leaving the defaults 10, 7, 36 and
        // false.
        f.UpdateMaxPayValue("0");
        f.UpdateMaxPayValue("x");
        f.UpdateFreeGoldLotteryTime("-1");
        f.UpdateFreeDiamondLotteryTime("x");
        f.UpdateForceGuideInfo("x");
        Assert.Equal(new object[] { 10, 7f, 36f, false }, new object[] { f.MaxPayValue, f.FreeGoldLotteryTime, f.FreeDiamondLotteryTime, f.IsForceGuide });

        // Valid strings replace the values, including a fractional 12.5, and 1 turns the lottery
        // on.
        f.UpdateMaxPayValue("30");
        f.UpdateFreeGoldLotteryTime("12.5");
        f.UpdateLotteryOpenInfo("1");
        Assert.Equal(new object[] { 30, 12.5f, true }, new object[] { f.MaxPayValue, f.FreeGoldLotteryTime, f.IsLotteryOpened });
    }

    [Fact]
    public void PatchNestsAMotorUnitGradeAndLeavesUnchangedExeOut()
    {
        FreshProfile();
        ClientLogin.LoadLocalData();
        // exe is changed before the snapshot, so it is part of the baseline and stays out of the
        // patch.
        UserAllInfo.allInfo.exe = 35;
        var sc = new SCHelper();
        sc.Init(JObject.FromObject(UserAllInfo.allInfo));

        UserAllInfo.allInfo.motorDatas[2].motorUnits[1].unitGrade = 3;

        // The patch nests only the changed path, using the serialized short key for each field and
        // list indices as string keys, down to unitGrade 3.
        Assert.Equal("{\"a13\":{\"2\":{\"a18\":{\"1\":{\"a19\":3}}}}}", sc.ToPatch().ToString(Formatting.None));
    }
}
