// Stand-in for the game's server (not rebuilt): the TCP listener on 127.0.0.1:8090 with the client's
// framing (int32 BE 255, int32 BE length, UTF-8 JSON), the UDP endpoint 8899 for the KCP client,
// request dispatch to [Req(id)] handlers, per-connection sessions (a connection with no login that names a
// logged-in account id, the game's Socket1, acts for that player) and the CSV tables reader.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class ReqAttribute : Attribute
    {
        public int Id;
        public ReqAttribute(int id) { Id = id; }
    }

    public static partial class Handlers { }

    public static class Server
    {
        public const int ErrData = 4005, ErrNoCode = 4002, ErrOffline = 4010;
        public static readonly object Lock = new object();
        public static readonly Dictionary<int, Action<Session, JsonData>> Routes = new Dictionary<int, Action<Session, JsonData>>();
        public static readonly Dictionary<string, Player> Players = new Dictionary<string, Player>();
        public static readonly List<Session> Sessions = new List<Session>();
        // requests allowed before a login
        static readonly HashSet<int> Open = new HashSet<int> { 1000, 1001, 1002, 1003 };

        public static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        public static void Main(string[] args)
        {
            int port = 8090, udp = 8899;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                if (args[i] == "--udp") udp = int.Parse(args[i + 1]);
            }
            foreach (var m in typeof(Handlers).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                foreach (var a in m.GetCustomAttributes<ReqAttribute>())
                    Routes[a.Id] = (Action<Session, JsonData>)m.CreateDelegate(typeof(Action<Session, JsonData>));
            Console.WriteLine($"[server] tables in {Tables.Dir ?? "(not found)"}; {Routes.Count} handlers");
            new Thread(() => Udp(udp)) { IsBackground = true }.Start();
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine($"[server] listening on 127.0.0.1:{port} (tcp), {udp} (udp)");
            Console.Out.Flush();
            while (true)
            {
                var c = listener.AcceptTcpClient();
                var s = new Session(c);
                lock (Lock) Sessions.Add(s);
                new Thread(s.Run) { IsBackground = true }.Start();
            }
        }

        // The KCP endpoint: every datagram is answered with the same bytes (an echo/ack).
        static void Udp(int port)
        {
            try
            {
                using var u = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
                while (true)
                {
                    IPEndPoint from = null;
                    var b = u.Receive(ref from);
                    Console.WriteLine($"[udp] {b.Length} bytes from {from}, echoed");
                    u.Send(b, b.Length, from);
                }
            }
            catch (Exception e) { Console.WriteLine("[udp] stopped: " + e.Message); }
        }

        public static void Dispatch(Session s, string text)
        {
            JsonData req;
            int id;
            try { req = JsonMapper.ToObject(text); id = ToInt(req["id"]); }
            catch (Exception) { Log("<-", "bad json " + Short(text)); s.Error(0, ErrData); return; }
            Log("<- " + id, Short(text));
            lock (Lock)
            {
                if (!Routes.TryGetValue(id, out var h)) { s.Error(id + 1000, ErrNoCode); return; }
                if (s.P == null && !Open.Contains(id) && (s.P = Named(req["data"])) != null) { s.Attached = true; Log("conn", $"#{s.No} attached to account {s.P.AccountId}"); }
                if (s.P == null && !Open.Contains(id)) { s.Error(id + 1000, ErrOffline); return; }
                try { h(s, req); }
                catch (Exception e) { Log("!! " + id, e.GetType().Name + ": " + e.Message); s.Error(id + 1000, ErrData); }
            }
        }

        /// <summary>
        /// The player that a request of a connection with no login names (account_id, accountId or target_account_id
        /// anywhere in its data), if logged in on another live connection: the game's second connection (Socket1)
        /// sends no login, only the account id (Socket1.GetID) in some requests.
        /// </summary>
        static Player Named(JsonData d)
        {
            if (d == null || !(d.IsObject || d.IsArray)) return null;
            if (d.IsArray) { for (int i = 0; i < d.Count; i++) { var p = Named(d[i]); if (p != null) return p; } return null; }
            foreach (var k in d.Keys)
            {
                var p = k == "account_id" || k == "accountId" || k == "target_account_id"
                    ? Sessions.Where(x => x.Alive && !x.Attached && x.P != null && x.P.AccountId == ToInt(d[k])).Select(x => x.P).FirstOrDefault()
                    : Named(d[k]);
                if (p != null) return p;
            }
            return null;
        }

        public static int ToInt(JsonData d)
        {
            if (d == null) return 0;
            if (d.IsInt) return (int)d;
            if (d.IsLong) return (int)(long)d;
            if (d.IsDouble) return (int)(double)d;
            if (d.IsString) { int.TryParse((string)d, out var v); return v; }
            if (d.IsBoolean) return (bool)d ? 1 : 0;
            return 0;
        }
        public static long ToLong(JsonData d) => d == null ? 0 : d.IsLong ? (long)d : d.IsString ? (long.TryParse((string)d, out var v) ? v : 0) : ToInt(d);
        public static string Short(string s) => s.Length > 300 ? s.Substring(0, 300) + "..." : s;
        public static void Log(string dir, string text) { lock (Console.Out) Console.WriteLine($"[{dir}] {text}"); }
    }

    /// <summary>Helpers to read the request JSON safely.</summary>
    public static class J
    {
        public static JsonData Get(JsonData d, string key) => d != null && d.IsObject && d.ContainsKey(key) ? d[key] : null;
        public static int Int(JsonData d, string key) => Server.ToInt(Get(d, key));
        public static long Long(JsonData d, string key) => Server.ToLong(Get(d, key));
        public static string Str(JsonData d, string key) { var v = Get(d, key); return v == null ? null : v.IsString ? (string)v : v.ToJson(); }
        public static bool Bool(JsonData d, string key) { var v = Get(d, key); return v != null && (v.IsBoolean ? (bool)v : Server.ToInt(v) != 0); }
        public static IEnumerable<JsonData> List(JsonData d, string key)
        {
            var v = Get(d, key);
            if (v == null || !v.IsArray) yield break;
            for (int i = 0; i < v.Count; i++) yield return v[i];
        }
        public static List<int> Ints(JsonData d, string key) => List(d, key).Select(Server.ToInt).ToList();
    }

    public class Session
    {
        public Player P;
        public readonly int No;
        static int count;
        readonly TcpClient client;
        readonly NetworkStream stream;
        public bool Alive = true;
        /// <summary>Acts for the player by the account id its requests carry, without a login (Socket1).</summary>
        public bool Attached;

        public Session(TcpClient c) { client = c; stream = c.GetStream(); No = Interlocked.Increment(ref count); }

        public void Run()
        {
            Server.Log("conn", $"#{No} connected");
            var head = new byte[8];
            try
            {
                while (true)
                {
                    if (!ReadFull(head, 8)) break;
                    int mark = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
                    int len = (head[4] << 24) | (head[5] << 16) | (head[6] << 8) | head[7];
                    if (mark != 255 || len < 0 || len > (1 << 24)) { Server.Log("conn", $"#{No} bad frame {mark}/{len}"); break; }
                    var body = new byte[len];
                    if (!ReadFull(body, len)) break;
                    Server.Dispatch(this, Encoding.UTF8.GetString(body));
                }
            }
            catch (Exception) { }
            Close();
            Server.Log("conn", $"#{No} closed");
        }

        bool ReadFull(byte[] b, int n)
        {
            int got = 0;
            while (got < n) { int r = stream.Read(b, got, n - got); if (r <= 0) return false; got += r; }
            return true;
        }

        public void Close()
        {
            Alive = false;
            lock (Server.Lock) Server.Sessions.Remove(this);
            try { client.Close(); } catch (Exception) { }
        }

        void Write(int code, int id, object data)
        {
            string json = data == null ? "{}" : data is JsonData jd ? jd.ToJson() : JsonMapper.ToJson(data);
            string text = "{\"code\":" + code + ",\"id\":" + id + ",\"data\":" + json + "}";
            Server.Log("-> " + id, Server.Short(text));
            var body = Encoding.UTF8.GetBytes(text);
            var frame = new byte[8 + body.Length];
            frame[3] = 255;
            frame[4] = (byte)(body.Length >> 24); frame[5] = (byte)(body.Length >> 16); frame[6] = (byte)(body.Length >> 8); frame[7] = (byte)body.Length;
            Buffer.BlockCopy(body, 0, frame, 8, body.Length);
            try { lock (stream) stream.Write(frame, 0, frame.Length); }
            catch (Exception) { Alive = false; }
        }

        public static JsonData Empty() { var d = new JsonData(); d.SetJsonType(JsonType.Object); return d; }
        public static JsonData Arr() { var d = new JsonData(); d.SetJsonType(JsonType.Array); return d; }

        /// <summary>A reply: code 200, the reply id, the data object (any object LitJson can write, or JsonData).</summary>
        public void Send(int id, object data) => Write(200, id, data);
        /// <summary>An error reply: the code is one of the client's ErrorCode values.</summary>
        public void Error(int id, int code) => Write(code, id, null);
        /// <summary>A push the client did not ask for (3002, 3008, 3009, fight pushes...).</summary>
        public void Push(int id, object data) => Write(200, id, data);
        /// <summary>3008: the account data after a change of gold, diamond, stamina, level or exp.</summary>
        public void PushAccount() { if (P != null) Push(3008, new { accountData = P.AccountData() }); }
    }

    /// <summary>The game's CSV tables (StreamingAssets/*.csv): row 1 = column names, row 2 skipped, data from row 3.</summary>
    public static class Tables
    {
        static readonly Dictionary<string, List<Dictionary<string, string>>> cache = new Dictionary<string, List<Dictionary<string, string>>>();
        public static readonly string Dir = FindDir();

        static string FindDir()
        {
            var env = Environment.GetEnvironmentVariable("PROGRAM_ROOT");
            if (!string.IsNullOrEmpty(env) && Directory.Exists(Path.Combine(env, "StreamingAssets"))) return Path.Combine(env, "StreamingAssets");
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "StreamingAssets"))) return Path.Combine(d.FullName, "StreamingAssets");
            return null;
        }

        public static List<Dictionary<string, string>> Rows(string file)
        {
            lock (cache)
            {
                if (cache.TryGetValue(file, out var rows)) return rows;
                rows = new List<Dictionary<string, string>>();
                var path = Dir == null ? null : Path.Combine(Dir, file);
                if (path == null || !File.Exists(path)) { Console.WriteLine($"[tables] missing {file}"); return rows; }
                var lines = File.ReadAllText(path, Encoding.UTF8).TrimStart('\uFEFF').Split('\n');
                var names = lines[0].Split(',').Select(n => n.Trim()).ToArray();
                for (int i = 2; i < lines.Length; i++)
                {
                    var line = lines[i].TrimEnd('\r');
                    if (line.Trim().Length == 0) continue;
                    var cells = line.Split(',');
                    var row = new Dictionary<string, string>();
                    for (int j = 0; j < names.Length && j < cells.Length; j++) row[names[j]] = cells[j].Trim();
                    rows.Add(row);
                }
                cache[file] = rows;
                return rows;
            }
        }

        public static string Str(Dictionary<string, string> row, string col) => row != null && row.TryGetValue(col, out var v) ? v : "";
        public static int Int(Dictionary<string, string> row, string col)
        {
            var s = Str(row, col);
            if (int.TryParse(s, out var v)) return v;
            return double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? (int)f : 0;
        }
        /// <summary>The first row whose column equals the value (e.g. Find("物品表.csv", "id", "10007001")).</summary>
        public static Dictionary<string, string> Find(string file, string col, object value) =>
            Rows(file).FirstOrDefault(r => Str(r, col) == value.ToString());
        /// <summary>"a=b|c=d" cells as (a,b) pairs.</summary>
        public static List<(int, int)> Pairs(string cell)
        {
            var list = new List<(int, int)>();
            foreach (var part in (cell ?? "").Split('|', ';'))
            {
                var kv = part.Split('=', ':', '_');
                if (kv.Length == 2 && int.TryParse(kv[0].Trim(), out var a) && int.TryParse(kv[1].Trim(), out var b)) list.Add((a, b));
            }
            return list;
        }
    }
}
