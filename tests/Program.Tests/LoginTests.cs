/*
 * Checks login and account handling: device login into the canteen, wallet values pushed by the
 * server, audio levels saved and read back, a lost connection and a second login from the same
 * device, register and phone login, the client's reassembly of framed replies, and requests over
 * Socket1. Several tests reach into the in-process GameServer. Session finds the game's own
 * logged-in session, and changes to the player are made under Server.Lock and then pushed with
 * PushAccount so that the game receives them. The framing test builds its own TcpScoketControll,
 * gets its private messageQueue through reflection and feeds bytes to jiebao directly, without the
 * running game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Net.Sockets;
using System.Text;
using huqiang;
using huqiang.UIModel;
using Xunit;

[Collection("game")]
public class LoginTests
{
    static UserInfo.AccountData Account => UserInfo.Instance.userData.data.accountData;
    static bool Visible(string path) => HGUIHost.Find(path) != null;
    /// <summary>The game's own logged-in connection on the server (not Socket1's).</summary>
    static GameServer.Session Session => GameServer.Server.Sessions.First(s => s.P?.AccountId == UserInfo.Instance.userData.data.id && !s.Attached);

    [Fact]
    public void DeviceLoginOpensTheCanteenWithTheWallet()
    {
        Game.InCanteen();
        Assert.IsType<CanteenPage>(Game.Page);
        Assert.Equal("Canteen", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(Account.gold.ToString(), Game.Text("goldText"));
        Assert.Equal(Account.level.ToString(), Game.Text("CanteenPage/lv"));
    }

    [Fact]
    public void WalletFollowsThe3008PushAndTheLevelButtonShowsTheExpPanel()
    {
        Game.InCanteen();
        // The expected value is worked out before the push, from the gold the game holds.
        int gold = Account.gold + 15;
        // The change is made under the server lock, then pushed to the game as an account update.
        lock (GameServer.Server.Lock) { Session.P.Gold += 15; Session.PushAccount(); }
        Assert.True(Game.Until(() => Game.Text("goldText") == gold.ToString(), 3), "CanteenPage shows the pushed gold");
        Assert.False(Visible("lvInfo"));
        // A half-second press on LvClick shows lvInfo; after one more second the panel is hidden
        // again.
        Assert.True(HGUIHost.Press("LvClick", 0.5f));
        Game.Wait(0.2f);
        Assert.Equal($"Exp: {Account.exp}/{Account.totalExp}", Game.Text("lvInfo/lvexp"));
        Game.Wait(1);
        Assert.False(Visible("lvInfo"));

        Game.Click("CultivationBtn");
        Assert.True(Game.Until(() => Game.Page is CultivationPage, 15), "CultivationPage");
        lock (GameServer.Server.Lock) { Session.P.Diamond += 2; Session.PushAccount(); }
        // The page must show the new diamonds, and the game's account must match the server
        // player.
        Assert.True(Game.Until(() => Game.Text("diamondText") == Account.diamond.ToString() && Account.diamond == Session.P.Diamond, 3), "CultivationPage shows the pushed diamonds");
        Game.InCanteen();
    }

    [Fact]
    public void AudioLevelsAreSavedOnCloseAndReadBack()
    {
        Game.InCanteen();
        Game.Click("steeing");
        // Dragging by minus the full width drives the slider to 0 from any start, and half the
        // width then gives 50.
        float width = HGUIHost.Find("bgmSlider").SizeDelta.x;
        Assert.True(HGUIHost.Drag("bgmSlider", -width, 0));
        Assert.Equal("0", Game.Text("bgmText"));
        Assert.True(Visible("bgmOff"), "a level of 0 shows music off");
        Game.Click("bgmOff");
        Assert.True(Visible("bgmOff"), "music at level 0 cannot be turned back on");
        Assert.True(HGUIHost.Drag("bgmSlider", width / 2, 0));
        Assert.Equal("50", Game.Text("bgmText"));
        Assert.False(Visible("bgmOff"));
        Assert.Equal(0.5f, BGMAudioManager.Volume, 3);
        // Clicking sfxOn turns sound effects off, setting their volume to 0.
        Game.Click("sfxOn");
        Assert.Equal(0f, UIAudioManager.Volume);
        Game.Click("SetingWindow/mask");
        Assert.False(Visible("SetingWindow"));

        // Reopening the settings reads back what closing saved: music at 50 and sound still off.
        Game.Click("steeing");
        Assert.Equal("50", Game.Text("bgmText"));
        Assert.True(Visible("sfxOff"), "sound stays off");
        Game.Click("sfxOff");
        // The restored sound volume is the shown level over 100, for example "80" gives 0.8, to
        // two decimals.
        Assert.Equal(float.Parse(Game.Text("sfxText")) / 100, UIAudioManager.Volume, 2);
        Game.Click("SetingWindow/mask");
    }

    [Fact]
    public void LostConnectionShowsConnectingThenStartPageAndASecondDeviceLoginIsAnswered()
    {
        Game.InCanteen();
        Assert.False(Visible("ConnectingWindow"));
        lock (GameServer.Server.Lock) Session.Close(); // the server is gone: no more heartbeat replies
        // Up to 32 s for ConnectingWindow, then up to 17 s more for the game to fall back to
        // StartPage.
        Assert.True(Game.Until(() => Visible("ConnectingWindow/aniCon"), 32), "ConnectingWindow 30 s after the last heartbeat reply");
        Assert.True(Game.Until(() => Game.Page is StartPage, 17), "StartPage after the reconnection tries");
        Assert.True(Game.Until(() => Visible("startButton"), 5), "start button once connected again");
        Game.InCanteen();

        // the same device logs in elsewhere: the game is told (3002), connects again and logs in again, which drops the other
        using var other = new TcpClient("127.0.0.1", int.Parse(Environment.GetEnvironmentVariable("PROGRAM_PORT")));
        // A device login request (type 4) carrying the same imei the game uses,
        // GetDeviceInfo.texts[3].
        var json = Encoding.UTF8.GetBytes("{\"id\":1003,\"ver\":\"0.01\",\"data\":{\"type\":4,\"imei\":\"" + GetDeviceInfo.texts[3] + "\"}}");
        // An 8-byte header with 255 in byte 3 and the body length big-endian in bytes 6 and 7
        // (bytes 4 and 5 stay zero), followed by the JSON. For example, a length of 300 gives
        // bytes 1 and 44.
        var frame = new byte[8 + json.Length];
        frame[3] = 255;
        frame[6] = (byte)(json.Length >> 8); frame[7] = (byte)json.Length;
        json.CopyTo(frame, 8);
        other.GetStream().Write(frame);
        var got = new StringBuilder();
        var buf = new byte[65536];
        Assert.True(Game.Until(() =>
        {
            while (other.Available > 0) got.Append(Encoding.UTF8.GetString(buf, 0, other.GetStream().Read(buf)));
            return got.ToString().Contains("\"id\":3002");
        }, 5), "the game logged in again");
        Game.Wait(1);
        Assert.IsType<CanteenPage>(Game.Page);
        // Exactly one matching session remains, and it is the same one the game held before.
        Assert.Same(Session, GameServer.Server.Sessions.Single(s => s.P?.AccountId == UserInfo.Instance.userData.data.id && !s.Attached));
    }

    [Fact]
    public void RegisterAndPhoneLoginPagesAreAnswered()
    {
        Game.InCanteen();
        int device = UserInfo.Instance.userData.data.id;
        // "139" followed by eight digits of the current tick count, eleven characters in all.
        string phone = "139" + DateTime.Now.Ticks.ToString().Substring(10, 8);
        // Pages are loaded directly instead of through buttons.
        UIPage.LoadPage<RegisterPage>();
        Game.Input("account", phone);
        Game.Input("password", "123456");
        Game.Click("registerButton");
        Game.Wait(1);
        UIPage.LoadPage<LoginPage>();
        Game.Input("account", phone);
        Game.Input("password", "12345");
        Game.Click("loginButton"); // a 5-digit code is refused before sending
        Game.Wait(1);
        // The refused login leaves the game on LoginPage.
        Assert.IsType<LoginPage>(Game.Page);
        Game.Input("password", "123456");
        Game.Click("loginButton");
        Assert.True(Game.Until(() => Game.Page is CanteenPage && UserInfo.Instance.userData.data.telephone == phone, 15), "the registered phone's player in the canteen");

        UIPage.LoadPage<StartPage>();
        Assert.True(Game.Until(() => Visible("startButton"), 5));
        Game.InCanteen();
        // Starting again from StartPage logs in by device, returning to the same player id as
        // before.
        Assert.Equal(device, UserInfo.Instance.userData.data.id);
    }

    /// <summary>Replies framed as the server frames them (id 255, length, JSON), received in uneven chunks until the
    /// 256 KiB receive buffer has wrapped several times: every reply comes out whole and in order.</summary>
    [Fact]
    public void RepliesAreReadWholeAfterTheReceiveBufferWrapsAround()
    {
        var tcp = new TcpScoketControll();
        // Reads the private messageQueue by reflection, so finished replies can be drained after
        // each chunk.
        var queue = (Queue<string>)typeof(TcpScoketControll)
            .GetField("messageQueue", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tcp);
        var stream = new List<byte>();
        var sent = new List<string>();
        // Frames are built until they reach 3 × 256 KiB. Each has a 4-byte mark with 255 in byte 3
        // and a 4-byte big-endian length. The padding length is i*37 % 3000, so i = 100 gives 700
        // bytes.
        for (int i = 0; stream.Count < 3 * 256 * 1024; i++)
        {
            string json = "{\"id\":2000,\"n\":" + i + ",\"pad\":\"" + new string('x', i * 37 % 3000) + "\"}";
            byte[] body = Encoding.UTF8.GetBytes(json);
            stream.AddRange(new byte[] { 0, 0, 0, 255, (byte)(body.Length >> 24), (byte)(body.Length >> 16), (byte)(body.Length >> 8), (byte)body.Length });
            stream.AddRange(body);
            sent.Add(json);
        }
        var got = new List<string>();
        // Chunk sizes cycle through these values and split headers and bodies at uneven points.
        int[] chunks = { 3, 1000, 4093, 17, 9000, 6 };
        for (int at = 0, k = 0; at < stream.Count; k++)
        {
            int n = Math.Min(chunks[k % chunks.Length], stream.Count - at);
            // Each chunk goes to jiebao as its own array with its length, then every finished
            // reply is dequeued.
            tcp.jiebao(stream.GetRange(at, n).ToArray(), n);
            at += n;
            while (queue.Count > 0) got.Add(queue.Dequeue());
        }
        // Every frame must come out whole, in the same order and with the same text.
        Assert.Equal(sent, got);
    }

    [Fact]
    public void Socket1RequestsAreServedOnceOneCarriesTheAccountId()
    {
        Game.InCanteen();
        Game.Click("CultivationBtn");
        Assert.True(Game.Until(() => Game.Page is CultivationPage, 15), "CultivationPage");
        Game.Wait(1);
        CultivationMessage.GET_SHOP();
        Game.Wait(1);
        // GET_SHOP on its own opens nothing, since the connection has not yet named an account.
        Assert.False(Game.Pop is CultivationWindow, "refused: the connection named no account yet");
        CultivationMessage.GET_TARGET_FURNITURE(); // carries target_account_id
        CultivationMessage.GET_SHOP();
        // After the account id has been sent, the same request opens the cultivation shop within 3
        // s.
        Assert.True(Game.Until(() => Game.Pop is CultivationWindow, 3), "2006 through Socket1 opens the cultivation shop");
        Game.InCanteen();
    }
}
