using UnityEngine;

namespace UI
{
    /// <summary>
    /// Reveals lottery results one cell at a time on a repeating timer. Each tick adds a prefab
    /// child under LotteryAward for the next index until the target count is reached, and then the
    /// cancel and again buttons appear. A motor award interrupts the reveal and opens the motor
    /// dialog instead. The static currentLotteryType decides which start button's cost is shown and
    /// which button is used for another draw.
    /// </summary>
    public class LotteryAwardShowController : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake so other code can reach the last enabled instance.
        /// </summary>
        public static LotteryAwardShowController instance;
        /// <summary>
        /// Index of the next award to reveal. OnEnable does not reset it; only Cancel and
        /// LotteryTenAgain set it back to 0.
        /// </summary>
        private int AwardId; 
        [HideInInspector]
        public bool onlyOne;
        public LotteryStartButton goldLotteryStartButton, diamondLotteryStartButton;
        public GameObject LotteryAward, CancelButton, AgainButton;
        public UISprite sprIcon;
        public UILabel AgainCost;
        public static LotteryType currentLotteryType;

        void Awake()
        {
            instance = this;
        }

        void OnEnable()
        {
            // Any type other than gold falls back to the diamond button's cost icon and label.
            switch (currentLotteryType)
            {
                case LotteryType.DiamondLottery:
                    diamondLotteryStartButton.lotteryCostInfo.UpdateIcon(sprIcon);
                    diamondLotteryStartButton.lotteryCostInfo.UpdateLabel(AgainCost);
                    break;
                case LotteryType.GoldLottery:
                    goldLotteryStartButton.lotteryCostInfo.UpdateIcon(sprIcon);
                    goldLotteryStartButton.lotteryCostInfo.UpdateLabel(AgainCost);
                    break;
                default:
                    diamondLotteryStartButton.lotteryCostInfo.UpdateIcon(sprIcon);
                    diamondLotteryStartButton.lotteryCostInfo.UpdateLabel(AgainCost); 
                    break;
            }
            CancelButton.SetActive(false);
            AgainButton.SetActive(false);
            // A single award reveals on a 0.2s tick. Otherwise ten awards are revealed every 0.3s
            // after 0.5s, so the tenth appears at 3.2s and the buttons at 3.5s.
            if (LotteryController.instance.lotteryAwardDatas.Count == 1)
            {
                onlyOne = true;
                InvokeRepeating("generateAward", 0.5f, 0.2f);
            }
            else
            {
                onlyOne = false;
                InvokeRepeating("generateAward", 0.5f, 0.3f);
            }
        }

        void OnDisable()
        {
            // Stops the timer so a hidden dialog keeps adding no cells.
            CancelInvoke("generateAward");
        }

        private void destoryAwards()
        {
            foreach (Transform child in LotteryAward.transform)
                Destroy(child.gameObject);
        }
        
        public void generateAward()
        {
            if (!onlyOne)
            {
                // The many-award path always targets ten cells whatever the list's length.
                generateByCount(10);
            }
            else
            {
                generateByCount(1);
            }
        }

        private void generateByCount(int count)
        {
            if (AwardId < count)
            {
                GameObject awardObject = NGUITools.AddChild(LotteryAward, Resources.Load("LotteryAwardData") as GameObject);
                LotteryAwardDataController awardData = awardObject.GetComponent<LotteryAwardDataController>();
                awardData.AwardId = AwardId;
                // A motor result stops the timer, swaps the current dialog for the motor dialog
                // and passes it the id. GetAwardDetailById is called again here, which refills the
                // same cell and returns the same id.
                if (awardData.GetAwardDetailById() >= 0)
                {
                    CancelInvoke("generateAward");
                    DialogRootController.instance.CloseDialog();
                    LotteryGetMotorDialog.motorIndex = awardData.GetAwardDetailById();
                    DialogRootController.instance.ShowDialog(DialogType.LotteryGetMotorDialog);
                }
                // The index still advances after a motor, so revealing would carry on from the
                // next award if the timer were restarted.
                AwardId++;
            }
            else
            {
                CancelInvoke("generateAward");
                CancelButton.SetActive(true);
                AgainButton.SetActive(true);
            }

        }

        public void Cancel()
        {
            // Resets the index and removes the revealed cells before the dialog is reused.
            AwardId = 0;
            destoryAwards();
            DialogRootController.instance.CloseDialog();
            MenuRootController.instance.ShowMenu(MenuType.LOTTERY);
        }

        public void LotteryTenAgain()
        {
            AwardId = 0;
            destoryAwards();
            DialogRootController.instance.CloseDialog();
            // The draw is repeated with whichever button matches the last lottery type, with
            // diamond as the default.
            switch (currentLotteryType)
            {
                case LotteryType.DiamondLottery:
                    diamondLotteryStartButton.StartLottery();
                    break;
                case LotteryType.GoldLottery:
                    goldLotteryStartButton.StartLottery();
                    break;
                default:
                    diamondLotteryStartButton.StartLottery();
                    break;
            }
        }
    }
}
