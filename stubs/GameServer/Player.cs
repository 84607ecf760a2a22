// Stand-in for the game's server (not rebuilt): one player's state kept in memory (account, wallet,
// level, items by warehouse, the canteen and cultivation layouts, cookers, production lines, ads).
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    /// <summary>One placed (isUse 1) or stored (isUse 0) piece of furniture of either map.</summary>
    public class Furn
    {
        public int Wid, ItemId, Type, MapType, IsUse = 1, Dir;
        public double X, Y;
        public long Time = Server.Now;
    }

    /// <summary>A production line (cultivation) keyed by the wid of its furniture.</summary>
    public class Line
    {
        public int Wid, Level = 1, Working, Count, WorkTime, Cost;
        public long OverTime, LevelTime;
        public string Material = "[]";
        /// <summary>An upgrade (Working 2) whose time is over raises the level and leaves the line idle.</summary>
        public void Settle() { if (Working == 2 && LevelTime <= Server.Now) { Working = 0; LevelTime = 0; Level++; } }
    }

    /// <summary>A dish cooking (or done) in one slot of a machine type.</summary>
    public class Cook
    {
        public int Id, MachineType, MachineId, ItemId;
        public long OverTime;
    }

    public partial class Player
    {
        public static int NextId = 10001;
        public int AccountId;
        public string Account, NickName, Telephone = "", Password = "", Token;
        public long CreateTime = Server.Now;
        public int Gold = 2000, Diamond = 100, Spirit = 100, Level = 1, Exp, Status;
        public int WLevel = 1, WVolume = 50, IceLevel = 1, IceVolume = 50, PlotLevel, CanteenLvl = 1, FarmLvl = 1;
        public long Kitchen;               // 4 bits per machine type (type 1 lowest): open cooking slots
        public long RewardTime = Server.Now, LoginTime = Server.Now;
        /// <summary>itemId -> count of everything owned that is not placed furniture.</summary>
        public readonly Dictionary<int, int> Items = new Dictionary<int, int>();
        public readonly List<Furn> Furniture = new List<Furn>();
        public readonly Dictionary<int, Line> Lines = new Dictionary<int, Line>();
        public readonly List<Cook> Cooking = new List<Cook>();
        /// <summary>Warm stage wid -> 12 seats of dish item ids (-1 empty).</summary>
        public readonly Dictionary<int, int[]> WarmStages = new Dictionary<int, int[]>();
        /// <summary>Customers who took a dish and have not paid yet: (customer table id, amount).</summary>
        public readonly List<(int id, int gold)> WaitPay = new List<(int, int)>();
        public string AdKey;                 // the ad key handed out by 1064
        public JsonData AdBind;              // what the last 1067 bound to the key (advertType + payload)
        public long DoubleUntil;             // double earnings end (ms)
        public int BcjNum = 3;               // "make up the difference" ads left
        public List<(int id, int n)> LastHarvest = new List<(int, int)>();
        int nextWid = 1, nextCook = 1;

        public Player(string account)
        {
            Account = account;
            AccountId = NextId++;
            NickName = "玩家" + AccountId;
            Token = Guid.NewGuid().ToString("N");
            NewLayouts();
        }

        public int NewWid() => nextWid++;
        public int NewCookId() => nextCook++;

        public int Count(int itemId) => Items.TryGetValue(itemId, out var c) ? c : 0;
        public void Add(int itemId, int count)
        {
            if (count == 0) return;
            if (itemId == Items_Gold) { Gold += count; return; }
            if (itemId == Items_Diamond) { Diamond += count; return; }
            if (itemId == Items_Spirit) { Spirit += count; return; }
            if (itemId == Items_Exp) { AddExp(count); return; }
            Items[itemId] = Count(itemId) + count;
            if (Items[itemId] <= 0) Items.Remove(itemId);
        }
        public bool Take(int itemId, int count)
        {
            if (count <= 0) return true;
            if (itemId == Items_Gold) { if (Gold < count) return false; Gold -= count; return true; }
            if (itemId == Items_Diamond) { if (Diamond < count) return false; Diamond -= count; return true; }
            if (Count(itemId) < count) return false;
            Add(itemId, -count);
            return true;
        }
        /// <summary>Takes all (itemId,count) pairs or none.</summary>
        public bool TakeAll(IEnumerable<(int id, int n)> cost)
        {
            var list = cost.ToList();
            foreach (var g in list.GroupBy(c => c.id))
                if (Have(g.Key) < g.Sum(c => c.n)) return false;
            foreach (var c in list) Take(c.id, c.n);
            return true;
        }
        public int Have(int itemId) => itemId == Items_Gold ? Gold : itemId == Items_Diamond ? Diamond : itemId == Items_Spirit ? Spirit : Count(itemId);

        // Currency item ids as the item table names them (looked up by name, with the usual ids as fallback).
        public static readonly int Items_Gold = ItemIdByName("金币", 1), Items_Diamond = ItemIdByName("钻石", 2),
            Items_Spirit = ItemIdByName("体力", 3), Items_Exp = ItemIdByName("经验", 4);
        static int ItemIdByName(string name, int fallback)
        {
            var r = Tables.Rows("物品表.csv").FirstOrDefault(x => Tables.Str(x, "name") == name);
            return r == null ? fallback : Tables.Int(r, "id");
        }

        /// <summary>Exp needed to leave the current level: 常量表 key "levelExp" if present, else 100 * level.</summary>
        public int TotalExp => Math.Max(1, ConstInt("levelExp", 100) * Level);
        public void AddExp(int n)
        {
            Exp += n;
            while (Exp >= TotalExp) { Exp -= TotalExp; Level++; }
        }

        public static int ConstInt(string key, int fallback)
        {
            var r = Tables.Rows("常量表.csv").FirstOrDefault(x => Tables.Str(x, "key") == key);
            return r != null && int.TryParse(Tables.Str(r, "value"), out var v) ? v : fallback;
        }
        public static Dictionary<string, string> Item(int id) => Tables.Find("物品表.csv", "id", id);

        public object AccountData() => new
        {
            id = AccountId, accountId = AccountId, gold = Gold, diamond = Diamond, spirit = Spirit, level = Level,
            exp = Exp, totalExp = TotalExp, wLevel = WLevel, wVolume = WVolume, iceLevel = IceLevel, iceVolume = IceVolume,
            plotLevel = PlotLevel, rewardTime = RewardTime, loginTime = LoginTime, offlineTime = LoginTime, flushTime = Server.Now,
            kitchen = Kitchen.ToString(), status = Status, canteenLvl = CanteenLvl, farmLvl = FarmLvl, onlineNum = 1, version = 1,
            tag = 0, credit = 0, offlineNum = 0, commonFossils = 0, rareFossils = 0, ancientFossils = 0
        };

        public object FurnData(Furn f)
        {
            Lines.TryGetValue(f.Wid, out var l);
            var cook = Cooking.Where(c => c.MachineId == f.ItemId).OrderBy(c => c.OverTime).FirstOrDefault();
            return new
            {
                wid = f.Wid, accountId = AccountId, isUse = f.IsUse, x = f.X, y = f.Y, furnitureId = f.ItemId, furnitureType = f.Type,
                mapType = f.MapType, time = f.Time, dir = f.Dir, working = cook != null, overTime = cook?.OverTime ?? 0L,
                lineData = l == null ? null : LineData(l)
            };
        }
        public object LineData(Line l)
        {
            l.Settle();
            return new
            {
                id = l.Wid, woking = l.Working, accountId = AccountId, cost = l.Cost, wid = l.Wid, level = l.Level, count = l.Count,
                wokingTime = l.WorkTime, overTime = l.OverTime, levelTime = l.LevelTime, takeUpMaterial = l.Material
            };
        }
    }
}
