/*
 * Marks the game as in the guide scene with the guide's level selected, shows the loading menu,
 * then loads that level's scene asynchronously and starts the race once loading completes.
 */
using UnityEngine;

/// <summary>
/// Starts the guide race.
/// </summary>
public class GuideLevel : MonoBehaviour
{
    public LevelData guideLevelData = new LevelData();

    public void StartGuide()
    {
        GameData.isInGuideScene = true;
        GameData.selectedLevel = guideLevelData;
        GameData.isStartToPlay = true;
        MenuRootController.instance.ClearMenu();
        MenuRootController.instance.ShowMenu(MenuType.BACK_LOAD);
        StartCoroutine(LoadGuide());
    }

    System.Collections.IEnumerator LoadGuide()
    {
        yield return Application.LoadLevelAsync(guideLevelData.levelScene);
        PlayExeMessage.instance.StartGame();
    }
}
