/*
 * Shows how long offline hang-up rewards have built up since the account's last claim and what
 * they are worth, and lets the player claim them or close the window. Initial loads the view,
 * wires both buttons and runs Init. Show runs Init again, and Update repeats the same calculation
 * every frame until Dispose sets isDispose. Each pass subtracts accountData.rewardTime from the
 * current timestamp, caps the shown time at 12 hours, and multiplies three per-hour rates (looked
 * up for the account's plotLevel) by the whole hours elapsed, also capped at 12.
 */
using huqiang;
using huqiang.Core.HGUI;
using huqiang.UIComposite;
using huqiang.UIEvent;
using huqiang.UIModel;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class HangWindow : PopWindow
{
    View view;
    /// <summary>
    /// Set by Dispose and cleared by Init, so Update stops refreshing once the window is disposed
    /// and starts again when Show runs Init.
    /// </summary>
    bool isDispose;
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "HangWindow");
        view.mask.AutoColor = false;
        view.bg.AutoColor = false;
        // Claiming only sends the request over the TCP connection. The shown amounts change only
        // when accountData.rewardTime changes, because every refresh reads it.
        view.GetBtn.Click = (user, use) =>
        {
            RequestGET_HANG_UP_REWARD request = new RequestGET_HANG_UP_REWARD();;
            request.id = 1040;
            request.ver = "0.01";
            request.data = new GET_ITEM_COUNT();
            string send = JsonMapper.ToJson(request);
            TcpScoketControll.Instance.SendStringMessage(send);
        };
        view.BackBtn.Click = (user, use) =>
        {
            Hide();
            // Every entry in the shared SceneInteractive.tips list is disposed first. The list is
            // cleared after the loop because a foreach cannot remove items while it enumerates.
            // The window itself is disposed last.
            foreach (var e in SceneInteractive.tips)
            {
                e.Dispose();
            }
            SceneInteractive.tips.Clear();
            Dispose();
        };

        // Runs after LoadUI because Init writes into the view's text fields.
        Init();
    }

    public override void Show(object obj = null)
    {
        base.Show(obj);
        Init();
    }

    private void Init()
    {
        isDispose = false;
        long time = UserInfo.Instance.userData.data.accountData.rewardTime;
        long time2 = TimerTools.GetTimeStamp();
        // The difference is treated as milliseconds: divided by 1000 it becomes seconds, then
        // divided by 3600 it becomes whole hours, truncated toward zero. Example: 50,000,000 ms
        // gives 50000 s and 13 hours, which is clamped to 12 and switches the four texts to the
        // highlight colour.
        long time3 = time2 - time;
        float count = time3 / 1000f;
        int count2 = (int)(count / 60 / 60);
        if (count2 > 12)
        {
            count2 = 12;
            view.HangTime.MainColor = Extand.ToColor(0xA60000FFu);
            view.GoldTextCount.MainColor = Extand.ToColor(0xA60000FFu);
            view.expTextCount.MainColor = Extand.ToColor(0xA60000FFu);
            view.CMTextCount.MainColor = Extand.ToColor(0xA60000FFu);
        }
        else
        {
            view.HangTime.MainColor = Extand.ToColor(255);
            view.GoldTextCount.MainColor = Extand.ToColor(255);
            view.expTextCount.MainColor = Extand.ToColor(255);
            view.CMTextCount.MainColor = Extand.ToColor(255);
        }
        // Seconds and hours are capped separately. Example: 45,000,000 ms gives 45000 s, which is
        // capped to 43200 (12 h). count2 is 12 here, which is not above 12, so the default colour
        // stays.
        if (count > 60 * 60 * 12)
        {
            count = 60 * 60 * 12;
        }
        view.HangTime.Text = TimerTools.ToTiem((int)count);

        UnityEngine.Debug.Log(string.Format("当前时间[{0}]上次领取时间[{1}]领取时间间隔[{2}]]", time2, time, time3));
        // The preview rows are read by position: row 0 feeds the gold texts, row 1 the exp texts
        // and row 2 the CM texts, so the table must hold at least three rows. Each total is the
        // row's per-hour number times count2; for example, 30 per hour over 5 hours shows 150.
        List<ScenePreviewTable> scenePreviewTables = ResolvingCSV.GetScenePreviewByID(ResolvingCSV.GetPathHangTable(UserInfo.Instance.userData.data.accountData.plotLevel).previewID);
        view.GoldText.Text = string.Format("+{0}/h", scenePreviewTables[0].number);
        view.GoldTextCount.Text = string.Format("{0}", scenePreviewTables[0].number * count2);

        view.expText.Text = string.Format("+{0}/h", scenePreviewTables[1].number);
        view.expTextCount.Text = string.Format("{0}", scenePreviewTables[1].number * count2);


        view.CMText.Text = string.Format("+{0}/h", scenePreviewTables[2].number);
        view.CMTextCount.Text = string.Format("{0}", scenePreviewTables[2].number * count2);

    }

    /// <summary>
    /// Repeats the Init calculation each frame so the elapsed time and totals stay current; it
    /// skips all of it once isDispose is set.
    /// </summary>
    public override void Update(float time)
    {
        base.Update(time);
        if (!isDispose)
        {
            long rewardTime = UserInfo.Instance.userData.data.accountData.rewardTime;
            long time2 = TimerTools.GetTimeStamp();
            long time3 = time2 - rewardTime;
            float count = time3 / 1000f;
            int count2 = (int)(count / 60 / 60);
            if (count2 > 12)
            {
                count2 = 12;
                view.HangTime.MainColor = Extand.ToColor(0xA60000FFu);
                view.GoldTextCount.MainColor = Extand.ToColor(0xA60000FFu);
                view.expTextCount.MainColor = Extand.ToColor(0xA60000FFu);
                view.CMTextCount.MainColor = Extand.ToColor(0xA60000FFu);
            }
            else
            {
                view.HangTime.MainColor = Extand.ToColor(255);
                view.GoldTextCount.MainColor = Extand.ToColor(255);
                view.expTextCount.MainColor = Extand.ToColor(255);
                view.CMTextCount.MainColor = Extand.ToColor(255);
            }
            if (count>60 * 60 * 12)
            {
                count = 60 * 60 * 12;
            }
            view.HangTime.Text = TimerTools.ToTiem((int)count);

            List<ScenePreviewTable> scenePreviewTables = ResolvingCSV.GetScenePreviewByID(ResolvingCSV.GetPathHangTable(UserInfo.Instance.userData.data.accountData.plotLevel).previewID);
            view.GoldText.Text = string.Format("+{0}/h", scenePreviewTables[0].number);
            view.GoldTextCount.Text = string.Format("{0}", scenePreviewTables[0].number * count2);

            view.expText.Text = string.Format("+{0}/h", scenePreviewTables[1].number);
            view.expTextCount.Text = string.Format("{0}", scenePreviewTables[1].number * count2);

            view.CMText.Text = string.Format("+{0}/h", scenePreviewTables[2].number);
            view.CMTextCount.Text = string.Format("{0}", scenePreviewTables[2].number * count2);
        }
    }
    public override bool ChangeLanguage()
    {
        return base.ChangeLanguage();
    }
    public override void Cmd(huqiang.Data.DataBuffer dat)
    {
        base.Cmd(dat);
    }
    public override void Dispose()
    {
        base.Dispose();
        isDispose = true;
    }

    private class View
    {
        public UserEvent mask;
        public UserEvent bg;
        public HText HangTime;
        public HText GoldText;
        public HText GoldTextCount;
        public HText expText;
        public HText expTextCount;
        public HText CMText;
        public HText CMTextCount;
        public UserEvent GetBtn;
        public UserEvent BackBtn;
    }
}
