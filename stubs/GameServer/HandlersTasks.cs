// Part of the game-server stand-in (not the real server): daily sign-in (job K), main-line tasks and
// tutorial guides (job L).
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public partial class Player { public readonly Dictionary<int, int> TaskBase = new Dictionary<int, int>(); } // task id -> its measure when it opened

    public static partial class Handlers
    {
        const int E_TODAY_SIGNED = 4087, E_NO_TASK = 4089, E_TASK_NOT_OVER = 4110;

        static DateTime Day(long ms) => DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime.Date;

        [Req(1047)]
        static void GetSignInData(Session s, JsonData req)
        {
            var p = Pl(s);
            s.Send(2047, new { signInData = new { id = p.AccountId, stage = p.SignStage, signNum = p.SignNum, updateTime = p.SignTime, accountId = p.AccountId } });
        }

        [Req(1048)]
        static void SignIn(Session s, JsonData req)
        {
            var list = DoSignIn(s, 1);
            if (list == null) { s.Error(2048, E_TODAY_SIGNED); return; }
            s.Send(2048, new { list = Drops(list) });
            s.PushAccount();
        }

        /// <summary>
        /// Signs in for today with the reward of 每日签到表 (stage, day) times `times`; null if already signed today.
        /// The ad path (advertType 1, SIGN_DOUBLE_REWARD) can call this with 2 and send its list.
        /// </summary>
        public static List<(int itemId, int count)> DoSignIn(Session s, int times)
        {
            var p = Pl(s);
            if (p.SignTime > 0 && Day(p.SignTime) >= Day(Server.Now)) return null;
            var rows = Tables.Rows("每日签到表.csv").Where(r => Tables.Int(r, "currentStage") == p.SignStage).ToList();
            var list = new List<(int, int)>();
            if (rows.Count > 0)
            {
                var row = rows[Math.Min(p.SignNum, rows.Count - 1)];
                var kv = Tables.Str(row, "reward").Split('=');
                if (kv.Length == 2 && int.TryParse(kv[0], out var id) && int.TryParse(kv[1], out var n)) { p.Give(id, n * times); list.Add((id, n * times)); }
                if (++p.SignNum >= rows.Count) { p.SignNum = 0; p.SignStage = Math.Max(1, Tables.Int(row, "nextStage")); }
            }
            p.SignTime = Server.Now;
            return list;
        }

        /// <summary>The ad path of the sign-in (advertType 1, from the core's 1065 handler): today's reward doubled, shown by 2048.</summary>
        static partial void SignDouble(Session s, JsonData o)
        {
            var list = DoSignIn(s, 2) ?? new List<(int itemId, int count)>();
            o["list"] = JsonMapper.ToObject(JsonMapper.ToJson(Drops(list)));
            if (list.Count > 0) { o["item"] = JsonMapper.ToObject(JsonMapper.ToJson(Drops(list)[0])); s.Send(2048, new { list = Drops(list) }); }
        }

        // ---- tasks ----
        static List<Dictionary<string, string>> TaskRows => Tables.Rows("任务模板表.csv");

        /// <summary>
        /// Whether a task's condition (taskSubtype, conParameter, conValue) holds. Placing, harvesting, cooking, serving and
        /// team tasks count what was done since the task opened (its TaskBase), so a new player's starter set does not finish them.
        /// </summary>
        static bool TaskDone(Player p, Dictionary<string, string> t)
        {
            int par = Tables.Int(t, "conParameter"), val = Math.Max(1, Tables.Int(t, "conValue")), id = Tables.Int(t, "taskId");
            int? now = Tables.Int(t, "taskSubtype") switch
            {
                1 => p.Furniture.Count(f => f.ItemId == par && f.IsUse == 1),                         // place furniture
                2 => p.Have(par),                                                                      // harvest an item
                4 => p.Have(par) + p.Cooking.Count(c => c.ItemId == par),                              // cook a dish
                5 => p.WarmStages.Values.Sum(w => w.Count(x => x != -1)),                              // serve dishes on a warm stage
                7 => p.TeamSaves,                                                                      // team saved with pets (the starter team is full)
                _ => null
            };
            if (now != null) { p.TaskBase.TryAdd(id, now.Value); return now.Value - p.TaskBase[id] >= val; }
            switch (Tables.Int(t, "taskSubtype"))
            {
                case 6: return p.Guides.Contains(601);                                                 // adopt a pet
                case 8: return p.PlotLevel >= par;                                                     // clear a stage
                case 9: return p.DrawCount >= val;                                                     // draw eggs
                default: return true;
            }
        }

        /// <summary>The open main-line tasks: not claimed, and their previous task claimed.</summary>
        static List<Dictionary<string, string>> OpenTasks(Player p) => TaskRows
            .Where(t => !p.TasksClaimed.Contains(Tables.Int(t, "taskId")) && (Tables.Int(t, "PreTaskId") == 0 || p.TasksClaimed.Contains(Tables.Int(t, "PreTaskId"))))
            .Take(1).ToList();

        [Req(1049)]
        static void GetTaskDataList(Session s, JsonData req)
        {
            bool fresh = !s.P.PetsReady;
            var p = Pl(s);
            var list = new List<object>();
            foreach (var t in OpenTasks(p))
            {
                int id = Tables.Int(t, "taskId");
                if (TaskDone(p, t)) { if (!p.TasksDone.ContainsKey(id)) p.TasksDone[id] = Server.Now; }
                else p.TasksDone.Remove(id);
                list.Add(new
                {
                    id, accountId = p.AccountId, taskId = id, taskMainType = Tables.Int(t, "taskMainType"), taskSubType = Tables.Int(t, "taskSubtype"),
                    conParameter = Tables.Int(t, "conParameter"), conValue = Tables.Int(t, "conValue"), receiveTime = p.CreateTime,
                    overTime = p.TasksDone.TryGetValue(id, out var done) ? done : 0L, rewardTime = 0L
                });
            }
            s.Send(2049, new { list });
            if (fresh) s.PushAccount(); // the starter set changed the account (idle-reward time)
            PushNewMail(s);
        }

        [Req(1050)]
        static void ReceiveReward(Session s, JsonData req)
        {
            var p = Pl(s);
            int id = J.Int(D(req), "id");
            var t = OpenTasks(p).FirstOrDefault(x => Tables.Int(x, "taskId") == id) ??
                    TaskRows.FirstOrDefault(x => Tables.Int(x, "taskId") == id && !p.TasksClaimed.Contains(id) && p.TasksClaimed.Contains(Tables.Int(x, "PreTaskId")));
            if (t == null) { s.Error(2050, E_NO_TASK); return; }
            if (!TaskDone(p, t)) { s.Error(2050, E_TASK_NOT_OVER); return; }
            p.TasksClaimed.Add(id);
            s.Send(2050, new { list = Drops(p.GiveRows(Tables.Int(t, "previewId"))) });
            s.PushAccount();
        }

        [Req(1053)]
        static void GetGuidance(Session s, JsonData req)
        {
            var p = Pl(s);
            s.Send(2053, new { id = p.AccountId, accountId = p.AccountId, ids = string.Join(",", p.Guides), idList = p.Guides });
        }

        /// <summary>A finished guide; guide 601 (RoyalThree) also brings the picked pet (or 常量表 guidePet).</summary>
        [Req(1054)]
        static void UpdateGuidance(Session s, JsonData req)
        {
            var p = Pl(s); var d = D(req);
            int ng = J.Int(d, "ngId"), mon = J.Int(d, "monsterId");
            if (ng <= 0) { s.Error(2054, E_DATA); return; }
            bool first = !p.Guides.Contains(ng);
            if (first) p.Guides.Add(ng);
            if (first && ng == 601) p.GivePet(Player.AnimalRow(mon) != null ? mon : Player.ConstInt("guidePet", 3001001));
            s.Send(2054, new { id = p.AccountId, accountId = p.AccountId, ids = string.Join(",", p.Guides), idList = p.Guides, ngId = ng, monsterId = mon });
        }
    }
}
