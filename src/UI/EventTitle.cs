/*
 * One entry in the event list. It shows the event's name and New marker, highlights itself while
 * its id matches EventController.instance.selectedID, and shows a tag while contents wait to be
 * received. Clicking selects the event in EventCenterDialog and, for a new event, clears and
 * stores the New flag.
 */
using UnityEngine;

namespace UI
{
    public class EventTitle : MonoBehaviour
    {
        public UILabel Title;
        public GameObject BG;
        public GameObject SelectedBG;
        public GameObject NEW;
        public GameObject goNeedReceiveTag;

        EventData _data;
        int _index;
        bool _hasNeedReceive;

        void OnEnable()
        {
            goNeedReceiveTag.SetActive(_hasNeedReceive);
            // Re-applies the stored data, so re-enabling the first entry selects it again.
            UpdateInfo(_data, _index);
        }


        void Update()
        {
            if (EventController.instance.selectedID == _data.eventId)
            {
                BG.SetActive(false);
                SelectedBG.SetActive(true);
            }
            else
            {
                BG.SetActive(true);
                SelectedBG.SetActive(false);
            }

            // The receive tag changes only after the event is no longer new, and only when the
            // value changes.
            if (!_data.isNew)
            {
                if(_data.HasNeedReceived != _hasNeedReceive)
                {
                    _hasNeedReceive = _data.HasNeedReceived;
                    goNeedReceiveTag.SetActive(_hasNeedReceive);
                }
            }
        }

        public void UpdateInfo(EventData data, int index)
        {
            if (data == null)
                return;
            _data = data;
            _index = index;

            Title.text = _data.eventName;
            NEW.SetActive(_data.isNew);

            // The first entry selects itself, so the dialog opens showing it.
            if (index == 0)
            {
                OnClick();
            }
        }

        void OnClick()
        {
            SoundManager.instance.PlayButtonClickEffect();
            EventCenterDialog.instance.SetInfo(_data);
            EventController.instance.selectedID = _data.eventId;

            if (_data.isNew)
            {
                _data.isNew = false;
                // Uses the same key that EventData.UpdateData reads, so the event stays not new on
                // later loads.
                CommonUtil.SetDataBool("Event" + _data.eventId + "New", false);
                NEW.SetActive(false);
                EventCenterButton.instance.UpdateEventInfo();
            }
        }
    }
}
