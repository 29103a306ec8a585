using UnityEngine;

/// <summary>
/// The game's start once the login step is done: loads the local data and opens the main menu.
/// </summary>
public class LogoController : MonoBehaviour
{
    public MotorIndexPoints motorIndexPoints;
    public AllMissionsController allMissionsController;
    public BuyMotorButton buyMotorButton;

    public void StartGame()
    {
        GameData.Load();
        motorIndexPoints.Init();
        allMissionsController.Init();
        allMissionsController.UpdateAllMissions();
        buyMotorButton.Init();
        AccountLoginController.instance.SetAllDisable();
        MenuRootController.instance.ShowMenu(MenuType.MAIN);
        MenuUIManager.isLoadUIFinished = true;
        SoundManager.instance.ResumeMenuBackGroundMusic();
    }
}
