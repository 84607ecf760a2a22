/*
 * Runs the canteen scene's main page. On Initial it loads the View, wires the buttons, gestures
 * and long-press handling, and sends the opening requests over TcpScoketControll as LitJson
 * strings. Server replies come back through the two Cmd overloads, which parse or cast the payload
 * and then update widgets, rebuild the scene furniture, forward data to popups, or hand off to
 * CultivationPage. The open/closed business state is held in isbusiness, the static isOpen and
 * SceneInteractive.IsLongPress. It is set from accountData.status in Initial, InitFURNITURE and
 * the scene replies, and BusinessClick flips it. Update runs the double-earnings countdown, feeds
 * held presses to SceneInteractive.ItemLongPress and steps the one-second light blend that
 * OpenLight starts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using huqiang;
using huqiang.UIModel;
using huqiang.UIEvent;
using huqiang.Core.HGUI;
using huqiang.Data;
using UnityEngine.Rendering;
using UnityEngine.Experimental.Rendering.Universal;

/// <summary>
/// A UIPage whose behaviour is driven almost entirely by callbacks. Initial must run before Update
/// or any Cmd, because every handler reads the view field and the light reference set there.
/// </summary>
public class CanteenPage : UIPage
{
    /// <summary>
    /// Widget bundle filled by LoadUI in Initial. Every handler in the page dereferences it, so
    /// nothing here works before Initial.
    /// </summary>
    private View view;

    /// <summary>
    /// Rest position of the tool button, captured once in Initial before any animation moves it.
    /// BusinessClick animates the button back to this point when closing and restores it after the
    /// opening animation hides the button.
    /// </summary>
    Vector3 toolBtnPos;
    /// <summary>
    /// Scene-wide 2D light found by name in Initial. Update blends its colour, and InitFURNITURE
    /// and the task reply set it directly.
    /// </summary>
    Light2D light;
    /// <summary>
    /// True while Update is still blending the light colour. OpenLight sets it, and Update clears
    /// it once the blend fraction reaches 1.
    /// </summary>
    bool isPlaylight = false;
    /// <summary>
    /// Static mirror of the last OpenLight direction: true for open, false for closed. The "隐藏UI"
    /// command reads it to keep the tool button hidden while the shop is open.
    /// </summary>
    public static bool isOpen = false;
    /// <summary>
    /// Time.time at the moment OpenLight was called, used as the zero point of the colour blend in
    /// Update.
    /// </summary>
    float startTime;
    /// <summary>
    /// Blend rate multiplier. OpenLight always sets it to 1, so a full blend takes one second of
    /// Time.time.
    /// </summary>
    float speed;
    /// <summary>
    /// Page-side business flag: true means open. BusinessClick branches on it to choose between the
    /// closing and the opening path.
    /// </summary>
    bool isbusiness = true;

    /// <summary>
    /// 当前商店类型
    /// </summary>
    ShopType shopType = ShopType.KITCHENWARE;
    /// <summary>
    /// Chooses how the Cmd_SCENE_2004 scene reply is handled. The field starts at CANTEEN, and
    /// JumpCultivation switches it to CULTIVATION just before requesting the other map's layout.
    /// </summary>
    MapType mapType = MapType.CANTEEN;
    /// <summary>
    /// Acts as the shop toggle state. OpenShop opens the shop when this is false and closes it when
    /// true. RefreshShopList sets it true once the shop window is shown, and the "OpenShop" and
    /// "SetCultivationWindowOpen" commands can preset it.
    /// </summary>
    bool CultivationWindowOpen = false;
    /// <summary>
    /// GameObjects instantiated for the placed furniture. InitFURNITURE clears this list, hands it
    /// to CustomerController, and then refills it from the scene reply.
    /// </summary>
    List<GameObject> SceneFurnitures = new List<GameObject>();
    /// <summary>
    /// Accumulated drag delta since the press began. It is added to the pointer position so a
    /// dragged item or long press follows the finger, and it is reset to zero on pointer up, leave
    /// and drag end.
    /// </summary>
    Vector2 offsetPos = Vector2.zero;
    /// <summary>
    /// Set on pointer entry/down when SceneInteractive.DetectionTarget reports a draggable item
    /// under the pointer. The Drag handler then moves that item instead of panning the camera.
    /// </summary>
    bool DragItem = false;
    /// <summary>
    /// Set on pointer entry/down when SceneInteractive.LongPressItem hits an item. While the
    /// gesture stays pressed, Update keeps calling ItemLongPress with the elapsed hold time.
    /// </summary>
    bool LongPressItem = false;
    /// <summary>
    /// 选中的家具容器类型
    /// </summary>
    DepotType depotType;
    /// <summary>
    /// 金额展示倍数
    /// </summary>
    public static int earnings = 1;

    /// <summary>
    /// True while a two-finger pinch is in progress. Every single-pointer scene handler checks it
    /// and does nothing while it is set, so a pinch cannot also tap, drag items or pan.
    /// </summary>
    bool isScale = false;

    /// <summary>
    /// 当前选中的家具索引（jsonwid为key 魔宠为pid）
    /// </summary>
    int selectWid;
    //----------普通商店界面数据
    List<CultivationWindow.Cultivation> cultivations = new List<CultivationWindow.Cultivation>();

    //----------加速器道具数据
    List<SpeedUpWindow.SpeedUpY> speedUpYs = new List<SpeedUpWindow.SpeedUpY>();

    //----------打开的窗口
    CultivationWindow cultivationWindow;
    /// <summary>
    /// Last task reply stored by Cmd_SCENE_2049. TaskClick passes it to TaskWindow, and it stays
    /// null until that reply arrives.
    /// </summary>
    ReceiveTask receiveTask;

    /// <summary>
    /// Seconds left on the double-earnings timer. Only values above zero are shown and counted down
    /// in Update. It is set to 300 by Cmd_SCENE_2065 and computed from the ad data by
    /// Cmd_SCENE_2068.
    /// </summary>
    float adTextTime = 0;
    /// <summary>
    /// Guards the level-panel close animation so it runs once per press. PointerDown clears it, and
    /// whichever of PointerUp or PointerLeave runs first performs the close and sets it.
    /// </summary>
    bool LvClickLeave;
    /// <summary>
    /// Pet id taken from the "FightLevelBtn" or "FightEquipBtn" command data. The static
    /// ArmedfWindow callbacks later forward it to the current popup.
    /// </summary>
    int mvpid;

    public override void Initial(UIElement parent, object dat = null)
    {
        base.Initial(parent, dat);
        // Starts the canteen background music from the audio bundle. Show plays it again when the
        // page is re-shown.
        BGMAudioManager.Play("audios.unity3d", "神奇生物-食堂 BGM.mp3");
        view = LoadUI<View>("baseUI", "CanteenPage");
        // The dim mask stays hidden until OpenShop shows it along with a shop request.
        view.mask.activeSelf = false;
        // Recorded before any animation so the closed-state tool button has a fixed target
        // position.
        toolBtnPos = view.toolBtn.Context.localPosition;
        // Scene gesture handlers are wired before the light is looked up. They do not touch the
        // light, so this order only matters for the view.
        InitSceneInteraction();
        //获取场景全局light
        light = GameObject.Find("Global Light 2D").GetComponent<Light2D>();
        // accountData.status 1 is treated as open and 0 as closed. Any other value matches neither
        // branch, so isbusiness keeps its field default of true and the button sprites and
        // visibility keep whatever the loaded UI had.
        if (UserInfo.Instance.userData.data.accountData.status == 1)
        {
            //开
            OpenLight(true);
            isbusiness = true;
            // When the shop is open, long-press editing of scene items is turned off. The closed
            // branch below turns it on.
            SceneInteractive.IsLongPress = false;
            (view.business.Context as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "oc", "oc_1");
            view.business.Context.activeSelf = true;
            view.toolBtn.Context.activeSelf = false;

        }
        else if (UserInfo.Instance.userData.data.accountData.status == 0)
        {
            //关
            OpenLight(false);
            isbusiness = false;
            SceneInteractive.IsLongPress = true;
            view.business.Context.activeSelf = true;
            view.toolBtn.Context.activeSelf = true;
            (view.business.Context as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "oc", "oc_0");
        }
        // The tool button opens or closes the shop depending on CultivationWindowOpen.
        view.toolBtn.Click = OpenShop;
        view.CultivationBtn.Click = (o, e) =>
        {
            // Every branch of this handler calls JumpCultivation, whatever popup is current.
            if (currentPop !=null)
            {
                if (currentPop.GetType() == typeof(ArmedfWindow))
                {
                    JumpCultivation();
                }
                else
                {
                    JumpCultivation();
                }
            }
            else
            {
                JumpCultivation();
            } 
        };
        // Sends the team request and the all-pets request. The pet request is also queued through
        // MainScript.DelaySendMsg, so it goes out twice. The "FightLevelBtn" and "FightEquipBtn"
        // commands repeat the same three sends.
        view.MagicalCreaturesBtn.Click = (o, e) =>
        {
            
            //请求编队信息
            Debug.Log("请求编队信息");
            RequestTeam team = new RequestTeam();
            team.id = 1043;
            team.ver = "0.01";
            team.data = new RTeam();
            TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(team));

            //请求全部魔宠信息
            RequestGET_MY_ANIMAL gET_MY_ANIMAL = new RequestGET_MY_ANIMAL();
            gET_MY_ANIMAL.id = 1027;
            gET_MY_ANIMAL.ver = "0.01";
            gET_MY_ANIMAL.data = new RGET_MY_ANIMAL();
            TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(gET_MY_ANIMAL));

            MainScript.Instance.DelaySendMsg(LitJson.JsonMapper.ToJson(gET_MY_ANIMAL));

        };
        // Only closes a popup when the current one is a visible ArmedfWindow. It sends "Close"
        // first and then hides it; with any other popup this handler does nothing.
        view.RestaurantBtn.Click = (o, e) =>
        {
            if (currentPop != null)
            {
                if (currentPop.GetType() == typeof(ArmedfWindow))
                {
                    if (currentPop.Main.activeSelf==true)
                    {
                        currentPop.Cmd("Close" );
                        currentPop.Hide();

                    }
                }
            }
        };
        // When an ArmedfWindow is current it gets "Close" before WithdrawalCardWindow is popped.
        // In every other case, including no popup, WithdrawalCardWindow is popped directly.
        view.YokaBtn.Click = (o, e) =>
        { 
            if (currentPop != null)
            {
                if (currentPop.GetType() == typeof(ArmedfWindow))
                {
                    currentPop.Cmd("Close");

                    PopUpWindow<WithdrawalCardWindow>();
                }
                else
                {
                    PopUpWindow<WithdrawalCardWindow>();
                }
            }
            else
            {
                PopUpWindow<WithdrawalCardWindow>();
            }
           
        };
        // Before the explore window opens, this turns on the background mask and hides the tool
        // button, the parent of the pet button and the grandparent of the gold text. The "隐藏UI"
        // command can restore those last two groups.
        view.ExploreBtn.Click = (o, e) =>
        {
          
            BgMask.Instance.SetActive(true);
            view.toolBtn.Context.activeSelf = false;
            view.MagicalCreaturesBtn.Context.parent.activeSelf = false;
            view.goldText.parent.parent.activeSelf = false;
            PopUpWindow<ExploreWindow>().Show();
         
        };

        view.business.Click = (o, e) =>
        {
            BusinessClick();
        };
        //快求等级 点击
        view.lvInfo.activeSelf = false;
        // Slides the panel down from 50 units above to its rest position over 200. It also fades
        // the background from fully transparent to opaque and the exp text from transparent to
        // black, with a white shadow.
        view.LvClick.PointerDown = (o, e) =>
        {
            LvClickLeave = false;
            view.lvInfo.localPosition = Vector3.up * 50;
            view.lvInfo.activeSelf = true;
            AnimationExtand.MoveTo(view.lvInfo, Vector3.zero, 200);
            view.lvbg.MainColor = Extand.ToColor(0xc9c9c900);
            AnimationExtand.ColorTo(view.lvbg, Extand.ToColor(0xc9c9c9ff), 200);
            view.lvexp.MainColor = Extand.ToColor(0);
            AnimationExtand.ColorTo(view.lvexp, Extand.ToColor(0x000000ff), 200);
            view.lvexp.shadowColor = Extand.ToColor(0xffffffff);
        };
        // Runs the reverse of PointerDown: slide up 50, fade out, clear the shadow alpha. The
        // panel is deactivated only in the move completion callback, so it stays visible until the
        // slide finishes.
        view.LvClick.PointerUp = (o, e) =>
        {
            if (!LvClickLeave)
            {
                view.lvInfo.localPosition = Vector3.zero;
                AnimationExtand.MoveTo(view.lvInfo, Vector3.up * 50, 200, moveEvent: (oo) =>
                {
                    view.lvInfo.activeSelf = false;
                });
                view.lvbg.MainColor = Extand.ToColor(0xc9c9c9ff);
                AnimationExtand.ColorTo(view.lvbg, Extand.ToColor(0xc9c9c900), 200);
                view.lvexp.MainColor = Extand.ToColor(0x000000ff);
                AnimationExtand.ColorTo(view.lvexp, Extand.ToColor(0), 200);
                view.lvexp.shadowColor = Extand.ToColor(0xffffff00);
                LvClickLeave = true;
            }
           
        };
        // Same close sequence as PointerUp. The LvClickLeave flag ensures that if the pointer
        // leaves and is then released, the close animation starts only once.
        view.LvClick.PointerLeave = (o, e) =>
        {
            if (!LvClickLeave)
            {
                view.lvInfo.localPosition = Vector3.zero;
                AnimationExtand.MoveTo(view.lvInfo, Vector3.up * 50, 200, moveEvent: (oo) =>
                {
                    view.lvInfo.activeSelf = false;
                });
                view.lvbg.MainColor = Extand.ToColor(0xc9c9c9ff);
                AnimationExtand.ColorTo(view.lvbg, Extand.ToColor(0xc9c9c900), 200);
                view.lvexp.MainColor = Extand.ToColor(0x000000ff);
                AnimationExtand.ColorTo(view.lvexp, Extand.ToColor(0), 200);
                view.lvexp.shadowColor = Extand.ToColor(0xffffff00);
                LvClickLeave = true;
            }
        };

        // Signin, task and level setup each send their own requests. Their replies arrive later
        // through Cmd.
        InitSignin();

        InitTask();

        InitLevel();
        //领取双倍金额
        view.adbt.Click = (o, e) =>
        {
            PopUpWindow<DoubleEarnings>();
        };
        // The double-earnings timer badge starts hidden. Cmd_SCENE_2065 and Cmd_SCENE_2068 show
        // it.
        view.adbtOn.Context.activeSelf = false;
    }


    /// <summary>
    /// Each time the page is shown again, the music restarts and InitLevel re-sends its requests
    /// and refreshes the level widgets.
    /// </summary>
    public override void Show(object dat = null)
    {
        base.Show(dat);
        BGMAudioManager.Play("audios.unity3d", "神奇生物-食堂 BGM.mp3");
        InitLevel();
    }

    /// <summary>
    /// Sends the warm-stage request, redraws the level, experience and progress widgets from the
    /// cached accountData, re-binds the settings button, and requests ad data. Many replies call it
    /// again, so all of this repeats after each account refresh.
    /// </summary>
    void InitLevel()
    {

        //请求保温台数据
        RequestGET_WARM_STAGE rE = new RequestGET_WARM_STAGE();
        rE.id = 1020;
        rE.ver = "0.01";
        rE.data = new WarmStage();
        // An empty prop id list is sent rather than a null one, so the serialized request always
        // carries the field.
        rE.data.propIds = new List<int>();
        TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(rE));
        Debug.Log("请求保温台数据");

        view.lv.Text = UserInfo.Instance.userData.data.accountData.level.ToString();
        // Example: exp 30 and totalExp 120 show "Exp: 30/120" and fill the bar to 0.25.
        view.lvexp.Text = $"Exp: {UserInfo.Instance.userData.data.accountData.exp}/{UserInfo.Instance.userData.data.accountData.totalExp}";
        // Both values are cast to float, so the division is fractional rather than integer. If
        // totalExp is 0, float division gives Infinity or NaN instead of throwing.
        view.lvprogress.FillAmount = (float)UserInfo.Instance.userData.data.accountData.exp / (float)UserInfo.Instance.userData.data.accountData.totalExp;

        // Reassigned on every InitLevel call. This replaces the previous delegate rather than
        // stacking handlers.
        view.steeing.Click = (o, e) =>
        {
            // A new SetingWindow is created and initialized under the page's parent on each click.
            new SetingWindow().Initial(Main.parent, this);
        };

        //1068广告类型
        RequestGetADData getADData = new RequestGetADData();
        // This is the only request in the page whose id comes from the InterfaceID constant
        // instead of a literal.
        getADData.id = InterfaceID.GETADDATA;
        getADData.ver = "0.01";
        getADData.data = new advertTypeData();
        TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(getADData));
    }


    /// <summary>
    /// Toggles the shop between open and closed. Each direction plays a door sound, sends request
    /// 1055 with the new status, starts the light blend, updates long-press editing and the
    /// business sprite, and animates the tool button. Closing also sends customers out and detaches
    /// the task, signin and ad button handlers. Opening re-attaches them.
    /// </summary>
    void BusinessClick()
    {
        if (isbusiness == true)
        {
            //播放音效
            BGMAudioManagerEx.PlayOther(ElementAsset.FindResource<AudioClip>("audios.unity3d", "关门.mp3"));

            RequestBusiness requestBusiness = new RequestBusiness();
            requestBusiness.id = 1055;
            requestBusiness.ver = "0.01";
            requestBusiness.data = new BusinessData();
            requestBusiness.data.status = 0;
            TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(requestBusiness));
            // Starts the one-second blend from white to the tinted colour.
            OpenLight(false);

            // Closing enables long-press editing of furniture, matching the closed branch in
            // Initial.
            SceneInteractive.IsLongPress = true;
            isbusiness = false;
            (view.business.Context as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "oc", "oc_0");
            // The button is placed at the centre and half-transparent, then moved to toolBtnPos
            // and faded to opaque over 150. It is made active in the same frame, so it appears
            // already inside the animation.
            view.toolBtn.Context.localPosition = Vector3.zero;
            (view.toolBtn.Context as HImage).MainColor = new Color(1, 1, 1, 0.5f);
            AnimationExtand.MoveTo(view.toolBtn.Context as HImage, toolBtnPos, 150);
            AnimationExtand.ColorTo(view.toolBtn.Context as HImage, Color.white, 150);
            view.toolBtn.Context.activeSelf = true;
            CustomerController.Instance.GotoOut();

            //关门锁定
            //任务
            view.task.Click = null;
            //签到
            view.signin.Click = null;
            //领取剩余
            view.adbt.Click = null;
        }
        else
        {
            // Re-attaches the handlers removed on closing. The signin and ad lambdas match the
            // ones set in InitSignin and Initial.
            view.task.Click = TaskClick;
            view.signin.Click = (o, e) =>
            {
                //请求签到数据
                GET_SIGN_IN_DATA sIGN_IN_DATA = new GET_SIGN_IN_DATA();
                sIGN_IN_DATA.id = 1047;
                sIGN_IN_DATA.ver = "0.01";
                sIGN_IN_DATA.data = new SIGN_IN_DATA();
                TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(sIGN_IN_DATA));

            };
            view.adbt.Click = (o, e) =>
            {
                PopUpWindow<DoubleEarnings>();
            };

            //播放音效
            BGMAudioManagerEx.PlayOther(ElementAsset.FindResource<AudioClip>("audios.unity3d", "开门.mp3"));

            RequestBusiness requestBusiness = new RequestBusiness();
            requestBusiness.id = 1055;
            requestBusiness.ver = "0.01";
            requestBusiness.data = new BusinessData();
            requestBusiness.data.status = 1;
            TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(requestBusiness));
            OpenLight(true);
            SceneInteractive.IsLongPress = false;
            isbusiness = true;
            (view.business.Context as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "oc", "oc_1");
            // The reverse animation moves the button into the centre while fading it to half
            // alpha. Its completion callback hides the button and puts it back at toolBtnPos, so
            // the closing path always finds it at its layout position.
            AnimationExtand.MoveTo(view.toolBtn.Context as HImage, Vector3.zero, 150, moveEvent: (oo) =>
            {
                view.toolBtn.Context.activeSelf = false;
                view.toolBtn.Context.localPosition = toolBtnPos;
            });
            AnimationExtand.ColorTo(view.toolBtn.Context as HImage, new Color(1, 1, 1, 0.5f), 150);
        }
    }

    /// <summary>
    /// Opens or closes the shop depending on CultivationWindowOpen. Opening disables and greys the
    /// business button, sends the request for the current shopType and shows the mask. The window
    /// itself appears later, when the Cmd_SCENE_2006 reply reaches RefreshShopList. Closing
    /// re-enables the business button, hides the cultivation window if one exists, clears the flag
    /// and hides the mask.
    /// </summary>
    private void OpenShop(UserEvent user, UserAction userAction)
    {
        if (!CultivationWindowOpen)
        {
            // With AutoColor off and forbid on, the business button cannot be pressed and keeps
            // the manual grey, so the shop cannot be opened or closed while a shop window is up.
            view.business.AutoColor = false;
            view.business.forbid = true;
            view.business.Context.MainColor = Extand.ToColor(0x808080ff);
            Debug.Log("打开商店");
            // When shopType is the enum's zero value, the warehouse (furniture depot) list is
            // requested instead of a shop list. The field starts at KITCHENWARE, and the
            // "SetShopType" command changes it.
            if (shopType == default(ShopType))
            {
                //货仓数据
                RequestGET_FURNITURE rE = new RequestGET_FURNITURE();
                rE.id = 1005;
                rE.ver = "0.01";
                rE.data = new GET_FURNITURE();
                rE.data.isUse = 0;
                rE.data.mapType = 1;
                // Setting the depot type to FURNITURE makes the later Cmd_SCENE_2009 reply go to
                // the current popup.
                CurrentPage.Cmd("SetDepotType", DepotType.FURNITURE);
                TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(rE));
            }
            else
            {
                RequestaskShopList rE = new RequestaskShopList();
                rE.id = 1006;
                rE.ver = "0.01";
                rE.data = new ShopData();
                rE.data.page_num = 1;
                // A page size of 999 with page 1 asks for the whole list in one reply.
                // RefreshShopList does no paging.
                rE.data.page_size = 999;
                rE.data.shopType = (int)shopType;
                TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(rE));
            }
            view.mask.activeSelf = true;
        }
        else
        {
            view.business.AutoColor = true;
            view.business.forbid = false;
            view.business.Context.MainColor = Extand.ToColor(0xffffffff);
            if (cultivationWindow != null)
            {
                cultivationWindow.Hide();
            }
            CultivationWindowOpen = false;
            view.mask.activeSelf = false;
        }
    }

    /// <summary>
    /// Requests the main task list and the shop guidance list, and binds the task button. The task
    /// reply is handled in Cmd_SCENE_2049.
    /// </summary>
    void InitTask()
    {
        //请求主线任务
        RequestTask requestTask = new RequestTask();
        requestTask.id = 1049;
        requestTask.ver = "0.01";
        requestTask.data = new TaskDatas();
        TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(requestTask));
        //任务
        view.task.Click = TaskClick;

        //请求开店引导列表
        RequestGuidanceList guidanceList = new RequestGuidanceList();
        guidanceList.id = 1053;
        guidanceList.ver = "0.01";
        guidanceList.data = new GuidanceID();
        TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(guidanceList));
    }
    /// <summary>
    /// Sends a fresh task request and immediately pops TaskWindow with the previously stored
    /// receiveTask, which is null before the first reply. When the new reply arrives,
    /// Cmd_SCENE_2049 pops TaskWindow again with the fresh data if it is still the current popup.
    /// </summary>
    void TaskClick(UserEvent user, UserAction userAction)
    {
        //临时每次都请求最新数据
        //请求主线任务
        RequestTask requestTask = new RequestTask();
        requestTask.id = 1049;
        requestTask.ver = "0.01";
        requestTask.data = new TaskDatas();
        TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(requestTask));

        PopUpWindow<TaskWindow>(receiveTask);
    }
    /// <summary>
    /// 初始化签到窗口 (临时清楚的动画)
    /// </summary>
    public void InitSignin()
    {
        // The first child of the signin button is hidden at startup.
        view.signin.Context.GetChild(0).activeSelf = false;
        // Clicking only sends the signin data request. Any window for it would come from the
        // reply, not from here.
        view.signin.Click = (o, e) =>
        {
            //请求签到数据
            GET_SIGN_IN_DATA sIGN_IN_DATA = new GET_SIGN_IN_DATA();
            sIGN_IN_DATA.id = 1047;
            sIGN_IN_DATA.ver = "0.01";
            sIGN_IN_DATA.data = new SIGN_IN_DATA();
            TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(sIGN_IN_DATA));

        };
        
    }
    #region scenetInteractive

    /// <summary>
    /// Both branches reset the blend start to now, set speed to 1 and enable the blend. Only the
    /// direction flag differs, and Update reads it to pick the start and end colours.
    /// </summary>
    void OpenLight(bool open)
    {
        if (open)
        {
            startTime = Time.time;
            speed = 1; //插值速度
            isOpen = true;
            isPlaylight = true;
        }
        else
        {
            startTime = Time.time;
            speed = 1; //插值速度
            isOpen = false;
            isPlaylight = true;
        }
    }

    /// <summary>
    /// Sets forbid on the five bottom navigation buttons in one chained assignment. The "toolbg"
    /// command calls it with the inverse of its bool.
    /// </summary>
    void BtnForbidden(bool forbid)
    {
        view.CultivationBtn.forbid =
        view.MagicalCreaturesBtn.forbid =
        view.RestaurantBtn.forbid =
        view.YokaBtn.forbid =
        view.ExploreBtn.forbid = forbid;
    }
    /// <summary>
    /// Routes scene gestures to SceneInteractive for item selection, dragging, production and long
    /// press. It also pans and pinch-zooms Camera.main. Every single-pointer handler is skipped
    /// while isScale is true.
    /// </summary>
    void InitSceneInteraction()
    {



        // A tap first tries to move a selected item to the tap point, then triggers production at
        // that point, then clears any long-press selection.
        view.SceneInteractive.Click = (o, e) =>
        {
            if (!isScale)
            {
                SceneInteractive.ItemMove(o.RawPosition);
                SceneInteractive.Production(o.RawPosition);
                SceneInteractive.ClearSelectObjectLongPress();
            }
        };
        // Entry and down both re-detect what is under the pointer, so DragItem and LongPressItem
        // describe the item at the start of the gesture.
        view.SceneInteractive.PointerEntry = (o, e) =>
        {
            if (!isScale)
            {
                DragItem = SceneInteractive.DetectionTarget(o.RawPosition);
                LongPressItem = SceneInteractive.LongPressItem(o.RawPosition);
            }
        };
        view.SceneInteractive.PointerDown = (o, e) =>
        {
            if (!isScale)
            {
                DragItem = SceneInteractive.DetectionTarget(o.RawPosition);
                LongPressItem = SceneInteractive.LongPressItem(o.RawPosition);
            }
        };
        // Leave and up reset the drag offset and both flags and clear the long-press selection, so
        // the next press starts clean.
        view.SceneInteractive.PointerLeave = (o, e) =>
        {
            if (!isScale)
            {
                offsetPos = Vector2.zero;
                DragItem = false;
                LongPressItem = false;

                SceneInteractive.ClearSelectObjectLongPress();
            }
        };
        view.SceneInteractive.PointerUp = (o, e) =>
        {
            if (!isScale)
            {
                offsetPos = Vector2.zero;
                DragItem = false;
                LongPressItem = false;
                SceneInteractive.ClearSelectObjectLongPress();
            }
        };
        // Drags either move the detected item or pan the camera. The pan is clamped to scene edges
        // that depend on the current zoom.
        view.SceneInteractive.Drag = (o, e, v) =>
        {
            if (!isScale)
            {
                // Accumulates the delta so the item keeps its offset from where the drag started.
                offsetPos += v;
                if (DragItem)
                {
                    SceneInteractive.ItemMove(o.RawPosition + offsetPos);
                }
                else
                {
                    // Tells SceneInteractive that the camera is being dragged. DragEnd clears it.
                    SceneInteractive.DragCamera = true;
                    // vv measures zoom relative to the default. With default 10 and current 5, vv
                    // = 2 and then (2-1)/2 = 0.5. At the default size, vv = 1 and then 0, so the
                    // edge margins below vanish.
                    float vv = SceneInteractive.defaultOrthographicSize / Camera.main.orthographicSize;
                    vv = (vv - 1f) / vv;
                    Vector3 pos = Camera.main.transform.position;
                    // The camera position is converted as if it were a screen point, and so is
                    // that point plus the drag delta. Their difference is the world-space movement
                    // for a screen delta of v, because the orthographic camera's conversion is
                    // affine.
                    Vector3 worldPos = Camera.main.ScreenToWorldPoint(pos);
                    Vector3 nextp = pos;
                    nextp.x += v.x;
                    nextp.y += v.y;
                    Vector3 moveVector = Camera.main.ScreenToWorldPoint(nextp) - worldPos;

                    // The camera moves opposite to the finger, so the scene appears to follow the
                    // drag.
                    pos.x -= moveVector.x;
                    pos.y -= moveVector.y;

                    //Max-Min
                    float Min_x = -10.125f * Mathf.Abs(vv);
                    float Min_y = -17.875f * vv;
                    if (moveVector.x > 0)
                    {
                        Min_x = 10.125f * Mathf.Abs(vv);
                    }
                    if (moveVector.y < 0)
                    {
                        Min_y = 17.875f * vv;
                    }
                    // Only the bound on the side the camera is moving toward is checked. For
                    // example, moving left is limited by Scene_width plus the margin, and moving
                    // right by width plus the margin.
                    if (moveVector.x > 0)
                    {
                        if (pos.x <= SceneInteractive.Scene_width + Min_x)
                        {
                            pos.x = SceneInteractive.Scene_width + Min_x;
                        }
                    }
                    else
                    {

                        if (pos.x >= SceneInteractive.width + Min_x)
                        {
                            pos.x = SceneInteractive.width + Min_x;
                        }
                    }
                    // The vertical bound works the same way: hight limits upward camera moves and
                    // Scene_hight limits downward ones.
                    if (moveVector.y < 0)
                    {
                        if (pos.y >= SceneInteractive.hight + Min_y)
                        {
                            pos.y = SceneInteractive.hight + Min_y;
                        }
                    }
                    else
                    {
                        if (pos.y <= SceneInteractive.Scene_hight + Min_y)
                        {
                            pos.y = SceneInteractive.Scene_hight + Min_y;
                        }
                    }
                    Camera.main.transform.position = pos;
                }
            }
        };
        // Ends a drag by clearing the camera-drag flag and all per-gesture state.
        view.SceneInteractive.DragEnd = (o, e, v) =>
        {
            if (!isScale)
            {
                SceneInteractive.DragCamera = false;
                offsetPos = Vector2.zero;
                DragItem = false;
                LongPressItem = false;
            }
        };
        // Pinch handler. It marks scaling on both the page and SceneInteractive, changes the
        // orthographic size by the pinch delta, clamps the size and the camera position, and
        // installs up/leave handlers that clear the scaling flags.
        view.SceneInteractive.TowFingerMove = (_o) =>
        {
            var o = _o as GestureEvent;
            // These handlers are reassigned on every pinch move event. Each replaces the previous
            // one, and when the fingers lift they end the scaling state.
            o.PointerLeave = (oo, ee) =>
            {
                isScale = false;
                SceneInteractive.isScale = isScale;
            };
            o.PointerUp = (oo, ee) =>
            {
                isScale = false;
                SceneInteractive.isScale = isScale;
            };
            isScale = true;
            SceneInteractive.isScale = isScale;
            // A positive DeltaPix reduces the size, which zooms in. Example: size 5, DeltaPix 60,
            // deltaTime 0.02 gives 5 - 1.2 = 3.8 before clamping.
            float s = -o.DeltaPix;
            float val = Camera.main.orthographicSize;
            val += s * Time.deltaTime;
            if (val > SceneInteractive.maxOrthographicSize)
            {
                val = SceneInteractive.maxOrthographicSize;
            }
            if (val < SceneInteractive.minOrthographicSize)
            {
                val = SceneInteractive.minOrthographicSize;
            }
            // When the size is already pinned at a limit and does not change, the page flag drops
            // back to false so single-pointer handlers run again. SceneInteractive.isScale stays
            // true until pointer up or leave.
            if (Camera.main.orthographicSize == val)
            {
                isScale = false;
            }
            // Camera bounds grow as the view zooms in. With default 10 and size 5, LVV = 2, so x
            // is kept within ±2·width and y within [11, 2·hight].
            float LVV = SceneInteractive.defaultOrthographicSize / val;
            Vector3 LV = Camera.main.transform.position;
            if (LV.x >= SceneInteractive.width * LVV)
            {
                LV.x = SceneInteractive.width * LVV;
            }
            else if (LV.x <= -SceneInteractive.width * LVV)
            {
                LV.x = -SceneInteractive.width * LVV;
            }
            if (LV.y >= SceneInteractive.hight * LVV)
            {
                LV.y = SceneInteractive.hight * LVV;
            }
            else if (LV.y <= 5.5f * LVV)
            {
                LV.y = 5.5f * LVV;
            }
            Camera.main.transform.position = LV;
            // The position is clamped using the new size before the size is applied, so both
            // change in the same frame.
            Camera.main.orthographicSize = val;
        };
    }
    #endregion
    public override bool ChangeLanguage()
    {
        return base.ChangeLanguage();
    }
    /// <summary>
    /// Per-frame work in three parts: the double-earnings countdown and its label, long-press
    /// progress for a held scene item, and the light colour blend.
    /// </summary>
    public override void Update(float time)
    {
        base.Update(time);
        if(adTextTime>0)
        {
            // The countdown uses Time.deltaTime, so it follows game time, not wall-clock time.
            adTextTime -= Time.deltaTime;
            // On expiry the earnings multiplier returns to 1, the timer is set to exactly 0 and
            // the badge is hidden. The label is still formatted once more as "00:00" below.
            if (adTextTime<=0)
            {
                earnings = 1;
                adTextTime = 0;
                view.adbtOn.Context.activeSelf = false;
            }
            // Splits the remaining seconds into minutes and seconds, each padded to two digits.
            // Example: 125.4 gives 2 and 5, shown as "02:05".
            int multiple = (int)(adTextTime / 60);//倍数
            int residu = (int)(adTextTime % 60);//剩余
            string residuA = string.Empty;
            string multipleA = string.Empty;

            if (multiple<10)
            {
                multipleA = "0" + multiple;
            }
            else
            {
                multipleA = multiple.ToString();
            }

            if (residu < 10)
            {
                residuA = "0" + residu;
            }
            else
            {
                residuA = residu.ToString();
            }
            Debug.Log("倒计时" + adTextTime);
            view.adText.Text = $"{multipleA}:{residuA}";
        }
        if (view.SceneInteractive.Pressed)
        {
            if (LongPressItem)
            {
                // Hold duration in seconds. DateTime ticks are 100 ns, so dividing the tick
                // difference since PressTime by 10,000,000 converts to seconds. The position
                // includes the drag offset so the long press follows the finger.
                SceneInteractive.ItemLongPress(view.SceneInteractive.RawPosition + offsetPos, (((System.DateTime.Now.Ticks - view.SceneInteractive.PressTime) / 10000000.0f)));
            }
        }
        if (isPlaylight)
        {
            // The blend is skipped while the light reference is missing. isPlaylight then stays
            // true, so the blend would run once the light exists.
            if (light)
            {
                if (isOpen)
                {
                    // 计算插值比例
                    float fracComplete = (Time.time - startTime) * speed;

                    // 更新LookLight属性
                    light.color = Color.Lerp(Extand.ToColor(0xaaff76ff), Extand.ToColor(0xffffffff), fracComplete);

                    // 如果已经完成插值，则停止
                    if (fracComplete >= 1)
                    {
                        isPlaylight = false;
                    }
                }
                else
                {
                    // 计算插值比例
                    float fracComplete = (Time.time - startTime) * speed;

                    // 更新LookLight属性
                    light.color = Color.Lerp(Extand.ToColor(0xffffffff), Extand.ToColor(0xaaff76ff), fracComplete);

                    // 如果已经完成插值，则停止
                    if (fracComplete >= 1)
                    {
                        isPlaylight = false;
                    }
                }

            }
        }
    }
    public override void Cmd(DataBuffer dat)
    {
        base.Cmd(dat);
    }
    /// <summary>
    /// Pass-through override. It adds no behaviour and returns whatever the base popup call
    /// returns.
    /// </summary>
    public override T PopUpWindow<T>(object obj = null)
    {
        return base.PopUpWindow<T>(obj);
    }
    /// <summary>
    /// Dispatches numeric server commands after the base class has handled them. Payloads are
    /// either JSON strings parsed here with LitJson or objects already built elsewhere, depending
    /// on the command.
    /// </summary>
    public override void Cmd(int cmd, object dat)
    {
        base.Cmd(cmd, dat);
        switch (cmd)
        {
            case Command.Cmd_SCENE_2007:
                // Purchase/placement result. Whether it is stored unused (isUse 0) or has type 1,
                // the current selection is cancelled with true. The data is then saved, the buying
                // flag cleared and the selection cancelled again with false.
                ReceiveBuyUPDATE_LAYOUT rC = LitJson.JsonMapper.ToObject<ReceiveBuyUPDATE_LAYOUT>(dat as string);
                Debug.Log("购买完成");
                if (rC.data.furnitureWarehouse.isUse == 0)
                {
                    SceneInteractive.CancelSelect(true);
                }
                Debug.Log(rC.data.type+ " ------------*-*-*-*-*-*-*-*-*-");
                if (rC.data.type == 1)
                {

                    SceneInteractive.CancelSelect(true);
                }
                SceneInteractive.SelectObjectDataSave(rC);
                SceneInteractive.isByn = false;
                SceneInteractive.CancelSelect(false);
                break;
            case Command.Cmd_SCENE_2004:

                // The same scene reply serves both maps. mapType, set by JumpCultivation, decides
                // whether furniture is rebuilt here or the cultivation page is loaded.
                switch (mapType)
                {
                    case MapType.CANTEEN:
                        InitFURNITURE(dat);

                        if (UserInfo.Instance.userData.data.accountData.status == 0)
                        {
                            isbusiness = false;
                            (view.business.Context as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "oc", "oc_0");
                            view.business.Context.activeSelf = true;
                            view.toolBtn.Context.activeSelf = true;
                            SceneInteractive.IsLongPress = true;
                        }
                        else if (UserInfo.Instance.userData.data.accountData.status == 1)
                        {
                            SceneInteractive.IsLongPress = false;
                            isbusiness = true;
                            view.business.Context.activeSelf = true;
                            view.toolBtn.Context.activeSelf = false;
                            (view.business.Context as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "oc", "oc_1");
                        }

                        // Each scene load resets the zoom to the default size, so the pan and
                        // pinch bounds start from vv = 0.
                        Camera.main.orthographicSize = SceneInteractive.defaultOrthographicSize;

                        view.diamondText.Text = UserInfo.Instance.userData.data.accountData.diamond.ToString();
                        view.goldText.Text = UserInfo.Instance.userData.data.accountData.gold.ToString();
                        int vit = UserInfo.Instance.userData.data.accountData.spirit;
                        // Spirit above 1000 is shortened. For example, 1234 shows "1.2K/999",
                        // while exactly 1000 shows "1000/999".
                        view.vitText.Text = $"{(vit > 1000 ? $"{(vit / 1000f).ToString("F1")}K" : vit.ToString())}/999";

                        // InitFURNITURE has already called InitLevel, so the level request is sent
                        // again here, and the warm-stage request below is sent a third time.
                        InitLevel();
                        CustomerController.Instance.GetCustomer();

                        //请求保温台数据
                        RequestGET_WARM_STAGE rE = new RequestGET_WARM_STAGE();
                        rE.id = 1020;
                        rE.ver = "0.01";
                        rE.data = new WarmStage();
                        rE.data.propIds = new List<int>();
                        TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(rE));
                        Debug.Log("请求保温台数据");
                        break;
                    case MapType.CULTIVATION:
                        ReceiveScene receiveScene = LitJson.JsonMapper.ToObject<ReceiveScene>(dat as string);
                        // Shows the loading window and starts the MainScript coroutine named
                        // "Cultivation" with a callback. The callback drops the background mask,
                        // loads CultivationPage and passes it the parsed furniture list.
                        CurrentPage.PopUpWindow<LoadingWindow>();
                        Action normalAction = () =>
                        {
                            BgMask.Instance.SetActive(false);
                            // If loading the page throws, models are reloaded through MainScript
                            // and the load is tried once more. A second failure is not caught
                            // here.
                            try
                            {
                                LoadPage<CultivationPage>();
                            }
                            catch (Exception)
                            {
                                MainScript.Instance.ReStartLoadModels();
                                LoadPage<CultivationPage>();

                            }
                            
                            CultivationPage.CurrentPage.Cmd("InitScene", receiveScene.data.furnitureWarehouses);
                        };
                        MainScript.Instance.StartCoroutine("Cultivation", normalAction );
                        break;
                }
                break;
            case Command.Cmd_SCENE_2006:
                RefreshShopList(dat);
                break;
            case Command.Cmd_SCENE_2033:
                // Forwarded as-is to the current popup. There is no null check, so this reply
                // expects a popup to be open.
                currentPop.Cmd(Command.Cmd_SCENE_2033, dat);
                break;
            case Command.Cmd_SCENE_2009:
                // Warehouse contents reply, routed by the depot type last set through
                // "SetDepotType". Ice box opens RefrigeratorWindow first and then forwards the
                // data. Furniture forwards to whatever popup is current, and every other type
                // ignores the reply.
                switch (depotType)
                {
                    case DepotType.None:
                        break;
                    case DepotType.CURRENCY:
                        break;
                    case DepotType.ICE_BOX:
                        PopUpWindow<RefrigeratorWindow>();
                        CurrentPage.currentPop.Cmd(Command.Cmd_SCENE_2009, dat);
                        break;
                    case DepotType.WAREHOUSE:
                        break;
                    case DepotType.FRAGMENT:
                        break;
                    case DepotType.SPEED_UP:
                        break;
                    case DepotType.PACKAGE:
                        break;
                    case DepotType.FURNITURE:
                        CurrentPage.currentPop.Cmd(Command.Cmd_SCENE_2009, dat);
                        break;
                }

                break;
            case Command.Cmd_SCENE_2043:
                // One bool shows or hides the business button, the tool button and the pet
                // button's parent group together.
                view.business.Context.activeSelf = (bool)dat;
                view.toolBtn.Context.activeSelf = (bool)dat;
                view.MagicalCreaturesBtn.Context.parent.activeSelf = (bool)dat;
                break;
            case Command.Cmd_ACCOUNT_REFRESH_INFO_3008:
                {
                    view.diamondText.Text = UserInfo.Instance.userData.data.accountData.diamond.ToString();
                    view.goldText.Text = UserInfo.Instance.userData.data.accountData.gold.ToString();
                    int vit2 = UserInfo.Instance.userData.data.accountData.spirit;
                    view.vitText.Text = $"{(vit2 > 1000 ? $"{(vit2 / 1000f).ToString("F1")}K" : vit2.ToString())}/999";
                    // Redraws the currency and spirit labels from the cached account data and
                    // re-runs InitLevel.
                    InitLevel();
                }
                break;
            case Command.Cmd_SCENE_2049:// 请求主线任务
                // Stores the task reply for TaskClick. The first loop labels the task button with
                // any task of main type 2. The second loop lets main type 1 entries overwrite that
                // label, so a type-1 title wins when both exist, and taskTable ends up as the last
                // entry matched.
                this.receiveTask = dat as ReceiveTask;
                TaskTable taskTable = null;
                foreach (var item in receiveTask.data.list)
                {
                    if (item.taskMainType == 2)
                    {
                        taskTable = ResolvingCSV.GetPathTaskTable(item.taskId);
                        (view.task.Context.GetChild(0) as HText).Text = $"<color=#FFE000FF>[主线]</color>{taskTable.title}";
                    }
                }
                foreach (var item in receiveTask.data.list)
                {
                    if (item.taskMainType == 1)
                    {
                        taskTable = ResolvingCSV.GetPathTaskTable(item.taskId);
                        (view.task.Context.GetChild(0) as HText).Text = $"<color=#FFE000FF>[主线]</color>{taskTable.title}";
                        Debug.Log($"完成时间{item.overTime}；；当前时间{TimerTools.GetDayTimeStamp()}");
                        // A type-1 task with a nonzero overTime that has passed starts its guide
                        // with true. Otherwise the guide starts with false.
                        if (item.overTime != 0 && item.overTime <= TimerTools.GetTimeStamp())
                        {
                            TaskManagger.Instance.StartGuideTask(taskTable.guide, true);
                        }
                        else
                        {
                            // Guide 401 first forces the shop closed: it sends status 0, sets the
                            // light straight to the tinted colour, starts a closing blend, enables
                            // long-press editing and shows the closed-state buttons.
                            if (taskTable.guide == 401)
                            {

                                //请求情况顾客信息
                                RequestBusiness requestBusiness = new RequestBusiness();
                                requestBusiness.id = 1055;
                                requestBusiness.ver = "0.01";
                                requestBusiness.data = new BusinessData();
                                requestBusiness.data.status = 0;
                                TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(requestBusiness));

                                light.color = Extand.ToColor(0xaaff76ff);
                                OpenLight(false);
                                isbusiness = false;
                                SceneInteractive.IsLongPress = true;
                                view.business.Context.activeSelf = true;
                                view.toolBtn.Context.activeSelf = true;
                                (view.business.Context as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "oc", "oc_0");
                            }
                            TaskManagger.Instance.StartGuideTask(taskTable.guide, false);
                        }


                    }
                }
                if (taskTable != null)
                {
                    // Task ids above 20000 remove the GuideNpc scene object, if one is found,
                    // before any guide animation runs.
                    if (taskTable.taskId > 20000)
                    {
                        try
                        {

                            GameObject.Destroy(GameObject.Find("GuideNpc")?.gameObject); //提前删除，避免动画异常
                        }
                        catch (Exception)
                        {

                            throw;
                        }
                    }

                }

                // If TaskWindow is already the current popup, it is popped again with the new data
                // so it shows the refreshed list.
                if (currentPop != null)
                {
                    if (currentPop.GetType() == typeof(TaskWindow))
                    {

                        PopUpWindow<TaskWindow>(receiveTask);
                    }
                }
                break;
            case Command.Cmd_ACCOUNT_LEVELS_INFO_2005:
                // Pops the cultivation window, keeps a reference so OpenShop can hide it later,
                // and forwards the level data to it.
                cultivationWindow = CurrentPage.PopUpWindow<CultivationWindow>();
                CurrentPage.currentPop.Cmd(Command.Cmd_ACCOUNT_LEVELS_INFO_2005, dat);
                break;
            case Command.Cmd_SCENE_2065:// 请求广告
                view.adbtOn.Context.activeSelf = true;
                view.adText.Text = "05:00";
                // Starts a 300-second double-earnings countdown with the badge showing "05:00",
                // and hides the current popup.
                adTextTime = 300;
                Debug.Log("收益双倍300秒");
                if (currentPop!=null)
                {
                    currentPop.Hide();
                }
                break;
            case Command.Cmd_SCENE_2068:
                if (FCAdvertising.aDData.sydTime > 0)
                {
                    view.adbtOn.Context.activeSelf = true;
                    view.adText.Text = "05:00";
                    // The timestamp is divided by 1000 before subtracting, so sydTime is compared
                    // in units a thousand times coarser than GetTimeStamp. For example, if sydTime
                    // is 120 above the divided timestamp, adTextTime becomes 120 and the next
                    // Update shows "02:00".
                    long sy = FCAdvertising.aDData.sydTime - TimerTools.GetTimeStamp()/ 1000;
                    adTextTime = sy;
                    long dqTime= TimerTools.GetTimeStamp() / 1000;
                    Debug.Log($"剩余时间：{adTextTime}  当前时间 ：{dqTime}  到期时间 {FCAdvertising.aDData.sydTime}");
                    // A past expiry gives a negative time, so the badge is hidden. Update only
                    // counts down positive values, so that negative value stays idle.
                    if (adTextTime<0)
                    {
                        view.adbtOn.Context.activeSelf = false;
                    }
                }
                else
                {
                    view.adbtOn.Context.activeSelf = false;
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Dispatches string commands from other pages and windows. These cover scene init, tips,
    /// account refresh, setters for shop/depot/selection state, UI visibility toggles, shop and
    /// business actions, and the pet-level and equipment request flows.
    /// </summary>
    public override void Cmd(string cmd, object dat)
    {
        base.Cmd(cmd, dat);
        switch (cmd)
        {
            case "InitScene":
                // Same handling as the canteen branch of Cmd_SCENE_2004, but the spirit suffix
                // here is a lowercase "k".
                InitFURNITURE(dat);

                if (UserInfo.Instance.userData.data.accountData.status == 0)
                {
                    isbusiness = false;
                    (view.business.Context as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "oc", "oc_0");
                    view.business.Context.activeSelf = true;
                    view.toolBtn.Context.activeSelf = true;
                    SceneInteractive.IsLongPress = true;

                }
                else if (UserInfo.Instance.userData.data.accountData.status == 1)
                {
                    SceneInteractive.IsLongPress = false;
                    isbusiness = true;
                    view.business.Context.activeSelf = true;
                    view.toolBtn.Context.activeSelf = false;
                    (view.business.Context as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "oc", "oc_1");

                }

                Camera.main.orthographicSize = SceneInteractive.defaultOrthographicSize;

                view.diamondText.Text = UserInfo.Instance.userData.data.accountData.diamond.ToString();
                view.goldText.Text = UserInfo.Instance.userData.data.accountData.gold.ToString();
                int vit = UserInfo.Instance.userData.data.accountData.spirit;
                view.vitText.Text = $"{(vit > 1000 ? $"{(vit / 1000f).ToString("F1")}k" : vit.ToString())}/999";
                InitLevel();
                CustomerController.Instance.GetCustomer();

                //请求保温台数据
                RequestGET_WARM_STAGE rE = new RequestGET_WARM_STAGE();
                rE.id = 1020;
                rE.ver = "0.01";
                rE.data = new WarmStage();
                rE.data.propIds = new List<int>();
                TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(rE));
                break;
            case "TipWindow":
                // Creates a tip window under the page's parent and adds it to
                // SceneInteractive.tips.
                TipWindow window = new TipWindow();
                window.Initial(Main.parent, this, dat as string);
                SceneInteractive.tips.Add(window);
                break;
            case "refreshUIaccountData":
                {
                    // The account object in the payload is used directly for the labels instead of
                    // the cached UserInfo data. InitLevel still reads level and exp from the
                    // cache.
                    UserInfo.AccountData accountData = dat as UserInfo.AccountData;
                    view.goldText.Text = accountData.gold.ToString();
                    view.diamondText.Text = accountData.diamond.ToString();
                    view.vitText.Text = $"{(accountData.spirit > 1000 ? $"{(accountData.spirit / 1000f).ToString("F1")}k" : accountData.spirit.ToString())}/999";
                    InitLevel();
                }
                break;
            case "SetShopType":
                // These setters only store state. shopType picks the request OpenShop sends,
                // selectWid is passed to the speed-up window, and depotType routes Cmd_SCENE_2009.
                shopType = (ShopType)dat;
                break;
            case "SetWid":
                selectWid = (int)dat;
                break;
            case "SetDepotType":
                depotType = (DepotType)dat;
                break;
            case "JumpCultivation":
                JumpCultivation();
                break;
            case "隐藏UI":
                view.business.Context.activeSelf = (bool)dat;
                // While the static isOpen is true, the tool button is kept hidden whatever the
                // bool says. This matches the open state, where the tool button is hidden.
                if (isOpen)
                {
                    view.toolBtn.Context.activeSelf = false;
                }
                else
                {
                    view.toolBtn.Context.activeSelf = (bool)dat;
                }
                view.MagicalCreaturesBtn.Context.parent.activeSelf = (bool)dat;
                view.goldText.parent.parent.activeSelf = (bool)dat;
                break;
            case "TipWindowData":
                UIBase tipWindow = new TipWindow();
                TipWindowData tipData = dat as TipWindowData;
                // This tip window gets both its data and a position, set through the "pos" command
                // after Initial. Unlike "TipWindow", it is not added to SceneInteractive.tips.
                tipWindow.Initial(Main.parent, this, tipData.data);
                tipWindow.Cmd("pos", tipData.pos);
                break;

            case "toolbg":
                // The bool is inverted, so true re-enables the bottom navigation buttons and false
                // forbids them.
                BtnForbidden(!(bool)dat);
                break;
            case "mask":
                view.mask.activeSelf = (bool)dat;
                break;
            // One bool shows or hides the business, task and signin buttons together.
            case "PutObj":
                //显示业务按钮
                view.business.Context.activeSelf = (bool)dat;
                //显示任务
                view.task.Context.activeSelf = (bool)dat;
                //显示签到
                view.signin.Context.activeSelf = (bool)dat;
                break;
            case "TaskClick":
                // Default arguments are passed because TaskClick and OpenShop ignore their event
                // parameters.
                TaskClick(default, default);
                break;
            case "OpenShop":
                //打开商店
                if (dat!=null)
                {
                    // A supplied bool overrides the toggle state first. Passing true makes
                    // OpenShop take its closing path, and false makes it open the shop.
                    CultivationWindowOpen = (bool)dat;
                }
                OpenShop(default, default);
                break;
            case "BusinessClick":
                BusinessClick();
                break;
            case "SetCultivationWindowOpen":
                //设置当前商店是否打开
                if (dat!=null)
                {
                    CultivationWindowOpen = (bool)dat;
                }
                break;
            case "FightLevelBtn":
                //请求编队信息
                RequestTeam team = new RequestTeam();
                team.id = 1043;
                team.ver = "0.01";
                team.data = new RTeam();
                TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(team));

                //请求全部魔宠信息
                RequestGET_MY_ANIMAL gET_MY_ANIMAL = new RequestGET_MY_ANIMAL();
                gET_MY_ANIMAL.id = 1027;
                gET_MY_ANIMAL.ver = "0.01";
                gET_MY_ANIMAL.data = new RGET_MY_ANIMAL();
                TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(gET_MY_ANIMAL));

                MainScript.Instance.DelaySendMsg(LitJson.JsonMapper.ToJson(gET_MY_ANIMAL));
         
                // The callback is static on ArmedfWindow. This keeps the pet id for FightLevelBtnBack.
                mvpid = (int)dat;
                ArmedfWindow.FightLevelBtnCallback = FightLevelBtnBack;
                break;
            //装备
            case "FightEquipBtn":
                //请求编队信息
                RequestTeam team2 = new RequestTeam();
                team2.id = 1043;
                team2.ver = "0.01";
                team2.data = new RTeam();
                TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(team2));

                //请求全部魔宠信息
                RequestGET_MY_ANIMAL gET_MY_ANIMAL2 = new RequestGET_MY_ANIMAL();
                gET_MY_ANIMAL2.id = 1027;
                gET_MY_ANIMAL2.ver = "0.01";
                gET_MY_ANIMAL2.data = new RGET_MY_ANIMAL();
                TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(gET_MY_ANIMAL2));

                MainScript.Instance.DelaySendMsg(LitJson.JsonMapper.ToJson(gET_MY_ANIMAL2));
            
                // Same flow as "FightLevelBtn", but it installs the equipment callback that later
                // sends "OpenFightEquip".
                mvpid = (int)dat;
                ArmedfWindow.FightEquipBtnCallback = FightEquipBtnBack;
               
                break;
        }
    }
    /// <summary>
    /// 战斗等级返回
    /// </summary>
    private void FightLevelBtnBack()
    {
        // If no popup is current when ArmedfWindow invokes the callback, the stored pet id is
        // dropped.
        if (currentPop != null)
        {
            currentPop.Cmd("FightLevel", mvpid);

        }
    }
    /// <summary>
    /// 装备回调
    /// </summary>
    private void FightEquipBtnBack()
    {
        if (currentPop != null)
        {
            currentPop.Cmd("OpenFightEquip", mvpid);

        }
    }
    /// <summary>
    /// 商店列表刷新
    /// </summary>
    public void RefreshShopList(object obj)
    {
        if (obj == null) return;
        ReceiveShopList receiveShopList = LitJson.JsonMapper.ToObject<ReceiveShopList>(obj as string);
        
        switch (shopType)
        {
            case ShopType.MYSTICAL:
                break;
            case ShopType.PRODUCTION_LINE:
                break;
            case ShopType.NORMAL:
            case ShopType.FURNITURE:
            case ShopType.KITCHENWARE:
            case ShopType.FLOOR:
            case ShopType.WALLPAPER:
            case ShopType.DECORATION:
                // The task manager is notified before the list is rebuilt. The rows list is
                // cleared first, so each reply fully replaces the previous one.
                TaskManagger.Instance.Cmd(303);
                cultivations.Clear();
                List<ShopItem> shopItems = receiveShopList.data.list;
                for (int i = 0; i < shopItems.Count; i++)
                {
                    CultivationWindow.Cultivation cultivation = new CultivationWindow.Cultivation();
                    // Each shop id is resolved to its shop table row and then to the item row via
                    // sHOP.itemId. Icon, name and rotation come from the item, price and shop type
                    // from the shop row, and count from the reply.
                    CSVShOP sHOP = ResolvingCSV.ShopTableDataByID(shopItems[i].shopId);
                    Debug.Log(shopItems[i].shopId);
                    CSV cSV = ResolvingCSV.ItemTableDataByID(sHOP.itemId);
                    cultivation.icon = cSV.icon;
                    cultivation.name = cSV.name;
                    cultivation.pice = sHOP.price;
                    cultivation.ItemId = sHOP.itemId;
                    cultivation.use = shopItems[i].count;
                    cultivation.dir = cSV.rotate;
                    cultivation.type = cSV.itemType;
                    cultivation.shopid = shopItems[i].shopId;
                    cultivation.shopType = (ShopType)sHOP.shopType;
                    cultivations.Add(cultivation);
                }
                // Showing the window and sending "OpenCultivationWindow" both pass the same list.
                // Setting CultivationWindowOpen here makes the next tool button press close the
                // shop.
                cultivationWindow = ShowPopWindow<CultivationWindow>(cultivations, Main);
                CurrentPage.currentPop.Cmd("OpenCultivationWindow", cultivations);
                CultivationWindowOpen = true;
                break;
            case ShopType.SPEED_UP:
      
                speedUpYs.Clear();
                List<ShopItem> shopItem = receiveShopList.data.list;
                for (int i = 0; i < shopItem.Count; i++)
                {
                    SpeedUpWindow.SpeedUpY speedUpY = new SpeedUpWindow.SpeedUpY();
                    CSVShOP sHOP = ResolvingCSV.ShopTableDataByID(shopItem[i].shopId);
                    CSV cSV = ResolvingCSV.ItemTableDataByID(sHOP.itemId);
                    speedUpY.icon = cSV.icon;
                    speedUpY.name = cSV.name;
                    speedUpY.pice = sHOP.price;
                    speedUpY.ItemId = sHOP.itemId;
                    speedUpY.type = cSV.itemType;
                    speedUpY.shopid = shopItem[i].shopId;
                    speedUpY.count = shopItem[i].count;
                    speedUpYs.Add(speedUpY);
                }
                Debug.Log(currentPop);
                // The speed-up target is the id last stored by "SetWid", sent with speed type 3.
                // There is no null check, so a popup must already be current.
                SpeedUpWindow.CountDownWid countDownWid = new SpeedUpWindow.CountDownWid();
                countDownWid.wid = selectWid;
                countDownWid.speedType = 3;
                currentPop.Cmd("OpenSpeedUp", countDownWid);
                currentPop.Cmd(Command.Cmd_SCENE_2006, speedUpYs);
                break;
            case ShopType.DOORMATS:
                break;
            case ShopType.BUILDING_MATERIALS:
                break;
            case ShopType.FARM_FLOOR:
                break;
            case ShopType.FARM_WALLPAPER:
                break;
            case ShopType.FARM_DOORMATS:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Rebuilds the canteen scene from a ReceiveScene. It notifies the task manager, sets the light
    /// and business UI from status, instantiates each furniture prefab at its saved position and
    /// records its data, starts production countdowns, and applies floor/wallpaper/door-mat sprites
    /// for items without a prefab. Finally it refreshes the currency labels and level.
    /// </summary>
    void InitFURNITURE(object obj)
    {
        TaskManagger.Instance.Cmd(7);
        TaskManagger.Instance.Cmd(209);
        TaskManagger.Instance.Cmd(306);

        //初始化场景里的装修
        if (UserInfo.Instance.userData.data.accountData.status == 1)
        {
            // Unlike Initial, the light colour is set instantly with no blend. isPlaylight is left
            // as it is, so a blend still running would overwrite this.
            light.color = Extand.ToColor(0xffffffff);
            isbusiness = true;
            SceneInteractive.IsLongPress = false;
            (view.business.Context as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "oc", "oc_1");
            view.business.Context.activeSelf = true;
            view.toolBtn.Context.activeSelf = false;
        }
        else if (UserInfo.Instance.userData.data.accountData.status == 0)
        {
            light.color = Extand.ToColor(0xaaff76ff);

            isbusiness = false;
            SceneInteractive.IsLongPress = true;
            view.business.Context.activeSelf = true;
            view.toolBtn.Context.activeSelf = true;
            (view.business.Context as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "oc", "oc_0");
        }
        // One new material is created per call and shared by every furniture instance made in this
        // call. It is created even when obj is null.
        Material sharedMaterial = new Material(Shader.Find("Universal Render Pipeline/2D/Sprite-Lit-Default"));
        if (obj != null)
        {
            SceneFurnitures.Clear();
            CustomerController.Instance.SetSceneFurnitures(SceneFurnitures);
            ReceiveScene receiveScene = obj as ReceiveScene;
            // A payload that is not a ReceiveScene returns here, after the furniture list has been
            // cleared and before the currency and level refresh at the end.
            if (receiveScene == null) return;
            List<FurnitureWarehouse> furnitureWarehouses = receiveScene.data.furnitureWarehouses;
            for (int i = 0; i < furnitureWarehouses.Count; i++)
            {
                //加载家具
                CSV itemTable = ResolvingCSV.ItemTableDataByID(furnitureWarehouses[i].furnitureId);
                Debug.Log(itemTable.icon);

                GameObject source = ElementAsset.LoadAssets<GameObject>("prefabs.unity3d", itemTable.icon);

                // A nonzero direction loads the rotated prefab variant named icon_dir. For
                // example, icon "A" with dir 2 loads "A_2", and that result replaces the plain one
                // even if it is null.
                if (furnitureWarehouses[i].dir != 0)
                {
                    source = ElementAsset.LoadAssets<GameObject>("prefabs.unity3d", $"{itemTable.icon}_{furnitureWarehouses[i].dir}");
                }
                if (source != null)
                {
                    GameObject item = GameObject.Instantiate(source);
                    item.GetComponent<SpriteRenderer>().material = sharedMaterial;
                    SceneFurnitures.Add(item);
                    // Instances containing the "TheWallpaper" or "TheFloor" child are renamed
                    // "Wallpaper" or "Floor". Everything else keeps the prefab name without
                    // Unity's "(Clone)" suffix.
                    if (item.transform.Find("TheWallpaper") != null)
                    {
                        item.name = "Wallpaper";
                    }
                    else if (item.transform.Find("TheFloor") != null)
                    {
                        item.name = "Floor";
                    }
                    else
                    {
                        item.name = source.name;
                    }

                    Vector2 p = Vector3.zero;
                    p.x = (float)furnitureWarehouses[i].x;
                    p.y = (float)furnitureWarehouses[i].y;
                    item.transform.rotation = Quaternion.identity;
                    item.transform.position = p;
                    //设置数据
                    Transform data = item.transform.Find("Data");
                    // The Data child's transform is used to store numbers: local x = furniture id,
                    // y = warehouse id, z = production line level (only when lineData exists), and
                    // local scale x = direction with scale y and z zero. z starts from the world
                    // position read here.
                    Vector3 pos = data.position;
                    pos.x = furnitureWarehouses[i].furnitureId;
                    pos.y = furnitureWarehouses[i].wid;
                    if (furnitureWarehouses[i].lineData != null)
                    {
                        pos.z = furnitureWarehouses[i].lineData.level;
                    }
                    data.transform.localPosition = pos;
                    Vector3 scale = Vector3.zero;
                    scale.x = furnitureWarehouses[i].dir;

                    data.transform.localScale = scale;
                    //设置生产线倒计时
                    if (furnitureWarehouses[i].lineData!=null)
                    {
                        // The countdown is set only if the prefab has the
                        // "Countdown/Canvas/countdownText" child with a CountDown component.
                        Transform CountDown = item.transform.Find("Countdown/Canvas/countdownText");
                        if (CountDown != null)
                        {
                            long now = TimerTools.GetTimeStamp();
                            Text cDText = CountDown.GetComponent<Text>();
                            CountDown countDown = CountDown.GetComponent<CountDown>();
                            if (countDown!=null)
                            {
                                countDown.working = furnitureWarehouses[i].lineData.woking;
                                // When working is 1, the remaining time is overTime minus now.
                                // When working is 2, it is levelTime minus now. In both cases
                                // nothing is set once the target time has passed. Example:
                                // overTime 1000 and now 940 show "60" and call SetTime(60).
                                if (countDown.working == 1)//正常生产
                                {
                                    if (now < furnitureWarehouses[i].lineData.overTime)
                                    {
                                        //生产时间
                                        long pTime = furnitureWarehouses[i].lineData.overTime - now;
                                        cDText.text = $"{pTime}";
                                        if (countDown!=null)
                                        {
                                            countDown.SetTime((int)pTime);
                                            
                                        }
                                        Debug.Log($"时间  ：  {pTime}");

                                    }
                                }
                                else if (countDown.working == 2)//升级
                                {
                                    if (now < furnitureWarehouses[i].lineData.levelTime)
                                    {
                                        //升级时间
                                        long lRTime = furnitureWarehouses[i].lineData.levelTime - now;
                                        cDText.text = $"{lRTime}";
                                        if (countDown != null)
                                        {
                                            countDown.SetTime((int)lRTime);
                                        }
                                    }
                                }
                                //生产时间
                                countDown.wokingTime = furnitureWarehouses[i].lineData.wokingTime;
                            }


                        }
                    }
                 
                    // Items flagged working switch the FC_Kitchen component to animation state 1
                    // with the item's overTime. This expects the prefab to have FC_Kitchen.
                    if (furnitureWarehouses[i].working)
                    {
                        item.GetComponent<FC_Kitchen>().SetAniState(1);
                        item.GetComponent<FC_Kitchen>().SetOverTime(furnitureWarehouses[i].overTime);
                    }
                }
                else
                {
                    //加载装修
                    Sprite fSprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(itemTable.icon),
                        itemTable.icon);
                    if (itemTable.itemType == 15)
                    {

                        GameObject floor = GameObject.Find("TheFloor");
                        floor.transform.Find("Floor").GetComponent<SpriteRenderer>().sprite = fSprite;
                        //设置数据
                        Transform floorData = floor.transform.Find("Data");
                        Vector3 floorPos = floorData.position;
                        floorPos.x = furnitureWarehouses[i].furnitureId;
                        floorPos.y = furnitureWarehouses[i].wid;
                        floorData.transform.localPosition = floorPos;

                    }
                    else if (itemTable.itemType == 16)
                    {
                        GameObject wallpaper = GameObject.Find("TheWallpaper");
                        wallpaper.transform.Find("Wallpaper").GetComponent<SpriteRenderer>().sprite = fSprite;
                        //设置数据
                        Transform wallpaperData = wallpaper.transform.Find("Data");
                        Vector3 wallpaperPos = wallpaperData.position;
                        wallpaperPos.x = furnitureWarehouses[i].furnitureId;
                        wallpaperPos.y = furnitureWarehouses[i].wid;
                        wallpaperData.transform.localPosition = wallpaperPos;
                    }
                    else if (itemTable.itemType == 17)
                    {
                        GameObject DoorMat = GameObject.Find("DoorMat");
                        DoorMat.transform.Find("Mat").GetComponent<SpriteRenderer>().sprite = fSprite;
                        //设置数据
                        Transform wallpaperData = DoorMat.transform.Find("Data");
                        Vector3 wallpaperPos = wallpaperData.position;
                        wallpaperPos.x = furnitureWarehouses[i].furnitureId;
                        wallpaperPos.y = furnitureWarehouses[i].wid;
                        wallpaperData.transform.localPosition = wallpaperPos;
                    }

                }
            
            }
        }

        view.diamondText.Text = UserInfo.Instance.userData.data.accountData.diamond.ToString();
        view.goldText.Text = UserInfo.Instance.userData.data.accountData.gold.ToString();
        int vit1 = UserInfo.Instance.userData.data.accountData.spirit;
        // Same spirit formatting as the scene replies, with a lowercase "k".
        view.vitText.Text = $"{(vit1 > 1000 ? $"{(vit1 / 1000f).ToString("F1")}k" : vit1.ToString())}/999";
        InitLevel();
    }
    /// <summary>
    /// 跳转至养殖区
    /// </summary>
    void JumpCultivation()
    {
        Debug.Log("请求跳转养殖区");
        RequestaskSceneLayout rE = new RequestaskSceneLayout();
        rE.id = 1004;
        rE.ver = "0.01";
        rE.data = new SceneLayout();
        rE.data.map_type = 2;
        rE.data.target_account_id = UserInfo.Instance.userData.data.id;

        mapType = MapType.CULTIVATION;
        TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(rE));
        MainScript.Instance.DelaySendMsg(LitJson.JsonMapper.ToJson(rE));

    }
    /// <summary>
    /// Plain holder of the page's widgets and event sources, filled by LoadUI in Initial. The page
    /// reads and writes these fields directly.
    /// </summary>
    class View
    {
        /// <summary>
        /// Gesture source over the scene. It supplies tap, drag, press timing and the two-finger
        /// pinch used for the camera.
        /// </summary>
        public GestureEvent SceneInteractive;
        public UserEvent CultivationBtn;
        public UserEvent MagicalCreaturesBtn;
        public UserEvent RestaurantBtn;
        public UserEvent YokaBtn;
        public UserEvent ExploreBtn;
        public UserEvent toolBtn;
        /// <summary>
        /// Full-screen mask shown while a shop is open and toggled by the "mask" command.
        /// </summary>
        public UIElement mask;
        public HText goldText;
        public HText diamondText;
        public HText vitText;
        public UserEvent cheque;
        public UserEvent cash;
        public UserEvent vit;
        public UserEvent business;
        public UserEvent task;
        public UserEvent signin;
        public UserEvent LvClick;
        public HText lv;
        public HText lvexp;
        /// <summary>
        /// Level detail panel that slides in on press and out on release or leave.
        /// </summary>
        public UIElement lvInfo;
        public HImage lvprogress;
        public HImage lvbg;
        public UserEvent steeing;

        //双倍
        public UserEvent adbt;
        /// <summary>
        /// Timer badge for double earnings. It is visible only while a countdown is running, and
        /// adText shows its mm:ss label.
        /// </summary>
        public UserEvent adbtOn;
        public HText adText;
    }
}
