// Stand-in for the game's server (not rebuilt): cooking: dishes from 菜品表, slots from 厨具厨位开通表, speed-ups.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public static partial class Handlers
    {
        static object Dish(Player p, Cook c) => new { id = c.Id, accountId = p.AccountId, itemId = c.ItemId, overTime = c.OverTime, machineId = c.MachineId, machineType = c.MachineType };
        static List<object> Dishes(Player p, int type) => p.Cooking.Where(c => c.MachineType == type).OrderBy(c => c.OverTime).Select(c => Dish(p, c)).ToList();
        static List<(int id, int n)> Pairs(string cell) => Tables.Pairs(cell).Select(x => (x.Item1, x.Item2)).ToList();

        /// <summary>GET_FOOD_FACTORY: the dishes cooking or done on a machine type.</summary>
        [Req(1016)]
        static void FoodFactory(Session s, JsonData req)
        {
            int t = Player.MachineType(J.Int(req["data"], "machineType"));
            if (t == 0) { s.Error(2016, 4044); return; }
            s.Send(2016, new { list = Dishes(s.P, t) });
        }

        /// <summary>MAKE_FOOD: takes the dish's materials, queues it after the machine's last dish for its time.</summary>
        [Req(1010)]
        static void MakeFood(Session s, JsonData req)
        {
            var p = s.P;
            var d = req["data"];
            int machine = J.Int(d, "machineId"), item = J.Int(d, "itemId"), t = Player.MachineType(machine);
            var row = Tables.Find("菜品表.csv", "itemId", item);
            if (t == 0) { s.Error(2010, 4044); return; }
            if (row == null || Tables.Int(row, "machine_id") != Player.Machines[t]) { s.Error(2010, 4030); return; }
            if (Tables.Int(row, "unlock_level") > p.Level) { s.Error(2010, 4074); return; }
            if (p.Cooking.Count(c => c.MachineType == t) >= p.KitchenSlots(t)) { s.Error(2010, 4031); return; }
            if (!p.TakeAll(Pairs(Tables.Str(row, "materials")))) { s.Error(2010, 4070); return; }
            long start = Math.Max(Server.Now, p.Cooking.Where(c => c.MachineType == t).Select(c => c.OverTime).DefaultIfEmpty(0).Max());
            var cook = new Cook { Id = p.NewCookId(), MachineType = t, MachineId = Player.Machines[t], ItemId = item, OverTime = start + Tables.Int(row, "time") };
            p.Cooking.Add(cook);
            s.Send(2010, Dish(p, cook));
        }

        /// <summary>HARVEST_FOOD: the finished dishes of a machine go to the refrigerator, with their exp.</summary>
        [Req(1015)]
        static void HarvestFood(Session s, JsonData req)
        {
            var p = s.P;
            int t = Player.MachineType(J.Int(req["data"], "machineType"));
            if (t == 0) { s.Error(2015, 4044); return; }
            var done = p.Cooking.Where(c => c.MachineType == t && c.OverTime <= Server.Now).ToList();
            if (done.Count == 0) { s.Error(2015, 4033); return; }
            if (p.Stored(2) + done.Count > p.IceVolume) { s.Error(2015, 4024); return; }
            int exp = done.Sum(c => Tables.Int(Tables.Find("菜品表.csv", "itemId", c.ItemId), "exp"));
            foreach (var c in done) { p.Cooking.Remove(c); p.Add(c.ItemId, 1); }
            p.AddExp(exp);
            p.LastHarvest = done.GroupBy(c => c.ItemId).Select(g => (g.Key, g.Count())).ToList();
            s.Send(2015, new { advert = p.AdKey != null, exp, list = p.LastHarvest.Select(x => new { itemId = x.id, count = x.n }).ToList() });
            s.PushAccount();
        }

        /// <summary>OPEN_KITCHEN: opens the next cooking slot of a machine type for the price in 厨具厨位开通表.</summary>
        [Req(1022)]
        static void OpenKitchen(Session s, JsonData req)
        {
            var p = s.P;
            int t = Player.MachineType(J.Int(req["data"], "machineType"));
            if (t == 0) { s.Error(2022, 4044); return; }
            var rows = Tables.Rows("厨具厨位开通表.csv").Where(r => Tables.Int(r, "itemId") == Player.Machines[t]).OrderBy(r => Tables.Int(r, "seat")).ToList();
            int k = p.KitchenSlots(t);
            if (k >= rows.Count || k >= 15) { s.Error(2022, 4045); return; }
            int currency = Tables.Int(rows[k], "cost");
            if (currency == 0) currency = Player.Items_Gold;
            if (!p.Take(currency, Tables.Int(rows[k], "count"))) { s.Error(2022, currency == Player.Items_Diamond ? 4046 : 4016); return; }
            p.SetKitchen(t, k + 1);
            s.Send(2022, new { kitchen = p.Kitchen.ToString() });
            s.PushAccount();
        }

        /// <summary>How much a speed card shortens a timer: its item row's value in ms, else the time in its name
        /// ("5分钟加速卡", "1小时..."), else to the end.</summary>
        static long CardMs(int card)
        {
            var row = Player.Item(card);
            int v = Tables.Int(row, "value");
            if (v > 0) return v;
            var m = System.Text.RegularExpressions.Regex.Match(Tables.Str(row, "name"), @"(\d+)\s*(秒|分钟|小时|天)");
            if (!m.Success) return long.MaxValue / 4;
            long unit = m.Groups[2].Value switch { "秒" => 1000L, "分钟" => 60000L, "小时" => 3600000L, _ => 86400000L };
            return long.Parse(m.Groups[1].Value) * unit;
        }

        /// <summary>Shortens a dish (and the dishes queued after it on that machine) by ms; returns the dish (null if none).</summary>
        static Cook SpeedDish(Player p, int machine, int id, long ms)
        {
            int t = Player.MachineType(machine);
            var c = p.Cooking.FirstOrDefault(x => x.Id == id && (t == 0 || x.MachineType == t)) ?? p.Cooking.Where(x => x.MachineType == t && x.OverTime > Server.Now).OrderBy(x => x.OverTime).FirstOrDefault();
            if (c == null || c.OverTime <= Server.Now) return c;
            long cut = Math.Min(ms, c.OverTime - Server.Now);
            foreach (var x in p.Cooking.Where(x => x.MachineType == c.MachineType && x.OverTime >= c.OverTime)) x.OverTime -= cut;
            return c;
        }

        /// <summary>SPEED_UP_MAKING: type 0 or 1 uses a speed card, type 2 is the free speed-up (under a minute left).</summary>
        [Req(1021)]
        static void SpeedUpMaking(Session s, JsonData req)
        {
            var p = s.P;
            var d = req["data"];
            int type = J.Int(d, "type"), card = J.Int(d, "speedCardId"), t = Player.MachineType(J.Int(d, "machineType"));
            var c = p.Cooking.FirstOrDefault(x => x.Id == J.Int(d, "id"));
            if (c == null || c.OverTime <= Server.Now) { s.Error(2021, 4042); return; }
            long ms;
            // the request's own note says type 0 is a speed card (the guide 401 sends 0); the speed-up window sends 1
            if (type == 0 || type == 1) { if (!p.Take(card, 1)) { s.Error(2021, 4060); return; } ms = CardMs(card); }
            else if (type == 2) { if (c.OverTime - Server.Now > 60000) { s.Error(2021, 4043); return; } ms = long.MaxValue / 4; }
            else { s.Error(2021, 4064); return; }
            SpeedDish(p, c.MachineType, c.Id, ms);
            s.Send(2021, new { list = Dishes(p, t == 0 ? c.MachineType : t) });
        }

        /// <summary>Advert type 5: five minutes off a dish (advertSpeedType 1) or a production line (2).</summary>
        static void AdSpeedUp(Session s, JsonData b, JsonData o)
        {
            var p = s.P;
            long ms = Player.ConstInt("adSpeedUpTime", 300) * 1000L;
            int st = J.Int(b, "advertSpeedType");
            o["advertSpeedType"] = st;
            if (st == 1)
            {
                int machine = J.Int(b, "machineType"), id = J.Int(b, "id");
                var dish = SpeedDish(p, machine, id, ms);
                o["machineType"] = machine; o["id"] = id;
                // the ad's item, as in its other replies: the dish it sped up (CookingWindow hands the reply to the
                // GetItemWindow it kept from a harvest before it rebuilds its list)
                if (dish != null) o["item"] = JsonMapper.ToObject(JsonMapper.ToJson(new { itemId = dish.ItemId, count = 1 }));
                o["speedUpMakingRsp"] = JsonMapper.ToObject(JsonMapper.ToJson(new { list = Dishes(p, Player.MachineType(machine)) }));
            }
            else
            {
                int wid = J.Int(b, "wId"), speedType = J.Int(b, "speedType");
                int left = SpeedLine(p, wid, speedType, ms);
                o["wId"] = wid; o["speedType"] = speedType;
                o["speedUpRsp"] = JsonMapper.ToObject(JsonMapper.ToJson(new { wId = wid, speedType, time = Math.Max(0, left) }));
            }
        }
    }
}
