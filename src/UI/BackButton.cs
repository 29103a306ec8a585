/*
 * Goes back one menu on click, or on releasing Escape while no dialog is shown, but does nothing
 * while the motor display is moving or play is starting.
 */
using UnityEngine;

namespace UI
{
	public class BackButton : MonoBehaviour
	{
        void Update()
        {
            if (!GameData.isShowDialog && Input.GetKeyUp(KeyCode.Escape))
            {
                OnClick();
            }
        }

		public void OnClick()
		{
            if (MotorShowController.instance.IsMoving || GameData.isStartToPlay)
            {
                return;
            }
			MenuRootController.instance.BackMenu (true);
		}
	}
}
