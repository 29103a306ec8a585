using UnityEngine;

/// <summary>
/// The season and level select screen. levels holds every level of every season, each knowing
/// its seasonIndex and levelIndex.
/// </summary>
public class SeasonShowController : MonoBehaviour
{
    public LevelData[] levels = new LevelData[0];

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
            GameData.selectedLevel = next;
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
