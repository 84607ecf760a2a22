// Stand-in for the game's server (not rebuilt): production lines (生产线机器养成表) and the warehouses
// with their capacities (容量储存相关表).
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public static partial class Handlers
    {
        /// <summary>What a line makes per run: the items whose outSrc is the line's item id, as many as the line's level.</summary>
        static List<(int id, int n)> Product(Player p, Line l)
        {
            int line = p.Furniture.First(f => f.Wid == l.Wid).ItemId;
            return Tables.Rows("物品表.csv").Where(r => Tables.Int(r, "outSrc") == line).Select(r => (Tables.Int(r, "id"), l.Level)).ToList();
        }

        /// <summary>FEED_FARM: an idle line starts a run of its level's takeUpTime (ms).</summary>
        [Req(1012)]
        static void FeedFarm(Session s, JsonData req)
        {
            var p = s.P;
            if (!p.Lines.TryGetValue(J.Int(req["data"], "wId"), out var l)) { s.Error(2012, 4067); return; }
            l.Settle();
            if (l.Working != 0) { s.Error(2012, 4065); return; }
            var row = Player.LineRow(l, p);
            l.WorkTime = Math.Max(1000, Tables.Int(row, "takeUpTime"));
            l.Working = 1;
            l.OverTime = Server.Now + l.WorkTime;
            var prod = Product(p, l);
            l.Count = prod.Sum(x => x.n);
            l.Material = JsonMapper.ToJson(prod.Select(x => new { itemId = x.id, count = x.n }).ToList());
            s.Send(2012, new { factory = p.LineData(l) });
        }

        /// <summary>HARVEST_FARM: a finished run's goods go to the warehouse.</summary>
        [Req(1013)]
        static void HarvestFarm(Session s, JsonData req)
        {
            var p = s.P;
            if (!p.Lines.TryGetValue(J.Int(req["data"], "wId"), out var l)) { s.Error(2013, 4067); return; }
            if (l.Working != 1 || l.OverTime > Server.Now) { s.Error(2013, 4023); return; }
            var prod = Product(p, l);
            if (p.Stored(3) + prod.Sum(x => x.n) > p.WVolume) { s.Error(2013, 4024); return; }
            foreach (var (id, n) in prod) p.Add(id, n);
            l.Working = 0; l.OverTime = 0; l.Count = 0; l.Material = "[]";
            s.Send(2013, new { wid = l.Wid, material = prod.Select(x => new { itemId = x.id, animalItemId = 0, count = x.n, newIcon = false }).ToList() });
        }

        /// <summary>Shortens a line's run (speedType 2) or upgrade (1) by ms; the time left in ms, or -1 if none runs.</summary>
        static int SpeedLine(Player p, int wid, int speedType, long ms)
        {
            if (!p.Lines.TryGetValue(wid, out var l)) return -1;
            long now = Server.Now;
            if (speedType == 2 && l.Working == 1 && l.OverTime > now) { l.OverTime -= Math.Min(ms, l.OverTime - now); return (int)(l.OverTime - now); }
            if (speedType == 1 && l.Working == 2 && l.LevelTime > now) { l.LevelTime -= Math.Min(ms, l.LevelTime - now); return (int)(l.LevelTime - now); }
            return -1;
        }

        /// <summary>SPEED_UP: type 0 or 1 uses a speed card, type 2 the free speed-up (under a minute left).</summary>
        [Req(1033)]
        static void SpeedUp(Session s, JsonData req)
        {
            var p = s.P;
            var d = req["data"];
            int wid = J.Int(d, "wId"), st = J.Int(d, "speedType"), type = J.Int(d, "type"), card = J.Int(d, "speedCardId");
            if (st != 1 && st != 2) { s.Error(2033, 4064); return; }
            if (!p.Lines.TryGetValue(wid, out var l)) { s.Error(2033, 4067); return; }
            long end = st == 2 ? (l.Working == 1 ? l.OverTime : 0) : (l.Working == 2 ? l.LevelTime : 0);
            if (end <= Server.Now) { s.Error(2033, 4066); return; }
            long ms;
            // the request's own note says type 0 is a speed item; the speed-up window sends 1
            if (type == 0 || type == 1) { if (!p.Take(card, 1)) { s.Error(2033, 4060); return; } ms = CardMs(card); }
            else if (type == 2) { if (end - Server.Now > 60000) { s.Error(2033, 4043); return; } ms = long.MaxValue / 4; }
            else { s.Error(2033, 4064); return; }
            int left = SpeedLine(p, wid, st, ms);
            s.Send(2033, new { wId = wid, speedType = st, time = Math.Max(0, left) });
        }

        /// <summary>LEVEL_UP_LINE: pays the cost of the line's level row and starts the upgrade (Working 2) for the row's takeUpTime
        /// (ms); the level rises (at most the row's maxGrade, 5) when that time is over (Line.Settle), as the client counts it down.</summary>
        [Req(1039)]
        static void LevelUpLine(Session s, JsonData req)
        {
            var p = s.P;
            if (!p.Lines.TryGetValue(J.Int(req["data"], "wId"), out var l)) { s.Error(2039, 4063); return; }
            l.Settle();
            if (l.Working != 0) { s.Error(2039, 4065); return; }
            var row = Player.LineRow(l, p);
            int max = Tables.Int(row, "maxGrade");
            if (row == null || l.Level >= (max > 0 ? max : 5) || Player.LineRow(new Line { Wid = l.Wid, Level = l.Level + 1 }, p) == null) { s.Error(2039, 4080); return; }
            if (Tables.Int(row, "unlock_level") > p.Level) { s.Error(2039, 4111); return; }
            var cost = Pairs(Tables.Str(row, "cost"));
            if (!p.TakeAll(cost)) { s.Error(2039, cost.Any(c => c.id == Player.Items_Gold && p.Gold < c.n) ? 4016 : 4070); return; }
            l.Working = 2;
            l.LevelTime = Server.Now + Math.Max(1000, Tables.Int(row, "takeUpTime"));
            s.PushAccount();
            s.Send(2039, new { factory = p.LineData(l) });
        }

        /// <summary>GET_WAREHOUSE: the items of one warehouse (2 refrigerator, 3 ingredients, 4 furniture, 6 speed cards...).</summary>
        [Req(1009)]
        static void GetWarehouse(Session s, JsonData req)
        {
            var p = s.P;
            int depot = J.Int(req["data"], "depotType");
            if (depot < 1 || depot > 7) { s.Error(2009, 4025); return; }
            int seat = 0;
            var list = p.Items.Where(kv => kv.Value > 0 && Player.DepotOf(kv.Key) == depot).OrderBy(kv => kv.Key).Select(kv => new
            {
                receiveTime = Server.Now, seat = seat++, accountId = p.AccountId, itemId = kv.Key, wId = kv.Key, propId = kv.Key, count = kv.Value,
                updateTime = Server.Now, depotType = depot, itemType = Tables.Int(Player.Item(kv.Key), "itemType")
            }).ToList();
            s.Send(2009, new { total = list.Count, size = list.Count, type = depot, records = list.Count, page = 1, list });
        }

        /// <summary>GET_ITEM_COUNT: how many of each asked item the player has, in the asked order.</summary>
        [Req(1034)]
        static void ItemCount(Session s, JsonData req) =>
            s.Send(2034, new { list = J.Ints(req["data"], "list").Select(id => new { itemId = id, count = s.P.Have(id) }).ToList() });

        /// <summary>UP_GRADE: raises the refrigerator (2) or warehouse (3) a level for the row's meterials.</summary>
        [Req(1014)]
        static void UpGrade(Session s, JsonData req)
        {
            var p = s.P;
            var d = req["data"];
            int depot = J.Int(d, "DeportType");
            if (depot == 0) depot = J.Int(d, "depotType");
            if (depot != 2 && depot != 3) { s.Error(2014, 4025); return; }
            int baseId = depot == 2 ? 200000 : 100000, level = depot == 2 ? p.IceLevel : p.WLevel;
            var row = Tables.Find("容量储存相关表.csv", "id", baseId + level);
            var next = Tables.Find("容量储存相关表.csv", "id", baseId + level + 1);
            if (row == null || next == null) { s.Error(2014, 4026); return; }
            if (!p.TakeAll(Pairs(Tables.Str(row, "meterials")))) { s.Error(2014, 4070); return; }
            if (depot == 2) { p.IceLevel++; p.IceVolume = Tables.Int(next, "volume"); }
            else { p.WLevel++; p.WVolume = Tables.Int(next, "volume"); }
            s.PushAccount();
            s.Send(2014, new { depotType = depot, level = level + 1, volume = Tables.Int(next, "volume") });
        }
    }
}
