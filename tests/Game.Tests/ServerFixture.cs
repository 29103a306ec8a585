/*
 * Starts the game server as a separate dotnet process on a loopback port that the OS picks, and
 * waits until its output reports that it is listening. It then publishes the server address
 * through GAME_SERVER_URL so game code can find it. Pump drives the engine until a condition
 * holds, and Dispose clears the variable and ends the process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

// Runs the server stand-in (GameServer.dll beside the tests) on a free loopback port and points the game at it.
public sealed class ServerFixture : IDisposable
{
    readonly Process process;
    public readonly string Url;

    public ServerFixture()
    {
        // Port 0 lets the OS choose a free port; the probe is stopped so the server can bind that
        // same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "GameServer.dll") + "\" --port " + port)
        {
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        process = Process.Start(info);
        string line;
        // Reading blocks line by line; a null line means the server closed its output before
        // reporting readiness.
        while ((line = process.StandardOutput.ReadLine()) != null && !line.Contains("listening"))
        {
        }
        if (line == null)
            throw new InvalidOperationException("game server did not start");
        // The rest of the output is drained in the background so the server never blocks on a full
        // redirected pipe.
        process.StandardOutput.ReadToEndAsync();
        Url = "http://127.0.0.1:" + port + "/";
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", Url);
    }

    public static bool Pump(Func<bool> done, int maxMs = 5000)
    {
        var clock = Stopwatch.StartNew();
        // The engine is stepped every 5 ms or so until done holds or maxMs passes.
        while (!done() && clock.ElapsedMilliseconds < maxMs)
        {
            Engine.Step();
            Thread.Sleep(5);
        }
        // The condition is checked once more, so a result reached on the last step still counts.
        return done();
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        process.Kill();
        process.WaitForExit();
        process.Dispose();
    }
}
