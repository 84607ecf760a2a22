using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using huqiang;
using huqiang.Core.HGUI;
using huqiang.UIModel;
using Xunit;

/// <summary>
/// One game for the whole test run, as the player's device would run it: the game server stand-in on a
/// free local port, the boot scene from the start, the frame loop in real time. Tests share it, so each
/// brings the game to the state it needs (logged in, canteen, no window) through the game's own UI.
/// </summary>
public sealed class GameFixture : IDisposable
{
    public GameFixture()
    {
        Environment.SetEnvironmentVariable("PROGRAM_ROOT", Path.GetFullPath(Path.Combine(SourceDir(), "..", "..")));
        Environment.SetEnvironmentVariable("PROGRAM_DATA", Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N")));
        int port = FreePort(), udp = FreePort();
        new Thread(() => GameServer.Server.Main(new[] { "--port", port.ToString(), "--udp", udp.ToString() })) { IsBackground = true }.Start();
        for (int i = 0; i < 100 && !Listening(port); i++) Thread.Sleep(50);
        Environment.SetEnvironmentVariable("PROGRAM_PORT", port.ToString());
        Host.Program.Boot();
        Assert.True(Game.Until(() => HGUIHost.Find("startButton")?.activeSelf == true, 10), "StartPage shows its start button once connected");
    }

    static string SourceDir([System.Runtime.CompilerServices.CallerFilePath] string file = "") => Path.GetDirectoryName(file);

    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int p = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return p;
    }

    static bool Listening(int port)
    {
        try { using var c = new TcpClient("127.0.0.1", port); return true; } catch (SocketException) { return false; }
    }

    public void Dispose() { }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameFixture> { }

public static class Game
{

    /// <summary>Runs frames until the condition holds or the seconds are over.</summary>
    public static bool Until(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds; t += Host.Program.FrameTime)
        {
            if (condition()) return true;
            Host.Program.Frames(Host.Program.FrameTime);
        }
        return condition();
    }

    public static void Wait(float seconds) => Host.Program.Frames(seconds);

    public static void Click(string path)
    {
        Assert.True(HGUIHost.Click(path), "click " + path);
        Wait(0.1f);
    }

    public static void Input(string path, string text)
    {
        Assert.True(HGUIHost.Input(path, text), "input " + path);
        Wait(0.1f);
    }

    public static void Tap(string name, float seconds = 0) => Assert.True(Host.Program.Tap(name, seconds), "tap " + name);

    public static string Text(string path) => (HGUIHost.Find(path) as HText)?.Text;

    public static UIPage Page => UIPage.CurrentPage;
    public static PopWindow Pop => UIPage.CurrentPage?.currentPop;

    /// <summary>Logged in, in the canteen, with no window open.</summary>
    public static void InCanteen()
    {
        if (Page is StartPage)
        {
            Click("startButton");
            Assert.True(Until(() => Page is CanteenPage && UserInfo.Instance.userData != null, 15), "logged in to the canteen");
            Wait(1.5f);
        }
        else if (!(Page is CanteenPage))
        {
            Click("RestaurantBtn");
            Assert.True(Until(() => Page is CanteenPage, 15), "back in the canteen");
            Wait(1.5f);
        }
        Page.currentPop?.Hide();
    }
}
