using UnityEngine;

namespace UI
{
    /// <summary>
    /// Fills one award cell from the shared lottery award list by index and reports whether the
    /// award is a motor.
    /// </summary>
    public class LotteryAwardDataController : MonoBehaviour
    {
        [HideInInspector]
        public int AwardId;
        public UISprite Icon;
        public UILabel Label;

        //设置单个奖励信息
        public int GetAwardDetailById()
        {
            // The list entry is cast to LotteryAwardData, so AwardId must be a valid index into
            // it.
            LotteryAwardData awardData = (LotteryAwardData)LotteryController.instance.lotteryAwardDatas[AwardId];
            // For a motor award, count holds the motor id, which picks the icon and the name and
            // is returned. Other awards show a prop label with " x count" and return -1, so
            // callers treat any value of 0 or more as a motor.
            if (awardData.awardType == LotteryAwardType.Motor)
            {
                Icon.spriteName = UIInfo.GetMotorIconName(awardData.count);
                Label.text = CommonUtil.GetMotorNameByMotorId(awardData.count);
                return awardData.count;
            }
            else
            {
                Icon.spriteName = UIInfo.GetPropWeaponSpriteNameByLotteryType(awardData.awardType);
                Label.text = UIInfo.GetPropWeaponLabelByLotteryType(awardData.awardType) + " x " + awardData.count;
                return -1;
            }
        }
    }
}
