/*
 * Shows and charges the selected motor's cost for upgrading all units at once. The motor is
 * captured on enable, and that same motorData is used when the cost callback reaches CostSuccess,
 * which upgrades every unit, plays glow and sound, shows the cost's success state and refreshes
 * the upgrade board.
 */
using UnityEngine;

namespace UI
{
    public class AllUpdateMotorButton : MonoBehaviour
    {
        public UILabel costLabel;
        public UISprite costIcon;
        MotorData motorData;

        void OnEnable()
        {
            UpdateInfo();
        }

        void UpdateInfo()
        {
            motorData = MotorShowController.instance.SelectedMotor();

            motorData.allUpdateCost.UpdateIcon(costIcon);
            motorData.allUpdateCost.UpdateLabel(costLabel);
        }

        public void OnClick()
        {
            // Registers with DiamondBuyQueue before charging, as the motor unlock purchase does.
            DiamondBuyQueue.instance.AddAllUpdateUnit(motorData.allUpdateCost.value, this);
            motorData.allUpdateCost.Cost(gameObject, (result) =>
            {
                CostSuccess();
            });
        }

        public void CostSuccess()
        {
            TalkingDataAnalytics.ItemPurchase("一键升满" + motorData.motorIndex, 1, motorData.allUpdateCost);
            motorData.updateAllUnits();

            MotorShowController.instance.ShowUpdateGlow();
            SoundManager.instance.PlayUpGrade();

            motorData.allUpdateCost.ShowSuccess();
            StartBoard.instance.UpdateMotorUpdateBoard();

            TalkingDataAnalytics.ItemUse("一键升满" + motorData.motorIndex);
        }
    }
}
