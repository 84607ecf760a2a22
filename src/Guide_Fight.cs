/*
 * Runs a step-by-step combat tutorial overlay whose stages are numbered 801 to 808. It is built
 * the same way as the cooking guide: one panel, button, guide sprite and hand per step. Initial
 * wires eight click handlers, and the string Cmd accepts only stage values in the 800s, or -1. Cmd
 * either rebuilds the window as TaskManagger's current window or shows one stage panel. Handlers
 * move the tutorial forward by sending the next stage number to TaskManagger and commands such as
 * "OpenFight" or "隐藏UI" to the current page or pop window. The last button asks the server for the
 * task award once.
 */
using huqiang;
using huqiang.Core.DataBase;
using huqiang.Core.HGUI;
using huqiang.Core.UI;
using huqiang.Data;
using huqiang.UIEvent;
using huqiang.UIModel;
using LitJson;
using UnityEngine;

//战斗引导界面
public class Guide_Fight : PopWindow
{
    /// <summary>
    /// Each index N groups taskN, clickN, guideN and handN for stage 80N. mask is a separate
    /// element that only stage 805 turns off.
    /// </summary>
    class View
    {
        public UIElement task001;
        public UIElement task002;
        public UIElement task003;
        public UIElement task004;
        public UIElement task005;
        public UIElement task006;
        public UIElement task007;
        public UIElement task008;

        public UserEvent click1;
        public UserEvent click2;
        public UserEvent click3;
        public UserEvent click4;
        public UserEvent click5;
        public UserEvent click6;
        public UserEvent click7;
        public UserEvent click8;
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

        public UIElement mask;
    }

