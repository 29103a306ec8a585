using System;
using UnityEngine;

public enum CostType
{
    None,
    Gold,
    Diamond,
    Yuan,
    Lottery,
    MonthCard,
    AD
}

/// <summary>
/// A price. Gold and diamond prices are checked against the stored counts (a lottery price is paid
/// in diamonds); the callers take the amount off themselves once the callback answers. Money,
/// month card and ad prices go through BillingManager. The callback is only answered when the
/// price is paid.
/// </summary>
[Serializable]
public class CostInfo
{
    public static int DiamondToGold = 100;
    public static int YuanToDiamond = 10;

    public CostType type;
    public int value;
    public string payCode;

    public void Cost(GameObject sender, Action<bool> callback)
    {
        switch (type)
        {
            case CostType.None:
                Paid(callback);
                break;
            case CostType.Gold:
                GameData.goldCount = CommonUtil.GetDataInt("GoldCount", 500);
                if (value <= GameData.goldCount)
                {
                    Paid(callback);
                }
                else
                {
                    DiamondBuyQueue.instance.RemoveAll();
                    ShowDeficiency((value - GameData.goldCount + DiamondToGold - 1) / DiamondToGold);
                }
                break;
            case CostType.Diamond:
            case CostType.Lottery:
                GameData.diamondCount = CommonUtil.GetDataInt("DiamondCount", 20);
                if (value <= GameData.diamondCount)
                {
                    Paid(callback);
                }
                else
                {
                    // The purchase stays in DiamondBuyQueue until diamonds are bought.
                    ShowDeficiency(value - GameData.diamondCount);
                }
                break;
            default:
                BillingManager.Pay(this, (isPaid) =>
                {
                    if (isPaid)
                    {
                        if (callback != null)
                            callback(true);
                        DiamondBuyQueue.instance.PayWaiting();
                    }
                });
                break;
        }
    }

    void Paid(Action<bool> callback)
    {
        DiamondBuyQueue.instance.RemoveAll();
        if (callback != null)
            callback(true);
    }

    void ShowDeficiency(int shortDiamond)
    {
        DiamondDeficiencyDialog.ShortDiamond = shortDiamond;
        DialogRootController.instance.ShowDialog(DialogType.DiamondDeficiency);
    }

    public void UpdateLabel(UILabel label)
    {
        label.text = (type == CostType.Yuan || type == CostType.MonthCard ? "￥" : string.Empty) + value;
    }

    public void UpdateIcon(UISprite sprite)
    {
        bool hasIcon = type == CostType.Gold || type == CostType.Diamond || type == CostType.Lottery;
        sprite.gameObject.SetActive(hasIcon);
        if (hasIcon)
            sprite.spriteName = type == CostType.Gold ? "Icon_UI_Gold" : "Icon_UI_Gem";
    }

    /// <summary>
    /// Gives this gift (gold or diamonds) to the player.
    /// </summary>
    public void GetHandsel()
    {
        switch (type)
        {
            case CostType.Gold:
                GameData.goldCount = CommonUtil.GetDataInt("GoldCount", 500);
                Interface.GoldChange(GameData.goldCount + value, false, null);
                break;
            case CostType.Diamond:
                GameData.diamondCount = CommonUtil.GetDataInt("DiamondCount", 20);
                Interface.DiamondChange(GameData.diamondCount + value, false, null);
                break;
        }
    }

    public void ShowSuccess()
    {
        DialogRootController.instance.ShowDialog(DialogType.BuySuccess);
    }
}
