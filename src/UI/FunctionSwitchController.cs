/*
 * Holds feature switches and thresholds set from strings and read through properties. Most Update
 * methods parse an integer and treat 1 as on, and anything else as off, including text that fails
 * to parse. The mode thresholds, the max pay value and the lottery times keep their current values
 * when the input gives no usable number. Competition and multiplayer modes open once
 * GameData.allStarCount reaches their thresholds.
 */
namespace UI
{
    using UnityEngine;
    public class FunctionSwitchController : MonoBehaviour
    {
        public static FunctionSwitchController instance;
        private int dynamicSpreeShowType;
        /// <summary>
        /// Starts true; UpdateForceGuideInfo turns it off for any input other than 1.
        /// </summary>
        private bool isForceGuide = true;
        private bool isSelectedCompetitionMode;
        /// <summary>
        /// The default thresholds are 15 and 30 stars, and any parsed integer replaces them,
        /// including 0 or a negative number.
        /// </summary>
        private int competitionModeOpenedValues = 15;
        private int multiplayerModeOpenedValues = 30;
        private bool isLotteryOpened;
        /// <summary>
        /// Default 10; UpdateMaxPayValue keeps it when the input parses to 0 or fails to parse.
        /// </summary>
        private int maxPayValue = 10;

        private bool isAutoPay;
        private bool isShowMoreGame;
        private bool isShowReview;
        private bool isShowInsertAds;
        private bool isShowExchange;

        /// <summary>
        /// Defaults 7 and 36; only a positive parsed value replaces them.
        /// </summary>
        private float freeGoldLotteryTime = 7f;
        private float freeDiamondLotteryTime = 36f;

        private bool isShowWeRec;
        private bool isShowGetFreeDiamond;

        void Awake()
        {
            // Set in Awake; other scripts read the switches through it.
            instance = this;
        }

        /// <summary>
        /// 获取或设置动态Spree展示范围
        /// </summary>
        public int DynamicSpreeShowType
        {
            get { return dynamicSpreeShowType; }
            // Can be set directly here or from a string through UpdateDynamicSpreeShowType.
            set { dynamicSpreeShowType = value; }
        }

        /// <summary>
        /// 获取或设置当前游戏模式是否为赛事
        /// </summary>
        public bool IsSelectedCompetitionMode
        {
            get { return isSelectedCompetitionMode; }
            // FunctionTipDialog reads this to choose which mode's text and count to show.
            set { isSelectedCompetitionMode = value; }
        }

        /// <summary>
        /// 是否开启强制主线引导
        /// </summary>
        public bool IsForceGuide
        {
            get { return isForceGuide; }
        }

        /// <summary>
        /// 赛事模式是否开启
        /// </summary>
        public bool IsCompetitionModeOpened
        {
            // With the threshold at 15, 15 stars opens the mode and 14 does not.
            get { return GameData.allStarCount >= competitionModeOpenedValues; }
        }

        /// <summary>
        /// 多人对战游戏模式是否开启
        /// </summary>
        public bool IsMultiplayerModeOpened
        {
            get { return GameData.allStarCount >= multiplayerModeOpenedValues; }
        }

        /// <summary>
        /// 免费抽奖是否开启
        /// </summary>
        public bool IsLotteryOpened
        {
            get { return isLotteryOpened; }
        }

        /// <summary>
        /// 大额支付的个数
        /// </summary>
        public int MaxPayValue
        {
            get { return maxPayValue; }
        }

        /// <summary>
        /// 赛事模式解锁还需要收集的数量
        /// </summary>
        public int UnLockCompetitionNeedCount
        {
            // Becomes zero or negative once the threshold is reached; for example 15 - 18 = -3.
            get { return competitionModeOpenedValues - GameData.allStarCount; }
        }

        /// <summary>
        /// 多人对战解锁还需要收集的数量
        /// </summary>
        public int UnLockMultiplayerNeedCount
        {
            get { return multiplayerModeOpenedValues - GameData.allStarCount; }
        }

        /// <summary>
        /// 是否开启自动支付
        /// </summary>
        public bool IsAutoPay
        {
            get { return isAutoPay; }
        }

        /// <summary>
        /// 是否展示更多好游戏
        /// </summary>
        public bool IsShowMoreGame
        {
            get { return isShowMoreGame; }
        }

