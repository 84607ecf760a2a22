/*
 * Drives a nine-step battle tutorial popup that shows one guide panel at a time and reports the
 * player's clicks onward. Initial loads the view and binds nine click handlers; it must run before
 * Show, Cmd or any click, because each of them reads view. Cmd("stage"/"ChangerStage", code) takes
 * a code from 700 to 799 or -1 and hands it to ChangerStage. ChangerStage hides every panel, shows
 * the matching one, plays the "touchIt" sprite animation on its guide image and starts an endless
 * wobble on its hand image. The click handlers forward step numbers to the current page or popup
 * and to TaskManagger, and some also send JSON requests over TCP.
 */
using huqiang.UIModel;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang;
using huqiang.UIEvent;
using UnityEngine;
using ColorExtand = huqiang.Extand;

/// <summary>
/// 引导新手类
/// </summary>
public class Guide_Battle : PopWindow
{
    /// <summary>
    /// 视图类：UI上该类型命名有规定，不可改动
    /// </summary>
    View view;
    /// <summary>
    /// Binds click1–click9 to Click1–Click9 by position, so buttonN always fires ClickN.
    /// </summary>
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);

        view = LoadUI<View>("baseUI", "Guide_Battle");
        view.click1.Click = Click1;
        view.click2.Click = Click2;
        view.click3.Click = Click3;
        view.click4.Click = Click4;
        view.click5.Click = Click5;
        view.click6.Click = Click6;
        view.click7.Click = Click7;
        view.click8.Click = Click8;
        view.click9.Click = Click9;

    }
    /// <summary>
    /// Every stage switch calls this first, so at most one of the nine panels stays visible.
    /// </summary>
    void TaskColseAll()
    {
        view.task001.activeSelf = false;
        view.task002.activeSelf = false;
        view.task003.activeSelf = false;
        view.task004.activeSelf = false;
        view.task005.activeSelf = false;
        view.task006.activeSelf = false;
        view.task007.activeSelf = false;
        view.task008.activeSelf = false;
        view.task009.activeSelf = false;
    }
    public override void Show(object obj = null)
    {
        base.Show(obj);
        //界面启用，资源包的图片渲染
        InitData();
    }
    /// <summary>
    /// All panels end up hidden here, yet the guide1 animation and hand1 wobble still start;
    /// ChangerStage later picks the panel to show.
    /// </summary>
    void InitData()
    {
        TaskColseAll();
        var MultipleImage = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
        AnimationExtand.Play(view.guide1, MultipleImage, 128);
        HandMove(view.hand1, view.hand1.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
    }
    /// <summary>
    /// Loops forever by calling itself from the MoveTo callback; nothing here stops it. Trace from
    /// start position p with num 1: the first move goes to p+(10,20). num 1 adds (-10,20) to reach
    /// p+(0,40), and num 2 adds (-10,-20) to reach p+(-10,20). num 3 adds (10,-20) to reach p. num
    /// 4 has no case, so the next move repeats p, num resets to 0, and (10,20) brings the loop back
    /// to p+(10,20).
    /// </summary>
    void HandMove(HImage image, Vector3 vector, int num = 1)
    {
        image.MoveTo(vector, 100, false, 0.0f, (m) =>
        {
            switch (num)
            {
                case 0:
                    vector += Vector3.up * 20;
                    vector += Vector3.right * 10;
                    break;
                case 1:
                    vector += Vector3.up * 20;
                    vector -= Vector3.right * 10;
                    break;
                case 2:
                    vector -= Vector3.up * 20;
                    vector -= Vector3.right * 10;
                    break;
                case 3:
                    vector -= Vector3.up * 20;
                    vector += Vector3.right * 10;
                    break;
            }
            // Only num 4 reaches this reset, because each of cases 0–3 increments num once.
            if(num>3)
            {
                num = 0;
            }
            else
            {
                num++;
            }
            HandMove(image, vector, num);
        });
    }
    /// <summary>
    /// 指令通知更新文字表
    /// </summary>
    /// <returns></returns>
    public override bool ChangeLanguage()
    {
        return base.ChangeLanguage();
    }
    /// <summary>
    /// 接收数据
    /// </summary>
    /// <param name="dat"></param>
    public override void Cmd(DataBuffer dat)
    {
        base.Cmd(dat);
    }
    #region 按钮点击事件
    /// <summary>
    /// 引导动画
    /// </summary>
    /// <param name="user"></param>
    /// <param name="userAction"></param>
    public void Click1(UserEvent user, UserAction userAction)
    {
        // Closes this popup through the page instead of calling Hide directly, then reports 702 to
        // TaskManagger.
        UIPage.CurrentPage.HidePopWindow();
        TaskManagger.Instance.Cmd(702);
    }
    /// <summary>
    /// 引导编队
    /// </summary>
    /// <param name="user"></param>
    /// <param name="userAction"></param>
    public void Click2(UserEvent user, UserAction userAction)
    {
        // Unlike the other handlers, this one sends no TaskManagger code. It only requests team
        // data (id 1043) and the owned animal list (id 1027), each with an empty data object.
        Debug.Log("请求编队信息");
        //获取编队信息
        RequestTeam request = new RequestTeam();
        request.id = 1043;
        request.ver = "0.01";
        request.data = new RTeam();
        TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(request));
        RequestGET_MY_ANIMAL request1 = new RequestGET_MY_ANIMAL();
        request1.id = 1027;
        request1.ver = "0.01";
        request1.data = new RGET_MY_ANIMAL();
        TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(request1));
    }
    public void Click3(UserEvent user, UserAction userAction)
    {
        // Click3–Click6 share one pattern: guide step n goes to the current popup and code 703+n
        // goes to TaskManagger, so Click3 sends 1 and 704 and Click6 sends 4 and 707.
        UIPage.CurrentPage.currentPop.Cmd("guide", 1);
        TaskManagger.Instance.Cmd(704);
    }
    public void Click4(UserEvent user, UserAction userAction)
    {
        UIPage.CurrentPage.currentPop.Cmd("guide", 2);
        TaskManagger.Instance.Cmd(705);
    }
    public void Click5(UserEvent user, UserAction userAction)
    {
        UIPage.CurrentPage.currentPop.Cmd("guide", 3);
        TaskManagger.Instance.Cmd(706);
    }
    public void Click6(UserEvent user, UserAction userAction)
    {
        UIPage.CurrentPage.currentPop.Cmd("guide", 4);
        TaskManagger.Instance.Cmd(707);
    }
    public void Click7(UserEvent user, UserAction userAction)
    {
        // The steps run in order: tell the current popup to close, ask the page to hide its UI,
        // hide the popup, then report 708.
        UIPage.CurrentPage.currentPop.Cmd("Close", null);
        UIPage.CurrentPage.Cmd("隐藏UI", true);
        UIPage.CurrentPage.currentPop.Hide();
        TaskManagger.Instance.Cmd(708);
    }
    public void Click8(UserEvent user, UserAction userAction)
    {
        UIPage.CurrentPage.Cmd("TaskClick", null);
        TaskManagger.Instance.Cmd(709);
    }
    public void Click9(UserEvent user, UserAction userAction)
    {
        // GetItem is set right after sending, not when a reply arrives. So however many clicks
        // arrive, only one reward request for task 10007 goes out until something else clears the
        // flag.
        if (!TaskManagger.Instance.GetItem)
        {
            RequestGetTaskAward request = new RequestGetTaskAward();
            request.id = InterfaceID.RECEIVE_REWARD;
            request.ver = "0.01";
            request.data = new TaskID();
            request.data.id = 10007;
            TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(request));
            TaskManagger.Instance.GetItem = true;
        }
    }
    #endregion
    public override void Hide()
    {
        base.Hide();
        // Only guide1's sprite animation is looked up and stopped here; the hand wobble keeps its
        // MoveTo chain.
        var ani=AnimationExtand.FindSpritesAni(view.guide1);
        if (ani != null)
            ani.Stop();
    }
    public override void Dispose()
    {
        base.Dispose();
        // Stops the animations on guide1 and guide2; guide1 is looked up twice.
        var ani = AnimationExtand.FindSpritesAni(view.guide1);
        if (ani != null)
            ani.Stop();
        ani = AnimationExtand.FindSpritesAni(view.guide1);
        if (ani != null)
            ani.Stop();
        ani = AnimationExtand.FindSpritesAni(view.guide2);
        if (ani != null)
            ani.Stop();
        // Walks the shared tips list from the end, so a Hide that removes its own entry would
        // still leave every earlier index visited.
        for (int i = SceneInteractive.tips.Count - 1; i >= 0; i--)
        {
            SceneInteractive.tips[i].Hide();
        }
    }
    public override void Cmd(string cmd, object dat)
    {
        base.Cmd(cmd, dat);
        // dat must be a boxed int for every command, because it is cast before cmd is checked.
        // Integer division keeps only 700–799 and -1: 708/100 is 7, and 699/100 is 6, which
        // returns early.
        if ((int)dat / 100 != 7 && (int)dat != -1)
            return;
        switch (cmd)
        {
            case "stage":
                // Disposes this instance, then builds a fresh Guide_Battle under the current
                // page's Main parent and stores it in TaskManagger.curentWindow. The same code is
                // forwarded to it as "ChangerStage", so the stage is applied by the new window,
                // not by this one.
                Dispose();
                TaskManagger.Instance.curentWindow = new Guide_Battle();
                TaskManagger.Instance.curentWindow.Initial(UIPage.CurrentPage.Main.parent, UIPage.CurrentPage);
                TaskManagger.Instance.curentWindow.Cmd("ChangerStage", dat);
                break;
            case "ChangerStage":
                // -1 maps to stage 708, the panel for the step that Click7 reports.
                if ((int)dat == -1)
                    dat = 708;
                ChangerStage((int)dat);
                break;
        }
    }
    /// <summary>
    /// Codes 701–709 pick panel taskN, guideN and handN with N equal to the code minus 700; any
    /// other value leaves the view unchanged.
    /// </summary>
    void ChangerStage(int index)
    {
        switch (index)
        {
            case 701:
                TaskColseAll();
                view.task001.activeSelf = true;
                (view.click1.Context as HImage).ColorTo(ColorExtand.ToColor(uint.MaxValue), 1, 50, null, true);
                var MultipleImage = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                AnimationExtand.Play(view.guide1, MultipleImage, 128);
                HandMove(view.hand1, view.hand1.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                break;
            case 702:
                TaskColseAll();
                view.task002.activeSelf = true;
                var MultipleImage2 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                AnimationExtand.Play(view.guide2, MultipleImage2, 128);
                HandMove(view.hand2, view.hand2.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                break;
            case 703:
                TaskColseAll();
                view.task003.activeSelf = true;
                var MultipleImage3 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                AnimationExtand.Play(view.guide3, MultipleImage3, 128);
                HandMove(view.hand3, view.hand3.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                break;
            case 704:
                TaskColseAll();
                view.task004.activeSelf = true;
                var MultipleImage4 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                AnimationExtand.Play(view.guide4, MultipleImage4, 128);
                HandMove(view.hand4, view.hand4.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                break;
            case 705:
                TaskColseAll();
                view.task005.activeSelf = true;
                var MultipleImage5 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                AnimationExtand.Play(view.guide5, MultipleImage5, 128);
                HandMove(view.hand5, view.hand5.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                break;
            case 706:
                TaskColseAll();
                view.task006.activeSelf = true;
                var MultipleImage6 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                AnimationExtand.Play(view.guide6, MultipleImage6, 128);
                HandMove(view.hand6, view.hand6.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                break;
            case 707:
                TaskColseAll();
                view.task007.activeSelf = true;
                var MultipleImage7 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                AnimationExtand.Play(view.guide7, MultipleImage7, 128);
                HandMove(view.hand7, view.hand7.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                break;
            case 708:
                TaskColseAll();
                view.task008.activeSelf = true;
                var MultipleImage8 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                AnimationExtand.Play(view.guide8, MultipleImage8, 128);
                HandMove(view.hand8, view.hand8.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                break;
            case 709:
                TaskColseAll();
                view.task009.activeSelf = true;
                var MultipleImage9 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                AnimationExtand.Play(view.guide9, MultipleImage9, 128);
                HandMove(view.hand9, view.hand9.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                break;
        }
    }
    /// <summary>
    /// Holds the elements that LoadUI fills in, grouped by index: taskN is a panel, clickN its
    /// button, and guideN/handN its animated images, with N from 1 to 9 matching stages 701–709.
    /// </summary>
    private class View
    {
        #region UI视图元素声明
        //方便代码生成器寻找，不要轻易更改成员名的放置顺序
        public UIElement task001;
        public UIElement task002;
        public UIElement task003;
        public UIElement task004;
        public UIElement task005;
        public UIElement task006;
        public UIElement task007;
        public UIElement task008;
        public UIElement task009;

        public UserEvent click1;
        public UserEvent click2;
        public UserEvent click3;
        public UserEvent click4;
        public UserEvent click5;
        public UserEvent click6;
        public UserEvent click7;
        public UserEvent click8;
        public UserEvent click9;

        public HImage guide1;
        public HImage hand1;
        public HImage guide2;
        public HImage hand2;
        public HImage guide3;
        public HImage hand3;
        public HImage guide4;
        public HImage hand4;
        public HImage guide5;
        public HImage hand5;
        public HImage guide6;
        public HImage hand6;
        public HImage guide7;
        public HImage hand7;
        public HImage guide8;
        public HImage hand8;
        public HImage guide9;
        public HImage hand9;



        #endregion
    }
}
