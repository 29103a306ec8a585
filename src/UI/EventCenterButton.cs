using UnityEngine;
namespace UI
{
   /// <summary>
   /// 活动中心按钮
   /// </summary>
    public class EventCenterButton : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so other code reaches the most recently awakened button through it.
        /// </summary>
        public static EventCenterButton instance;        
        public UILabel labNumber;//新活动个数
        public GameObject goNumber;//显示新活动个数
        public GameObject goNeedReceiveTag;//已完成活动，需领取

        private int newEventNum;
        void Awake()
        {
            instance = this;
        }

        void OnEnable()
        {            
            // Refreshes the badge each time the button becomes active again.
            UpdateEventInfo();
        }

        public void UpdateEventInfo()
        {
            newEventNum = EventController.instance.GetNewEventCount();
            // A positive count takes priority: with 3 new events the label reads "3" and the
            // receive tag is hidden. At zero, the tag follows HasNeedReceived.
            if (newEventNum > 0)
            {
                goNumber.SetActive(true);
                goNeedReceiveTag.SetActive(false);
                labNumber.text = newEventNum.ToString();
            }
            else
            {
                goNumber.SetActive(false);
                goNeedReceiveTag.SetActive(EventController.instance.HasNeedReceived);
            }
        }

        void OnClick()
        {
            // Requests the event list from the controller, passing true.
            EventController.instance.GetEvents(true);
        }
    }
}
