using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;
using UnityEngine;

/// <summary>
/// 养成场景的第二条连接 to the same game server, with TcpScoketControll's framing (int32 BE 255,
/// int32 BE length, UTF-8 JSON). SendString remembers the sender's tag (10001-10011); each reply is
/// handed, on the frame thread, to CultivationMessage.MessageDispatch(reply, tag) of the request it
/// answers (reply id = request id + 1000, or the request id itself). The static fields are the state
/// the cooking scene scripts share.
/// </summary>
public class Socket1 : MonoBehaviour
{
    private static Socket1 instance;
    public static Socket1 Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject("Socket1");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<Socket1>();
            }
            return instance;
        }
    }

    /// <summary>服务器地址; empty means TcpScoketControll's host.</summary>
    public static string host;
    public static int port = 8090;

    /// <summary>当前登录账号</summary>
    public int GetID
    {
        get { return UserInfo.Instance.userData.data.id; }
    }

    #region 场景脚本共享数据
    /// <summary>各厨具 (10002001 ... 10006001) 正在制作的菜品</summary>
    public static Dictionary<int, List<ListItemItem>> arr = new Dictionary<int, List<ListItemItem>>();
    public static Dictionary<int, ListItemItem> arrZG = new Dictionary<int, ListItemItem>();
    public static Dictionary<int, ListItemItem> arrDFG = new Dictionary<int, ListItemItem>();
    public static Dictionary<int, ListItemItem> arrTG = new Dictionary<int, ListItemItem>();
    public static Dictionary<int, ListItemItem> arrCG = new Dictionary<int, ListItemItem>();
    public static Dictionary<int, ListItemItem> arrZhaGuo = new Dictionary<int, ListItemItem>();
    public static int arrZGi, arrDFGi, arrTGi, arrCGi, arrZhaGuoi;
    public static List<Sprite> gamearr = new List<Sprite>();
    public static List<string> foodscount = new List<string>();
    /// <summary>允许拖动地图</summary>
    public static bool vabool = true;
    /// <summary>放置结果: 200 成功, 0 失败, 1 无结果</summary>
    public static int Yes = 1;
    public static int Put, food, isSue, GetTheInitialItem, FoodsInt, Getfoods;
    public static int value, value1, value11, value111, value1111;
    public static int text, text1, text11, text111, text1111;
    public static int Foodsids, Foodsids1, Foodsids2, Foodsids3, Foodsids4;
    public static int foodid1, foodid2, foodid3, foodid4, foodid5;
    public static int tt, ttdfg, ttCg, ttZhaGuo, ttTG;
    /// <summary>加速后的完成时间 (ms)</summary>
    public static long ffff;
    /// <summary>加速的秒数</summary>
    public static int Timecount, TimecountDFG, TimecountCG, TimecountZhaGuo, TimecountTG;
    #endregion

    private TcpClient client;
    private NetworkStream stream;
    private readonly Queue<string> messageQueue = new Queue<string>();
    /// <summary>Sent requests waiting for their reply: request id and the sender's tag.</summary>
    private readonly List<KeyValuePair<int, int>> waiting = new List<KeyValuePair<int, int>>();

    /// <summary>
    /// 发送消息 with the sender's tag; connects first if needed.
    /// </summary>
    public void SendString(string json, int cmd)
    {
        if (client == null || !client.Connected)
            Connection();
        if (stream == null)
            return;
        int id = 0;
        try { id = JsonMapper.ToObject<SeverDataAnalysis>(json).id; }
        catch (Exception) { }
        var temp = Encoding.UTF8.GetBytes(json);
        var last = new byte[8 + temp.Length];
        last[3] = 255;
        last[4] = (byte)(temp.Length >> 24);
        last[5] = (byte)(temp.Length >> 16);
        last[6] = (byte)(temp.Length >> 8);
        last[7] = (byte)temp.Length;
        Buffer.BlockCopy(temp, 0, last, 8, temp.Length);
        lock (waiting)
            waiting.Add(new KeyValuePair<int, int>(id, cmd));
        try
        {
            stream.Write(last, 0, last.Length);
        }
        catch (Exception e)
        {
            Debug.LogError("Socket1发送失败 " + e.Message);
            Close();
        }
    }

    void Connection()
    {
        Close();
        string h = string.IsNullOrEmpty(host) ? TcpScoketControll.Instance.host : host;
        try
        {
            client = new TcpClient();
            client.Connect(h, port);
            stream = client.GetStream();
            new Thread(Receive) { IsBackground = true }.Start(stream);
            Debug.Log("Socket1连接成功 " + h + ":" + port);
        }
        catch (Exception e)
        {
            Debug.LogError("Socket1连接失败 " + h + ":" + port + " " + e.Message);
            Close();
        }
    }

    void Receive(object state)
    {
        var s = (NetworkStream)state;
        var head = new byte[8];
        try
        {
            while (ReadFull(s, head))
            {
                int len = head[4] << 24 | head[5] << 16 | head[6] << 8 | head[7];
                if (head[3] != 255 || len < 0)
                    break;
                var body = new byte[len];
                if (!ReadFull(s, body))
                    break;
                lock (messageQueue)
                    messageQueue.Enqueue(Encoding.UTF8.GetString(body));
            }
        }
        catch (Exception) { }
        // The server closed the link: the next SendString connects again.
        if (stream == s)
            Close();
    }

    static bool ReadFull(NetworkStream s, byte[] b)
    {
        int got = 0;
        while (got < b.Length)
        {
            int r = s.Read(b, got, b.Length - got);
            if (r <= 0)
                return false;
            got += r;
        }
        return true;
    }

    void Update()
    {
        while (true)
        {
            string msg;
            lock (messageQueue)
            {
                if (messageQueue.Count == 0)
                    return;
                msg = messageQueue.Dequeue();
            }
            int cmd;
            if (TakeTag(msg, out cmd))
                CultivationMessage.MessageDispatch(msg, cmd);
        }
    }

    /// <summary>
    /// The tag of the request a reply answers: the oldest waiting one whose id the reply carries
    /// (+1000 or itself); a reply with another id answers the oldest, except the 3xxx pushes.
    /// </summary>
    bool TakeTag(string msg, out int cmd)
    {
        cmd = 0;
        int id;
        try { id = JsonMapper.ToObject<SeverDataAnalysis>(msg).id; }
        catch (Exception) { return false; }
        lock (waiting)
        {
            int index = waiting.FindIndex(w => w.Key + 1000 == id || w.Key == id);
            if (index < 0 && (id >= 3000 && id < 4000 || waiting.Count == 0))
                return false;
            if (index < 0)
                index = 0;
            cmd = waiting[index].Value;
            waiting.RemoveAt(index);
        }
        return true;
    }

    void Close()
    {
        if (client != null)
            client.Close();
        client = null;
        stream = null;
    }

    void OnDestroy()
    {
        Close();
    }
}
