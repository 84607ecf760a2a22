// Part of the game-server stand-in (not the real server): the mailbox (job J) and the 3009 new-mail push.
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public static partial class Handlers
    {
        const int E_MAIL_NOT_YOURS = 4096, E_HAVE_ITEM_MAIL = 4099, E_NO_MAIL_ITEM = 4100;

        static List<object> Drops(IEnumerable<(int itemId, int count)> l) => l.Select(x => (object)new { x.itemId, x.count }).ToList();

        /// <summary>3009 with the unread count, once per connection while there is unread mail.</summary>
        public static void PushNewMail(Session s)
        {
            var p = Pl(s);
            int unread = p.Mails.Count(m => m.State == 1);
            if (unread == 0 || p.MailPushedTo == s.No) return;
            p.MailPushedTo = s.No;
            s.Push(3009, new { count = unread });
        }

        [Req(1056)]
        static void GetMailList(Session s, JsonData req)
        {
            var p = Pl(s); var d = D(req);
            int page = System.Math.Max(1, J.Int(d, "page_num")), size = J.Int(d, "page_size") > 0 ? J.Int(d, "page_size") : 10;
            var all = p.Mails.OrderByDescending(m => m.Time).ThenByDescending(m => m.Id).ToList();
            s.Send(2056, new
            {
                pagedList = new
                {
                    page, size, records = all.Count, total = (all.Count + size - 1) / size, type = J.Int(d, "type"),
                    list = all.Skip((page - 1) * size).Take(size).Select(p.MailData).ToList()
                }
            });
        }

        [Req(1057)]
        static void MailRead(Session s, JsonData req)
        {
            int id = J.Int(D(req), "id");
            var m = Pl(s).Mails.FirstOrDefault(x => x.Id == id);
            if (m == null) { s.Error(2057, E_MAIL_NOT_YOURS); return; }
            m.State = 0;
            s.Send(2057, new { id });
        }

        /// <summary>Claims the attachments of the listed mails (their items become "[]").</summary>
        [Req(1059)]
        static void GetMailAttachment(Session s, JsonData req)
        {
            var p = Pl(s);
            var ids = J.Ints(D(req), "ids");
            var got = new List<(int, int)>();
            var done = new List<int>();
            foreach (var m in p.Mails.Where(m => ids.Contains(m.Id)))
            {
                var items = JsonMapper.ToObject(m.Items);
                if (!items.IsArray || items.Count == 0) continue;
                for (int i = 0; i < items.Count; i++)
                {
                    int it = J.Int(items[i], "itemId"), n = J.Int(items[i], "count");
                    p.Give(it, n);
                    got.Add((it, n));
                }
                m.Items = "[]"; m.State = 0;
                done.Add(m.Id);
            }
            if (done.Count == 0) { s.Error(2059, E_NO_MAIL_ITEM); return; }
            s.Send(2059, new { list = Drops(got), ids = done });
            s.PushAccount();
        }

        /// <summary>Deletes the listed mails; a mail with an unclaimed attachment stays.</summary>
        [Req(1058)]
        static void DeleteMailList(Session s, JsonData req)
        {
            var p = Pl(s);
            var ids = J.Ints(D(req), "ids");
            var hit = p.Mails.Where(m => ids.Contains(m.Id)).ToList();
            if (hit.Count == 0) { s.Error(2058, E_MAIL_NOT_YOURS); return; }
            var gone = hit.Where(m => m.Items == "[]").ToList();
            if (gone.Count == 0) { s.Error(2058, E_HAVE_ITEM_MAIL); return; }
            foreach (var m in gone) p.Mails.Remove(m);
            s.Send(2058, new { id = gone[0].Id, ids = gone.Select(m => m.Id).ToList() });
        }
    }
}
