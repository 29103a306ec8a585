/*
 * Holds the prop offers set in the inspector and remembers which prop id the purchase dialog
 * should show. ShowDyanmicProp records the id and opens the dialog, and DynamicPropDialog reads it
 * back through GetSeletedDyanmicProp. DynamicPropData prices an offer as quantity times the prop's
 * unit diamond cost. Its Cost and Cost_ByMoney methods either go through a DynamicDiamondData pay
 * entry or spend owned diamonds, and they finish with a server call that writes the new prop
 * count.
 */
using System;
using UnityEngine;

namespace UI
{
    public class DynamicPropController : MonoBehaviour
    {
        /// <summary>
        /// Static handle assigned in Awake; other classes reach the controller through it, so it is
        /// unset until this component has awoken.
        /// </summary>
        public static DynamicPropController instance;

        public DynamicPropData[] propDatas;
        public DynamicPropData missilePropData;
        int showPropId;

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Linear search by propId that returns the first match, or null when nothing matches; the
        /// dialogs close themselves on null.
        /// </summary>
        public DynamicPropData GetDynamicPropById(int propId)
        {
            for (int i = 0; i < propDatas.Length; ++i)
            {
                if (propDatas[i].propId == propId)
                {
                    return propDatas[i];
                }
            }
            return null;
        }

        /// <summary>
        /// 获取当前选中展示的物品信息
        /// </summary>
        /// <returns>The seleted dyanmic prop.</returns>
        public DynamicPropData GetSeletedDyanmicProp()
        {
            return GetDynamicPropById(showPropId);
        }

        /// <summary>
        /// 显示购买道具界面
        /// </summary>
        /// <param name="propId">Prop identifier.</param>
        public void ShowDyanmicProp(int propId)
        {
            // Stored before the dialog opens so that the dialog's selection lookup finds this id.
            this.showPropId = propId;

            DialogRootController.instance.ShowDialog(DialogType.PropDeficiency);
        }

        /// <summary>
        /// Records the id, but MissileBuyDialog reads missilePropData directly rather than this
        /// selection.
        /// </summary>
        public void ShowDyanmicMissileProp(int propId)
        {
            this.showPropId = propId;
            DialogRootController.instance.ShowDialog(DialogType.MissileBuy);
        }
    }

    //动态道具数据信息
    [Serializable]
    public class DynamicPropData
    {
        public int propId;            //道具id
        public int backCount;

        public PropData PropData{
            get{
                // Lazily cached from PropSelectedInfo's list, which is indexed by propId - 1; for
                // example, propId 3 reads element 2.
                if(_propData == null)
                     _propData = PropSelectedInfo.instance.propDatas[propId - 1];
                return _propData;
            }
        }
        PropData _propData;

        public int PropCount
        {
            get{
                return propCount;
            }
            set{
                // Clamps to at least 1, so setting 0 or -2 stores 1 and a decrement in the dialog
                // never drops below one.
                propCount = value <= 0 ? 1 : value;
            }
        }
        int propCount;

        public DynamicDiamondData DiamondData
        {
            get {
                // Cached on first read using the DiamondCount at that moment; later PropCount
                // changes do not refresh it.
                if (_diamondData == null)
                {
                    _diamondData = DynamicDiamondController.instance.GetDiamondDataByNeedCount(DiamondCount);
                }
                return _diamondData; 
            }
        }
        public DynamicDiamondData _diamondData;

        public int DiamondCount
        {
            get { 
                // Recomputed on every read; PropCount 3 with a unit cost of 20 gives 60.
                return PropCount * PropData.buyCost.value;
            }
        }
        int diamondCount;

        /// <summary>
        /// 花钱购买物品
        /// </summary>
        public void Cost (bool isBuyNow = false)
        {
            
            // Auto-pay or an explicit buy-now goes through the pay entry's callback, and on
            // success it runs both the diamond purchase's success handler and this prop's.
            if (FunctionSwitchController.instance.IsAutoPay || isBuyNow)
            {
                DiamondData.costInfo.Cost(null,delegate(bool isSuccess) {
                    if(isSuccess){
                        DiamondData.CostSuccess(null);
                        CostSuccess();
                    }
                });
            }
            else
            {
                Debug.LogError("diamond count " + DiamondCount + "  gamedata " + GameData.diamondCount);
                // Otherwise owned diamonds are spent. When they fall short, the amount is queued,
                // the shortfall is recorded (60 needed with 45 owned gives 15) and the deficiency
                // dialog opens instead of buying.
                if (DiamondCount > GameData.diamondCount)
                {
                    Debug.LogError("1");
                    //金额不够，显示购买界面
                    DiamondBuyQueue.instance.AddBuyProp(DiamondCount);
                    DiamondDeficiencyDialog.ShortDiamond = DiamondCount - GameData.diamondCount;

                    DialogRootController.instance.ShowDialog(DialogType.DiamondDeficiency);
                }
                else
                {
                    Debug.LogError("2");
                    CostSuccess();
                }
            }          
        }

        public void Cost_ByMoney(bool isBuyNow = false)
        {
            // Both branches make the same pay-entry call; only a successful callback adds props,
            // and GameData.diamondCount is left untouched.
            if (FunctionSwitchController.instance.IsAutoPay || isBuyNow)
            {
                DiamondData.costInfo.Cost(null, delegate(bool isSuccess) {
                    if (isSuccess)
                    {
                        CostSuccess_ByMoney();
                    }
                });
            }
            else
            {
                DiamondData.costInfo.Cost(null, delegate(bool isSuccess) {
                    if (isSuccess)
                    {
                        CostSuccess_ByMoney();
                    }
                }); 
            }
        }

        /// <summary>
        /// 花钱购买道具成功后，触发，购买物品加数量
        /// </summary>
        void CostSuccess()
        {
            TalkingDataAnalytics.ItemPurchase(PropData.propInfo.type, PropCount, DiamondCount * CostInfo.DiamondToGold);
            // The -= deducts DiamondCount from GameData.diamondCount locally before the call and
            // passes the result; the new prop count is the stored count at propId plus PropCount.
            Interface.DiamondBuyProp(propId, GameData.propDatas[propId].propCount + PropCount, GameData.diamondCount -= DiamondCount, (ondone) =>
            {
                DialogRootController.instance.ShowDialog(DialogType.BuySuccess);
            });
        }

        void CostSuccess_ByMoney()
        {
            Debug.LogError("propId : " + propId + "  " + PropData.propIndex + "   propIndex " + PropData.propInfo.type);
            TalkingDataAnalytics.ItemPurchase(PropData.propInfo.type, PropCount, DiamondData.costInfo);
            Interface.PropCountChange(propId, GameData.propDatas[propId].propCount + PropCount, (ondone) => {
                DialogRootController.instance.ShowDialog(DialogType.BuySuccess);
            });
        }
    }
}
