/*
 * Keeps one shared TCP connection to the game server. Outgoing JSON strings get an 8-byte header,
 * and incoming frames are rebuilt from a ring buffer and routed to UI pages, popups and
 * controllers. Received chunks go from the socket callback Dispatch into jiebao, which appends
 * them to cachebytes, cuts out complete frames and queues their UTF-8 text. DispatchMessage later
 * takes one string, CheakCode reads its code, and successful replies go to CheakMassageId to be
 * switched on their id. Update must run every frame to age a heartbeat-reply watchdog and, while
 * offIn is set, to drive ReConnection; Heart must also be fed elapsed time so heartbeats keep the
 * watchdog alive.
 */
using huqiang;
using huqiang.UIModel;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using LitJson;
using HGUIDemo;
using UnityEngine;

/// <summary>
/// Used as a lazily created singleton. CheakCode, CheakMassageId, Login and Update send and set
/// flags through Instance, so that shared object is the one whose socket and state they touch.
/// </summary>
public class TcpScoketControll
{

    /// <summary>
    /// The first read creates the object and wires two socket callbacks before returning it:
    /// Connected on success, and a failure handler that logs the message and sets offIn so the next
    /// Update call starts ReConnection. Later reads return the stored object without rewiring.
    /// </summary>
    public static TcpScoketControll Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TcpScoketControll();
                instance.socket.Connected = instance.Connected;
                instance.socket.ConnectFaild = delegate (string s)
                {
                    UnityEngine.Debug.LogError(s);
                    // offIn is the flag Update polls, so this is how a failed connect attempt
                    // turns into the retry loop in ReConnection.
                    instance.offIn = true;
                };
            }
            return instance;
        }
        private set
        {
            instance = value;
        }
    }
    private static TcpScoketControll instance;
    private static object lockobj = new object();
    /// <summary>
    /// One socket object for the life of the instance; every reconnect path calls ConnectServer on
    /// this same object instead of creating a new one. Both size arguments are bufferSize, 262144
    /// bytes, the same size as the receive ring cachebytes.
    /// </summary>
    TcpSocket socket = new TcpSocket(bufferSize, PackType.MsgId, bufferSize);

    //服务器端口
    private int port = 8090;
    /// <summary>
    /// Parsed with IPAddress.Parse on every connect, so it must be a numeric IP literal; a host
    /// name makes Parse throw FormatException, and that happens outside the try blocks.
    /// </summary>
    public string host = "203.0.113.10";

    /// <summary>
    /// Message bodies waiting for DispatchMessage. jiebao adds whole frames in arrival order, and
    /// DispatchMessage removes one per call, oldest first.
    /// </summary>
    private Queue<string> messageQueue = new Queue<string>();
    //心跳数据
    private RequestHeart requestHeart = new RequestHeart();
    /// <summary>
    /// Seconds left until Heart sends the next heartbeat; set back to 20 after each send.
    /// </summary>
    private float HeartTime = 20f;
    /// <summary>
    /// Watchdog in seconds. Update subtracts frame time, Connected and every heartbeat reply (id
    /// 2000) restore it to 30, and at zero offIn is set. Example: a reply at t=20 sets it to 30; if
    /// the reply to the t=40 send never arrives, it runs out at t=50, before the next send at t=60.
    /// </summary>
    private float HeartTimeDispose = 30f;

    /// <summary>
    /// Progress window shown while reconnecting. It is created on first need and later reused
    /// through Show and Hide; ReConnection disposes it and clears the field when it gives up.
    /// </summary>
    private ConnectingWindow connectingWindow;
    /// <summary>
    /// Time.time of the latest reconnect attempt; ReConnection waits until more than ReTimeMax
    /// seconds have passed since this stamp.
    /// </summary>
    private float ReTime;
    private float ReTimeMax = 15f;
    /// <summary>
    /// Counts expired reconnect waits. Once it is incremented past 5, the loop gives up and sets it
    /// back to 0.
    /// </summary>
    private int ReTimes = 5;

    /// <summary>
    /// True while an attempt has been started and its ReTimeMax wait is running. Clearing it when
    /// the wait expires lets the same ReConnection call start the next attempt.
    /// </summary>
    private bool isreconnection;

    /// <summary>
    /// Offline flag. A connect failure or the expired watchdog sets it; a login reply (id 2003) or
    /// ReConnection giving up clears it. While it is true, Update calls ReConnection every frame.
    /// </summary>
    private bool offIn = false;
    /// <summary>
    /// 服务器时间
    /// </summary>
    private long severTime;

    public bool changerSever;

    public Action<int, int, byte[]> action;
    /// <summary>
    /// 建立连接
    /// </summary>
    public void Connection()
    {
        Debug.Log(host);
        // The endpoint is built before the try, so a bad host string throws to the caller rather
        // than reaching the catch that closes the socket.
        IPEndPoint IPends = new IPEndPoint(IPAddress.Parse(host), port);

        //解决分包粘包问题的开关
        socket.Packaging = false;
        // With Packaging off, the socket passes raw chunks to Dispatch, and jiebao finds message
        // boundaries from the 8-byte header. If ConnectServer or SetDispatchMethod throws, the
        // socket is closed and no flag is set here, so recovery then depends on ConnectFaild or
        // the watchdog setting offIn.
        try
        {
            //建立连接
            socket.ConnectServer(IPends, null);
            //设置数据回调
            socket.SetDispatchMethod(Dispatch, true);
            Debug.Log("发起连接");
        }
        catch (Exception)
        {
            if (socket != null)
                socket.Close();
        }
    }
    /// <summary>
    /// 连接成功
    /// </summary>
    void Connected()
    {
        // Runs as the socket's success callback wired in Instance. It gives the new link a full
        // 30-second watchdog, tells the current page, and fills the heartbeat request that Heart
        // serializes on every send.
        HeartTimeDispose = 30;
        Debug.Log("链接成功");
        Debug.Log(socket.isConnection + "链接");
        UIPage.CurrentPage.Cmd("Connected", true);
        requestHeart.id = 1000;
        requestHeart.ver = "0.01";
        requestHeart.data = new Heart();
    }

    /// <summary>
    /// 心跳效果
    /// </summary>
    /// <param name="time"></param>
    public void Heart(float time)
    {
        // Meant to be called once per frame with elapsed seconds. Example: with 0.016-second
        // frames, about 1250 calls pass between sends. It does not look at offIn or
        // socket.isConnection, so heartbeats keep being written during reconnection.
        if (socket != null)
        {
            HeartTime -= time;
            if (HeartTime <= 0)
            {
                HeartTime = 20f;
                SendStringMessage(JsonMapper.ToJson(requestHeart));
            }
        }
    }

    /// <summary>
    /// 重连模块
    /// </summary>
    public void ReConnection()
    {
        // Called by Update every frame while offIn is true. The first call finds isreconnection
        // false and starts an attempt at once. Later calls wait until more than ReTimeMax seconds
        // have passed, then clear the flag and count the wait, so the block below starts the next
        // attempt in the same call. Example: attempts at t=0, then on the first frame after t=15,
        // and so on.
        if (isreconnection)
        {
            if (Time.time - ReTime > ReTimeMax)
            {
                ReTime = Time.time;
                isreconnection = false;
                ReTimes++;
                // Giving up disposes the progress window, loads StartPage and clears offIn, which
                // stops Update from calling here. ReTimes goes back to 0 for the next outage.
                if (ReTimes > 5)
                {
                    connectingWindow.Dispose();
                    connectingWindow = null;
                    Debug.Log("多次连接服务器失败，需要返回登陆界面");
                    UIPage.LoadPage<StartPage>();
                    offIn = false;
                    ReTimes = 0;
                    isreconnection = false;
                    return;
                }
            }
        }

        // Success is not detected in this method. The loop ends only when a 2003 login reply
        // clears offIn, or when the count of waits runs out.
        if (!isreconnection)
        {
            Debug.Log("链接失败");
            Debug.Log(socket.isConnection + "链接");
            if (connectingWindow == null)
            {
                connectingWindow = new ConnectingWindow();
                connectingWindow.Initial(UIPage.CurrentPage.Main, UIPage.CurrentPage);
            }
            else
            {
                connectingWindow.Show();
            }
            // ReTime and isreconnection are set before connecting, so even if the connect below
            // throws, the next call still waits out the full interval.
            ReTime = Time.time;
            isreconnection = true;
            IPEndPoint IPends = new IPEndPoint(IPAddress.Parse(host), port);

            //解决分包粘包问题的开关
            socket.Packaging = false;
            // On a throw, the socket is closed and the same endpoint is tried once more. An
            // exception from that second try is not caught here and leaves through Update.
            try
            {
                //建立连接
                socket.ConnectServer(IPends, null);
                //设置数据回调
                socket.SetDispatchMethod(Dispatch, true);
            }
            catch (Exception)
            {
                if (socket != null)
                    socket.Close();
                socket.ConnectServer(IPends, null);
                //设置数据回调
                socket.SetDispatchMethod(Dispatch, true);
                return;
            }
        }

    }

    void ReceiveHeartData(ReceiveHeart heart)
    {
        // Reached for id 2000 replies. Restoring the watchdog to 30 is what keeps Update from
        // marking the link lost; the server's time field is stored as received.
        HeartTimeDispose = 30;
        severTime = heart.data.time;
    }
    /// <summary>
    /// Capacity of the receive ring and the limit for a frame body. A length field above bufferSize
    /// - 8, which is 262136, or below zero resets the parser.
    /// </summary>
    const int bufferSize = 1024 * 256;
    /// <summary>
    /// Ring buffer of received bytes. start marks the first byte of the frame being parsed, curent
    /// is where the next chunk is written, and end is where buffered data stops after the newest
    /// chunk; all three wrap at bufferSize.
    /// </summary>
    private byte[] cachebytes = new byte[bufferSize];
    /// <summary>
    /// Data callback set in Connection and both reconnect paths; the byte and object arguments are
    /// ignored. The chunk's length is passed to jiebao as the count to append, and an empty chunk
    /// is dropped without a parse pass.
    /// </summary>
    void Dispatch(byte[] bytes, byte bt, object dat)
    {
        int msgid = bytes.Length;
        if (msgid == 0)
        {
            return;
        }
        jiebao(bytes, msgid);
    }

    /// <summary>
    /// Parser cursors into cachebytes. jiebao resets all three to 0 together whenever it reads an
    /// out-of-range length, dropping whatever was buffered.
    /// </summary>
    int start = 0;
    int curent = 0;
    int end = 0;
    public void test(int tag, int count, byte[] vs)
    {
    }

    /// <summary>
    /// Appends one chunk to the ring and cuts out every complete frame. A frame is a 4-byte
    /// big-endian id, a 4-byte big-endian body length and a UTF-8 body, and each whole body is
    /// queued as a string. When bytes remain after a frame, the method calls itself with an empty
    /// chunk, which appends nothing and parses again from the new start. An incomplete frame keeps
    /// start in place until later chunks complete it.
    /// </summary>
    public void jiebao(byte[] bytes, int len)
    {
        // end moves forward by the chunk length and wraps at the buffer size. Example: end 262140
        // plus a 14-byte chunk gives 262154, minus 262144 gives 10.
        end += len;
        if (end >= bufferSize)
        {
            end -= bufferSize;
        }
        // end below start means the unparsed data crosses the end of the buffer. Here the copy,
        // each header field and the body may each be split between the tail and the head of
        // cachebytes.
        if (end < start)
        {
            // temp1 first holds how many chunk bytes fit before the buffer end, and the rest are
            // written from index 0. Example: curent 262140 and a 14-byte chunk put 4 bytes in the
            // tail and 10 at the head, and curent becomes 10.
            int temp1 = Math.Min(bufferSize - curent, bytes.Length);
            Buffer.BlockCopy(bytes, 0, cachebytes, curent, temp1);
            curent = 0;
            Buffer.BlockCopy(bytes, temp1, cachebytes, curent, bytes.Length - temp1);
            curent = end;
            // temp1 is reused as the count of buffered bytes from start to the buffer end; it
            // decides where the header and body are split. The test below requires more than the 8
            // header bytes in total across tail and head.
            temp1 = bufferSize - start;
            if (bufferSize - start + curent > 8)
            {
                // The id bytes are copied in reverse order so that BitConverter.ToInt32 gives the
                // big-endian value on a little-endian machine. When fewer than 4 bytes sit in the
                // tail, they are first joined from tail and head and then reversed.
                byte[] sestb = new byte[4];
                if (temp1 >= 4)
                {
                    sestb[0] = cachebytes[start + 3];
                    sestb[1] = cachebytes[start + 2];
                    sestb[2] = cachebytes[start + 1];
                    sestb[3] = cachebytes[start + 0];
                    Debug.Log(BitConverter.ToInt32(sestb, 0));
                }
                else
                {
                    Buffer.BlockCopy(cachebytes, start, sestb, 0, temp1);
                    Buffer.BlockCopy(cachebytes, 0, sestb, temp1, sestb.Length - temp1);
                    sestb = new byte[] { sestb[3], sestb[2], sestb[1], sestb[0] };
                    Debug.Log(BitConverter.ToInt32(sestb, 0));
                }
                // The length field is frame bytes 4 to 7. With temp1 at least 8 it lies wholly in
                // the tail. With temp1 below 4 it lies wholly at the head, starting at index 4 -
                // temp1. Otherwise temp1 - 4 bytes come from the tail and the rest from index 0.
                // Example: temp1 4 takes all four bytes from indices 0 to 3.
                byte[] sestball = new byte[4];
                if (temp1 >= 8)
                {
                    sestball[0] = cachebytes[start + 7];
                    sestball[1] = cachebytes[start + 6];
                    sestball[2] = cachebytes[start + 5];
                    sestball[3] = cachebytes[start + 4];
                    Debug.Log(BitConverter.ToInt32(sestball, 0));
                }
                else
                {
                    if (temp1 < 4)
                    {
                        Buffer.BlockCopy(cachebytes, 4 - temp1, sestball, 0, sestball.Length);
                    }
                    else
                    {
                        Buffer.BlockCopy(cachebytes, start + 4, sestball, 0, temp1 - 4);
                        Buffer.BlockCopy(cachebytes, 0, sestball, temp1 - 4, sestball.Length - temp1 + 4);
                    }
                    sestball = new byte[] { sestball[3], sestball[2], sestball[1], sestball[0] };
                    Debug.Log(BitConverter.ToInt32(sestball, 0));
                }
                curent = end;
                var msgid = BitConverter.ToInt32(sestb, 0);
                var msglen = BitConverter.ToInt32(sestball, 0);
                // A negative or oversized length resets every cursor to 0 and discards the
                // buffered bytes, since no frame boundary can be located from such a value.
                if (msglen < 0 || msglen > bufferSize - 8)
                {
                    start = curent = end = 0;
                    return;
                }
                // len1 counts body bytes buffered after the header, adding the tail and head parts
                // when the data wraps. Example: start 262140 and curent 10 give 4 + 10 - 8 = 6.
                int len1 = curent - start - 8;
                if (start > curent)
                {
                    len1 = bufferSize - start + curent - 8;
                }
                if (len1 >= msglen)
                {
                    byte[] last = new byte[msglen];
                    // The body is copied from one of three layouts. If the header reaches into the
                    // head (temp1 at most 8), the body starts at head index 8 - temp1. If the body
                    // crosses the end, templen tail bytes come first and then the rest from index
                    // 0. Otherwise the body lies wholly in the tail. Example: temp1 4 and length 6
                    // copy head indices 4 to 9.
                    if (temp1 <= 8)
                    {
                        Buffer.BlockCopy(cachebytes, 8 - temp1, last, 0, last.Length);
                    }
                    else if (temp1 - 8 < msglen)
                    {
                        int templen = bufferSize - (start + 8);
                        Buffer.BlockCopy(cachebytes, start + 8, last, 0, templen);
                        Buffer.BlockCopy(cachebytes, 0, last, templen, last.Length - templen);
                    }
                    else
                    {
                        Buffer.BlockCopy(cachebytes, start + 8, last, 0, last.Length);
                    }
                    var laststr = Encoding.UTF8.GetString(last, 0, last.Length);
                    // whilelen is the index just past this frame, wrapped. Example: 262140 + 8 + 6
                    // = 262154 wraps to 10; that equals end, so all cursors settle at 10 with
                    // nothing left over.
                    int whilelen = start + 8 + msglen;
                    if (whilelen > bufferSize)
                    {
                        whilelen -= bufferSize;
                    }
                    messageQueue.Enqueue(laststr);
                    // When end differs, more bytes follow this frame. start moves to the next
                    // frame, and the empty recursive call parses it in whichever branch fits where
                    // that frame begins.
                    if (end != whilelen)
                    {
                        start = curent = whilelen;
                        jiebao(new byte[0], 0);
                    }
                    else
                    {
                        start = curent = end = whilelen;
                    }
                    Debug.Log("=====" + laststr);
                }
            }
        }
        else
        {
            // In the straight case, the chunk is copied at curent in one piece, and the header is
            // read from eight consecutive bytes at start, again reversed for BitConverter.
            Buffer.BlockCopy(bytes, 0, cachebytes, curent, bytes.Length);
            curent = end;
            // At least 9 bytes past start must be buffered before the header is read; with fewer,
            // the partial frame just waits for the next chunk.
            if (curent - start > 8)
            {
                byte[] sesta = new byte[] { cachebytes[start + 3], cachebytes[start + 2], cachebytes[start + 1], cachebytes[start + 0] };
                byte[] sestball = new byte[4];
                sestball[0] = cachebytes[start + 7];
                sestball[1] = cachebytes[start + 6];
                sestball[2] = cachebytes[start + 5];
                sestball[3] = cachebytes[start + 4];
                var msgid = BitConverter.ToInt32(sesta, 0);
                var msglen = BitConverter.ToInt32(sestball, 0);
                // Same range guard as in the wrapped branch: an impossible length discards
                // everything buffered and resets the cursors.
                if (msglen < 0 || msglen > bufferSize - 8)
                {
                    start = curent = end = 0;
                    return;
                }
                if (msgid != 255)
                {
                    start = curent = end = 0;
                }
                // With the whole body present, it is copied, decoded and queued. Example: start 0
                // and one 20-byte chunk whose length field is 12 give 20 - 8 - 0 = 12 >= 12, so
                // the body is queued, and 20 - 20 = 0 leaves all cursors at 20.
                if (curent - 8 - start >= msglen)
                {
                    byte[] last = new byte[msglen];
                    Buffer.BlockCopy(cachebytes, start + 8, last, 0, last.Length);
                    var laststr = Encoding.UTF8.GetString(last, 0, last.Length);
                    messageQueue.Enqueue(laststr);
                    // Example with two frames in one 24-byte chunk, bodies of 2 and 6 bytes: the
                    // first frame ends at 10, 24 - 10 > 0, so start becomes 10, and the recursive
                    // call reads the second frame, which ends exactly at end.
                    if (end - (start + 8 + msglen) > 0)
                    {
                        start = curent = start + 8 + msglen;
                        jiebao(new byte[0], 0);
                    }
                    else
                    {
                        // Cursors are not moved back to 0 after a clean parse. Later frames
                        // continue from this index and take the wrapped branch once writing passes
                        // the end of the buffer.
                        start = curent = end = start + 8 + msglen;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Handles at most one queued message per call, so a backlog of five needs five calls. The
    /// string is removed before parsing, so if CheakCode rethrows, that message is lost and the
    /// exception reaches this method's caller.
    /// </summary>
    public void DispatchMessage()
    {
        if (messageQueue.Count > 0)
        {
            string strmsg = messageQueue.Dequeue();
            CheakCode(strmsg);
        }
    }

    /// <summary>
    /// Meant to run every frame. ReConnection runs first while offIn is set, and then the watchdog
    /// ages by Time.deltaTime. The watchdog keeps falling below zero until Connected or a heartbeat
    /// reply restores it, and while it stays at or below zero a cleared offIn is set again on the
    /// next frame.
    /// </summary>
    public void Update()
    {
        if (socket != null)
            if (offIn)
            {
                ReConnection();
            }

        HeartTimeDispose -= Time.deltaTime;
        if (HeartTimeDispose <= 0)
        {
            if (!Instance.offIn)
            {
                Instance.offIn = true;
            }
        }
    }

    /// <summary>
    /// Parses only the shared envelope into SeverDataAnalysis to read code and id, and passes the
    /// full string on so each handler can parse its own reply type. A null parse result is skipped
    /// without any message.
    /// </summary>
    private void CheakCode(string strmsg)
    {
        try
        {
            SeverDataAnalysis dataAnalysis = JsonMapper.ToObject<SeverDataAnalysis>(strmsg);
            if (dataAnalysis != null)
            {
                // The numeric code is cast straight to ErrorCode. A value with no matching member
                // lands in default, where string.Format prints it as digits because it has no enum
                // name.
                ErrorCode cod = (ErrorCode)dataAnalysis.code;

                switch (cod)
                {
                    // Only SUCCESS goes on to the per-id handlers. Every other code is handled
                    // entirely in this switch, and the rest of the message is not looked at.
                    case ErrorCode.SUCCESS:
                        CheakMassageId(strmsg, dataAnalysis.id);
                        break;
                    case ErrorCode.NOT_IS_PHONE:
                        Debug.Log("不是正确的手机号码");
                        UIPage.CurrentPage.Cmd("TipWindow", "不是正确的手机号码");
                        break;
                    case ErrorCode.NOT_CODE_ID:
                        Debug.Log("协议id不存在");
                        UIPage.CurrentPage.Cmd("TipWindow", "协议id不存在");
                        break;
                    case ErrorCode.HAVE_TELEPHON:
                        Debug.Log("电话号码已经存在");
                        UIPage.CurrentPage.Cmd("TipWindow", "电话号码已经存在");
                        break;
                    case ErrorCode.CODE_IS_ERROR:
                        Debug.Log("验证码错误");
                        UIPage.CurrentPage.Cmd("TipWindow", "验证码错误");
                        break;
                    case ErrorCode.DATA_ERROR:
                        Debug.Log("数据格式异常");
                        UIPage.CurrentPage.Cmd("TipWindow", "数据格式异常");
                        break;
                    case ErrorCode.NOT_LOGIN_TYPE:
                        Debug.Log("不存在对应的登录类型");
                        UIPage.CurrentPage.Cmd("TipWindow", "不存在对应的登录类型");
                        break;
                    case ErrorCode.NO_ACCOUNT:
                        Debug.Log("账号不存在");
                        UIPage.CurrentPage.Cmd("TipWindow", "账号不存在");
                        break;
                    case ErrorCode.NO_HAVE_TELEPHONE:
                        Debug.Log("电话号码不存在");
                        UIPage.CurrentPage.Cmd("TipWindow", "电话号码不存在");
                        break;
                    case ErrorCode.USE_IS_ONLINE:
                        Debug.Log("当前用户在线");
                        UIPage.CurrentPage.Cmd("TipWindow", "当前用户在线");
                        break;
                    case ErrorCode.NOT_ONLINE:
                        Debug.Log("你已经处于离线状态,请重新连接");
                        UIPage.CurrentPage.Cmd("TipWindow", "你已经处于离线状态,请重新连接");
                        break;
                    case ErrorCode.TARGET_NO_ACCOUNT:
                        Debug.Log("目标账号不存在");
                        UIPage.CurrentPage.Cmd("TipWindow", "目标账号不存在");
                        break;
                    case ErrorCode.MAP_TYPE_IS_ERROR:
                        Debug.Log("异常的地图类型");
                        UIPage.CurrentPage.Cmd("TipWindow", "异常的地图类型");
                        break;
                    case ErrorCode.NO_FURNITURE_TYPE:
                        Debug.Log("家具类型不存在");
                        UIPage.CurrentPage.Cmd("TipWindow", "家具类型不存在");
                        break;
                    case ErrorCode.HAVE_FURNITURE_ERROR:
                        Debug.Log("存在不可操作的家具");
                        UIPage.CurrentPage.Cmd("TipWindow", "存在不可操作的家具");
                        break;
                    case ErrorCode.NO_FURNITURE_ID:
                        Debug.Log("不存在对应的家具id");
                        UIPage.CurrentPage.Cmd("TipWindow", "不存在对应的家具id");
                        break;
                    case ErrorCode.NO_GOLD:
                        Debug.Log("金币不足");
                        UIPage.CurrentPage.Cmd("TipWindow", "金币不足");
                        break;
                    case ErrorCode.BUY_ERROR:
                        Debug.Log("购买商品失效");
                        UIPage.CurrentPage.Cmd("TipWindow", "购买商品失效");
                        break;
                    case ErrorCode.NO_ANIMAL_ID:
                        Debug.Log("找不到对应的动物id");
                        UIPage.CurrentPage.Cmd("TipWindow", "找不到对应的动物id");
                        break;
                    case ErrorCode.THE_ANIMAL_MAX:
                        Debug.Log("该动物养殖数量达到上限");
                        UIPage.CurrentPage.Cmd("TipWindow", "该动物养殖数量达到上限");
                        break;
                    case ErrorCode.NO_ITEM_ID:
                        Debug.Log("找不到对应的物品");
                        UIPage.CurrentPage.Cmd("TipWindow", "找不到对应的物品");
                        break;
                    case ErrorCode.NO_SHOP_TYPE:
                        Debug.Log("没有对应的商店类型");
                        UIPage.CurrentPage.Cmd("TipWindow", "没有对应的商店类型");
                        break;
                    case ErrorCode.CANT_NOT_FEED:
                        Debug.Log("当前无法喂养");
                        UIPage.CurrentPage.Cmd("TipWindow", "当前无法喂养");
                        break;
                    case ErrorCode.NO_HARVEST:
                        UIPage.CurrentPage.Cmd("TipWindow", "当前无法收获");
                        Debug.Log("当前无法收获");
                        break;
                    case ErrorCode.NO_VOLUME:
                        UIPage.CurrentPage.Cmd("TipWindow", "仓库空间不足");
                        Debug.Log("仓库空间不足");
                        break;
                    case ErrorCode.NO_DEPORT_TYPE:
                        UIPage.CurrentPage.Cmd("TipWindow", "没有对应的仓库类型");
                        Debug.Log("没有对应的仓库类型");
                        break;
                    case ErrorCode.NO_FIND_UPGRADE:
                        UIPage.CurrentPage.Cmd("TipWindow", "沒找到对应的消耗材料");
                        Debug.Log("沒找到对应的消耗材料");
                        break;
                    case ErrorCode.UP_GRADE_ERROR:
                        UIPage.CurrentPage.Cmd("TipWindow", "升级仓库失效");
                        Debug.Log("升级仓库失效");
                        break;
                    case ErrorCode.NO_KITCHENWARE:
                        UIPage.CurrentPage.Cmd("TipWindow", "厨具类型不存在");
                        Debug.Log("厨具类型不存在");
                        break;
                    case ErrorCode.HAVE_KITCHENWARE:
                        UIPage.CurrentPage.Cmd("TipWindow", "已经购买过该厨具,无需重复购买");
                        Debug.Log("已经购买过该厨具,无需重复购买");
                        break;
                    case ErrorCode.NO_FIND_FOOD:
                        UIPage.CurrentPage.Cmd("TipWindow", "找不到该食物的制作方法");
                        Debug.Log("找不到该食物的制作方法");
                        break;
                    case ErrorCode.MAKING:
                        UIPage.CurrentPage.Cmd("TipWindow", "当前厨具工作中,请空闲的时候再试");
                        Debug.Log("当前厨具工作中,请空闲的时候再试");
                        break;
                    case ErrorCode.HARVEST_FOOD_IS_ERROR:
                        UIPage.CurrentPage.Cmd("TipWindow", "收获食物失败");
                        Debug.Log("收获食物失败");
                        break;
                    case ErrorCode.NO_IS_OVER_TIME:
                        UIPage.CurrentPage.Cmd("TipWindow", "当前没有制作完成的菜品");
                        Debug.Log("当前未到收获时间");
                        break;
                    case ErrorCode.LEVEL_UP_PIT_ERROR:
                        UIPage.CurrentPage.Cmd("TipWindow", "升级坑位失败");
                        Debug.Log("升级坑位失败");
                        break;
                    case ErrorCode.NO_EXP:
                        UIPage.CurrentPage.Cmd("TipWindow", "经验不足");
                        Debug.Log("经验不足");
                        break;
                    case ErrorCode.NO_FIND_WARM_STAGE:
                        UIPage.CurrentPage.Cmd("TipWindow", "没找到对应的保温台");
                        Debug.Log("没找到对应的保温台");
                        break;
                    case ErrorCode.NO_FIND_VOLUME:
                        UIPage.CurrentPage.Cmd("TipWindow", "没找到对应的保温台容量");
                        Debug.Log("没找到对应的保温台容量");
                        break;
                    case ErrorCode.MAX_VOLUME:
                        UIPage.CurrentPage.Cmd("TipWindow", "超过最大的保温台容量");
                        Debug.Log("超过最大的保温台容量");
                        break;
                    case ErrorCode.HAVE_NO_FOOD:
                        UIPage.CurrentPage.Cmd("TipWindow", "存在数量不足的食物");
                        Debug.Log("存在数量不足的食物");
                        break;
                    case ErrorCode.ERROR_MACHINE_TYPE:
                        UIPage.CurrentPage.Cmd("TipWindow", "错误的机器类型");
                        Debug.Log("错误的机器类型");
                        break;
                    case ErrorCode.NO_ICE_VOLUME:
                        UIPage.CurrentPage.Cmd("TipWindow", "冰箱库存不足");
                        Debug.Log("冰箱库存不足");
                        break;
                    case ErrorCode.NO_MAKING_FOOD:
                        UIPage.CurrentPage.Cmd("TipWindow", "当前没有制作中的食物");
                        Debug.Log("当前没有制作中的食物");
                        break;
                    case ErrorCode.SPEED_UP_ERROR:
                        UIPage.CurrentPage.Cmd("TipWindow", "加速失败");
                        Debug.Log("加速失败");
                        break;
                    case ErrorCode.NO_MACHINE_TYPE:
                        UIPage.CurrentPage.Cmd("TipWindow", "厨具类型不存在");
                        Debug.Log("厨具类型不存在");
                        break;
                    case ErrorCode.NO_KITCHEN:
                        UIPage.CurrentPage.Cmd("TipWindow", "没有可升级的厨位");
                        Debug.Log("没有可升级的厨位");
                        break;
                    case ErrorCode.NO_DIAMOND:
                        UIPage.CurrentPage.Cmd("TipWindow", "没有钻石");
                        Debug.Log("没有钻石");
                        break;
                    case ErrorCode.TAKE_WARM_STAGE_ERROR:
                        UIPage.CurrentPage.Cmd("TipWindow", "无法摆放菜品");
                        Debug.Log("无法摆放菜品");
                        break;
                    case ErrorCode.OPEN_KITCHEN_ERROR:
                        UIPage.CurrentPage.Cmd("TipWindow", "开通失败");
                        Debug.Log("开通失败");
                        break;
                    case ErrorCode.NO_SCENE:
                        UIPage.CurrentPage.Cmd("TipWindow", "没有对应的场景");
                        Debug.Log("没有对应的场景");
                        break;
                    case ErrorCode.NO_FIND_ACTION:
                        UIPage.CurrentPage.Cmd("TipWindow", "找不到对应的战斗信息");
                        Debug.Log("找不到对应的战斗信息");
                        break;
                    case ErrorCode.END_ACTION:
                        UIPage.CurrentPage.Cmd("TipWindow", "战斗已经结束");
                        Debug.Log("战斗已经结束");
                        break;
                    case ErrorCode.NO_FIND_MAGICAL_ANIMAL:
                        UIPage.CurrentPage.Cmd("TipWindow", "找不到对应的神奇生物");
                        Debug.Log("找不到对应的神奇生物");
                        break;
                    case ErrorCode.NO_FRAGMENT:
                        UIPage.CurrentPage.Cmd("TipWindow", "没有足够的碎片");
                        Debug.Log("没有足够的碎片");
                        break;
                    case ErrorCode.NO_IN_ACTION:
                        UIPage.CurrentPage.Cmd("TipWindow", "当前不在战斗中");
                        Debug.Log("当前不在战斗中");
                        break;
                    case ErrorCode.NOT_IS_PLAYER:
                        UIPage.CurrentPage.Cmd("TipWindow", "当前轮不到你操作");
                        Debug.Log("当前轮不到你操作");
                        break;
                    case ErrorCode.SKILL_IS_ERROR:
                        UIPage.CurrentPage.Cmd("TipWindow", "技能使用异常");
                        Debug.Log("技能使用异常");
                        break;
                    case ErrorCode.EFFECT_TYPE_IS_ERROR:
                        UIPage.CurrentPage.Cmd("TipWindow", "选中的对象不在该技能使用范围");
                        Debug.Log("选中的对象不在该技能使用范围");
                        break;
                    case ErrorCode.CD_ING:
                        UIPage.CurrentPage.Cmd("TipWindow", "技能CD中");
                        Debug.Log("技能CD中");
                        break;
                    case ErrorCode.NO_SKILL_POINT:
                        UIPage.CurrentPage.Cmd("TipWindow", "没有技能点");
                        Debug.Log("没有技能点");
                        break;
                    case ErrorCode.NO_SPEED_CARD:
                        UIPage.CurrentPage.Cmd("TipWindow", "没有足够的加速卡");
                        Debug.Log("没有足够的加速卡");
                        break;
                    case ErrorCode.NO_SUNDRY_TYPE:
                        UIPage.CurrentPage.Cmd("TipWindow", "没有杂项类型");
                        Debug.Log("没有杂项类型");
                        break;
                    case ErrorCode.LEVEL_UP_EQUIP:
                        UIPage.CurrentPage.Cmd("TipWindow", "升级装备");
                        Debug.Log("升级装备");
                        break;
                    case ErrorCode.NO_FIND_PRODUCTION_LINE:
                        UIPage.CurrentPage.Cmd("TipWindow", "找不到对应的生产线");
                        Debug.Log("找不到对应的生产线");
                        break;
                    case ErrorCode.NO_SPEED_UP_TYPE:
                        UIPage.CurrentPage.Cmd("TipWindow", "没有对应的加速类型");
                        Debug.Log("没有对应的加速类型");
                        break;
                    case ErrorCode.THE_WOKING_IS_ERROR:
                        UIPage.CurrentPage.Cmd("TipWindow", "当前机器工作状态,无法执行对应操作");
                        Debug.Log("当前机器工作状态,无法执行对应操作");
                        break;
                    case ErrorCode.IS_OVER_NO_NEED_SPEED_UP:
                        UIPage.CurrentPage.Cmd("TipWindow", "已经完成,无需使用加速");
                        Debug.Log("已经完成,无需使用加速");
                        break;
                    case ErrorCode.CANT_NOT_FIND_FACTORY:
                        UIPage.CurrentPage.Cmd("TipWindow", "无法找到对应的养殖线");
                        Debug.Log("无法找到对应的养殖线");
                        break;
                    case ErrorCode.CANT_NOT_UPDATE_LAYOUT:
                        UIPage.CurrentPage.Cmd("TipWindow", "修改布局失效");
                        Debug.Log("修改布局失效");
                        break;
                    case ErrorCode.NO_LUCK_DRAW_TYPE:
                        UIPage.CurrentPage.Cmd("TipWindow", "没有对应的抽奖类型");
                        Debug.Log("没有对应的抽奖类型");
                        break;
                    // NO_MATERIAL and FAIL also send isCard false to an open popup. FAIL shows no
                    // tip at all, only a log line.
                    case ErrorCode.NO_MATERIAL:
                        UIPage.CurrentPage.Cmd("TipWindow", "没有足够的材料");
                        Debug.Log("没有足够的材料");
                        if (UIPage.CurrentPage.currentPop != null)
                            UIPage.CurrentPage.currentPop.Cmd("isCard", false);
                        break;
                    case ErrorCode.FAIL:
                        Debug.Log("操作失败");
                        if (UIPage.CurrentPage.currentPop != null)
                            UIPage.CurrentPage.currentPop.Cmd("isCard", false);
                        break;
                    case ErrorCode.CANT_NOT_FIND_CUSTOMER:
                        UIPage.CurrentPage.Cmd("TipWindow", "无法找到对应的顾客信息");
                        Debug.Log("无法找到对应的顾客信息");
                        break;
                    case ErrorCode.FOOD_DATA_ERROR:
                        UIPage.CurrentPage.Cmd("TipWindow", "顾客选购的食物不存在");
                        Debug.Log("顾客选购的食物不存在");
                        break;
                    case ErrorCode.LEVEL_IS_SMALL_BY_FOOD:
                        UIPage.CurrentPage.Cmd("TipWindow", "当前等级无法解锁该食物");
                        Debug.Log("当前等级无法解锁该食物");
                        break;
                    case ErrorCode.NO_WAIT_PAY:
                        UIPage.CurrentPage.Cmd("TipWindow", "没有等待付款的顾客");
                        Debug.Log("没有等待付款的顾客");
                        break;
                    case ErrorCode.CANT_NOT_FIND_OPERATION:
                        UIPage.CurrentPage.Cmd("TipWindow", "找不到可操作的怪物");
                        Debug.Log("找不到可操作的怪物");
                        break;
                    case ErrorCode.CANT_NOT_FIND_REPLACE:
                        UIPage.CurrentPage.Cmd("TipWindow", "没有可替换的怪物");
                        Debug.Log("没有可替换的怪物");
                        break;
                    case ErrorCode.THE_ITEM_IS_MAX:
                        UIPage.CurrentPage.Cmd("TipWindow", "当前物品已达到上限");
                        Debug.Log("当前物品已达到上限");
                        break;
                    case ErrorCode.NO_HAND_UP_NUM:
                        UIPage.CurrentPage.Cmd("TipWindow", "没有可领取的挂机奖励");
                        Debug.Log("没有可领取的挂机奖励");
                        break;
                    case ErrorCode.THE_SCENE_CANT_NOT_LEVEL_UP:
                        UIPage.CurrentPage.Cmd("TipWindow", "场景当前无法升级");
                        break;
                    case ErrorCode.CANT_NOT_FIND_TEAM:
                        UIPage.CurrentPage.Cmd("TipWindow", "没找到对应的编队");
                        break;
                    case ErrorCode.HAVE_REPEAT:
                        UIPage.CurrentPage.Cmd("TipWindow", "存在重复");
                        break;
                    case ErrorCode.THE_INDEX_HAVE_TEAM:
                        UIPage.CurrentPage.Cmd("TipWindow", "对应编队已经存在,请重新确认修改");
                        break;
                    case ErrorCode.NO_FIND_EQUIP:
                        UIPage.CurrentPage.Cmd("TipWindow", "没有找到对应的装备");
                        break;
                    case ErrorCode.THE_EQUIP_IS_MAX_LEVEL:
                        UIPage.CurrentPage.Cmd("TipWindow", "当前装备等级已达上限");
                        break;
                    case ErrorCode.IN_CUSTOMER_CD:
                        UIPage.CurrentPage.Cmd("TipWindow", "不要频繁招揽客人哦,不然会累死员工的");
                        break;
                    case ErrorCode.TODAY_SIGN_IN:
                        UIPage.CurrentPage.Cmd("TipWindow", "今天已经签到");
                        break;
                    case ErrorCode.NO_SPIRIT:
                        UIPage.CurrentPage.Cmd("TipWindow", "没有足够的体力");
                        break;
                    case ErrorCode.NO_TASK:
                        UIPage.CurrentPage.Cmd("TipWindow", "没有对应任务");
                        break;
                    case ErrorCode.NOT_FOOD:
                        UIPage.CurrentPage.Cmd("TipWindow", "存在不是食物的道具");
                        break;
                    case ErrorCode.OCCUPATION_ERROR:
                        UIPage.CurrentPage.Cmd("TipWindow", "职业定位错误");
                        break;
                    case ErrorCode.HAVE_ERROR_ANIMAL_ID:
                        UIPage.CurrentPage.Cmd("TipWindow", "存在异常ID");
                        break;
                    case ErrorCode.MAX_STAR_LEVEL:
                        UIPage.CurrentPage.Cmd("TipWindow", "已达到星级上限");
                        break;
                    case ErrorCode.NO_ADVERT:
                        // Instead of a tip, this code sends a GETADVERTISING request with an empty
                        // ADInfo, using the same framing as every other request.
                        RequestAD requestAD = new RequestAD();
                        requestAD.id = InterfaceID.GETADVERTISING;
                        requestAD.ver = "0.01";
                        requestAD.data = new ADInfo();
                        Instance.SendStringMessage(JsonMapper.ToJson(requestAD));
                        break;
                    // The listed codes share the default with any unlisted code: a tip whose text
                    // includes the enum member's name, such as USER_NAME_ERROR.
                    case ErrorCode.SUM_BUY_MAX:
                    case ErrorCode.SUM_BUY_WEEK:
                    case ErrorCode.SUM_BUY_DA:
                    case ErrorCode.TASK_AWARD_ERROR:
                    case ErrorCode.HAVE_UN_READ:
                    case ErrorCode.HAVE_ITEM_MAIL:
                    case ErrorCode.NO_HAVE_MAIL_ITEM:
                    case ErrorCode.RECEIVE_TIME_END:
                    case ErrorCode.NO_ITEM_REWARD:
                    case ErrorCode.THE_MONSTER_ID_IS_ERROR:
                    case ErrorCode.HAVE_ADD_FRIEND:
                    case ErrorCode.IS_FRIEND:
                    case ErrorCode.NO_ADD_FRIEND:
                    case ErrorCode.NOT_YOU_ADD_FRIEND:
                    case ErrorCode.ADD_FRIEND_IS_OVER:
                    case ErrorCode.THE_ADD_FRIEND_STATE_IS_ERROR:
                    case ErrorCode.THE_TASK_NOT_OVER:
                    case ErrorCode.UNLOCK_LEVEL:
                    case ErrorCode.USER_NAME_ERROR:
                    case ErrorCode.PASSWORD_ERROR:
                    case ErrorCode.PASSWORD_NOT_TRUE:
                    case ErrorCode.NO_ADVERT_TYPE:
                    case ErrorCode.CANT_USE_ADVERT_TYPE:
                    default:
                        UIPage.CurrentPage.Cmd("TipWindow", string.Format("错误码为{0}", cod));
                        break;

                }
            }
        }
        catch (Exception)
        {
            // The try covers both parsing and every handler, so an exception thrown by UI code is
            // also logged as a parse failure before being rethrown.
            Debug.Log("解析数据失败");
            throw;
        }
    }
    public void CheakMassageId(string msg, int id)
    {
        // Routes a successful reply by id. Most cases parse msg into their own reply type and pass
        // it with the id to Cmd on the current page or its popup; some pass the raw string
        // instead. Ids without a case reach default, which does nothing, and 2040 is then handled
        // after the switch.
        switch (id)
        {
            case 2000:
                {
                    // Heartbeat reply: restores the watchdog through ReceiveHeartData.
                    ReceiveHeart receiveHeart = JsonMapper.ToObject<ReceiveHeart>(msg);
                    ReceiveHeartData(receiveHeart);
                }
                break;
            case 3008:
                {
                    // The stored accountData is replaced before the page and any popup are told,
                    // so their handlers read the new values from UserInfo.
                    var extra = JsonMapper.ToObject<ReceiveAccountData>(msg);
                    UserInfo.Instance.userData.data.accountData = extra.data.accountData;
                    UIPage.CurrentPage.Cmd(3008);
                    if (UIPage.CurrentPage.currentPop != null)
                        UIPage.CurrentPage.currentPop.Cmd(3008);
                }
                break;
            case 2003:
                // Login reply. Besides passing it to LoginMessage, this is one of the two places
                // offIn is cleared (the other is ReConnection giving up), so it ends the reconnect
                // loop and hides the progress window.
                LoginMessage.MessageDispatch(msg, id);
                offIn = false;
                if (connectingWindow != null)
                {
                    connectingWindow.Hide();
                }
                break;
            case 2004:
                SceneMessage.MessageDispatch(msg, id);
                break;
            case 2006:
                UIPage.CurrentPage.Cmd(2006, msg);
                Debug.Log("获取商店数据成功");
                break;
            case 2007:
                // Type 10 plays the purchase sound and every other type the placing sound. The
                // reply goes to the popup if one is open, otherwise to the page; during tasks 101
                // and 301 the page gets it again, so with no popup it receives it twice.
                if (JsonMapper.ToObject<ReceiveBuyUPDATE_LAYOUT>(msg).data.type == 10)
                {
                    BGMAudioManagerEx.PlayOther("购买.mp3");
                }
                else
                {
                    BGMAudioManagerEx.PlayOther("放置.mp3");
                }    
                Debug.Log("重新摆放家具成功");
                if (UIPage.CurrentPage.currentPop != null)
                {
                    UIPage.CurrentPage.currentPop.Cmd(2007, msg);
                }
                else
                {
                    UIPage.CurrentPage.Cmd(2007, msg);
                }
                if(TaskManagger.Instance.ID == 101 || TaskManagger.Instance.ID == 301)
                    UIPage.CurrentPage.Cmd(2007, msg);
                break;
            case 2016:
                Debug.Log("获取当前食物列表数据成功");
                // Cases that call Cmd on currentPop without a null check need the matching popup
                // to be open. With none, the call throws inside CheakCode's try and is rethrown
                // from there.
                UIPage.CurrentPage.currentPop.Cmd(2016, msg);
                break;
            case 2010:
                Debug.Log("请求制作食物成功");
                UIPage.CurrentPage.currentPop.Cmd(2010, msg);
                break;
            case 2015:
                Debug.Log("收获食物");
                ReceiveHARVEST_FOOD food = JsonMapper.ToObject<ReceiveHARVEST_FOOD>(msg);
                UIPage.CurrentPage.currentPop.Cmd(2015, food);
                break;
            case 2022:
                Debug.Log("开通厨位");
                Debug.Log(msg);
                ReceiveOPEN_KITCHEN kitchen = JsonMapper.ToObject<ReceiveOPEN_KITCHEN>(msg);
                UIPage.CurrentPage.currentPop.Cmd(2022, kitchen);
                break;
            case 2030:
                Debug.Log("获取到杂项数据");
                ReceiveGET_SUNDRY_WAREHOUSE warehouse = JsonMapper.ToObject<ReceiveGET_SUNDRY_WAREHOUSE>(msg);
                // The first entry's type decides for the whole list. Only type 2 lists reach the
                // popup, type 1 lists are parsed and dropped, and an empty or missing list is only
                // logged.
                if (warehouse.data.list != null && warehouse.data.list.Count > 0)
                {
                    if (warehouse.data.list[0].type == 1)
                    {

                    }
                    else if (warehouse.data.list[0].type == 2)
                    {
                        UIPage.CurrentPage.currentPop.Cmd(2030, warehouse);
                    }
                }
                else
                {
                    Debug.Log("没有数据");
                }
                break;
            case 2033:
                Debug.Log("加速成功");
                ReSpeedUp uP = JsonMapper.ToObject<ReSpeedUp>(msg);
                UIPage.CurrentPage.Cmd(2033, uP);
                // The reply goes to the page; only while the task id is 201 does the task manager
                // also get command 206.
                if (TaskManagger.Instance.ID == 201)
                    TaskManagger.Instance.Cmd(206);
                break;
            case 2008:
                Debug.Log("购买商品成功");
                UIPage.CurrentPage.currentPop.Cmd(2008, msg);
                break;
            case 2021:
                Debug.Log("菜品加速成功");
                UIPage.CurrentPage.currentPop.Cmd(2021, msg);
                Debug.Log("加速成功");
                // While the task id is 401, the task manager also gets command 407 after the popup
                // has the reply.
                if (TaskManagger.Instance.ID == 401)
                    TaskManagger.Instance.Cmd(407);
                break;
            case 2009:
                Debug.Log("获取仓库数据成功");
                REWarehouseData rE = JsonMapper.ToObject<REWarehouseData>(msg);
                // The reply goes to the popup only if it is an active WarmStageWindow or an active
                // ArmedfWindow. Otherwise the page gets it; the break inside each branch skips the
                // page call.
                if (UIPage.CurrentPage.currentPop != null && UIPage.CurrentPage.currentPop.GetType() == typeof(WarmStageWindow) && UIPage.CurrentPage.currentPop.Main.activeSelf)
                {
                    UIPage.CurrentPage.currentPop.Cmd(2009, rE);
                    break;
                }
                else if (UIPage.CurrentPage.currentPop != null && UIPage.CurrentPage.currentPop.GetType() == typeof(ArmedfWindow) && UIPage.CurrentPage.currentPop.Main.activeSelf)
                {
                    UIPage.CurrentPage.currentPop.Cmd(2009, rE);
                    break;
                }
                UIPage.CurrentPage.Cmd(2009, rE);
                break;
            case 2005:
                // A CultivationWindow popup gets the raw string. Otherwise the page gets it, even
                // when some other popup is open.
                if (UIPage.CurrentPage.currentPop != null && UIPage.CurrentPage.currentPop.GetType() == typeof(CultivationWindow))
                {
                    UIPage.CurrentPage.currentPop.Cmd(2005, msg);
                }
                else
                {
                    UIPage.CurrentPage.Cmd(2005, msg);
                }
                Debug.Log("获取家具仓库数据成功");
                break;
            case 2012:
                Debug.Log("接收批量喂养");
                FactoryData factory = JsonMapper.ToObject<FactoryData>(msg);
                UIPage.CurrentPage.Cmd(2012, factory);
                // The task manager gets command 204 on every batch-feed reply, whatever the
                // current task id is.
                TaskManagger.Instance.Cmd(204);
                break;
            case 2013:
                Harvest harvest = JsonMapper.ToObject<Harvest>(msg);
                // The page gets two commands in order: the wid alone, then the whole parsed
                // harvest under HARVEST_FARM.
                UIPage.CurrentPage.Cmd(2013, harvest.data.wid);
                UIPage.CurrentPage.Cmd("HARVEST_FARM", harvest);
                Debug.Log("接收批量收获");
                break;
            case 2039:
                Debug.Log("接收升级养殖线");
                FactoryData farm = JsonMapper.ToObject<FactoryData>(msg);
                UIPage.CurrentPage.currentPop.Cmd(2039, farm);
                break;
            case 2035:
                {
                    Debug.Log("接收顾客列表");
                    ReceiveCustomerData receiveCustomer = JsonMapper.ToObject<ReceiveCustomerData>(msg);
                    // Customer and warm-stage lists go to controller singletons instead of the UI.
                    CustomerController.Instance.ReceiveCustomerDatas(receiveCustomer);
                }
                break;
            case 2020:
                {
                    Debug.Log("接收保温台列表");
                    ReceiveGET_WARM_STAGE stage = JsonMapper.ToObject<ReceiveGET_WARM_STAGE>(msg);
                    WarmStageController.Instance.GET_WARM_STAGE(stage);
                }
                break;
            case 2019:
                Debug.Log("接收菜品到保温台");
                // During task 501, the task window is closed, the page hidden and the scene's
                // Task004_001 told to serve. In every case a fresh warm-stage request (id 1020,
                // empty propIds) is sent afterwards.
                if (TaskManagger.Instance.ID == 501)
                {
                    TaskManagger.Instance.CloseCurWindow();
                    UIPage.CurrentPage.Main.activeSelf = false;
                    GameObject.FindObjectOfType<Task004_001>().Serving();
                }
                RequestGET_WARM_STAGE requestWARM_STAGE = new RequestGET_WARM_STAGE();
                requestWARM_STAGE.id = 1020;
                requestWARM_STAGE.ver = "0.01";
                requestWARM_STAGE.data = new WarmStage();
                requestWARM_STAGE.data.propIds = new List<int>();
                Instance.SendStringMessage(JsonMapper.ToJson(requestWARM_STAGE));
                break;
            case 2036:
                Debug.Log("顾客购买食物成功");
                break;
            case 2038:
                Debug.Log("顾客买单成功");
                break;
            case 2043:
                {
                    Debug.Log("获取编队信息成功");
                    ReceiveTeam team = JsonMapper.ToObject<ReceiveTeam>(msg);
                    // Order matters here: the page is told first, ArmedfWindow is popped up, and
                    // the team data then goes to whatever currentPop is after that call.
                    UIPage.CurrentPage.Cmd(2043, false);
                    UIPage.CurrentPage.PopUpWindow<ArmedfWindow>();
                    UIPage.CurrentPage.currentPop.Cmd(2043, team);
                }
                break;
            case 2025:
                {
                    Debug.Log("接收抽卡信息");
                    ReceiveDRAW_CARD dRAW_CARD = JsonMapper.ToObject<ReceiveDRAW_CARD>(msg);
                    if (UIPage.CurrentPage.currentPop != null)
                        UIPage.CurrentPage.currentPop.Cmd(2025, dRAW_CARD);
                }
                break;
            case 2027:
                {
                    Debug.Log("接收宠物列表信息");
                    ReceiveGET_MY_ANIMAL animal = JsonMapper.ToObject<ReceiveGET_MY_ANIMAL>(msg);
                    if (UIPage.CurrentPage.currentPop != null)
                        UIPage.CurrentPage.currentPop.Cmd(2027, animal);
                }
                break;
            case 2044:
                Debug.Log("修改编队信息成功");
                break;
            case 2052:
                {
                    Debug.Log("获得宠物信息");
                    ReceiveMagicalAnimal animal = JsonMapper.ToObject<ReceiveMagicalAnimal>(msg);
                    if (UIPage.CurrentPage.currentPop != null)
                        UIPage.CurrentPage.currentPop.Cmd(2052, animal);
                }
                break;
            case 2023:
                {
                    ReceiveGO_SCENE scene = JsonMapper.ToObject<ReceiveGO_SCENE>(msg);
                    UIPage.CurrentPage.currentPop.Cmd(2023, scene);
                }
                break;
            case 2024:
                UIPage.CurrentPage.currentPop.Cmd(2024, msg);
                break;
            case 2028:
                {
                    Debug.Log("接收战斗使用技能");
                    ReceiveFightInfo fightInfo = JsonMapper.ToObject<ReceiveFightInfo>(msg);
                    UIPage.CurrentPage.currentPop.Cmd(2028, fightInfo);
                }
                break;
            case 3001:
                {
                    Debug.Log("接收战斗更新");
                    ReceiveFightInfo fightInfo = JsonMapper.ToObject<ReceiveFightInfo>(msg);
                    UIPage.CurrentPage.currentPop.Cmd(3001, fightInfo);
                }
                break;
            case 2045:
                {
                    Debug.Log("接收装备信息");
                    ReceiveEquipAttribute equip = JsonMapper.ToObject<ReceiveEquipAttribute>(msg);
                    if (UIPage.CurrentPage.currentPop != null)
                        UIPage.CurrentPage.currentPop.Cmd(2045, equip);
                }
                break;
            case 3003:
                {
                    Debug.Log("+++++++++++++++++++++++++++++++++++接收战斗结算");
                    ReceiveLiquidationData extra = JsonMapper.ToObject<ReceiveLiquidationData>(msg);
                    if (UIPage.CurrentPage.currentPop != null)
                        UIPage.CurrentPage.currentPop.Cmd(3003, extra);
                }
                break;
            case 3004:
                {
                    ReceiveBuffData extra = JsonMapper.ToObject<ReceiveBuffData>(msg);
                    if (UIPage.CurrentPage.currentPop != null)
                        UIPage.CurrentPage.currentPop.Cmd(3004, extra);
                }
                break;
            case 3005:
                {
                    Debug.Log("下一波怪物");
                    ReceiveLiquidationData extra = JsonMapper.ToObject<ReceiveLiquidationData>(msg);
                    if (UIPage.CurrentPage.currentPop != null)
                        UIPage.CurrentPage.currentPop.Cmd(3005, extra);
                }
                break;
            case 3006:
                {
                    var extra = JsonMapper.ToObject<ReceiveMonsterDatas>(msg);
                    if (UIPage.CurrentPage.currentPop != null)
                        UIPage.CurrentPage.currentPop.Cmd(3006, extra);
                }
                break;
            case 3007:
                {
                    var extra = JsonMapper.ToObject<ReceivePLAYEROPERATIONS>(msg);
                    if (UIPage.CurrentPage.currentPop != null)
                        UIPage.CurrentPage.currentPop.Cmd(3007, extra);
                }
                break;
            case 2026:
                {
                    ReceiveLevel_Star level = JsonMapper.ToObject<ReceiveLevel_Star>(msg);
                    if (UIPage.CurrentPage.currentPop != null)
                        UIPage.CurrentPage.currentPop.Cmd(2026, level);
                }
                break;
            case 2018:
                {
                    ReceivePitData receivePit = JsonMapper.ToObject<ReceivePitData>(msg);
                    if (UIPage.CurrentPage.currentPop != null)
                    {
                        UIPage.CurrentPage.currentPop.Cmd(2018, receivePit);
                    }
                    Debug.Log("坑位升级成功");
                }
                break;
            case 2017:
                {
                    ReceivePitDataList receivePit = JsonMapper.ToObject<ReceivePitDataList>(msg);
                    if (UIPage.CurrentPage.currentPop != null)
                        UIPage.CurrentPage.currentPop.Cmd(2017, receivePit);
                }
                break;
            case 2046:
                if (UIPage.CurrentPage.currentPop != null)
                    UIPage.CurrentPage.currentPop.Cmd(2046);
                break;
            case 2051:
                if (UIPage.CurrentPage.currentPop != null)
                    UIPage.CurrentPage.currentPop.Cmd(2051);
                break;
            case 2047:
                {
                    ReceiveGET_SIGN_IN_DATA sign = JsonMapper.ToObject<ReceiveGET_SIGN_IN_DATA>(msg);
                    UIPage.CurrentPage.PopUpWindow<SigninWindow>(sign);
                }
                break;
            case 2048:
                {
                    ReceiveSIGN_IN sign = JsonMapper.ToObject<ReceiveSIGN_IN>(msg);
                    if (UIPage.CurrentPage.currentPop != null)
                        UIPage.CurrentPage.currentPop.Cmd(2048, sign);
                }
                break;
            case 3002:
                // Server-sent disconnect. It shows the progress window, stamps ReTime and sets
                // isreconnection like ReConnection does, but leaves offIn unchanged. It reconnects
                // at once and sends Login right after ConnectServer, without waiting for the
                // Connected callback.
                UIPage.CurrentPage.Cmd("TipWindow", "断开连接");
                if (connectingWindow == null)
                {
                    connectingWindow = new ConnectingWindow();
                    connectingWindow.Initial(UIPage.CurrentPage.Main, UIPage.CurrentPage);
                }
                else
                {
                    connectingWindow.Show();
                }
                ReTime = Time.time;
                isreconnection = true;
                IPEndPoint IPends = new IPEndPoint(IPAddress.Parse(host), port);

                //解决分包粘包问题的开关
                socket.Packaging = false;
                try
                {
                    //建立连接
                    socket.ConnectServer(IPends, null);
                    //设置数据回调
                    socket.SetDispatchMethod(Dispatch, true);
                    Login();
                }
                catch (Exception)
                {
                    // On a throw, the socket is closed and the connect and login are tried once
                    // more. A second throw leaves through CheakCode's catch, and the return skips
                    // nothing that the break would not.
                    if (socket != null)
                        socket.Close();
                    socket.ConnectServer(IPends, null);
                    //设置数据回调
                    socket.SetDispatchMethod(Dispatch, true);
                    Login();
                    return;
                }
                break;
            case 2042:
                // Asks for the animal list twice: once now through SendStringMessage, and once
                // more through MainScript.DelaySendMsg with the same JSON.
                RequestGET_MY_ANIMAL my_Animal = new RequestGET_MY_ANIMAL();
                my_Animal.id = 1027;
                my_Animal.ver = "0.01";
                my_Animal.data = new RGET_MY_ANIMAL();
                Instance.SendStringMessage(JsonMapper.ToJson(my_Animal));
                MainScript.Instance.DelaySendMsg(JsonMapper.ToJson(my_Animal));
                break;
            case 3009:
                {
                    // A new-mail notice only sets the new-mail marker; the parsed count is not
                    // used.
                    ReceiveNewMailCount data = JsonMapper.ToObject<ReceiveNewMailCount>(msg);
                    MailManagger.Inistance.OpenNew(true);
                }
                break;
            case 2056:
                {
                    ReceiveMailList data = JsonMapper.ToObject<ReceiveMailList>(msg);
                    Debug.Log(msg);
                    // MailWindow is popped up first so that currentPop can take the list. The
                    // new-mail marker is cleared only when a popup is present.
                    UIPage.CurrentPage.PopUpWindow<MailWindow>();
                    if (UIPage.CurrentPage.currentPop != null)
                    {
                        MailManagger.Inistance.OpenNew(false);
                        UIPage.CurrentPage.currentPop.Cmd(2056, data);
                    }
                }
                break;
            case 2057:
                UIPage.CurrentPage.Cmd("TipWindow", "邮件已读");
                break;
            case 2058:
                UIPage.CurrentPage.Cmd("TipWindow", "删除邮件成功");
                break;
            case 2059:
                {
                    // Reward replies here, in 2050 and in 2040 below each build a new
                    // GetItemWindow under the page's parent object and pass it the parsed data
                    // with the id.
                    ReceiveGetMailAttachment data = JsonMapper.ToObject<ReceiveGetMailAttachment>(msg);
                    var w = new GetItemWindow();
                    w.Initial(UIPage.CurrentPage.Main.parent, UIPage.CurrentPage);
                    w.Cmd(2059, data);
                }
                break;
            case 2049:
                {
                    ReceiveTask data = JsonMapper.ToObject<ReceiveTask>(msg);
                    Debug.Log("接收任务数据");
                    UIPage.CurrentPage.Cmd(2049, data);
                }
                break;
            case 2050:
                {
                    Debug.Log("接收任务奖励");
                    // An open task window is closed and the task id reset before the reward window
                    // appears.
                    if(TaskManagger.Instance.curentWindow != null)
                    {
                        TaskManagger.Instance.CloseCurWindow();
                        TaskManagger.Instance.ReSetId();
                    }
                    ReceiveTaskAward data = JsonMapper.ToObject<ReceiveTaskAward>(msg);
                    var w = new GetItemWindow();
                    w.Initial(UIPage.CurrentPage.Main.parent, UIPage.CurrentPage);
                    w.Cmd(2050, data);
                }
                break;
            case 2053:
                {
                    // 2053 is parsed and not used further, and 2061 is ignored.
                    ReceiveGuidanceData data = JsonMapper.ToObject<ReceiveGuidanceData>(msg);
                }
                break;
            case 2061:
                break;
            case 2034:
                if (UIPage.CurrentPage.currentPop != null)
                    UIPage.CurrentPage.currentPop.Cmd(2034, msg);
                break;
            case 2014:
                if (UIPage.CurrentPage.currentPop != null)
                    UIPage.CurrentPage.currentPop.Cmd(2014, msg);
                break;
            case 2064:
                {
                    var data = JsonMapper.ToObject<ReceiveAD>(msg);
                    // Stores the received ad key and type on Example and clears Example.adPlay.
                    Example.adPlay = false;
                    Example.Instance.key = data.data.key;
                    Example.Instance.type = data.data.type;
                }
                break;
            case 2065:
                {
                    var data = JsonMapper.ToObject<ReceiveUpdataAD>(msg);
                    Debug.Log("接收广告数据" + (data.data.finish));
                    // Nothing happens unless finish is true, and advertType then chooses the
                    // effect. Example: CUSTOMER sends a customer request (id 1035) and hides any
                    // popup, while MONEY_DOUBLE tells the page and sets CanteenPage.earnings to 2.
                    if (data.data.finish)
                    {
                      
                        AdvertType adType = (AdvertType)data.data.advertType;
                        switch (adType)
                        {
                            case AdvertType.SIGN_DOUBLE_REWARD:
                                break;
                            case AdvertType.HARVEST_FOOD_RATE_DOUBLE:
                                Debug.Log("菜品双倍");
                                if (UIPage.CurrentPage.currentPop != null)
                                    UIPage.CurrentPage.currentPop.Cmd(2065, data);
                                break;
                            case AdvertType.BU_CBA_JIA:
                                Debug.Log("补差价成功");
                                break;
                            case AdvertType.CUSTOMER:
                                RequestGET_CUSTOMER_DATA customer = new RequestGET_CUSTOMER_DATA();
                                customer.id = 1035;
                                customer.ver = "0.01";
                                customer.data = new GET_CUSTOMER_DATA();
                                SendStringMessage(JsonMapper.ToJson(customer));
                                if (UIPage.CurrentPage.currentPop != null)
                                    UIPage.CurrentPage.currentPop.Hide();
                                Debug.Log("宣传单使用成功");
                                break;
                            case AdvertType.SPEED:
                                Debug.Log("加速已完成");
                                if (UIPage.CurrentPage.currentPop != null)
                                    UIPage.CurrentPage.currentPop.Cmd(2065, data);
                                break;
                            case AdvertType.MONEY_DOUBLE:
                                UIPage.CurrentPage.Cmd(2065);
                                CanteenPage.earnings = 2;
                                Debug.Log("收益双倍开启");
                                break;
                            default:
                                break;
                        }
                      
                    }
                    
                }
                    break;
            case 2068:
                // The ad data is stored before the page is told, so the page's handler can read
                // FCAdvertising.aDData.
                FCAdvertising.aDData = JsonMapper.ToObject<ReceiveGetADData>(msg).data;
                UIPage.CurrentPage.Cmd(2068);
                break;
            case 2067: 
                Debug.Log("绑定成功");
                if (UIPage.CurrentPage.currentPop != null)
                    UIPage.CurrentPage.currentPop.Cmd(2067);
                break;
            default:
                break;
        }
        // 2040 has no case in the switch; it passes through the default there and is handled here.
        if (id == 2040)
        {
            ReceiveGET_HANG_UP_REWARD data = JsonMapper.ToObject<ReceiveGET_HANG_UP_REWARD>(msg);
            var w = new GetItemWindow();
            w.Initial(UIPage.CurrentPage.Main.parent, UIPage.CurrentPage);
            w.Cmd(2040, data);
        }
    }

    void Login()
    {
        // Builds login request 1003 with type 4 and device fields taken from fixed slots of
        // GetDeviceInfo.texts. In the shown code only the 3002 disconnect path calls it, once
        // after each connect attempt.
        RequestaskLoginAccount data = new RequestaskLoginAccount();
        data.id = 1003;
        data.ver = "0.01";
        data.data = new RequestaskLoginAccountData();
        data.data.type = 4;
        data.data.phoneModel = GetDeviceInfo.texts[0];
        data.data.imei = GetDeviceInfo.texts[3];

        data.data.phoneVer = GetDeviceInfo.texts[15];
        Instance.SendStringMessage(JsonMapper.ToJson(data));
    }

    public void test(string strone, string strtwo, string str, string str1)
    {
        // Sends a JSON object with id, ver and a data object straight through socket.SendMessage
        // with tag 100, without the 8-byte header that SendStringMessage adds. Send failures are
        // logged and not rethrown.
        JsonData test = new JsonData();
        test["id"] = strone;
        test["ver"] = strtwo;
        JsonData jsonData = new JsonData();
        test["data"] = jsonData;
        jsonData["telephone"] = str;
        jsonData[str] = str;
        jsonData["code"] = str1;
        jsonData["type"] = 1;
        string strmsg = test.ToJson();
        try
        {
            byte[] bytes = Encoding.UTF8.GetBytes(strmsg);
            socket.SendMessage(bytes, 100);
            Debug.Log("连接成功发送消息成功");
        }
        catch (Exception)
        {
            Debug.Log("连接成功发送消息失败");
        }
    }

    public void SendStringMessage(string msg)
    {
        // Frames a string for the server in the layout jiebao reads: 4 bytes holding 255
        // big-endian (00 00 00 FF), 4 bytes with the UTF-8 byte count big-endian, then the bytes.
        // The count is in bytes, not characters. Example: a two-character string becomes 00 00 00
        // FF 00 00 00 02 followed by its 2 bytes, 10 bytes in all.
        var temp = Encoding.UTF8.GetBytes(msg);
        var last = new byte[4 + 4 + temp.Length];
        var pre = new byte[4];
        pre[3] = (byte)(255);
        pre[2] = (byte)(0);
        pre[1] = (byte)(0);
        pre[0] = (byte)(0);
        var lenbytes = new byte[4];
        lenbytes[3] = (byte)(temp.Length & 0xFF);//返回低八位
        lenbytes[2] = (byte)((temp.Length >> 8) & 0xFF);//右移八位，返回后八位
        lenbytes[1] = (byte)((temp.Length >> 16) & 0xFF);//右移16位，返回后八位
        // The top byte needs no mask, since an array length is never negative and shifting it
        // right by 24 leaves at most 127.
        lenbytes[0] = (byte)((temp.Length >> 24));
        Buffer.BlockCopy(pre, 0, last, 0, pre.Length);
        Buffer.BlockCopy(lenbytes, 0, last, 4, lenbytes.Length);
        Buffer.BlockCopy(temp, 0, last, 8, temp.Length);
        socket.SendMessage(last, 0);
    }
    /// <summary>
    /// 断开服务器
    /// </summary>
    public void Dispose()
    {
        // Only closes the socket. The singleton and its flags stay as they are, and nothing here
        // sets offIn.
        socket.Close();
        Debug.Log("断开服务器连接");
    }
}
