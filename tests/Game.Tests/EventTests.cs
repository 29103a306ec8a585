/*
 * Exercises EventController and the event center. It fetches events into the dialog and claims a
 * reward, then checks each event's start and finish window. It also applies server state to event
 * contents and checks the continuous-login counter. LoadEvents enters offline play and hands JSON
 * straight to UpdateEventData, so the tests that use it need no server. The first test runs under
 * a ServerFixture and waits with Pump.
 */
using System;
using Newtonsoft.Json.Linq;
using UI;
using UnityEngine;
using Xunit;

public class EventTests
{
    /// <summary>
    /// The JSON is parsed as JToken; field names without quotes and single-quoted strings in the
    /// test data are accepted by that parser.
    /// </summary>
    static EventController LoadEvents(string events)
    {
        Play.EnterOffline();
        EventController.instance.UpdateEventData(JToken.Parse(events));
        return EventController.instance;
    }

    [Fact]
    public void FetchedEventCountsSpentDiamondsAndItsRewardIsStored()
    {
        using var server = new ServerFixture();
        Play.EnterOffline();
        GameObject button = Scene.FindPath("MenuRoot/MAIN/EventCenterButton");
        // Clicking the menu button fetches the events; the wait ends once the EventCenter dialog
        // is active.
        NGUIEvents.Click(button);
        Assert.True(ServerFixture.Pump(() => Scene.FindPath("DialogRoot/EventCenter").activeSelf));
        EventCenterDialog dialog = EventCenterDialog.instance;
        EventTitle[] titles = dialog.goTitleGrid.GetComponentsInChildren<EventTitle>();
        EventContentItemShow row = dialog.goItemGrid.GetComponentsInChildren<EventContentItemShow>()[0];
        Assert.Equal("星章大赛", titles[0].Title.text);
        Assert.Equal("累计花费 50 钻石", row.labRequirement.text);
        Assert.Equal("0/50", row.labFinishProgress.text);
        // The button's badge counts 1 event before anything is done.
        Assert.Equal("1", button.GetComponent<EventCenterButton>().labNumber.text);

        // Recording 50 spent diamonds meets the first row's requirement of 50. Clicking another
        // title and back again refreshes the row, which enables its receive button.
        EventController.instance.CollectDataByType(EventContentType.AddUpCostDiamond, 50);
        NGUIEvents.Click(titles[1].gameObject);
        NGUIEvents.Click(titles[0].gameObject);
        Assert.True(row.btnReceive.isEnabled);
        Assert.True(button.GetComponent<EventCenterButton>().goNeedReceiveTag.activeSelf);
        row.GetReward();
        Assert.True(ServerFixture.Pump(() => row.labBtnText.text == "已领取"));

        // The claim stores 2500 gold and one prop 1 and lists two reward items; the badge's
        // need-receive tag turns off.
        Assert.Equal(2500, CommonUtil.GetDataInt("GoldCount", 0));
        Assert.Equal(1, CommonUtil.GetDataInt("Prop1Count", 0));
        Assert.Equal(2, dialog.rewardDialog.grdItem.GetComponentsInChildren<FinishedRewardItem>().Length);
        Assert.False(button.GetComponent<EventCenterButton>().goNeedReceiveTag.activeSelf);
        EventData running = EventController.instance.eventDatas[2];
        // Event 2's local state is reset before GetEventsState, so the asserts show that the
        // server's answer restores the received flag, counts of 50 and 1, and a firstLoginTime
        // equal to allInfo.loginTime.
        running.contents[1].isReceived = false;
        running.contents[1].FinishCount = running.contents[3].FinishCount = 0;
        bool answered = false;
        Interface.GetEventsState(false, ok => answered = ok);
        Assert.True(ServerFixture.Pump(() => answered));
        Assert.True(running.contents[1].isReceived);
        Assert.Equal(50, running.contents[1].FinishCount);
        Assert.Equal(1, running.contents[3].FinishCount);
        Assert.Equal(long.Parse(UserAllInfo.allInfo.loginTime), running.firstLoginTime);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EventWindowIncludesBothEndsAndFinishZeroHasNoEnd()
    {
        long now = UIInfo.ConvertDateTimeLong(DateTime.Now);
        // Times are built with ConvertDateTimeLong, so they use the same units IsStarted compares
        // against.
        bool Started(long start, long finish) => new EventData { startTime = start, finishTime = finish }.IsStarted;
        // A window from now to now counts as started, so both ends are inclusive. A finish of 0
        // leaves the window open, a start 100 later is not started, and a finish 1 before now has
        // ended.
        Assert.True(Started(now, now));
        Assert.True(Started(now - 100, 0));
        Assert.False(Started(now + 100, 0));
        Assert.False(Started(now - 100, now - 1));
    }

    [Fact]
    public void StateMarksReceivedSetsCountsByTypeAndSkipsUnknownIds()
    {
        EventController ec = LoadEvents(@"[
            {id: 3, name: 'first', desc: '', start: 0, finish: 0, contents: {
                '1': {type: 6, count: 50, award: {'0': 10}}, '2': {type: 6, count: 80, award: {'1': 1}}, '3': {type: 0, count: 2, award: {}}}},
            {id: 3, name: 'second', desc: '', start: 0, finish: 0, contents: {}}]");
        // Two events share id 3; the first one read is kept, and only one event is counted.
        Assert.Equal("first", ec.eventDatas[3].eventName);
        Assert.Equal(1, ec.GetEventCount());

        // Event 3's reward key 7 matches no content. Ids 9 and 4 are not loaded and are skipped,
        // even though 4 holds a string instead of an object.
        ec.UpdateEventState(JToken.Parse("{'3': {reward: {'1': true, '7': true}, state: {'6': 40, t: 1500000000}}, '9': {reward: {'1': true}}, '4': ''}"));

        EventData ed = ec.eventDatas[3];
        Assert.True(ed.contents[1].isReceived);
        Assert.False(ed.contents[2].isReceived);
        // The state value 40 for type 6 sets the count of every type-6 content (contents 1 and 2),
        // while type-0 content 3 stays at 0; t becomes firstLoginTime.
        Assert.Equal(40, ed.contents[1].FinishCount);
        Assert.Equal(40, ed.contents[2].FinishCount);
        Assert.Equal(0, ed.contents[3].FinishCount);
        Assert.Equal(1500000000, ed.firstLoginTime);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ContinuousLoginCountsTheNextDayOnlyAndStartsAgainAfterAMissedDay()
    {
        EventController ec = LoadEvents("[{id: 5, name: '', desc: '', start: 0, finish: 0, contents: {'1': {type: 1, count: 7, award: {'1': 5}}}}]");
        EventContentItem content = ec.eventDatas[5].contents[1];
        long day0 = UIInfo.ConvertDateTimeLong(new DateTime(2025, 3, 1, 9, 0, 0));
        // Each call sets loginTime to day0 plus whole days and hours in seconds, records one
        // continuous login and returns the counter.
        int Login(int day, int hour)
        {
            UserAllInfo.allInfo.loginTime = (day0 + day * 86400 + hour * 3600).ToString();
            ec.CollectDataByType(EventContentType.ContinuousLogin, 1);
            return content.FinishCount;
        }

        Assert.Equal(1, Login(0, 0));
        Assert.Equal(day0, ec.eventDatas[5].firstLoginTime);
        // The first login sends the counter of 1 and t = day0 for event 5 in the request's first
        // parameter.
        Assert.Equal(new JObject { ["5"] = new JObject { ["1"] = 1, ["t"] = day0 } }, Interface.webItem.P[0]);
        // A second login on the same day, 5 hours later, leaves the count at 1; day 1 raises it to
        // 2, and day 2 at hour 14 to 3.
        Assert.Equal(1, Login(0, 5));
        Assert.Equal(2, Login(1, 0));
        Assert.Equal(2, Login(1, 3));
        Assert.Equal(3, Login(2, 14));
        // Day 4 follows the missed day 3, so the count starts again at 1 with firstLoginTime moved
        // to day0 + 4 × 86400, and day 5 makes it 2.
        Assert.Equal(1, Login(4, 0));
        Assert.Equal(day0 + 4 * 86400, ec.eventDatas[5].firstLoginTime);
        Assert.Equal(2, Login(5, 0));
    }
}
