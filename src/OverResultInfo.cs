/*
 * Builds the end-of-level result screen each time it is enabled. It first scores the run, updating
 * the level's rank, record time, task flags and gold. Then it hides every result element, fills
 * the labels and reports the outcome through Interface.CheckpointEnd. Only when that call's
 * callback runs do the win or lose sequence and the buttons start. The sequences are chained
 * through iTween oncomplete callbacks, named by string, that step from the title through the rank
 * stars and task stars to the counting time and coin labels, which read the reward kept in
 * GetCoinCount.
 */
using UnityEngine;

public class OverResultInfo : MonoBehaviour {

    public static OverResultInfo instance;

    public SeasonShowController seasonController;

    public GameObject successGO;
    public GameObject successLabel;
    public GameObject successBG;
    public GameObject successLight;
    public GameObject successStars;

    public GameObject failGO;
    public GameObject failLabel;

    public UISprite sprRank;
    public GameObject[] rankStars;
    public UILabel[] taskLabels;
    public GameObject[] taskStars;
    public UILabel timeLabel;
    public UILabel coinCountLabel;

    public GameObject backButton;
    public GameObject restartButton;
    public GameObject nextButton;
    public GameObject[] lights;
    public GameObject bestRecord;

    public GameObject goReceiveDouble;
    /// <summary>
    /// Gold earned by this run, built up by CalculateResult and its helpers; not the level's own
    /// GetCoinCount, which counts coins picked up.
    /// </summary>
    private int GetCoinCount;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        // Scoring must come before InitLabel, because RecordRank can change OverRank, which picks
        // the rank sprite.
        CalculateResult();
        InitAnimation();
        InitLabel();
        // Reloads the stored diamond count, 20 if none is stored, so the report below carries the
        // saved value.
        GameData.diamondCount = CommonUtil.GetDataInt("DiamondCount", 20);
        // Reads tasks[0] and tasks[1], so the selected level needs at least two tasks here.
        Interface.CheckpointEnd(
            GameData.selectedLevel.seasonIndex,
            GameData.selectedLevel.levelIndex,
            GameData.goldCount,
            GameData.diamondCount,
            GameData.selectedLevel.playerRank,
            GameData.selectedLevel.recordTime,
            GameData.selectedMotor.motorIndex,
            GameData.selectedWeapon.weaponIndex,
            GameData.selectedLevel.tasks[0].isFinished,
            GameData.selectedLevel.tasks[1].isFinished,
            (bool ondone) =>
            {
                Interface.MissionCountChange();
                // Ranks above 3 play the lose sequence, any other rank the win sequence.
                if (GameData.selectedLevel.OverRank > 3)
                {
                    ShowFailAnimation();
                }
                else
                {
                    ShowSuccessAnimation();
                }
                if (GameData.motorDatas[GameData.motorShowIndex].isLock)
                {
                    MotorShowController.instance.ShowLastUnLock();
                }
                ShowButton();
                UI.DynamicSpreeController.instance.ShowSpreeByPointIndex(3, 0);
            }
        );
    }

    /// <summary>
    /// Resets the run's reward and record flag, then adds coins in a fixed order: rank and rank
    /// improvement, newly finished tasks, a new best time, then pickups and feats; the prop bonus
    /// and a final 1.5 multiplier come last. Example: a first clear at rank 1 with startValue 10
    /// gives 100 + 30, a new record adds 100, and 5 coins picked up with no damage add 5 + 25, so
    /// 260 becomes 390.
    /// </summary>
    void CalculateResult()
    {
        GetCoinCount = 0;
        isNewRecord = false;
        RecordRank();
        RecordTask();
        switch (GameData.selectedLevel.levelType)
        {
            case LevelType.Classic:
            case LevelType.Fence:
                RecordTime();
                break;
            // In knockout levels a time record is only checked when OverRank is 1 or less.
            case LevelType.Knockout:
                if (GameData.selectedLevel.OverRank <= 1)
                {
                    RecordTime();
                }
                break;
        }
        GetCoinCount += GameData.selectedLevel.GetCoinCount;
        MissionDataCollector.CollectCoinGet(
            GameData.selectedLevel.GetCoinCount);
        // Each roller is worth 7 coins, each spiral 8 and each knockdown 5, and a run with no
        // damage adds a flat 25.
        GetCoinCount += GameData.selectedLevel.RollerCount * 7;
        MissionDataCollector.CollectRoller(
            GameData.selectedLevel.RollerCount);
        GetCoinCount += GameData.selectedLevel.SpiralCount * 8;
        MissionDataCollector.CollectSpiral(
            GameData.selectedLevel.SpiralCount);
        GetCoinCount += GameData.selectedLevel.KnockedCount * 5;
        MissionDataCollector.CollectKnocked(
            GameData.selectedLevel.KnockedCount);
        GetCoinCount += GameData.selectedLevel.DamageCount <= 0 ? 25 : 0;
        // A coin prop raises the total by coinValue percent, truncated to int; with coinValue 20,
        // 260 becomes 312 before the 1.5 multiplier gives 468.
        if (GameData.selectedProp.isCoin)
        {
            GetCoinCount = (int)(GetCoinCount * (1f + GameData.selectedProp.coinValue / 100f));
        }
        GetCoinCount = (int) (GetCoinCount*1.5f);
        // Gold is reloaded from storage, 500 if none is stored, and the reward is added to that
        // value in memory.
        GameData.goldCount= CommonUtil.GetDataInt("GoldCount", 500);
        GameData.goldCount += GetCoinCount;
        TalkingDataAnalytics.CurrencyReward(GetCoinCount, true,
                "S:" + GameData.selectedLevel.seasonIndex +
                ",L:" + GameData.selectedLevel.levelIndex + 
                ",T:" + GameData.selectedLevel.levelType + 
                ",N:" + GameData.selectedLevel.levelName);
        AllMissionsController.instance.UpdateAllMissions();
    }

    /// <summary>
    /// Fence levels take their rank from OverTime against the three positionTimes thresholds,
    /// strictly below each one; with thresholds 60, 75 and 90, a time of 70 gives rank 2 and 90 or
    /// more gives rank 4. Other level types keep the OverRank set during play.
    /// </summary>
    void RecordRank()
    {
        if (GameData.selectedLevel.levelType == LevelType.Fence)
        {
            if (GameData.selectedLevel.OverTime < GameData.selectedLevel.positionTimes[0])
            {
                GameData.selectedLevel.OverRank = 1;
            }
            else if (GameData.selectedLevel.OverTime < GameData.selectedLevel.positionTimes[1])
            {
                GameData.selectedLevel.OverRank = 2;
            }
            else if (GameData.selectedLevel.OverTime < GameData.selectedLevel.positionTimes[2])
            {
                GameData.selectedLevel.OverRank = 3;
            }
            else
            {
                GameData.selectedLevel.OverRank = 4;
            }
        }
        // Ranks 1, 2 and 3 pay 100, 80 and 60; any other rank pays nothing here.
        switch (GameData.selectedLevel.OverRank)
        {
            case 1:
                GetCoinCount += 100;
                break;
            case 2:
                GetCoinCount += 80;
                break;
            case 3:
                GetCoinCount += 60;
                break;
        }
        // playerRank is the best rank so far, 0 meaning none yet. A new best pays startValue per
        // place gained, counting from 4 on a first result: with startValue 10, a first rank 2 pays
        // 20, and improving from 3 to 1 pays 20. A first result is stored even when it is worse
        // than 3 and pays nothing.
        if (GameData.selectedLevel.playerRank == 0 ||
            GameData.selectedLevel.playerRank > GameData.selectedLevel.OverRank)
        {
            if (GameData.selectedLevel.OverRank <= 3 &&
                GameData.selectedLevel.OverRank > 0)
            {
                if (GameData.selectedLevel.playerRank == 0)
                {
                    GetCoinCount += GameData.selectedLevel.startValue * (4 - GameData.selectedLevel.OverRank);
                }
                else
                {
                    GetCoinCount += GameData.selectedLevel.startValue * (GameData.selectedLevel.playerRank - GameData.selectedLevel.OverRank);
                }
            }
            GameData.selectedLevel.playerRank = GameData.selectedLevel.OverRank;
            if (GameData.selectedLevel.playerRank == 1)
            {
                MissionDataCollector.CollectPassLevel(1);
                MissionDataCollector.CollectDailyPassLevel(1);
            }
        }
    }

    /// <summary>
    /// Each task already flagged as finished is skipped, so a task pays startValue only once; a
    /// newly met task is flagged in memory and saved under a key built from season, level and task
    /// index.
    /// </summary>
    void RecordTask()
    {
        for (int i = 0; i < GameData.selectedLevel.tasks.Length; i++)
        {
            if (GameData.selectedLevel.tasks[i].isFinished)
            {
                continue;
            }
            if (isTaskFinish(GameData.selectedLevel.tasks[i]))
            {
                GetCoinCount += GameData.selectedLevel.startValue;
                GameData.selectedLevel.tasks[i].isFinished = true;
                CommonUtil.SetDataBool("Season" +
                    GameData.selectedLevel.seasonIndex + "Level" +
                    GameData.selectedLevel.levelIndex + "Task" + i, true);
            }
        }
    }

    /// <summary>
    /// Set by RecordTime when this run beats the stored best time; UpdateTime reads it to show the
    /// best-record badge.
    /// </summary>
    bool isNewRecord;
    void RecordTime()
    {
        GameData.selectedLevel.recordTime = CommonUtil.GetDataFloat("Season" + GameData.selectedLevel.seasonIndex + "Level" + GameData.selectedLevel.levelIndex + "RecordTime", 0);
        // A stored 0, which is also the default when nothing is saved, counts as no record, so any
        // finish time becomes the new best and pays 100.
        if (GameData.selectedLevel.recordTime == 0 || GameData.selectedLevel.recordTime > GameData.selectedLevel.OverTime)
        {
            isNewRecord = true;
            GameData.selectedLevel.recordTime = GameData.selectedLevel.OverTime;
            GetCoinCount += 100;
        }
    }

    /// <summary>
    /// Stops running tweens and hides every animated element, the double-gold button included, so
    /// each showing starts from the same blank state.
    /// </summary>
    void InitAnimation()
    {
        iTween.Stop();
        successGO.SetActive(false);
        successLabel.SetActive(false);
        successLight.SetActive(false);
        successBG.SetActive(false);
        successStars.SetActive(false);
        failGO.SetActive(false);
        failLabel.SetActive(false);
        for (int i = 0; i < rankStars.Length; i++)
        {
            rankStars[i].SetActive(false);
        }
        for (int i = 0; i < taskStars.Length; i++)
        {
            taskStars[i].SetActive(false);
        }
        backButton.SetActive(false);
        restartButton.SetActive(false);
        nextButton.SetActive(false);
        for (int i = 0; i < lights.Length; i++)
        {
            lights[i].SetActive(false);
        }
        bestRecord.SetActive(false);

        goReceiveDouble.SetActive(false);
    }

    void InitLabel()
    {
        sprRank.spriteName = UI.UIInfo.GetRankSpriteName(GameData.selectedLevel.OverRank);
        switch (GameData.selectedLevel.levelType)
        {
            case LevelType.Classic:
            case LevelType.Knockout:
            case LevelType.Fence:
                InitTaskLabel();
                break;
        }
        timeLabel.text = CommonUtil.GetFormatTime(0);
        coinCountLabel.text = "0";
    }

    void InitTaskLabel()
    {
        // Reads one task per label, so tasks needs at least as many entries as taskLabels.
        for (int i = 0; i < taskLabels.Length; i++)
        {
            taskLabels[i].text = UI.UIInfo.GetTaskInfo(GameData.selectedLevel.tasks[i]);
        }
    }

    void ShowSuccessAnimation()
    {
        iTween.Stop();
        SoundManager.instance.PlayGameWin();
        SoundManager.instance.PlayGameWinVoices();
        successGO.SetActive(true);
        successLabel.SetActive(true);
        // When the punch ends, the oncomplete callback starts the star chain at ShowRankStarOne on
        // this object; ignoretimescale keeps the tweens running even when Time.timeScale is 0.
        iTween.PunchScale(successLabel, iTween.Hash(
            "x", 5f,
            "y", 5f,
            "time", 1f,
            "oncomplete", "ShowRankStarOne",
            "oncompletetarget", gameObject,
            "ignoretimescale", true));
        TalkingDataAnalytics.CompletedLevel(
            GameData.selectedLevel);
        // Cancelling a pending call first keeps a repeated win sequence from stacking two delayed
        // ShowSuccessBG calls.
        if (IsInvoking("ShowSuccessBG"))
        {
            CancelInvoke("ShowSuccessBG");
        }
        Invoke("ShowSuccessBG", 0.5f);
        GameData.selectedLevel.isFail = false;
    }

    void ShowFailAnimation()
    {
        iTween.Stop();
        SoundManager.instance.PlayGameFail();
        SoundManager.instance.PlayGameFailVoices();
        failGO.SetActive(true);
        failLabel.SetActive(true);
        iTween.PunchScale(failLabel, iTween.Hash(
            "x", 5f,
            "y", 5f,
            "time", 1f,
            "oncomplete", "ShowRankStarOne",
            "oncompletetarget", gameObject,
            "ignoretimescale", true));
        TalkingDataAnalytics.FailLevel(
            GameData.selectedLevel, false);
        GameData.selectedLevel.isFail = true;
    }

    public void ShowSuccessBG()
    {
        successBG.SetActive(true);
        iTween.PunchScale(successBG, iTween.Hash(
            "x", 2f,
            "y", 2f,
            "time", 0.5f,
            "ignoretimescale", true));
        ShowSuccessLight();
    }

    public void ShowSuccessLight()
    {
        successLight.SetActive(true);
        iTween.PunchScale(successLight, iTween.Hash(
            "x", 0.1f,
            "y", 0.1f,
            "time", 0.5f,
            "ignoretimescale", true));
        successStars.SetActive(true);
    }

    /// <summary>
    /// Rank stars go by place: rank 1 shows three, rank 2 two, rank 3 one. Each step shows its star
    /// and chains to the next when its shake ends, or jumps to the task stars once the rank no
    /// longer qualifies.
    /// </summary>
    public void ShowRankStarOne()
    {
        if (GameData.selectedLevel.OverRank > 3)
        {
            ShowTaskStarOne();
        }
        else
        {
            rankStars[0].SetActive(true);
            rankStars[0].transform.localScale = Vector3.one;
            iTween.ShakeScale(rankStars[0], iTween.Hash(
                "x", 2f,
                "y", 2f,
                "time", 0.2f,
                "oncomplete", "ShowRankStarTwo",
                "oncompletetarget", gameObject,
                "ignoretimescale", true));
        }
    }

    public void ShowRankStarTwo()
    {
        if (GameData.selectedLevel.OverRank > 2)
        {
            ShowTaskStarOne();
        }
        else
        {
            rankStars[1].SetActive(true);
            rankStars[1].transform.localScale = Vector3.one;
            iTween.ShakeScale(rankStars[1], iTween.Hash(
                "x", 2f,
                "y", 2f,
                "time", 0.2f,
                "oncomplete", "ShowRankStarThree",
                "oncompletetarget", gameObject,
                "ignoretimescale", true));
        }
    }

    public void ShowRankStarThree()
    {
        if (GameData.selectedLevel.OverRank > 1)
        {
            ShowTaskStarOne();
        }
        else
        {
            rankStars[2].SetActive(true);
            rankStars[2].transform.localScale = Vector3.one;
            iTween.ShakeScale(rankStars[2], iTween.Hash(
                "x", 2f,
                "y", 2f,
                "time", 0.2f,
                "oncomplete", "ShowTaskStarOne",
                "oncompletetarget", gameObject,
                "ignoretimescale", true));
        }
    }

    /// <summary>
    /// Task stars follow isTaskFinish for this run, not the saved isFinished flags, so a task
    /// finished in an earlier run gets no star unless this run also meets it.
    /// </summary>
    public void ShowTaskStarOne()
    {
        if (!isTaskFinish(GameData.selectedLevel.tasks[0]))
        {
            ShowTaskStarTwo();
        }
        else
        {
            taskStars[0].SetActive(true);
            taskStars[0].transform.localScale = Vector3.one;
            iTween.ShakeScale(taskStars[0], iTween.Hash(
                "x", 2f,
                "y", 2f,
                "time", 0.2f,
                "oncomplete", "ShowTaskStarTwo",
                "oncompletetarget", gameObject,
                "ignoretimescale", true));
        }
    }

    public void ShowTaskStarTwo()
    {
        if (!isTaskFinish(GameData.selectedLevel.tasks[1]))
        {
            ShowCountLabel();
        }
        else
        {
            taskStars[1].SetActive(true);
            taskStars[1].transform.localScale = Vector3.one;
            iTween.ShakeScale(taskStars[1], iTween.Hash(
                "x", 2f,
                "y", 2f,
                "time", 0.2f,
                "oncomplete", "ShowCountLabel",
                "oncompletetarget", gameObject,
                "ignoretimescale", true));
        }
    }

    public void ShowCountLabel()
    {
        // Time counts up from 0 to the run's OverTime; the coin counter starts 0.3 seconds later
        // and ends at GetCoinCount, and the double-gold button appears at once.
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0f,
            "to", GameData.selectedLevel.OverTime,
            "onupdate", "UpdateTime",
            "ignoretimescale", true));
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0,
            "to", GetCoinCount,
            "onupdate", "UpdateCoinCount",
            "delay", 0.3f,
            "ignoretimescale", true));
        goReceiveDouble.SetActive(true);
    }

    public void UpdateTime(float time)
    {
        timeLabel.text = CommonUtil.GetFormatTime(time);
        // The best-record badge pops once the animated time reaches OverTime, and only when
        // RecordTime marked a new record.
        if (time >= GameData.selectedLevel.OverTime && isNewRecord)
        {
            bestRecord.SetActive(true);
            bestRecord.transform.localScale = Vector3.one;
            iTween.PunchScale(bestRecord, iTween.Hash(
                "x", 4f,
                "y", 5f,
                "time", 0.5f,
                "ignoretimescale", true));
        }
    }

    public void UpdateCoinCount(int count)
    {
        coinCountLabel.text = count + string.Empty;
    }

    public void ShowButton()
    {
        lights[0].SetActive(true);
        // The two lights start 1200 units to either side and sweep across in opposite directions
        // every 2 seconds, looping.
        lights[0].transform.localPosition = new Vector3(1200, lights[0].transform.localPosition.y, 0);
        iTween.MoveTo(lights[0], iTween.Hash(
            "x", -1200f,
            "time", 2f,
            "islocal", true,
            "looptype", "loop",
            "ignoretimescale", true));
        lights[1].SetActive(true);
        lights[1].transform.localPosition = new Vector3(-1200, lights[1].transform.localPosition.y, 0);
        iTween.MoveTo(lights[1], iTween.Hash(
            "x", 1200f,
            "time", 2f,
            "islocal", true,
            "looptype", "loop",
            "ignoretimescale", true));
        backButton.SetActive(true);
        restartButton.SetActive(true);
        nextButton.SetActive(seasonController.hasNextLevel());
    }

    /// <summary>
    /// Count tasks pass at or above exeCount, NoDamage and LimitTime at or below it, and motor and
    /// weapon tasks need an equal index; other types count as not finished.
    /// </summary>
    bool isTaskFinish(LevelTask task)
    {
        bool IsFinish = false;
        switch (task.type)
        {
            case TaskType.NoDamage:
                IsFinish = GameData.selectedLevel.DamageCount <= task.exeCount;
                break;
            case TaskType.Spiral:
                IsFinish = GameData.selectedLevel.SpiralCount >= task.exeCount;
                break;
            case TaskType.Roller:
                IsFinish = GameData.selectedLevel.RollerCount >= task.exeCount;
                break;
            case TaskType.Knocked:
                IsFinish = GameData.selectedLevel.KnockedCount >= task.exeCount;
                break;
            case TaskType.GetCoin:
                IsFinish = GameData.selectedLevel.GetCoinCount >= task.exeCount;
                break;
            case TaskType.UseMotor:
                IsFinish = GameData.selectedMotor.motorIndex == task.exeCount;
                break;
            case TaskType.LimitTime:
                // LimitTime compares the finish time with exeCount, so exeCount 60 is met by any
                // run of 60 or less.
                IsFinish = GameData.selectedLevel.OverTime <= task.exeCount;
                break;
            case TaskType.UseWeapon:
                IsFinish = GameData.selectedWeapon.weaponIndex == task.exeCount;
                break;
        }
        return IsFinish;
    }

    /// <summary>
    /// Adds a second copy of this run's reward: the coin label animates from the reward to twice
    /// it, stored gold is reloaded and raised by the reward once more, and the new total goes to
    /// Interface.GoldChange.
    /// </summary>
    public void ReceiveDoubleGold()
    {
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", GetCoinCount,
            "to", GetCoinCount * 2,
            "onupdate", "UpdateCoinCount",
            "ignoretimescale", true));
        TalkingDataAnalytics.CurrencyReward(GetCoinCount, true, "广告奖励");
        GameData.goldCount = CommonUtil.GetDataInt("GoldCount", 500);
        GameData.goldCount += GetCoinCount;
        Interface.GoldChange(GameData.goldCount, false);
        // Hiding the button stops a second claim during this showing; it stays hidden until the
        // next count animation shows it.
        goReceiveDouble.SetActive(false);
    }
}
