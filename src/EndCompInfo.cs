/*
 * Shows the result screen after a competition race and settles its coin reward. When the component
 * is enabled with a selected level, it first scores the race, then hides every animated widget,
 * fills the labels for the race type, and starts the win animation, the counting labels and the
 * buttons. Animation steps are chained through iTween callbacks and Invoke calls that name methods
 * as strings, so those method names must not change. Last it reports the result to the server and,
 * only if that succeeds, sends the end-of-competition totals.
 */
using UnityEngine;

public class EndCompInfo : MonoBehaviour
{

    public GameObject    successGO;
    public GameObject    successLabel;
    public GameObject    successBG;
    public GameObject    successLight;
    public GameObject    successStars;

    public UISprite      sprRank;

    public UILabel       labClassicTIme;
    public UILabel       labFenceCurrentTime;
    public UILabel       labFenceBestTime;
    public UILabel       coinCountLabel;

    public GameObject    backButton;
    public GameObject    restartButton;
    public GameObject[]  lights;

    public GameObject    goReceiveDouble;

    public GameObject    goClassic;
    public GameObject    goFence;

    /// <summary>
    /// Coin reward for this showing. CalculateResult rebuilds it from zero on every enable, and the
    /// counting tween, both server calls and the double-gold reward all read it.
    /// </summary>
    private int  GetCoinCount;





    void OnEnable()
    {

        if(GameData.selectedLevel == null)
            return;


        // Must run before the labels and tweens. ShowCountLabel counts up to GetCoinCount, and the
        // server call below reads the playerRank that this step sets.
        CalculateResult();



        InitAnimation();
        InitLabel();

        ShowSuccessAnimation();
        ShowCountLabel();
        ShowButton ();

        //比赛
        Interface.PostCompetitionInfo (true, GameData.selectedComp.actId, GameData.selectedLevel.OverTime, GameData.selectedMotor.motorIndex, GameData.selectedLevel.playerRank == 1?1:0, ondone1 => {
            if(ondone1)
            {
                // Gold and diamonds are reloaded from local storage, falling back to 500 and 20
                // when nothing is saved, so the totals sent next start from the stored values.
                GameData.goldCount = CommonUtil.GetDataInt("GoldCount", 500);
                GameData.diamondCount = CommonUtil.GetDataInt("DiamondCount", 20);

                // Sends the stored gold plus this race's coins as the new gold total.
                // GameData.goldCount itself is not raised here.
                Interface.CompetitionEnd(true, GameData.goldCount + GetCoinCount, GameData.diamondCount, GameData.selectedMotor.motorIndex, GameData.selectedWeapon.weaponIndex, ondone2 => {
                    if(!ondone2)
                    {
                        DialogRootController.instance.ShowDialog(DialogType.Timeout);
                    }else{
                        TalkingDataAnalytics.CurrencyReward(GetCoinCount, true, "S:"+ GameData.selectedLevel.seasonIndex + ",L:"+ GameData.selectedLevel.levelIndex + ",T:" + GameData.selectedLevel.levelType.ToString() + ",N:" + GameData.selectedLevel.levelName);
                        UI.DynamicSpreeController.instance.ShowSpreeByPointIndex(3, 0);

                        Interface.MissionCountChange(null);
                    }
                });
            }else{
                DialogRootController.instance.ShowDialog(DialogType.Timeout);
            }
        });
    }


    /// <summary>
    /// Sums the rank bonus, collected coins, 7 per roll, 8 per spiral, 5 per knockdown and 25 for
    /// taking no damage. It then adds the coin prop as a percentage. Example: rank 2 gives 80, and
    /// 30 coins, 2 rolls (14), 1 spiral (8), 3 knockdowns (15) and no damage (25) bring it to 172.
    /// A coin prop of value 50 then gives (int)(172 * 1.5) = 258, with any fraction dropped by the
    /// cast.
    /// </summary>
    private void CalculateResult()
    {
        GetCoinCount = 0;

        RecordRank();

        //金币获取
        GetCoinCount += GameData.selectedLevel.GetCoinCount;
        MissionDataCollector.CollectCoinGet(GameData.selectedLevel.GetCoinCount);

        //翻滚
        GetCoinCount += GameData.selectedLevel.RollerCount * 7;
        MissionDataCollector.CollectRoller(GameData.selectedLevel.RollerCount);

        //螺旋
        GetCoinCount += GameData.selectedLevel.SpiralCount * 8;
        MissionDataCollector.CollectSpiral(GameData.selectedLevel.SpiralCount);

        //击倒
        GetCoinCount += GameData.selectedLevel.KnockedCount * 5;
        MissionDataCollector.CollectKnocked(GameData.selectedLevel.KnockedCount);

        //未受伤
        GetCoinCount += GameData.selectedLevel.DamageCount <= 0 ? 25 : 0;

        if (GameData.selectedProp.isCoin) {
            GetCoinCount = (int)(GetCoinCount * (1 + GameData.selectedProp.coinValue / 100.0f));
        }

        // Runs after every count has gone to the mission collector, so the refreshed missions
        // include this race.
        AllMissionsController.instance.UpdateAllMissions ();
    }


    /// <summary>
    /// First, second and third place add 100, 80 or 60 coins, and any other rank adds nothing. The
    /// rank is copied into playerRank, and only a first place counts toward the daily pass mission.
    /// </summary>
    private void RecordRank()
    {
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

        GameData.selectedLevel.playerRank = GameData.selectedLevel.OverRank;

        if(GameData.selectedLevel.playerRank == 1)
        {
            MissionDataCollector.CollectDailyPassLevel(1);
        }
    }


