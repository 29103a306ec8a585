/*
 * Shows the selected motor's unlock price and promo tips, and buys the motor at its unlock or
 * promo price. Both buy paths store the cost being paid in currentCost, and the shared CostSuccess
 * branches on that cost's type to report the new balance, then opens the garage if needed, shows
 * success and starts the unlock animation. StartAnimation blocks menu clicks until EndAnimation
 * restores them and shows the motor view. The static instance is set only when Init is called.
 */
using UnityEngine;

public class BuyMotorButton : MonoBehaviour
{
    public static BuyMotorButton instance;

    public UILabel costLabel;
    public UISprite costIcon;

    public MotorLockTag motorLockTag;

    public GameObject tips;
    public UILabel tipsLabel;
    public UILabel tipsDownLabel;

    /// <summary>
    /// Reloaded from the selected motor on enable and at each purchase, so it follows the current
    /// selection.
    /// </summary>
    MotorData motorData;
    /// <summary>
    /// The cost actually charged by the last buy path; CostSuccess switches on its type.
    /// </summary>
    CostInfo currentCost;

    public void Init()
    {
        instance = this;
    }

    /// <summary>
    /// Refreshes price and tips each time the button is shown, since the selected motor may have
    /// changed.
    /// </summary>
    void OnEnable()
    {
        UpdateInfo();
    }

    public void OnClick()
    {
        BuyMotor();
    }

    void UpdateInfo()
    {
        motorData = MotorShowController.instance.SelectedMotor();

        motorData.unLockCost.UpdateLabel(costLabel);
        motorData.unLockCost.UpdateIcon(costIcon);

        // Promo tips appear only when some spree includes this motor.
        if (UI.DynamicSpreeController.instance.isSpreeContainMotor(motorData.motorIndex))
        {
            tips.SetActive(true);
            tipsLabel.text = "车辆促销";
            tipsDownLabel.text = "超值特价";
        }
        else
        {
            tips.SetActive(false);
        }
    }

    public void BuyMotor()
    {
        motorData = MotorShowController.instance.SelectedMotor();
        currentCost = motorData.unLockCost;

        // Only the unlock path registers with DiamondBuyQueue; BuyPromoMotor charges without it.
        DiamondBuyQueue.instance.AddBuyMotor(currentCost.value, this);

        motorData.unLockCost.Cost(gameObject, (result) =>
        {
            CostSuccess();
        });
    }

    public void BuyPromoMotor()
    {
        motorData = MotorShowController.instance.SelectedMotor();
        currentCost = motorData.promoCost;

        motorData.promoCost.Cost(gameObject, (result) =>
        {
            CostSuccess();
        });
    }

    public void CostSuccess()
    {
        DialogRootController.instance.CloseDialog();

        TalkingDataAnalytics.ItemPurchase("购买摩托:" + motorData.motorName, 1, motorData.unLockCost);

        // Diamond and Lottery clear the buy queue and subtract the unlock price from diamonds;
        // Gold subtracts it from gold; Yuan and MonthCard add the motor's handsel diamonds
        // instead. Other types report no balance change.
        switch (currentCost.type)
        {
            case CostType.Diamond:
            case CostType.Lottery:
                DiamondBuyQueue.instance.RemoveAll();
                GameData.diamondCount = CommonUtil.GetDataInt("DiamondCount", 20);
                Interface.DiamondUnlockMotor(GameData.diamondCount - motorData.unLockCost.value, motorData.motorIndex, null);
                UI.EventController.instance.CollectDataByType(UI.EventContentType.AddUpCostDiamond, motorData.unLockCost.value);
                break;
            case CostType.Gold:
                GameData.goldCount = CommonUtil.GetDataInt("GoldCount", 500);
                Interface.GoldUnlockMotor(GameData.goldCount - motorData.unLockCost.value, motorData.motorIndex, null);
                UI.EventController.instance.CollectDataByType(UI.EventContentType.AddUpCostGold, motorData.unLockCost.value);
                break;
            case CostType.Yuan:
            case CostType.MonthCard:
                GameData.diamondCount = CommonUtil.GetDataInt("DiamondCount", 20);
                Interface.DiamondUnlockMotor(GameData.diamondCount + motorData.handselCost.value, motorData.motorIndex, null);
                break;
        }

        // Outside the garage, sets isTryToBuyMotor and opens the garage before the success dialog
        // appears.
        if (MenuRootController.instance.currentType() != MenuType.GARAGE)
        {
            GameData.isTryToBuyMotor = true;
            MenuRootController.instance.ShowMenu(MenuType.GARAGE);
        }

        DialogRootController.instance.ShowDialog(DialogType.BuySuccess);
        SoundManager.instance.PlayBuySuccess();

        StartAnimation();
    }

    public void StartAnimation()
    {
        GameData.isPlayAnimation = true;
        MenuRootController.instance.SetUnClickLayer();

        motorLockTag.ShowUnLockAnimation();
    }

    /// <summary>
    /// Counterpart of StartAnimation: clears the animation flag, restores menu clicks, then
    /// switches to the motor view facing front.
    /// </summary>
    public void EndAnimation()
    {
        GameData.isPlayAnimation = false;
        MenuRootController.instance.SetClickLayer();

        MenuRootController.instance.ShowMenu(MenuType.MOTOR_VIEW);

        MotorShowController.instance.ShowMotorFront();
    }
}
