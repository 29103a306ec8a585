/*
 * Exercises the lottery on the built scene: paying for a ten-draw, applying its awards to the
 * save, summing awards for the server, and the countdown text. OpenLottery shows the diamond
 * board, steps once and returns the static LotteryController. The first test runs with a
 * ServerFixture. The second runs without one, so its request fails, and it checks that the price
 * comes back and the timeout dialog shows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UI;
using UnityEngine;
using Xunit;

public class LotteryTests
{
    static LotteryController OpenLottery()
    {
        Scene.FindPath("MenuRoot/LOTTERY/LotteryBoardController").GetComponent<LotteryBoardController>().ShowDiamond();
        Engine.Step();
        return LotteryController.instance;
    }

    static bool Shown(string path)
    {
        return Scene.FindPath(path).activeSelf;
    }

    [Fact]
    public void PaidDiamondDrawStoresTheAwardsTaken()
    {
        using var server = new ServerFixture();
        Play.EnterOffline();
        LotteryController lottery = OpenLottery();
        // Waits until the diamond free-draw countdown shows its ready text.
        Assert.True(ServerFixture.Pump(() => lottery.DiamondFreeCountDown.text == "可以免费抽一次啦！"));
        // With 200 diamonds, the ten-draw costs 180 and leaves 20.
        CommonUtil.SetDataInt("DiamondCount", 200, true);

        NGUIEvents.Click(Scene.FindPath("MenuRoot/LOTTERY/DiamondTen"));
        Assert.Equal(20, CommonUtil.GetDataInt("DiamondCount", 0));
        Assert.True(ServerFixture.Pump(() => Shown("DialogRoot/LotteryAwardShowDialog")));
        // Counts each award type may come with; a type not listed here would make the allowed
        // lookup throw.
        var allowed = new Dictionary<LotteryAwardType, int[]>
        {
            { LotteryAwardType.Diamond, new[] { 2, 10 } }, { LotteryAwardType.Shield, new[] { 2 } },
            { LotteryAwardType.Weapon_Cactus, new[] { 5 } }, { LotteryAwardType.Motor, new[] { 5 } },
        };
        var awards = lottery.lotteryAwardDatas.Cast<LotteryAwardData>().ToList();
        Assert.Equal(10, awards.Count);
        Assert.All(awards, a => Assert.Contains(a.count, allowed[a.awardType]));
        // Sums the counts won for one award type across the ten draws.
        int Won(LotteryAwardType t) => awards.Where(a => a.awardType == t).Sum(a => a.count);

        // After the awards are applied and the dialog is closed, diamonds end at the 20 left plus
        // those won, shields go to Prop3Count and cacti to Weapon3Count, and any motor won clears
        // Motor5Lock.
        lottery.GetAward();
        Scene.FindPath("DialogRoot/LotteryAwardShowDialog").GetComponent<LotteryAwardShowController>().Cancel();
        Assert.Equal(20 + Won(LotteryAwardType.Diamond), CommonUtil.GetDataInt("DiamondCount", 0));
        Assert.Equal(UserAllInfo.allInfo.diamond, GameData.diamondCount);
        Assert.Equal(Won(LotteryAwardType.Shield), CommonUtil.GetDataInt("Prop3Count", 0));
        Assert.Equal(Won(LotteryAwardType.Weapon_Cactus), CommonUtil.GetDataInt("Weapon3Count", 0));
        Assert.Equal(Won(LotteryAwardType.Motor) == 0, CommonUtil.GetDataBool("Motor5Lock", true));
        Assert.False(Shown("DialogRoot/LotteryAwardShowDialog"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AwardsSumByTypeIntoServerTotalsAndThePriceComesBackOnFailure()
    {
        Play.EnterOffline();
        LotteryController lottery = OpenLottery();
        Engine.Step();
        // With no server reply, the free countdown stays hidden and the paid button shows.
        Assert.False(lottery.DiamondFreeCountDown.gameObject.activeSelf);
        Assert.True(Shown("MenuRoot/LOTTERY/DiamondOne/Paid"));
        lottery.lotteryAwardDatas.AddRange(new[]
        {
            new LotteryAwardData(LotteryAwardType.Coin, 50), new LotteryAwardData(LotteryAwardType.Coin, 200),
            new LotteryAwardData(LotteryAwardType.Shield, 2), new LotteryAwardData(LotteryAwardType.Shield, 2),
            new LotteryAwardData(LotteryAwardType.Weapon_Bat, 3),
        });

        // A gold draw priced at 100, taken from the save's 500.
        lottery.CalculatAward(new CostInfo { type = CostType.Gold, value = 100 });

        // Awards are summed per type, with Diamond present at 0.
        Assert.Equal(new Dictionary<LotteryAwardType, int>
        {
            { LotteryAwardType.Coin, 250 }, { LotteryAwardType.Diamond, 0 }, { LotteryAwardType.Shield, 4 }, { LotteryAwardType.Weapon_Bat, 3 },
        }, lottery.CalculatedAward);
        // Server totals are the resulting balances: gold 500 - 100 + 250 = 650, diamonds unchanged
        // at 20, shields 4 as p3, and bats 3 as w1.
        Assert.Equal(new Dictionary<string, int> { { "g", 650 }, { "d", 20 }, { "p3", 4 }, { "w1", 3 } }, lottery.AwardDataForServer);
        // The request fails offline, so gold stays at 500 both locally and in the profile, and the
        // timeout dialog shows instead of the awards.
        Assert.Equal(500, CommonUtil.GetDataInt("GoldCount", 0));
        Assert.Equal(500, UserAllInfo.allInfo.gold);
        Assert.True(Shown("DialogRoot/Timeout"));
        Assert.False(Shown("DialogRoot/LotteryAwardShowDialog"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CountdownTextForRemainingSeconds()
    {
        Play.EnterOffline();
        // getShowTime is private, so it is reached by reflection.
        MethodInfo show = typeof(LotteryController).GetMethod("getShowTime", BindingFlags.NonPublic | BindingFlags.Instance);
        LotteryController lottery = OpenLottery();
        // 3725 s is 1 h 2 min 5 s; 129599 s shows as 35 hours, so hours do not wrap at 24.
        Assert.Equal("01:02:05 后免费", show.Invoke(lottery, new object[] { 3725.0 }));
        Assert.Equal("35:59:59 后免费", show.Invoke(lottery, new object[] { 36 * 3600 - 1.0 }));
    }
}
