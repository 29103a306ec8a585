/*
 * Submits the redeem code typed in the input after a network check and removing spaces, and acts
 * on the result code. On success the reward counts held in CompetitionController become display
 * entries, are saved locally per reward type, and the exchange reward dialog replaces the current
 * one. Used or wrong codes show an error text under the input, which is cleared on each enable.
 */
using System;
using System.Collections;
using UnityEngine;

public class ExchangeInputOKButton : MonoBehaviour
{
    public UIInput exchangeCode;
    public UILabel labError;

	void OnEnable ()
    {
        labError.text = string.Empty;
	}

    void OnClick()
    {
        if (!Interface.isNetworkConnected())
        {
            DialogRootController.instance.ShowDialog(DialogType.NoConnection);
            return;
        }
        // Only plain spaces are removed, and the cleaned code is written back into the input; an
        // empty result sends nothing.
        exchangeCode.value = exchangeCode.value.Replace(" ", string.Empty);

        if (exchangeCode.value.Length <= 0)
        {
            return;
        }

        Interface.PostExchangeCode(true, exchangeCode.value, (code) =>
    {
        switch (code)
        {
            // -1 shows the timeout dialog, 10000 the reward path, 10018 the already-used text, and
            // any other code the wrong-code text.
            case -1:
                DialogRootController.instance.ShowDialog(DialogType.Timeout);
                break;
            case 10000:
                labError.text = string.Empty;
                // Builds the display list before the counts are saved, so the reward dialog can
                // read it.
                setArrayList();
                for (int i = 0; i < CompetitionController.instance.exchangeRewardsArray.Length; i++)
                {
                    CommonUtil.setLocalRewardByType(i, CompetitionController.instance.exchangeRewardsArray[i]);
                }
                DialogRootController.instance.CloseDialog();
                DialogRootController.instance.ShowDialog(DialogType.ExchangeReward);

                break;
            case 10018:
                labError.text = "该兑换码已被使用，请重新输入！";
                break;
            default:
                labError.text = "兑换码错误，请重新输入！";
                break;

        }
    });
    }

    /// <summary>
    /// Rebuilds exchangeRewards from scratch with one entry per reward type whose count is
    /// positive; each entry is the type index in lowercase hex followed by getRewardByType's text,
    /// e.g. index 10 gives the prefix a.
    /// </summary>
    void setArrayList()
    {
        CompetitionController.instance.exchangeRewards = new ArrayList();

        for (int i = 0; i < CompetitionController.instance.exchangeRewardsArray.Length; i++)
        {
            if (CompetitionController.instance.exchangeRewardsArray[i] > 0)
            {
                CompetitionController.instance.exchangeRewards.Add(i.ToString("x") + CommonUtil.getRewardByType(i, CompetitionController.instance.exchangeRewardsArray[i]));
            }
        }
    }
}
