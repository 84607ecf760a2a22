// Stand-in for the game's server (not rebuilt): the shop (商店表), buying, and placing/storing furniture.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public static partial class Handlers
    {
        static readonly int[] FloorShops = { 6, 7, 11, 12 };   // FLOOR, WALLPAPER, FARM_FLOOR, FARM_WALLPAPER

        /// <summary>Pays a shop row's price x n (currency = its cost item, gold if empty); with cover, only what the wallet has.</summary>
        static int Pay(Player p, Dictionary<string, string> row, int n, bool cover = false)
        {
            int currency = Tables.Int(row, "cost");
            if (currency == 0) currency = Player.Items_Gold;
            int price = Tables.Int(row, "price") * n;
            if (cover) price = Math.Min(price, p.Have(currency));
            if (p.Take(currency, price)) return 0;
            return currency == Player.Items_Diamond ? 4046 : currency == Player.Items_Gold ? 4016 : 4070;
        }

        /// <summary>SHOP_LIST: the rows of one shop type for the player's grade, with how many of each the player owns (placed, stored or held).</summary>
        [Req(1006)]
        static void ShopList(Session s, JsonData req)
        {
            var p = s.P;
            int type = J.Int(req["data"], "shopType");
            if (type < 1 || type > 14) { s.Error(2006, 4021); return; }
            var list = Tables.Rows("商店表.csv").Where(r => Tables.Int(r, "shopType") == type && Tables.Int(r, "minGrade") <= p.Level
                    && (Tables.Int(r, "maxGrade") == 0 || Tables.Int(r, "maxGrade") >= p.Level))
                .Select(r => new { shopId = Tables.Int(r, "id"), count = p.Count(Tables.Int(r, "itemId")) + p.Furniture.Count(f => f.ItemId == Tables.Int(r, "itemId")) })
                .ToList();
            s.Send(2006, new { list });
        }

        /// <summary>BUY: pays and adds the row's item count x buyNum (speed cards and the like).</summary>
        [Req(1008)]
        static void Buy(Session s, JsonData req)
        {
            var p = s.P;
            var d = req["data"];
            var row = Tables.Find("商店表.csv", "id", J.Int(d, "shopId"));
            int n = Math.Max(1, J.Int(d, "buyNum"));
            if (row == null) { s.Error(2008, 4017); return; }
            int err = Pay(p, row, n);
            if (err != 0) { s.Error(2008, err); return; }
            int item = Tables.Int(row, "itemId"), count = Math.Max(1, Tables.Int(row, "count")) * n;
            p.Add(item, count);
            s.Send(2008, new { shopId = J.Int(d, "shopId"), buyNum = n, itemId = item, count, accountData = p.AccountData() });
            s.PushAccount();
        }

        /// <summary>PUT_FURNITURE: buy and place (buyReq), move/rotate (same wid), store (isUse 0), place from storage, swap a floor.</summary>
        [Req(1007)]
        static void PutFurniture(Session s, JsonData req) => Put(s, req["data"], false);

        static void Put(Session s, JsonData d, bool cover)
        {
            var p = s.P;
            int map = J.Int(d, "map_type"), type = J.Int(d, "type");
            if (map != 1 && map != 2) { s.Error(2007, 4012); return; }
            var fw = J.Get(d, "furnitureWarehouse");
            var buy = J.Get(d, "buyReq");
            int wid = J.Int(fw, "wid"), item = J.Int(fw, "furnitureId"), isUse = J.Int(fw, "isUse"), dir = J.Int(fw, "dir");
            double x = fw != null && fw.ContainsKey("x") ? ToD(fw["x"]) : 0, y = fw != null && fw.ContainsKey("y") ? ToD(fw["y"]) : 0;
            Furn f;
            int gold = p.Gold, diamond = p.Diamond;
            bool floor = item != 0 && IsFloor(item);
            if (floor) isUse = 1;   // a floor or wallpaper is never stored by hand: the request names the one to lay
            if (buy != null && J.Int(buy, "shopId") > 0)
            {
                var row = Tables.Find("商店表.csv", "id", J.Int(buy, "shopId"));
                if (row == null) { s.Error(2007, 4017); return; }
                item = Tables.Int(row, "itemId");
                if (Player.Item(item) == null) { s.Error(2007, 4015); return; }
                int err = Pay(p, row, 1, cover);
                if (err != 0) { s.Error(2007, err); return; }
                floor = IsFloor(item);
                f = p.Place(item, map, floor ? 0 : x, floor ? 0 : y, floor ? 1 : isUse);
                f.Dir = dir;
            }
            else
            {
                var old = p.Furniture.FirstOrDefault(o => o.Wid == wid && wid != 0);
                if (old != null && (item == 0 || old.ItemId == item))
                {
                    f = old;
                    f.X = x; f.Y = y; f.Dir = dir; f.IsUse = isUse; f.MapType = map;
                }
                else
                {
                    f = p.Furniture.FirstOrDefault(o => o.IsUse == 0 && o.ItemId == item) ?? (floor ? p.Furniture.FirstOrDefault(o => o.ItemId == item && o.MapType == map) : null);
                    if (f == null && p.Take(item, 1)) f = p.Place(item, map, x, y, 0);
                    if (f == null) { s.Error(2007, 4015); return; }
                    if (old != null) { old.IsUse = 0; x = old.X; y = old.Y; }   // a floor or wallpaper swapped for a stored one
                    f.X = x; f.Y = y; f.Dir = dir; f.IsUse = 1; f.MapType = map;
                }
            }
            // one floor and one wallpaper per map: placing one stores the other
            if (f.IsUse == 1 && IsFloor(f.ItemId)) foreach (var o in p.Furniture.Where(o => o != f && o.IsUse == 1 && o.MapType == map && o.Type == f.Type)) o.IsUse = 0;
            f.Time = Server.Now;
            s.Send(2007, new { type, furnitureWarehouse = p.FurnData(f), accountData = p.AccountData() });
            if (gold != p.Gold || diamond != p.Diamond) s.PushAccount();
        }

        /// <summary>Floors and wallpapers: the item types sold in the floor and wallpaper shops.</summary>
        static bool IsFloor(int item)
        {
            int t = Tables.Int(Player.Item(item), "itemType");
            return Tables.Rows("商店表.csv").Any(r => FloorShops.Contains(Tables.Int(r, "shopType")) && Tables.Int(Player.Item(Tables.Int(r, "itemId")), "itemType") == t);
        }

        static double ToD(JsonData v) => v.IsDouble ? (double)v : v.IsInt ? (int)v : v.IsLong ? (long)v : 0;

        /// <summary>WAREHOUSE_FURNITURE: the stored (unused) furniture, by item, with the wids of each.</summary>
        [Req(1005)]
        static void WarehouseFurniture(Session s, JsonData req)
        {
            var p = s.P;
            var list = p.Furniture.Where(f => f.IsUse == 0).GroupBy(f => f.ItemId).Select(g => new
            {
                itemId = g.Key, itemType = g.First().Type, mapType = g.First().MapType, noUseList = g.Select(f => f.Wid).ToList()
            }).ToList();
            s.Send(2005, new { list });
        }
    }
}
