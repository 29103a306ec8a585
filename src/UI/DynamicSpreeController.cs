/*
 * The server sends the packs through UpdateSpreeData and the pop-up points through
 * UpdateSpreeShowInfo. The show methods find a pack by id, motor or pop-up point, check it can
 * still be bought, store it in currentSpree and open the free or paid spree dialog. GetSeletedData
 * returns that stored pack, and TryBuySpree routes a purchase by the pack's cost type.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Keeps the gift packs (sprees) the server sends and where in the game they pop up. Each pop-up
    /// point offers up to two packs: order 0 is showSpreeId1, order 1 is showSpreeId2.
    /// </summary>
    public class DynamicSpreeController : MonoBehaviour
    {
        public static DynamicSpreeController instance;

        public enum PopupPointIndex
        {
            ExitGame
        }

        public List<DynamicSpreeData> spreeDatas = new List<DynamicSpreeData>();
        public List<DynamicSpreeShowInfo> showInfos = new List<DynamicSpreeShowInfo>();
        [HideInInspector]
        public DynamicSpreeData currentSpree;

        /// <summary>
        /// Set only by ShowSpreeByPointIndex once a matching point exists; it stays 0 until then.
        /// </summary>
        private int currentPointIndex;

        void Awake()
        {
            instance = this;
        }

        public void UpdateSpreeData(JToken data)
        {
            // Replaces the whole list; a pack bought earlier keeps hasBuy through its stored flag
            // "Spree" plus the id (e.g. "Spree12"), which is ORed with the server value.
            spreeDatas = JsonConvert.DeserializeObject<List<DynamicSpreeData>>(data.ToString());
            foreach (DynamicSpreeData spree in spreeDatas)
            {
                spree.hasBuy = spree.hasBuy || CommonUtil.GetDataBool("Spree" + spree.spreeId, false);
            }
        }

        public void UpdateSpreeShowInfo(JArray data)
        {
            showInfos = data.ToObject<List<DynamicSpreeShowInfo>>();
        }

        public DynamicSpreeData GetSeletedData()
        {
            return currentSpree;
        }

        public int GetCurrentShowPointIndex()
        {
            return currentPointIndex;
        }

        public bool HasFirstSpree()
        {
            // True when any first-purchase pack is still on offer.
            return spreeDatas.Exists(s => s.costType == SpreeCostType.FirstSpree && CanBuy(s));
        }

        public bool isSpreeContainMotor(int motorIndex)
        {
            return FindMotorSpree(motorIndex) != null;
        }

        public void ShowSpreeByMotor(int motorIndex)
        {
            DynamicSpreeData spree = FindMotorSpree(motorIndex);
            if (spree != null)
            {
                Show(spree);
            }
        }

        public void ShowSpree(int spreeId, int order)
        {
            // An unknown id, or a pack bought already that does not allow buying more, shows
            // nothing.
            DynamicSpreeData spree = spreeDatas.Find(s => s.spreeId == spreeId);
            if (spree != null && CanBuy(spree))
            {
                Show(spree);
            }
        }

        /// <summary>
        /// Opens the pack of the given order at a pop-up point; false when there is none to offer.
        /// </summary>
        public bool ShowSpreeByPointIndex(int pointIndex, int order)
        {
            DynamicSpreeShowInfo info = showInfos.Find(i => i.showPointIndex == pointIndex);
            if (info == null)
            {
                return false;
            }
            // Recorded before the pack is checked, so it changes even when false is returned
            // below.
            currentPointIndex = pointIndex;
            // Any order other than 0 takes the second id, e.g. order 1 or 2.
            int spreeId = order == 0 ? info.showSpreeId1 : info.showSpreeId2;
            DynamicSpreeData spree = spreeDatas.Find(s => s.spreeId == spreeId);
            if (spree == null || !CanBuy(spree))
            {
                return false;
            }
            Show(spree);
            return true;
        }

        public void TryBuySpree(DynamicSpreeData spree)
        {
            // Free packs call CostFreeSuccess. A first-purchase pack is granted through
            // CostSuccess only once GameData.hasRechargeDiamond is set, as a diamond pack purchase
            // does; otherwise the dialog just closes. Any other pack goes straight to CostSuccess
            // when isReceive is set, and to BuySpree otherwise.
            switch (spree.costType)
            {
                case SpreeCostType.FreeSpree:
                    spree.CostFreeSuccess();
                    break;
                case SpreeCostType.FirstSpree:
                    if (GameData.hasRechargeDiamond)
                    {
                        spree.CostSuccess();
                    }
                    else
                    {
                        DialogRootController.instance.CloseDialog();
                    }
                    break;
                default:
                    if (spree.isReceive)
                    {
                        spree.CostSuccess();
                    }
                    else
                    {
                        spree.BuySpree();
                    }
                    break;
            }
        }

        private DynamicSpreeData FindMotorSpree(int motorIndex)
        {
            // Returns the first matching pack in list order that contains the motor and can still
            // be bought.
            return spreeDatas.Find(s => s.hasMotor(motorIndex) && CanBuy(s));
        }

        /// <summary>
        /// A pack stays on offer while buying more is allowed or it has not been bought;
        /// GenerateDynamicSpreeItem repeats this test inline.
        /// </summary>
        private bool CanBuy(DynamicSpreeData spree)
        {
            return spree.isBuyMore || !spree.hasBuy;
        }

        private void Show(DynamicSpreeData spree)
        {
            currentSpree = spree;
            // Free packs open their own dialog type; every other cost type shares the paid spree
            // dialog.
            DialogRootController.instance.ShowDialog(spree.costType == SpreeCostType.FreeSpree ? DialogType.DynamicFreeSpree : DialogType.DynamicSpree);
        }
    }
}
