/*
 * Decides when a daily sign-in reward is due by comparing the year, week of year and weekday of
 * the last reward with the current ones. InitDate fills all of these from UserAllInfo, and when
 * GameData.IsNeedPost is set it takes the current values from the local clock instead.
 * receivedTodayReward marks today as rewarded, saves it, and reports the reward and new login
 * count using the amount and type given earlier to SetRewardCount. One shared instance comes from
 * sharedInstance.
 */
using System;

public class RewardDate
{
    public static bool hasGetReward = false;
    private System.Globalization.GregorianCalendar gc;

    /// <summary>
    /// The login fields hold when a reward was last taken, read from UserAllInfo's getrwd values;
    /// the current fields hold today.
    /// </summary>
    private int loginYear;
    private int currentYear;

    private int loginWeekOfYear;
    private int currentWeekOfYear;

    private int loginDayOfWeek;
    private int currentDayOfWeek;

    /// <summary>
    /// Sign-in count within the current week; it resets to zero once the year or week has moved on.
    /// </summary>
    private int loginCount;

    private int rewardCount;
    /// <summary>
    /// The amount and type set here are what receivedTodayReward pays out.
    /// </summary>
    private DailyRewardType rewardType;
    
    private static RewardDate rewardDate = null;
    public static RewardDate sharedInstance()
    {
        if (rewardDate == null)
        {
            rewardDate = new RewardDate();
        }
        return rewardDate;
    }

    public void InitDate()
    {
        // Must be created before InitYear and the others, which use it when IsNeedPost is set.
        gc = new System.Globalization.GregorianCalendar();

        InitYear();
        InitWeekOfYear();
        InitDayOfWeek();
        InitLoginCount();
    }

    void InitYear()
    {
        loginYear = UserAllInfo.allInfo.getrwdyear;
        currentYear = UserAllInfo.allInfo.loginYear;

        // With IsNeedPost set, the local clock overrides the stored current year.
        if (GameData.IsNeedPost)
        {
            currentYear = gc.GetYear(DateTime.Now);
        }
    }

    void InitWeekOfYear()
    {
        loginWeekOfYear =UserAllInfo.allInfo.getrwdweek;
        currentWeekOfYear = UserAllInfo.allInfo.loginWeekOfYear;
         
        if (GameData.IsNeedPost)
        {
            // Weeks start on Monday and week 1 is the one holding January 1, so a Sunday falls in
            // the same week as the Monday before it.
            currentWeekOfYear = gc.GetWeekOfYear(DateTime.Now, System.Globalization.CalendarWeekRule.FirstDay, DayOfWeek.Monday);
        }
    }

    void InitDayOfWeek()
    {
        loginDayOfWeek = UserAllInfo.allInfo.getrwdday;
        currentDayOfWeek = UserAllInfo.allInfo.loginDayOfWeek;

        if (GameData.IsNeedPost)
        {
            DayOfWeek week = gc.GetDayOfWeek(DateTime.Now);
            // Maps weekdays to 1 for Monday through 7 for Sunday, unlike DayOfWeek where Sunday is
            // 0, so days compare in order within a Monday-based week.
            switch (week)
            {
                case DayOfWeek.Monday: //Local时间是周一
                    currentDayOfWeek = 1;
                    break;
                case DayOfWeek.Tuesday: //Local时间是周二
                    currentDayOfWeek = 2;
                    break;
                case DayOfWeek.Wednesday: //Local时间是周三
                    currentDayOfWeek = 3;
                    break;
                case DayOfWeek.Thursday: //Local时间是周四
                    currentDayOfWeek = 4;
                    break;
                case DayOfWeek.Friday: //Local时间是周五
                    currentDayOfWeek = 5;
                    break;
                case DayOfWeek.Saturday: //Local时间是周六
                    currentDayOfWeek = 6;
                    break;
                case DayOfWeek.Sunday: //Local时间是周日
                    currentDayOfWeek = 7;
                    break;
                default:
                    currentDayOfWeek = 0;
                    break;
            }
        }
    }

    void InitLoginCount()
    {
        // E.g. last reward in week 10 and now week 11 gives 0; in the same week the stored count
        // is kept.
        if (loginYear < currentYear || loginWeekOfYear < currentWeekOfYear)
        {
            loginCount = 0;
        }
        else
        {
            loginCount = UserAllInfo.allInfo.loginCount;
        }
    }

    public bool isTodayReward()
    {
        // True when the year, week or weekday is later than at the last reward; e.g. last taken
        // Tuesday, 2, and now Thursday, 4, in the same week gives true.
        return loginYear < currentYear || loginWeekOfYear < currentWeekOfYear || loginDayOfWeek < currentDayOfWeek;
    }

    public int getLoginCount()
    {
        return loginCount;
    }

    public int getCurrentWeek()
    {
        return currentWeekOfYear;
    }

    public void SetRewardCount(int rewardCount, DailyRewardType type)
    {
        this.rewardCount=rewardCount;
        this.rewardType = type;
    }

    public void receivedTodayReward()
    {
        DialogRootController.instance.CloseDialog();
        // Recomputes the count first so that a new week starts from zero before today's sign-in is
        // added.
        InitLoginCount();

        loginCount += 1;
        // Marks today as the last reward day in both fields and saved data, so isTodayReward stays
        // false until the day changes.
        loginYear = currentYear;
        CommonUtil.SetDataInt("LoginYear", loginYear, true);

        loginWeekOfYear = currentWeekOfYear;
        CommonUtil.SetDataInt("LoginWeekOfYear", loginWeekOfYear, true);

        loginDayOfWeek = currentDayOfWeek;
        CommonUtil.SetDataInt("LoginDayOfWeek", loginDayOfWeek, true);

        // The balance is reread from saved data and raised by rewardCount; the login count is
        // reported only after the balance change completes, and saved locally only after that
        // report returns. Other types pay nothing but still record the day.
        switch (this.rewardType)
        {
            case DailyRewardType.Diamond:
                GameData.diamondCount = CommonUtil.GetDataInt("DiamondCount", 20);
                TalkingDataAnalytics.CurrencyReward(rewardCount, false, "每日签到奖励");
                Interface.DiamondChange(GameData.diamondCount + rewardCount,false, (ondone) =>
                {
                    Interface.LoginCountChange(loginCount, loginYear, loginWeekOfYear, loginDayOfWeek, (loginCountChange) =>
                    {
                        CommonUtil.SetDataInt("LoginCount", loginCount, true);
                    });
					
                });
                break;
            case DailyRewardType.Gold:
                GameData.goldCount = CommonUtil.GetDataInt("GoldCount", 500);
                TalkingDataAnalytics.CurrencyReward(rewardCount, true, "每日签到奖励");
                Interface.GoldChange(GameData.goldCount + rewardCount,false, (ondone) =>
                {
                    Interface.LoginCountChange(loginCount, loginYear, loginWeekOfYear, loginDayOfWeek, (loginCountChange) =>
                    {
                        CommonUtil.SetDataInt("LoginCount", loginCount, true);
                    });
                });
                break;
            default:
                break;
        }

        // Counts one login toward events whatever the reward type.
        UI.EventController.instance.CollectDataByType(UI.EventContentType.AddUpLogin, 1);
        UI.UIInfo.ShowSeverInfo();
    }
}
