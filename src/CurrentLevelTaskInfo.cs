/*
 * Shows the description of one task of the selected level and whether this run's counters meet it,
 * refreshing both each time the object is enabled.
 */
using UnityEngine;

public class CurrentLevelTaskInfo : MonoBehaviour
{
    /// <summary>
    /// Index into the selected level's task array; an index at or past its length leaves the label
    /// and tag untouched.
    /// </summary>
    public int taskIndex;
    public UILabel taskInfo;
    public GameObject finishTag;

    void OnEnable()
    {
        UpdateInfo();
    }

    void UpdateInfo()
    {
        // Without a level, a task array or an index inside it, the earlier label text and tag
        // state stay as they were.
        if (GameData.selectedLevel == null ||
            GameData.selectedLevel.tasks == null ||
            taskIndex >= GameData.selectedLevel.tasks.Length)
        {
            return;
        }
        taskInfo.text = UI.UIInfo.GetTaskInfo(GameData.selectedLevel.tasks[taskIndex]);
        UpdateFinishInfo();
    }

    void UpdateFinishInfo()
    {
        bool IsFinish = false;
        // Counter tasks pass at or above exeCount, NoDamage passes at or below it, and motor and
        // weapon tasks need an equal index; for example a Spiral task with exeCount 3 is finished
        // after 3 or more spirals.
        switch (GameData.selectedLevel.tasks[taskIndex].type)
        {
            case TaskType.NoDamage:
                IsFinish = GameData.selectedLevel.DamageCount <= GameData.selectedLevel.tasks[taskIndex].exeCount;
                break;
            case TaskType.Spiral:
                IsFinish = GameData.selectedLevel.SpiralCount >= GameData.selectedLevel.tasks[taskIndex].exeCount;
                break;
            case TaskType.Roller:
                IsFinish = GameData.selectedLevel.RollerCount >= GameData.selectedLevel.tasks[taskIndex].exeCount;
                break;
            case TaskType.Knocked:
                IsFinish = GameData.selectedLevel.KnockedCount >= GameData.selectedLevel.tasks[taskIndex].exeCount;
                break;
            case TaskType.GetCoin:
                IsFinish = GameData.selectedLevel.GetCoinCount >= GameData.selectedLevel.tasks[taskIndex].exeCount;
                break;
            case TaskType.UseMotor:
                IsFinish = GameData.selectedMotor.motorIndex == GameData.selectedLevel.tasks[taskIndex].exeCount;
                break;
            case TaskType.UseWeapon:
                IsFinish = GameData.selectedWeapon.weaponIndex == GameData.selectedLevel.tasks[taskIndex].exeCount;
                break;
            // Any other task type keeps the finish tag hidden.
            default:
                IsFinish = false;
                break;
        }
        finishTag.SetActive(IsFinish);
    }
}
