// Part of the game-server stand-in (not the real server): a turn-based fight run from the team, the
// scene, monster and skill tables (job I): GO_SCENE, GO_ACTION, USE_SKILL (type 2 = swap), RETREAT,
// the fight pushes 3001/3003-3007, and the idle (hang-up) reward.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public class Unit
    {
        public int Id, MonsterId, Seat, Level = 1, Hp, MaxHp, Atk, SpAtk, Def, MDef, Speed, Dealt;
        public string Name = "";
        public bool Dead;
        public List<int> Skills = new List<int>();
        public Dictionary<int, int> Cd = new Dictionary<int, int>();
        public List<(int buff, int round, int att)> Buffs = new List<(int, int, int)>();
        public bool Mine => Id > 0;
    }

    public class Fight
    {
        public int SceneId, Wave, SkillPoint, Round, Deaths;
        public List<Unit> Mine = new List<Unit>();
        public List<List<Unit>> Waves = new List<List<Unit>>();
        public Queue<Unit> Order = new Queue<Unit>();
        public Unit Current;
        public bool Started, Over;
        public IEnumerable<Unit> Battle => Mine.Where(u => u.Seat <= 3);
        public List<Unit> Enemies => Waves[Wave];
    }

    public static partial class Handlers
    {
        const int E_NO_SCENE = 4049, E_NO_ACTION = 4050, E_END = 4051, E_NOT_PLAYER = 4055, E_SKILL = 4056, E_TARGET = 4057,
            E_CD = 4058, E_POINT = 4059, E_SPIRIT = 4088, E_HANG = 4079, E_LOCKED = 4111;

        static object Md(Unit u) => new
        {
            maxHp = u.MaxHp, buffs = u.Buffs.Select(b => BuffData(u, b)).ToList(), cds = Cds(u), skills = u.Skills, passiveSkills = new List<int>(),
            activeSkills = u.Skills, level = u.Level, dead = u.Dead, speedRate = 1.0, round = 0, guardId = 0, protectedId = 0, seat = u.Seat,
            id = u.Id, monsterId = u.MonsterId, name = u.Name, type = "", head = 0, avatar = "", atk = u.Atk, spAtk = u.SpAtk, hp = u.Hp,
            def = u.Def, magicDef = u.MDef, speed = u.Speed, crit = 0.0, critDmg = 0.0, resistCrit = 0.0, resistCritdmg = 0.0,
            resistance = 0.0, hit = 0.0, skill = string.Join("|", u.Skills), passiveSkill = "", activeSkill = ""
        };
        static List<object> Cds(Unit u) => u.Cd.Select(c => (object)new { skillId = c.Key, cd = c.Value }).ToList();
        static object BuffData(Unit u, (int buff, int round, int att) b) => new
        {
            buffId = b.buff, level = 1, round = b.round, attributeId = Tables.Int(Tables.Find("buff表.csv", "id", b.buff), "IndexAttrid"),
            dmg = 0, type = Tables.Int(Tables.Find("buff表.csv", "id", b.buff), "effectType"), shield = 0, attId = b.att, defId = u.Id
        };
        static object Dmg(Unit t, int dmg, int type) => new { dmg, type, monsterId = t.Id, dmgPoint = type == 2 ? 1 : 0, attId = 0, seat = t.Seat, hp = t.Hp };
        static List<object> Speeds(Fight f) => f.Battle.Concat(f.Enemies).Where(u => !u.Dead).OrderByDescending(u => u.Speed).ThenByDescending(u => u.Id)
            .Select(u => (object)new { id = u.Id, monsterId = u.MonsterId, rate = 1.0 }).ToList();

        static Unit PetUnit(Player p, Pet pet, int seat)
        {
            var pit = p.Pits.FirstOrDefault(t => t.Seat == seat);
            var ar = Player.AnimalRow(pet.AnimalId);
            int lv = pit?.Level ?? 0;
            int S(string st) => p.Stat(pet, st) + Tables.Int(ar, "add" + char.ToUpper(st[0]) + st.Substring(1)) * lv + Player.PitBonus(pit, st);
            var u = new Unit { Id = pet.Id, MonsterId = pet.AnimalId, Seat = seat, Level = pet.Star, Name = pet.Nick != "" ? pet.Nick : Tables.Str(ar, "name"),
                Atk = S("atk"), SpAtk = S("spAtk"), Def = S("def"), MDef = S("magicDef"), Speed = S("speed"), Skills = Player.Skills(pet.AnimalId) };
            u.Hp = u.MaxHp = S("hp");
            return u;
        }

        /// <summary>A monster of 场景怪物表: stats grow with its level and are scaled by the row's rates.</summary>
        static Unit MonsterUnit(Dictionary<string, string> r, int wave)
        {
            int lv = Math.Max(1, Tables.Int(r, "level"));
            double R(string c) { var v = Tables.Str(r, c); return double.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var x) && x > 0 ? x : 1; }
            int seat = Math.Max(1, Tables.Int(r, "monsterLocation"));
            var u = new Unit { Id = -(wave * 10 + seat), MonsterId = Tables.Int(r, "monsterId"), Seat = seat, Level = lv,
                Name = Tables.Str(Tables.Find("原始怪物表.csv", "ID", Tables.Int(r, "monsterId")), "name"),
                Atk = (int)((10 + 8 * lv) * R("atkRate")), SpAtk = (int)((10 + 8 * lv) * R("spAtkRate")), Def = (int)((4 + 4 * lv) * R("defRate")),
                MDef = (int)((4 + 4 * lv) * R("defRate")), Speed = 6 + lv, Skills = new List<int> { 101 } };
            u.Hp = u.MaxHp = (int)((40 + 25 * lv) * R("bloodRate"));
            return u;
        }

        [Req(1023)]
        static void GoScene(Session s, JsonData req)
        {
            var p = Pl(s); var d = D(req);
            int sceneId = J.Int(d, "sceneId");
            var scene = Tables.Find("场景.csv", "sceneId", sceneId);
            if (scene == null) { s.Error(2023, E_NO_SCENE); return; }
            // The game lists one stage past the cleared one (ExploreWindow: plotLevel − 999 stages from 1001), so the
            // table's last stage stays locked: clearing it would list a stage that the tables lack.
            if (sceneId > Math.Max(p.PlotLevel, 1000) + 1 || Tables.Find("场景.csv", "sceneId", sceneId + 1) == null) { s.Error(2023, E_LOCKED); return; }
            if (p.Spirit < Tables.Int(scene, "number")) { s.Error(2023, E_SPIRIT); return; }
            var team = p.Teams.FirstOrDefault(t => t.Index == J.Int(d, "indexNum")) ?? p.Teams.FirstOrDefault();
            var pets = (team?.Ids ?? new List<int>()).Select(p.PetById).Where(x => x != null).ToList();
            var f = new Fight { SceneId = sceneId, SkillPoint = Player.ConstInt("skillPoint", 3) };
            for (int i = 0; i < pets.Count; i++) f.Mine.Add(PetUnit(p, pets[i], i < 3 ? i + 1 : 4 + (i - 3)));
            if (f.Mine.Count > 5) f.Mine.RemoveRange(5, f.Mine.Count - 5);
            var nodes = Tables.Rows("场景节点表.csv").Where(r => Tables.Int(r, "sceneId") == sceneId).OrderBy(r => Tables.Int(r, "orderId")).ToList();
            foreach (var n in nodes)
            {
                var wave = Tables.Rows("场景怪物表.csv").Where(r => Tables.Int(r, "scenenodeid") == Tables.Int(n, "sceneNodeid"))
                    .Select(r => MonsterUnit(r, f.Waves.Count + 1)).OrderBy(u => u.Seat).ToList();
                for (int i = 0; i < wave.Count; i++) { wave[i].Seat = i + 1; wave[i].Id = -((f.Waves.Count + 1) * 10 + i + 1); }
                if (wave.Count > 0) f.Waves.Add(wave);
            }
            if (f.Waves.Count == 0) { s.Error(2023, E_NO_SCENE); return; }
            var waits = f.Mine.Where(u => u.Seat > 3).Select(Md).ToList();
            if (f.Mine.Count > 0)
            {
                p.Spirit -= Tables.Int(scene, "number");
                p.Fight = f;
                s.PushAccount();
            }
            s.Send(2023, new
            {
                myTeam = new { battles = f.Battle.Select(Md).ToList(), waits },
                monsters = f.Waves.Select(w => (object)new { battles = w.Select(Md).ToList(), waits = new List<object>() }).ToList(),
                sceneId, nextSceneNodeIndex = 0
            });
        }

        [Req(1024)]
        static void GoAction(Session s, JsonData req)
        {
            var f = Pl(s).Fight;
            if (f == null || f.Over) { s.Error(2024, E_NO_ACTION); return; }
            s.Send(2024, new { sceneId = f.SceneId });
            if (!f.Started) { f.Started = true; Advance(s, f); }
        }

        [Req(1029)]
        static void Retreat(Session s, JsonData req)
        {
            var p = Pl(s);
            int scene = p.Fight?.SceneId ?? 0;
            p.Fight = null;
            s.Send(2029, new { id = scene });
        }

        [Req(1028)]
        static void UseSkill(Session s, JsonData req)
        {
            var p = Pl(s); var d = D(req); var f = p.Fight;
            if (f == null || f.Over) { s.Error(2028, E_END); return; }
            var me = f.Current;
            if (me == null) { s.Error(2028, E_NOT_PLAYER); return; }
            int targetId = J.Int(d, "targetId");
            if (J.Int(d, "type") == 2)
            {
                var bench = f.Mine.FirstOrDefault(u => u.Id == targetId && u.Seat > 3 && !u.Dead);
                var active = f.Battle.FirstOrDefault(u => u.Id == J.Int(d, "replaceId"));
                if (bench == null || active == null) { Refuse(s, f, me, 4077); return; }
                (bench.Seat, active.Seat) = (active.Seat, bench.Seat);
                f.Current = null;
                s.Send(2028, new { type = 2, runId = me.Id, skillPoint = f.SkillPoint, targetId, updateList = new List<object>(), dmgDataList = new List<object>() });
                s.Push(3006, new { replaces = new[] { new { id = bench.Id, monsterId = bench.MonsterId, hp = bench.Hp, maxHp = bench.MaxHp, cds = Cds(bench),
                    dead = false, speedRate = 1.0, round = 0, guardId = 0, protectedId = 0, seat = bench.Seat } } });
                Advance(s, f);
                return;
            }
            int skillId = J.Int(d, "skillId");
            var sk = Tables.Find("技能表.csv", "id", skillId);
            if (sk == null || !me.Skills.Contains(skillId)) { Refuse(s, f, me, E_SKILL); return; }
            if (me.Cd.TryGetValue(skillId, out var cd) && cd > 0) { Refuse(s, f, me, E_CD); return; }
            if (Tables.Int(sk, "cost") > f.SkillPoint) { Refuse(s, f, me, E_POINT); return; }
            int eff = Tables.Int(sk, "effectType");
            var target = eff == 4 ? f.Enemies.FirstOrDefault(u => u.Id == targetId && !u.Dead)
                : eff == 1 ? (targetId == me.Id || targetId == 0 ? me : null)
                : f.Battle.FirstOrDefault(u => u.Id == targetId && !u.Dead && (eff != 3 || u != me));
            if (target == null) { Refuse(s, f, me, E_TARGET); return; }
            f.SkillPoint -= Tables.Int(sk, "cost");
            f.Current = null;
            var dmg = Act(f, me, target, sk);
            s.Send(2028, new { runId = me.Id, skillId, targetId = target.Id, type = 1, skillPoint = f.SkillPoint, entry = false, auto = false,
                updateList = (target == me ? new[] { Md(me) } : new[] { Md(me), Md(target) }).ToList(), dmgDataList = new[] { new { list = new[] { dmg } } }, speedList = Speeds(f) });
            if (Tables.Int(sk, "buffID") > 0 && !target.Dead) AddBuff(s, f, target, Tables.Int(sk, "buffID"), me.Id);
            if (!CheckEnd(s, p, f)) Advance(s, f);
        }

        /// <summary>A refused action: the error, then the same pet's turn again (the client has already ended it on its side).</summary>
        static void Refuse(Session s, Fight f, Unit me, int code)
        {
            s.Error(2028, code);
            s.Push(3007, new { runId = me.Id, skillPoint = f.SkillPoint, cds = Cds(me), speedList = Speeds(f) });
        }

        /// <summary>One skill use: damage from attack (or special attack) against defence, or a heal for a support skill.</summary>
        static object Act(Fight f, Unit a, Unit t, Dictionary<string, string> sk)
        {
            int cd = Tables.Int(sk, "cd");
            if (cd > 0) a.Cd[Tables.Int(sk, "id")] = cd + 1; // counted down at the start of each own turn
            double rate = double.TryParse(Tables.Str(sk, "damagRate1"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var r) ? r : 1;
            if (Tables.Int(sk, "sType") == 3 || Tables.Int(sk, "effectType") != 4)
            {
                int heal = Math.Max(1, Tables.Int(sk, "effectValue") + (int)(a.SpAtk * rate));
                heal = Math.Min(heal, t.MaxHp - t.Hp);
                t.Hp += heal;
                return Dmg(t, heal, 6);
            }
            bool sp = Tables.Int(sk, "sType") == 2;
            int def = (sp ? t.MDef : t.Def) + (t.Buffs.Any(b => Tables.Int(Tables.Find("buff表.csv", "id", b.buff), "effectType") == 2) ? t.Def / 2 : 0);
            int dmg = Math.Max(1, (int)Math.Round((sp ? a.SpAtk : a.Atk) * Math.Max(rate, 0.5) * 100.0 / (100 + def)));
            Hurt(f, t, dmg);
            a.Dealt += dmg;
            return Dmg(t, dmg, 1);
        }

        static void Hurt(Fight f, Unit t, int dmg)
        {
            t.Hp = Math.Max(0, t.Hp - dmg);
            if (t.Hp == 0 && !t.Dead) { t.Dead = true; t.Buffs.Clear(); if (t.Mine) f.Deaths++; }
        }

        static void AddBuff(Session s, Fight f, Unit t, int buffId, int att)
        {
            var b = Tables.Find("buff表.csv", "id", buffId);
            if (b == null) return;
            t.Buffs.RemoveAll(x => x.buff == buffId);
            t.Buffs.Add((buffId, Math.Max(1, Tables.Int(b, "periodValue")), att));
            s.Push(3004, new { buffs = f.Battle.Concat(f.Enemies).SelectMany(u => u.Buffs.Select(x => BuffData(u, x))).ToList(), dmgDataList = new List<object>() });
        }

        /// <summary>Runs turns until a pet of the player's is to act (3007) or the fight ends. Enemy turns are pushed as 3001.</summary>
        static void Advance(Session s, Fight f)
        {
            var p = s.P;
            for (int guard = 0; guard < 200 && !f.Over; guard++)
            {
                if (f.Order.Count == 0)
                {
                    if (++f.Round > 99) { Finish(s, p, f, false); return; }
                    foreach (var u in f.Battle.Concat(f.Enemies).Where(u => !u.Dead).OrderByDescending(u => u.Speed).ThenByDescending(u => u.Id)) f.Order.Enqueue(u);
                }
                var a = f.Order.Dequeue();
                if (a.Dead || (a.Mine && a.Seat > 3) || (!a.Mine && !f.Enemies.Contains(a))) continue;
                foreach (var k in a.Cd.Keys.ToList()) if (a.Cd[k] > 0) a.Cd[k]--;
                if (a.Buffs.Count > 0)
                {
                    var dmgs = new List<object>();
                    foreach (var b in a.Buffs.ToList())
                        if (Tables.Int(Tables.Find("buff表.csv", "id", b.buff), "effectType") == 4) { int n = Math.Max(1, a.MaxHp / 10); Hurt(f, a, n); dmgs.Add(Dmg(a, n, 4)); }
                    a.Buffs = a.Buffs.Select(b => (b.buff, b.round - 1, b.att)).Where(b => b.Item2 > 0).ToList();
                    s.Push(3004, new { buffs = f.Battle.Concat(f.Enemies).SelectMany(u => u.Buffs.Select(x => BuffData(u, x))).ToList(), dmgDataList = dmgs });
                    if (CheckEnd(s, p, f)) return;
                    if (a.Dead) continue;
                }
                if (a.Mine) f.SkillPoint = Math.Min(6, f.SkillPoint + 1);
                // A pet with a skill it can pay for and that is off cooldown waits for the player (3007); otherwise it
                // makes its basic attack (mType 2, which the client never lets the player tap) as a push like an enemy's.
                if (a.Mine && a.Skills.Select(id => Tables.Find("技能表.csv", "id", id)).Any(k => k != null && Tables.Int(k, "mType") != 2
                    && Tables.Int(k, "cost") <= f.SkillPoint && !(a.Cd.TryGetValue(Tables.Int(k, "id"), out var c) && c > 0)))
                {
                    f.Current = a;
                    s.Push(3007, new { runId = a.Id, skillPoint = f.SkillPoint, cds = Cds(a), speedList = Speeds(f) });
                    return;
                }
                var target = a.Mine ? f.Enemies.Where(u => !u.Dead).OrderBy(u => u.Hp).ThenBy(u => u.Seat).FirstOrDefault()
                    : f.Battle.Where(u => !u.Dead).OrderBy(u => u.Hp).ThenBy(u => u.Seat).FirstOrDefault();
                if (target == null) { Finish(s, p, f, false); return; }
                var sk = Tables.Find("技能表.csv", "id", a.Skills[0]) ?? new Dictionary<string, string> { ["id"] = "101", ["damagRate1"] = "1", ["effectType"] = "4" };
                var dmg = Act(f, a, target, sk);
                s.Push(3001, new { runId = a.Id, skillId = a.Skills[0], targetId = target.Id, type = 1, skillPoint = f.SkillPoint, entry = false, auto = false,
                    updateList = new[] { Md(a), Md(target) }.ToList(), dmgDataList = new[] { new { list = new[] { dmg } } }, speedList = Speeds(f) });
                if (CheckEnd(s, p, f)) return;
            }
        }

        /// <summary>After damage: a lost fight, the next wave (3005) or a won fight.</summary>
        static bool CheckEnd(Session s, Player p, Fight f)
        {
            if (f.Over) return true;
            if (!f.Battle.Any(u => !u.Dead)) { Finish(s, p, f, false); return true; }
            if (f.Enemies.All(u => u.Dead))
            {
                if (f.Wave + 1 >= f.Waves.Count) { Finish(s, p, f, true); return true; }
                f.Wave++;
                f.Order.Clear();
                s.Push(3005, new { sceneId = f.SceneId, winOrLose = 0 });
            }
            return false;
        }

        static void Finish(Session s, Player p, Fight f, bool win)
        {
            f.Over = true; f.Current = null;
            var scene = Tables.Find("场景.csv", "sceneId", f.SceneId);
            var drops = new List<(int itemId, int count)>();
            if (win)
            {
                drops = p.GiveRows(Tables.Int(scene, f.SceneId > p.PlotLevel ? "firstPreview" : "preview"));
                if (f.SceneId > p.PlotLevel) p.PlotLevel = f.SceneId;
            }
            var mvp = f.Mine.OrderByDescending(u => u.Dealt).First();
            bool roundGrade = f.Round <= Player.ConstInt("starRound", 5), deadGrade = f.Deaths <= Player.ConstInt("starDeath", 0);
            s.Push(3003, new { winOrLose = win ? 1 : 0, grade = win ? 1 + (roundGrade ? 1 : 0) + (deadGrade ? 1 : 0) : 0, roundGrade, deadGrade,
                mvp = mvp.MonsterId, mvpId = mvp.Id, dropItems = Drops(drops), sceneId = f.SceneId });
            p.Fight = null;
            s.PushAccount();
        }

        /// <summary>Idle reward: the hang table's per-hour preview rows for the cleared stage, times whole hours (at most 12).</summary>
        [Req(1040)]
        static void GetHangUpReward(Session s, JsonData req)
        {
            var p = Pl(s);
            int hours = (int)Math.Min(12, (Server.Now - p.RewardTime) / 3600000);
            var rows = Tables.Rows("挂机掉落表.csv");
            var row = rows.FirstOrDefault(r => Tables.Int(r, "mapLevel") >= p.PlotLevel - 1000) ?? rows.LastOrDefault();
            if (hours <= 0 || row == null) { s.Error(2040, E_HANG); return; }
            var list = p.GiveRows(Tables.Int(row, "previewID"), hours).Select(o => new { o.itemId, o.count, animalItemId = 0, newIcon = false }).ToList();
            p.RewardTime = Server.Now;
            s.Send(2040, new { list });
            s.PushAccount();
        }
    }
}
