/*
 * Shows the motor won in a draw: the static motorIndex has to be set before the dialog is enabled,
 * because OnEnable reads it for the icon, grade and name after playing the pickup sound.
 */
using UnityEngine;

namespace UI
{
    public class LotteryGetMotorDialog : MonoBehaviour
    {
        public static int motorIndex;//摩托编号

        public UISprite motorSprite;

        public UISprite motorGrade;

        public UILabel motorName;

        private void OnEnable()
        {
            SoundManager.instance.PlayGetItem();
            motorSprite.spriteName = UIInfo.GetMotorIconName(motorIndex);
            UIInfo.SetMotorGradeIcon(motorGrade, MotorShowController.instance.GetMotorDataFromBack(motorIndex).motorGrade);
            motorName.text = MotorShowController.instance.GetMotorDataFromBack(motorIndex).motorName;
        }

        /// <summary>
        /// Closing this dialog reopens the lottery award show dialog.
        /// </summary>
        public void CloseButton()
        {
            DialogRootController.instance.CloseDialog();
            DialogRootController.instance.ShowDialog(DialogType.LotteryAwardShowDialog);
        }
    }
}
