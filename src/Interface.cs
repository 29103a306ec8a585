/*
 * Two kinds of calls share the upload hook Changed. Server requests go through Send, which queues
 * a WebItem with WebManager and turns its reply into a code and the parsed JSON, and through Ask,
 * which counts only code 10000 as success and hands the reply's result to a handler. Local changes
 * write each value into UserAllInfo.allInfo, GameData and the store together through the Set
 * helpers, then Done asks ClientLogin to post the profile and reports true. The store keys match
 * those GameData.Load reads, so Load must have filled the save arrays before the local calls run.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UI;

/// <summary>
/// The calls the scripts make to change the player's data or to ask the server. A change is set
/// in GameData, UserAllInfo and the local store, and an upload of the profile is scheduled. Calls
/// to the server answer true or false, or the server's Code for the account calls (-1 when the
/// network failed).
/// </summary>
public static class Interface
{
    /// <summary>
    /// Holds the most recently queued request; each Send overwrites it.
    /// </summary>
    public static WebItem webItem;

    /// <summary>
    /// Connected only means a server address is set; no request is made here.
    /// </summary>
    public static bool isNetworkConnected()
    {
        return !string.IsNullOrEmpty(WebManager.ServerUrl);
    }

    #region 服务器
    /// <summary>
    /// A failed request reaches answer with -1 and a null object, and a successful one with the
    /// reply's Code and the whole parsed reply, so handlers must check the code before reading the
    /// object.
    /// </summary>
    static void Send(string m, string a, JArray p, Action<int, JObject> answer)
    {
        WebManager.Ins.AddItem(webItem = new WebItem()
        {
            M = m,
            A = a,
            P = p,
            Callback = delegate(WebItem callback)
            {
                JObject obj = callback.Success ? JObject.Parse(callback.content) : null;
                answer(obj == null ? -1 : (int)obj["Code"], obj);
            }
        });
    }

    /// <summary>
    /// onResult runs before cb and only on code 10000, so cb already sees what the handler stored;
    /// on -1 or any other code only cb runs, with false.
    /// </summary>
    static void Ask(string m, string a, JArray p, Action<bool> cb, Action<JToken> onResult = null)
    {
        Send(m, a, p, (code, answer) =>
        {
            if (code == 10000 && onResult != null)
                onResult(answer["result"]);
            if (cb != null)
                cb(code == 10000);
        });
    }

    /// <summary>
    /// Takes the name from the reply's result field into the profile and the store only when code
    /// equals the call's success code: 10000 for registering and changing the password, 10003 for
    /// both logins.
    /// </summary>
    static void SetUserName(int code, int okCode, JObject answer)
    {
        if (code == okCode)
        {
            UserAllInfo.allInfo.username = (string)answer["result"];
            CommonUtil.SetDataString("UserName", UserAllInfo.allInfo.username, true);
        }
    }

    public static void RegistAccount(string account, string password, Action<int> cb)
    {
        Send("User", "RegistAccount", new JArray() { account, password, UserAllInfo.allInfo.username }, (code, answer) =>
        {
            // After the dialog's answer, which may clear the old account's store.
            cb(code);
            SetUserName(code, 10000, answer);
        });
    }

    public static void LoginAccount(string account, string password, Action<int> cb)
    {
        Send("User", "LoginAccount", new JArray() { account, password }, (code, answer) =>
        {
            // For logins the name is stored before cb runs, the reverse of RegistAccount.
            SetUserName(code, 10003, answer);
            cb(code);
        });
    }

    public static void QuickLoginAccount(string username, Action<int> cb)
    {
        // The user name the server gave last time is kept in the store for the next start.
        if (string.IsNullOrEmpty(username))
            username = CommonUtil.GetDataString("UserName", string.Empty);
        Send("User", "QuickLoginAccount", new JArray() { username }, (code, answer) =>
        {
            SetUserName(code, 10003, answer);
            cb(code);
        });
    }

    public static void GetVerificationCode(string account, Action<int> cb)
    {
        // Only the code is passed on; the reply body is ignored.
        Send("User", "GetVerificationCode", new JArray() { account }, (code, answer) => cb(code));
    }

    public static void UpdatePassword(string account, string password, string verificationCode, Action<int> cb)
    {
        Send("User", "UpdatePassword", new JArray() { account, password, verificationCode }, (code, answer) =>
        {
            SetUserName(code, 10000, answer);
            cb(code);
        });
    }

    public static void GetNewNoticeID(bool isWaiting, Action<bool> cb)
    {
        Ask("Notice", "GetNewNoticeID", new JArray(), cb, result =>
        {
            NoticeController nc = NoticeController.instance;
            // An empty ID means there is no notice; hasNewNotice is true when notices were never
            // fetched or the ID differs from the one recorded at the last GetNoticeInfo.
            nc.newNotice = result.ToString();
            nc.hasNotice = nc.newNotice.Length > 0;
            nc.hasNewNotice = nc.noticeDatas == null || !nc.newNotice.Equals(nc.tempNotice);
        });
    }

    public static void GetNoticeInfo(bool isWaiting, Action<bool> cb)
    {
        Ask("Notice", "GetNoticeInfo", new JArray(), cb, result =>
        {
            NoticeController.instance.noticeDatas = result.ToObject<NoticeData[]>();
            NoticeController.instance.UpdateData();
            // Records the ID from GetNewNoticeID as seen, so later ID checks flag only a changed
            // ID; GetNewNoticeID must run first or tempNotice takes whatever newNotice held
            // before.
            NoticeController.instance.tempNotice = NoticeController.instance.newNotice;
        });
    }

    public static void GetEventsID(bool isWaiting, Action<bool> cb)
    {
        Ask("Event", "GetEventsID", new JArray(), cb, result =>
        {
            EventController ec = EventController.instance;
            ec.newEvent = result.ToString();
            ec.hasEvent = ec.newEvent.Length > 0;
            // Stays set until the event center has built its titles from the loaded events.
            ec.hasNewEvent |= ec.eventDatas == null || !ec.newEvent.Equals(ec.tempEvent);
        });
    }

    public static void GetEvents(bool isWaiting, Action<bool> cb)
    {
        Ask("Event", "GetEvents", new JArray(), cb, result =>
        {
            EventController.instance.UpdateEventData(result);
            // Marks the fetched event ID as seen; hasNewEvent is not cleared here.
            EventController.instance.tempEvent = EventController.instance.newEvent;
        });
    }

    public static void GetEventsState(bool isWaiting, Action<bool> cb)
    {
        Ask("Event", "GetEventsState", new JArray(), cb, result => EventController.instance.UpdateEventState(result));
    }

    public static void PostEventsFinishInfo(Dictionary<int, Dictionary<string, int>> finishInfo, Action<bool> cb)
    {
        // The nested dictionary is sent as one JSON object; only success or failure comes back.
        Ask("Event", "PostEventsFinishInfo", new JArray() { JObject.FromObject(finishInfo) }, cb);
    }

    public static void GetEventReward(Dictionary<string, int> rewardInfo, Action<bool> cb)
    {
        // Changed runs before the request is sent, so the upload is scheduled whether or not the
        // reward call succeeds.
        Changed();
        Ask("Event", "GetEventReward", new JArray() { JObject.FromObject(rewardInfo) }, cb);
    }

    public static void GetSpreeAward(Dictionary<string, int> award, Action<bool> cb)
    {
        Changed();
        Ask("Spree", "GetSpreeAward", new JArray() { JObject.FromObject(award) }, cb);
    }

    public static void GetLastLotteryTime(bool isWaiting, Action<bool> cb)
    {
        Ask("Lottery", "GetLastLotteryTime", new JArray(), cb, result =>
        {
            // The result is a two-element array: the gold lottery time first, then the diamond
            // one.
            SetLotteryTime(true, (long)result[0]);
            SetLotteryTime(false, (long)result[1]);
        });
    }

    /// <summary>
    /// A lottery that cost nothing was the free one, so its time is taken from the server's answer.
    /// </summary>
    public static void GetLotteryAward(Dictionary<string, int> award, CostInfo costInfo, bool isWaiting, Action<bool> cb)
    {
        Changed();
        Ask("Lottery", "GetLotteryAward", new JArray() { JObject.FromObject(award), costInfo.type.ToString(), costInfo.value }, cb, result =>
        {
            // Example: a free gold draw (type Gold, value 0) stores the result as
            // LastGoldLotteryTime, a free draw of any other type sets the diamond time, and paid
            // draws leave both times alone.
            if (costInfo.value == 0)
                SetLotteryTime(costInfo.type == CostType.Gold, (long)result);
        });
    }

    static void SetLotteryTime(bool isGold, long time)
    {
        if (isGold)
        {
            UserAllInfo.allInfo.lastGoldLotteryTime = time;
            CommonUtil.SetDataLong("LastGoldLotteryTime", time, true);
        }
        else
        {
            UserAllInfo.allInfo.lastDiamondLotteryTime = time;
            CommonUtil.SetDataLong("LastDiamondLotteryTime", time, true);
        }
    }

    public static void PostCompetitionInfo(bool isWaiting, int actId, float time, int motorIndex, int isFirst, Action<bool> cb)
    {
        Ask("Competition", "PostCompetitionInfo", new JArray() { actId, time, motorIndex, isFirst }, cb, result =>
        {
            // The reply updates the matching competition's ranking and record time; an unknown
            // actId leaves everything unchanged.
            CompetitionDatas comp = CompetitionController.instance.GetCompetitionById(actId);
            if (comp != null)
            {
                comp.playerRanking = (int)result["ranking"];
                comp.recordTime = (float)result["recordTime"];
            }
        });
    }

    public static void MultiRaceEnd(Dictionary<string, int> reward, bool isWaiting, Action<bool> cb)
    {
        Changed();
        Ask("Competition", "MultiRaceEnd", new JArray() { JObject.FromObject(reward) }, cb);
    }

    public static void GetTelAndAddress(bool isWaiting, Action<bool> cb)
    {
        Ask("Competition", "GetTelAndAddress", new JArray(), cb, result =>
            CompetitionController.instance.telAndAddress = result.ToObject<TelAndAddress>());
    }

    public static void PostExchangeCode(bool isWaiting, string code, Action<int> cb)
    {
        Send("Exchange", "PostExchangeCode", new JArray() { code }, (answerCode, answer) =>
        {
            if (answerCode == 10000)
            {
                // The array of reward amounts is indexed by reward type, as ExchangeRewardDialog
                // reads it; the upload is scheduled only on success.
                CompetitionController.instance.exchangeRewardsArray = answer["result"].ToObject<int[]>();
                Changed();
            }
            cb(answerCode);
        });
    }
    #endregion

    #region 本地数据
    /// <summary>
    /// Only schedules an upload through ClientLogin; with no ClientLogin instance nothing is
    /// scheduled and the change stays in the store.
    /// </summary>
    static void Changed()
    {
        if (Client.ClientLogin.instance != null)
            Client.ClientLogin.instance.TryInvokePostAllInfo();
    }

    /// <summary>
    /// Local changes report no failure: cb, when given, always gets true after the upload is
    /// scheduled.
    /// </summary>
    static void Done(Action<bool> cb)
    {
        Changed();
        if (cb != null)
            cb(true);
    }

    /// <summary>
    /// Keeps the profile, GameData.goldCount and the GoldCount key equal; it takes the new total,
    /// not a difference.
    /// </summary>
    static void SetGold(int gold)
    {
        UserAllInfo.allInfo.gold = GameData.goldCount = gold;
        CommonUtil.SetDataInt("GoldCount", gold, true);
    }

    /// <summary>
    /// The same for diamonds; DiamondBuyQueue.PayWaiting reads the DiamondCount key written here.
    /// </summary>
    static void SetDiamond(int diamond)
    {
        UserAllInfo.allInfo.diamond = GameData.diamondCount = diamond;
        CommonUtil.SetDataInt("DiamondCount", diamond, true);
    }

    static void SetProp(int propId, int count)
    {
        // Only an increase counts as bought: going from 3 to 5 reports 2, going from 5 to 3
        // reports 0. This must come before the next line, because it reads the old count that line
        // overwrites.
        MissionDataCollector.CollectBuyProp(Math.Max(0, count - GameData.propDatas[propId].propCount));
        UserAllInfo.allInfo.propDatas[propId].propCount = GameData.propDatas[propId].propCount = count;
        CommonUtil.SetDataInt("Prop" + propId + "Count", count, true);
    }

    static void UnlockMotor(int motorIndex)
    {
        // Unlocking also ends any hire, so the motor becomes owned; both flags are set in
        // GameData, the profile and the store.
        GameData.motorDatas[motorIndex].isLock = UserAllInfo.allInfo.motorDatas[motorIndex].isLock = false;
        CommonUtil.SetDataBool("Motor" + motorIndex + "Lock", false);
        GameData.motorDatas[motorIndex].isHired = UserAllInfo.allInfo.motorDatas[motorIndex].isHired = false;
        CommonUtil.SetDataBool("Motor" + motorIndex + "Hired", false);
    }

    /// <summary>
    /// A race uses up one ride of a hired motor and one of a weapon that is not owned forever.
    /// </summary>
    static void UseMotorAndWeapon(int motorIndex, int weaponIndex)
    {
        MotorSaveData motor = GameData.motorDatas[motorIndex];
        // An unhired motor or a hire with no rides left is not counted down, so this never takes
        // hiredTimes below zero; a weapon marked isForever in the profile is never used up.
        if (motor.isHired && motor.hiredTimes > 0)
        {
            UserAllInfo.allInfo.motorDatas[motorIndex].hiredTimes = --motor.hiredTimes;
            CommonUtil.SetDataInt("Motor" + motorIndex + "HiredTimes", motor.hiredTimes, true);
        }
        WeaponSaveData weapon = GameData.weaponDatas[weaponIndex];
        if (!UserAllInfo.allInfo.weaponDatas[weaponIndex].isForever && weapon.weaponCount > 0)
        {
            UserAllInfo.allInfo.weaponDatas[weaponIndex].weaponCount = --weapon.weaponCount;
            CommonUtil.SetDataInt("Weapon" + weaponIndex + "Count", weapon.weaponCount, true);
        }
    }

    /// <summary>
    /// Gold and diamond calls take the new total, not the change: a player with 500 gold spending
    /// 100 is passed 400.
    /// </summary>
    public static void GoldChange(int gold, bool isWaiting, Action<bool> cb = null)
    {
        SetGold(gold);
        Done(cb);
    }

    public static void DiamondChange(int diamond, bool isWaiting, Action<bool> cb)
    {
        SetDiamond(diamond);
        Done(cb);
    }

    public static void DiamondBuyGold(int diamond, int gold, Action<bool> cb)
    {
        SetDiamond(diamond);
        SetGold(gold);
        Done(cb);
    }

    public static void DiamondBuyProp(int propId, int propCount, int diamond, Action<bool> cb)
    {
        SetProp(propId, propCount);
        SetDiamond(diamond);
        Done(cb);
    }

    public static void PropCountChange(int propId, int propCount, Action<bool> cb)
    {
        SetProp(propId, propCount);
        Done(cb);
    }

    public static void DiamondUnlockMotor(int diamond, int motorIndex, Action<bool> cb)
    {
        SetDiamond(diamond);
        UnlockMotor(motorIndex);
        Done(cb);
    }

    public static void GoldUnlockMotor(int gold, int motorIndex, Action<bool> cb)
    {
        SetGold(gold);
        UnlockMotor(motorIndex);
        Done(cb);
    }

    public static void AllMotorUnitsLevelUpUseDiamond(int motorIndex, int diamond, Action<bool> cb)
    {
        SetDiamond(diamond);
        // The top grade comes from the motor data MotorShowController returns, not from the save:
        // a unit with four grade entries is set to grade 3.
        MotorUnit[] units = MotorShowController.instance.GetMotorDataFromBack(motorIndex).motorUnits;
        for (int i = 0; i < units.Length; i++)
        {
            int grade = units[i].unitGradeInfos.Length - 1;
            UserAllInfo.allInfo.motorDatas[motorIndex].motorUnits[i].unitGrade = GameData.motorDatas[motorIndex].motorUnits[i].unitGrade = grade;
            CommonUtil.SetDataInt("Motor" + motorIndex + "Unit" + i, grade, true);
        }
        Done(cb);
    }

    /// <summary>
    /// Stores the login counter together with the year, week and weekday recorded with it, in the
    /// profile and the store.
    /// </summary>
    public static void LoginCountChange(int loginCount, int year, int weekOfYear, int dayOfWeek, Action<bool> cb)
    {
        UserAllInfo.allInfo.loginCount = loginCount;
        UserAllInfo.allInfo.getrwdyear = year;
        UserAllInfo.allInfo.getrwdweek = weekOfYear;
        UserAllInfo.allInfo.getrwdday = dayOfWeek;
        CommonUtil.SetDataInt("LoginCount", loginCount, true);
        CommonUtil.SetDataInt("LoginYear", year, true);
        CommonUtil.SetDataInt("LoginWeekOfYear", weekOfYear, true);
        CommonUtil.SetDataInt("LoginDayOfWeek", dayOfWeek, true);
        Done(cb);
    }

    public static void MissionCountChange(Action<bool> cb = null)
    {
        Client.ClientLogin.SetLocalMissionCount();
        Done(cb);
    }

    public static void NeedMenuGuideChange(bool isNeed, Action<bool> cb)
    {
        GameData.isNeedMenuGuide = UserAllInfo.allInfo.settingDatas.isNeedMenuGuide = isNeed;
        CommonUtil.SetDataBool("isNeedMenuGuide", isNeed);
        Done(cb);
    }

    public static void NeedUpdateGuideChange(bool isNeed, Action<bool> cb)
    {
        GameData.isNeedUpdateGuide = UserAllInfo.allInfo.settingDatas.isNeedUpdateGuide = isNeed;
        CommonUtil.SetDataBool("isNeedUpdateGuide", isNeed);
        Done(cb);
    }

    /// <summary>
    /// Stores a finished level: counts, rank, record time and tasks. A rank from 1 to 3 opens the
    /// next level, or after a season's last level the next season. The seasons and stars are then
    /// read again from the store.
    /// </summary>
    public static void CheckpointEnd(int seasonIndex, int levelIndex, int gold, int diamond, int playerRank, float recordTime, int motorIndex, int weaponIndex, bool task0Finished, bool task1Finished, Action<bool> cb)
    {
        SetGold(gold);
        SetDiamond(diamond);
        // Level keys share one prefix: season 2, level 4 gives Season2Level4Rank,
        // Season2Level4RecordTime, Season2Level4Task0 and Season2Level4Task1.
        string level = "Season" + seasonIndex + "Level" + levelIndex;
        CommonUtil.SetDataInt(level + "Rank", playerRank, true);
        CommonUtil.SetDataFloat(level + "RecordTime", recordTime);
        CommonUtil.SetDataBool(level + "Task0", task0Finished);
        CommonUtil.SetDataBool(level + "Task1", task1Finished);
        // Rank 2 on season 0 level 3 unlocks Season0Level4, and rank 1 on season 0 level 5 unlocks
        // Season1 and Season1Level0. On season 9 level 5 nothing opens, and rank 0 or 4 unlocks
        // nothing.
        if (playerRank >= 1 && playerRank <= 3)
        {
            if (levelIndex < 5)
            {
                CommonUtil.SetDataBool("Season" + seasonIndex + "Level" + (levelIndex + 1) + "Lock", false);
            }
            else if (seasonIndex < 9)
            {
                CommonUtil.SetDataBool("Season" + (seasonIndex + 1) + "Lock", false);
                CommonUtil.SetDataBool("Season" + (seasonIndex + 1) + "Level0Lock", false);
            }
        }
        UseMotorAndWeapon(motorIndex, weaponIndex);
        // The unlocks above are written only to the store, so the profile is reloaded from it and
        // LoadSeasons copies the result; this must follow those writes.
        Client.ClientLogin.LoadLocalLevelData();
        GameData.LoadSeasons();
        Done(cb);
    }

    public static void CompetitionEnd(bool isWaiting, int gold, int diamond, int motorIndex, int weaponIndex, Action<bool> cb)
    {
        // Like CheckpointEnd, but it records no level result and unlocks nothing.
        SetGold(gold);
        SetDiamond(diamond);
        UseMotorAndWeapon(motorIndex, weaponIndex);
        Done(cb);
    }
    #endregion
}
