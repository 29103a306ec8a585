/*
 * Acts as the in-race message hub between UI handlers, gameplay and menus. Most public methods
 * either raise one of the static events for gameplay subscribers, or bump a counter on
 * GameData.selectedLevel and show a tip on one of two race info panels, or switch menus through
 * MenuRootController and SoundManager. Start publishes the instance, and pausing pairs the PAUSE
 * menu and music with doPauseGame while resuming reverses both. OverGame picks the end menu by
 * level type. RestartGame, BackLevel and NextLevel all go through BackMain, whose coroutine loads
 * an empty scene, restores menu objects, routes to a menu from the level type and the
 * isRestart/isNextLevel flags, then clears those flags.
 */
using UnityEngine;
using System.Collections;
using UI;

public class PlayExeMessage : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it stays null until this component has started; other classes reach the hub
    /// through it.
    /// </summary>
    public static PlayExeMessage instance;
    /// <summary>
    /// Used only outside the guide scene and outside button mode; the guide scene and button mode
    /// both use buttonRaceInfoShow.
    /// </summary>
    public RaceInfoShow raceInfoShow;
    public RaceInfoShow buttonRaceInfoShow;
    public SeasonShowController seasonController;
    public GuideLevel guideLevel;
    /// <summary>
    /// Filled with "x" plus the knocked count when the KNOCKED menu opens, e.g. "x3" after the
    /// third knock.
    /// </summary>
    public UILabel knockedLabel;
    /// <summary>
    /// These three end-screen controllers are the targets ReceiveDoubleGold picks from by level
    /// type.
    /// </summary>
    public OverResultInfo normalModeOver;
    public EndCompInfo compModeOver;
    public MuityplayRecordBoardController mulitModeOver;

    /// <summary>
    /// The events are static, so subscribers stay attached whichever instance raises them; most
    /// wrappers below test the event for null first, so raising with no subscribers does nothing.
    /// </summary>
    public delegate void OnStartGame();
    public static event OnStartGame doStartGame;
    public delegate void OnPauseGame();
    public static event OnPauseGame doPauseGame;
    public delegate void OnChangeCamera();
    public static event OnChangeCamera doChangeCamera;
    public delegate void OnResumeGame();
    public static event OnResumeGame doResumeGame;
    public delegate void OnResetGame();
    public static event OnResetGame doResetGame;
    public delegate void OnStartBrakeMotor();
    public static event OnStartBrakeMotor doStartBrakeMotor;
    public delegate void OnEndBrakeMotor();
    public static event OnEndBrakeMotor doEndBrakeMotor;
    public delegate void OnStartSpeedMotor();
    public static event OnStartSpeedMotor doStartSpeedMotor;
    public delegate void OnEndSpeedMotor();
    public static event OnEndSpeedMotor doEndSpeedMotor;
    public delegate void OnUseSpeedMotor();
    public static event OnUseSpeedMotor doUseSpeedMotor;
    public delegate void OnUseMissile();
    public static event OnUseMissile doUseMissile;
    public delegate void OnUseShield();
    public static event OnUseShield doUseShield;
    /// <summary>
    /// The only event with a payload; UseAddNitro always passes 100.
    /// </summary>
    public delegate void OnUseAddNitro(float add);
    public static event OnUseAddNitro doUseAddNitro;
    public delegate void OnUseWeapon();
    public static event OnUseWeapon doUseWeapon;
    public delegate void OnCloseAll();
    public static event OnCloseAll doCloseAll;

    /// <summary>
    /// Set by RestartGame and NextLevel, read by BackToMenu after the scene load, and reset to
    /// false at its end; BackLevel sets neither, so it gives a plain return.
    /// </summary>
    bool isRestart;
    bool isNextLevel;
    // Use this for initialization
    void Start()
    {
        instance = this;
        // Clearing the dialog flag here is what lets Escape and application-pause handling run.
        GameData.isShowDialog = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Escape is ignored while a dialog is open.
        if (!GameData.isShowDialog)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Pausing only from PLAY or BUTTON_PLAY means Escape on the pause menu itself does
                // not stack a second pause.
                if (MenuRootController.instance.currentType() == MenuType.PLAY || MenuRootController.instance.currentType() == MenuType.BUTTON_PLAY)
                {
                    PauseGame();
                }
            }
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Only the switch to background pauses; coming back does nothing, so the player resumes
        // from the pause menu.
        if (pauseStatus && !GameData.isShowDialog)
        {
            if (MenuRootController.instance.currentType() == MenuType.PLAY || MenuRootController.instance.currentType() == MenuType.BUTTON_PLAY)
            {
                PauseGame();
            }
        }
    }

    public void PrepareFinish()
    {
        StartGame();
    }

    public void StartGame()
    {
        // Clearing first leaves the countdown as the only menu before gameplay subscribers get
        // doStartGame.
        MenuRootController.instance.ClearMenu();
        MenuRootController.instance.ShowMenu(MenuType.COUNT_DOWN);
        if (doStartGame != null)
        {
            doStartGame();
        }
    }

    public void PauseGame()
    {
        // While the guide overlay is active, pause requests are dropped entirely, including the
        // menu and music.
        if (GuideExeMessage.instance.gameObject.activeInHierarchy)
        {
            return;
        }
        MenuRootController.instance.ShowMenu(MenuType.PAUSE);
        // The PAUSE menu and music pause happen for every level type, but only the listed types
        // raise doPauseGame; multiplayer types are not listed, so their gameplay subscribers keep
        // running behind the menu.
        switch (GameData.selectedLevel.levelType)
        {
            case LevelType.Classic:
            case LevelType.Knockout:
            case LevelType.Fence:
            case LevelType.Guide:
            case LevelType.CompetitionClassic:
            case LevelType.CompetitionFence:
                OnlyPauseGame();
                break;
        }
        SoundManager.instance.PauseGameBackGroundMusic();
    }

    /// <summary>
    /// Raises the pause event alone, with no menu or music change.
    /// </summary>
    public void OnlyPauseGame()
    {
        if (doPauseGame != null)
        {
            doPauseGame();
        }
    }

    public void ChangeCamera()
    {
        if (doChangeCamera != null)
        {
            doChangeCamera();
        }
    }

    public void ResumeGame()
    {
        // Pops the pause menu, then sets the current type explicitly to the play menu matching the
        // control mode, except in the guide scene.
        MenuRootController.instance.BackMenu(false);
        if (!GameData.isInGuideScene)
        {
            if (GameData.isButtonMode)
            {
                MenuRootController.instance.ChangeCurrentType(MenuType.BUTTON_PLAY);
            }
            else
            {
                MenuRootController.instance.ChangeCurrentType(MenuType.PLAY);
            }
        }
        SoundManager.instance.ResumeGameBackGroundMusic();
        // Gameplay subscribers are not resumed while the guide overlay is active; OnlyResumGame
        // raises the resume event alone.
        if (!GuideExeMessage.instance.gameObject.activeInHierarchy)
        {
            OnlyResumGame();
        }
    }

    public void OnlyResumGame()
    {
        if (doResumeGame != null)
        {
            doResumeGame();
        }
    }

    public void ResetGame()
    {
        if (doResetGame != null)
        {
            doResetGame();
        }
    }

    public void OverGame()
    {
        // The rank is computed from OverTime before any end menu opens.
        GameData.selectedLevel.OverRank = GameData.selectedLevel.GetRank(GameData.selectedLevel.OverTime);
        // Only Guide and the competitions stop the music here; the other modes leave it running
        // under their end menu. Level types not listed get a rank but no menu.
        switch (GameData.selectedLevel.levelType)
        {
            case LevelType.Guide:
                SoundManager.instance.StopGameBackGroundMusic();
                SoundManager.instance.PlayGameWin();
                GuideExeMessage.instance.ShowGuide(GuideType.FINISH);
                break;
            case LevelType.Classic:
            case LevelType.Knockout:
            case LevelType.Fence:
                MenuRootController.instance.ShowMenu(MenuType.END);
                break;
            case LevelType.MultiplayerClassic:
            case LevelType.MultiplayerKnockout:
                MenuRootController.instance.ShowMenu(MenuType.MUITYPLAY_RECORD);
                break;
            case LevelType.CompetitionClassic:
            case LevelType.CompetitionFence:
                SoundManager.instance.StopGameBackGroundMusic();
                MenuRootController.instance.ShowMenu(MenuType.END_COMP);
                break;
        }
    }

    public void CollectRoller()
    {
        // Each Collect method follows the same order: bump the level counter, show the tip on the
        // panel chosen by scene and control mode, then play a sound.
        GameData.selectedLevel.RollerCount++;
        if (GameData.isInGuideScene)
        {
            buttonRaceInfoShow.ShowCollectRoller();
        }
        else if (GameData.isButtonMode)
        {
            buttonRaceInfoShow.ShowCollectRoller();
        }
        else
        {
            raceInfoShow.ShowCollectRoller();
        }
        SoundManager.instance.PlayStuntVoices();
    }

    public void CollectSpiral()
    {
        GameData.selectedLevel.SpiralCount++;
        if (GameData.isInGuideScene)
        {
            buttonRaceInfoShow.ShowCollectSpiral();
        }
        else if (GameData.isButtonMode)
        {
            buttonRaceInfoShow.ShowCollectSpiral();
        }
        else
        {
            raceInfoShow.ShowCollectSpiral();
        }
        SoundManager.instance.PlayStuntVoices();
    }

    public void CollectKnocked()
    {
        GameData.selectedLevel.KnockedCount++;
        if (GameData.isInGuideScene)
        {
            buttonRaceInfoShow.ShowCollectKnocked();
        }
        else if (GameData.isButtonMode)
        {
            buttonRaceInfoShow.ShowCollectKnocked();
        }
        else
        {
            raceInfoShow.ShowCollectKnocked();
        }
        // The KNOCKED overlay opens only during play and only when the level's isPrewarm is set;
        // RecoverKnocked closes it.
        if (MenuRootController.instance.currentType() == MenuType.PLAY || MenuRootController.instance.currentType() == MenuType.BUTTON_PLAY)
        {
            if (GameData.selectedLevel.isPrewarm)
            {
                MenuRootController.instance.ShowMenu(MenuType.KNOCKED);
                // The label is set after the menu is shown, using the count already incremented
                // above.
                knockedLabel.text = "x" + GameData.selectedLevel.KnockedCount;
            }
        }
        SoundManager.instance.PlayStuntVoices();
    }

    public void RecoverKnocked()
    {
        // Pops only when KNOCKED is the current menu, so a repeat call or another menu on top
        // leaves things unchanged.
        if (MenuRootController.instance.currentType() == MenuType.KNOCKED)
        {
            MenuRootController.instance.BackMenu(false);
        }
    }

    public void CollectDamage()
    {
        GameData.selectedLevel.DamageCount++;
        if (GameData.isInGuideScene)
        {
            buttonRaceInfoShow.ShowCollectDamage();
        }
        else if (GameData.isButtonMode)
        {
            buttonRaceInfoShow.ShowCollectDamage();
        }
        else
        {
            raceInfoShow.ShowCollectDamage();
        }
        // Same rule as knocks: the DAMAGE overlay needs the play menu and isPrewarm, and
        // RecoverDamage closes it.
        if (MenuRootController.instance.currentType() == MenuType.PLAY || MenuRootController.instance.currentType() == MenuType.BUTTON_PLAY)
        {
            if (GameData.selectedLevel.isPrewarm)
            {
                MenuRootController.instance.ShowMenu(MenuType.DAMAGE);
            }
        }
        SoundManager.instance.PlayDamageVoices();
    }

    public void RecoverDamage()
    {
        // Pops only when DAMAGE is the current menu.
        if (MenuRootController.instance.currentType() == MenuType.DAMAGE)
        {
            MenuRootController.instance.BackMenu(false);
        }
    }

    public void CollectGetCoin()
    {
        GameData.selectedLevel.GetCoinCount++;
        if (GameData.isInGuideScene)
        {
            buttonRaceInfoShow.ShowCollectGetCoin();
        }
        else if (GameData.isButtonMode)
        {
            buttonRaceInfoShow.ShowCollectGetCoin();
        }
        else
        {
            raceInfoShow.ShowCollectGetCoin();
        }
        SoundManager.instance.PlayEatGold();
    }

    public void EliminatePlayer(int rankCount, bool isKilled)
    {
        // Both arguments go unchanged to the tip; no counter changes here.
        if (GameData.isInGuideScene)
        {
            buttonRaceInfoShow.ShowEliminateTip(rankCount, isKilled);
        }
        else if (GameData.isButtonMode)
        {
            buttonRaceInfoShow.ShowEliminateTip(rankCount, isKilled);
        }
        else
        {
            raceInfoShow.ShowEliminateTip(rankCount, isKilled);
        }
    }

    public void ReceiveDoubleGold()
    {
        // Guide and any unlisted level type do nothing here.
        switch (GameData.selectedLevel.levelType)
        {
            case LevelType.Classic:
            case LevelType.Knockout:
            case LevelType.Fence:
                normalModeOver.ReceiveDoubleGold();
                break;
            case LevelType.CompetitionClassic:
            case LevelType.CompetitionFence:
                compModeOver.ReceiveDoubleGold();
                break;
            case LevelType.MultiplayerClassic:
            case LevelType.MultiplayerKnockout:
                mulitModeOver.ReceiveDoubleGold();
                break;
        }
    }

    public void StartBrakeMotor()
    {
        if (doStartBrakeMotor != null)
        {
            doStartBrakeMotor();
        }
    }

    public void EndBrakeMotor()
    {
        if (doEndBrakeMotor != null)
        {
            doEndBrakeMotor();
        }
    }

    public void StartSpeedMotor()
    {
        if (doStartSpeedMotor != null)
        {
            doStartSpeedMotor();
        }
    }

    public void EndSpeedMotor()
    {
        if (doEndSpeedMotor != null)
        {
            doEndSpeedMotor();
        }
    }

    public void StartTurnRight()
    {
        // The turn flags are plain GameData booleans set on press and cleared on release; holding
        // both sides leaves both true.
        GameData.isTurnRight = true;
    }

    public void StartTurnLeft()
    {
        GameData.isTurnLeft = true;
    }

    public void EndTurnRight()
    {
        GameData.isTurnRight = false;
    }

    public void EndTurnLeft()
    {
        GameData.isTurnLeft = false;
    }

    public void UseSpeedMotor()
    {
        if (doUseSpeedMotor != null)
        {
            doUseSpeedMotor();
        }
    }

    public void UseMissile()
    {
        if (doUseMissile != null)
        {
            doUseMissile();
        }
        SoundManager.instance.PlayUseMissileVoices();
    }

    public void UseShield()
    {
        if (doUseShield != null)
        {
            doUseShield();
        }
    }

    public void UseAddNitro()
    {
        if (doUseAddNitro != null)
        {
            // The nitro amount is fixed at 100 for every use.
            doUseAddNitro(100);
        }
    }

    public void UseWeapon()
    {
        if (doUseWeapon != null)
        {
            doUseWeapon();
        }
    }

    public void ErrorWay()
    {
        if (GameData.isInGuideScene)
        {
            buttonRaceInfoShow.ShowErrorWayTip();
        }
        else if (GameData.isButtonMode)
        {
            buttonRaceInfoShow.ShowErrorWayTip();
        }
        else
        {
            raceInfoShow.ShowErrorWayTip();
        }
    }

    public void WarningTip(bool isShow)
    {
        // GameData mirrors the tip state before the panel is updated.
        GameData.isWarning = isShow;
        if (GameData.isInGuideScene)
        {
            buttonRaceInfoShow.ShowWarningTip(isShow);
        }
        else if (GameData.isButtonMode)
        {
            buttonRaceInfoShow.ShowWarningTip(isShow);
        }
        else
        {
            raceInfoShow.ShowWarningTip(isShow);
        }
    }

    public void RestartGame()
    {
        // The flag must be set before BackMain, since the coroutine reads it after the scene load.
        isRestart = true;
        BackMain();
    }

    public void BackLevel()
    {
        BackMain();
    }

    public void NextLevel()
    {
        isNextLevel = true;
        BackMain();
    }

    public void BackMain()
    {
        // Leaves BACK_LOAD as the only menu during the load; the coroutine runs on this object.
        GameData.isStartToPlay = false;
        MenuRootController.instance.ClearMenu();
        MenuRootController.instance.ShowMenu(MenuType.BACK_LOAD);
        SoundManager.instance.StopGameBackGroundMusic();
        StartCoroutine(BackToMenu());
    }

    IEnumerator BackToMenu()
    {
        // Subscribers are told to close before the scene is swapped.
        doCloseAll();
        // Everything below runs only after EmptyScene has finished loading, then restores
        // menu-side settings: 30 fps and white ambient light.
        yield return Application.LoadLevelAsync("EmptyScene");
        Application.targetFrameRate = 30;
        RenderSettings.ambientLight = Color.white;
        // Pops the BACK_LOAD menu before the garage, camera, listener and menu music are turned
        // back on.
        MenuRootController.instance.BackMenu(false);
        GarageManager.instance.gameObject.SetActive(true);
        MotorCameraController.instance.gameObject.SetActive(true);
        SoundManager.instance.OpenListener();
        SoundManager.instance.ResumeMenuBackGroundMusic();
        switch (GameData.selectedLevel.levelType)
        {
            case LevelType.Classic:
            case LevelType.Knockout:
            case LevelType.Fence:
                // The upgrade guide shows only when the flag is set, the selected motor has index
                // 0 and its first unit is grade 0; the flag is cleared in memory, stored and
                // reported, so it shows once.
                if (GameData.isNeedUpdateGuide && MotorShowController.instance.SelectedMotor().motorIndex == 0 && MotorShowController.instance.SelectedMotor().motorUnits[0].unitGrade == 0)
                {
                    GameData.isShowMenuGuide = true;
                    GuideExeMessage.instance.ShowGuide(GuideType.CLICK_UPDATE_MOTOR);
                    GameData.isNeedUpdateGuide = false;
                    CommonUtil.SetDataBool("isNeedUpdateGuide", false);
                    Interface.NeedUpdateGuideChange(false, null);
                }
                else
                {
                    MenuRootController.instance.ShowMenu(MenuType.LEVEL);
                    // Restart reopens level info unless the selected season is locked or an
                    // animation is playing; next level first moves the season selection on, then
                    // applies the same check.
                    if (isRestart)
                    {
                        if (!seasonController.isSelectedSeasonLock() && !GameData.isPlayAnimation)
                        {
                            MenuRootController.instance.ShowMenu(MenuType.LEVEL_INFO);
                        }
                    }
                    else if (isNextLevel)
                    {
                        seasonController.ToNextLevel();
                        if (!seasonController.isSelectedSeasonLock() && !GameData.isPlayAnimation)
                        {
                            MenuRootController.instance.ShowMenu(MenuType.LEVEL_INFO);
                        }
                    }
                    // If any missions are done, the MISSION menu opens after a half-second wait.
                    if (AllMissionsController.instance.DoneCount() > 0)
                    {
                        yield return new WaitForSeconds(0.5f);
                        MenuRootController.instance.ShowMenu(MenuType.MISSION);
                    }
                    DialogRootController.instance.Show(true);
                }
                break;
            case LevelType.Guide:
                // Clearing this flag sends later tips to panels chosen by button mode alone.
                GameData.isInGuideScene = false;
                if (isRestart)
                {
                    // Restarting the guide starts it again directly instead of showing a menu.
                    guideLevel.StartGuide();
                }
                else if (GameData.isNeedMenuGuide)
                {
                    // The menu guide appears once: its flag is cleared, stored and reported just
                    // like the upgrade guide's.
                    GameData.isShowMenuGuide = true;
                    GuideExeMessage.instance.ShowGuide(GuideType.CLICK_WEAPON);
                    GameData.isNeedMenuGuide = false;
                    CommonUtil.SetDataBool("isNeedMenuGuide", false);
                    Interface.NeedMenuGuideChange(false, null);
                }
                else
                {
                    DialogRootController.instance.Show(true);
                }
                break;
            case LevelType.CompetitionClassic:
            case LevelType.CompetitionFence:
                MenuRootController.instance.ShowMenu(MenuType.COMPETITIONSUMMARY);
                if (isRestart)
                {
                    MenuRootController.instance.ShowMenu(MenuType.COMPETITIONDETAILS);
                }
                else if (isNextLevel)
                {
                    // isEnter is set only on next level, before the details menu opens.
                    ShowCompetitionListButton.instance.isEnter = true;
                    MenuRootController.instance.ShowMenu(MenuType.COMPETITIONDETAILS);
                }
                break;
            case LevelType.MultiplayerClassic:
            case LevelType.MultiplayerKnockout:
                MenuRootController.instance.ShowMenu(MenuType.MUILTY_PLAYER);
                // Without a network the flags are ignored and the NoConnection dialog shows over
                // the multiplayer menu.
                if (Interface.isNetworkConnected())
                {
                    if (isRestart)
                    {
                        MenuRootController.instance.ShowMenu(MenuType.GARAGE);
                    }
                    else if (isNextLevel)
                    {
                        MenuRootController.instance.ShowMenu(MenuType.MATCH_PALYER);
                    }
                }
                else
                {
                    DialogRootController.instance.ShowDialog(DialogType.NoConnection);
                }
                break;
        }

        // The flags are cleared here, so a later BackLevel or BackMain does not repeat a restart
        // or next-level route.
        isRestart = false;
        isNextLevel = false;
        yield return 0;
    }
}
