/*
 * Checks two things. SCHelper turns changes to UserAllInfo into a patch holding only the changed
 * values. ClientLogin.LoadLocalData rebuilds stars, locks, gold and missions from PlayerPrefs
 * keys. FreshProfile clears PlayerPrefs and replaces allInfo, so each test starts from an empty
 * profile.
 */
using Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class DataLayerTests
{
    static void FreshProfile()
    {
        PlayerPrefs.DeleteAll();
        UserAllInfo.allInfo = new UserAllInfo();
    }

    [Fact]
    public void PatchHoldsOnlyChangedGoldAndPropCount()
    {
        FreshProfile();
        CommonUtil.SetDataInt("GoldCount", 300, false);
        ClientLogin.LoadLocalData();
        var sc = new SCHelper();
        // The snapshot is taken from allInfo's JSON and then put through a JSON round trip, so the
        // patch is computed by a deserialized SCHelper.
        sc.Init(JObject.Parse(JsonConvert.SerializeObject(UserAllInfo.allInfo)));
        sc = JsonConvert.DeserializeObject<SCHelper>(JsonConvert.SerializeObject(sc));

        UserAllInfo.allInfo.gold = 450;
        UserAllInfo.allInfo.propDatas[3].propCount = 2;

        // Only the two changes appear: gold under a0, and prop 3's count under a7, then "3", then
        // a8.
        var expected = JObject.Parse("{'a0': 450, 'a7': {'3': {'a8': 2}}}");
        Assert.True(JToken.DeepEquals(expected, sc.ToPatch()), sc.ToPatch().ToString());
    }

    [Fact]
    public void LocalLoadRebuildsStarsLocksAndMissions()
    {
        FreshProfile();
        CommonUtil.SetDataInt("Season0Level1Rank", 2, false);
        CommonUtil.SetDataBool("Season0Level1Task0", true);
        CommonUtil.SetDataInt("Season1Level4Rank", 1, false);
        CommonUtil.SetDataBool("Season0Lock", true);
        CommonUtil.SetDataInt("GoldCount", 1234, false);
        CommonUtil.SetDataBool("Motor0Lock", true);
        CommonUtil.SetDataBool("Motor3Lock", false);
        CommonUtil.SetDataInt("Mission2State", (int)MissionState.Received, false);

        ClientLogin.LoadLocalData();
        UserAllInfo u = UserAllInfo.allInfo;

        // Each ranked level here yields 3 stars, and season and total counts are sums: 3 in season
        // 0 plus 3 in season 1 makes 6.
        Assert.Equal(3, u.seasonDatas[0].levelDatas[1].starCount);
        Assert.Equal(3, u.seasonDatas[0].starCount);
        Assert.Equal(3, u.seasonDatas[1].starCount);
        Assert.Equal(6, u.allStarCount);
        Assert.Equal(1234, u.gold);
        // Motors 0 and 3, which have stored keys, come out unlocked; motor 4, with no key, stays
        // locked.
        Assert.False(u.motorDatas[0].isLock);
        Assert.False(u.motorDatas[3].isLock);
        Assert.True(u.motorDatas[4].isLock);
        Assert.False(u.seasonDatas[0].isLock);
        // In unlocked season 0, level 0 is open and level 1 stays locked even though it has a
        // stored rank; season 1 stays locked.
        Assert.False(u.seasonDatas[0].levelDatas[0].isLock);
        Assert.True(u.seasonDatas[0].levelDatas[1].isLock);
        Assert.True(u.seasonDatas[1].isLock);
        Assert.Equal(MissionState.Received, u.missionDatas[2].state);

        // an index the game doesn't know is passed over, and the rest is still read
        u.JObjToUser(JObject.Parse("{'propDatas': {'99': {'propCount': 3}, '3': {'propCount': 4}}}"));
        Assert.Equal((false, 4), (u.propDatas.ContainsKey(99), u.propDatas[3].propCount));
        // Mission 3 has no stored state, so it stays Undone after the JSON load.
        Assert.Equal(MissionState.Undone, u.missionDatas[3].state);
    }
}
