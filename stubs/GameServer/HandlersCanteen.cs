// Stand-in for the game's server (not rebuilt): the canteen: business state, customers, warm stages.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public static partial class Handlers
    {
        static readonly Random Rnd = new Random();

        /// <summary>BUSINESSDATA: open (1) or close (0) the restaurant; the customers waiting to pay keep their place
        /// (the game still sends them to pay after closing), and the game reads the status from the account it is sent.</summary>
        [Req(1055)]
        static void Business(Session s, JsonData req)
        {
            s.P.Status = J.Int(req["data"], "status") == 1 ? 1 : 0;
            s.Send(2055, new { status = s.P.Status });
            s.PushAccount();
        }

        /// <summary>GET_CUSTOMER_DATA: customers from 顾客表 whose minLv the player has (none while closed).</summary>
        [Req(1035)]
        static void Customers(Session s, JsonData req)
        {
            var p = s.P;
            var rows = Tables.Rows("顾客表.csv").Where(r => Tables.Int(r, "minLv") <= p.Level).ToList();
            int n = p.Status == 1 && rows.Count > 0 ? Player.ConstInt("customerCount", 3) : 0;
            var list = Enumerable.Range(0, n).Select(i => rows[Rnd.Next(rows.Count)]).Select(r => new { id = Tables.Int(r, "id") }).ToList();
            s.Send(2035, new { customerDataList = list, list });
        }

        /// <summary>BUY_FOOD: a customer takes dishes from warm-stage seats; they wait to pay their price.</summary>
        [Req(1036)]
        static void BuyFood(Session s, JsonData req)
        {
            var p = s.P;
            var d = req["data"];
            int gold = 0;
            var foods = J.List(d, "foods").ToList();
            foreach (var f in foods)
            {
                int wid = J.Int(f, "wid"), seat = J.Int(f, "seat"), item = J.Int(f, "itemId");
                if (!p.WarmStages.TryGetValue(wid, out var seats)) { s.Error(2036, 4036); return; }
                if (seat < 0 || seat >= seats.Length || seats[seat] != item) { s.Error(2036, 4039); return; }
            }
            foreach (var f in foods)
            {
                p.WarmStages[J.Int(f, "wid")][J.Int(f, "seat")] = -1;
                gold += Tables.Int(Tables.Find("菜品表.csv", "itemId", J.Int(f, "itemId")), "pricing");
            }
            if (foods.Count == 0) { s.Error(2036, 4073); return; }
            int cid = J.Int(J.Get(d, "customerData"), "id");
            p.WaitPay.Add((cid, gold));
            s.Send(2036, new { customerData = new { id = cid }, foods = foods.Select(f => new { itemId = J.Int(f, "itemId"), wid = J.Int(f, "wid"), seat = J.Int(f, "seat") }).ToList() });
        }

        /// <summary>PAY_GOLD: the waiting customer pays its dishes' prices (x2 while double earnings run).</summary>
        [Req(1038)]
        static void PayGold(Session s, JsonData req)
        {
            var p = s.P;
            int cid = J.Int(J.Get(req["data"], "customerData"), "id");
            int i = p.WaitPay.FindIndex(w => w.id == cid);
            if (i < 0) i = p.WaitPay.Count > 0 ? 0 : -1;
            if (i < 0) { s.Error(2038, 4075); return; }
            int gold = p.WaitPay[i].gold * (p.DoubleUntil > Server.Now ? 2 : 1);
            p.WaitPay.RemoveAt(i);
            p.Gold += gold;
            s.Send(2038, new { gold, customerData = new { id = cid } });
            s.PushAccount();
        }

        static object Stage(Player p, int wid, int[] seats) => new
        {
            id = wid, wid, accountId = p.AccountId, count = seats.Count(x => x > 0), propIds = seats.ToList(), foods = string.Join("|", seats.Where(x => x > 0))
        };

        /// <summary>TAKE_TO_WARM_STAGE: the stage's new seats (propIds); dishes added come from the refrigerator, dishes removed go back.</summary>
        [Req(1019)]
        static void TakeToWarmStage(Session s, JsonData req)
        {
            var p = s.P;
            var w = J.Get(req["data"], "warmStage") ?? req["data"];
            int wid = J.Int(w, "wid");
            if (wid == 0) wid = J.Int(w, "id");
            if (!p.WarmStages.TryGetValue(wid, out var old)) { s.Error(2019, 4036); return; }
            var seats = J.Ints(w, "propIds").Select(x => x > 0 ? x : -1).ToList();
            if (seats.Count > old.Length) { s.Error(2019, 4038); return; }
            while (seats.Count < old.Length) seats.Add(-1);
            if (seats.Any(x => x > 0 && Tables.Find("菜品表.csv", "itemId", x) == null)) { s.Error(2019, 4090); return; }
            var delta = seats.Where(x => x > 0).GroupBy(x => x).ToDictionary(g => g.Key, g => g.Count());
            foreach (var x in old.Where(x => x > 0)) delta[x] = (delta.TryGetValue(x, out var c) ? c : 0) - 1;
            if (delta.Any(kv => kv.Value > 0 && p.Count(kv.Key) < kv.Value)) { s.Error(2019, 4041); return; }
            foreach (var kv in delta) p.Add(kv.Key, -kv.Value);
            p.WarmStages[wid] = seats.ToArray();
            s.Send(2019, new { warmStage = Stage(p, wid, p.WarmStages[wid]) });
        }

        /// <summary>GET_WARM_STAGE: every placed warm stage and its seats.</summary>
        [Req(1020)]
        static void GetWarmStage(Session s, JsonData req)
        {
            var p = s.P;
            var placed = p.Furniture.Where(f => f.IsUse == 1 && p.WarmStages.ContainsKey(f.Wid)).Select(f => f.Wid);
            s.Send(2020, new { list = placed.Select(w => Stage(p, w, p.WarmStages[w])).ToList() });
        }
    }
}
