/*
 * Follows the same flow as DynamicPropDialog but for the fixed missilePropData offer. It ignores
 * the controller's selected id, shows the price from the offer's pay entry rather than a diamond
 * total, and buys through Cost_ByMoney.
 */
using UnityEngine;

namespace UI
{
    public class MissileBuyDialog : MonoBehaviour
    {
        public UILabel labTitle;
        public UILabel labCostCount;
        public UILabel labPropCount;
        public UISprite sprCostIcon;
        public UISprite sprPropIcon;

        DynamicPropData _data;
        bool isTryTo;

        void OnEnable()
        {
            _data = DynamicPropController.instance.missilePropData;

            if (_data == null)
            {
                DialogRootController.instance.CloseDialog();
                return;	
            }

            Debug.LogError(" count " + _data.DiamondData.costInfo.value + "  type " + _data.DiamondData.costInfo.payCode);

            labTitle.text = _data.PropData.propName + "不足";

            _data.PropCount = _data.backCount;
            sprPropIcon.spriteName = _data.PropData.propIconName;
            UpdateInfo();

            isTryTo = false;

            if (FunctionSwitchController.instance.IsAutoPay)
            {
                if (IsInvoking("BuyProp"))
                {
                    CancelInvoke("BuyProp");
                }
                this.Invoke("BuyProp", 1f);
            }
        }

        void OnDisable()
        {
            if (IsInvoking("BuyProp"))
            {
                CancelInvoke("BuyProp");
            }
        }

        void UpdateInfo()
        {
            labPropCount.text = _data.PropCount.ToString();
            // The price comes from DiamondData, which is cached on first access, so after that it
            // does not follow PropCount.
            _data.DiamondData.costInfo.UpdateLabel(labCostCount);
        }

        public void BuyProp()
        {
            if (_data == null || isTryTo)
            {
                return;
            }

            DialogRootController.instance.CloseDialog();
            // Blocks a repeat from the scheduled Invoke or a button press until the next OnEnable
            // resets the flag.
            isTryTo = true;
            _data.Cost_ByMoney(true);
        }
    }
}
