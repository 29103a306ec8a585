using System;
using UnityEngine;

/// <summary>
/// The dialog listing what an exchange code gave: each entry of CompetitionController's
/// exchangeRewards is the reward type as one hex digit followed by the reward's text.
/// </summary>
public class ExchangeRewardDialog : MonoBehaviour
{
    public UIBetterGrid grdReward;

    void OnEnable()
    {
        foreach (Transform row in grdReward.transform)
        {
            row.gameObject.SetActive(false);
            Destroy(row.gameObject);
        }
        foreach (string reward in CompetitionController.instance.exchangeRewards)
        {
            int type = Convert.ToInt32(reward.Substring(0, 1), 16);
            FinishedRewardItem item = NGUITools.AddChild(grdReward.gameObject, (GameObject)Resources.Load("FinishedRewardItem")).GetComponent<FinishedRewardItem>();
            item.name = reward;
            item.rewardIcon.spriteName = CommonUtil.getRewardSpriteName(type, CompetitionController.instance.exchangeRewardsArray[type]);
            item.reward.text = reward.Substring(1);
        }
        grdReward.SortAlphabetically();
    }
}