        /// <summary>
        /// 是否展示评论角标
        /// </summary>
        public bool IsShowReview
        {
            get { return isShowReview; }
        }
        /// <summary>
        /// 是否展示插屏
        /// </summary>
        public bool IsShowInsertAds
        {
            get { return isShowInsertAds; }
        }

        public bool IsShowExchange
        {
            get { return isShowExchange; }
        }

        /// <summary>
        /// 免费金币抽奖时间
        /// </summary>
        public float FreeGoldLotteryTime
        {
            get { return freeGoldLotteryTime; }
        }

        /// <summary>
        /// 免费钻石抽奖时间
        /// </summary>
        public float FreeDiamondLotteryTime
        {
            get { return freeDiamondLotteryTime; }
        }

        public bool IsShowWeRec
        {
            get { return isShowWeRec; }
        }

        public bool IsShowGetFreeDiamond
        {
            get { return isShowGetFreeDiamond; }
        }	

        public void UpdateForceGuideInfo(string info)
        {
            int tInfo = 0;
            int.TryParse(info, out tInfo);
            // Any value other than 1 turns it off, for example "2" or an empty string.
            isForceGuide = (tInfo == 1);
        }

        public void UpdateCompetitionModeInfo(string info)
        {
            int tValue;
            // Only a successful parse replaces the threshold, so bad text keeps the old one.
            if (int.TryParse(info, out tValue))
                competitionModeOpenedValues = tValue;
        }

        public void UpdateMultiplayerModeInfo(string info)
        {
            int tValue;
            if (int.TryParse(info, out tValue))
                multiplayerModeOpenedValues = tValue;
        }

        public void UpdateLotteryOpenInfo(string info)
        {
            int tInfo = 0;
            int.TryParse(info, out tInfo);
            isLotteryOpened = (tInfo == 1);
        }

        public void UpdateMaxPayValue(string info)
        {
            int tValue = 0;
            int.TryParse(info, out tValue);
            // A failed parse and a literal 0 both give 0, and both keep the current value.
            maxPayValue = (tValue == 0 ? maxPayValue : tValue);
        }

        public void UpdateAutoPay(string info)
        {
            int tValue = 0;
            int.TryParse(info, out tValue);
            isAutoPay = (tValue == 1);
        }

        public void UpdateShowMoreGame(string info)
        {
            int tValue = 0;
            int.TryParse(info, out tValue);
            isShowMoreGame = (tValue == 1);
        }

        public void UpdateShowReview(string info)
        {
            int tValue = 0;
            int.TryParse(info, out tValue);
            isShowReview = (tValue == 1);
        }

        public void UpdateShowInsertAds(string info)
        {
            int tValue = 0;
            int.TryParse(info, out tValue);
            isShowInsertAds = (tValue == 1);
        }

        public void UpdateShowExchange(string info)
        {
            int tValue = 0;
            int.TryParse(info, out tValue);
            isShowExchange = (tValue == 1);
        }

        public void UpdateFreeGoldLotteryTime(string info)
        {
            float tValue = 0f;
            float.TryParse(info, out tValue);
            // A failed parse gives 0, so zero, negative and unparseable input all keep the current
            // time.
            this.freeGoldLotteryTime = (tValue <= 0 ? freeGoldLotteryTime : tValue);
        }

        public void UpdateFreeDiamondLotteryTime(string info)
        {
            float tValue = 0f;
            float.TryParse(info, out tValue);
            // Same rule as the gold time: only a positive value replaces it.
            this.freeDiamondLotteryTime = (tValue <= 0 ? freeDiamondLotteryTime : tValue);
        }

        public void UpdateShowWeRec(string info)
        {
            int tValue = 0;
            int.TryParse(info, out tValue);
            isShowWeRec = (tValue == 1);
        }

        public void UpdateShowGetFreeDiamond(string info)
        {
            int tValue = 0;
            int.TryParse(info, out tValue);
            isShowGetFreeDiamond = (tValue == 1);
        }

        public void UpdateDynamicSpreeShowType(string type)
        {
            int tType = 0;
            int.TryParse(type, out tType);
            // Unlike the thresholds, a failed parse here sets 0 instead of keeping the old type.
            dynamicSpreeShowType = tType;
        }
    } 
}
