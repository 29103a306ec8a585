/*
 * Runs the lottery screen: it shows per-second countdowns to the next free gold and diamond draw,
 * and it settles a draw. OnEnable asks the server for the last draw times, then a repeating
 * one-second tick counts elapsed time upward and swaps each free button with its paid one.
 * CalculatAward takes the cost off locally, sums the drawn awards by type into CalculatedAward,
 * turns those into resulting totals in AwardDataForServer and sends them; a failed send refunds
 * the cost. GetAward reads CalculatedAward, so it runs after CalculatAward, adding those amounts
 * to saved currencies, motors, weapons and props.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    public class LotteryController : MonoBehaviour
    {
        /// <summary>
        /// Drawn awards for the current draw; CalculatAward casts each element to LotteryAwardData,
        /// so an element of any other type throws.
        /// </summary>
        [HideInInspector]
        public ArrayList lotteryAwardDatas;

        /// <summary>
        /// Award amount per type for the last draw, rebuilt by every CalculatAward call and read by
        /// GetAward; once any award is present it also holds Coin and Diamond keys, possibly with
        /// zero.
        /// </summary>
        [HideInInspector]
        public Dictionary<LotteryAwardType, int> CalculatedAward;
        /// <summary>
        /// Server payload keyed by short codes; most values are the totals the player will have
        /// after the draw, not the added amounts.
        /// </summary>
        [HideInInspector]
        public Dictionary<string, int> AwardDataForServer;

        /// <summary>
        /// Assigned in Start, so it is null until this component's first Start has run.
        /// </summary>
        public static LotteryController instance;

        public UILabel GoldFreeCountDown;

        public GameObject GoldLotteryFree;

        public GameObject GoldLottryOne;

        public UILabel DiamondFreeCountDown;

        public GameObject DiamondLotteryFree;

        public GameObject DiamondLotteryOne;

        private TimeSpan remainGoldTime;

        /// <summary>
        /// Elapsed seconds since the last gold draw; set by updateLotteryTime and raised by one on
        /// every tick. diamondTime works the same way for diamond draws.
        /// </summary>
        private double goldTime;

        private TimeSpan remainDiamondTime;

        private double diamondTime;

        /// <summary>
        /// Unity calls OnEnable before Start, so these collections do not exist during the first
        /// OnEnable; only CalculatAward and GetAward use them.
        /// </summary>
        private void Start()
        {
            instance = this;
            lotteryAwardDatas = new ArrayList();
            CalculatedAward = new Dictionary<LotteryAwardType, int>();
            AwardDataForServer = new Dictionary<string, int>();
        }

        /// <summary>
        /// The buttons stay in their paid state until the server answers; on success the tick
        /// starts at once and repeats every second, on failure the paid state is set again.
        /// </summary>
        private void OnEnable()
        {
            ResetShowInfo();
            Interface.GetLastLotteryTime(true, delegate(bool getTime)
            {
                if (getTime)
                {
                    updateLotteryTime();
                    InvokeRepeating("TryShowFreeLottery", 0f, 1f);
                }
                else
                {
                    ResetShowInfo();
                }
            });
        }

        /// <summary>
        /// Shows both paid buttons and hides both free buttons and both countdown labels.
        /// </summary>
        private void ResetShowInfo()
        {
            GoldLotteryFree.SetActive(false);
            GoldLottryOne.SetActive(true);
            GoldFreeCountDown.gameObject.SetActive(false);
            DiamondLotteryFree.SetActive(false);
            DiamondLotteryOne.SetActive(true);
            DiamondFreeCountDown.gameObject.SetActive(false);
        }

        /// <summary>
        /// Elapsed time is the local clock minus the stored last draw time; e.g. a gold draw three
        /// hours ago gives goldTime 10800.
        /// </summary>
        private void updateLotteryTime()
        {
            remainGoldTime = DateTime.Now - UIInfo.GetTime(UserAllInfo.allInfo.lastGoldLotteryTime);
            goldTime = remainGoldTime.TotalSeconds;
            remainDiamondTime = DateTime.Now - UIInfo.GetTime(UserAllInfo.allInfo.lastDiamondLotteryTime);
            diamondTime = remainDiamondTime.TotalSeconds;
        }

        /// <summary>
        /// Stopping the tick here keeps the next OnEnable, which starts it again, from running a
        /// second repeat alongside the first.
        /// </summary>
        private void OnDisable()
        {
            CancelInvoke("TryShowFreeLottery");
        }

        /// <summary>
        /// Runs once per second; for each currency exactly one of the free button and the paid
        /// button is active after it.
        /// </summary>
        private void TryShowFreeLottery()
        {
            if (shouldShowGoldFreeLottery())
            {
                GoldLotteryFree.SetActive(true);
                GoldLottryOne.SetActive(false);
            }
            else
            {
                GoldLotteryFree.SetActive(false);
                GoldLottryOne.SetActive(true);
            }
            if (shouldShowDiamondFreeLottery())
            {
                DiamondLotteryFree.SetActive(true);
                DiamondLotteryOne.SetActive(false);
            }
            else
            {
                DiamondLotteryFree.SetActive(false);
                DiamondLotteryOne.SetActive(true);
            }
        }

        /// <summary>
        /// Adding one per call stands in for re-reading the clock, since the tick runs once a
        /// second. Offline, the countdown is hidden and no free draw is offered. Remaining seconds
        /// are GoldFreeHour × 3600 − goldTime; e.g. GoldFreeHour 24 and goldTime 86000 leave 400,
        /// shown as 00:06:40. At zero or below, the ready text is shown and true is returned.
        /// </summary>
        private bool shouldShowGoldFreeLottery()
        {
            goldTime++;
            if (Interface.isNetworkConnected())
            {
                if (!GoldFreeCountDown.gameObject.activeSelf)
                {
                    GoldFreeCountDown.gameObject.SetActive(true);
                }
                if (LotteryButton.instance.GoldFreeHour * 3600f - goldTime > 0.0)
                {
                    GoldFreeCountDown.text = getShowTime(LotteryButton.instance.GoldFreeHour * 3600f - goldTime);
                    return false;
                }
                GoldFreeCountDown.text = "可以免费抽一次啦！";
                return true;
            }
            GoldFreeCountDown.gameObject.SetActive(false);
            return false;
        }

        /// <summary>
        /// Same rule as the gold check, using diamondTime and DiamondFreeHour.
        /// </summary>
        private bool shouldShowDiamondFreeLottery()
        {
            diamondTime++;
            if (Interface.isNetworkConnected())
            {
                if (!DiamondFreeCountDown.gameObject.activeSelf)
                {
                    DiamondFreeCountDown.gameObject.SetActive(true);
                }
                if (LotteryButton.instance.DiamondFreeHour * 3600f - diamondTime > 0.0)
                {
                    DiamondFreeCountDown.text = getShowTime(LotteryButton.instance.DiamondFreeHour * 3600f - diamondTime);
                    return false;
                }
                DiamondFreeCountDown.text = "可以免费抽一次啦！";
                return true;
            }
            DiamondFreeCountDown.gameObject.SetActive(false);
            return false;
        }

        /// <summary>
        /// Formats a number of seconds as hours:minutes:seconds plus a fixed suffix, padding each
        /// part to at least two digits.
        /// </summary>
        private string getShowTime(double time)
        {
            // Adds the seconds to a fixed midnight date so the resulting date parts can be read as
            // a duration.
            DateTime dateTime = DateTime.Parse(DateTime.Now.ToString("1970-01-01 00:00:00")).AddSeconds(time);
            string seconds = dateTime.Second.ToString();
            string minutes = dateTime.Minute.ToString();
            // Days beyond the first are folded into the hour count; e.g. 90061 seconds give Day 2,
            // Hour 1, Minute 1, Second 1, so the text starts 25:01:01.
            string hours = ((dateTime.Day - 1) * 24 + dateTime.Hour).ToString();
            if (minutes.Length < 2)
            {
                minutes = "0" + minutes;
            }
            if (seconds.Length < 2)
            {
                seconds = "0" + seconds;
            }
            if (hours.Length < 2)
            {
                hours = "0" + hours;
            }
            return hours + ":" + minutes + ":" + seconds + " 后免费";
        }

        /// <summary>
        /// Needs lotteryAwardDatas to hold the drawn awards first. The cost is taken before the
        /// server call, so the totals sent already include it; e.g. 500 saved gold, a cost of 100
        /// and a 50 coin award leave goldCount 400 and send g = 450.
        /// </summary>
        public void CalculatAward(CostInfo costInfo)
        {
            switch (costInfo.type)
            {
                case CostType.Diamond:
                    // Reads the saved value, defaulting to 20 diamonds or 500 gold when none is
                    // stored, subtracts the cost, and writes the result to GameData, UserAllInfo
                    // and storage so all three hold the same number.
                    GameData.diamondCount = CommonUtil.GetDataInt("DiamondCount", 20);
                    UserAllInfo.allInfo.diamond = (GameData.diamondCount -= costInfo.value);
                    CommonUtil.SetDataInt("DiamondCount", GameData.diamondCount, true);
                    break;
                case CostType.Gold:
                    GameData.goldCount = CommonUtil.GetDataInt("GoldCount", 500);
                    UserAllInfo.allInfo.gold = (GameData.goldCount -= costInfo.value);
                    CommonUtil.SetDataInt("GoldCount", GameData.goldCount, true);
                    break;
            }
            // Both maps are cleared so awards from an earlier draw are neither sent nor granted
            // again.
            CalculatedAward.Clear();
            AwardDataForServer.Clear();
            for (int i = 0; i < lotteryAwardDatas.Count; i++)
            {
                LotteryAwardData lotteryAwardData = (LotteryAwardData)lotteryAwardDatas[i];
                // Awards of the same type add up; e.g. two Shield awards of 1 and 2 give Shield 3.
                if (!CalculatedAward.ContainsKey(lotteryAwardData.awardType))
                {
                    CalculatedAward.Add(lotteryAwardData.awardType, lotteryAwardData.count);
                }
                else
                {
                    CalculatedAward[lotteryAwardData.awardType] += lotteryAwardData.count;
                }
                // Coin and Diamond are added with zero so the server gets current g and d totals
                // whenever at least one award was drawn; with an empty award list both maps stay
                // empty.
                if (!CalculatedAward.ContainsKey(LotteryAwardType.Coin))
                {
                    CalculatedAward.Add(LotteryAwardType.Coin, 0);
                }
                if (!CalculatedAward.ContainsKey(LotteryAwardType.Diamond))
                {
                    CalculatedAward.Add(LotteryAwardType.Diamond, 0);
                }
            }
            // Visits each entry once; getSignByLotteryType fills AwardDataForServer as it goes.
            Dictionary<LotteryAwardType, int>.Enumerator enumerator = CalculatedAward.GetEnumerator();
            for (int j = 0; j < CalculatedAward.Count; j++)
            {
                if (enumerator.MoveNext())
                {
                    getSignByLotteryType(enumerator.Current.Key, enumerator.Current.Value);
                }
            }
            // On success the callback refreshes the free timers after a free draw (cost value 0),
            // records analytics, opens the award show dialog and reports the spent amount to
            // EventController; GetAward is not called here.
            Interface.GetLotteryAward(AwardDataForServer, costInfo, true, delegate(bool isSuccess)
            {
                if (isSuccess)
                {
                    if (costInfo.value == 0)
                    {
                        updateLotteryTime();
                    }
                    TalkingDataAnalytics.ItemPurchase("夺宝", 1, costInfo);
                    DialogRootController.instance.ShowDialog(DialogType.LotteryAwardShowDialog);
                    TalkingDataAnalytics.ItemUse("夺宝");
                    switch (costInfo.type)
                    {
                        case CostType.Diamond:
                            EventController.instance.CollectDataByType(EventContentType.AddUpCostDiamond, costInfo.value);
                            break;
                        case CostType.Gold:
                            EventController.instance.CollectDataByType(EventContentType.AddUpCostGold, costInfo.value);
                            break;
                    }
                }
                else
                {
                    // The refund re-reads the saved value and adds back exactly the cost,
                    // mirroring the deduction above, before the timeout dialog opens.
                    switch (costInfo.type)
                    {
                        case CostType.Diamond:
                            GameData.diamondCount = CommonUtil.GetDataInt("DiamondCount", 20);
                            UserAllInfo.allInfo.diamond = (GameData.diamondCount += costInfo.value);
                            CommonUtil.SetDataInt("DiamondCount", GameData.diamondCount, true);
                            break;
                        case CostType.Gold:
                            GameData.goldCount = CommonUtil.GetDataInt("GoldCount", 500);
                            UserAllInfo.allInfo.gold = (GameData.goldCount += costInfo.value);
                            CommonUtil.SetDataInt("GoldCount", GameData.goldCount, true);
                            break;
                    }
                    DialogRootController.instance.ShowDialog(DialogType.Timeout);
                }
            });
        }

        /// <summary>
        /// Each branch writes the same new value to GameData, UserAllInfo and storage. A type with
        /// no case here is skipped.
        /// </summary>
        public void GetAward()
        {
            foreach (KeyValuePair<LotteryAwardType, int> item in CalculatedAward)
            {
                switch (item.Key)
                {
                    // A Coin or Diamond entry of 0 adds nothing but still records a reward of 0 in
                    // analytics.
                    case LotteryAwardType.Coin:
                        GameData.goldCount = CommonUtil.GetDataInt("GoldCount", 500);
                        UserAllInfo.allInfo.gold = (GameData.goldCount += item.Value);
                        TalkingDataAnalytics.CurrencyReward(item.Value, true, "夺宝");
                        CommonUtil.SetDataInt("GoldCount", UserAllInfo.allInfo.gold, true);
                        break;
                    case LotteryAwardType.Diamond:
                        GameData.diamondCount = CommonUtil.GetDataInt("DiamondCount", 20);
                        UserAllInfo.allInfo.diamond = (GameData.diamondCount += item.Value);
                        TalkingDataAnalytics.CurrencyReward(item.Value, false, "夺宝");
                        CommonUtil.SetDataInt("DiamondCount", UserAllInfo.allInfo.diamond, true);
                        break;
                    // For Motor the value is a motor index: it unlocks that motor in memory and
                    // storage and clears its hired flag under keys built from the index, e.g.
                    // Motor2Lock, then refreshes that motor's data.
                    case LotteryAwardType.Motor:
                        GameData.motorDatas[item.Value].isLock = (UserAllInfo.allInfo.motorDatas[item.Value].isLock = false);
                        CommonUtil.SetDataBool("Motor" + item.Value + "Lock", false);
                        GameData.motorDatas[item.Value].isHired = (UserAllInfo.allInfo.motorDatas[item.Value].isHired = false);
                        CommonUtil.SetDataBool("Motor" + item.Value + "Hired", false);
                        MotorShowController.instance.GetMotorDataFromBack(item.Value).Update();
                        TalkingDataAnalytics.ItemPurchase("购买摩托:" + MotorShowController.instance.GetMotorDataFromBack(item.Value).motorName, 1, null);
                        break;
                    // These weapon indices must match the w codes in getSignByLotteryType: Cactus
                    // 3, Chain 2, Bat 1.
                    case LotteryAwardType.Weapon_Cactus:
                        {
                            WeaponDatas weaponDatas = UserAllInfo.allInfo.weaponDatas[3];
                            WeaponSaveData weaponSaveData = GameData.weaponDatas[3];
                            weaponDatas.weaponCount = (weaponSaveData.weaponCount += item.Value);
                            CommonUtil.SetDataInt("Weapon" + 3 + "Count", GameData.weaponDatas[3].weaponCount, true);
                            TalkingDataAnalytics.ItemPurchase(WeaponType.Cactus, item.Value, null);
                            break;
                        }
                    case LotteryAwardType.Weapon_Chain:
                        {
                            WeaponDatas weaponDatas = UserAllInfo.allInfo.weaponDatas[2];
                            WeaponSaveData weaponSaveData = GameData.weaponDatas[2];
                            weaponDatas.weaponCount = (weaponSaveData.weaponCount += item.Value);
                            CommonUtil.SetDataInt("Weapon" + 2 + "Count", GameData.weaponDatas[2].weaponCount, true);
                            TalkingDataAnalytics.ItemPurchase(WeaponType.Chain, item.Value, null);
                            break;
                        }
                    case LotteryAwardType.Weapon_Bat:
                        {
                            WeaponDatas weaponDatas = UserAllInfo.allInfo.weaponDatas[1];
                            WeaponSaveData weaponSaveData = GameData.weaponDatas[1];
                            weaponDatas.weaponCount = (weaponSaveData.weaponCount += item.Value);
                            CommonUtil.SetDataInt("Weapon" + 1 + "Count", GameData.weaponDatas[1].weaponCount, true);
                            TalkingDataAnalytics.ItemPurchase(WeaponType.Bat, item.Value, null);
                            break;
                        }
                    // These prop indices must match the p codes in getSignByLotteryType: Missile
                    // 6, StartSprint 1, Reserve_Doubled 2, Shield 3, RevivalSprint 4, Performance
                    // 5, AddNitrogen 7.
                    case LotteryAwardType.Missile:
                        {
                            PropDatas propDatas = UserAllInfo.allInfo.propDatas[6];
                            PropSaveData propSaveData = GameData.propDatas[6];
                            propDatas.propCount = (propSaveData.propCount += item.Value);
                            CommonUtil.SetDataInt("Prop" + 6 + "Count", GameData.propDatas[6].propCount, true);
                            TalkingDataAnalytics.ItemPurchase(PropType.Missile, item.Value, null);
                            break;
                        }
                    case LotteryAwardType.StartSprint:
                        {
                            PropDatas propDatas = UserAllInfo.allInfo.propDatas[1];
                            PropSaveData propSaveData = GameData.propDatas[1];
                            propDatas.propCount = (propSaveData.propCount += item.Value);
                            CommonUtil.SetDataInt("Prop" + 1 + "Count", GameData.propDatas[1].propCount, true);
                            TalkingDataAnalytics.ItemPurchase(PropType.StartSprint, item.Value, null);
                            break;
                        }
                    case LotteryAwardType.Reserve_Doubled:
                        {
                            PropDatas propDatas = UserAllInfo.allInfo.propDatas[2];
                            PropSaveData propSaveData = GameData.propDatas[2];
                            propDatas.propCount = (propSaveData.propCount += item.Value);
                            CommonUtil.SetDataInt("Prop" + 2 + "Count", GameData.propDatas[2].propCount, true);
                            TalkingDataAnalytics.ItemPurchase(PropType.Reserve, item.Value, null);
                            break;
                        }
                    case LotteryAwardType.Shield:
                        {
                            PropDatas propDatas = UserAllInfo.allInfo.propDatas[3];
                            PropSaveData propSaveData = GameData.propDatas[3];
                            propDatas.propCount = (propSaveData.propCount += item.Value);
                            CommonUtil.SetDataInt("Prop" + 3 + "Count", GameData.propDatas[3].propCount, true);
                            TalkingDataAnalytics.ItemPurchase(PropType.Shield, item.Value, null);
                            break;
                        }
                    case LotteryAwardType.RevivalSprint:
                        {
                            PropDatas propDatas = UserAllInfo.allInfo.propDatas[4];
                            PropSaveData propSaveData = GameData.propDatas[4];
                            propDatas.propCount = (propSaveData.propCount += item.Value);
                            CommonUtil.SetDataInt("Prop" + 4 + "Count", GameData.propDatas[4].propCount, true);
                            TalkingDataAnalytics.ItemPurchase(PropType.RevivalSprint, item.Value, null);
                            break;
                        }
                    case LotteryAwardType.Performance:
                        {
                            PropDatas propDatas = UserAllInfo.allInfo.propDatas[5];
                            PropSaveData propSaveData = GameData.propDatas[5];
                            propDatas.propCount = (propSaveData.propCount += item.Value);
                            CommonUtil.SetDataInt("Prop" + 5 + "Count", GameData.propDatas[5].propCount, true);
                            TalkingDataAnalytics.ItemPurchase(PropType.Performance, item.Value, null);
                            break;
                        }
                    case LotteryAwardType.AddNitrogen:
                        {
                            PropDatas propDatas = UserAllInfo.allInfo.propDatas[7];
                            PropSaveData propSaveData = GameData.propDatas[7];
                            propDatas.propCount = (propSaveData.propCount += item.Value);
                            CommonUtil.SetDataInt("Prop" + 7 + "Count", GameData.propDatas[7].propCount, true);
                            TalkingDataAnalytics.ItemPurchase(PropType.AddNitrogen, item.Value, null);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Maps an award type to its server code and stores a total under it: the first time a code
        /// appears it is the current count plus the award, later times only add the award. A type
        /// without its own case is counted as gold under g.
        /// </summary>
        private string getSignByLotteryType(LotteryAwardType type, int count)
        {
            string result;
            switch (type)
            {
                case LotteryAwardType.Coin:
                    result = "g";
                    if (AwardDataForServer.ContainsKey(result))
                    {
                        AwardDataForServer[result] += count;
                    }
                    else
                    {
                        // GameData.goldCount already has the draw cost taken off by CalculatAward
                        // at this point.
                        AwardDataForServer.Add(result, GameData.goldCount + count);
                    }
                    break;
                case LotteryAwardType.Diamond:
                    result = "d";
                    if (AwardDataForServer.ContainsKey(result))
                    {
                        AwardDataForServer[result] += count;
                    }
                    else
                    {
                        AwardDataForServer.Add(result, GameData.diamondCount + count);
                    }
                    break;
                case LotteryAwardType.Motor:
                    result = "m";
                    // Motor stores the value itself rather than a total; Add throws on a repeated
                    // key, which one CalculatAward pass cannot produce because each type appears
                    // once in CalculatedAward.
                    AwardDataForServer.Add(result, count);
                    break;
                case LotteryAwardType.Weapon_Cactus:
                    result = "w3";
                    if (AwardDataForServer.ContainsKey(result))
                    {
                        AwardDataForServer[result] += count;
                    }
                    else
                    {
                        // The w and p codes use the same array indices that GetAward updates.
                        AwardDataForServer.Add(result, GameData.weaponDatas[3].weaponCount + count);
                    }
                    break;
                case LotteryAwardType.Weapon_Chain:
                    result = "w2";
                    if (AwardDataForServer.ContainsKey(result))
                    {
                        AwardDataForServer[result] += count;
                    }
                    else
                    {
                        AwardDataForServer.Add(result, GameData.weaponDatas[2].weaponCount + count);
                    }
                    break;
                case LotteryAwardType.Weapon_Bat:
                    result = "w1";
                    if (AwardDataForServer.ContainsKey(result))
                    {
                        AwardDataForServer[result] += count;
                    }
                    else
                    {
                        AwardDataForServer.Add(result, GameData.weaponDatas[1].weaponCount + count);
                    }
                    break;
                case LotteryAwardType.Missile:
                    result = "p6";
                    if (AwardDataForServer.ContainsKey(result))
                    {
                        AwardDataForServer[result] += count;
                    }
                    else
                    {
                        AwardDataForServer.Add(result, GameData.propDatas[6].propCount + count);
                    }
                    break;
                case LotteryAwardType.StartSprint:
                    result = "p1";
                    if (AwardDataForServer.ContainsKey(result))
                    {
                        AwardDataForServer[result] += count;
                    }
                    else
                    {
                        AwardDataForServer.Add(result, GameData.propDatas[1].propCount + count);
                    }
                    break;
                case LotteryAwardType.Reserve_Doubled:
                    result = "p2";
                    if (AwardDataForServer.ContainsKey(result))
                    {
                        AwardDataForServer[result] += count;
                    }
                    else
                    {
                        AwardDataForServer.Add(result, GameData.propDatas[2].propCount + count);
                    }
                    break;
                case LotteryAwardType.Shield:
                    result = "p3";
                    if (AwardDataForServer.ContainsKey(result))
                    {
                        AwardDataForServer[result] += count;
                    }
                    else
                    {
                        AwardDataForServer.Add(result, GameData.propDatas[3].propCount + count);
                    }
                    break;
                case LotteryAwardType.RevivalSprint:
                    result = "p4";
                    if (AwardDataForServer.ContainsKey(result))
                    {
                        AwardDataForServer[result] += count;
                    }
                    else
                    {
                        AwardDataForServer.Add(result, GameData.propDatas[4].propCount + count);
                    }
                    break;
                case LotteryAwardType.Performance:
                    result = "p5";
                    if (AwardDataForServer.ContainsKey(result))
                    {
                        AwardDataForServer[result] += count;
                    }
                    else
                    {
                        AwardDataForServer.Add(result, GameData.propDatas[5].propCount + count);
                    }
                    break;
                case LotteryAwardType.AddNitrogen:
                    result = "p7";
                    if (AwardDataForServer.ContainsKey(result))
                    {
                        AwardDataForServer[result] += count;
                    }
                    else
                    {
                        AwardDataForServer.Add(result, GameData.propDatas[7].propCount + count);
                    }
                    break;
                default:
                    result = "g";
                    if (AwardDataForServer.ContainsKey(result))
                    {
                        AwardDataForServer[result] += count;
                    }
                    else
                    {
                        AwardDataForServer.Add(result, GameData.goldCount + count);
                    }
                    break;
            }
            return result;
        }
    }
}
