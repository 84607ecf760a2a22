/*
 * Drives a step-by-step guide overlay in which stages 401 to 411 each show one task panel, one
 * looping pointer animation and one clickable target. Initial loads the layout, wires the eleven
 * click handlers plus the drag handlers on the fourth target, and shows the first stage. Stage
 * changes arrive through Cmd as a boxed int. Handlers report progress to TaskManagger with a stage
 * number or send a JSON request over TCP. The camField shares state with Update: once Click2
 * records a camera size, Update zooms the main camera in toward minSize.
 */
using huqiang.UIEvent;
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIModel;
using LitJson;
using UnityEngine;

/// <summary>
/// A popup window that hosts every guide stage in one layout and toggles the task panels rather
/// than opening a new window per step.
/// </summary>
public class Guide_Business : PopWindow
{
    /// <summary>
    /// Typed handles into the loaded "Guide_Business" layout; it is null until Initial runs, so
    /// every other member depends on Initial having been called first.
    /// </summary>
    View view;
    /// <summary>
    /// Stays zero until Click2 stores the camera's current size, and Update does nothing to the
    /// camera while it is zero.
    /// </summary>
    float camerSize;
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "Guide_Business");
        view.click1.Click = Click1;
        view.click2.Click = Click2;
        view.click3.Click = Click3;
        view.click4.Click = Click4;
        view.click5.Click = Click5;
        view.click6.Click = Click6;
        view.click7.Click = Click7;
        view.click8.Click = Click8;
        view.click9.Click = Click9;
        view.click10.Click = Click10;
        view.click11.Click = Click11;

        view.click4.Drag = Click4Drag;
        view.click4.DragEnd = Click4DragEnd;
        InitData();
    }

    public override bool ChangeLanguage()
    {
        return base.ChangeLanguage();
    }

    public override void Cmd(DataBuffer dat)
    {
        base.Cmd(dat);
    }

    #region 界面点击事件

    /// <summary>
    /// 【963】
    /// </summary>
    /// <param name="user"></param>
    /// <param name="userAction"></param>
    public void Click1(UserEvent user, UserAction userAction)
    {
        // Closes the current popup before advancing the task to 402.
        UIPage.CurrentPage.HidePopWindow();
        TaskManagger.Instance.Cmd(402);
    }

    /// <summary>
    /// 【518,635】
    /// </summary>
    /// <param name="user"></param>
    /// <param name="userAction"></param>
    public void Click2(UserEvent user, UserAction userAction)
    {
        //打开菜单门
        UIPage.CurrentPage.Cmd("BusinessClick");

        // Hides the page's main UI and this stage's panel so the NPC animation and the camera zoom
        // play unobstructed. Storing camerSize last is what switches on the zoom in Update.
        UIPage.CurrentPage.Main.activeSelf = false;
        view.task002.activeSelf = false;
        GameObject go = GameObject.Find("GuideNpc");
        go.GetComponent<Task004_001>().StartAnimation();
        camerSize = Camera.main.orthographicSize;
    }

    /// <summary>
    /// Field initializer, evaluated once when the window object is built, so a later screen resize
    /// does not change it. For a 1080x1920 screen the ratio equals 9/16 and minSize is 12. For
    /// 1080x2340 the ratio is about 0.4615, giving 12 * 1.101, or about 13.2, so narrower screens
    /// stop the zoom at a wider view.
    /// </summary>
    float minSize = 12 * (1 + (9f / 16 - (float)Screen.width / Screen.height));
    public override void Update(float time)
    {
        base.Update(time);
        if (camerSize != 0)
        {
            // Shrinks the orthographic size by 7 per unit of time passed in and clamps at minSize.
            // If the camera is already at or below minSize, it is left alone.
            if (Camera.main.orthographicSize > minSize)
            {
                Camera.main.orthographicSize -= time * 7;
                if (Camera.main.orthographicSize <= minSize)
                    Camera.main.orthographicSize = minSize;
            }

        }
    }

    public void Click3(UserEvent user, UserAction userAction)
    {
        //给电饭煲添加米
        SceneInteractive.SendCooking(10002001, MachineTypes.RICE_COOKER);
        TaskManagger.Instance.Cmd(404);
    }

    //点击饭盒食材
    public void Click4(UserEvent user, UserAction userAction)
    {

    }

    //拖拽饭盒食材  
    public void Click4Drag(UserEvent user, UserAction userAction, Vector2 vector)
    {

        // The dragged icon follows the pointer's canvas position, and the drop target is shown
        // only while dragging.
        view.tmpIcon.activeSelf = true;
        view.tmpIcon.localPosition = userAction.CanPosition;
        view.trigger.activeSelf = true;
        view.hand4.activeSelf = false;

    }

    //拖拽饭盒食材结束
    public void Click4DragEnd(UserEvent user, UserAction userAction, Vector2 vector)
    {
        //判断手是否在大米范围内
        view.tmpIcon.activeSelf = false;
        view.trigger.activeSelf = false;
        view.hand4.activeSelf = false;

        // Point-in-rectangle test of the icon's centre against the trigger, using half of the
        // trigger's size on each axis. For a trigger at (0,0) sized (200,100), an icon at (90,40)
        // hits, while (90,60) fails the y test. On a miss the code falls through and the hint hand
        // is shown again.
        if (Mathf.Abs(view.tmpIcon.localPosition.x - view.trigger.localPosition.x) <= view.trigger.SizeDelta.x / 2)
        {
            if (Mathf.Abs(view.tmpIcon.localPosition.y - view.trigger.localPosition.y) <= view.trigger.SizeDelta.y / 2)
            {
                //是触发了
                Debug.Log("托拽成功，请求制作菜品");
                // On a hit it tells the open popup to make the dish, sends the cooking request and
                // advances to 405. The early return keeps hand4 hidden.
                UIPage.CurrentPage.currentPop.Cmd("MAKE_FOOD_RICE");
                SceneInteractive.SendCooking(10002001, MachineTypes.RICE_COOKER);

                TaskManagger.Instance.Cmd(405);
                return;
            }

        }
        view.hand4.activeSelf = true;

    }


    //点击开始普通制作
    public void Click5(UserEvent user, UserAction userAction)
    {
        UIPage.CurrentPage.currentPop.Cmd("SpeedUp");
        TaskManagger.Instance.Cmd(406);
    }

    //点击加速制作   
    public void Click6(UserEvent user, UserAction userAction)
    {
        // Builds the speed-up request. The item id comes from SpeedUpWindow.downWid, which must
        // already be set by the speed-up window.
        RequestSPEED_UP_MAKING _Data = new RequestSPEED_UP_MAKING();
        _Data.id = 1021;
        _Data.ver = "0.01";
        _Data.data = new SPEED_UP_MAKING();
        _Data.data.id = SpeedUpWindow.downWid.id;
        // The machine type is carried in the x coordinate of the "Data" child under "cookware_1"
        // and is truncated to an int by the cast.
        Transform root = GameObject.Find("cookware_1").transform.Find("Data");
        _Data.data.machineType = (int)root.transform.localPosition.x;
        _Data.data.speedCardId = 13001001;
        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(_Data));
    }

    //点击黄色的表盘完成
    public void Click7(UserEvent user, UserAction userAction)
    {

        TaskManagger.Instance.Cmd(408);

        UIPage.CurrentPage.currentPop.Cmd("CloseSpeedUp");

    }

    //点击收获菜肴
    public void Click8(UserEvent user, UserAction userAction)
    {
        RequestHARVEST_FOOD _Data = new RequestHARVEST_FOOD();
        _Data.id = 1015;
        _Data.ver = "0.01";
        _Data.data = new MachineType();
        // Reads the machine type the same way as Click6, from the "Data" child's local x position.
        Transform root = GameObject.Find("cookware_1").transform.Find("Data");
        _Data.data.machineType = (int)root.transform.localPosition.x;
        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(_Data));

    }

    //点击收获
    public void Click9(UserEvent user, UserAction userAction)
    {
        //免费重做
        UIPage.CurrentPage.currentPop.Hide();
        TaskManagger.Instance.Cmd(410);

    }

    //任务指引
    public void Click10(UserEvent user, UserAction userAction)
    {
        UIPage.CurrentPage.Cmd("TaskClick");
        TaskManagger.Instance.Cmd(411);

    }

    //点击领取任务
    public void Click11(UserEvent user, UserAction userAction)
    {
        // The GetItem flag makes the reward request go out only once. It is set after sending, so
        // a second tap sends nothing.
        if (!TaskManagger.Instance.GetItem)
        {
            RequestGetTaskAward _Data = new RequestGetTaskAward();
            _Data.id = InterfaceID.RECEIVE_REWARD;
            _Data.ver = "0.01";
            _Data.data = new TaskID();
            _Data.data.id = 10004;
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(_Data));
            TaskManagger.Instance.GetItem = true;
        }

    }


    #endregion

    /// <summary>
    /// Hides all eleven task panels so that the caller can then show exactly one.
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
        view.task010.activeSelf = false;
        view.task011.activeSelf = false;
    }

    public override void Show(object obj = null)
    {
        base.Show(obj);
        // Re-runs InitData so that every Show starts from the first stage's display.
        InitData();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void InitData()
    {
        // Resets the view to the first stage: every panel is hidden, the guide1 sprite loop and
        // the hand1 movement loop start, and the drop trigger is hidden.
        TaskColseAll();
        Sprite[] touchs = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
        view.guide1.Play(touchs, 128, true);

        HandMove(view.hand1, view.hand1.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
        view.trigger.activeSelf = false;
    }

    /// <summary>
    /// Endless pointer loop in which each finished 100-duration move picks the next target from
    /// num. Starting at P with target P+(10,20) and num 1, it visits P+(0,40), P+(-10,20) and P.
    /// Then num reaches 4, which matches no case, so it moves to P again as a pause, wraps to 0 and
    /// goes back to P+(10,20). Each call starts its own chain, and nothing here ends it.
    /// </summary>
    void HandMove(HImage image, Vector3 vector, int num = 1)
    {
        AnimationExtand.MoveTo(image, vector, 100, false, 0, o =>
        {
            switch (num)
            {
                case 0:
                    vector = vector + Vector3.up * 20 + Vector3.right * 10;
                    break;
                case 1:
                    vector = vector + Vector3.up * 20 - Vector3.right * 10;
                    break;
                case 2:
                    vector = vector - Vector3.up * 20 - Vector3.right * 10;
                    break;
                case 3:
                    vector = vector - Vector3.up * 20 + Vector3.right * 10;
                    break;
            }
            if (num > 3)
                num = 0;
            else
                num++;

            HandMove(image, vector, num);
        });
    }



    public override void Hide()
    {
        base.Hide();
        // Stops only the first guide's sprite animation. The HandMove chains keep their own
        // callbacks.
        AnimationExtand.FindSpritesAni(view.guide1)?.Stop();

    }

    public override void Dispose()
    {
        base.Dispose();
        AnimationExtand.FindSpritesAni(view.guide1)?.Stop();


        AnimationExtand.FindSpritesAni(view.guide1)?.Stop();
        AnimationExtand.FindSpritesAni(view.guide2)?.Stop();

        //清除所有的提示窗口
        for (int i = SceneInteractive.tips.Count - 1; i >= 0; i--)
        {
            SceneInteractive.tips[i].Hide();
        }

    }

    public override void Cmd(string cmd, object dat)
    {
        base.Cmd(cmd, dat);

        // dat must be a boxed int. Only the 400 range (for example 405 / 100 = 4) or -1 passes, so
        // 310 gives 3 and is ignored.
        int type = (int)dat / 100;
        if (type != 4 && (int)dat != -1)
            return;

        if (cmd == "stage" || cmd == "ChangerStage")
        {
            
            // "stage" tears this window down and builds a fresh Guide_Business under the page's
            // main parent. It then forwards the same value as "ChangerStage", and that value
            // passes the filter again in the new window.
            if (cmd == "stage")
            {
                Dispose();

                TaskManagger.Instance.curentWindow = new Guide_Business();
                TaskManagger.Instance.curentWindow.Initial(UIPage.CurrentPage.Main.parent, UIPage.CurrentPage);

                TaskManagger.Instance.curentWindow.Cmd("ChangerStage", dat);
            }
            else
            {
                // -1 is mapped to stage 410.
                if (((int)dat) == -1)
                {
                    dat = 410;
                }

                ChangerStage((int)dat);
            }
        }
    }

    /// <summary>
    /// 任务切换
    /// </summary>
    /// <param name="index"></param>
    void ChangerStage(int index)
    {
        // Values outside 401 to 411 match no case and leave the current display unchanged. Stage
        // 404 is the one stage with a different pointer: its guide image is hidden and the drag
        // hint from Hand4Move is used instead of HandMove.
        switch (index)
        {
            case 401:
                TaskColseAll();
                view.task001.activeSelf = true;
                view.Image001.ColorTo(huqiang.Extand.ToColor(0xffffffff), 1, 50);
                Sprite[] touchs = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                view.guide1.Play(touchs, 128, true);
                HandMove(view.hand1, view.hand1.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                break;
            case 402:
                TaskColseAll();
                view.task002.activeSelf = true;
                Sprite[] touchs2 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                view.guide2.Play(touchs2, 128, true);
                HandMove(view.hand2, view.hand2.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                break;
            case 403:
                TaskColseAll();
                view.task003.activeSelf = true;
                Sprite[] touchs3 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                view.guide3.Play(touchs3, 128, true);
                HandMove(view.hand3, view.hand3.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                break;
            case 404:
                TaskColseAll();
                view.task004.activeSelf = true;
                Sprite[] touchs4 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                view.guide4.activeSelf = false;
                Hand4Move();
                break;
            case 405:
                TaskColseAll();
                view.task005.activeSelf = true;
                Sprite[] touchs5 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                view.guide5.Play(touchs5, 128, true);
                HandMove(view.hand5, view.hand5.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                break;
            case 406:
                TaskColseAll();
                view.task006.activeSelf = true;
                Sprite[] touchs6 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                view.guide6.Play(touchs6, 128, true);
                HandMove(view.hand6, view.hand6.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                break;
            case 407:
                TaskColseAll();
                view.task007.activeSelf = true;
                Sprite[] touchs7 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                view.guide7.Play(touchs7, 128, true);
                HandMove(view.hand7, view.hand7.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                break;
            case 408:
                TaskColseAll();
                view.task008.activeSelf = true;
                Sprite[] touchs8 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                view.guide8.Play(touchs8, 128, true);
                HandMove(view.hand8, view.hand8.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                break;
            case 409:
                TaskColseAll();
                view.task009.activeSelf = true;
                Sprite[] touchs9 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                view.guide9.Play(touchs9, 128, true);
                HandMove(view.hand9, view.hand9.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                break;
            case 410:
                TaskColseAll();
                view.task010.activeSelf = true;
                Sprite[] touchs10 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                view.guide10.Play(touchs10, 128, true);
                HandMove(view.hand10, view.hand10.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                break;
            case 411:
                TaskColseAll();
                view.task011.activeSelf = true;
                Sprite[] touchs11 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                view.guide11.Play(touchs11, 128, true);
                HandMove(view.hand11, view.hand11.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                break;
        }
    }

    /// <summary>
    /// 动画特效移动
    /// </summary>
    void Hand4Move()
    {
        // One cycle runs in sequence through nested callbacks. The hand jumps to (-269,-611) at
        // 1.3 times the 6.25 scale with its start colour, fades and shrinks to 6.25 over 300,
        // moves to the origin over 1000, fades back and grows over 300, then restarts by calling
        // itself.
        view.hand4.localPosition = new Vector3(-269, -611, 0);
        view.hand4.MainColor = huqiang.Extand.ToColor(0xffffff00);
        view.hand4.localScale = Vector3.one * 6.25f * 1.3f;
        view.hand4.ColorTo(huqiang.Extand.ToColor(0xffffffff), 300);
        view.hand4.ScaleTo(Vector3.one * 6.25f, 300, false, 0, o =>
          {
              view.hand4.MoveTo(Vector3.zero, 1000, false, 0, oo =>
                    {
                        view.hand4.ColorTo(huqiang.Extand.ToColor(0xffffff00), 300);
                        view.hand4.ScaleTo(Vector3.one * 1.3f * 6.25f, 300, false, 0, ooo =>
                          {
                              Hand4Move();
                          });
                    });
          });

    }

    #region 界面

    /// <summary>
    /// Holds the named parts of the layout that LoadUI fills. The numbered task, click, guide and
    /// hand fields line up by index with stages 401 to 411.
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
        public UIElement task009;
        public UIElement task010;
        public UIElement task011;

        public UserEvent click1;
        public UserEvent click2;
        public UserEvent click3;
        public UserEvent click4;
        public UserEvent click5;
        public UserEvent click6;
        public UserEvent click7;
        public UserEvent click8;
        public UserEvent click9;
        public UserEvent click10;
        public UserEvent click11;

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

        public HImage guide10;
        public HImage hand10;

        public HImage guide11;
        public HImage hand11;

        public HImage Image001;

        /// <summary>
        /// tmpIcon is the icon dragged from click4, and trigger is the rectangle that Click4DragEnd
        /// tests it against.
        /// </summary>
        public HImage tmpIcon;
        public HImage trigger;

    }

    #endregion
}
