// Part of the game-server stand-in (not the real server): a player's pets, team seats (pits), teams,
// equipment, mail, sign-in, tasks and guides, with the starter set a new player gets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class Pet { public int Id, AnimalId, Star = 1; public string Nick = ""; public long Time = Server.Now; }
    public class PitSeat { public int Id, Seat, Level, Exp; public long Time = Server.Now; }
    public class Gear { public int Id, ItemId, Mid; public long Time = Server.Now; }
    public class TeamRec { public int Id, Index; public string Name = "队伍1"; public List<int> Ids = new List<int> { 0, 0, 0, 0, 0 }; }
    public class MailRec { public int Id, Type = 1, State = 1; public string Title, Content, Items = "[]"; public long Time = Server.Now; }

    public partial class Player
    {
        public readonly List<Pet> Pets = new List<Pet>();
        public readonly List<PitSeat> Pits = new List<PitSeat>();
        public readonly List<Gear> Gears = new List<Gear>();
        public readonly List<TeamRec> Teams = new List<TeamRec>();
        public readonly List<MailRec> Mails = new List<MailRec>();
        public readonly HashSet<int> TasksClaimed = new HashSet<int>();
        public readonly Dictionary<int, long> TasksDone = new Dictionary<int, long>();
        public readonly List<int> Guides = new List<int>();
        public int SignStage = 1, SignNum, DrawCount, MailPushedTo, TeamSaves;
        public long SignTime;
        public Fight Fight;
        public readonly Random Rng = new Random(7);
        int nextPet = 1, nextGear = 1, nextMail = 1;
        bool petsReady;
        public bool PetsReady => petsReady;

        public const int Fragment = 5001001;

        /// <summary>The starter set, given on the first pet/mail/task request: pets, a team, seats, eggs, gear, a welcome mail.</summary>
        public void EnsurePets()
        {
            if (petsReady) return;
            petsReady = true;
            foreach (var r in Tables.Rows("动物基础属性表.csv").Take(3)) GivePet(Tables.Int(r, "id")); // the rest come from the egg draw
            var team = new TeamRec { Id = 1, Index = 0 };
            for (int i = 0; i < Pets.Count && i < 5; i++) team.Ids[i] = Pets[i].Id;
            Teams.Add(team);
            for (int seat = 1; seat <= 5; seat++) Pits.Add(new PitSeat { Id = seat, Seat = seat });
            Add(6001002, 12); Add(Fragment, 10); Add(7001001, 5);
            foreach (var r in Tables.Rows("物品表.csv").Where(r => Tables.Int(r, "itemType") == 4))
                Gears.Add(new Gear { Id = nextGear++, ItemId = Tables.Int(r, "id") });
            RewardTime = Server.Now - 2 * 3600 * 1000L; // two hours of idle reward banked
            Mails.Add(new MailRec
            {
                Id = nextMail++, Title = "欢迎来到神奇生物餐厅", Content = "送你一份见面礼，请查收附件。",
                Items = "[{\"itemId\":" + Items_Diamond + ",\"count\":100},{\"itemId\":6001002,\"count\":1}]"
            });
        }

        public static Dictionary<string, string> AnimalRow(int id) => Tables.Find("动物基础属性表.csv", "id", id);
        public Pet PetById(int id) => Pets.FirstOrDefault(p => p.Id == id);

        /// <summary>A new pet; an animal already owned turns into fragments (the star-up material).</summary>
        public Pet GivePet(int animalId)
        {
            if (AnimalRow(animalId) == null) return null;
            if (Pets.Any(p => p.AnimalId == animalId)) { Add(StarMaterial(animalId).item, StarMaterial(animalId).n); return null; }
            var pet = new Pet { Id = nextPet++, AnimalId = animalId };
            Pets.Add(pet);
            return pet;
        }

        /// <summary>Gives an item the way rewards do: animals become pets, gear becomes a gear piece, the rest goes to Add.</summary>
        public void Give(int itemId, int count)
        {
            if (AnimalRow(itemId) != null) { for (int i = 0; i < count; i++) GivePet(itemId); return; }
            if (Tables.Int(Item(itemId), "itemType") == 4) { for (int i = 0; i < count; i++) Gears.Add(new Gear { Id = nextGear++, ItemId = itemId }); return; }
            Add(itemId, count);
        }
        public List<(int itemId, int count)> GiveRows(int previewId, int times = 1)
        {
            var list = new List<(int itemId, int count)>();
            foreach (var r in Tables.Rows("场景掉落预览表.csv").Where(r => Tables.Int(r, "previewId") == previewId))
            {
                int id = Tables.Int(r, "itemId"), n = Tables.Int(r, "number") * times;
                if (n <= 0) continue;
                Give(id, n);
                list.Add((id, n));
            }
            return list;
        }

        public static (int item, int n, int max) StarMaterial(int animalId)
        {
            var r = Tables.Find("动物升星表.csv", "id", animalId);
            return r == null ? (Fragment, 10, 25) : (Tables.Int(r, "cost"), Math.Max(1, Tables.Int(r, "count")), Tables.Int(r, "maxStar"));
        }

        public static List<int> Skills(int animalId)
        {
            var r = AnimalRow(animalId);
            var list = new List<int>();
            foreach (var c in new[] { "skill1", "skill2", "skill3" })
                foreach (var s in Tables.Str(r, c).Split('|'))
                    if (int.TryParse(s, out var v) && v > 0) list.Add(v);
            return list;
        }

        // Gear: position from the item id (4 0PP 001: 1 weapon, 2 clothes, 3 helmet, 4 necklace, 5 bracelet, 6 ring),
        // one stat per position, quality * 5.
        public static int GearPos(int itemId) => Math.Max(1, Math.Min(6, itemId / 1000 % 1000));
        static readonly string[] GearStat = { "atk", "def", "hp", "spAtk", "magicDef", "speed" };
        public static int GearBonus(int itemId, string stat)
        {
            var it = Item(itemId);
            int v = Tables.Int(it, "value") > 0 ? Tables.Int(it, "value") : Math.Max(1, Tables.Int(it, "quality")) * 5;
            return GearStat[GearPos(itemId) - 1] == stat ? (stat == "hp" ? v * 10 : v) : 0;
        }
        public string GearValue(Gear g)
        {
            var it = Item(g.ItemId);
            var d = new Dictionary<string, object> { ["id"] = g.ItemId, ["name"] = Tables.Str(it, "name"), ["needGrade"] = Tables.Int(it, "needGrade"), ["occupation"] = 0, ["position"] = GearPos(g.ItemId) };
            foreach (var s in GearStat) d[s] = GearBonus(g.ItemId, s);
            return LitJson.JsonMapper.ToJson(d);
        }

        /// <summary>A pet's stat: the table base + growth per star above 1 + worn gear.</summary>
        public int Stat(Pet p, string stat)
        {
            var r = AnimalRow(p.AnimalId);
            string grow = "add" + char.ToUpper(stat[0]) + stat.Substring(1);
            int v = Tables.Int(r, stat) + Tables.Int(r, grow) * (p.Star - 1);
            foreach (var g in Gears.Where(g => g.Mid == p.Id)) v += GearBonus(g.ItemId, stat);
            return v;
        }
        public static int PitExpNeed(int level) => 50 * (level + 1);
        public static int PitBonus(PitSeat pit, string stat) => pit == null ? 0 : stat == "speed" ? pit.Level : 0;

        public object PetFull(Pet p)
        {
            var r = AnimalRow(p.AnimalId);
            var m = StarMaterial(p.AnimalId);
            var sk = string.Join("|", Skills(p.AnimalId));
            return new
            {
                id = p.Id, animalId = p.AnimalId, accountId = AccountId, createTime = p.Time, starLevel = p.Star, cost = m.n,
                haveCount = Have(m.item), nickName = p.Nick != "" ? p.Nick : Tables.Str(r, "name"), skill = sk, passiveSkill = "", activeSkill = sk,
                occupation = Tables.Int(r, "occupation"), atk = Stat(p, "atk"), spAtk = Stat(p, "spAtk"), hp = Stat(p, "hp"), def = Stat(p, "def"),
                magicDef = Stat(p, "magicDef"), speed = Stat(p, "speed"), crit = 0.0, critDmg = 0.0, resistCrit = 0.0, resistCritdmg = 0.0,
                resistance = 0.0, hit = 0.0, trueDam = 0.0, trueDef = 0.0, dmgUp = 0.0, dmgResistup = 0.0
            };
        }
        public object PitData(PitSeat t) => new
        {
            id = t.Id, accountId = AccountId, level = t.Level, seat = t.Seat, levelUpExp = PitExpNeed(t.Level), time = t.Time, totalExp = t.Exp,
            atk = 0, spAtk = 0, hp = 0, def = 0, magicDef = 0, speed = PitBonus(t, "speed")
        };
        public object TeamData(TeamRec t) => new
        {
            id = t.Id, accountId = AccountId, teamName = t.Name, indexNum = t.Index, monsters = string.Join(",", t.Ids), ids = t.Ids,
            baseIds = t.Ids.Select(i => PetById(i)?.AnimalId ?? 0).ToList()
        };
        public object GearData(Gear g) => new
        {
            id = g.Id, level = 1, exp = 0, totalExp = 0, value = GearValue(g), version = 1, accountId = AccountId, mid = g.Mid,
            monsterId = PetById(g.Mid)?.AnimalId ?? 0, position = GearPos(g.ItemId), occupation = 0, createTime = g.Time
        };
        public object MailData(MailRec m) => new
        {
            id = m.Id, title = m.Title, content = m.Content, sendId = 0, targetId = AccountId, items = m.Items, sendTime = m.Time,
            receiveTime = m.Time, type = m.Type, state = m.State
        };
    }
}
