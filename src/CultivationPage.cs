using System;
using System.Collections.Generic;
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIEvent;
using huqiang.UIModel;
using LitJson;
using UnityEngine;

//Auto created by HGUITool, do not edit. See document for more details.
public class CultivationPage : UIPage
{
    List<GameObject> SceneFurnitures = new List<GameObject>();
    List<CultivationWindow.Cultivation> cultivations = new List<CultivationWindow.Cultivation>();
    List<SpeedUpWindow.SpeedUpY> speedUpYs = new List<SpeedUpWindow.SpeedUpY>();
    private class View
    {
        public GestureEvent SceneInteractive;
        public UserEvent CultivationBtn;
        public UserEvent MagicalCreaturesBtn;
        public UserEvent RestaurantBtn;
        public UserEvent YokaBtn;
        public UserEvent ExploreBtn;
        public UserEvent toolBtn;
        public UIElement mask;
        public HText goldText;
        public HText diamondText;
        public HText vitText;
        public UserEvent cheque;
        public UserEvent cash;
        public UserEvent vit;
        public UserEvent harvestMask;
        public UserEvent LvClick;
        public HText lv;
        public HText lvexp;
        public UIElement lvInfo;
        public HImage lvprogress;
        public HImage lvbg;
        public UserEvent steeing;
    }
    private View view;
    private bool CultivationWindowOpen;//是否打开了商店
    private Vector2 offsetPos;//相机移动偏移值
    private bool DragItem;
    private bool LongPressItem;
    private Transform MapParent;
    private DepotType depotType;//当前的仓库类型
    ShopType shopType = ShopType.PRODUCTION_LINE;//当前商店类型
    MapType mapType = MapType.CANTEEN;
    private int selectWid;
    private bool isScale;//是否缩放相机

