// Part of the game-server stand-in (not the real server): pets, teams, team seats, equipment and the
// egg draw (jobs G and H).
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public static partial class Handlers
    {
        const int E_NO_PET = 4052, E_NO_FRAGMENT = 4053, E_NO_MATERIAL = 4070, E_LUCK_TYPE = 4069,
            E_NO_TEAM = 4081, E_REPEAT = 4082, E_NO_EQUIP = 4084, E_OCCUPATION = 4091, E_BAD_ANIMAL = 4092, E_MAX_STAR = 4093,
            E_NAME = 4112, E_DATA = 4005;

        static Player Pl(Session s) { s.P.EnsurePets(); return s.P; }
        static JsonData D(JsonData req) => J.Get(req, "data");

        [Req(1043)]
        static void GetTeams(Session s, JsonData req) => s.Send(2043, new { teamList = Pl(s).Teams.Select(t => s.P.TeamData(t)).ToList() });

        [Req(1027)]
        static void GetMyAnimal(Session s, JsonData req) => s.Send(2027, new
        {
            list = Pl(s).Pets.Select(p => (object)new { id = p.Id, animalId = p.AnimalId, starLevel = p.Star, nickName = p.Nick }).ToList()
        });

        [Req(1017)]
        static void GetPits(Session s, JsonData req) => s.Send(2017, new { list = Pl(s).Pits.Select(t => s.P.PitData(t)).ToList() });

        [Req(1044)]
        static void UpdateTeam(Session s, JsonData req)
        {
            var p = Pl(s);
            var list = J.List(D(req), "teamList").ToList();
            foreach (var t in list)
            {
                var ids = J.Ints(t, "ids");
                var used = ids.Where(i => i != 0).ToList();
                if (used.Count != used.Distinct().Count()) { s.Error(2044, E_REPEAT); return; }
                if (used.Any(i => p.PetById(i) == null)) { s.Error(2044, E_BAD_ANIMAL); return; }
            }
            foreach (var t in list)
            {
                int index = J.Int(t, "indexNum");
                var team = p.Teams.FirstOrDefault(x => x.Index == index);
                // the request carries the name the game last read; a team keeps the name that UPDATE_NICK_NAME (1042) set
                var name = J.Str(t, "teamName");
                if (team == null) p.Teams.Add(team = new TeamRec { Id = p.Teams.Count == 0 ? 1 : p.Teams.Max(x => x.Id) + 1, Index = index, Name = string.IsNullOrWhiteSpace(name) ? "队伍1" : name });
                var ids = J.Ints(t, "ids");
                for (int i = 0; i < 5; i++) team.Ids[i] = i < ids.Count ? ids[i] : 0;
            }
            if (p.Teams.Any(t => t.Ids.Any(i => i != 0))) p.TeamSaves++;
            s.Send(2044, new { teamList = p.Teams.Select(t => p.TeamData(t)).ToList() });
        }

        [Req(1042)]
        static void UpdateNickName(Session s, JsonData req)
        {
            var p = Pl(s); var d = D(req);
            string name = (J.Str(d, "nickName") ?? "").Trim();
            int id = J.Int(d, "id");
            if (name.Length == 0 || name.Length > 12) { s.Error(2042, E_NAME); return; }
            if (J.Int(d, "type") == 2)
            {
                var team = p.Teams.FirstOrDefault(t => t.Id == id);
                if (team == null) { s.Error(2042, E_NO_TEAM); return; }
                team.Name = name;
            }
            else
            {
                var pet = p.PetById(id);
                if (pet == null) { s.Error(2042, E_NO_PET); return; }
                pet.Nick = name;
            }
            s.Send(2042, new { id, nickName = name, type = J.Int(d, "type") });
        }

        [Req(1052)]
        static void GetMagicalAnimal(Session s, JsonData req)
        {
            var pet = Pl(s).PetById(J.Int(D(req), "mid"));
            if (pet == null) { s.Error(2052, E_NO_PET); return; }
            s.Send(2052, new { animal = s.P.PetFull(pet) });
        }

        [Req(1045)]
        static void GetEquipList(Session s, JsonData req)
        {
            var p = Pl(s); int mid = J.Int(D(req), "mid");
            s.Send(2045, new
            {
                list = p.Gears.Where(g => g.Mid == mid && mid != 0).Select(g => p.GearData(g)).ToList(),
                allList = p.Gears.Select(g => p.GearData(g)).ToList()
            });
        }

        [Req(1026)]
        static void LevelUpStar(Session s, JsonData req)
        {
            var p = Pl(s);
            var pet = p.PetById(J.Int(D(req), "id"));
            if (pet == null) { s.Error(2026, E_NO_PET); return; }
            var m = Player.StarMaterial(pet.AnimalId);
            if (pet.Star >= m.max) { s.Error(2026, E_MAX_STAR); return; }
            if (!p.Take(m.item, m.n)) { s.Error(2026, E_NO_FRAGMENT); return; }
            pet.Star++;
            s.Send(2026, new { magicalAnimal = p.PetFull(pet) });
        }

        [Req(1046)]
        static void ReplaceEquip(Session s, JsonData req)
        {
            var p = Pl(s); var d = D(req);
            int mid = J.Int(d, "mid"), eid = J.Int(d, "eid");
            var pet = p.PetById(mid);
            var gear = p.Gears.FirstOrDefault(g => g.Id == eid);
            if (pet == null) { s.Error(2046, E_NO_PET); return; }
            if (gear == null) { s.Error(2046, E_NO_EQUIP); return; }
            if (Tables.Int(Player.Item(gear.ItemId), "needGrade") > p.Level) { s.Error(2046, E_OCCUPATION); return; }
            int pos = Player.GearPos(gear.ItemId);
            foreach (var g in p.Gears.Where(g => g.Mid == mid && Player.GearPos(g.ItemId) == pos)) g.Mid = 0;
            gear.Mid = mid;
            s.Send(2046, new { mid, eid });
        }

        [Req(1051)]
        static void RemoveEquip(Session s, JsonData req)
        {
            var p = Pl(s); var d = D(req);
            int mid = J.Int(d, "mid"), pos = J.Int(d, "position");
            var gear = p.Gears.FirstOrDefault(g => g.Mid == mid && mid != 0 && Player.GearPos(g.ItemId) == pos);
            if (gear == null) { s.Error(2051, E_NO_EQUIP); return; }
            gear.Mid = 0;
            s.Send(2051, new { mid, position = pos });
        }

        /// <summary>Feeds ice-box items to a team seat: exp = the dish price (菜品表 pricing) or the item's value, per unit.</summary>
        [Req(1018)]
        static void LevelUpPit(Session s, JsonData req)
        {
            var p = Pl(s); var d = D(req);
            var pit = p.Pits.FirstOrDefault(t => t.Id == J.Int(d, "pId"));
            if (pit == null) { s.Error(2018, 4034); return; }
            var items = J.List(d, "items").Select(i => (id: J.Int(i, "itemId"), n: J.Int(i, "count"))).Where(i => i.n > 0).ToList();
            if (items.Count == 0 || !p.TakeAll(items)) { s.Error(2018, E_NO_MATERIAL); return; }
            foreach (var (id, n) in items)
            {
                var food = Tables.Find("菜品表.csv", "itemId", id);
                pit.Exp += n * System.Math.Max(1, food != null ? Tables.Int(food, "pricing") : Tables.Int(Player.Item(id), "value"));
            }
            while (pit.Exp >= Player.PitExpNeed(pit.Level)) { pit.Exp -= Player.PitExpNeed(pit.Level); pit.Level++; }
            s.Send(2018, new { pit = p.PitData(pit) });
        }

        /// <summary>Draws from the egg table's pool (扭蛋类型表 previewId rows): eggs first, else diamonds.</summary>
        [Req(1025)]
        static void DrawCard(Session s, JsonData req)
        {
            var p = Pl(s); var d = D(req);
            bool one = J.Bool(d, "isOne");
            var row = Tables.Rows("扭蛋类型表.csv").FirstOrDefault(r => Tables.Int(r, "PrizePoolType") == J.Int(d, "prizePoolType") && Tables.Int(r, "subtype") == J.Int(d, "subtype"));
            if (row == null) { s.Error(2025, E_LUCK_TYPE); return; }
            var costs = Tables.Str(row, one ? "oneLuckyDraw" : "multipleLotteryDraw").Split(new[] { "||" }, System.StringSplitOptions.RemoveEmptyEntries)
                .Select(c => c.Split('=')).Where(c => c.Length == 2).Select(c => (id: int.Parse(c[0]), n: int.Parse(c[1]))).ToList();
            if (!costs.Any(c => p.Take(c.id, c.n))) { s.Error(2025, E_NO_MATERIAL); return; } // the code the game's draw lock waits for
            var pool = Tables.Rows("场景掉落预览表.csv").Where(r => Tables.Int(r, "previewId") == Tables.Int(row, "previewId")).ToList();
            if (pool.Count == 0) { s.Error(2025, E_LUCK_TYPE); return; }
            var list = new List<object>();
            for (int i = 0; i < (one ? 1 : 10); i++)
            {
                var r = pool[p.Rng.Next(pool.Count)];
                // a player's very first draw brings a creature not yet owned, when the pool has one
                if (p.DrawCount == 0 && i == 0) r = pool.FirstOrDefault(x => Player.AnimalRow(Tables.Int(x, "itemId")) != null && !p.Pets.Any(q => q.AnimalId == Tables.Int(x, "itemId"))) ?? r;
                int id = Tables.Int(r, "itemId"), n = System.Math.Max(1, Tables.Int(r, "number"));
                if (Player.AnimalRow(id) != null)
                {
                    bool isNew = !p.Pets.Any(x => x.AnimalId == id);
                    var m = Player.StarMaterial(id);
                    p.GivePet(id);
                    list.Add(isNew ? new { animalItemId = 0, itemId = id, count = 1, newIcon = true } : new { animalItemId = id, itemId = m.item, count = m.n, newIcon = false });
                }
                else { p.Give(id, n); list.Add(new { animalItemId = 0, itemId = id, count = n, newIcon = false }); }
            }
            p.DrawCount += one ? 1 : 10;
            s.Send(2025, new { list });
            s.PushAccount();
        }
    }
}
