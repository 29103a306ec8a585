/*
 * Sells gold for a diamond price plus a bonus amount. A purchase registers with DiamondBuyQueue,
 * then charges payCost; the success callback rereads saved balances, reports the new diamond and
 * gold totals, and records event and analytics data.
 */
using UnityEngine;

public class BuyGoldButton : MonoBehaviour
{
    public UILabel buyCountLabel;
    public UILabel handselCountLabel;
    public UILabel payCountLabel;
    public CostInfo handselCost;
    public CostInfo payCost;

    void Start()
    {
        // Gold is payCost times DiamondToGold plus the bonus; e.g. 10 diamonds at a rate of 100
        // with a bonus of 200 shows x1200.
        buyCountLabel.text = "x" + (payCost.value * CostInfo.DiamondToGold + handselCost.value);

        if (handselCost.type != CostType.None)
        {
            // Bonus percent is the bonus over the paid gold; e.g. 200 over 1000 shows 20 percent.
            handselCountLabel.text = "返利[FFF000]" + Mathf.CeilToInt((float)(100 * handselCost.value / (payCost.value * CostInfo.DiamondToGold))) + "%[-]";
        }
        else
        {
            handselCountLabel.text = "全价";
        }

        payCountLabel.text = payCost.value + string.Empty;
    }

    public void BuyGold()
    {
        DiamondBuyQueue.instance.AddBuyGold(payCost.value, this);

        payCost.Cost(gameObject, (buyGold) =>
        {
            CostSuccess();
        });
    }

    public void CostSuccess()
    {
        // Balances come from saved data, defaulting to 500 gold and 20 diamonds, before the new
        // totals are computed from them.
        GameData.goldCount = CommonUtil.GetDataInt("GoldCount", 500);
        GameData.diamondCount = CommonUtil.GetDataInt("DiamondCount", 20);

        Interface.DiamondBuyGold(GameData.diamondCount - payCost.value, GameData.goldCount + payCost.value * CostInfo.DiamondToGold + handselCost.value, (ondone) =>
        {
            SoundManager.instance.PlayBuySuccess();
        });

        UI.EventController.instance.CollectDataByType(UI.EventContentType.AddUpCostDiamond, payCost.value);
        UI.EventController.instance.CollectDataByType(UI.EventContentType.AddUpExchangeGold, payCost.value * CostInfo.DiamondToGold + handselCost.value);
        TalkingDataAnalytics.CurrencyReward(handselCost.value, true, "兑换金币");
    }
}