    private CultivationWindow cultivationWindow;//反复打开同一界面 界面类型为数据类时不能多次打开
    bool isHarvest;
    Harvest harvest;
    private int mvpid;
    public override void Initial(UIElement parent, object dat = null)
    {
        base.Initial(parent, dat);
        CultivationWindowOpen = false;//修正不请求数据就UI打开

        view = LoadUI<View>("baseUI", "CultivationPage");
        MapParent = new GameObject("MapParent").transform;
        view.harvestMask.Context.activeSelf = false;
        view.mask.activeSelf = false;

        view.steeing.Click = (o, e) =>
        {
            new SetingWindow().Initial(Main.parent, this);
        };

        view.RestaurantBtn.Click = (o, e) =>
          {
              JumpRestaurant();
          };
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
                    PopUpWindow<WithdrawalCardWindow>();
            }
            else
                PopUpWindow<WithdrawalCardWindow>();
        };

        view.ExploreBtn.Click = (o, e) =>
        {
            BgMask.Instance.SetActive(true);
            view.toolBtn.Context.activeSelf = false;
            view.MagicalCreaturesBtn.Context.parent.activeSelf = false;
            view.goldText.parent.parent.activeSelf = false;
            var exr = PopUpWindow<ExploreWindow>();
            exr.Show();
            
        };

        view.MagicalCreaturesBtn.Click = (o, e) =>
           {   //请求编队信息
               Debug.Log("请求编队信息");
               RequestTeam teamreq = new RequestTeam();
               teamreq.id = 1043;
               teamreq.ver = "0.01";
               teamreq.data = new RTeam();
               TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(teamreq));

               RequestGET_MY_ANIMAL mvpReq = new RequestGET_MY_ANIMAL();
               mvpReq.id = 1027;
               mvpReq.ver = "0.01";
               mvpReq.data = new RGET_MY_ANIMAL();
               TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(mvpReq));
           };

        view.CultivationBtn.Click = (o, e) =>
           {
               Debug.Log(111);
               view.goldText.parent.parent.activeSelf = true;
           };

        view.toolBtn.Click = OpenShop;

        view.lvInfo.activeSelf = false;
        view.LvClick.PointerDown = (o, e) =>
        {
            view.lvInfo.localPosition = Vector3.up * 50;
            view.lvInfo.activeSelf = true;
            view.lvInfo.MoveTo(Vector3.zero, 200);
            view.lvbg.MainColor = 3385444608u.ToColor();
            view.lvbg.ColorTo(3385444863u.ToColor(), 200);

            view.lvexp.MainColor = 0.ToColor();
            view.lvexp.ColorTo(255.ToColor(), 200);
            view.lvexp.shadowColor = uint.MaxValue.ToColor();
        };
        view.LvClick.PointerUp = (o, e) =>
        {
            view.lvInfo.localPosition = Vector3.zero;
            view.lvInfo.MoveTo(Vector3.up * 50, 200, false, 0, (oo) => { view.lvInfo.activeSelf = false; });
            view.lvbg.MainColor = 3385444863u.ToColor();
            view.lvbg.ColorTo(3385444608u.ToColor(), 200);

            view.lvexp.MainColor = 255.ToColor();
            view.lvexp.ColorTo(0.ToColor(), 200);
            view.lvexp.shadowColor = 4294967040u.ToColor();
        };
        view.LvClick.PointerLeave = (o, e) =>
        {
            view.lvInfo.localPosition = Vector3.zero;
            view.lvInfo.MoveTo(Vector3.up * 50, 200, false, 0, (oo) => { view.lvInfo.activeSelf = false; });
            view.lvbg.MainColor = 3385444863u.ToColor();
            view.lvbg.ColorTo(3385444608u.ToColor(), 200);

            view.lvexp.MainColor = 255.ToColor();
            view.lvexp.ColorTo(0.ToColor(), 200);
            view.lvexp.shadowColor = 4294967040u.ToColor();
        };

        InitSceneInteraction();

        InitLevel();
        BGMAudioManager.Play("audios.unity3d", "神奇生物-食堂 BGM.mp3");

    }

    public override void Show(object dat = null)
    {
        base.Show(dat);
        InitLevel();
        BGMAudioManager.Play("audios.unity3d", "神奇生物-食堂 BGM.mp3");
    }

    private void InitLevel()
    {
        UIJump.JumpBack?.Invoke();
        view.lv.Text = UserInfo.Instance.userData.data.accountData.level.ToString();
        view.lvexp.Text = $"Exp: {UserInfo.Instance.userData.data.accountData.exp}/{UserInfo.Instance.userData.data.accountData.totalExp}";
        view.lvprogress.FillAmount = (float)UserInfo.Instance.userData.data.accountData.exp / UserInfo.Instance.userData.data.accountData.totalExp;
    }

    public void OpenShop(UserEvent user, UserAction userAction)
    {
        if (CultivationWindowOpen == false)
        {
            Debug.Log("打开商店");
            if (CultivationWindowOpen == false)
            {
                //缓存
                Debug.Log("打开商店");
                RequestaskShopList shopList = new RequestaskShopList();
                shopList.id = 1006;
                shopList.ver = "0.01";
                shopList.data = new ShopData();
                shopList.data.page_num = 1;
                shopList.data.page_size = 999;
                shopList.data.shopType = (int)shopType;
                TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(shopList));
                view.mask.activeSelf = true;
                return;
            }
            cultivationWindow.Hide();
            view.mask.activeSelf = false;
            CultivationWindowOpen = false;
            return;
        }
        cultivationWindow.Hide();
        view.mask.activeSelf = false;
        CultivationWindowOpen = false;
        return;
    }

    void InitSceneInteraction()
    {
        view.SceneInteractive.Click = (o, e) =>
         {
             if (isScale) return;
             SceneInteractive.ItemMove(o.RawPosition);
             SceneInteractive.Production(o.RawPosition);
             SceneInteractive.ClearSelectObjectLongPress();
         };

        view.SceneInteractive.PointerEntry = (o, e) =>
        {
            if (isScale) return;
            DragItem = SceneInteractive.DetectionTarget(o.RawPosition);
            LongPressItem = SceneInteractive.LongPressItem(o.RawPosition);
        };

        view.SceneInteractive.PointerDown = (o, e) =>
         {
             if (isScale)
                 return;
             DragItem = SceneInteractive.DetectionTarget(o.RawPosition);
             LongPressItem = SceneInteractive.LongPressItem(o.RawPosition);
         };

        view.SceneInteractive.PointerLeave = (o, e) =>
        {
            if (isScale)
                return;
            offsetPos = Vector2.zero;
            DragItem = false;
            LongPressItem = false;
            SceneInteractive.ClearSelectObjectLongPress();
        };

        view.SceneInteractive.PointerUp = (o, e) =>
        {
            if (isScale)
                return;
            offsetPos = Vector2.zero;
            DragItem = false;
            LongPressItem = false;
            SceneInteractive.ClearSelectObjectLongPress();
        };
        view.SceneInteractive.Drag = (o, e, v) =>
        {//拖拽建筑移动
            if (isScale)
                return;
            offsetPos += v;
            if (DragItem)
            {
                //拖拽建筑移动
                SceneInteractive.ItemMove(o.RawPosition + offsetPos);
                return;
            }
            //拖拽视角移动 拖拽时取消UI父级更新
            SceneInteractive.DragCamera = true;

            float num = SceneInteractive.sdefaultOrthographicSize / Camera.main.orthographicSize;
            num = (num - 1) / num;
            Vector3 pos = Camera.main.transform.position;
            Vector3 c = Camera.main.ScreenToWorldPoint(pos);

            Vector3 move = pos;
            move.x += v.x;
            move.y += v.y;
            Vector3 delta = Camera.main.ScreenToWorldPoint(move) - c;
            pos.x -= delta.x;
            pos.y -= delta.y;

            float xOffs = -10.125f * Mathf.Abs(num);
            float yOffs = -17.875f * num;
            if (delta.x > 0)
            {
                xOffs = 10.125f * Mathf.Abs(num);
            }

            if (delta.y < 0)
            {
                yOffs = 17.875f * num;
            }
            Debug.Log(pos);
            if (delta.x > 0)
            {
                if (pos.x <= (SceneInteractive.Scene_swidth + xOffs))
                    pos.x = (SceneInteractive.Scene_swidth + xOffs);
            }
            else
            {
                if (pos.x >= (SceneInteractive.swidth + xOffs))
                    pos.x = (SceneInteractive.swidth + xOffs);
            }
            if (delta.y < 0)
            {
                if (pos.y >= (SceneInteractive.shight + yOffs))
                    pos.y = (SceneInteractive.shight + yOffs);
            }
            else
            {
                if (pos.y <= (SceneInteractive.Scene_shight + yOffs))
                    pos.y = (SceneInteractive.Scene_shight + yOffs);
            }

            Camera.main.transform.position = pos;
        };
        view.SceneInteractive.DragEnd = (o, e, v) =>
        {
            if (isScale)
                return;
            SceneInteractive.DragCamera = false;
            offsetPos = Vector2.zero;
            DragItem = false;
            LongPressItem = false;
        };
        view.SceneInteractive.TowFingerMove = (o) =>
        {
            o.PointerLeave=(oo,ee)=> 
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
            float num = -o.DeltaPix;
            float fov = Camera.main.orthographicSize;
            fov += num * Time.deltaTime;
            if (fov > SceneInteractive.smaxOrthographicSize)
            {
                fov = SceneInteractive.smaxOrthographicSize;
            }
            if (fov < SceneInteractive.sminOrthographicSize)
            {
                fov = SceneInteractive.sminOrthographicSize;
            }
            if (Camera.main.orthographicSize == fov)
                isScale = false;
            float num2 = SceneInteractive.sdefaultOrthographicSize / fov;
            Vector3 pos = Camera.main.transform.position;
            if (pos.x >= SceneInteractive.swidth * num2)
            {
                pos.x = SceneInteractive.swidth * num2;
            }
            else if (pos.x <= -SceneInteractive.swidth * num2)
            {
                pos.x = -SceneInteractive.swidth * num2;
            }
            if (pos.y >= SceneInteractive.shight * num2)
            {
                pos.y = SceneInteractive.shight * num2;
            }
            else if (pos.y <= -SceneInteractive.shight * num2)
            {
                pos.y = -SceneInteractive.shight * num2;
            }
            Camera.main.transform.position = pos;
            Camera.main.orthographicSize = fov;
        };
    }


    #region 公共方法

    void BtnForbidden(bool forbid)
    {
        view.CultivationBtn.forbid = forbid;
        view.MagicalCreaturesBtn.forbid = forbid;
        view.RestaurantBtn.forbid = forbid;
        view.YokaBtn.forbid = forbid;
        view.ExploreBtn.forbid = forbid;
    }

    /// <summary>
    /// 切换到三楼食堂场景
    /// 切换指定房间 切换到自己的餐厅
    /// target_account_id :0 切换指定索引room_id .1自己的 
    /// </summary>
    public void JumpRestaurant()
    {
        RequestaskSceneLayout reqask = new RequestaskSceneLayout();
        reqask.id = 1004;
        reqask.ver = "0.01";
        reqask.data = new SceneLayout();
        reqask.data.map_type = 1;
        reqask.data.target_account_id = UserInfo.Instance.userData.data.id;
        mapType = MapType.CANTEEN;
        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(reqask));
        MainScript.Instance.DelaySendMsg(JsonMapper.ToJson(reqask));
    }

    public override void Update(float time)
    {
        base.Update(time);
        if (view.SceneInteractive.Pressed)
        {
            if (LongPressItem)
                SceneInteractive.ItemLongPress(view.SceneInteractive.RawPosition + offsetPos, (DateTime.Now.Ticks - view.SceneInteractive.PressTime) / 10000000f);
        }
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="obj"></param>
    private void InitData(object obj)//
    {
        //初始化仓库建筑
        if (obj != null)
        {
            TaskManagger.Instance.Cmd(2);
            TaskManagger.Instance.Cmd(203);

            SceneFurnitures.Clear();
            List<FurnitureWarehouse> FurnitureWarehouseDatas = obj as List<FurnitureWarehouse>;
            for (int i = 0; i < FurnitureWarehouseDatas.Count; i++)
            {
                //生产建筑物 设置 位置 等级
                CSV tempCSV = ResolvingCSV.ItemTableDataByID(FurnitureWarehouseDatas[i].furnitureId);

                ResolvingCSV.Traversal(FurnitureWarehouseDatas[i].furnitureId);

                var icon = ResolvingCSV.icon;
                var name = ResolvingCSV.Name;
                var price = ResolvingCSV.price;
                var id = ResolvingCSV.ItemId;
                var dir = ResolvingCSV.rotate;
                var type = ResolvingCSV.type;

                //根据资源拖放实例化
                GameObject g = ElementAsset.LoadAssets<GameObject>("prefabs.unity3d", icon);
                if (g != null)
                {
                    GameObject buildObject = GameObject.Instantiate(g);


                    SceneFurnitures.Add(buildObject);
                    if (buildObject.transform.Find("TheWallpaper") != null)
                    {
                        buildObject.name = "Wallpaper";
                    }
                    else if (buildObject.transform.Find("TheFloor") != null)
                    {
                        buildObject.name = "Floor";
                    }
                    else
                    {
                        buildObject.name = g.name;
                    }

                    Vector2 pos = Vector2.zero;
                    pos.x = (float)FurnitureWarehouseDatas[i].x;
                    pos.y = (float)FurnitureWarehouseDatas[i].y;
                    
                    buildObject.transform.rotation = Quaternion.identity;
                    buildObject.transform.position = pos;

                    Transform dataModel = buildObject.transform.Find("Data");
                    Vector3 data = dataModel.position;
                    data.x = FurnitureWarehouseDatas[i].furnitureId;
                    data.y = FurnitureWarehouseDatas[i].wid;
                    if (FurnitureWarehouseDatas[i].lineData != null)
                        data.z = FurnitureWarehouseDatas[i].lineData.level;
                    dataModel.transform.localPosition = data;

                    if (FurnitureWarehouseDatas[i].lineData != null)
                    {
                        Transform Countdown = buildObject.transform.Find("Countdown/Canvas/countdownText");
                        if (Countdown != null)
                        {
                            long temp = GetTimeStamp();
                        

                            UnityEngine.UI.Text countdownText = Countdown.GetComponent<UnityEngine.UI.Text>();
                            CountDown countDown = Countdown.GetComponent<CountDown>();
                            if (countDown != null)
                            {
                                countDown.working = FurnitureWarehouseDatas[i].lineData.woking;
                                if (countDown.working == 1)
                                {
                                    if (temp < FurnitureWarehouseDatas[i].lineData.overTime)
                                    {
                                        long over =  FurnitureWarehouseDatas[i].lineData.overTime - temp;

                                        countdownText.text = over.ToString();
                                        if (countDown != null)
                                            countDown.SetTime((int)over);

                                        Debug.Log("时间  ：  " + over);
                                    }
                                    
                                }
                                else if (countDown.working == 2)
                                {
                                    if (temp < FurnitureWarehouseDatas[i].lineData.levelTime)
                                    {
                                       long over = FurnitureWarehouseDatas[i].lineData.levelTime - temp;

                                        countdownText.text = over.ToString();
                                        if (countDown != null)
                                            countDown.SetTime((int)over);
                                    }
                                }
                                countDown.wokingTime = FurnitureWarehouseDatas[i].lineData.wokingTime;
                            }
                         
                           
                               


                        }
                    }
                }
                else
                {
                    Sprite sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(tempCSV.icon), tempCSV.icon);

                    if (tempCSV.itemType == 15)
                    {
                        GameObject floor = GameObject.Find("TheFloor");
                        floor.transform.Find("Floor").GetComponent<SpriteRenderer>().sprite = sprite;
                        Transform dataModel = floor.transform.Find("Data");
                        Vector3 data = dataModel.position;
                        data.x = FurnitureWarehouseDatas[i].furnitureId;
                        data.y = FurnitureWarehouseDatas[i].wid;
                        dataModel.transform.localPosition = data;
                    }
                    else if (tempCSV.itemType == 16)
                    {
                        GameObject wallpaper = GameObject.Find("TheWallpaper");
                        wallpaper.transform.Find("Wallpaper").GetComponent<SpriteRenderer>().sprite = sprite;
                        Transform dataModel = wallpaper.transform.Find("Data");
                        Vector3 data = dataModel.position;
                        data.x = FurnitureWarehouseDatas[i].furnitureId;
                        data.y = FurnitureWarehouseDatas[i].wid;
                        dataModel.transform.localPosition = data;
                    }
                    else if (tempCSV.itemType == 17)
                    {
                        GameObject doorMat = GameObject.Find("DoorMat");
                        doorMat.transform.Find("Mat").GetComponent<SpriteRenderer>().sprite = sprite;
                        Transform dataModel = doorMat.transform.Find("Data");
                        Vector3 data = dataModel.position;
                        data.x = FurnitureWarehouseDatas[i].furnitureId;
                        data.y = FurnitureWarehouseDatas[i].wid;
                        dataModel.transform.localPosition = data;
                    }
                }

            }
        }

        view.diamondText.Text = (UserInfo.Instance.userData.data.accountData.diamond).ToString();
        view.goldText.Text = (UserInfo.Instance.userData.data.accountData.gold).ToString();
        int Vit = UserInfo.Instance.userData.data.accountData.spirit;
        view.vitText.Text = $"{(Vit > 1000 ? $"{(Vit / 1000f).ToString("F1")}K" : $"{Vit}")}/999";
     
       InitLevel();
    }

    //获取当前的时间戳
    public static long GetTimeStamp()
    {
        return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds * 1000);
    }
    //时间戳转string
    static string LongDateTimeToDateTimeString(string longDateTime)
    {
        long num = Int64.Parse(longDateTime);
        DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        DateTime dt = startTime.AddMilliseconds(num).ToLocalTime();

        return dt.ToString("yyyy-MM-dd HH:mm:ss");
    }

    private void InitDataFurnitures()
    {
    }

    public override bool ChangeLanguage()
    {
        return base.ChangeLanguage();
    }

    public override void Cmd(DataBuffer dat)
    {
        base.Cmd(dat);
    }

    public override T PopUpWindow<T>(object obj = null)
    {
        return base.PopUpWindow<T>(obj);
    }

    public override void Cmd(string cmd, object dat)
    {
        switch (cmd)
        {
            case "InitScene":
                InitData(dat);
                SceneInteractive.IsLongPress = true;
                view.diamondText.Text = (UserInfo.Instance.userData.data.accountData.diamond).ToString();
                view.goldText.Text = (UserInfo.Instance.userData.data.accountData.gold).ToString();
                int Vit = UserInfo.Instance.userData.data.accountData.spirit;
                view.vitText.Text = $"{(Vit > 1000 ? $"{(Vit / 1000f).ToString("F1")}K" : $"{Vit}")}/999";
              
                InitLevel();

                break;
            case "CultivationShop":
                cultivations.Clear();
                List<ListItem2> ListItem2 = dat as List<ListItem2>;
                for (int i = 0; i < ListItem2.Count; i++)
                {
                    CultivationWindow.Cultivation data = new CultivationWindow.Cultivation();
                    CSVShOP shop = ResolvingCSV.ShopTableDataByID(ListItem2[i].shopId);
                    CSV temp = ResolvingCSV.ItemTableDataByID(shop.itemId);
                    data.icon = temp.icon;
                    data.name = temp.name;
                    data.pice = shop.price;
                    data.ItemId = shop.itemId;
                    data.use = ListItem2[i].count;
                    data.dir = temp.rotate;
                    data.type = temp.itemType;
                    data.shopid = ListItem2[i].shopId;
                    cultivations.Add(data);
                }
                cultivationWindow = ShowPopWindow<CultivationWindow>(cultivations, Main);
                CurrentPage.currentPop.Cmd("OpenCultivationWindow", cultivations);
                CultivationWindowOpen = true;
                break;
            case "ADDSceneFurnitures":
                SceneFurnitures.Add((dat as Transform).gameObject);
                break;
            case "OpenSpeepWindows":
                SpeedUpWindow speedUp = ShowPopWindow<SpeedUpWindow>(dat, Main);

                speedUp.InitSpeedUpWindow(dat);

                RequestaskShopList shopList = new RequestaskShopList();
                shopList.id = 1006;
                shopList.ver = "0.01";
                shopList.data = new ShopData();
                shopList.data.page_num = 1;
                shopList.data.page_size = 999;
                shopList.data.shopType = (int)ShopType.SPEED_UP;
                CurrentPage.Cmd("SetShopType", ShopType.SPEED_UP);
                TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(shopList));
                shopType = ShopType.SPEED_UP;
                Debug.Log("qwertyuikl");
                InitLevel();
                break;
            case "refreshUIaccountData":
                { var temp=dat as UserInfo.AccountData;
                view.goldText.Text = temp.gold.ToString();
                view.diamondText.Text = temp.diamond.ToString();
                view.vitText.Text = $"{(temp.spirit > 1000 ? $"{(temp.spirit / 1000f).ToString("F1")}k" : $"{temp.spirit}")}/999";
                }
                break;
            case "TipWindow":
                TipWindow tip = new TipWindow();
                tip.Initial(Main, this, dat as string);
                SceneInteractive.tips.Add(tip);
                break;
            case "SetWid":
                selectWid = (int)dat;
                break;
            case "TipWindowData":
                UIBase window = new TipWindow();
                TipWindowData tipWindowData = dat as TipWindowData;
                window.Initial(Main, this, tipWindowData.data);
                window.Cmd("pos", tipWindowData.pos);
                break;
            case "JumpRestaurant":
                JumpRestaurant();
                break;
            case "隐藏UI":
                view.toolBtn.Context.activeSelf = (bool)dat;
                view.MagicalCreaturesBtn.Context.parent.activeSelf = (bool)dat;
                view.goldText.parent.parent.activeSelf = (bool)dat;
                break;
            case "toolbg":
                BtnForbidden(!(bool)dat);
                break;
            case "mask":
                view.mask.activeSelf = (bool)dat;
                break;

            case "HARVEST_FARM":
                harvest = dat as Harvest;
                if (isHarvest)
                {
                    GetItemWindow w = new GetItemWindow();
                    w.Initial(huqiang.UIModel.UIPage.CurrentPage.Parent, huqiang.UIModel.UIPage.CurrentPage);
                    w.Show(harvest);
                    isHarvest = false;
                    view.harvestMask.Context.activeSelf = false;
                    TaskManagger.Instance.Cmd(208);
                }
              
             
                
                break;
            case "EnterHarvest":
                isHarvest = false;
                view.harvestMask.Context.activeSelf = true;
                break;
            case "EixtHarvest":
                isHarvest = true;
                if (harvest!=null)
                {
                    GetItemWindow w = new GetItemWindow();
                    w.Initial(huqiang.UIModel.UIPage.CurrentPage.Parent, huqiang.UIModel.UIPage.CurrentPage);
                    w.Show(harvest);
                    isHarvest = false;
                    view.harvestMask.Context.activeSelf = false;
                }
                harvest = null;
                break;
            case "OpenShop":
                OpenShop(null, null);
                break;
            case "SetShopType":
                shopType = (ShopType)dat;
                break;
            case "FightLevelBtn":
                //请求编队信息
                RequestTeam teamreq = new RequestTeam();
                teamreq.id = 1043;
                teamreq.ver = "0.01";
                teamreq.data = new RTeam();
                TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(teamreq));

                RequestGET_MY_ANIMAL mvpReq = new RequestGET_MY_ANIMAL();
                mvpReq.id = 1027;
                mvpReq.ver = "0.01";
                mvpReq.data = new RGET_MY_ANIMAL();
                TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(mvpReq));
                MainScript.Instance.DelaySendMsg(JsonMapper.ToJson(mvpReq));
                mvpid = (int)dat;
                ArmedfWindow.FightLevelBtnCallback = FightLevelBtnBack;
                break;
            case "FightEquipBtn":
                //请求编队信息
                RequestTeam teamreq2 = new RequestTeam();
                teamreq2.id = 1043;
                teamreq2.ver = "0.01";
                teamreq2.data = new RTeam();
                TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(teamreq2));

                RequestGET_MY_ANIMAL mvpReq2 = new RequestGET_MY_ANIMAL();
                mvpReq2.id = 1027;
                mvpReq2.ver = "0.01";
                mvpReq2.data = new RGET_MY_ANIMAL();
                TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(mvpReq2));
                MainScript.Instance.DelaySendMsg(JsonMapper.ToJson(mvpReq2));
               
                mvpid = (int)dat;
                ArmedfWindow.FightEquipBtnCallback = FightEquipBtnBack;
                break;

        }
    }
    void FightLevelBtnBack()
    {
        //打开战斗界面  
        if (currentPop != null)
        {
            currentPop.Cmd("FightLevel", mvpid);
        }



    }
    void FightEquipBtnBack()
    {

        if (currentPop != null)
        {
            currentPop.Cmd("OpenFightEquip", mvpid);
        }


    }
    public override void Cmd(int cmd, object dat)
    {
        switch (cmd)
        {
            case 2004:
                {
                    switch (mapType)
                    {
                        case MapType.CANTEEN:
                            {
                                ReceiveScene receiveScene = JsonMapper.ToObject<ReceiveScene>(dat as string);
                                void wm()
                                {
                                    try
                                    {
                                        //签收成功 加载所有的家具 和信息
                                        BgMask.Instance.SetActive(false);
                                        UIPage.LoadPage<CanteenPage>(receiveScene.data.furnitureWarehouses);
                                        CurrentPage.Cmd("InitScene", receiveScene);
                                    }
                                    catch (Exception)
                                    {
                                        MainScript.Instance.ReStartLoadModels();
                                        //签收成功 加载所有的家具 和信息
                                        BgMask.Instance.SetActive(false);
                                        UIPage.LoadPage<CanteenPage>(receiveScene.data.furnitureWarehouses);
                                        CurrentPage.Cmd("InitScene", receiveScene);
                                    }
                                }
                                CurrentPage.PopUpWindow<LoadingWindow>();
                                MainScript.Instance.StartCoroutine("Canteen", (System.Action)wm);
                                break;
                            }
                        case MapType.CULTIVATION:
                            Camera.main.orthographicSize = SceneInteractive.sdefaultOrthographicSize;
                            InitData(dat);
                            view.diamondText.Text = (UserInfo.Instance.userData.data.accountData.diamond).ToString();
                            view.goldText.Text = (UserInfo.Instance.userData.data.accountData.gold).ToString();
                            int sceneVit = UserInfo.Instance.userData.data.accountData.spirit;
                            view.vitText.Text = $"{(sceneVit > 1000 ? $"{(sceneVit / 1000f).ToString("F1")}K" : $"{sceneVit}")}/999";
                            InitLevel();
                            break;
                    }
                    break;
                }

            case 2012:
                FactoryData factory = dat as FactoryData;
                for (int i = 0; i < SceneFurnitures.Count; i++)
                {
                    if (SceneFurnitures[i].transform.Find("Data").localPosition.y == factory.data.factory.wid)
                    {
                        CountDown countDown = SceneFurnitures[i].transform.Find("Countdown/Canvas/countdownText").GetComponent<CountDown>();
                        if (countDown != null)
                        {
                            //存储时间戳 
                            countDown.working = 1;
                            countDown.wokingTime = factory.data.factory.wokingTime;
                            countDown.SetTime(factory.data.factory.wokingTime);
                        }
                        break;
                    }
                }
                break;
            case 2013:
                SceneFurnituresSet((int)dat);
                break;
            case 2030:
                speedUpYs.Clear();
                List<CultivationMessage.SpeedUpData> ShopData = dat as List<CultivationMessage.SpeedUpData>;
                for (int i = 0; i < ShopData.Count; i++)
                {
                    SpeedUpWindow.SpeedUpY shopItemData = new SpeedUpWindow.SpeedUpY();
                    CSVShOP shop = ResolvingCSV.ShopTableDataByID(ShopData[i].shopId);

                    CSV temp = ResolvingCSV.ItemTableDataByID(shop.itemId);
                    shopItemData.icon = temp.icon;
                    shopItemData.name = temp.name;
                    shopItemData.pice = shop.price;
                    shopItemData.ItemId = shop.itemId;
                    shopItemData.type = temp.itemType;
                    shopItemData.shopid = ShopData[i].shopId;
                    shopItemData.count = ShopData[i].count;

                    speedUpYs.Add(shopItemData);
                }
                Debug.Log(currentPop);
                currentPop.Cmd(2030, speedUpYs);
                break;
            case 2033://加速响应
                ReSpeedUp spedUp = dat as ReSpeedUp;
                for (int i = 0; i < SceneFurnitures.Count; i++)
                {
                    UnityEngine.Debug.Log(SceneFurnitures[i]);
                    Transform dataTransform = SceneFurnitures[i].transform.Find("Data");
                    if (dataTransform != null)
                    {
                        if (dataTransform.localPosition.y == spedUp.data.wId)//生产
                        {
                            CountDown countDown = SceneFurnitures[i].transform.Find("Countdown/Canvas/countdownText").GetComponent<CountDown>();
                            if (countDown != null)
                            {
                                //存储时间戳 
                                if (spedUp.data.speedType == 1)//升级
                                {
                                    countDown.SetTime(spedUp.data.time);
                                    countDown.working = 2;
                                }
                                else if (spedUp.data.speedType == 2)
                                {
                                    countDown.SetTime(spedUp.data.time);
                                    countDown.working = 1;
                                }
                            }
                            break;
                        }
                    }

                }
                break;
            case 2007://工厂 和仓库 都在这建造响应
                ReceiveBuyUPDATE_LAYOUT buyUPDATE = JsonMapper.ToObject<ReceiveBuyUPDATE_LAYOUT>(dat as string);
                Debug.Log("购买完成");
                SceneInteractive.SelectObjectDataSave(buyUPDATE);
                SceneInteractive.isByn = false;
                SceneInteractive.CancelSelect(false);
                break;
            case 2006://购买完响应 进入商城界面响应
                RefreshShopList(dat);
                break;
            case 2009:
                CurrentPage.PopUpWindow<WarehouseWindow>();
                CurrentPage.currentPop.Cmd(2009, dat);
                break;
            case 2043://updateAccount 刷新ui
                view.goldText.parent.parent.activeSelf = true;
                view.toolBtn.Context.activeSelf = (bool)dat;
                view.MagicalCreaturesBtn.Context.parent.activeSelf = (bool)dat;
                break;
            case 3008:
                view.diamondText.Text = (UserInfo.Instance.userData.data.accountData.diamond).ToString();
                view.goldText.Text = (UserInfo.Instance.userData.data.accountData.gold).ToString();
                int Vit = UserInfo.Instance.userData.data.accountData.spirit;
                view.vitText.Text = $"{(Vit > 1000 ? $"{(Vit / 1000f).ToString("F1")}K" : $"{Vit}")}/999";
               
                InitLevel();
                break;
            case 2005:
            case 2008:
            case 2010:
            case 2011:
                break;
        }
    }

    public void SceneFurnituresSet(int wid)
    {
        for (int i = 0; i < SceneFurnitures.Count; i++)
        {
            if (SceneFurnitures[i].transform.Find("Data").localPosition.y == wid)
            {
                CountDown countDown = SceneFurnitures[i].transform.Find("Countdown/Canvas/countdownText").GetComponent<CountDown>();
                if (countDown != null)
                {
                    //存储时间戳 
                    countDown.SetTime(0);
                    countDown.working = 0;
                }
                break;
            }
        }
    }

    public void RefreshShopList(object obj)
    {
        if (obj != null)
        {
            ReceiveShopList shopList = JsonMapper.ToObject<ReceiveShopList>(obj as string);
            switch (shopType)
            {
                case ShopType.MYSTICAL:
                case ShopType.BUILDING_MATERIALS:
                case ShopType.DOORMATS:
                    break;
                case ShopType.NORMAL:
                case ShopType.FURNITURE:
                case ShopType.KITCHENWARE:
                case ShopType.PRODUCTION_LINE:
                case ShopType.FLOOR:
                case ShopType.WALLPAPER:
                case ShopType.FARM_FLOOR:
                case ShopType.FARM_WALLPAPER:
                    cultivations.Clear();
                    List<ShopItem> ShopData = shopList.data.list;
                    for (int i = 0; i < ShopData.Count; i++)
                    {
                        CultivationWindow.Cultivation data = new CultivationWindow.Cultivation();
                        CSVShOP shop = ResolvingCSV.ShopTableDataByID(ShopData[i].shopId);
                        Debug.Log(ShopData[i].shopId);
                        CSV temp = ResolvingCSV.ItemTableDataByID(shop.itemId);
                        data.icon = temp.icon;
                        data.name = temp.name;
                        data.pice = shop.price;
                        data.ItemId = shop.itemId;
                        data.use = ShopData[i].count;
                        data.dir = temp.rotate;
                        data.type = temp.itemType;
                        data.shopid = ShopData[i].shopId;
                        data.shopType = (ShopType)shop.shopType;
                        cultivations.Add(data);
                    }
                    cultivationWindow = PopUpWindow<CultivationWindow>(cultivations);
                    CurrentPage.currentPop.Cmd("OpenCultivationWindow", cultivations);
                    CultivationWindowOpen = true;
                    break;
                case ShopType.SPEED_UP:
                    speedUpYs.Clear();
                    List<ShopItem> SpeedUpShopData = shopList.data.list;
                    for (int i = 0; i < SpeedUpShopData.Count; i++)
                    {
                        SpeedUpWindow.SpeedUpY shopItemData = new SpeedUpWindow.SpeedUpY();
                        CSVShOP shop = ResolvingCSV.ShopTableDataByID(SpeedUpShopData[i].shopId);

                        CSV temp = ResolvingCSV.ItemTableDataByID(shop.itemId);
                        shopItemData.icon = temp.icon;
                        shopItemData.name = temp.name;
                        shopItemData.pice = shop.price;
                        shopItemData.ItemId = shop.itemId;
                        shopItemData.type = temp.itemType;
                        shopItemData.shopid = SpeedUpShopData[i].shopId;
                        shopItemData.count = SpeedUpShopData[i].count;

                        speedUpYs.Add(shopItemData);
                    }
                    Debug.Log(currentPop);
                    SpeedUpWindow.CountDownWid speedUpData = new SpeedUpWindow.CountDownWid();
                    speedUpData.wid = selectWid;
                    speedUpData.speedType = (int)FactoryType.SPEED_DEE;  //加速
                    currentPop.Cmd("OpenSpeedUp", speedUpData);
                    currentPop.Cmd(2006, speedUpYs);
                    break;
            }
        }
    }
    #endregion
}
