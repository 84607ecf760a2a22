// Stand-in for the game's server (not rebuilt): a new player's canteen and cultivation layouts,
// machine ids, cooking slots, warehouse capacities, and item lookups in the game's tables.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Player
    {
        /// <summary>Cooker item ids by MachineTypes value (1..12), as the client's CookingUtensilConst pairs them.</summary>
        public static readonly int[] Machines = { 0, 10002001, 10003001, 10004001, 10005001, 10006001, 10008001, 10009001, 10010001, 10011001, 10012001, 10013001, 10014001 };
        public const int Warehouse = 10001001, Refrigerator = 10007001;
        public static readonly int[] WarmStageIds = { 11001001, 11001002, 11001003 };
        /// <summary>A machine type (1..12) from either a type or a cooker item id.</summary>
        public static int MachineType(int v) => v >= 1 && v <= 12 ? v : Array.IndexOf(Machines, v) is int i && i > 0 ? i : 0;

        public Furn Place(int itemId, int mapType, double x, double y, int isUse = 1)
        {
            var f = new Furn { Wid = NewWid(), ItemId = itemId, MapType = mapType, X = x, Y = y, IsUse = isUse, Type = Tables.Int(Item(itemId), "itemType") };
            Furniture.Add(f);
            if (IsLine(itemId)) Lines[f.Wid] = new Line { Wid = f.Wid };
            if (WarmStageIds.Contains(itemId)) WarmStages[f.Wid] = Enumerable.Repeat(-1, 12).ToArray();
            return f;
        }
        /// <summary>A production line is furniture whose id heads a row of 生产线机器养成表 (row id = item id + level - 1).</summary>
        public static bool IsLine(int itemId) => Tables.Find("生产线机器养成表.csv", "id", itemId) != null;
        public static Dictionary<string, string> LineRow(Line l, Player p) =>
            Tables.Find("生产线机器养成表.csv", "id", p.Furniture.First(f => f.Wid == l.Wid).ItemId + l.Level - 1);

        /// <summary>The first item-table row with this icon (the prefab name the client loads).</summary>
        static int ByIcon(string icon) => Tables.Rows("物品表.csv").Where(r => Tables.Str(r, "icon") == icon).Select(r => Tables.Int(r, "id")).FirstOrDefault();
        /// <summary>The item of the first row of a shop type in 商店表.</summary>
        static int FirstInShop(int shopType) => Tables.Rows("商店表.csv").Where(r => Tables.Int(r, "shopType") == shopType).Select(r => Tables.Int(r, "itemId")).FirstOrDefault();

        void NewLayouts()
        {
            Gold = ConstInt("startGold", Gold); Diamond = ConstInt("startDiamond", Diamond); Spirit = ConstInt("startSpirit", Spirit);
            // canteen (map 1): floor and wallpaper (first of their shops), refrigerator, a cooker, a warm stage,
            // cashier, a dining table, the lucky cat (leaflet ad) and the mailbox
            var canteen = new List<(int id, double x, double y)>
            {
                (FirstInShop(6), 0, 0), (FirstInShop(7), 0, 0), (Refrigerator, -1.5, 2.5), (Machines[1], -0.5, 2.5), (WarmStageIds[0], 1.0, 1.0),
                (ByIcon("cashier"), 1.5, -1.0), (ByIcon("table_1"), -1.0, -1.0), (ByIcon("FCCat"), 1.5, 2.5), (ByIcon("mailBox"), -1.8, -3.0),
            };
            // cultivation (map 2): farm floor and wallpaper, the ingredient warehouse, the first production line
            var farm = new List<(int id, double x, double y)> { (FirstInShop(11), 0, 0), (FirstInShop(12), 0, 0), (Warehouse, 0, 3) };
            farm.AddRange(Tables.Rows("生产线机器养成表.csv").Select(r => Tables.Int(r, "id")).Where(id => Item(id) != null && Tables.Find("生产线机器养成表.csv", "id", id - 1) == null)
                .Take(1).Select(id => (id, -1.0, 1.0)));
            foreach (var (id, x, y) in canteen) if (id != 0 && Item(id) != null && !Furniture.Any(f => f.ItemId == id && f.MapType == 1)) Place(id, 1, x, y);
            foreach (var (id, x, y) in farm) if (id != 0 && Item(id) != null && !Furniture.Any(f => f.ItemId == id && f.MapType == 2)) Place(id, 2, x, y);
            // cooking seats: those that cost nothing in 厨具厨位开通表, at least 1 (CookingWindow: 1 cooking + kitchen-1 queued,
            // the last queue slot being the "open more" button priced by row [kitchen], the next seat)
            for (int t = 1; t <= 12; t++)
            {
                int free = Tables.Rows("厨具厨位开通表.csv").Count(r => Tables.Int(r, "itemId") == Machines[t] && Tables.Int(r, "count") == 0);
                SetKitchen(t, Math.Max(1, free));
            }
            // a starter stock: a few of each ingredient a line makes (items with an outSrc), and one of each speed card of the speed-up shop
            foreach (var r in Tables.Rows("物品表.csv").Where(r => Tables.Int(r, "outSrc") > 0)) Add(Tables.Int(r, "id"), ConstInt("startIngredients", 5));
            foreach (var r in Tables.Rows("商店表.csv").Where(r => Tables.Int(r, "shopType") == 10)) Add(Tables.Int(r, "itemId"), 1);
            // and one of each dish in the refrigerator, so the warm stage can be stocked before the first cooking
            foreach (var r in Tables.Rows("菜品表.csv").Where(r => Tables.Int(r, "machine_id") > 0)) Add(Tables.Int(r, "itemId"), ConstInt("startDishes", 1));
            WVolume = Capacity(100000 + WLevel, 50);
            IceVolume = Capacity(200000 + IceLevel, 50);
        }

        public int KitchenSlots(int type) => (int)((Kitchen >> (4 * (type - 1))) & 0xF);
        public void SetKitchen(int type, int n) => Kitchen = (Kitchen & ~(0xFL << (4 * (type - 1)))) | ((long)Math.Min(15, n) << (4 * (type - 1)));
        public static int Capacity(int rowId, int fallback) { var r = Tables.Find("容量储存相关表.csv", "id", rowId); return r == null ? fallback : Tables.Int(r, "volume"); }

        /// <summary>The warehouse an item goes to: the item table's depotType, else 2 for dishes, 4 for furniture, 3 otherwise.</summary>
        public static int DepotOf(int itemId)
        {
            int d = Tables.Int(Item(itemId), "depotType");
            if (d > 0) return d;
            if (Tables.Find("菜品表.csv", "itemId", itemId) != null) return 2;
            return 3;
        }
        public int Stored(int depot) => Items.Where(kv => DepotOf(kv.Key) == depot).Sum(kv => kv.Value);
    }
}
