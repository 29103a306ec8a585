/*
 * Holds the events parsed from server JSON and their progress, and runs the flow that fetches
 * events before opening the event center. UpdateEventData rebuilds eventDatas keyed by event id.
 * UpdateEventState applies state only to events already in that map, so it must run after
 * UpdateEventData. GetEvents chains the Interface calls for event ids, event info and state, and
 * picks a dialog from their results. CollectDataByType adds progress to matching contents of
 * running events and posts the changed counts per event id.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace UI
{
    public class EventController:MonoBehaviour
    {    
        /// <summary>
        /// Set in Awake; other scripts and the GetEvents callbacks reach the controller through it.
        /// </summary>
        public static EventController instance;
        public Dictionary<int,EventData> eventDatas;
        public bool hasEvent;
        public string newEvent = string.Empty;
        public string tempEvent = string.Empty;
        /// <summary>
        /// hasEvent and hasNewEvent are read in GetEvents only after GetEventsID reports success;
        /// hasNewEvent starts true, so full event info is requested.
        /// </summary>
        public bool hasNewEvent = true;
        public int selectedID;

        private EventData tempData;
        private JObject tempState;
        private int tempIndex;

        /// <summary>
        /// Reports true if any loaded event has contents waiting to be received; false when nothing
        /// is loaded.
        /// </summary>
        public bool HasNeedReceived
        {
            get
            {
                if (eventDatas == null)
                    return false;
                foreach (var data in eventDatas.Values)
                {
                    if (data.HasNeedReceived)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        void Awake()
        {
            instance = this;
        }

        public void UpdateEventData(JToken data)
        {
            if (data == null)
                return;
            // The map is replaced rather than merged, so events missing from data disappear;
            // entries with id -1 are dropped, and for a repeated id the first entry is kept.
            eventDatas = new Dictionary<int, EventData>();
            foreach (var token in data)
            {
                tempData = new EventData();
                tempData.UpdateData(token);
                if (tempData.eventId != -1 && !eventDatas.ContainsKey(tempData.eventId))
                {
                    eventDatas.Add(tempData.eventId, tempData);
                }
            }
        }

        public void UpdateEventState(JToken state)
        {
            if (state == null)
                return;
            // Each property name is an event id, and its value is that event's state.
            tempState = JObject.Parse(state.ToString());
            foreach (var si in tempState.Properties())
            {
                // A name that fails to parse leaves tempIndex at 0, so it applies only if an event
                // has id 0.
                int.TryParse(si.Name,out tempIndex);
                // Empty values and unknown ids are skipped; eventDatas is read without a null
                // check, so UpdateEventData must run first.
                if (!si.Value.ToString().Equals(string.Empty) && eventDatas.ContainsKey(tempIndex))
                {
                    tempData = eventDatas[tempIndex];
                    tempData.UpdateState(si.Value);
                }
            }
            // With the state known, this login counts toward the continuous-login contents.
            CollectDataByType(EventContentType.ContinuousLogin, 1);
        }
        
        public int GetEventCount()
        {
            return eventDatas == null?0:eventDatas.Count;
        }

        public int GetNewEventCount()
        {
            int ret = 0;
            if (eventDatas != null)
            {
                foreach (var ed in eventDatas.Values)
                {
                    if (ed.isNew)
                    {
                        ret++;
                    }
                }
            }
            return ret;
        }

        public void GetEvents(bool isWaiting)
        {
            // isWaiting is passed to every Interface call and decides whether failures show a
            // dialog or pass silently.
            if (!Interface.isNetworkConnected())
            {
                if (isWaiting)
                    DialogRootController.instance.ShowDialog(DialogType.NoConnection);
                return;
            }

            // Each failed step shows Timeout or NoneOfEventInfo only when isWaiting. When
            // hasNewEvent is false, the center opens with the events already held and no further
            // request.
            Interface.GetEventsID(isWaiting, (getNewEventsID) => {
                if (getNewEventsID)
                {
                    if (!instance.hasEvent)
                    {
                        if(isWaiting)
                            DialogRootController.instance.ShowDialog(DialogType.NoneOfEventInfo);
                        return;
                    }
                    if (instance.hasNewEvent)
                    {
                        Interface.GetEvents(isWaiting, (getEventInfo) => {
                            if (getEventInfo)
                            {
                                // State is fetched only when at least one event was parsed.
                                if (instance.GetEventCount() > 0)
                                {
                                    Interface.GetEventsState(isWaiting, (hasEventState) =>
                                    {
                                        if (hasEventState)
                                        {
                                            DialogRootController.instance.ShowDialog(DialogType.EventCenter);
                                        }
                                        else if(isWaiting)
                                        {
                                            DialogRootController.instance.ShowDialog(DialogType.NoneOfEventInfo);
                                        }
                                    });
                                }
                                else if (isWaiting)
                                {
                                    DialogRootController.instance.ShowDialog(DialogType.NoneOfEventInfo);
                                }                            
                            }
                            else if(isWaiting)
                            {
                                DialogRootController.instance.ShowDialog(DialogType.Timeout);
                            }
                        });
                    }
                    else
                    {
                        DialogRootController.instance.ShowDialog(DialogType.EventCenter);
                    }                
                }
                else if (isWaiting)
                {
                    DialogRootController.instance.ShowDialog(DialogType.Timeout); 
                }
            });
        }

        public void CollectDataByType(EventContentType type, int count = 0)
        {
            // Nothing is recorded when there are no events or when count is 0 or less, so every
            // caller must pass a positive count.
            if (GetEventCount() <= 0 || count <= 0)
                return;
            // d maps an event id to a payload of content type number (as a string) to finish
            // count, plus "t" for a new streak start time.
            Dictionary<int, Dictionary<string, int>> d = new Dictionary<int, Dictionary<string, int>>();
            Dictionary<string, int> temp;
            foreach (var ed in eventDatas.Values)
            {
                // Only events inside their time window collect progress.
                if (ed.IsStarted)
                {
                    temp = new Dictionary<string, int>();
                    // For each type, the payload takes the first matching content's count; later
                    // contents of the same type still advance.
                    foreach (var ec in ed.contents.Values)
                    {
                        if (!ec.isReceived && ec.itemType == type)
                        {
                            if (type == EventContentType.ContinuousLogin)//连续登陆
                            {
                                long lLoginTime = 0;
                                // A loginTime that fails to parse stays 0 and fails the next check
                                // unless firstLoginTime is negative.
                                long.TryParse(UserAllInfo.allInfo.loginTime,out lLoginTime);
                                if (lLoginTime > ed.firstLoginTime)
                                {
                                    // Both times are turned into day indexes from the same base by
                                    // dividing by 86400 and flooring.
                                    int fDay = Mathf.FloorToInt((lLoginTime - UIInfo.ConvertDateTimeLong(new System.DateTime(2015,1,1,0,0,0))) / 86400);
                                    int firstLoginDay = Mathf.FloorToInt((ed.firstLoginTime - UIInfo.ConvertDateTimeLong(new System.DateTime(2015, 1, 1, 0, 0, 0))) / 86400);

                                    // A streak continues when the login comes exactly FinishCount
                                    // days after the first. With the first login on day 10 and
                                    // FinishCount 2, a login on day 12 gives 12 - 10 - 2 = 0 and
                                    // raises the count to 3. A firstLoginTime of 0 means no streak
                                    // yet, so the count rises and this login is stored as "t".
                                    if (ed.firstLoginTime == 0  ||  fDay - firstLoginDay - ec.FinishCount == 0)
                                    {
                                        ec.FinishCount++;
                                        if (!temp.ContainsKey(((int)type).ToString()) )
                                        {
                                            temp.Add(((int)type).ToString() , ec.FinishCount);
                                        }
                                        if(ed.firstLoginTime == 0 && !temp.ContainsKey("t"))
                                        {
                                            temp.Add("t" , (int)lLoginTime);
                                        }
                                    }
                                    else if (fDay - firstLoginDay - ec.FinishCount > 0)
                                    {
                                        // A missed day starts the streak again from this login.
                                        ec.FinishCount = 1;
                                        // A negative difference, such as a second login on day 12
                                        // after the count is 3, matches neither branch and changes
                                        // nothing. Here the payload entries are overwritten, so
                                        // the reset wins even if an earlier content added the key.
                                        temp[((int)type).ToString()] = 1;
                                        temp["t"] = (int)lLoginTime;
                                    }
                                }
                            }
                            else
                            {
                                ec.FinishCount += count;
                                if (!temp.ContainsKey(((int)type).ToString()))
                                {
                                    temp.Add(((int)type).ToString(), ec.FinishCount);
                                }
                            }
                        }
                    }
                    // The new streak start is kept on the event as well as sent.
                    if (temp.ContainsKey("t"))
                        ed.firstLoginTime = temp["t"];
                    // Events whose contents changed nothing send no payload.
                    if (temp.Count > 0 && !d.ContainsKey(ed.eventId))
                    {
                        d.Add(ed.eventId, temp);
                    }
                }

            }
            if (d.Count > 0)
            {
                // One post covers all events that changed.
                Interface.PostEventsFinishInfo(d, null);
            }
        }
    }
}
