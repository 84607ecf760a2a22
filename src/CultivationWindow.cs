/*
 * Runs a pop-up list for buying and placing items, set up mainly for a canteen page and a
 * cultivation page. Tab buttons choose a category; GetShopType maps the tab to a ShopType, which
 * is stored in the static shopType, passed to the current page and turned into a JSON request sent
 * over the TCP socket. Server replies come back through the integer Cmd and, like the string Cmd,
 * end in InitCultivationY, which trims the list at the first level-locked entry and binds it to
 * the ScrollY. ItemUpdate fills each row and attaches a click handler that either sends a layout
 * update or spawns a prefab and hands it to DecorationWindow for placement.
 */
using Fantamal.Data;
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIComposite;
using huqiang.UIEvent;
using huqiang.UIModel;
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static CultivationWindow;

public class CultivationWindow : PopWindow
{
    /// <summary>
    /// Element references returned by LoadUI in Initial; every other member reads it, so Initial
    /// must run first.
    /// </summary>
    View view;
    /// <summary>
    /// Groups the six tab buttons so only one is selected at a time; SelectChanged reads its
    /// previous and current selection.
    /// </summary>
    OptionGroup option;
    /// <summary>
    /// Category of the last list requested by RequestaskShopList; static, so it keeps its value
    /// across instances of the window.
    /// </summary>
    public static ShopType shopType = ShopType.KITCHENWARE;
    /// <summary>
    /// Loads the layout before wiring events, because InitialEvent reads the buttons and the list
    /// from view; the current page is then told "PutObj" with true.
    /// </summary>
    public override void Initial(huqiang.Core.HGUI.UIElement parent, UIBase ui,object obj=null)
    {
        base.Initial(parent, ui,obj);
        view = LoadUI<View>("baseUI", "CultivationWindow");
        InitialEvent(obj);
        UIPage.CurrentPage.Cmd("PutObj", true);
    }
    private void InitialEvent(object obj)
    {
        // Tabs are set up before the list is bound; obj must be a non-null List<Cultivation>,
        // since InitCultivationY reads its Count.
        InitialChat();
        InitCultivationY(obj as List<Cultivation>);
    }
    public override bool ChangeLanguage()
    {
        return base.ChangeLanguage();
    }
    /// <summary>
    /// Registers all six tab buttons and picks the default tab by page type: the third tab on a
    /// canteen page, the first on a cultivation page, and none on any other page.
    /// </summary>
    void InitialChat()
    {
        
        option = new OptionGroup();
        option.AddEvent(view.btn1.userEvent);
        option.AddEvent(view.btn2.userEvent);
        option.AddEvent(view.btn3.userEvent);
        option.AddEvent(view.btn4.userEvent);
        option.AddEvent(view.btn5.userEvent);
        option.AddEvent(view.btn6.userEvent);
        option.SelectChanged = SelectChanged;
        if (UIPage.CurrentPage.GetType() == typeof(CanteenPage))
        {
            option.Selecet = view.btn3.userEvent;
        }
        else if (UIPage.CurrentPage.GetType() == typeof(CultivationPage))
        {
            option.Selecet = view.btn1.userEvent;
        }
    }
    /// <summary>
    /// Restores the look of the tab that lost selection and highlights the new one, then requests
    /// the list for its position.
    /// </summary>
    private void SelectChanged(OptionGroup option, UserAction action)
    {
        // The previous tab's image goes back to the unselected colours and moves 50 right, undoing
        // the 50 left shift it got when it was selected.
        var last = option.LastSelect;
        if (last != null)
        {
            var up = last.Context;
            up.GetComponentInChildren<HImage>().MainColor = 0xFFFFFFCCu.ToColor();
            up.GetComponentInChildren<HImage>().GetComponentInChildren<HImage>().MainColor = 0x595959FFu.ToColor();
            up.GetComponentInChildren<HImage>().localPosition.x += 50;
        }
        var slt = option.Selecet;
        if (slt != null)
        {
            var tg = slt.Context;
            tg.GetComponentInChildren<HImage>().MainColor = 0x74C000FFu.ToColor();
            tg.GetComponentInChildren<HImage>().GetComponentInChildren<HImage>().MainColor = 0xFFffffffu.ToColor();
            tg.GetComponentInChildren<HImage>().localPosition.x -= 50;
            // The button's position from 1 to 6 is the index; GetShopType turns it into a category
            // that depends on the current page.
            if (slt == view.btn1.userEvent)
            {
                RequestaskShopList(1);
            }
            else if (slt == view.btn2.userEvent)
            {
                RequestaskShopList(2);
            }
            else if (slt == view.btn3.userEvent)
            {
                RequestaskShopList(3);
            }
            else if (slt == view.btn4.userEvent)
            {
                RequestaskShopList(4);
            }
            else if (slt == view.btn5.userEvent)
            {
                RequestaskShopList(5);
            }
            else if (slt == view.btn6.userEvent)
            {
                RequestaskShopList(6);
            }
        }
    }
    /// <summary>
    /// The page gets "PutObj" with true on every Show as well as on Initial.
    /// </summary>
    public override void Show(object obj = null)
    {
        base.Show(obj);
        UIPage.CurrentPage.Cmd("PutObj", true);
    }
    /// <summary>
    /// Handles server replies by result code; the two warehouse replies each rebuild the list from
    /// item table rows.
    /// </summary>
    public override void Cmd(int cmd, object dat)
    {
        base.Cmd(cmd, dat);
        if(cmd== (int)ResCode.RECEIVE_WAREHOUSE_UPDATE_RES)
        {
            // Warehouse entries take their icon, name and type from the item table; use is fixed
            // at 1 and dir at 0, and shopid stays 0.
            REWarehouseData resData = dat as REWarehouseData;
            Cultivation[] cultivations = new Cultivation[resData.data.list.Length];
            for (int i = 0; i < cultivations.Length; i++)
            {
                cultivations[i] = new Cultivation();
                cultivations[i].ItemId = resData.data.list[i].itemId;
                CSV itemdata = ResolvingCSV.ItemTableDataByID(resData.data.list[i].itemId);
                cultivations[i].icon = itemdata.icon;
                cultivations[i].name = itemdata.name;
                cultivations[i].use = 1;
                cultivations[i].dir = 0;
                cultivations[i].type = itemdata.itemType;
            }
            InitCultivationY(cultivations.ToList());
        }
        else if (cmd == (int)ResCode.RECEIVE_ASK_WAREHOUSE_RES)
        {
            // The reply is a JSON string, unlike the first case, whose dat is already a
            // REWarehouseData object.
            var redata = JsonMapper.ToObject<ReceiveWarehouseFurnitureDatas>(dat as string);
            // The window shows itself and tells the page it is open before the list is built.
            this.Show();

            UIPage.CurrentPage.Cmd("SetCultivationWindowOpen", true);
            List<WarehouseFurnitureData> furnitures =redata.data.list;
;
            // An empty reply gives an empty array, so the list is cleared instead of left as it
            // was.
            Cultivation[] cultivations = new Cultivation[furnitures.Count];
            if (furnitures.Count > 0)
            {
                for (int i = 0; i < cultivations.Length; i++)
                {
                    cultivations[i] = new Cultivation();
                    cultivations[i].ItemId = furnitures[i].itemId;
                    CSV itemdata = ResolvingCSV.ItemTableDataByID(furnitures[i].itemId);
                    cultivations[i].icon = itemdata.icon;
                    cultivations[i].name = itemdata.name;
                    cultivations[i].use = 1;
                    cultivations[i].dir = 0;
                    cultivations[i].type = itemdata.itemType;
                    // Each entry needs at least one item in noUseList; its first id is stored as
                    // wid and later written into the spawned object's Data position.
                    cultivations[i].wid = furnitures[i].noUseList[0];
                }
            }
            InitCultivationY(cultivations.ToList());
                    }
        else if (cmd == (int)ResCode.RECEIVE_BUY_UPDATE_LAYOUT_RES)
        {                if(TaskManagger. Instance.ID==101|| TaskManagger.Instance.ID == 301)
            {
                // Replies are ignored while task 101 or 301 is active.
                return;
            }
            var Data = JsonMapper.ToObject<ReceiveBuyUPDATE_LAYOUT>(dat as string);
            CSV csv = ResolvingCSV.ItemTableDataByID(Data.data.furnitureWarehouse.furnitureId);


        }
    }
    /// <summary>
    /// Sets up the tab bar for the current page, then sends one of two requests. On a canteen page
    /// all six tabs show in an 800-high bar; on a cultivation page only three show in a 440-high
    /// bar, and their icons are swapped.
    /// </summary>
    void RequestaskShopList(int index)
    {
        if (UIPage.CurrentPage.GetType() == typeof(CanteenPage))
        {
            view.Leftbtn.SizeDelta = new Vector2(250, 800);
            view.btn1.activeSelf = true;
            view.btn2.activeSelf = true;
            view.btn3.activeSelf = true;
            view.btn4.activeSelf = true;
            view.btn5.activeSelf = true;
            view.btn6.activeSelf = true;
            (view.btn1.GetChild(0).GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "tag", "tag_0");
            (view.btn2.GetChild(0).GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "tag", "tag_1");
            (view.btn3.GetChild(0).GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "tag", "tag_2");
            (view.btn4.GetChild(0).GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "tag", "tag_6");
            (view.btn5.GetChild(0).GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "tag", "tag_3");
            (view.btn6.GetChild(0).GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "tag", "tag_4");
        }
        else if (UIPage.CurrentPage.GetType() == typeof(CultivationPage))
        {
            view.Leftbtn.SizeDelta = new Vector2(250, 440);
            view.btn1.activeSelf = true;
            view.btn2.activeSelf = true;
            view.btn3.activeSelf = true;
            view.btn4.activeSelf = false;
            view.btn5.activeSelf = false;
            view.btn6.activeSelf = false;
            (view.btn1.GetChild(0).GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "tag", "tag_5");
            (view.btn2.GetChild(0).GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "tag", "tag_3");
            (view.btn3.GetChild(0).GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "tag", "tag_4");
        }
        // The page receives the new category before the request is sent, so it already knows the
        // category when the reply arrives.
        shopType = GetShopType(index);
        UIPage.CurrentPage.Cmd("SetShopType", shopType);
        // NONE stands for the furniture warehouse, not a shop: it sends request 1005 with isUse 0
        // and mapType 1 and sets the page's depot type, and the shop request below is skipped. On
        // a canteen page this is tab 1.
        if (shopType == ShopType.NONE)
        {
            RequestGET_FURNITURE requestaskShopList = new RequestGET_FURNITURE() { id = 1005, ver = "0.01" ,data=new GET_FURNITURE()
            {
                isUse = 0,mapType=1
            }};
            UIPage.CurrentPage.Cmd("SetDepotType", DepotType.FURNITURE);
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(requestaskShopList));
            return;
        }
            // Every other category, including NORMAL, asks for page 1 with a page size of 999 for
            // that shop type.
            RequestaskShopList requestaskShopList1 = new RequestaskShopList() { id = 1006, ver = "0.01" ,data=new ShopData()
            {
                page_num=1,page_size=999,shopType=(int)shopType
            } };
        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(requestaskShopList1));
    }
    /// <summary>
    /// Maps a tab position to a category for the current page. For example, tab 3 gives KITCHENWARE
    /// on a canteen page and FARM_WALLPAPER on a cultivation page; an index out of range gives
    /// NONE, and any other page gives NORMAL whatever the index.
    /// </summary>
    ShopType GetShopType(int index)
    {
        if (UIPage.CurrentPage.GetType() == typeof(CanteenPage))
        {
            switch (index)
            {
                case 1:
                    return ShopType.NONE;
                case 2:
                    return ShopType.FURNITURE;
                case 3:
                    return ShopType.KITCHENWARE;
                case 4:
                    return ShopType.DECORATION;
                case 5:
                    return ShopType.FLOOR;
                case 6:
                    return ShopType.WALLPAPER;
                default:
                    return ShopType.NONE;
            }
        }
        else if (UIPage.CurrentPage.GetType() == typeof(CultivationPage))
        {
            switch (index)
            {
                case 1:
                    return ShopType.PRODUCTION_LINE;
                case 2:
                    return ShopType.FARM_FLOOR;
                case 3:
                    return ShopType.FARM_WALLPAPER;
                default:
                    return ShopType.NONE;
            }
        }
        else { return ShopType.NORMAL; }
    }
    /// <summary>
    /// String commands from other windows and pages: one rebinds the list, the other places a
    /// bought item at a fixed spot.
    /// </summary>
    public override void Cmd(string cmd, object dat)
    {
        base.Cmd(cmd, dat);
        switch (cmd)
        {
            case "OpenCultivationWindow":
                InitCultivationY(dat as List<Cultivation>);
                break;
            case "BuyShopItem":
                // The fixed position is used only while task 301 is active; see BuyShopItem.
                BuyShopItem(dat as Cultivation, new Vector3(16, 23.1f, 23.1f));
                break;
        }
    }

    /// <summary>
    /// One row of the list; it holds both shop entries and warehouse entries.
    /// </summary>
    [System.Serializable]
    public class Cultivation
    {
        public string name;
        public string icon;
        public int pice;//价格
        /// <summary>
        /// Shown as "use/limit" when a shop row exists; for floors and wallpapers, a value above 0
        /// sends a layout update instead of opening the buy window.
        /// </summary>
        public int use;//当前使用
        public int ItemId;
        /// <summary>
        /// Item type from the item table, sent as furnitureType in the layout update.
        /// </summary>
        public int type;
        public int dir;
        /// <summary>
        /// Key into the shop table; a shop row found by it drives the level lock, the cost icon and
        /// the buy limit.
        /// </summary>
        public int shopid;
        public ShopType shopType;
        /// <summary>
        /// Instance created when the row is clicked and stored before DecorationWindow is opened
        /// with this row.
        /// </summary>
        public GameObject go;
        /// <summary>
        /// Warehouse id, written into the spawned object's Data local position y in the NONE click
        /// handler.
        /// </summary>
        public int wid;
    }
    /// <summary>
    /// Keeps entries up to and including the first one whose shop row needs a higher level than the
    /// account, then binds the list. For example, with 5 entries and a locked one at index 2,
    /// RemoveRange(3, 2) leaves 3 entries. The caller's list is changed in place.
    /// </summary>
    void InitCultivationY(List<Cultivation> dat)
    {
        // TaskManagger is told 3 each time the list is bound.
        TaskManagger.Instance.Cmd(3);
        var fds = dat;
        Debug.Log(fds.Count);
        int n = -1;
        for (int i = 0; i < fds.Count; i++)
        {
            UserInfo.AccountData accountData = UserInfo.Instance.userData.data.accountData;
            if (ResolvingCSV.ShopTableDataByID(fds[i].shopid) != null)
            {
                int level = ResolvingCSV.ShopTableDataByID(fds[i].shopid).minGrade;
                // Entries with no shop row never stop the scan.
                if (accountData.level < level)
                {
                    n = i;
                    break;
                }
            }
        }
        if (n != -1)
        {
            fds.RemoveRange(n + 1, fds.Count - n - 1);
        }
        view.CultivationY.BindingData = fds;
        view.CultivationY.SetItemUpdate<ItemView, Cultivation>(ItemUpdate);
        view.CultivationY.Refresh();
    }
    /// <summary>
    /// Fills one row. Lock visuals are reset first, and the level check near the end overrides them
    /// for locked rows, so the click handler set in between is cleared for them.
    /// </summary>
    void ItemUpdate(ItemView item, Cultivation dat, int index)
    {
        item.ItemEvent.AutoColor = true;
        item.levelLock.activeSelf = false;
        item.lockText.activeSelf = false;
        item.cash.activeSelf = true;
        item.pice.activeSelf = true;
        item.Name.Text = dat.name;
        item.pice.Text = $"{dat.pice}";
        item.use.Text = $"{dat.use}";
        CSVShOP shopdata = ResolvingCSV.ShopTableDataByID(dat.shopid);
        if (shopdata != null)
        {
           // The cost icon comes from the item whose id is the shop row's cost field.
           CSV iconitem = ResolvingCSV.ItemTableDataByID(shopdata.cost);
           item.cash.Sprite=ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(iconitem.icon), iconitem.icon);
        }
        UserInfo.AccountData accountData = UserInfo.Instance.userData.data.accountData;
        CSVShOP shopdata1 = ResolvingCSV.ShopTableDataByID(dat.shopid);
        Debug.Log(dat.icon);
        // The centre pivot is the default; floors and wallpapers switch to a corner pivot just
        // below.
        item.icon.Pivot =new Vector2(0.5f, 0.5f);
        // Floors and wallpapers have no prefab to place; they are applied to the scene directly.
        if (dat.shopType == ShopType.FLOOR||dat.shopType==ShopType.WALLPAPER||dat.shopType == ShopType.FARM_FLOOR || dat.shopType == ShopType.FARM_WALLPAPER)
        {
            item.icon.Pivot = new Vector2(1, 1);
            item.ItemEvent.Click = (o, e) =>
            {
                if (dat.use > 0)
                {
                    // Request 1007 with map_type 1 for a canteen page and 2 for a cultivation
                    // page; on any other page map_type is not set here.
                    RequestBuyUPDATE_LAYOUT requestaskShopList = new RequestBuyUPDATE_LAYOUT()
                    {
                        id = 1007,
                        ver = "0.01",
                        data = new FurnitureDisplay()
                        {
                            furnitureWarehouse = new FurnitureWarehouse()
                            {
                                accountId = UserInfo.Instance.userData.data.id,
                            },
                           
                        }
                    };
                    if(UIPage.CurrentPage.GetType()==typeof(CanteenPage))
                    {
                        requestaskShopList.data.map_type = 1;
                    }
                    else if (UIPage.CurrentPage.GetType() == typeof(CultivationPage))
                    {
                        requestaskShopList.data.map_type = 2;
                    }
                    Transform tran;
                    if (dat.shopType== ShopType.FLOOR||dat.shopType==ShopType.FARM_FLOOR)
                    {
                        tran = GameObject.Find("TheFloor/Data").transform;
                    }
                    else
                    {
                        tran = GameObject.Find("TheWallpaper/Data").transform;
                    }
                    // The current warehouse id is read from the y of the scene's floor or
                    // wallpaper Data object, the same place the NONE handler below stores wid, and
                    // is truncated to int.
                    requestaskShopList.data.furnitureWarehouse.wid = (int)(tran.localPosition.y);
                    requestaskShopList.data.furnitureWarehouse.x = 0;
                    requestaskShopList.data.furnitureWarehouse.y = 0;
                    requestaskShopList.data.furnitureWarehouse.furnitureId = dat.ItemId;
                    requestaskShopList.data.furnitureWarehouse.furnitureType = dat.type;
                    requestaskShopList.data.furnitureWarehouse.dir = dat.dir;
                    var mask = JsonMapper.ToJson(requestaskShopList);
                    TcpScoketControll.Instance.SendStringMessage(mask);
                }
                else
                {
                    // Nothing owned yet: the buy window opens with this row and BUYFLOOR is called
                    // directly on it.
                    var win= UIPage.CurrentPage.PopUpWindow<DecorationWindow>(dat);
                    UIPage.CurrentPage.currentPop.Cmd("OpenDecorationWindow", dat);
                    win.BUYFLOOR(dat);
                }
            };
        }
        else if (dat.shopType != ShopType.NONE)
        {
            // Shop items: the prefab named by the icon is spawned and DecorationWindow takes over
            // with accept false. If no prefab with that name loads, the click does nothing.
            item.ItemEvent.Click = (o, e) =>
             {
          
                 GameObject g = ElementAsset.LoadAssets<GameObject>("prefabs.unity3d", dat.icon);
                 if (g != null)
                 {
                    // Only the lifetime limit is checked here, and only for an exact match with
                    // use; shopdata1 must exist for a row whose prefab loads.
                    if (dat.use == shopdata1.sumMaxBuyCount)
                    {
                        UIPage.CurrentPage.Cmd("TipWindow", "购买达到上限");
                        return;
                    }
                     Debug.Log(g);
                     GameObject go = GameObject.Instantiate(g);
                     go.name = g.name;
                     // Data starts at zero scale, so the placed object shows nothing until
                     // something rescales it.
                     go.transform.Find("Data").localScale = Vector3.zero;
                     dat.go = go;
                     var cencepos = Camera.main.transform.position;
                     // Placed at the camera's x and y with z set to 1.
                     cencepos.z = 1;
                     go.transform.position = cencepos;
                     // isByn is true on the buy paths and false for warehouse items.
                     SceneInteractive.isByn = true;
                     SceneInteractive.SelectItem(go.transform);
                     UIPage.CurrentPage.PopUpWindow<DecorationWindow>(dat);
                     UIPage.CurrentPage.currentPop.Cmd("OpenDecorationWindow", dat);
                     var up = new DecorationWindow.DecorationUpDate()
                     {
                         userUpdate = false,
                         accept = false,
                     };
                     // Items whose rotate value is 2 get a direction button in the placement
                     // controls.
                     if(ResolvingCSV.ItemTableDataByID(dat.ItemId).rotate == 2)
                     {
                        up.isDir = true;
                     }
                     UIPage.CurrentPage.currentPop.Cmd("InitButtonPosition", up);
                     UIPage.CurrentPage.Cmd("mask", false);
                     // The list hides while the item is being placed, after the mask is turned off
                     // on the page.
                     this.Hide();
                 }
                 return;
             };
        }
        else
        {
            // NONE rows are warehouse items: placement works as for shop items but with accept
            // true and no buy limit.
            item.ItemEvent.Click = (o, e) =>
            {
                GameObject g = ElementAsset.LoadAssets<GameObject>("prefabs.unity3d", dat.icon);
                if (g != null)
                {
                    Debug.Log(g);
             
                    GameObject go = GameObject.Instantiate(g);
                    go.name = g.name;
                    // Item id and warehouse id ride along in the Data child's local x and y.
                    go.transform.Find("Data").localPosition = new Vector3(dat.ItemId, dat.wid, 0);
                    go.transform.Find("Data").localScale = Vector3.zero;
                    dat.go = go;
                    var cencepos = Camera.main.transform.position;
                    cencepos.z = 1;
                    go.transform.position = cencepos;
                    SceneInteractive.isByn = false;
                    SceneInteractive.SelectItem(go.transform);
                    UIPage.CurrentPage.PopUpWindow<DecorationWindow>(dat);
                    UIPage.CurrentPage.currentPop.Cmd("OpenDecorationWindow", dat);
                    var up = new DecorationWindow.DecorationUpDate()
                    {
                        userUpdate = false,
                        accept = true,
                    };
                    if (ResolvingCSV.ItemTableDataByID(dat.ItemId).rotate == 2)
                    {
                        up.isDir = true;
                    }
                    UIPage.CurrentPage.currentPop.Cmd("InitButtonPosition", up);
                    UIPage.CurrentPage.Cmd("mask", false);
                    this.Hide();
                }
                return;
            };
        }
        // Rows without a shop row keep the defaults, with use shown alone and no lock.
        if (shopdata != null)
        {
            int level = shopdata.minGrade;
            if (accountData.level < level)
            {
                item.levelLock.activeSelf = true;
                item.lockText.activeSelf = true;
                item.ItemEvent.AutoColor = false;
                item.ItemEvent.Click = null;
                // The label shows the required level, and the price and cost icon are hidden.
                item.lockText.Text = $"{level}级解锁";
                item.cash.activeSelf = false;
                item.pice.activeSelf = false;
                // Without a click handler a locked row cannot be bought or placed.
                item.ItemEvent.Click = null;
            }
            else
            {
                item.ItemEvent.AutoColor = true;
                item.levelLock.activeSelf = false;
                item.lockText.activeSelf = false;
                item.cash.activeSelf = true;
                item.pice.activeSelf = true;
            }
            // The most specific limit wins: day over week over lifetime, with -1 meaning not set.
            // For example, sum 10, week 5 and day -1 give "use/5".
            int maxbuy = shopdata.sumMaxBuyCount;
            if (shopdata.weekMaxBuyCount != -1)
            {
                maxbuy = shopdata.weekMaxBuyCount;
            }
            if (shopdata.dayMaxBuyCount != -1)
            {
                maxbuy = shopdata.dayMaxBuyCount;
            }
            item.use.Text = $"{dat.use}/{maxbuy}";
        }
        
        // The named sheet is tried first; when the sprite is not found there, the sheet that
        // GetSheetByIconName gives for the icon name is used.
        Sprite sp = ElementAsset.FindSprite("pictures.unity3d", "养殖区设备", dat.icon);
        item.icon.Sprite = ElementAsset.FindSprite("pictures.unity3d", "养殖区设备", dat.icon);
        if (sp ==null)
        {
            item.icon.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(dat.icon), dat.icon);
        }
        // Scales the icon from its native size by the smaller of the two ratios, so it fits a 250
        // by 200 box and keeps its shape, either growing or shrinking. For example, 500 by 200
        // gives ratios 0.5 and 1, so it becomes 250 by 100.
        item.icon.SetNativeSize();
        var size = item.icon.SizeDelta;
        float x = 250 / size.x;
        float y = 200 / size.y;
        if (x > y)
        {
            if (y >= 1)
            {
                size *= y;
            }
            else
            {
                size *= y;
            }
        }
        else
        {
            if (x >= 1)
            {
                size *= x;
            }
            else
            {
                size *= x;
            }
        }
        item.icon.SizeDelta = size;
    }
    /// <summary>
    /// Same placement steps as a shop click, without the buy limit check; with no prefab for the
    /// icon nothing happens.
    /// </summary>
    void BuyShopItem(Cultivation dat,Vector3 vector)
    {
        GameObject g = ElementAsset.LoadAssets<GameObject>("prefabs.unity3d", dat.icon);
        if (g != null)
        {
            Debug.Log(g);
            GameObject go = GameObject.Instantiate(g);
            go.name = g.name;
            go.transform.Find("Data").localScale = Vector3.zero;
            dat.go = go;
            var cencepos = Camera.main.transform.position;
            cencepos.z = 1;
            go.transform.position = cencepos;
            if(TaskManagger.Instance.ID == 301)
            {
                // During task 301 the object goes to the given spot and the camera pans there.
                // vector is a copy, so setting z afterwards only moves the camera target: (16,
                // 23.1, 23.1) places the object there and aims the camera at (16, 23.1, -120).
                go.transform.position = vector;
                vector.z = -120;
                CameraManager.MainCameraMove(Camera.main.transform.position, vector, 0.5f, null);
            }
            SceneInteractive.isByn = true;
            SceneInteractive.SelectItem(go.transform);
            UIPage.CurrentPage.PopUpWindow<DecorationWindow>(dat);
            UIPage.CurrentPage.currentPop.Cmd("OpenDecorationWindow", dat);
            var up = new DecorationWindow.DecorationUpDate()
            {
                userUpdate = false,
                accept = false,
            };
            if (ResolvingCSV.ItemTableDataByID(dat.ItemId).rotate == 2)
            {
                up.isDir = true;
            }
            UIPage.CurrentPage.currentPop.Cmd("InitButtonPosition", up);
            UIPage.CurrentPage.Cmd("mask", false);
            this.Hide();
        }
    }
    /// <summary>
    /// Element references for one list row, handed to ItemUpdate by the ScrollY.
    /// </summary>
    class ItemView
    {
        public UserEvent ItemEvent;
        public HImage icon;
        public HImage cash;
        public HText Name;
        public HText pice;
        public HText use;
        public HImage levelLock;
        public HText lockText;
    }
    /// <summary>
    /// Element references for the window: six tab buttons, their container and the scrolling list.
    /// </summary>
    class View
    {
        /// <summary>
        /// Container of the tab buttons; its height is set to match the number of visible tabs.
        /// </summary>
        public UIElement Leftbtn;
        public UIElement btn1;
        public UIElement btn2;
        public UIElement btn3;
        public UIElement btn4;
        public UIElement btn5;
        public UIElement btn6;
        public ScrollY CultivationY;
    }
}
