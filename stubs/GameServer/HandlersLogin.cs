// Stand-in for the game's server (not rebuilt): heartbeat, accounts and login, scene layouts, ads.
using System;
using System.Linq;
using LitJson;

namespace GameServer
{
    public static partial class Handlers
    {
        [Req(1000)]
        static void Heart(Session s, JsonData req) => s.Send(2000, new { time = Server.Now });

        static bool IsPhone(string t) => t != null && t.Length == 11 && t[0] == '1' && t.All(char.IsDigit);
        static bool IsCode(string c) => c != null && c.Length == 6 && c.All(char.IsDigit);

        /// <summary>CREAT_ACCOUNT: phone + 6-digit code; a phone already registered is refused.</summary>
        [Req(1001)]
        static void CreateAccount(Session s, JsonData req)
        {
            var d = req["data"];
            string tel = J.Str(d, "telephone"), code = J.Str(d, "code");
            if (!IsPhone(tel)) { s.Error(2001, 4001); return; }
            if (!IsCode(code)) { s.Error(2001, 4004); return; }
            if (Server.Players.ContainsKey("tel:" + tel)) { s.Error(2001, 4003); return; }
            var p = new Player("tel:" + tel) { Telephone = tel };
            Server.Players[p.Account] = p;
            s.Send(2001, new { id = p.AccountId, telephone = tel, nickName = p.NickName });
        }

        /// <summary>LOGIN_ACCOUNT: type 4 = device (account made on first sight), type 1 = registered phone + code.</summary>
        [Req(1003)]
        static void Login(Session s, JsonData req)
        {
            var d = req["data"];
            int type = J.Int(d, "type");
            Player p;
            if (type == 4)
            {
                string dev = J.Str(d, "imei") ?? J.Str(d, "phoneModel") ?? "device";
                if (!Server.Players.TryGetValue("dev:" + dev, out p)) Server.Players["dev:" + dev] = p = new Player("dev:" + dev);
            }
            else if (type == 1)
            {
                string tel = J.Str(d, "telephone"), code = J.Str(d, "code");
                if (!IsPhone(tel)) { s.Error(2003, 4001); return; }
                if (!IsCode(code)) { s.Error(2003, 4004); return; }
                if (!Server.Players.TryGetValue("tel:" + tel, out p)) { s.Error(2003, 4008); return; }
            }
            else { s.Error(2003, 4006); return; }
            // the same account on another live connection: that one is told (3002) and dropped
            foreach (var o in Server.Sessions.Where(x => x != s && x.P == p && x.Alive && !x.Attached).ToList()) { o.Push(3002, new { accountId = p.AccountId }); o.P = null; o.Close(); }
            s.P = p;
            p.LoginTime = Server.Now;
            s.Send(2003, new
            {
                id = p.AccountId, nickName = p.NickName, telephone = p.Telephone, userName = p.Account, token = p.Token, validity = 7 * 24 * 3600,
                createTime = p.CreateTime, updateTime = Server.Now, regIp = "127.0.0.1", phoneModel = J.Str(d, "phoneModel") ?? "", phoneVer = J.Str(d, "phoneVer") ?? "",
                imei = J.Str(d, "imei") ?? "", driverId = J.Str(d, "imei") ?? "", platform = J.Str(d, "platform") ?? "", appVersion = J.Str(d, "appVersion") ?? "",
                accountData = p.AccountData()
            });
        }

        /// <summary>SCENE_LAYOUT: the placed furniture of map 1 (canteen) or 2 (cultivation).</summary>
        [Req(1004)]
        static void SceneLayout(Session s, JsonData req)
        {
            int map = J.Int(req["data"], "map_type");
            if (map != 1 && map != 2) { s.Error(2004, 4012); return; }
            var p = s.P;
            s.Send(2004, new
            {
                map_type = map,
                furnitureWarehouses = p.Furniture.Where(f => f.MapType == map && f.IsUse == 1).Select(p.FurnData).ToList(),
                customerDataList = new object[0]
            });
        }

