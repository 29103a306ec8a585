/*
 * Requires a network connection, then requests phone and address data; on success the competition
 * reward exchange dialog opens, otherwise a timeout dialog.
 */
using UnityEngine;

public class ExchangeCompetitionRewardButton : MonoBehaviour
{
    void OnClick()
    {
        if (!Interface.isNetworkConnected())
        {
            DialogRootController.instance.ShowDialog(DialogType.NoConnection);
            return;
        }

        Interface.GetTelAndAddress(true, (getTelAndAddress) =>
        {
            if (getTelAndAddress)
            {
                DialogRootController.instance.ShowDialog(DialogType.ExchangeCompetitionReward);
            }
            else
            {
                DialogRootController.instance.ShowDialog(DialogType.Timeout);
            }
        });
    }
}
