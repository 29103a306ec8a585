/*
 * Buying runs costInfo.Cost, and on success CostSuccess adds count to the stored diamond total. It
 * then marks that diamonds were recharged, reports the reward and the recharge event, and passes
 * the new total to Interface.DiamondChange.
 */
using System;

namespace UI
{
    /// <summary>
    /// A diamond pack sold for money: count diamonds for costInfo.
    /// </summary>
    [Serializable]
    public class DynamicDiamondData
    {
        public int id;
        public int count;
        public bool isHot;
        public CostInfo costInfo = new CostInfo();

        /// <summary>
        /// A failed payment does nothing; a successful one calls CostSuccess with no completion
        /// callback.
        /// </summary>
        public void Cost()
        {
            costInfo.Cost(null, delegate(bool isSuccess)
            {
                if (isSuccess)
                {
                    CostSuccess(null);
                }
            });
        }

        public void CostSuccess(Action onDone)
        {
            // Starts from the stored total (20 when none is stored), not the in-memory value; e.g.
            // stored 35 and count 100 give 135, which is written back and copied to the user info.
            GameData.diamondCount = CommonUtil.GetDataInt("DiamondCount", 20);
            UserAllInfo.allInfo.diamond = (GameData.diamondCount += count);
            CommonUtil.SetDataInt("DiamondCount", GameData.diamondCount, true);
            GameData.hasRechargeDiamond = UserAllInfo.allInfo.settingDatas.hasRechargeDiamond = true;
            CommonUtil.SetDataBool("hasRechargeDiamond", true);
            TalkingDataAnalytics.CurrencyReward(count, false, "充值");
            EventController.instance.CollectDataByType(EventContentType.AddUpRecharge, count);
            // onDone runs inside DiamondChange's callback, and only when it is not null.
            Interface.DiamondChange(GameData.diamondCount, true, (ondone) =>
            {
                if (onDone != null)
                {
                    onDone();
                }
            });
        }
    }
}
