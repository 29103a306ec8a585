using UnityEngine;

/// <summary>Starts the game on the host's scene, as a player would from the account screen.</summary>
public static class Play
{
    /// <summary>A new save, the scene built and the game entered offline (the first-entry tip's "play").</summary>
    public static void EnterOffline()
    {
        PlayerPrefs.DeleteAll();
        Scene.Build();
        Engine.Step();
        Client.ClientLogin.instance.DoLoginFail();
        Engine.Step();
    }
}
