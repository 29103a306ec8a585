using UnityEngine;

/// <summary>
/// The season and level select screen. levels holds every level of every season, each knowing
/// its seasonIndex and levelIndex. Choosing an unlocked level makes it the selected level, with
/// its stored rank, record and tasks, and shows its info; starting loads the selected level's
/// scene (the menu's bike and camera hidden) and starts the race.
/// </summary>
public class SeasonShowController : MonoBehaviour
{
    public LevelData[] levels = new LevelData[0];

    public void SelectLevel(int seasonIndex, int levelIndex)
    {
        LevelData level = Find(seasonIndex, levelIndex);
        if (level != null && Select(level))
        {
            MenuRootController.instance.ShowMenu(MenuType.LEVEL_INFO);
        }
    }

    public void StartLevel()
    {
        GameData.isStartToPlay = true;
        MenuRootController.instance.ClearMenu();
        MenuRootController.instance.ShowMenu(MenuType.BACK_LOAD);
        GarageManager.instance.gameObject.SetActive(false);
        MotorCameraController.instance.gameObject.SetActive(false);
        PlayExeMessage.instance.StartCoroutine(LoadLevel());
    }

    System.Collections.IEnumerator LoadLevel()
    {
        yield return Application.LoadLevelAsync(GameData.selectedLevel.levelScene);
        PlayExeMessage.instance.PrepareFinish();
    }

    private bool Select(LevelData level)
    {
        LevelDatas saved = GameData.seasonDatas[level.seasonIndex].levelDatas[level.levelIndex];
        if (saved.isLock)
        {
            return false;
        }
        level.playerRank = saved.playerRank;
        level.recordTime = saved.recordTime;
        for (int i = 0; i < level.tasks.Length; i++)
        {
            level.tasks[i].isFinished = saved.tasks[i].isFinished;
        }
        GameData.selectedLevel = level;
        return true;
    }

    public bool isSelectedSeasonLock()
    {
        return GameData.seasonDatas[GameData.selectedLevel.seasonIndex].isLock;
    }

    /// <summary>
    /// True when a level follows the selected one and it is unlocked.
    /// </summary>
    public bool hasNextLevel()
    {
        LevelData next = NextLevel();
        return next != null && !GameData.seasonDatas[next.seasonIndex].levelDatas[next.levelIndex].isLock;
    }

    public void ToNextLevel()
    {
        LevelData next = NextLevel();
        if (next != null)
        {
            Select(next);
        }
    }

    /// <summary>
    /// The next level in the same season, else the first level of the next season.
    /// </summary>
    private LevelData NextLevel()
    {
        LevelData current = GameData.selectedLevel;
        LevelData next = Find(current.seasonIndex, current.levelIndex + 1);
        return next ?? Find(current.seasonIndex + 1, 0);
    }

    private LevelData Find(int seasonIndex, int levelIndex)
    {
        foreach (LevelData level in levels)
        {
            if (level.seasonIndex == seasonIndex && level.levelIndex == levelIndex)
            {
                return level;
            }
        }
        return null;
    }
}
