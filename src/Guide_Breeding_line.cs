/*
 * A pop-up tutorial window that walks the player through a guided sequence of eight task panels,
 * each with a looping "touch" sprite animation and a bobbing hand image. The current stage is set
 * through Cmd("ChangerStage", n), which hides the other panels, shows panel n and starts that
 * panel's animation and hand loop. A "stage" command replaces this window with a fresh instance
 * stored in TaskManagger.Instance.curentWindow and forwards the stage to it. The buttons send
 * string commands to the current page or its current pop-up and report step numbers to
 * TaskManagger. The reward button sends a JSON request over TCP, and the TaskManagger.GetItem flag
 * keeps it from being sent twice.
 */
using LitJson;
using huqiang;
using huqiang.Data;
using huqiang.UIModel;
using huqiang.UIEvent;
using huqiang.Core.HGUI;
using huqiang.Core.DataStructural;
using UnityEngine;

public class Guide_Breeding_line : PopWindow
{
    /// <summary>
    /// Holds the elements of the loaded layout. ChangerStage pairs panels with images offset by
    /// one: task001 uses guide and hand, task002 uses guide1 and hand1, and so on up to task008
    /// with guide7 and hand7.
    /// </summary>
    class View
    {
        public UIElement task001, task002, task003, task004, task005, task006, task007, task008;

        public HImage guide;
        public HImage hand;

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

        public UserEvent handclick;

