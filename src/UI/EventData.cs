/*
 * One event's fields and content items, filled from a server JSON entry and then updated from a
 * state object. UpdateData reads the id, name, description, start and finish times, and a contents
 * object keyed by content id. It keeps items whose needCount is not -1 and reads the event's New
 * flag from CommonUtil storage. UpdateState sets received flags by content id and finish counts by
 * content type, with "t" giving the streak start time. IsStarted checks the current time,
 * converted by UIInfo.ConvertDateTimeLong, against start and finish.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace UI
{
    public class EventData
    {
        /// <summary>
        /// -1 marks an entry with no data, and EventController drops such entries.
        /// </summary>
        public int eventId = -1;
        public string eventName;
        public string eventDesc;
        public long startTime;
        public long finishTime;
        public long firstLoginTime;
        public Dictionary<int, EventContentItem> contents;
        public bool isNew;
        private EventContentItem tempContentItem;
        private JObject tempAward;
        private int tempIndex;
        private EventContentType tempType;

        public bool IsStarted
        {
            get
            {
                long tempTime = UIInfo.ConvertDateTimeLong(DateTime.Now);
                // A finishTime of 0 means no end; both bounds are inclusive.
                return tempTime >= startTime && (finishTime == 0 || tempTime <= finishTime);
            }
        }

        public bool HasNeedReceived
        {
            get
            {
                // contents is set only by UpdateData, so this needs that call first.
                foreach (var item in contents.Values)
                {
                    if (item.HasNeedReceived)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public EventData()
        {

        }

        public void UpdateData(JToken data)
        {
            if (data == null)
            {
                // A null token leaves the id at -1 so the caller skips the event.
                eventId = -1;
                return;
            }
            // A failed parse leaves 0: an id of 0, or a finishTime of 0, which IsStarted treats as
            // no end.
            int.TryParse(data["id"].ToString(), out eventId);
            eventName = data["name"].ToString();
            eventDesc = data["desc"].ToString();
            long.TryParse(data["start"].ToString(),out startTime);
            long.TryParse(data["finish"].ToString(), out finishTime);
            contents = new Dictionary<int, EventContentItem>();
            tempAward = JObject.Parse(data["contents"].ToString());
            foreach (var si in tempAward.Properties())
            {
                tempContentItem = new EventContentItem();
                int.TryParse(si.Name,out tempContentItem.contentId);
                tempContentItem.eventId = this.eventId;
                // A repeated content id keeps its first item, and items that come back with
                // needCount -1 are not added.
                if (!contents.ContainsKey(tempContentItem.contentId))
                {
                    tempContentItem.UpdateData(si.Value);
                    if (tempContentItem.needCount != -1)
                    {
                        contents.Add(tempContentItem.contentId, tempContentItem);
                    }
                }
            }
            // Defaults to new until EventTitle's click stores false under the same Event{id}New
            // key.
            isNew = CommonUtil.GetDataBool("Event" + eventId + "New", true);
        }

        public void UpdateState(JToken state)
        {
            if (state == null)
                return;
            if (state["reward"] != null)
            {
                tempAward = JObject.Parse(state["reward"].ToString());
                foreach (var si in tempAward.Properties())
                {
                    int.TryParse(si.Name,out tempIndex);
                    if (contents.ContainsKey(tempIndex))
                    {
                        // A value that fails to parse as bool sets isReceived to false.
                        bool.TryParse(si.Value.ToString(),out contents[tempIndex].isReceived);
                    }
                }
            }
            if (state["state"] != null)
            {
                tempAward = JObject.Parse(state["state"].ToString());
                foreach (var si in tempAward.Properties())
                {
                    if (si.Name.Equals("t"))
                    {
                        long.TryParse(si.Value.ToString(), out firstLoginTime);
                    }
                    else
                    {
                        // Other names are content type numbers, and the count applies to every
                        // content of that type; for example {"3":2} sets FinishCount 2 on each
                        // type-3 content.
                        int.TryParse(si.Name, out tempIndex);
                        tempType = (EventContentType)tempIndex;
                        // tempIndex is reused: first it holds the type, then the count.
                        int.TryParse(si.Value.ToString(), out tempIndex);
                        foreach (var cd in contents.Values)
                        {
                            if (cd.itemType == tempType)
                            {
                                cd.FinishCount = tempIndex;
                            }
                        }
                    }
                }
            }
        }
    }
}