        /// <summary>GETADVERTISING: the ad key of this player (made once).</summary>
        [Req(1064)]
        static void AdKey(Session s, JsonData req)
        {
            s.P.AdKey ??= Guid.NewGuid().ToString("N").Substring(0, 16);
            s.Send(2064, new { key = s.P.AdKey, type = 1 });
        }

        /// <summary>BINDADVERTISING: what the next watched ad rewards (advertType and its payload).</summary>
        [Req(1067)]
        static void BindAd(Session s, JsonData req)
        {
            var d = req["data"];
            int t = J.Int(d, "advertType");
            if (t < 1 || t > 6) { s.Error(2067, 4115); return; }
            if (s.P.AdKey == null) { s.Error(2067, 4117); return; }
            string key = J.Str(d, "key");
            if (!string.IsNullOrEmpty(key) && key != s.P.AdKey) { s.Error(2067, 4118); return; }
            if (t == 3 && s.P.BcjNum <= 0) { s.Error(2067, 4122); return; }
            if (t == 2 && s.P.LastHarvest.Count == 0) { s.Error(2067, 4116); return; }
            s.P.AdBind = d;
            s.Send(2067, new { advertType = t, key = s.P.AdKey });
        }

        /// <summary>UPDATAADVERTISING: the ad was watched (state 2 = skipped): the bound reward is granted, reply 2065.</summary>
        [Req(1065)]
        static void AdDone(Session s, JsonData req)
        {
            var p = s.P;
            var d = req["data"];
            string key = J.Str(d, "key");
            if (!string.IsNullOrEmpty(key) && key != p.AdKey) { s.Error(2065, 4118); return; }
            if (p.AdBind == null) { s.Error(2065, 4119); return; }
            if (J.Int(d, "state") == 2) { p.AdBind = null; s.Error(2065, 4121); return; }
            var b = p.AdBind;
            p.AdBind = null;
            int t = J.Int(b, "advertType");
            var o = new JsonData();
            o["advertType"] = t; o["finish"] = true; o["key"] = p.AdKey; o["accountId"] = p.AccountId; o["state"] = 1; o["type"] = 1;
            o["beginTime"] = (int)(Server.Now / 1000); o["showTime"] = 30;
            switch (t)
            {
                case 1: SignDouble(s, o); break; // server2 may implement it (sign-in reward again)
                case 2: // the last dishes harvested, again
                    {
                        var first = p.LastHarvest.FirstOrDefault();
                        foreach (var (id, n) in p.LastHarvest) p.Add(id, n);
                        o["item"] = JsonMapper.ToObject(JsonMapper.ToJson(new { itemId = first.id, count = first.n }));
                        o["list"] = JsonMapper.ToObject(JsonMapper.ToJson(p.LastHarvest.Select(x => new { itemId = x.id, count = x.n }).ToList()));
                        p.LastHarvest.Clear();
                        break;
                    }
                case 3: // the layout change, with its price waived
                    p.BcjNum--;
                    Put(s, J.Get(b, "updateLayoutReq"), true);
                    break;
                case 4: break; // the client then asks 1035 for customers
                case 5: AdSpeedUp(s, b, o); break;
                case 6:
                    p.DoubleUntil = Server.Now + Player.ConstInt("doubleEarningsTime", 300) * 1000L;
                    o["sydTime"] = (int)(p.DoubleUntil / 1000);
                    break;
            }
            s.Send(2065, o);
            s.PushAccount();
        }

        /// <summary>Advert type 1 (double sign-in reward): a partial method the sign-in handlers may implement, filling o.</summary>
        static partial void SignDouble(Session s, JsonData o);

        /// <summary>GETADDATA: "make up the difference" ads left and the end of double earnings (unix s, 0 if off).</summary>
        [Req(1068)]
        static void AdData(Session s, JsonData req) =>
            s.Send(2068, new { bcjNum = s.P.BcjNum, sydTime = s.P.DoubleUntil > Server.Now ? (int)(s.P.DoubleUntil / 1000) : 0 });
    }
}
