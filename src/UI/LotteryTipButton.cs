/*
 * Opens the lottery tip dialog when the attached object is clicked.
 */
using UnityEngine;

namespace UI
{
    public class LotteryTipButton : MonoBehaviour
    {
        private void OnClick()
        {
            DialogRootController.instance.ShowDialog(DialogType.LotteryTip);
        }
    }
}
