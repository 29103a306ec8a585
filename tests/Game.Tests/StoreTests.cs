/*
 * Tests store purchases end to end. Each test resets to offline play with a chosen diamond
 * balance, drives buttons and dialogs found by scene path or calls controllers directly, and then
 * checks PlayerPrefs counts, controller state and the absence of engine exceptions. Starting gold
 * is 500, as the failed gold buy in the second test shows.
 */
using System;
using Newtonsoft.Json.Linq;
using UI;
using UnityEngine;
using Xunit;

public class StoreTests
{
    static T Get<T>(string path) where T : Component
    {
        return Scene.FindPath(path).GetComponent<T>();
    }

    /// <summary>
    /// The buy queue is emptied before the balance is set, so no purchase queued earlier can
    /// complete inside this test.
    /// </summary>
    static void Enter(int diamonds)
    {
        Play.EnterOffline();
        DiamondBuyQueue.instance.RemoveAll();
        Interface.DiamondChange(diamonds, false, null);
    }

    static void Wait(float seconds)
    {
        // The loop ends only when Engine.Step advances Time.time.
        for (float t = Time.time + seconds; Time.time < t;)
            Engine.Step();
    }

    [Fact]
    public void BuyingGoldWithDiamondsStoresBothAndCountsForEvents()
    {
        Enter(20);
        // Both event counts are set to 9999 so neither task finishes; the asserts show content 1
        // tracking gold gained and content 2 tracking diamonds spent.
        EventController.instance.UpdateEventData(JToken.Parse("[{'id':1,'name':'','desc':'','start':0,'finish':0,'contents':{"
            + "'1':{'type':5,'count':9999,'award':{'0':1}},'2':{'type':6,'count':9999,'award':{'0':1}}}}]"));
        BuyGoldButton button = Get<BuyGoldButton>("MenuRoot/MAIN/BuyGoldButton");
        Assert.Equal("x1100", button.buyCountLabel.text);
        Assert.Equal("返利[FFF000]10%[-]", button.handselCountLabel.text);
        Assert.Equal("10", button.payCountLabel.text);

        button.BuyGold();

        // Gold rises 500 + 1100 = 1600 and diamonds fall 20 - 10 = 10.
        Assert.Equal(1600, PlayerPrefs.GetInt("GoldCount"));
        Assert.Equal(10, PlayerPrefs.GetInt("DiamondCount"));
        Assert.Equal(1100, EventController.instance.eventDatas[1].contents[1].FinishCount);
        Assert.Equal(10, EventController.instance.eventDatas[1].contents[2].FinishCount);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ShortOfDiamondsQueuesTheBuyShowsTheShortfallAndTakesNothing()
    {
        Enter(45);
        DynamicPropController.instance.ShowDyanmicProp(6);
        // Prop 6 costs 60 against a balance of 45, so the shortfall shown is 60 - 45 = 15 and
        // nothing is taken yet.
        Assert.Equal("60", Get<UILabel>("DialogRoot/PropDeficiency/labCostCount").text);
        DynamicPropController.instance.GetSeletedDyanmicProp().Cost();

        Assert.Equal(DialogType.DiamondDeficiency, DialogRootController.instance.CurrentType());
        Assert.Equal("15", Get<UILabel>("DialogRoot/DiamondDeficiency/labShortCount").text);
        Assert.Equal(45, PlayerPrefs.GetInt("DiamondCount"));
        Assert.Equal(0, PlayerPrefs.GetInt("Prop6Count"));

        try
        {
            // This makes billing report the payment as done; the finally block resets it so later
            // tests see unpaid billing even if the buy throws.
            BillingManager.TestAnswerPaid = true;
            Get<DiamondDeficiencyDialog>("DialogRoot/DiamondDeficiency").BuyDiamond();
        }
        finally
        {
            BillingManager.TestAnswerPaid = false;
        }
        // The diamond buy adds 20, and then the queued prop buy completes: 45 + 20 - 60 = 5
        // diamonds and 3 units of prop 6.
        Assert.Equal(45 + 20 - 60, PlayerPrefs.GetInt("DiamondCount"));
        Assert.Equal(3, PlayerPrefs.GetInt("Prop6Count"));

        Get<BuyGoldButton>("MenuRoot/MAIN/BuyGoldButton").BuyGold();
        // A gold buy costs 10 against only 5 diamonds, so it shows a shortfall of 5 and changes
        // nothing.
        Assert.Equal("5", Get<UILabel>("DialogRoot/DiamondDeficiency/labShortCount").text);
        Assert.Equal(5, PlayerPrefs.GetInt("DiamondCount"));
        Assert.Equal(500, PlayerPrefs.GetInt("GoldCount"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void UnpaidBillingAddsNothingAndAutoPayBuysOnce()
    {
        Enter(20);
        // With billing unpaid, none of the purchase routes below may change any balance, lock or
        // spree flag.
        NGUIEvents.Click(Scene.FindPath("MenuRoot/MAIN/BuyDiamondButton"));
        DynamicPropController.instance.ShowDyanmicMissileProp(6);
        Get<MissileBuyDialog>("DialogRoot/MissileBuy").BuyProp();
        MotorShowController.instance.ShowByRealIndex(3);
        Get<BuyMotorButton>("MenuRoot/GARAGE/BuyMotorButton").BuyPromoMotor();
        DynamicSpreeData spree = new DynamicSpreeData { costType = SpreeCostType.RMBBuy, costInfo = new CostInfo { type = CostType.Yuan, value = 6 } };
        spree.contents.Add(new DynamicSpreeItem { itemId = 1, count = 50 });
        spree.BuySpree();

        Assert.Equal(20, PlayerPrefs.GetInt("DiamondCount"));
        Assert.Equal(0, PlayerPrefs.GetInt("Prop6Count"));
        Assert.True(CommonUtil.GetDataBool("Motor3Lock", true));
        Assert.False(spree.hasBuy);

        // With auto pay on, no prop 1 is expected after 0.9 s and three units are expected after 2
        // s more, so the purchase lands in between.
        FunctionSwitchController.instance.UpdateAutoPay("1");
        try
        {
            BillingManager.TestAnswerPaid = true;
            DynamicPropController.instance.ShowDyanmicProp(1);
            Wait(0.9f);
            Assert.Equal(0, PlayerPrefs.GetInt("Prop1Count"));
            Wait(2f);
        }
        finally
        {
            BillingManager.TestAnswerPaid = false;
        }
        Assert.Equal(3, PlayerPrefs.GetInt("Prop1Count"));
        Assert.Equal(20 + 120 - 30, PlayerPrefs.GetInt("DiamondCount"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GiftPackTotalsSumRepeatsAndPayBackAnUnlockedBike()
    {
        Enter(20);
        Interface.GoldUnlockMotor(500, 1, null);
        MotorShowController.instance.GetMotorDataFromBack(1).Update();
        DynamicSpreeController.instance.UpdateSpreeData(JToken.Parse("[{'spreeId':7,'costType':'DiamondBuy','costInfo':{'type':'Diamond','value':10},"
            + "'contents':[{'itemId':0,'count':100},{'itemId':0,'count':200},{'itemId':11,'count':1},{'itemId':2,'count':2},{'itemId':2,'count':1},{'itemId':1,'count':5}]}]"));
        DynamicSpreeController.instance.ShowSpree(7, 1);

        Get<DynamicSpreeDialog>("DialogRoot/DynamicSpree").TryToBuySpree();

        // The last web request is read back: A holds its action name and P[0] holds the totals it
        // sent.
        JObject totals = (JObject)Interface.webItem.P[0];
        Assert.Equal("GetSpreeAward", Interface.webItem.A);
        Assert.True(JToken.DeepEquals(JObject.Parse("{'g':3800,'p6':3,'d':15}"), totals), totals.ToString());
        Assert.Equal(3800, PlayerPrefs.GetInt("GoldCount"));
        Assert.Equal(15, PlayerPrefs.GetInt("DiamondCount"));
        Assert.Equal(3, UserAllInfo.allInfo.propDatas[6].propCount);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RemainingUpgradesAndTheirPriceThenAllUnitsToTheTop()
    {
        Enter(100);
        Interface.GoldUnlockMotor(500, 1, null);
        GameData.motorDatas[1].motorUnits[0].unitGrade = 2;
        MotorShowController.instance.ShowByRealIndex(1);
        MotorData motor = MotorShowController.instance.SelectedMotor();

        // Four units each have four grades, and unit 0 already has two: 16 - 2 = 14 upgrades left,
        // and 4 × 1200 - 360 = 4440 gold left.
        Assert.Equal(4 * 4 - 2, motor.remainUpdateCount());
        Assert.Equal(4 * (120 + 240 + 360 + 480) - 120 - 240, motor.remainUpdateGold());

        MenuRootController.instance.ShowMenu(MenuType.GARAGE);
        Get<AllUpdateMotorButton>("MenuRoot/GARAGE/AllUpdateMotorButton").OnClick();

        Assert.Equal(0, motor.remainUpdateCount());
        Assert.Equal(0, motor.remainUpdateGold());
        for (int i = 0; i < 4; i++)
            Assert.Equal(4, PlayerPrefs.GetInt("Motor1Unit" + i));
        Assert.Equal(14, PlayerPrefs.GetInt("UpdateMotorCount"));
        // The full upgrade takes 100 - 60 = 40 diamonds and counts all 14 upgrades.
        Assert.Equal(60, PlayerPrefs.GetInt("DiamondCount"));
        Assert.Empty(Engine.Exceptions);
    }
}
