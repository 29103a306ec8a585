/*
 * Fills the level panel with the selected level's name, type and goal text whenever it is enabled,
 * and shows either the task block or the no-task block.
 */
using UnityEngine;

namespace UI
{
    public class CurrentLevelInfo : MonoBehaviour 
    {
        public UILabel labLevelName;
        public UILabel labLevelType;
        public UILabel labLevelGoal;
        public GameObject goTask;
        public GameObject goNoTask;

        void OnEnable()
        {
            // With no selected level it logs an error and leaves the labels as they were.
            if (null == GameData.selectedLevel)
            {
                Debug.LogError("No Level Info !");
                return;
            }
            UpdateInfo();
        }

        void UpdateInfo()
        {
            labLevelName.text = GameData.selectedLevel.levelName;
            labLevelType.text = UIInfo.GetLevelTypeName(GameData.selectedLevel.levelType);
            labLevelGoal.text = UIInfo.GetLevelGoalDesc(GameData.selectedLevel.levelType);

            // A null or empty task array both count as having no tasks.
            if (GameData.selectedLevel.tasks == null || GameData.selectedLevel.tasks.Length <= 0)
            {
                goTask.SetActive(false);
                goNoTask.SetActive(true);
            }
            else
            {
                goTask.SetActive(true);
                goNoTask.SetActive(false);
            }
        }
    }
}
