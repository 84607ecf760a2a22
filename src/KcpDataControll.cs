/*
 * Sends and receives UDP datagrams to one endpoint, each starting with a 4-byte big-endian
 * conversation number. Connection drops any earlier link, connects, starts a background receive
 * thread and sends a "connect" handshake. That thread only queues raw datagrams, and
 * DispatchMessage, called from the frame thread, drains the queue under the same lock. Close stops
 * sending at once, and closing the socket makes the pending receive throw so the thread exits.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Assets.Net
{
    /// <summary>
    /// KCP 连接: a UDP link to the given endpoint. Connection opens it and sends the conversation's
    /// handshake; datagrams are received on a background thread and drained on the frame thread by
    /// DispatchMessage. Once OpenLog was called, the traffic is logged.
    /// </summary>
    public class KcpDataControll
    {
        private static KcpDataControll instance;
        public static KcpDataControll Instance
        {
            get
            {
                if (instance == null)
                    instance = new KcpDataControll();
                return instance;
            }
        }

        private UdpClient client;
        private Thread receiveThread;
        /// <summary>
        /// Shared between the receive thread and DispatchMessage, and every access locks on the
        /// queue itself.
        /// </summary>
        private readonly Queue<byte[]> messageQueue = new Queue<byte[]>();
        private bool log;
        /// <summary>会话号, the first 4 bytes of every datagram.</summary>
        public uint conv = 1;
        public bool isConnection { get; private set; }

        /// <summary>
        /// 建立连接
        /// </summary>
        public void Connection(string host, int port)
        {
            // Closing first lets a repeated call replace the old socket. The old thread's blocked
            // Receive then fails and its loop returns.
            Close();
            try
            {
                client = new UdpClient();
                // IPAddress.Parse accepts only a numeric address, so a host name throws here and
                // ends in the catch with isConnection false.
                client.Connect(new IPEndPoint(IPAddress.Parse(host), port));
                isConnection = true;
                // The thread is given this client as its state, so it keeps reading that socket
                // after the field is replaced or cleared.
                receiveThread = new Thread(Receive) { IsBackground = true };
                receiveThread.Start(client);
                Send(Encoding.UTF8.GetBytes("connect"));
            }
            catch (Exception e)
            {
                isConnection = false;
                Debug.LogError("KCP连接失败 " + host + ":" + port + " " + e.Message);
            }
        }

        public void OpenLog()
        {
            log = true;
        }

        /// <summary>
        /// Sends one datagram: the 4-byte conversation number (big-endian), then the payload.
        /// </summary>
        public void Send(byte[] payload)
        {
            if (client == null || !isConnection)
                return;
            // Example: conv 1 and the 7-byte "connect" payload give an 11-byte datagram of 00 00
            // 00 01 followed by the text.
            var last = new byte[4 + payload.Length];
            last[0] = (byte)(conv >> 24);
            last[1] = (byte)(conv >> 16);
            last[2] = (byte)(conv >> 8);
            last[3] = (byte)conv;
            Buffer.BlockCopy(payload, 0, last, 4, payload.Length);
            try
            {
                client.Send(last, last.Length);
                if (log)
                    Debug.Log("KCP发送 " + last.Length + " bytes");
            }
            catch (Exception e)
            {
                Debug.LogError("KCP发送失败 " + e.Message);
            }
        }

        void Receive(object state)
        {
            var udp = (UdpClient)state;
            IPEndPoint from = null;
            while (true)
            {
                byte[] bytes;
                try
                {
                    bytes = udp.Receive(ref from);
                }
                catch (Exception)
                {
                    // Any receive error ends the thread, including the one that Close causes.
                    return;
                }
                lock (messageQueue)
                    messageQueue.Enqueue(bytes);
            }
        }

        /// <summary>
        /// Drains what has arrived since the last frame.
        /// </summary>
        public void DispatchMessage()
        {
            while (true)
            {
                byte[] bytes;
                lock (messageQueue)
                {
                    // The lock covers only the dequeue, so the logging below never blocks the
                    // receive thread.
                    if (messageQueue.Count == 0)
                        return;
                    bytes = messageQueue.Dequeue();
                }
                if (log)
                {
                    // Reads the conversation number back in the same big-endian order that Send
                    // writes it. A datagram shorter than 4 bytes shows 0.
                    uint id = bytes.Length >= 4 ? (uint)(bytes[0] << 24 | bytes[1] << 16 | bytes[2] << 8 | bytes[3]) : 0;
                    string body = bytes.Length > 4 ? Encoding.UTF8.GetString(bytes, 4, bytes.Length - 4) : "";
                    Debug.Log("KCP接收 " + bytes.Length + " bytes conv=" + id + " " + body);
                }
            }
        }

        public void Close()
        {
            isConnection = false;
            if (client != null)
            {
                client.Close();
                client = null;
            }
        }
    }
}
