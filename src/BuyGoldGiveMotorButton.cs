/*
 * For the selected motor, opens the spree that contains it if one exists, and otherwise shows a
 * coming-soon dialog.
 */
using UnityEngine;

public class BuyGoldGiveMotorButton : MonoBehaviour
{
    void OnClick()
    {
        if (UI.DynamicSpreeController.instance.isSpreeContainMotor(MotorShowController.instance.SelectedMotor().motorIndex))
        {
            UI.DynamicSpreeController.instance.ShowSpreeByMotor(MotorShowController.instance.SelectedMotor().motorIndex);
        }
        else
        {
            DialogRootController.instance.ShowDialog(DialogType.DiamondPromoComingSoon);
        }
    }
}
