/*
 * On enable, builds the tip text and the remaining star count for the mode that
 * FunctionSwitchController marks as selected; GoTo opens the level menu.
 */
using UnityEngine;
namespace UI
{
    public class FunctionTipDialog : MonoBehaviour
    {
        public UILabel labTip;
        public UILabel labNeedCount;

        void OnEnable()
        {
            labTip.text = "解锁<" + (FunctionSwitchController.instance.IsSelectedCompetitionMode ? "赛事模式" : "多人对战") + ">还需\n去<闯关模式>收集吧！";
            // The count comes from the UnLock...NeedCount properties, so it is not clamped at
            // zero.
            labNeedCount.text = FunctionSwitchController.instance.IsSelectedCompetitionMode ? FunctionSwitchController.instance.UnLockCompetitionNeedCount.ToString() : FunctionSwitchController.instance.UnLockMultiplayerNeedCount.ToString();
        }

        public void GoTo()
        {
            MenuRootController.instance.ShowMenu(MenuType.LEVEL);
        }
    } 
}
