/*
 * Drives a step-by-step cooking tutorial overlay whose stages are numbered 301 to 307. Initial
 * loads the layout into a View and wires seven click handlers, and Show resets the overlay and
 * starts the first pointer animation. The string Cmd keeps only stage values in the 300s, or -1,
 * and either rebuilds the window as TaskManagger's current window or switches to one stage panel.
 * Each stage panel plays a looping sprite and a pointing-hand loop, and the click handlers move
 * the tutorial forward by sending the next stage number to TaskManagger or commands to the current
 * page or pop window.
 */
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Core.UI;
using huqiang.Data;
using huqiang.UIEvent;
using huqiang.UIModel;
using LitJson;
using UnityEngine;

//烹饪引导界面
public class Guide_Cooker : PopWindow
{
    /// <summary>
    /// Holds the loaded layout. For each step N, taskN is its panel, clickN its button, guideN its
    /// sprite highlight and handN its pointing hand. Stage 30N uses the members with index N.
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

        public UserEvent click1;
        public UserEvent click2;
        public UserEvent click3;
        public UserEvent click4;
        public UserEvent click5;
        public UserEvent click6;
        public UserEvent click7;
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
        public HImage Image001;
    }

    /// <summary>
    /// Filled in Initial, so Initial has to run before Show, Cmd or any click handler reaches into
    /// the layout.
    /// </summary>
    View view;
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "Guide_Cooker");
        // Every button gets its own handler, so button N always runs ClickN.
        view.click1.Click = Click1;
        view.click2.Click = Click2;
        view.click3.Click = Click3;
        view.click4.Click = Click4;
        view.click5.Click = Click5;
        view.click6.Click = Click6;
        view.click7.Click = Click7;
    }

    /// <summary>
    /// 全部关闭
    /// </summary>
    void TaskColseAll()
    {
        // Called before any stage panel is turned on, so at most one step panel is visible at a
        // time.
        view.task001.activeSelf = false;
        view.task002.activeSelf = false;
        view.task003.activeSelf = false;
        view.task004.activeSelf = false;
        view.task005.activeSelf = false;
        view.task006.activeSelf = false;
        view.task007.activeSelf = false;
    }

    public override void Show(object obj =null)
    {
        base.Show(obj);
        // InitData runs on every Show, so hiding and showing the window again restarts the first
        // guide animation.
        InitData();
    }

    void InitData()
    {
        // All step panels are hidden here, but guide1 and hand1 are still started, so their
        // animation runs even while task001 is off.
        TaskColseAll();
        var p = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
        view.guide1.Play(p, 128, true);
        HandMove(view.hand1, view.hand1.localPosition + Vector3.up * 20 + Vector3.right * 10);
    }

    /// <summary>
    /// Moves the hand in a looping path through five targets. Each MoveTo completion callback picks
    /// the next target and calls HandMove again, so the loop keeps going as long as MoveTo keeps
    /// calling back. With start S and the first target S+(10,20), the targets are S+(0,40), then
    /// S+(-10,20), then S+(0,0), then S+(0,0) again, then back to S+(10,20).
    /// </summary>
    void HandMove(HImage image, Vector3 vector, int num = 1)
    {
        image.MoveTo(vector, 100, false, 0, (o) =>
        {
            // The offset is chosen by the step that just finished. Cases 0 to 3 trace the four
            // edges of a diamond, each 20 up or down and 10 left or right.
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

            // num runs 1, 2, 3, 4, 0, 1. When num is 4, no case matches, so the hand is sent once
            // more to the point it already reached before the cycle restarts at 0.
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
        // Closes the pop window first, then asks TaskManagger to go on to stage 302.
        UIPage.CurrentPage.HidePopWindow();
        TaskManagger.Instance.Cmd(302);
    }

    public void Click2(UserEvent user, UserAction userAction)
    {
        UIPage.CurrentPage.Cmd("OpenShop", null);
    }

    public void Click3(UserEvent user, UserAction userAction)
    {
        // Builds a purchase request for one item, using its icon, id, name and type from the item
        // table and its price and id from the shop table. It then passes that to the current pop
        // window as a "BuyShopItem" command.
        CultivationWindow.Cultivation model = new CultivationWindow.Cultivation();
        CSV csv = ResolvingCSV.ItemTableDataByID(10002001);//锅ID
        model.icon = csv.icon;
        model.ItemId = csv.id;
        model.name = csv.name;
        CSVShOP shop = ResolvingCSV.ShopTableDataByID(41001);//锅的商店ID
        model.pice = shop.price;
        model.shopid = shop.id;
        model.shopType = ShopType.KITCHENWARE;
        model.type = csv.itemType;
        // use is 1 and dir is 0. These values are passed to BuyShopItem as they are.
        model.use = 1;
        model.dir = 0;
        UIPage.CurrentPage.currentPop.Cmd("BuyShopItem", model);
    }

    public void Click4(UserEvent user, UserAction userAction)
    {
        UIPage.CurrentPage.currentPop.Cmd("ConfirmBtnClick");
    }

    public void Click5(UserEvent user, UserAction userAction)
    {
        UIPage.CurrentPage.Cmd("OpenShop");
        TaskManagger.Instance.Cmd(306);
    }

    public void Click6(UserEvent user, UserAction userAction)
    {
        UIPage.CurrentPage.Cmd("TaskClick");
        TaskManagger.Instance.Cmd(307);
    }

    public void Click7(UserEvent user, UserAction userAction)
    {
        // The GetItem flag makes the award request go out at most once. Later clicks do nothing
        // until something else clears the flag.
        if (!TaskManagger.Instance.GetItem)
        {
            RequestGetTaskAward request = new RequestGetTaskAward();
            request.id = (int)msgID.GAMEMESSAGE_C_INQUIRETASKAWARD_REQUEST;
            request.ver = "0.01";
            TaskID model = new TaskID();
            model.id = (int)ServerTaskType.GetItem;
            request.data = model;
            // The request is turned into JSON with LitJson and sent as a text message over the TCP
            // controller.
            string msg = JsonMapper.ToJson(request);
            TcpScoketControll.Instance.SendStringMessage(msg);
            TaskManagger.Instance.GetItem = true;
        }
    }

    public override void Hide()
    {
        base.Hide();
        // Only guide1's sprite animation is stopped here. Hand loops and the other guide sprites
        // keep running.
        view.guide1.FindSpritesAni()?.Stop();
    }

    public override void Dispose()
    {
        base.Dispose();
        view.guide1.FindSpritesAni()?.Stop();
        view.guide1.FindSpritesAni()?.Stop();
        view.guide2.FindSpritesAni()?.Stop();
        // Walks the list from the end, so the index stays valid if a tip's Hide removes it from
        // SceneInteractive.tips.
        for (int i = SceneInteractive.tips.Count - 1; i >= 0; i--)
        {
            SceneInteractive.tips[i].Hide();
        }
    }

    public override void Cmd(string cmd, object dat)
    {
        base.Cmd(cmd, dat);
        // Only stage values from 300 to 399, or -1, get past this check. For example, 305 / 100 =
        // 3 passes, and 802 / 100 = 8 returns early. This leaves 800-range stages to the fight
        // guide.
        if ((int)dat / 100 != 3 && (int)dat != -1)
            return;
        switch (cmd)
        {
            case "stage":
                {
                    // Tears down this window and builds a fresh Guide_Cooker under the current
                    // page's Main parent. It registers the new window as TaskManagger's current
                    // window and hands the same stage value on to it.
                    Dispose();
                    TaskManagger.Instance.curentWindow = new Guide_Cooker();
                    TaskManagger.Instance.curentWindow.Initial(UIPage.CurrentPage.Main.parent, UIPage.CurrentPage);
                    TaskManagger.Instance.curentWindow.Cmd("ChangerStage", dat);
                }
                return;
            case "ChangerStage":
                if ((int)dat == -1)
                {
                    // -1 means no specific stage was given, so the start is taken from
                    // ServerTaskType.KitchenOldMane.
                    dat = (int)ServerTaskType.KitchenOldMane;
                }
                ChangerStage((int)dat);
                return;
        }
    }

    /// <summary>
    /// Each known stage turns on exactly one step panel and starts that step's guide sprite and
    /// hand loop. Stage numbers outside 301 to 307 change nothing.
    /// </summary>
    void ChangerStage(int index)
    {
        switch (index)
        {
            case 301:
                TaskColseAll();
                view.task001.activeSelf = true;
                // Only stage 301 also runs ColorTo toward white on Image001.
                view.Image001.ColorTo(HColor.white.ToColor(),1,50);
                {
                    var p = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                    view.guide1.Play(p, 128, true);
                    HandMove(view.hand1, view.hand1.localPosition + Vector3.up * 20 + Vector3.right * 10);
                }
                break;
            case 302:
                TaskColseAll();
                view.task002.activeSelf = true;
                {
                    var p = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                    view.guide2.Play(p, 128, true);
                    HandMove(view.hand2, view.hand2.localPosition + Vector3.up * 20 + Vector3.right * 10);
                }
                break;
            case 303:
                TaskColseAll();
                view.task003.activeSelf = true;
                {
                    var p = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                    view.guide3.Play(p, 128, true);
                    HandMove(view.hand3, view.hand3.localPosition + Vector3.up * 20 + Vector3.right * 10);
                }
                break;
            case 304:
                TaskColseAll();
                view.task004.activeSelf = true;
                {
                    var p = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                    view.guide4.Play(p, 128, true);
                    HandMove(view.hand4, view.hand4.localPosition + Vector3.up * 20 + Vector3.right * 10);
                }
                break;
            case 305:
                TaskColseAll();
                view.task005.activeSelf = true;
                {
                    var p = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                    view.guide5.Play(p, 128, true);
                    HandMove(view.hand5, view.hand5.localPosition + Vector3.up * 20 + Vector3.right * 10);
                }
                break;
            case 306:
                TaskColseAll();
                view.task006.activeSelf = true;
                {
                    var p = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                    view.guide6.Play(p, 128, true);
                    HandMove(view.hand6, view.hand6.localPosition + Vector3.up * 20 + Vector3.right * 10);
                }
                break;
            case 307:
                TaskColseAll();
                view.task007.activeSelf = true;
                {
                    var p = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                    view.guide7.Play(p, 128, true);
                    HandMove(view.hand7, view.hand7.localPosition + Vector3.up * 20 + Vector3.right * 10);
                }
                break;
        }
    }
}