    void InitAnimation()
    {
        // Stops leftover tweens from the previous showing before everything is hidden again.
        iTween.Stop();
        successGO.SetActive(false);
        successLabel.SetActive(false);
        successLight.SetActive(false);
        successBG.SetActive(false);
        successStars.SetActive(false);
        backButton.SetActive(false);
        restartButton.SetActive(false);
        for(int i = 0; i < lights.Length; i++)
        {
            lights[i].SetActive(false);
        }

        goReceiveDouble.SetActive(false);
    }


    /// <summary>
    /// Shows either the classic panel with the rank sprite or the fence panel with the record time.
    /// The time labels start at zero and the coin label at "0" because ShowCountLabel counts them
    /// up from there.
    /// </summary>
    void InitLabel()
    {
        switch(GameData.selectedLevel.levelType)
        {
        case LevelType.CompetitionClassic:
            goFence.SetActive(false);
            goClassic.SetActive(true);

            sprRank.spriteName = UI.UIInfo.GetRankSpriteName(GameData.selectedLevel.OverRank);
            labClassicTIme.text = CommonUtil.GetFormatTime(0.0f);

            break;
        case LevelType.CompetitionFence:
            goFence.SetActive(true);
            goClassic.SetActive(false);

            labFenceCurrentTime.text = CommonUtil.GetFormatTime(0.0f);
            labFenceBestTime.text = CommonUtil.GetFormatTime(GameData.selectedComp.recordTime);

            break;
        }

        coinCountLabel.text = "0";
    }


    void ShowSuccessAnimation()
    {
        iTween.Stop();

        SoundManager.instance.PlayGameWin();

        successGO.SetActive(true);
        successLabel.SetActive(true);

        TalkingDataAnalytics.CompletedLevel(GameData.selectedLevel);

        // Cancelling first stops a quick re-enable from queuing a second reveal. ShowSuccessBG
        // runs half a second later and then chains into ShowSuccessLight.
        if(IsInvoking("ShowSuccessBG"))
            CancelInvoke("ShowSuccessBG");
        Invoke("ShowSuccessBG", 0.5f);

        if(GameData.selectedLevel.OverRank > 3)
        {
            GameData.selectedLevel.isFail = true;
        }else{
            GameData.selectedLevel.isFail =false;
        }
    }

    public void ShowSuccessBG()
    {
        successBG.SetActive(true);
        iTween.PunchScale(successBG, iTween.Hash("x", 2.0f, "y", 2.0f, "time", 0.5f, "ignoretimescale", true));

        ShowSuccessLight();
    }

    public void ShowSuccessLight()
    {
        successLight.SetActive(true);
        iTween.PunchScale(successLight, iTween.Hash("x", 0.1f, "y", 0.1f, "time", 0.5f, "ignoretimescale", true));

        successStars.SetActive(true);
    }

    public void ShowCountLabel()
    {
        // Each tween calls UpdateTime or UpdateCoinCount by name every frame, ignoring time scale.
        // The coin count starts 0.3 seconds after the time count.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", GameData.selectedLevel.OverTime, "onupdate", "UpdateTime", "ignoretimescale", true));
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", GetCoinCount, "onupdate", "UpdateCoinCount", "delay", 0.3f, "ignoretimescale", true));

        goReceiveDouble.SetActive(true);
    }


    public void UpdateTime(float time)
    {
        switch(GameData.selectedLevel.levelType)
        {
        case LevelType.CompetitionClassic:
            labClassicTIme.text = CommonUtil.GetFormatTime(time);
            break;
        case LevelType.CompetitionFence:
            labFenceCurrentTime.text = CommonUtil.GetFormatTime(time);
            break;
        }
    }

    public void UpdateCoinCount(int count)
    {
        coinCountLabel.text = count + string.Empty;
    }


    /// <summary>
    /// Moves the first two lights across the screen in opposite directions in an endless loop,
    /// covering 2400 local units every 2 seconds, so lights needs at least two entries.
    /// </summary>
    public void ShowButton()
    {
        lights[0].SetActive(true);
        lights[0].transform.localPosition = new Vector3(1200.0f, lights[0].transform.localPosition.y, 0.0f);
        iTween.MoveTo(lights[0], iTween.Hash("x", -1200.0f, "time", 2.0f, "islocal", true, "looptype", "loop", "ignoretimescale", true));

        lights[1].SetActive(true);
        lights[1].transform.localPosition = new Vector3(-1200.0f, lights[1].transform.localPosition.y, 0.0f);
        iTween.MoveTo(lights[1], iTween.Hash("x", 1200.0f, "time", 2.0f, "islocal", true, "looptype", "loop", "ignoretimescale", true));

        backButton.SetActive(true);
        restartButton.SetActive(true);
    }


    /// <summary>
    /// Counts the coin label from the reward up to double the reward, and credits one more reward's
    /// worth on top of the stored gold. Hiding the button allows one claim per showing;
    /// ShowCountLabel shows it again on the next enable.
    /// </summary>
    public void ReceiveDoubleGold()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", GetCoinCount, "to", GetCoinCount * 2, "onupdate", "UpdateCoinCount", "ignoretimescale", true));

        TalkingDataAnalytics.CurrencyReward (GetCoinCount, true, "广告奖励");

        GameData.goldCount = CommonUtil.GetDataInt("GoldCount", 500);
		GameData.goldCount += GetCoinCount;
        Interface.GoldChange (GameData.goldCount, false, null);

        goReceiveDouble.SetActive(false);
    }
}
