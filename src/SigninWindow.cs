/*
 * Runs a daily sign-in pop-up. Received sign-in data fills a vertical list of reward rows, and
 * today's date is compared with the last sign-in date to decide whether the sign-in and advert
 * buttons are shown. InitScrollY is reached from both Initial and Show whenever an argument is
 * passed, and it stores the sign-in record that ItemUpdate reads for every row. ItemUpdate
 * remembers the row at the current sign-in count in select. The command 2048 branch of Cmd later
 * marks that row as claimed and switches the buttons back to the signed state.
 */
using System;
using System.Collections.Generic;
using LitJson;
using huqiang;
using huqiang.Data;
using huqiang.UIModel;
using huqiang.UIEvent;
using huqiang.UIComposite;
using huqiang.Core.HGUI;
public class SigninWindow : PopWindow
{
    class View
    {
        public UserEvent mask;
        public ScrollY ScrollY;
        public UserEvent bg;
        public UserEvent unSigninBtn;
        public UserEvent signinBtn;
        public UserEvent TowBtn;
        public HText dayCount;
    }
    View view;
    /// <summary>
    /// Sign-in record from the latest InitScrollY call; ItemUpdate compares each row index with its
    /// signNum, so it must be set before the list is refreshed.
    /// </summary>
    SignInData SignInData;
    List<SigninTable> signinTables = new List<SigninTable>();
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        // view must be loaded first, because every following line reads its fields.
        view = LoadUI<View>("baseUI", "SigninWindow");
        view.mask.AutoColor = false;
        view.mask.Click = (o, e) =>
        {
            Hide();
        };
        view.bg.AutoColor = false;
        // Sets forbid on the list's own event so the list does not respond to pointer input;
        // ItemUpdate also forbids each row icon's event.
        view.ScrollY.eventCall.forbid = true;
        if (obj != null)
        {
            InitScrollY(obj as ReceiveGET_SIGN_IN_DATA);
        }
        // The advert button sends a bind-advert request with advert type 1 and the stored key,
        // then starts advert playback without waiting for a reply.
        view.TowBtn.Click = (o, e) =>
        {
            RequestBindAD request = new RequestBindAD();
            request.id = InterfaceID.BINDADVERTISING;
            request.ver = "0.01";
            request.data = new advertTypeData();
            request.data.advertType = 1;
            request.data.key = Example.Instance.key;
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(request));
            Example.Instance.PlayAD();
        };
    }
    public override bool ChangeLanguage()
    {
        return base.ChangeLanguage();
    }
    public override void Cmd(DataBuffer dat)
    {
        base.Cmd(dat);
    }
    public override void Show(object obj = null)
    {
        base.Show(obj);
        if (obj != null)
        {
            InitScrollY(obj as ReceiveGET_SIGN_IN_DATA);
        }
    }
    public void InitScrollY(ReceiveGET_SIGN_IN_DATA signInData)
    {
        // Stage 1 tables are the fallback used when the response carries no sign-in record.
        List<SigninTable> tables = ResolvingCSV.GetAnimalStarByStage(1);
        if (signInData.data.signInData != null)
        {
            tables = ResolvingCSV.GetAnimalStarByStage(signInData.data.signInData.stage);
        }
        else
        {
            // A missing record is replaced inside the received object itself by stage 1 with zero
            // sign-ins, so later reads of signInData.data.signInData see this default.
            signInData.data.signInData = new SignInData();
            signInData.data.signInData.stage = 1;
            signInData.data.signInData.signNum = 0;
        }
        SignInData = signInData.data.signInData;
        signinTables = tables;
        // The default state is the already-signed one: only unSigninBtn is visible and the day
        // label shows signNum.
        view.unSigninBtn.Context.activeSelf = true;
        view.signinBtn.Context.activeSelf = false;
        view.TowBtn.Context.activeSelf = false;
        // Both timestamps become day strings split on '-', and they are compared part by part as
        // year, month and day numbers; for example, equal years and months with days 12 against 11
        // reach the innermost branch and enable sign-in.
        string[] timeDay = TimerTools.LongDateTimeToDateTimeStringDay(TimerTools.GetDayTimeStamp().ToString()).Split('-');
        string[] signInTimeDay = TimerTools.LongDateTimeToDateTimeStringDay(SignInData.updateTime.ToString()).Split('-');
        view.dayCount.Text = string.Format("第{0}天",signInData.data.signInData.signNum);
        // Any later date shows the sign-in and advert buttons and labels the day that signing in
        // would reach, signNum + 1; an equal or earlier date keeps the default state.
        if (int.Parse(timeDay[0]) > int.Parse(signInTimeDay[0]))
        {
            view.unSigninBtn.Context.activeSelf = false;
            view.signinBtn.Context.activeSelf = true;
            view.TowBtn.Context.activeSelf = true;
            view.dayCount.Text = string.Format("第{0}天", signInData.data.signInData.signNum + 1);
        }
        else if (int.Parse(timeDay[0]) == int.Parse(signInTimeDay[0]))
        {
            if (int.Parse(timeDay[1]) > int.Parse(signInTimeDay[1]))
            {
                view.unSigninBtn.Context.activeSelf = false;
                view.signinBtn.Context.activeSelf = true;
                view.TowBtn.Context.activeSelf = true;
                view.dayCount.Text = string.Format("第{0}天", signInData.data.signInData.signNum + 1);
            }
            else if(int.Parse(timeDay[1]) == int.Parse(signInTimeDay[1]))
            {
                if (int.Parse(timeDay[2]) > int.Parse(signInTimeDay[2]))
                {
                    view.unSigninBtn.Context.activeSelf = false;
                    view.signinBtn.Context.activeSelf = true;
                    view.TowBtn.Context.activeSelf = true;
                    view.dayCount.Text = string.Format("第{0}天", signInData.data.signInData.signNum + 1);
                }
            }
        }
        // ItemUpdate is registered before Refresh so that the rows are filled using the new
        // signNum.
        view.ScrollY.BindingData = tables;
        view.ScrollY.SetItemUpdate<ItemView, SigninTable>(ItemUpdate, true);
        view.ScrollY.Refresh();
        // Selects the row for the next day to claim, the same index ItemUpdate stores in select.
        view.ScrollY.SelectIndex = SignInData.signNum;
        // Replaces any handler from an earlier call; the request has id 1048 and empty data, and
        // the reply is handled elsewhere.
        view.signinBtn.Click = (o, v) =>
        {
            RequestSIGN_IN request = new RequestSIGN_IN();
            request.id = 1048;
            request.ver = "0.01";
            request.data = new SIGN_IN_DATA();
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(request));
        };
    }
    /// <summary>
    /// Row view at index signNum from the last refresh; it stays null if no such row has been
    /// updated.
    /// </summary>
    ItemView select;
    void ItemUpdate(ItemView item, SigninTable signin, int index)
    {
        // With signNum 3, index 3 becomes select, while indices 0 to 2 get the claimed marker and
        // the tint below.
        if (index == SignInData.signNum)
        {
            select = item;
        }
        if (SignInData.signNum > index)
        {
            item.achieve.activeSelf = true;
            item.icon.MainColor = Extand.ToColor(0x545454FF);
        }
        else
        {
            item.achieve.activeSelf = false;
            item.icon.MainColor = Extand.ToColor(0xFFFFFFFF);
        }
        item.icon.userEvent.AutoColor = false;
        item.icon.userEvent.forbid = true;
        // The index is zero-based, so the first row shows day 1.
        item.day.Text = (index + 1).ToString();

        // reward[0] is the item id looked up for the icon and reward[1] is the amount shown, so
        // each table row needs at least two reward entries.
        CSV itemCSV = ResolvingCSV.ItemTableDataByID(signin.reward[0]);
        item.icon.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(itemCSV.icon),itemCSV.icon);
        item.count.Text = signin.reward[1].ToString();
    }
    class ItemView
    {
        public HImage icon;
        public HImage achieve;
        public HText day;
        public HText count;
    }

    public override void Cmd(int cmd, object dat)
    {
        base.Cmd(cmd, dat);
        // Command 2048 opens a reward window fed with the reply, resets the buttons to the signed
        // state and marks the remembered row as claimed with the same tint ItemUpdate uses.
        if (cmd == 2048)
        {
            UnityEngine.Debug.Log("双倍签到成功，显示奖励");
            ReceiveSIGN_IN signIn = dat as ReceiveSIGN_IN;
            UIBase ui = new GetItemWindow();
            ui.Initial(Main, this);
            ui.Cmd(2048,signIn);
            view.unSigninBtn.Context.activeSelf = true;
            view.signinBtn.Context.activeSelf = false;
            view.TowBtn.Context.activeSelf = false;
            if (select != null)
            {
                select.icon.MainColor = Extand.ToColor(0x545454FF);
                select.achieve.activeSelf = true;
            }
        }
    }
}
