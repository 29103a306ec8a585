/*
 * Drives the main menu board: on Awake it hides monthSpreeObj, and each time it is enabled it
 * resets the motor display and points and shows or hides the more-game, review and exchange
 * buttons by their function switches. Pressing Escape either shows an exit-game spree popup or
 * exits directly.
 */
using UnityEngine;

namespace UI
{
    public class MainBoard : MonoBehaviour
    {
        public GameObject goExchangeButton;
        public GameObject goMoreButton;
        public GameObject goReviewButton;
        public GameObject werecPrefab;

        public GameObject monthSpreeObj;

        void Awake()
        {
            monthSpreeObj.SetActive(false);
        }
	
        // Update is called once per frame
        void Update()
        {
            // Escape is ignored until menu UI loading has finished and whenever a menu guide or
            // dialog is showing.
            if (MenuUIManager.isLoadUIFinished && Input.GetKeyUp(KeyCode.Escape) && !GameData.isShowMenuGuide && !GameData.isShowDialog)
            {
                // If a spree popup is shown for the exit point, the exit is deferred by setting
                // tryToExitGame; otherwise the game exits at once.
                if (DynamicSpreeController.instance.ShowSpreeByPointIndex((int)DynamicSpreeController.PopupPointIndex.ExitGame,0))
                {
                    GameData.tryToExitGame = true;
                }
                else
                {
                    BillingManager.ExitGame();
                }
            }
        }

        void OnEnable()
        {
            MotorShowController.instance.resetMotors();
            MotorIndexPoints.instance.resetPoints();


            goMoreButton.SetActive(FunctionSwitchController.instance.IsShowMoreGame);
            goReviewButton.SetActive(FunctionSwitchController.instance.IsShowReview);
            goExchangeButton.SetActive(FunctionSwitchController.instance.IsShowExchange);

        }

        private void ShowWeRec()
        {
            if (FunctionSwitchController.instance.IsShowWeRec)
            {
            }
        }
    }
}