        public UserEvent toolBtn,          //工具栏按钮
                         shopBtn,           //商城按钮
                         confirmBtn,        //确定购买按钮
                         toolBtnClose,
                         RestaurantBtn,
                         taskBtn,           //任务按钮
                         getaward;          //领取任务奖励
    }
    View view;
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        // Loads the View from the Guide_Breeding_line layout in the baseUI bundle before InitData
        // runs, because InitData reads view fields.
        view = LoadUI<View>("baseUI", "Guide_Breeding_line");
        InitData();
    }

    /// <summary>
    /// Hides all eight panels. Stages 1 to 6 call this so that only one panel stays visible.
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
    }
 
    public override void Show(object obj = null)
    {
        base.Show(obj);
        // Re-runs the setup on every Show, so panels are hidden again and the click handlers are
        // reassigned each time the window opens.
        InitData();
    }

    void InitData()
    {
        // Hides every panel, yet the stage-1 guide animation and hand loop start below while
        // task001 stays hidden until ChangerStage(1) shows it.
        TaskColseAll();

        var sprites = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
        AnimationExtand.Play(view.guide, sprites, 128, true);
        // The hand's first target is 10 right and 20 up from its current position. Passing num = 1
        // makes the next leg go 10 left and 20 up from there.
        HandMove(view.hand, view.hand.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);

        // Each handler is assigned with =, not +=, so repeated InitData calls replace the handlers
        // instead of stacking them.
        view.handclick.Click = JumpCultivation;//跳转养殖区
        view.toolBtn.Click = ToolBtnClick;//工具栏
        view.shopBtn.Click = ShopBtnClick;//商城按钮
        view.confirmBtn.Click = ConfirmBtnClick;//确认按钮
        view.toolBtnClose.Click = ToolBtnClose;//关闭工具栏
        view.RestaurantBtn.Click = RestaurantBtnClick; //餐厅按钮
        view.taskBtn.Click = TaskBtnClick;//任务按钮
        view.getaward.Click=GetAwardClick;//领取任务

    }

    #region 开始教学

    /// <summary>
    /// 跳转养殖区
    /// </summary>
    /// <param name="user"></param>
    /// <param name="userAction"></param>
    void JumpCultivation(UserEvent user, UserAction userAction)
    {
        Debug.Log("跳转养殖区");
        // Hides the background mask before the page jumps, then hides the page UI and closes every
        // tutorial panel.
        BgMask.Instance.SetActive(false);
        UIPage.CurrentPage.Cmd("JumpCultivation");
        UIPage.CurrentPage.Cmd("隐藏UI", true);

        TaskColseAll();

    }

    void TaskBtnClick(UserEvent user, UserAction userAction)
    {
        UIPage.CurrentPage.Cmd("TaskClick");
        // Reports step 8 to the task manager after the page handles TaskClick.
        TaskManagger.Instance.Cmd(8);
    }

    /// <summary>
    /// 购买成功后领取任务奖励
    /// </summary>
    /// <param name="user"></param>
    /// <param name="userAction"></param>
    void GetAwardClick(UserEvent user, UserAction userAction)
    {
        // GetItem is set straight after the send, so later clicks send nothing even if the server
        // never answers.
        if (!TaskManagger.Instance.GetItem)
        {
            RequestGetTaskAward request = new RequestGetTaskAward();
            request.id = InterfaceID.RECEIVE_REWARD;
            request.ver = "0.01";
            request.data = new TaskID();
            // The request always claims the reward for task id 10001.
            request.data.id = 10001;
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(request));
            TaskManagger.Instance.GetItem = true;
        }      
    }

    /// <summary>
    /// 打开餐厅
    /// </summary>
    /// <param name="user"></param>
    /// <param name="userAction"></param>
    void RestaurantBtnClick(UserEvent user, UserAction userAction)
    {
        UIPage.CurrentPage.Cmd("JumpRestaurant");
    }


    /// <summary>
    /// 关闭工具栏按钮
    /// </summary>
    /// <param name="user"></param>
    /// <param name="userAction"></param>
    void ToolBtnClose(UserEvent user, UserAction userAction)
    {
        // Sends the same OpenShop command as ToolBtnClick, then reports step 6 to the task
        // manager.
        UIPage.CurrentPage.Cmd("OpenShop");
        TaskManagger.Instance.Cmd(6);

    }
    void ConfirmBtnClick(UserEvent user, UserAction userAction)
    {
        //购买请求
        UIPage.CurrentPage.currentPop.Cmd("ConfirmBtnClick");

    }
    void ToolBtnClick(UserEvent user, UserAction userAction)
    {
        UIPage.CurrentPage.Cmd("OpenShop");
    }
    void ShopBtnClick(UserEvent user, UserAction userAction)
    {
        // Builds the purchase description from item row 14001001 and shop row 50001, then hands it
        // to the current pop-up as BuyShopItem.
        CultivationWindow.Cultivation cul = new CultivationWindow.Cultivation();
        CSV csv = ResolvingCSV.ItemTableDataByID(14001001);
        cul.icon = csv.icon;
        cul.ItemId = csv.id;
        cul.name = csv.name;
        CSVShOP cshop = ResolvingCSV.ShopTableDataByID(50001);
        cul.pice = cshop.price;
        cul.shopid = cshop.id;
        cul.shopType = ShopType.PRODUCTION_LINE;
        cul.type = csv.itemType;
        // The item is marked in use (1) with direction 0.
        cul.use = 1;
        cul.dir = 0;
        UIPage.CurrentPage.currentPop.Cmd("BuyShopItem", cul);

    }

    /// <summary>
    /// Moves the image to vector, and when that move finishes, the callback picks the next target
    /// from num and calls HandMove again, so the loop never ends on its own. Starting at p + (10,
    /// 20) with num = 1, the targets run p + (0, 40), then p + (-10, 20), then p. Next num = 4
    /// matches no case, so the hand stays at p for one pass. num then resets to 0, which leads back
    /// to p + (10, 20).
    /// </summary>
    void HandMove(HImage image, Vector3 vector, int num = 1)
    {
        // The fifth argument is the completion callback. vector and num are captured locals, so
        // each recursive call carries its own copies.
        image.MoveTo(vector, 100, false, 0, (av) =>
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
            // The check runs after the switch, so the value 4 is used once with no offset before
            // num wraps to 0.
            if (num > 3)
            { num = 0; }
            else
            {
                num++;
            }

            HandMove(image, vector, num);
        }, true);
    }
    
    public override bool ChangeLanguage()
    {
        return base.ChangeLanguage();
    }
    /// <summary>
    /// Builds a layout-update purchase for the same item and shop rows as ShopBtnClick. It places
    /// one unit at grid x 10, y 12 with direction 0 on map type 2, in use, for the current account
    /// id, then logs the JSON and sends it over TCP.
    /// </summary>
    void BuyShop()
    {
        RequestBuyUPDATE_LAYOUT re = new RequestBuyUPDATE_LAYOUT();
        re.id = 1007;
        re.ver = "0.01";
        re.data = new FurnitureDisplay();
        re.data.furnitureWarehouse = new FurnitureWarehouse();
        re.data.furnitureWarehouse.accountId = UserInfo.Instance.userData.data.id;
        re.data.map_type = 2;

        CSV cSVItem = ResolvingCSV.ItemTableDataByID(14001001);
        CSVShOP shOP = ResolvingCSV.ShopTableDataByID(50001);

        re.data.furnitureWarehouse.wid = 0;
        re.data.furnitureWarehouse.x =10;
        re.data.furnitureWarehouse.y = 12;
        re.data.furnitureWarehouse.furnitureId= cSVItem.id;
        re.data.furnitureWarehouse.furnitureType = cSVItem.itemType;
        re.data.furnitureWarehouse.dir = 0;
        re.data.buyReq = new BuyReq();
        re.data.buyReq.shopId = shOP.id;
        re.data.buyReq.buyNum = 1;
        re.data.buyReq.shopType = shOP.shopType;

        re.data.furnitureWarehouse.isUse = 1;

        string data = JsonMapper.ToJson(re);
        Debug.Log(data);
        TcpScoketControll.Instance.SendStringMessage(data);
    }
    #endregion

    #region

    public override void Cmd(DataBuffer dat)
    {
        base.Cmd(dat);
    }
    public override void Hide()
    {
        base.Hide();
        // Only guide's animation is stopped here. The hand loops and the other guide animations
        // keep their state.
        AnimationExtand.FindSpritesAni(view.guide)?.Stop();
    }
    /// <summary>
    /// Stops the first three guide animations and hides every entry in SceneInteractive.tips.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        AnimationExtand.FindSpritesAni(view.guide)?.Stop();
        AnimationExtand.FindSpritesAni(view.guide1)?.Stop();
        AnimationExtand.FindSpritesAni(view.guide2)?.Stop();

        // Walks the list from the end, which stays correct if Hide removes the entry from the
        // list.
        for (int i=SceneInteractive.tips.Count-1;i>=0;i--)
        {
            SceneInteractive.tips[i].Hide();
        }
    }
    /// <summary>
    /// dat must be a boxed int: the cast throws for null or any other type, even for commands this
    /// switch ignores.
    /// </summary>
    public override void Cmd(string cmd, object dat)
    {
        base.Cmd(cmd, dat);

        // Values above 200 are ignored. For example, Cmd("stage", 250) returns at this check,
        // while Cmd("stage", 3) goes on to the switch.
        if ((int)dat > 200)//此指引只执行200以内的命令
        {
            return;
        }

        switch (cmd)
        {
            // Disposes this window and builds a replacement under the parent of the current page's
            // Main element. It then sends ChangerStage to the new instance, where the value goes
            // through the same 200 check again.
            case "stage":
                {
                    Dispose();
                    TaskManagger.Instance.curentWindow = new Guide_Breeding_line();
                    TaskManagger.Instance.curentWindow.Initial(UIPage.CurrentPage.Main.parent, UIPage.CurrentPage);
                    TaskManagger.Instance.curentWindow.Cmd("ChangerStage", dat);
                }
                break;
            case "ChangerStage":
                {
                // -1 is mapped to stage 7 before switching.
                if((int)dat==-1)
                    {
                        dat = 7;
                    }
                    ChangerStage((int)dat);
                    break;
                }

        }

    }

    /// <summary>
    /// Shows the panel for index 1 to 8 and starts its guide animation and hand loop. Any other
    /// index does nothing.
    /// </summary>
    void ChangerStage(int index)
    {
        switch (index)
        {
            case 1:
                {
                    TaskColseAll();
                    view.task001.activeSelf = true;

                    var sprites = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                    AnimationExtand.Play(view.guide, sprites, 128, true);
                    HandMove(view.hand, view.hand.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                    break;
                }
            case 2:
                {
                    TaskColseAll();
                    view.task002.activeSelf = true;

                    var sprites = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                    AnimationExtand.Play(view.guide1, sprites, 128, true);
                    HandMove(view.hand1, view.hand1.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                    break;
                }
            case 3:
                {
                    TaskColseAll();
                    view.task003.activeSelf = true;

                    var sprites = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                    AnimationExtand.Play(view.guide2, sprites, 128, true);
                    HandMove(view.hand2, view.hand2.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                    break;
                }
            case 4:
                {
                    TaskColseAll();
                    view.task004.activeSelf = true;

                    var sprites = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                    AnimationExtand.Play(view.guide3, sprites, 128, true);
                    HandMove(view.hand3, view.hand3.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                    break;
                }
            case 5:
                {
                    TaskColseAll();
                    view.task005.activeSelf = true;
                    var sprites = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                    AnimationExtand.Play(view.guide4, sprites, 128, true);
                    HandMove(view.hand4, view.hand4.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                    break;
                }
            case 6:
                {
                    TaskColseAll();
                    view.task006.activeSelf = true;
                    var sprites = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                    AnimationExtand.Play(view.guide5, sprites, 128, true);
                    HandMove(view.hand5, view.hand5.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                    break;
                }
            // Stages 7 and 8 do not call TaskColseAll, so panels shown by earlier stages stay
            // visible alongside them.
            case 7:
                {
                    view.task007.activeSelf = true;
                    var sprites = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                    AnimationExtand.Play(view.guide6, sprites, 128, true);
                    HandMove(view.hand6, view.hand6.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                    break;
                }
            case 8:
                {
                    view.task008.activeSelf = true;
                    var sprites = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                    AnimationExtand.Play(view.guide7, sprites, 128, true);
                    HandMove(view.hand7, view.hand7.localPosition + Vector3.up * 20 + Vector3.right * 10, 1);
                    break;
                }
        }
    }
#endregion
}
