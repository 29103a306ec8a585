/*
 * Shows the list of events as title rows, and shows the content rows of one chosen event. Opening
 * the dialog with no events swaps it for a notice. Title rows are rebuilt only when the event
 * controller flags new data. Both lists reuse existing child rows, add prefab rows from Resources
 * when more are needed, and remove the extras.
 */
using UnityEngine;

namespace UI{
    public class EventCenterDialog : MonoBehaviour {

        /// <summary>
        /// Set in Awake so other code can reach the open dialog.
        /// </summary>
        public static EventCenterDialog instance ;

        public GameObject goTitleGrid;
        public GameObject goItemGrid;

        public UIScrollBar barTitle;
        public UIScrollBar barItem;

        public UIBetterGrid grdTitle ;
        public UIBetterGrid grdItem ;

        public UILabel labTime;
        public UILabel labDesc;
        public EventRewardDialog rewardDialog;
        private int tempIndex;

        void Awake(){
            instance = this;
            rewardDialog.Init();
        }

        void OnEnable(){

            if (EventController.instance.GetEventCount() <= 0) {
                DialogRootController.instance.CloseDialog ();
                DialogRootController.instance.ShowDialog (DialogType.NoneOfEventInfo);
                return;
            }
            InitTitle ();
            
        }

        private void InitTitle(){
            // hasNewEvent is cleared at the end, so later openings keep the existing title list
            // until new data is flagged.
            if (EventController.instance.hasNewEvent) {
                GameObject child;
                EventTitle titlePart;
                EventTitle[] childs = goTitleGrid.GetComponentsInChildren<EventTitle> ();
                tempIndex = 0;
                // Rows are reused by position. Example: 3 rows and 5 events reuse 3 rows and add
                // 2; 5 rows and 2 events reuse 2 rows and remove the rows at positions 2 to 4.
                foreach (EventData item in EventController.instance.eventDatas.Values) {
                    if (childs != null && tempIndex < childs.Length) {
                        titlePart = childs [tempIndex];
                    } else {
                        child = NGUITools.AddChild (goTitleGrid, Resources.Load ("EventTitle") as GameObject);
                        titlePart = child.GetComponent <EventTitle> ();
                    }
                
                    titlePart.UpdateInfo (item, tempIndex);

                    tempIndex++;

                }
                if (childs != null && childs.Length > EventController.instance.GetEventCount()) {
                    for (int i = EventController.instance.GetEventCount(); i < childs.Length; i++) {
                        // Hidden at once because Destroy only finishes at the end of the frame,
                        // after the grid has been sorted below.
                        childs [i].gameObject.SetActive (false);
                        Destroy (childs [i].gameObject);
                    }
                }
                grdTitle.SortAlphabetically ();
                barTitle.value = 0;
                EventController.instance.hasNewEvent = false;
            }
        }

        public void SetInfo(EventData data){
            // Shows the start time to the hour. If finishTime is 0 or less, a start suffix
            // follows; otherwise a dash and the end time follow.
            labTime.text = UIInfo.GetTime (data.startTime).ToString ("yyyy年MM月dd日HH时") + (data.finishTime <= 0 ?"开始":"-" + UIInfo.GetTime (data.finishTime).ToString ("yyyy年MM月dd日HH时")); 
            labDesc.text = data.eventDesc;
            GameObject child ;
            EventContentItemShow itemPart ;
            // Uses the same reuse, add and remove scheme as InitTitle, this time for the chosen
            // event's content items.
            EventContentItemShow[] childs = goItemGrid.GetComponentsInChildren<EventContentItemShow>();
            tempIndex = 0;
            foreach (EventContentItem item in data.contents.Values) {
                if (childs != null && tempIndex < childs.Length) {
                    itemPart = childs [tempIndex];
                } else {
                    child = NGUITools.AddChild (goItemGrid, Resources.Load ("EventContentItem") as GameObject);
                    itemPart = child.GetComponent <EventContentItemShow> ();
                }

                itemPart.UpdateInfo (item);

                tempIndex++;

            }
            if (childs != null && childs.Length > data.contents.Count) {
                for (int i = data.contents.Count; i < childs.Length; i++) {
                    childs [i].gameObject.SetActive (false);
                    Destroy (childs [i].gameObject);
                }
            }
            grdItem.SortAlphabetically ();
            barItem.value = 0;
        }
    }
}