    /// <summary>
    /// Set in Initial. Show, Cmd and every handler depend on it, so Initial must come first.
    /// </summary>
    View view;
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "Guide_Fight");
        view.click1.Click = Click1;
        view.click2.Click = Click2;
        view.click3.Click = Click3;
        view.click4.Click = Click4;
        view.click5.Click = Click5;
        view.click6.Click = Click6;
        view.click7.Click = Click7;
        view.click8.Click = Click8;
    }

    /// <summary>
    /// 全部关闭
    /// </summary>
    void TaskColseAll()
    {
        // Hides all eight step panels, so ChangerStage can then turn on exactly one of them.
        view.task001.activeSelf = false;
        view.task002.activeSelf = false;
        view.task003.activeSelf = false;
        view.task004.activeSelf = false;
        view.task005.activeSelf = false;
        view.task006.activeSelf = false;
        view.task007.activeSelf = false;
        view.task008.activeSelf = false;
    }

    public override void Show(object obj =null)
    {
        base.Show(obj);
        InitData();
    }

    void InitData()
    {
        // Every step panel is hidden, but guide1's sprite and hand1's loop are started anyway, as
        // in the cooking guide.
        TaskColseAll();
        var p = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
        view.guide1.Play(p, 128, true);
        HandMove(view.hand1, view.hand1.localPosition + Vector3.up * 20 + Vector3.right * 10);
    }

    /// <summary>
    /// Same looping hand path as the cooking guide. Each MoveTo completion picks the next offset
    /// and calls HandMove again. From start S with first target S+(10,20), the targets go S+(0,40),
    /// S+(-10,20), S+(0,0), S+(0,0), then round again.
    /// </summary>
    void HandMove(HImage image, Vector3 vector, int num = 1)
    {
        image.MoveTo(vector, 100, false, 0, (o) =>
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

            // When num is 4, no case above applies, so that move keeps the same target. num then
            // wraps to 0 so the diamond starts over.
            if (num > 3)
                num = 0;
            else
                num++;
            HandMove(image, vector, num);
        });
    }

    /// <summary>
    /// 语言发生变化时执行
    /// </summary>
    public override bool ChangeLanguage()
    {
        return base.ChangeLanguage();
    }

    /// <summary>
    /// 收到服务器消息
    /// </summary> 
    public override void Cmd(DataBuffer dat)
    {
        base.Cmd(dat);
    }

    public void Click1(UserEvent user, UserAction userAction)
    {
        // Closes the pop window before asking for stage 802.
        UIPage.CurrentPage.HidePopWindow();
        TaskManagger.Instance.Cmd(802);
    }

    public void Click2(UserEvent user, UserAction userAction)
    {
        // Opens ExploreWindow as a pop window, then moves the tutorial on to 803.
        UIPage.CurrentPage.PopUpWindow<ExploreWindow>().Show();
        TaskManagger.Instance.Cmd(803);
    }

    public void Click3(UserEvent user, UserAction userAction)
    {
        // The preview is opened before stage 804 is requested, and "InitAnimation" is sent to
        // whichever window is current pop after that call.
        UIPage.CurrentPage.currentPop.Cmd("OpenPreviewWindow");
        TaskManagger.Instance.Cmd(804);
        UIPage.CurrentPage.currentPop.Cmd("InitAnimation");
    }

    public void Click4(UserEvent user, UserAction userAction)
    {
        Debug.Log("开始战斗");
        // Starts the fight in the current pop window and sends "隐藏UI" with false to the page.
        UIPage.CurrentPage.currentPop.Cmd("OpenFight");
        UIPage.CurrentPage.Cmd("隐藏UI", false);
    }

    public void Click5(UserEvent user, UserAction userAction)
    {
        // This button only writes a log line. Its step, 805, has no guide or hand shown.
        Debug.Log("新手引导中，功能失效");
    }

    public void Click6(UserEvent user, UserAction userAction)
    {
        // Closes the pop, turns off BgMask and sends "隐藏UI" with true, undoing what Click4 sent,
        // then moves on to 807.
        UIPage.CurrentPage.HidePopWindow();
        BgMask.Instance.SetActive(false);
        UIPage.CurrentPage.Cmd("隐藏UI", true);
        TaskManagger.Instance.Cmd(807);
    }

    public void Click7(UserEvent user, UserAction userAction)
    {
        UIPage.CurrentPage.Cmd("TaskClick");
        TaskManagger.Instance.Cmd(808);
    }

    public void Click8(UserEvent user, UserAction userAction)
    {
        // GetItem limits the award request to one send. ReSetId is then called on TaskManagger
        // after the flag is set.
        if (!TaskManagger.Instance.GetItem)
        {
            RequestGetTaskAward request = new RequestGetTaskAward();
            request.id = (int)msgID.GAMEMESSAGE_C_INQUIRETASKAWARD_REQUEST;
            request.ver = "0.01";
            TaskID model = new TaskID();
            model.id = (int)ServerTaskType.Attack;
            request.data = model;
            string msg = JsonMapper.ToJson(request);
            TcpScoketControll.Instance.SendStringMessage(msg);
            TaskManagger.Instance.GetItem = true;
            TaskManagger.Instance.ReSetId();
        }
    }

    public override void Hide()
    {
        base.Hide();
        // Only guide1's sprite animation is stopped. The hand loops keep running.
        view.guide1.FindSpritesAni()?.Stop();
    }

    public override void Dispose()
    {
        base.Dispose();
        view.guide1.FindSpritesAni()?.Stop();
        view.guide1.FindSpritesAni()?.Stop();
        view.guide2.FindSpritesAni()?.Stop();
        // Iterates backwards so removals from SceneInteractive.tips during Hide do not skip
        // entries.
        for (int i = SceneInteractive.tips.Count - 1; i >= 0; i--)
        {
            SceneInteractive.tips[i].Hide();
        }
    }

    public override void Cmd(string cmd, object dat)
    {
        base.Cmd(cmd, dat);
        // Lets through only stages 800 to 899 and -1. For example, 805 / 100 = 8 continues, while
        // 305 / 100 = 3 returns, so cooking stages are ignored here.
        if ((int)dat / 100 != 8 && (int)dat != -1)
            return;
        switch (cmd)
        {
            case "stage":
                {
                    // Replaces this window with a new Guide_Fight registered as TaskManagger's
                    // current window, then passes the same stage value on.
                    Dispose();
                    TaskManagger.Instance.curentWindow = new Guide_Fight();
                    TaskManagger.Instance.curentWindow.Initial(UIPage.CurrentPage.Main.parent, UIPage.CurrentPage);
                    TaskManagger.Instance.curentWindow.Cmd("ChangerStage", dat);
                }
                return;
            case "ChangerStage":
                if ((int)dat == -1)
                {
                    // -1 falls back to the stage held in ServerTaskType.GetSeed.
                    dat = (int)ServerTaskType.GetSeed;
                }
                ChangerStage((int)dat);
                return;
        }
    }

    /// <summary>
    /// Maps each stage from 801 to 808 to a single visible step panel and, except for 805, to its
    /// guide sprite and hand loop. Any other value leaves the window unchanged.
    /// </summary>
    void ChangerStage(int index)
    {
        switch (index)
        {
            // Stage 801 also fades the first button's image, reached through click1.Context as an
            // HImage, toward white.
            case 801:
                TaskColseAll();
                view.task001.activeSelf = true;
                (view.click1.Context as HImage).ColorTo(HColor.white.ToColor(), 1, 50);
                {
                    var p = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                    view.guide1.Play(p, 128, true);
                    HandMove(view.hand1, view.hand1.localPosition + Vector3.up * 20 + Vector3.right * 10);
                }
                break;
            case 802:
                TaskColseAll();
                view.task002.activeSelf = true;
                {
                    var p = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                    view.guide2.Play(p, 128, true);
                    HandMove(view.hand2, view.hand2.localPosition + Vector3.up * 20 + Vector3.right * 10);
                }
                break;
            case 803:
                TaskColseAll();
                view.task003.activeSelf = true;
                {
                    var p = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                    view.guide3.Play(p, 128, true);
                    HandMove(view.hand3, view.hand3.localPosition + Vector3.up * 20 + Vector3.right * 10);
                }
                break;
            case 804:
                TaskColseAll();
                view.task004.activeSelf = true;
                {
                    var p = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                    view.guide4.Play(p, 128, true);
                    HandMove(view.hand4, view.hand4.localPosition + Vector3.up * 20 + Vector3.right * 10);
                }
                break;
            case 805:
                TaskColseAll();
                view.task005.activeSelf = true;
                // Stage 805 shows its panel but hides its guide, its hand and the mask, and starts
                // no animation. Its button, Click5, only logs.
                view.guide5.activeSelf = false;
                view.hand5.activeSelf = false;
                view.mask.activeSelf = false;
                break;
            case 806:
                TaskColseAll();
                view.task006.activeSelf = true;
                {
                    var p = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                    view.guide6.Play(p, 128, true);
                    HandMove(view.hand6, view.hand6.localPosition + Vector3.up * 20 + Vector3.right * 10);
                }
                break;
            case 807:
                TaskColseAll();
                view.task007.activeSelf = true;
                {
                    var p = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                    view.guide7.Play(p, 128, true);
                    HandMove(view.hand7, view.hand7.localPosition + Vector3.up * 20 + Vector3.right * 10);
                }
                break;
            case 808:
                TaskColseAll();
                view.task008.activeSelf = true;
                {
                    var p = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                    view.guide8.Play(p, 128, true);
                    HandMove(view.hand8, view.hand8.localPosition + Vector3.up * 20 + Vector3.right * 10);
                }
                break;
        }
    }
}
