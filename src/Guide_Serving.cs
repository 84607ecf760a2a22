/*
 * A six-step tutorial popup that shows one task panel at a time and moves it forward through step
 * codes 501 to 506. ChangerStage hides every panel, shows the one for the code, and starts its
 * animated guide sprite and looping hand hint. Each step's click handler does that step's game
 * action and passes the next code to TaskManagger. The "stage" command disposes this window and
 * rebuilds a fresh one at the requested step. Step three is a drag onto a fixed canvas point, and
 * step six sends a reward request at most once.
 */
using System;
using huqiang;
using huqiang.UIModel;
using UnityEngine;
using huqiang.UIEvent;
using huqiang.Core.HGUI;
using huqiang.Data;
public class Guide_Serving : PopWindow
{
    private View view;
    /// <summary>
    /// Widget handles filled in by LoadUI in Initial: six task panels, their click targets, the
    /// guide and hand images for each step, and the drag icon.
    /// </summary>
    class View
    {
       public UIElement task001, task002, task003, task004, task005,task006;
       public UserEvent click1, click2, click3, click4, click5, click6;
       public HImage guide1,hand1,guide2,hand2,guide3,hand3,guide4,hand4,guide5,hand5,guide6,hand6;
       public HImage Image001,tmpIcon;
    }
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        // Handlers can only be attached after LoadUI, because the click targets come from the
        // loaded layout.
        view = LoadUI<View>("baseUI", "Guide_Serving");
        view.click1.Click = new Action<UserEvent, UserAction>(Click1);
        view.click2.Click = new Action<UserEvent, UserAction>(Click2);
        view.click3.Click = new Action<UserEvent, UserAction>(Click3);
        view.click4.Click = new Action<UserEvent, UserAction>(Click4);
        view.click5.Click = new Action<UserEvent, UserAction>(Click5);
        view.click6.Click = new Action<UserEvent, UserAction>(Click6);
        //创建托拽事件
        view.click3.Drag = new Action<UserEvent, UserAction, Vector2>(Click3Drag);
        //创建结束托拽事件
        view.click3.DragEnd = new Action<UserEvent, UserAction, Vector2>(Click3DragEnd);
    }

    public override bool ChangeLanguage()
    {
        return base.ChangeLanguage();
    }

    /// <summary>
    /// 命令消息传递
    /// </summary>
    /// <param name="dat"></param>
    public override void Cmd(DataBuffer dat)
    {
        base.Cmd(dat);
    }

    public  void Click1(UserEvent user, UserAction userAction)
    {
        UIPage.CurrentPage.HidePopWindow();
        TaskManagger.Instance.Cmd(502);
    }
    public  void Click2(UserEvent user, UserAction userAction)
    { 
        UIPage.CurrentPage.PopUpWindow<WarmStageWindow>();
        // The wId is read from the local y of the child "Data" of the scene object "table_2",
        // truncated to an int, so a y of 3.7 gives 3.
        WarmStageModel warmStageModel = GameObject.Find("table_2").GetComponent<WarmStageModel>();
        // currentPop is read right after PopUpWindow, so the "OpenWarmStage" command goes to the
        // window just opened.
        warmStageModel.wId = (int)warmStageModel.transform.Find("Data").localPosition.y;
        (UIPage.CurrentPage.currentPop as UIBase).Cmd("OpenWarmStage", warmStageModel);
        TaskManagger.Instance.Cmd(503);
    }
    public  void Click3(UserEvent user, UserAction userAction)
    { 
    }
    public  void Click3Drag(UserEvent user, UserAction userAction, Vector2 vector)
    {
        // While dragging, the temporary icon follows the pointer's canvas position and the looping
        // hand hint is hidden.
        view.tmpIcon.activeSelf = true;
        view.tmpIcon.localPosition = userAction.CanPosition;
        view.hand3.activeSelf = false;
    }
    //托拽事件
    public  void Click3DragEnd(UserEvent user, UserAction userAction, Vector2 vector)
    {
        view.tmpIcon.activeSelf = false;
        view.hand3.activeSelf = false;
        // A drop counts only within 100 units of (-40, 395), the point Hand3Move animates toward.
        // For example, (20, 395) is 60 away and succeeds, but (-40, 520) is 125 away and fails, so
        // the hand hint comes back.
        if (Vector2.Distance(userAction.CanPosition, new Vector2(-40, 395)) <= (100))
        {
            Debug.Log("托拽成功，菜品放上保温台");
            //调用回调函数
            (UIPage.CurrentPage.currentPop as UIBase).Cmd("Serving",null);
            TaskManagger.Instance.Cmd(504);
        }
        else
        view.hand3.activeSelf = true;
    }
    public  void Click4(UserEvent user, UserAction userAction)
    {
        (UIPage.CurrentPage.currentPop as UIBase).Cmd("RequestTAKE_TO_WARM_STAGE",null);
        UIPage.CurrentPage.Main.activeSelf = false;
        GameObject.FindObjectOfType<Task004_001>();
    }
    public  void Click5(UserEvent user, UserAction userAction)
    {
        (UIPage.CurrentPage as UIBase).Cmd("TaskClick", null);
        TaskManagger.Instance.Cmd(506);
    }
    public  void Click6(UserEvent user, UserAction userAction)
    {
        // GetItem stays true after the first send, so more clicks don't send the reward request
        // again.
        if (!TaskManagger.Instance.GetItem)
        {
            RequestGetTaskAward msg = new RequestGetTaskAward();
            msg.id = InterfaceID.RECEIVE_REWARD;
            msg.ver = "0.01";
            msg.data = new TaskID();
            msg.data.id = 10005;
            // The request is serialized to JSON with LitJson and sent as a string over the TCP
            // controller.
            TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(msg));
            TaskManagger.Instance.GetItem = true;
        }

    }
    void TaskColseAll()
    {
        view.task001.activeSelf = false;
        view.task002.activeSelf = false;
        view.task003.activeSelf = false;
        view.task004.activeSelf = false;
        view.task005.activeSelf = false;
        view.task006.activeSelf = false;

    }
    public override void Show(object obj = null)
    {
        base.Show(obj);
        // Opening the window runs InitData, which hides all panels. It starts only the guide1
        // animation and hand1 loop and doesn't make task001 visible.
        InitData();
    }
    void InitData()
    {
        TaskColseAll();
        var ass = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
        AnimationExtand.Play(view.guide1, ass);
        HandMove(view.hand1, view.hand1.localPosition + Vector3.up * 20 + Vector3.right * 10);
    }
    /// <summary>
    /// Moves the hand to a target and, on arrival, calls itself with the next target, so the loop
    /// keeps going. From a start p with num 1, the targets are p+(10,20), p+(0,40), p+(-10,20), p,
    /// p again (num 4 matches no case), then p+(10,20). The cycle has no net drift.
    /// </summary>
    void HandMove(HImage image, Vector3 vector, int num = 1)
    {
        AnimationExtand.MoveTo(image, vector, 100f, false, 0, o =>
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
            // After case 3, num becomes 4, which changes nothing. The 4 then wraps to 0, so every
            // fifth leg stays in place.
            if (num > 3)
                num = 0;
            else num++;
            HandMove(image, vector, num);
        });
    }
    public override void Hide()
    {
        base.Hide();
        AnimationExtand.FindSpritesAni(view.guide1)?.Stop();
    }
    public override void Dispose()
    {
        base.Dispose();
        AnimationExtand.FindSpritesAni(view.guide1)?.Stop();
        AnimationExtand.FindSpritesAni(view.guide1)?.Stop();
        AnimationExtand.FindSpritesAni(view.guide2)?.Stop();
        // The list is walked from the end, so if Hide removes entries from tips, the indices not
        // yet visited stay valid.
        for (int i = SceneInteractive.tips.Count - 1; i >= 0; i--)
        {
            SceneInteractive.tips[i].Hide();
        }
    }
    public override void Cmd(string cmd, object dat)
    {
        base.Cmd(cmd, dat);
        // Only step codes in 500–599 or -1 get past this check. For example, 503 / 100 = 5 passes,
        // and 604 / 100 = 6 returns.
        if ((int)dat / 100 != 5 && (int)dat != -1)
            return;
        if (cmd == "stage")
        {
            // Rather than reusing this window, "stage" disposes it and builds a new one under the
            // parent of the page's Main, then sends it "ChangerStage" with the same code.
            Dispose();
            TaskManagger.Instance.curentWindow = new Guide_Serving();
            TaskManagger.Instance.curentWindow.Initial(UIPage.CurrentPage.Main.parent, UIPage.CurrentPage);
            TaskManagger.Instance.curentWindow.Cmd("ChangerStage", dat);
        }
        else if (cmd == "ChangerStage")
        {
            // -1 is mapped to step 505.
            if ((int)dat == -1)
                dat = 505;
            ChangerStage((int)dat);
        }
    }
    /// <summary>
    /// Every case first calls TaskColseAll, so only one task panel is visible at a time. Codes
    /// outside 501–506 change nothing.
    /// </summary>
    void ChangerStage(int index)
    {
        switch (index)
        {
            case 501:
                TaskColseAll();
                view.task001.activeSelf = true;
                view.Image001.ColorTo(Extand.ToColor(0xffffffff), 1, 50);
                var ass = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                AnimationExtand.Play(view.guide1, ass);
                HandMove(view.hand1, view.hand1.localPosition + Vector3.up * 20 + Vector3.right * 10);
                break;
            case 502:
                TaskColseAll();
                // For step 502, the camera moves first, and panel two and its animations start
                // only in the completion callback, after the 0.5 move.
                CameraManager.MainCameraMove(Camera.main.transform.position, new Vector3(10, 15, -120), 0.5f, () =>
                 {
                     view.task002.activeSelf = true;
                     var ass1 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                     AnimationExtand.Play(view.guide2, ass1);
                     HandMove(view.hand2, view.hand2.localPosition + Vector3.up * 20 + Vector3.right * 10);
                 });
                break; 
            case 503:
                TaskColseAll();
                view.task003.activeSelf = true;
                // Step three hides the drag icon and guide3, and replaces the usual hand loop with
                // Hand3Move's drag demonstration.
                view.tmpIcon.activeSelf = false;
                view.guide3.activeSelf = false;
                Hand3Move();
                break;
            case 504:
                TaskColseAll();
                view.task004.activeSelf = true;
                var ass4 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                AnimationExtand.Play(view.guide4, ass4);
                HandMove(view.hand4, view.hand4.localPosition + Vector3.up * 20 + Vector3.right * 10);
                break;
            case 505:
                TaskColseAll();
                view.task005.activeSelf = true;
                var ass5 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                AnimationExtand.Play(view.guide5, ass5);
                HandMove(view.hand5, view.hand5.localPosition + Vector3.up * 20 + Vector3.right * 10);
                break;
            case 506:
                TaskColseAll();
                view.task006.activeSelf = true;
                var ass6 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                AnimationExtand.Play(view.guide6, ass6);
                HandMove(view.hand6, view.hand6.localPosition + Vector3.up * 20 + Vector3.right * 10);
                break;
        }
    }
     /// <summary>
     /// Demonstrates the drag in a loop. It resets hand3 to (-345, 30), enlarged by 1.3 with the
     /// 0xFFFFFF00 color. It fades to 0xffffffff while scaling down to 6.25 over 300, moves over
     /// 1000 to the drop point (-40, 395), then fades back and grows again. It then restarts from
     /// the reset position.
     /// </summary>
     void Hand3Move()
    {
        view.hand3.localPosition =new Vector3(-345, 30, 0); 
        view.hand3.MainColor = Extand.ToColor(0xFFFFFF00);
        view.hand3.localScale = Vector3.one * 6.25f* 1.3f;
        AnimationExtand.ColorTo(view.hand3, Extand.ToColor(0xffffffff), 300, 0);
        AnimationExtand.ScaleTo(view.hand3, Vector3.one * 6.25f, 300f, false, 0, o =>
         {
             AnimationExtand.MoveTo(view.hand3, new Vector3(-40f, 395f, 0), 1000f, false, 0, oo =>
              {
                  AnimationExtand.ColorTo(view.hand3, Extand.ToColor(0xFFFFFF00), 300, 0);
                  AnimationExtand.ScaleTo(view.hand3, Vector3.one * 1.3f  * 6.25f, 300f, false, 0, ooo =>
                  {
                      Hand3Move();
                  },true);
              }, true);
         }, true);
    }
}
