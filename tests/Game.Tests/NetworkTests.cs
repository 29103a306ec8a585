/*
 * Checks that with GAME_SERVER_URL unset, Interface calls answer their callbacks at once with
 * failure values and raise no exceptions.
 */
using UnityEngine;
using Xunit;

public class NetworkTests
{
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
