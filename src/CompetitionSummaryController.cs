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

    /// <summary>
    /// Chooses a competition: it is no longer new, its level becomes the selected level and the
    /// bike dots show the bikes it allows.
    /// </summary>
    public void SelectComp(int actId)
    {
        CommonUtil.SetDataBool("Comp" + actId + "New", false);
        CompetitionController.instance.UpdateData();
        GameData.selectedComp = CompetitionController.instance.GetCompetitionById(actId);
        GameData.selectedLevel = CompetitionController.instance.SelectCompLevelData(GameData.selectedComp);
        MotorIndexPoints.instance.updateSelectedPoints();
    }
}
