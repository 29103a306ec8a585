/*
 * Shows the spree that DynamicSpreeController reports as selected, displaying only its first
 * content entry, and hands purchase and close actions back to that controller.
 */
using UnityEngine;

namespace UI
{
    public class DynamicFreeSpreeDialog : MonoBehaviour
    {
        public UILabel labSpreeName;
        public UISprite sprIcon;
        public UILabel labCount;

        DynamicSpreeData _data;

        void OnEnable()
        {
            _data = DynamicSpreeController.instance.GetSeletedData();

            if (_data == null)
            {
                DialogRootController.instance.CloseDialog();
                return;
            }
            // Assumes contents has at least one entry; only index 0 supplies the icon and the
            // count label.
            sprIcon.spriteName = CommonUtil.getRewardSpriteName(_data.contents[0].itemId, _data.contents[0].count);

            labCount.fontSize = 35;
            labCount.text = "x" + _data.contents[0].count;
            labSpreeName.text = _data.spreeName;
        }

        public void TryToBuySpree()
        {
            if (_data == null)
            {
                return;
            }

            Debug.Log("free spree: " + _data.ToString());
            DynamicSpreeController.instance.TryBuySpree(_data);
            
        }

        public void CloseSelf()
        {
            DialogRootController.instance.CloseDialog();
            // Closes this dialog first, then asks the controller to show the spree at its current
            // point index again.
            DynamicSpreeController.instance.ShowSpreeByPointIndex(DynamicSpreeController.instance.GetCurrentShowPointIndex(), 1);
        }
    }
}
