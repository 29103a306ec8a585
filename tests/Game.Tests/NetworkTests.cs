using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class NetworkTests
{
    [Fact]
    public void RegisterThenLoginWithWrongAndRightPassword()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        UserAllInfo.allInfo = new UserAllInfo();
        using var server = new ServerFixture();
        var codes = new List<int>();

        Interface.RegistAccount("rider@example.com", "pw1", codes.Add);
        Assert.True(ServerFixture.Pump(() => codes.Count == 1));
        string username = UserAllInfo.allInfo.username;
        Assert.StartsWith("player", username);
        UserAllInfo.allInfo.username = null;

        Interface.LoginAccount("rider@example.com", "wrong", codes.Add);
        Assert.True(ServerFixture.Pump(() => codes.Count == 2));
        Assert.Null(UserAllInfo.allInfo.username);
        Interface.LoginAccount("rider@example.com", "pw1", codes.Add);
        Assert.True(ServerFixture.Pump(() => codes.Count == 3));

        Assert.Equal(new[] { 10000, 10011, 10003 }, codes);
        Assert.Equal(username, UserAllInfo.allInfo.username);
        Assert.Equal(username, CommonUtil.GetDataString("UserName", ""));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OfflineCallsAnswerAtOnceWithoutRequest()
    {
        Engine.Reset();
        System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        int code = 0;
        bool? ok = null;

        Interface.LoginAccount("rider@example.com", "pw1", c => code = c);
        Interface.GetNewNoticeID(false, b => ok = b);

        Assert.Equal(-1, code);
        Assert.False(ok);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ServerKeepsTheTotalsAMultiRaceEndCarries()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        UserAllInfo.allInfo = new UserAllInfo { username = "rider7" };
        using var server = new ServerFixture();
        bool? ok = null;

        Interface.MultiRaceEnd(new Dictionary<string, int> { { "g", 900 }, { "e", 40 }, { "w1", 3 }, { "p7", 2 }, { "m", 4 } }, true, b => ok = b);
        Assert.True(ServerFixture.Pump(() => ok != null) && ok.Value);

        string answer = new HttpClient().PostAsync(server.Url, new StringContent("{\"A\":\"GetAllInfo\",\"P\":[3],\"M\":\"User\",\"U\":\"rider7\"}")).Result.Content.ReadAsStringAsync().Result;
        JToken profile = JObject.Parse(answer)["result"];
        Assert.Equal((900, 20, 40f), ((int)profile["gold"], (int)profile["diamond"], (float)profile["exe"]));
        Assert.Equal((3, 2, false), ((int)profile["weaponDatas"]["1"]["weaponCount"], (int)profile["propDatas"]["7"]["propCount"], (bool)profile["motorDatas"]["4"]["isLock"]));
        Assert.Empty(Engine.Exceptions);
    }
}
