using System.Collections.Generic;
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
}
