/*
 * Lists received mail, opens one mail's detail panel with its attachments, and sends claim, read
 * and delete requests as JSON over the TCP connection. The list arrives through Cmd with
 * AppToView.ReceiveMailList, which stores it in receiveMailList and binds it to ScrollY; the bulk
 * claim and delete handlers read that stored list. Clicking a list item sends a read request,
 * fills the detail panel and records the mail in curmail, which the single claim and delete
 * handlers act on. The other reply commands are accepted without action, so the shown list changes
 * only when a new list reply arrives.
 */
using huqiang;
using huqiang.Core.HGUI;
using huqiang.UIComposite;
using huqiang.UIEvent;
using huqiang.UIModel;
using LitJson;
using System.Collections.Generic;

public class MailWindow : PopWindow
{
    View view;
    /// <summary>
    /// Null until the first list reply arrives; Getall and Deleteall send nothing while it is null
    /// or its list is empty.
    /// </summary>
    ReceiveMailList receiveMailList;
    /// <summary>
    /// Set when a list item is clicked. Deletemail clears it after sending, so a second delete
    /// click sends nothing until another mail is opened. Getaward leaves it set.
    /// </summary>
    Mail curmail;
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "MailWindow");
        view.maillist.activeSelf = true;
        view.mail.activeSelf = false;
       
        // listmask hides the whole window, while mask only closes the detail panel and keeps the
        // list visible.
        view.listmask.Click = (o, e) =>
        {
            Hide();
        };
        view.mask.Click = (o, e) =>
        {
            view.mail.activeSelf = false;
        };
        view.getaward.Click = Getaward;
        view.deletemail.Click = Deletemail;

        view.getall.Click = Getall;
        view.deleteall.Click = Deleteall;

        view.mailBg.AutoColor = false;
        view.mailInfoBg.AutoColor = false;
    }

    private void Getaward(UserEvent user, UserAction userAction)
    {
        if (curmail != null)
        {
            UnityEngine.Debug.Log("请求领取邮件");
            RequestGetMailAttachment request = new RequestGetMailAttachment();
            request.id = InterfaceID.GETMAILATTACHMENT;
            request.ver = "0.01";
            request.data = new MailIDs();
            request.data.ids = new List<int>();
            request.data.ids.Add(curmail.id);
            string send = JsonMapper.ToJson(request);
            TcpScoketControll.Instance.SendStringMessage(send);
        }
    }

    private void Deletemail(UserEvent user, UserAction userAction)
    {
        if (curmail != null)
        {
            RequestMailDelete request = new RequestMailDelete();
            request.id = InterfaceID.DELETEMAILLIST;
            request.ver = "0.01";
            request.data = new MailIDs();
            request.data.ids = new List<int>();
            request.data.ids.Add(curmail.id);
            string send = JsonMapper.ToJson(request);
            TcpScoketControll.Instance.SendStringMessage(send);
            curmail = null;
        }
    }

    private void Getall(UserEvent user, UserAction userAction)
    {
       // Collects the id of every mail in the stored page list into one request, so the claim
       // covers the mails that ScrollY is bound to.
       if(receiveMailList!=null&& receiveMailList.data.pagedList.list.Count > 0)
       {
            RequestGetMailAttachment request = new RequestGetMailAttachment();
            request.id = InterfaceID.GETMAILATTACHMENT;
            request.ver = "0.01";
            request.data = new MailIDs();
            request.data.ids = new List<int>();
            foreach (var e in receiveMailList.data.pagedList.list)
            {
                request.data.ids.Add(e.id);
            }
            string send = JsonMapper.ToJson(request);
            TcpScoketControll.Instance.SendStringMessage(send);
        }
    }

    private void Deleteall(UserEvent user, UserAction userAction)
    {
        // Same id collection as Getall, sent as a delete request instead; receiveMailList itself
        // is not changed here.
        if (receiveMailList != null && receiveMailList.data.pagedList.list.Count > 0)
        {
            RequestMailDelete request = new RequestMailDelete();
            request.id = InterfaceID.DELETEMAILLIST;
            request.ver = "0.01";
            request.data = new MailIDs();
            request.data.ids = new List<int>();
            foreach (var e in receiveMailList.data.pagedList.list)
            {
                request.data.ids.Add(e.id);
            }
            string send = JsonMapper.ToJson(request);
            TcpScoketControll.Instance.SendStringMessage(send);
        }
    }

    public override void Show(object obj = null)
    {
        base.Show(obj);
        // Each time the window opens it shows the list with the detail panel closed, whatever
        // state it was left in.
        view.maillist.activeSelf = true;
        view.mail.activeSelf = false;

    }
    public override bool ChangeLanguage()
    {
        return base.ChangeLanguage();
    }
    public override void Cmd(huqiang.Data.DataBuffer dat)
    {
        base.Cmd(dat);
    }

    public override void Cmd(int cmd, object dat)
    {
        base.Cmd(cmd, dat);
        switch (cmd)
        {
            case AppToView.ReceiveMailList:
                {
                    receiveMailList = dat as ReceiveMailList;
                    // Rebinding replaces the scroll's data with the new page and reapplies
                    // ItemUpdate before Refresh redraws the items.
                    view.ScrollY.BindingData = receiveMailList.data.pagedList.list;
                    view.ScrollY.SetItemUpdate<ItemView, Mail>(ItemUpdate);
                    view.ScrollY.Refresh();
                }
                break;
            case AppToView.ReceiveMail:
                break;
            case AppToView.ReceiveGetMailAttachment:
                break;
            case AppToView.MailDelete:
                break;
        }
    }

    private void ItemUpdate(ItemView item, Mail mail, int index)
    {
        if (index != 0)
        {
            UnityEngine.Debug.Log(item.bg.Context.parent.localPosition+ "+++++++++++++++++++++");
        }
        item.bg.AutoColor = false;
        item.Name.Text = mail.title;
        item.content.Text = mail.content;
        // The converted send time is split on '-' and must yield at least four parts. The first
        // two go on the year line and the next two on the day line, each pair split by a line
        // break.
        string[] data = TimerTools.LongDateTimeToDateTimeStringDayTow(mail.sendTime.ToString()).Split('-');
        item.year.Text = $"{data[0]}\n {data[1]}";
        item.day.Text = $"{data[2]}\n {data[3]}";        
        // The handler is reassigned on every update, so it captures the mail now bound to this
        // reused item.
        item.bg.Click = (user, userAction) =>
        {
            RequestMailRead request = new RequestMailRead();
            request.id = InterfaceID.MAILREAD;
            request.ver = "0.01";
            request.data = new MailID();
            request.data.id = mail.id;
            string send = JsonMapper.ToJson(request);
            TcpScoketControll.Instance.SendStringMessage(send);
            view.awardScrollX.eventCall.forbid = true;
           
            view.mail.activeSelf = true;
            // mail.items is parsed as a JSON array of attachments. The award strip is sized 150
            // units wide per attachment and 100 high; for example, three attachments give a
            // 450-wide strip. An empty array gives zero width and hides the award label.
            var attachments = JsonMapper.ToObject<Attachments[]>(mail.items);

            view.awardScrollX.BindingData = attachments;
            view.awardScrollX.SetItemUpdate<AwardItemView, Attachments>(AwardItemUpdate);


            view.awardScrollX.Main.parent.SizeDelta = new UnityEngine.Vector2(150 * attachments.Length, 100);
            view.awardScrollX.Main.SizeDelta = new UnityEngine.Vector2(150 * attachments.Length, 100);

            view.head.Text = mail.title;
            view.contentInfo.Text = mail.content;

            if (attachments.Length != 0)
            {
                view.award.activeSelf = true;
            }
            else
            {
                view.award.activeSelf = false;
            }


            // Recorded so Getaward and Deletemail target the mail shown in the detail panel.
            curmail = mail;
            view.awardScrollX.Refresh();
        };
    }

    private void AwardItemUpdate(AwardItemView item, Attachments mail, int index)
    {
        // Looks up the item's icon name in the item table to choose both the sprite sheet and the
        // sprite, then formats the count with UnitConversion.
        var itemTable = ResolvingCSV.ItemTableDataByID(mail.itemId);
        item.icon.Sprite = huqiang.Data.ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(itemTable.icon), itemTable.icon);
        item.count.Text = Assets.Script.Tools.UnitConversion.CountToString(mail.count);
    }
    private class ItemView
    {
        public UserEvent bg;
        public HText Name;
        public HText content;
        public HText year;
        public HText day;
    }
    private class AwardItemView
    {
        public HImage icon ;
        public HText count;
    }
    private class View
    {
        public UIElement maillist;
        public UIElement mail;
        public ScrollY ScrollY;
        public ScrollX awardScrollX;
        public UserEvent getall;
        public UserEvent deleteall;
        public UserEvent mailBg;
        public UserEvent mailInfoBg;
        public UserEvent getaward;
        public UserEvent deletemail;
        public HText award;
        public HText head;
        public HText contentInfo;
        public UserEvent mask;
        public UserEvent listmask;
    }
}
