// Stand-in for the HGUI UI framework (huqiang): TcpSocket, a TCP client on System.Net.Sockets. Connect and
// receive run on background threads; Connected, ConnectFaild and the dispatch method reach the game on the
// frame thread (App.Post, run by HGUIRender.Update). With Packaging false the received bytes are raw.
// Messages sent while a connect is under way go out once it connects (3002's re-login is sent right after it).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace huqiang
{
    public enum PackType { None, Part, Total, MsgId }

    /// <summary>One TCP connection: a socket with a lock for sending.</summary>
    public class TcpLink
    {
        public Socket Link;
        public bool Closed;
        readonly object sendLock = new object();
        public void Send(byte[] data, int offset, int count)
        {
            lock (sendLock)
            {
                while (count > 0) { int n = Link.Send(data, offset, count, SocketFlags.None); offset += n; count -= n; }
            }
        }
        public void Close()
        {
            if (Closed) return;
            Closed = true;
            try { Link?.Shutdown(SocketShutdown.Both); } catch (Exception) { }
            try { Link?.Close(); } catch (Exception) { }
        }
    }

    public class TcpSocket
    {
        static readonly List<TcpSocket> all = new List<TcpSocket>();
        readonly int bufferSize;
        public PackType packType;
        /// <summary>When true, framed messages would be unpacked; the game uses false (raw bytes).</summary>
        public bool Packaging;
        public Action Connected;
        public Action<string> ConnectFaild;
        Action<byte[], byte, object> dispatch;
        bool dispatchOnFrame = true;
        TcpLink link;
        int generation;
        /// <summary>Messages sent while the connect is still under way: sent in order once it connects.</summary>
        readonly List<byte[]> pending = new List<byte[]>();

        public TcpSocket(int bufferSize, PackType type, int sendBufferSize)
        {
            this.bufferSize = Math.Max(1024, bufferSize);
            packType = type;
            lock (all) all.Add(this);
        }
        public bool isConnection { get; private set; }

        /// <summary>Connects in the background (closing any earlier connection); reports Connected or ConnectFaild.</summary>
        public void ConnectServer(IPEndPoint endPoint, object state)
        {
            Close();
            lock (pending) pending.Clear();
            int gen = ++generation;
            var l = new TcpLink { Link = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp) { NoDelay = true } };
            link = l;
            new Thread(() =>
            {
                try { l.Link.Connect(endPoint); }
                catch (Exception e)
                {
                    l.Close();
                    Post(gen, () => ConnectFaild?.Invoke(e.Message));
                    return;
                }
                if (gen != generation) { l.Close(); return; }
                lock (pending)
                {
                    try { foreach (var m in pending) l.Send(m, 0, m.Length); } catch (Exception) { }
                    pending.Clear();
                    isConnection = true;
                }
                Post(gen, () => Connected?.Invoke());
                Receive(l, gen);
            }) { IsBackground = true, Name = "TcpSocket" }.Start();
        }

        void Receive(TcpLink l, int gen)
        {
            var buf = new byte[bufferSize];
            try
            {
                while (!l.Closed)
                {
                    int n = l.Link.Receive(buf);
                    if (n <= 0) break;
                    var data = new byte[n];
                    Buffer.BlockCopy(buf, 0, data, 0, n);
                    if (dispatchOnFrame) Post(gen, () => dispatch?.Invoke(data, 0, null));
                    else if (gen == generation) dispatch?.Invoke(data, 0, null);
                }
            }
            catch (Exception e) { if (!l.Closed) Debug.Log("TcpSocket: " + e.Message); }
            if (gen == generation) isConnection = false;
            l.Close();
        }

        void Post(int gen, Action a) => App.Post(() => { if (gen == generation) a(); });

        /// <summary>Sets the receiver of incoming bytes; onFrameThread delivers them from the frame loop.</summary>
        public void SetDispatchMethod(Action<byte[], byte, object> method, bool onFrameThread)
        {
            dispatch = method;
            dispatchOnFrame = onFrameThread;
        }

        /// <summary>Sends the bytes as they are (the game frames its own messages); false if not connected.</summary>
        public bool SendMessage(byte[] data, int tag)
        {
            var l = link;
            lock (pending) if (l != null && !isConnection && !l.Closed) { pending.Add(data); return true; }
            if (l == null || !isConnection || l.Closed) { Debug.Log("TcpSocket: send while not connected"); return false; }
            try { l.Send(data, 0, data.Length); return true; }
            catch (Exception e) { Debug.Log("TcpSocket: " + e.Message); isConnection = false; l.Close(); return false; }
        }

        public void Close()
        {
            generation++;
            isConnection = false;
            link?.Close();
            link = null;
        }

        public static void CloseAll()
        {
            lock (all) foreach (var s in all) s.Close();
        }
    }
}
