/*
 * Acts as the "not enough" purchase dialog for the prop chosen through DynamicPropController. It
 * resets the quantity to the offer's backCount and lets Left and Right adjust it. With auto-pay
 * on, BuyProp is scheduled one second after opening; OnDisable cancels that call, and isTryTo
 * stops a second purchase within the same opening.
 */
using UnityEngine;

namespace UI
{
    public class DynamicPropDialog : MonoBehaviour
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
            _data = DynamicPropController.instance.GetSeletedDyanmicProp();

            if (_data == null)
            {
                DialogRootController.instance.CloseDialog();
                return;	
            }

            labTitle.text = _data.PropData.propName + "不足";

            // PropCount lives on the shared offer, so each opening discards the previous
            // adjustment.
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
            labCostCount.text = _data.DiamondCount.ToString();
        }

        public void BuyProp()
        {
            if (_data == null || isTryTo)
            {
                return;
            }

            // The dialog closes before buying, and Cost(true) always takes the pay-entry path
            // regardless of the auto-pay switch.
            DialogRootController.instance.CloseDialog();
            isTryTo = true;
            _data.Cost(true);
        }

        public void Left()
        {
            // The setter keeps the count at 1 or more, and the price label follows because
            // DiamondCount is recomputed.
            _data.PropCount--;
            UpdateInfo();
        }

        public void Right()
        {
            _data.PropCount++;
            UpdateInfo();
        }
    }
}
