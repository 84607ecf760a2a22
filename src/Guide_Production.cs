/*
 * Runs a step-by-step tutorial popup for the production tutorial stages. Each stage shows one or
 * more of ten task panels, with a looping hand animation over the button to press. Button handlers
 * either send JSON requests through TcpScoketControll or send page commands and numeric step codes
 * to TaskManagger. TaskManagger answers by calling Cmd("stage" or "ChangerStage", code), which
 * selects the next panel. Several handlers read the scene object "product_0" and use the integer
 * part of its "Data" child's local y position as the workshop id.
 */
using huqiang;
using huqiang.UIEvent;
using huqiang.Core.HGUI;
using huqiang.Core.UIComponentData;
using huqiang.UIModel;
using huqiang.Data;
using UnityEngine;
using LitJson;
using huqiang.Core.MapData;

public class Guide_Production : PopWindow
{
    /// <summary>
    /// Filled by LoadUI in Initial; every other member reads it, so nothing here may run before
    /// Initial.
    /// </summary>
    View view;
    /// <summary>
    /// The base call comes first, then the view loads, then InitData, because InitData and the
    /// handler wiring both read view fields.
    /// </summary>
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "Guide_Production");
        InitData();
        view.GotoTask.Click = GotoTask;
        view.handclick.Click = JumpCultivation;
        view.production.Click = Production;
        view.speed.Click = Speed;
        view.speedup.Click = SpeedUp;
        view.closespeed.Click = CloseSpeed;//关闭加速机
        view.harvest.Click = HarvestClick;//收获
        view.RestaurantBtn.Click = RestaurantBtn;//餐厅
        view.taskBtn.Click = TaskBtnClick;//任务 
        view.getaward.Click = GetAwardClick;//领取奖励
    }


    /// <summary>
    /// Hides all ten task panels so the stage that follows can show just its own.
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
    }
    /// <summary>
    /// Show runs InitData again, so a re-shown window starts with every panel hidden and starts
    /// another hand movement chain on hand1.
    /// </summary>
    public override void Show(object obj = null)
    {
        base.Show(obj);
        InitData();
    }
    /// <summary>
    /// Resets the popup to its first look: no task panel visible, the "touchIt" frames playing on
    /// guide1, and hand1 bobbing.
    /// </summary>
    void InitData()
    {
        TaskColseAll();
        Sprite[] ss = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
        AnimationExtand.Play(view.guide1, ss);
        HandMove(view.hand1, view.hand1.localPosition + Vector3.up * 20 + Vector3.right * 10);
    }
    //跳转到任务页面
    void GotoTask(UserEvent user, UserAction userAction)
    {
        // The popup is hidden before step 202 is sent, so the stage window TaskManagger then opens
        // is not covered by this one.
        UIPage.CurrentPage.HidePopWindow();
        TaskManagger.Instance.Cmd(202);
    }
    //跳转到养殖区
    void JumpCultivation(UserEvent user, UserAction userAction)
    {
        Debug.Log("跳转养殖区");
        // The mask is turned off and the page UI hidden before the panels close, so the breeding
        // area is left in full view.
        BgMask.Instance.SetActive(false);
        UIPage.CurrentPage.Cmd("JumpCultivation", null);
        UIPage.CurrentPage.Cmd("隐藏UI", true);
        TaskColseAll();
    }
    //生产
    void Production(UserEvent user, UserAction userAction)
    {
        // GameObject.Find only returns active objects, so "product_0" must exist and be active, or
        // the next line throws.
        var tran = GameObject.Find("product_0");
        var data = tran.transform.Find("Data");
        var countdown = tran.transform.Find("Countdown/Canvas/countdownText").GetComponent<CountDown>();
        // working 0 sends request 1012 to start production. working 1 with time left opens the
        // speed-up window and sends step 205. Any other case sends request 1013, the same request
        // HarvestClick sends.
        if (countdown.working == 0)
        {
            RequestFeed goodInfo = new RequestFeed();
            goodInfo.id = 1012;
            goodInfo.ver = "0.01";
            goodInfo.data = new Feed();
            // The float is truncated by the cast, so a y of 3.9 gives wId 3.
            goodInfo.data.wId = (int)data.localPosition.y;
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(goodInfo));
        }
        else if (countdown.working == 1 && countdown.GetTime() > 0)
        {
            // Holds the same wid, countdown and speedType 2 that Speed builds, so both paths open
            // the same window.
            SpeedUpWindow.CountDownWid wid = new SpeedUpWindow.CountDownWid();
            wid.wid = (int)data.localPosition.y;
            wid.countDown = countdown;
            wid.speedType = 2;
            UIPage.CurrentPage.Cmd("OpenSpeepWindows", wid);
            TaskManagger.Instance.Cmd(205);
        }
        else
        {
            RequestFeed goodInfo1 = new RequestFeed();
            goodInfo1.id = 1013;
            goodInfo1.ver = "0.01";
            goodInfo1.data = new Feed();
            goodInfo1.data.wId = (int)data.localPosition.y;
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(goodInfo1));
        }

    }
    //打开加速机
    void Speed(UserEvent user, UserAction userAction)
    {
        // Opens the speed-up window without checking countdown.working, unlike Production.
        var tran = GameObject.Find("product_0");
        var data = tran.transform.Find("Data");
        var countdown = tran.transform.Find("Countdown/Canvas/countdownText").GetComponent<CountDown>();

        SpeedUpWindow.CountDownWid wid = new SpeedUpWindow.CountDownWid();
        wid.wid = (int)data.localPosition.y;
        wid.countDown = countdown;
        wid.speedType = 2;
        UIPage.CurrentPage.Cmd("OpenSpeepWindows", wid);
        TaskManagger.Instance.Cmd(205);
    }
    //加速
    void SpeedUp(UserEvent user, UserAction userAction)
    {
        var tran = GameObject.Find("product_0");
        var data = tran.transform.Find("Data");
        var countdown = tran.transform.Find("Countdown/Canvas/countdownText").GetComponent<CountDown>();

        // Built only to carry wid and speedType into the request below; it is never passed to the
        // page.
        SpeedUpWindow.CountDownWid wid = new SpeedUpWindow.CountDownWid();
        wid.wid = (int)data.localPosition.y;
        wid.countDown = countdown;
        wid.speedType = 2;

        RequestSPEED_UP speedUp = new RequestSPEED_UP();
        speedUp.id = 1033;
        speedUp.ver = "0.01";
        speedUp.data = new SPEED_UP();
        speedUp.data.wId = wid.wid;
        // The request always names speed card 13001001 and speed type 2.
        speedUp.data.speedCardId = 13001001;
        speedUp.data.speedType = wid.speedType;
        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(speedUp));
    }
    //关闭加速机
    void CloseSpeed(UserEvent user, UserAction userAction)
    {
        //控制引导下一步
        UIPage.CurrentPage.HidePopWindow();
        // Step 207 moves the tutorial on to the harvest part.
        TaskManagger.Instance.Cmd(207);
    }
    //收获所有产品
    void HarvestClick(UserEvent user, UserAction userAction)
    {
        // Panel 7 is hidden at once, before any server reply, so a second tap on the panel is not
        // possible.
        view.task007.activeSelf = false;
        var tran = GameObject.Find("product_0");
        var data = tran.transform.Find("Data");
        RequestFeed goodInfo1 = new RequestFeed();
        goodInfo1.id = 1013;
        goodInfo1.ver = "0.01";
        goodInfo1.data = new Feed();
        goodInfo1.data.wId = (int)data.localPosition.y;
        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(goodInfo1));
    }
    //去餐厅
    void RestaurantBtn(UserEvent user, UserAction userAction)
    {
        // Disposed first, so this window's sprite animations are stopped and the tips are hidden
        // before the page switches to the restaurant.
        Dispose();
        UIPage.CurrentPage.Cmd("JumpRestaurant", null);
    }
    //任务
    void TaskBtnClick(UserEvent user, UserAction userAction)
    {
        UIPage.CurrentPage.Cmd("TaskClick", null);
        TaskManagger.Instance.Cmd(210);
    }
    //领取奖励
    void GetAwardClick(UserEvent user, UserAction userAction)
    {
        // GetItem works as a one-shot latch. It is set only after the send, and while it stays
        // true, further taps send nothing. The award requested is always task 10002.
        if (!TaskManagger.Instance.GetItem)
        {
            RequestGetTaskAward goodInfo = new RequestGetTaskAward();
            goodInfo.id = InterfaceID.RECEIVE_REWARD;
            goodInfo.ver = "0.01";
            goodInfo.data = new TaskID();
            goodInfo.data.id = 10002;
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(goodInfo));
            TaskManagger.Instance.GetItem = true;
        }
    }
    /// <summary>
    /// Moves the image to vector, then calls itself from the completion callback with a new target.
    /// num steps through 1, 2, 3, 4, 0, 1 and so on. Cases 0 to 3 shift the target by (+10,+20),
    /// (-10,+20), (-10,-20) and (+10,-20). These add up to zero, so the hand circles without
    /// drifting. When num is 4, no case matches, so the move goes to the same spot and acts as a
    /// pause. The chain has no exit condition of its own.
    /// </summary>
    void HandMove(HImage image, Vector3 vector, int num = 1)
    {
        AnimationExtand.MoveTo(image, vector, 100, false, 0, (o) =>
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
            // The test is num > 3 rather than num == 3, so the value 4 is reached before the reset
            // to 0.
            if (num > 3)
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
    public override bool ChangeLanguage()
    {
        return base.ChangeLanguage();
    }
    /// <summary>
    /// Builds layout-and-purchase request 1007. It places item 14001001 at (10,12) with direction 0
    /// and in-use flag 1 on map type 2, and buys one of shop entry 50001. The account id comes from
    /// UserInfo, so user data must already be loaded.
    /// </summary>
    void BuyShop()
    {
        RequestBuyUPDATE_LAYOUT buyUPDATE_LAYOUT = new RequestBuyUPDATE_LAYOUT();
        buyUPDATE_LAYOUT.id = 1007;
        buyUPDATE_LAYOUT.ver = "0.01";
        buyUPDATE_LAYOUT.data = new FurnitureDisplay();
        buyUPDATE_LAYOUT.data.furnitureWarehouse = new FurnitureWarehouse();
        buyUPDATE_LAYOUT.data.furnitureWarehouse.accountId = UserInfo.Instance.userData.data.id;
        buyUPDATE_LAYOUT.data.map_type = 2;
        // Both lookups are read without a null check, so the ids must exist in the CSV tables.
        CSV CSVItemOne = ResolvingCSV.ItemTableDataByID(14001001);
        CSVShOP csvShOP = ResolvingCSV.ShopTableDataByID(50001);
        buyUPDATE_LAYOUT.data.furnitureWarehouse.wid = 0;
        buyUPDATE_LAYOUT.data.furnitureWarehouse.x = 10;
        buyUPDATE_LAYOUT.data.furnitureWarehouse.y = 12;
        buyUPDATE_LAYOUT.data.furnitureWarehouse.furnitureId = CSVItemOne.id;
        buyUPDATE_LAYOUT.data.furnitureWarehouse.furnitureType = CSVItemOne.itemType;
        buyUPDATE_LAYOUT.data.furnitureWarehouse.dir = 0;
        buyUPDATE_LAYOUT.data.buyReq = new BuyReq();
        buyUPDATE_LAYOUT.data.buyReq.shopId = csvShOP.id;
        buyUPDATE_LAYOUT.data.buyReq.buyNum = 1;
        buyUPDATE_LAYOUT.data.buyReq.shopType = csvShOP.shopType;
        buyUPDATE_LAYOUT.data.furnitureWarehouse.isUse = 1;
        var json = JsonMapper.ToJson(buyUPDATE_LAYOUT);
        Debug.Log(json);
        TcpScoketControll.Instance.SendStringMessage(json);
    }
    public override void Cmd(DataBuffer dat)
    {
        base.Cmd(dat);
    }

    /// <summary>
    /// Only the guide1 sprite animation is stopped here; the hand movement chains are left
    /// untouched.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        var heatuAni1 = view.guide1.FindSpritesAni();
        if (heatuAni1 != null)
            heatuAni1.Stop();
    }
    public override void Dispose()
    {
        base.Dispose();
        var heatuAni1 = view.guide1.FindSpritesAni();
        if (heatuAni1 != null)
            heatuAni1.Stop();

        var heatuAni2 = view.guide1.FindSpritesAni();
        if (heatuAni2 != null)
            heatuAni2.Stop();

        var heatuAni3 = view.guide2.FindSpritesAni();
        if (heatuAni3 != null)
            heatuAni3.Stop();


        // Walks the list backward, so if Hide removes a tip from SceneInteractive.tips, no entry
        // is skipped.
        for (int i = SceneInteractive.tips.Count - 1; i >= 0; i--)
        {
            SceneInteractive.tips[i].Hide();
        }
    }
    /// <summary>
    /// dat must be a boxed int, or the cast throws. Only codes in the 200s (integer division:
    /// 205/100 is 2, 310/100 is 3) and -1 get past the filter. "stage" replaces this window with a
    /// new one and hands the code on as "ChangerStage". "ChangerStage" maps -1 to 209. Any other
    /// command is ignored.
    /// </summary>
    public override void Cmd(string cmd, object dat)
    {
        base.Cmd(cmd, dat);
        if ((int)dat / 100 != 2 && (int)dat != -1)
            return;
        if (cmd == "stage")
        {
            // This window is disposed before the new instance is made and stored in
            // TaskManagger.curentWindow, so later commands reach the new one.
            Dispose();
            TaskManagger.Instance.curentWindow = new Guide_Production();
            TaskManagger.Instance.curentWindow.Initial(UIPage.CurrentPage.Main.parent, UIPage.CurrentPage);
            TaskManagger.Instance.curentWindow.Cmd("ChangerStage", dat);
            return;
        }
        else if (cmd != "ChangerStage")
        {
            return;
        }
        if ((int)dat == -1)
            dat = 209;
        ChangerStage((int)dat);
    }

    /// <summary>
    /// Stage 20N shows panel taskN and animates guideN and handN. Stages 201 to 206 hide every
    /// panel first. Stages 207 to 210 add their panel on top of those already shown. Codes outside
    /// 201 to 210 do nothing.
    /// </summary>
    void ChangerStage(int index)
    {
        switch (index)
        {
            case 201:
                TaskColseAll();
                view.task001.activeSelf = true;
                // Fades Image001 to opaque white as stage 201 opens.
                AnimationExtand.ColorTo(view.Image001, ((uint)0xffffffff).ToColor(), 1, 50);
                Sprite[] index201 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                AnimationExtand.Play(view.guide1, index201);
                HandMove(view.hand1, view.hand1.localPosition + Vector3.up * 20 + Vector3.right * 10);
                break;
            case 202://跳转任务
                TaskColseAll();
                view.task002.activeSelf = true;
                Sprite[] index202 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                AnimationExtand.Play(view.guide2, index202);
                HandMove(view.hand2, view.hand2.localPosition + Vector3.up * 20 + Vector3.right * 10);
                break;
            case 203://点击列表到达18
                TaskColseAll();
                view.task003.activeSelf = true;
                Sprite[] index203 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                AnimationExtand.Play(view.guide3, index203);
                HandMove(view.hand3, view.hand3.localPosition + Vector3.up * 20 + Vector3.right * 10);
                break;
            case 204:
                TaskColseAll();
                view.task004.activeSelf = true;
                Sprite[] index204 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                AnimationExtand.Play(view.guide4, index204);
                HandMove(view.hand4, view.hand4.localPosition + Vector3.up * 20 + Vector3.right * 10);
                break;
            case 205://点击养殖场点位道具
                TaskColseAll();
                // Panel 5 appears only after the 0.5 camera move has finished, so the hand is
                // positioned over the moved view.
                CameraManager.MainCameraMove(new Vector3(10, 12f, -100f), new Vector3(10, 8f, -100f), 0.5f, () =>
                {
                    view.task005.activeSelf = true;
                    Sprite[] index204 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                    AnimationExtand.Play(view.guide5, index204);
                    HandMove(view.hand5, view.hand5.localPosition + Vector3.up * 20 + Vector3.right * 10);
                });
                // Sets the camera size from the screen aspect ratio against 0.5625. On a 1080x1920
                // screen the ratio is 0.5625, so scr is 12. On a 720x1440 screen the ratio is 0.5,
                // so scr is 12 × 1.0625 = 12.75.
                float scr = 12f * (1 + (0.5625f - Screen.width / (float)Screen.height));
                CameraManager.MainCameraScaleMove(18f, scr, 0.5f, null);
                break;
            case 206://点击生产
                TaskColseAll();
                view.task006.activeSelf = true;
                Sprite[] index205 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                AnimationExtand.Play(view.guide6, index205);
                HandMove(view.hand6, view.hand6.localPosition + Vector3.up * 20 + Vector3.right * 10);
                break;
            case 207://点击加速
                view.task007.activeSelf = true;
                Sprite[] index206 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                AnimationExtand.Play(view.guide7, index206);
                HandMove(view.hand7, view.hand7.localPosition + Vector3.up * 20 + Vector3.right * 10);
                break;
            case 208://打开加速机 点击领取奖励
                view.task008.activeSelf = true;
                Sprite[] index207 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                AnimationExtand.Play(view.guide8, index207);
                HandMove(view.hand8, view.hand8.localPosition + Vector3.up * 20 + Vector3.right * 10);
                break;
            case 209://关闭加速机 收获产品
                view.task009.activeSelf = true;
                Sprite[] index208 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                AnimationExtand.Play(view.guide9, index208);
                HandMove(view.hand9, view.hand9.localPosition + Vector3.up * 20 + Vector3.right * 10);
                break;
            case 210://点击任务按钮 
                view.task010.activeSelf = true;
                Sprite[] index209 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                AnimationExtand.Play(view.guide10, index209);
                HandMove(view.hand10, view.hand10.localPosition + Vector3.up * 20 + Vector3.right * 10);
                break;
        }
    }
    /// <summary>
    /// Holds the UI elements that LoadUI fills: ten task panels, the ten buttons wired in Initial,
    /// a guide and hand image pair for each stage, and Image001, which is faded in at stage 201.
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
        public UserEvent GotoTask;
        public UserEvent handclick;
        public UserEvent production;
        public UserEvent speed;
        public UserEvent speedup;
        public UserEvent closespeed;
        public UserEvent harvest;
        public UserEvent RestaurantBtn;
        public UserEvent taskBtn;
        public UserEvent getaward;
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
        public HImage Image001;
    }
}
