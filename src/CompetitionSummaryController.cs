using UnityEngine;

/// <summary>
/// The competition summary screen; compLevel is the level data every competition race reuses.
/// </summary>
public class CompetitionSummaryController : MonoBehaviour
{
    public static CompetitionSummaryController Instance;

    public LevelData compLevel = new LevelData();

    void Awake()
    {
        Instance = this;
    }
}
