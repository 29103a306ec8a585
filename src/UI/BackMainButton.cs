/*
 * Leaves the level through PlayExeMessage, first logging the level as failed when leaving from the
 * pause menu.
 */
using UnityEngine;

namespace UI
{
	public class BackMainButton : MonoBehaviour
	{
		public void OnClick()
		{
            if (MenuRootController.instance.currentType() == MenuType.PAUSE)
            {
                TalkingDataAnalytics.FailLevel(GameData.selectedLevel, true);

            }

			PlayExeMessage.instance.BackLevel();

		}
	}
}
