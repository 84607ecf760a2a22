/*
 * Drives the confirm popup for placing, moving, rotating, storing, upgrading and buying scene
 * furniture, and for previewing and buying floors or wallpaper. Initial or the
 * "OpenDecorationWindow" command reads a CultivationWindow.Cultivation into cultivation and
 * itemData, and "InitButtonPosition" lays out the buttons from a DecorationUpDate. Confirming,
 * storing or pressing the ad button builds a FurnitureDisplay layout request. Confirm sends it
 * with id 1007, while the ad button wraps it in a RequestBindAD and plays an ad. The 2007 reply in
 * Cmd(int) saves the result, updates currency and reopens CultivationWindow. In the floor path,
 * BUYFLOOR arms the BUYFLOORBACK and BUYFLOORcancel callbacks, which the confirm and cancel
 * handlers check first and run instead of their normal work.
 */
using System;
using UnityEngine;
using huqiang;
using huqiang.UI;
using huqiang.Data;
using huqiang.Core.UGUI;
using huqiang.Core.HGUI;
using huqiang.UIModel;
using huqiang.UIEvent;

public class DecorationWindow : PopWindow
{
    /// <summary>
    /// Controls filled by LoadUI in Initial; every handler below reaches the buttons through this.
    /// </summary>
    class View
    {
        public UserEvent cancelBtn;
        public UserEvent UpgradeBtn;
        public UserEvent confirmBtn;
        public UserEvent rotateBtn;
        public UserEvent acceptBtn;
        public UserEvent adBtn;
        /// <summary>
        /// Price label; InitPice writes the price into it and toggles its parent element to show or
        /// hide the whole price row.
        /// </summary>
        public HText pice;
        public UIElement bg;
    }
    View view;

    /// <summary>
    /// Copy of the shop item's id, type, direction, shop id and scene object, filled by InitPice.
    /// Only the buying branches of the confirm and ad handlers read it, through this.itemData,
    /// because those methods shadow the name with a local.
    /// </summary>
    public class ItemData
    {
        public int itemId;
        public int type;
        public int dir;
        public int shopid;
        public GameObject go;
    }
    ItemData itemData = new ItemData();
    /// <summary>
    /// InitCultivation sets this only for a non-null argument, so it keeps the last item until the
    /// cancel path or the 2007 reply sets it to null. The buying branches read its shopType, and
    /// the ad handler reads its wid.
    /// </summary>
    CultivationWindow.Cultivation cultivation;

    /// <summary>
    /// Set by InitPice when the ad discount applies. InitButtonPosition shows the ad button only
    /// for zero or one optional buttons and clears the flag once it has used it, so the ad offer
    /// appears for a single layout.
    /// </summary>
    bool isAD;
    /// <summary>
    /// Flags for InitButtonPosition: isDir shows rotate, accept shows store, userUpdate shows
    /// upgrade, and isUpdate picks the upgrade click handler. Both update flags default to true, so
    /// an unchanged new instance shows an active upgrade button.
    /// </summary>
    public class DecorationUpDate
    {
        public bool isDir;
        public bool accept;
        public bool isUpdate = true;
        public bool userUpdate = true;
    }
    /// <summary>
    /// Written into furnitureWarehouse.isUse of each layout request. It is 1 except between the
    /// store button setting it to 0 and ConfirmBtnClick(int) resetting it to 1 after sending.
    /// </summary>
    private int isUse = 1;
    /// <summary>
    /// Loads the layout before wiring events, since InitialEvent assigns handlers to the loaded
    /// controls. It then stores the item data from obj and turns the page's PutObj command off
    /// while the window is up; Hide turns it back on.
    /// </summary>
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "DecorationWindow");
        InitialEvent();
        InitCultivation(obj);
        InitPice(obj);

        UIPage.CurrentPage.Cmd("PutObj", false);
    }
    public override void Show(object obj = null)
    {
        // PutObj is switched off again on every show, because Hide switched it on.
        base.Show(obj);

        UIPage.CurrentPage.Cmd("PutObj", false);
    }
    /// <summary>
    /// 初始化事件
    /// </summary>
    void InitialEvent()
    {
        // InitButtonPosition reassigns the upgrade click whenever userUpdate is set, so this
        // default only lasts until a layout is applied.
        view.cancelBtn.Click = CancelBtnClick;
        view.UpgradeBtn.Click = UpgradeBtnClick; 
        view.confirmBtn.Click = ConfirmBtnClick;
        // Rotation swaps the selected object for another prefab. The Data child's localScale.x
        // holds the direction index, and the prefab name carries it as a "_N" suffix. Direction 0
        // uses the bare name and moves to "_1"; any other direction strips the suffix and tries
        // the next index, wrapping back to the bare name. Example: "Table_2" with index 2 tries
        // "Table_3", and if that prefab is missing, loads "Table" with index 0.
        view.rotateBtn.Click = (o, e) =>//家具旋转
        {
            if (SceneInteractive.SelectObject == null)
                return;
            Transform dataTransform = SceneInteractive.SelectObject.Find("Data");
            // The index is stored as a float scale and truncated here; an object with the bare
            // name must carry 0.
            int dir = (int)dataTransform.localScale.x;
            if (dir == 0)
            {
                GameObject go = ElementAsset.FindResource<GameObject>("prefabs.unity3d", SceneInteractive.SelectObject.name + "_1");
                if (go != null)
                {
                    GameObject obect = GameObject.Instantiate(go);
                    obect.name = go.name;
                    obect.transform.position = SceneInteractive.SelectObject.position;
                    // When the old object has a WarmStageModel, dish sprites are copied index by
                    // index from its Dishes children to the new object's. The loop runs over the
                    // new object's renderers, so the old object must have at least as many.
                    var dishesCtrl = SceneInteractive.SelectObject.GetComponent<WarmStageModel>();
                    if (dishesCtrl != null)
                    {
                        var ctrl = obect.GetComponent<WarmStageModel>();
                        SpriteRenderer[] rs = dishesCtrl.transform.Find("Dishes").GetComponentsInChildren<SpriteRenderer>();
                        var es = obect.transform.Find("Dishes").GetComponentsInChildren<SpriteRenderer>();
                        for (int i = 0; i < es.Length; i++)
                        {
                            es[i].sprite = rs[i].sprite;
                        }
                    }
                    // The new Data child takes over the old position values, which UpgradeBtnClick
                    // reads later, and its scale x advances to the new direction.
                    Transform newDataTransform = obect.transform.Find("Data");
                    newDataTransform.localPosition = dataTransform.localPosition;
                    Vector3 s = dataTransform.localScale;
                    s.x = dir + 1;
                    newDataTransform.localScale = s;
                    // DestroyImmediate removes the old object at once, before SelectItem moves the
                    // selection to the replacement.
                    GameObject.DestroyImmediate(SceneInteractive.SelectObject.gameObject);
                    SceneInteractive.SelectItem(obect.transform);
                    // Every successful rotation sends a request with id 1020 and an empty propIds
                    // list.
                    RequestGET_WARM_STAGE data_ = new RequestGET_WARM_STAGE();
                    data_.id = 1020;
                    data_.ver = "0.01";
                    data_.data = new WarmStage();
                    data_.data.propIds = new System.Collections.Generic.List<int>();
                    TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(data_));
                }
                else
                {
                    // Without a "_1" prefab, the object stays as it is and only a tip is shown.
                    UIPage.CurrentPage.Cmd("TipWindow", "当前无法旋转");
                }
                return;
            }
            // Strips the two-character "_N" suffix, which requires the index to be a single digit.
            string name = SceneInteractive.SelectObject.name.Remove(SceneInteractive.SelectObject.name.Length - 2, 2);
            GameObject nextRotateGO = ElementAsset.FindResource<GameObject>("prefabs.unity3d", name + "_" + (dir + 1));
            if (nextRotateGO != null)
            {
                GameObject obect = GameObject.Instantiate(nextRotateGO);
                obect.name = nextRotateGO.name;
                obect.transform.position = SceneInteractive.SelectObject.position;
                var dishesCtrl = SceneInteractive.SelectObject.GetComponent<WarmStageModel>();
                if (dishesCtrl != null)
                {
                    var ctrl = obect.GetComponent<WarmStageModel>();
                    SpriteRenderer[] rs = dishesCtrl.transform.Find("Dishes").GetComponentsInChildren<SpriteRenderer>();
                    var es = obect.transform.Find("Dishes").GetComponentsInChildren<SpriteRenderer>();
                    if (es != null)
                    {
                        for (int i = 0; i < es.Length; i++)
                        {
                            es[i].sprite = rs[i].sprite;
                        }
                    }

                }

                Transform newDataTransform = obect.transform.Find("Data");
                newDataTransform.localPosition = dataTransform.localPosition;
                Vector3 s = dataTransform.localScale;
                s.x = dir + 1;
                newDataTransform.localScale = s;
                GameObject.DestroyImmediate(SceneInteractive.SelectObject.gameObject);
                SceneInteractive.SelectItem(obect.transform);
                RequestGET_WARM_STAGE data_ = new RequestGET_WARM_STAGE();
                data_.id = 1020;
                data_.ver = "0.01";
                data_.data = new WarmStage();
                data_.data.propIds = new System.Collections.Generic.List<int>();
                TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(data_));
            }
            else
            {
                // With no prefab for the next index, the code falls back to the bare name to close
                // the cycle, and the index is set to 0 below.
                nextRotateGO = ElementAsset.FindResource<GameObject>("prefabs.unity3d", name);
                if (nextRotateGO != null)
                {
                    GameObject obect = GameObject.Instantiate(nextRotateGO);
                    obect.name = nextRotateGO.name;
                    obect.transform.position = SceneInteractive.SelectObject.position;
                    var dishesCtrl = SceneInteractive.SelectObject.GetComponent<WarmStageModel>();
                    if (dishesCtrl != null)
                    {
                        var ctrl = obect.GetComponent<WarmStageModel>();
                        SpriteRenderer[] rs = dishesCtrl.transform.Find("Dishes").GetComponentsInChildren<SpriteRenderer>();
                        var es = obect.transform.Find("Dishes").GetComponentsInChildren<SpriteRenderer>();
                        for (int i = 0; i < es.Length; i++)
                        {
                            es[i].sprite = rs[i].sprite;
                        }
                    }

                    Transform newDataTransform = obect.transform.Find("Data");
                    newDataTransform.localPosition = dataTransform.localPosition;
                    Vector3 s = dataTransform.localScale;
                    s.x = 0;
                    newDataTransform.localScale = s;
                    GameObject.DestroyImmediate(SceneInteractive.SelectObject.gameObject);
                    SceneInteractive.SelectItem(obect.transform);
                    RequestGET_WARM_STAGE data_ = new RequestGET_WARM_STAGE();
                    data_.id = 1020;
                    data_.ver = "0.01";
                    data_.data = new WarmStage();
                    data_.data.propIds = new System.Collections.Generic.List<int>();
                    TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(data_));
                }
                else
                {
                    UIPage.CurrentPage.Cmd("TipWindow", "当前无法旋转");
                }



            }
        };
        // Store button. A kitchen whose GetOverTime is 0 or more counts as busy and blocks storing
        // with a tip. Otherwise the layout request goes out with type 1 and isUse 0, and the
        // window is disposed.
        view.acceptBtn.Click = (o, e) =>//收纳按钮
          {
              var ctrl = SceneInteractive.SelectObject.GetComponent<FC_Kitchen>();
              if (ctrl != null)
              {
                  var time = ctrl.GetOverTime();
                  if (time >= 0)
                  {
                      UIPage.CurrentPage.Cmd("TipWindow", "厨具工作中，无法收纳");
                      return;
                  }
              }
              // This must be set before the call, because ConfirmBtnClick(int) copies it into the
              // request and then resets it to 1.
              isUse = 0;
              ConfirmBtnClick(1);
              Dispose();

          };
        // Builds the same FurnitureDisplay as ConfirmBtnClick(int), wraps it in a RequestBindAD
        // with advertType 3 and the stored key, sends it and plays an ad. Unlike confirm, it
        // ignores BUYFLOORBACK, and when CultivationWindow.shopType is 0 it also sets the
        // warehouse id from cultivation.wid.
        view.adBtn.Click = (o,e)=>
        {
            RequestBindAD requestADData = new RequestBindAD();
            requestADData.id = InterfaceID.BINDADVERTISING;
            requestADData.ver = "0.01";
            requestADData.data = new advertTypeData();
            requestADData.data.advertType = 3;
            requestADData.data.key = Example.Instance.key;
            requestADData.data.updateLayoutReq = new FurnitureDisplay();
            requestADData.data.updateLayoutReq.furnitureWarehouse = new FurnitureWarehouse();
            if (SceneInteractive.warehousePut)
            {
                requestADData.data.updateLayoutReq.type = 1;
            }
            requestADData.data.updateLayoutReq.furnitureWarehouse.accountId = UserInfo.Instance.userData.data.id;
            // This local shadows the itemData field; the buying branch reaches the field through
            // this.itemData.
            var itemData = SceneInteractive.GetItemData();
            requestADData.data.updateLayoutReq.furnitureWarehouse.wid = itemData.wid;
            // map_type is 1 on the canteen page and 2 on the cultivation page, and stays at its
            // default on any other page.
            if (UIPage.CurrentPage.GetType() == typeof(CanteenPage))
            {
                requestADData.data.updateLayoutReq.map_type = 1;
            }
            else if (UIPage.CurrentPage.GetType() == typeof(CultivationPage))
            {
                requestADData.data.updateLayoutReq.map_type = 2;
            }
            // Buying a new item from a shop sends wid 0, the position and ids of the stored shop
            // item, one unit in buyReq, and type 10.
            if (SceneInteractive.isByn && CultivationWindow.shopType != 0)
            {
                requestADData.data.updateLayoutReq.furnitureWarehouse.wid = 0;

                requestADData.data.updateLayoutReq.furnitureWarehouse.x = this.itemData.go.transform.position.x;
                requestADData.data.updateLayoutReq.furnitureWarehouse.y = this.itemData.go.transform.position.y;

                requestADData.data.updateLayoutReq.furnitureWarehouse.furnitureId = this.itemData.itemId;
                requestADData.data.updateLayoutReq.furnitureWarehouse.furnitureType = this.itemData.type;
                requestADData.data.updateLayoutReq.furnitureWarehouse.dir = itemData.data.dir;

                requestADData.data.updateLayoutReq.buyReq = new BuyReq();
                requestADData.data.updateLayoutReq.buyReq.shopId = this.itemData.shopid;
                requestADData.data.updateLayoutReq.buyReq.buyNum = 1;
                requestADData.data.updateLayoutReq.buyReq.shopType = (int)cultivation.shopType;
               
                requestADData.data.updateLayoutReq.furnitureWarehouse.isUse = 1;
                Debug.Log("购买商品");
                requestADData.data.updateLayoutReq.type = 10;
            }
            else
            {
                // Moving an existing item takes the position and ids from the scene's selected
                // item data. The popup closes at once instead of waiting for the reply.
                requestADData.data.updateLayoutReq.furnitureWarehouse.x = itemData.data.go.transform.position.x;
                requestADData.data.updateLayoutReq.furnitureWarehouse.y = itemData.data.go.transform.position.y;
                requestADData.data.updateLayoutReq.furnitureWarehouse.furnitureId = itemData.data.itemId;
                requestADData.data.updateLayoutReq.furnitureWarehouse.furnitureType = itemData.data.type;
                requestADData.data.updateLayoutReq.furnitureWarehouse.dir = itemData.data.dir;
                requestADData.data.updateLayoutReq.furnitureWarehouse.isUse = 1;
                if (CultivationWindow.shopType == 0)
                {
                    requestADData.data.updateLayoutReq.furnitureWarehouse.wid = cultivation.wid;
                }
                Debug.Log("重新摆放");
                UIPage.CurrentPage.HidePopWindow();
                UIPage.CurrentPage.Cmd("toolbg", true);
                UIPage.CurrentPage.Cmd("mask", false);

            }
            // Overwrites the isUse of 1 set in either branch.
            requestADData.data.updateLayoutReq.furnitureWarehouse.isUse = isUse;
            //发送
            TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(requestADData));
            Example.Instance.PlayAD();
          
        };
      
    }

    public override void Cmd(string cmd, object dat)
    {
        base.Cmd(cmd, dat);
        switch (cmd)
        {
            // Re-reads the item for a window that is being reused. The two TaskManagger commands
            // count the action for a daily task and an achievement.
            case "OpenDecorationWindow":
                InitCultivation(dat);
                InitPice(dat);
                UIPage.CurrentPage.Cmd("toolbg", false);
                TaskManagger.Instance.Cmd(4);//每日任务
                TaskManagger.Instance.Cmd(304);//成就
                break;
            case "InitButtonPosition":
                // Expects a DecorationUpDate; any other type becomes null, and InitButtonPosition
                // then throws when it reads the flags.
                InitButtonPosition(dat as DecorationUpDate);
                UIPage.CurrentPage.Cmd("toolbg", false);
                break;
            case "confirm":
                // confirm and unconfirm switch the confirm button between enabled at full white
                // and forbidden at grey 100, with AutoColor turned off while it is forbidden.
                view.confirmBtn.forbid = false;
                view.confirmBtn.AutoColor = true;
                view.confirmBtn.Context.MainColor = new Color32(255, 255, 255, 255);
                break;
            case "unconfirm":
                view.confirmBtn.forbid = true;
                view.confirmBtn.AutoColor = false;
                view.confirmBtn.Context.MainColor = new Color32(100, 100, 100, 255);
                break;
            case "ConfirmBtnClick":
                // Confirms with type 0, reopens CultivationWindow, and reports daily task 5 and
                // achievement 305.
                ConfirmBtnClick(0);
                UIPage.CurrentPage.PopUpWindow<CultivationWindow>(null);
                TaskManagger.Instance.Cmd(5);//每日任务
                TaskManagger.Instance.Cmd(305);//成就
                break;
        }
    }
    /// <summary>
    /// Hides every button, shows cancel and confirm, then counts the requested optional buttons and
    /// picks a background width and x positions for that count. Example: isDir and accept set with
    /// userUpdate false gives count 2, a background 850 wide, cancel at -300, rotate at -100, store
    /// at 100 and confirm at 300.
    /// </summary>
    void InitButtonPosition(DecorationUpDate data)
    {
        view.cancelBtn.Context.activeSelf = true;
        view.confirmBtn.Context.activeSelf = true;
        view.UpgradeBtn.Context.activeSelf = false;
        view.acceptBtn.Context.activeSelf = false;
        view.rotateBtn.Context.activeSelf = false;
        view.adBtn.Context.activeSelf = false;
        int type = 0;
        if (data.isDir)
        {
            view.rotateBtn.Context.activeSelf = true;
            type += 1;
        }
        if (data.accept)
        {
            view.acceptBtn.Context.activeSelf = true;
            type += 1;
        }
        if (data.userUpdate)
        {
            view.UpgradeBtn.Context.activeSelf = true;
            type += 1;
        }
        // Counts 0 and 1 make room for the ad button when isAD is set, widening the background by
        // 200: 450 to 650, or 650 to 850. In count 1 all three optional buttons share one slot,
        // since only one of them is visible. Count 3 keeps the current positions.
        switch (type)
        {
            case 0:
                if (isAD)
                {
                    view.bg.SizeDelta = new Vector2(650, 250);
                    view.adBtn.Context.activeSelf = true;
                    view.cancelBtn.Context.localPosition = new Vector3(-200, 0, 0);
                    view.confirmBtn.Context.localPosition = new Vector3(0, 0, 0);
                    view.adBtn.Context.localPosition = new Vector3(200, 0, 0);
                    isAD = false;
                }
                else
                {
                    view.bg.SizeDelta = new Vector2(450, 250);
                    view.cancelBtn.Context.localPosition = new Vector3(-100, 0, 0);
                    view.confirmBtn.Context.localPosition = new Vector3(100, 0, 0);
                }
                break;

            case 1:
                if (isAD)
                {
                    view.bg.SizeDelta = new Vector2(850, 250);
                    view.adBtn.Context.activeSelf = true;
                    view.cancelBtn.Context.localPosition = new Vector3(-300, 0, 0);
                    view.confirmBtn.Context.localPosition = new Vector3(100, 0, 0);
                    view.adBtn.Context.localPosition = new Vector3(300, 0, 0);
                    view.UpgradeBtn.Context.localPosition = new Vector3(-100, 0, 0);
                    view.acceptBtn.Context.localPosition = new Vector3(-100, 0, 0);
                    view.rotateBtn.Context.localPosition = new Vector3(-100, 0, 0);
                    isAD = false;
                }
                else
                {
                    view.bg.SizeDelta = new Vector2(650, 250);
                    view.cancelBtn.Context.localPosition = new Vector3(-200, 0, 0);
                    view.confirmBtn.Context.localPosition = new Vector3(200, 0, 0);
                    view.UpgradeBtn.Context.localPosition = new Vector3(0, 0, 0);
                    view.acceptBtn.Context.localPosition = new Vector3(0, 0, 0);
                    view.rotateBtn.Context.localPosition = new Vector3(0, 0, 0);
                }
                break;
            case 2:
                view.bg.SizeDelta = new Vector2(850, 250);
                view.cancelBtn.Context.localPosition = new Vector3(-300, 0, 0);
                view.confirmBtn.Context.localPosition = new Vector3(300, 0, 0);
                view.acceptBtn.Context.localPosition = new Vector3(100, 0, 0);
                view.rotateBtn.Context.localPosition = new Vector3(-100, 0, 0);
                break;
            case 3:

                break;

        }
        // Applied after the switch, so whenever the upgrade button shows, cancel and confirm end
        // at x -200 and 200, whatever the count chose.
        if (data.userUpdate)
        {
            view.cancelBtn.Context.localPosition.x = -200;
            view.UpgradeBtn.Context.activeSelf = true;
            view.confirmBtn.Context.localPosition.x = 200;

            // When isUpdate is false, the handler swapped in only shows a tip that the production
            // line must be idle before it can be upgraded.
            if (data.isUpdate)
            {

                view.UpgradeBtn.Click = UpgradeBtnClick;
            }
            else
            {

                view.UpgradeBtn.Click = (o, e) =>
                    {
                        UIPage.CurrentPage.Cmd("TipWindow", "生产线在空闲状态下才可升级");
                        Debug.Log("当前不能升级");
                    };

            }
        }
    }

    /// <summary>
    /// Expects a CultivationWindow.Cultivation: a non-null object of another type throws
    /// InvalidCastException on the cast. Null hides the price row and leaves itemData and isAD
    /// untouched.
    /// </summary>
    void InitPice(object pice)
    {
        if (pice != null)
        {
            CultivationWindow.Cultivation pc = (CultivationWindow.Cultivation)pice;
            view.pice.Text = pc.pice.ToString();
            view.pice.parent.activeSelf = true;
            itemData.go = pc.go;
            itemData.itemId = pc.ItemId;
            itemData.type = pc.type;
            itemData.dir = pc.dir;
            itemData.shopid = pc.shopid;
            // The ad option applies only while bcjNum is above 0 and gold is strictly between 70%
            // of the price and the price. Example: a price of 100 gives a bound of 70, so gold 80
            // sets isAD, while gold 100 or 60 clears it. With bcjNum at 0, the flag keeps its
            // earlier value.
            if (FCAdvertising.aDData.bcjNum > 0)
            {

                int gold = UserInfo.Instance.userData.data.accountData.gold;
                float price = pc.pice * 0.7f;
                if (gold > price && gold < pc.pice)
                {
                    isAD = true;
                }
                else
                {
                    isAD = false;
                }
            }

        }
        else
        {
            view.pice.parent.activeSelf = false;
        }

    }

    /// <summary>
    /// A null argument keeps the previous value; a non-null object of another type makes the
    /// as-cast set cultivation to null.
    /// </summary>
    void InitCultivation(object pice)
    {
        if (pice != null)
        {
            cultivation = pice as CultivationWindow.Cultivation;
        }
    }
    public override bool ChangeLanguage()
    {
        return base.ChangeLanguage();
    }
    /// <summary>
    /// 稍后再说
    /// </summary>
    public void CancelBtnClick(UserEvent e, UserAction o)
    {
        // During a floor or wallpaper preview, this runs the cancel callback with floorSprite, the
        // sprite name saved by BUYFLOOR, to put the old image back. Both callbacks are then
        // cleared, so the next confirm or cancel takes the normal path.
        if (BUYFLOORcancel != null)
        {
            BUYFLOORcancel(floorSprite);
            BUYFLOORcancel = null;
            BUYFLOORBACK = null;
            UIPage.CurrentPage.PopUpWindow<CultivationWindow>(null);
            SceneInteractive.isByn = false;
            cultivation = null;
            UIPage.CurrentPage.Cmd("toolbg", true);
            UIPage.CurrentPage.Cmd("mask", true);

            return;
        }
        // Otherwise the selection is dropped. A pending purchase returns to the shop window with
        // the mask on, while a move closes the popup with the mask off.
        SceneInteractive.CancelSelect(false);
        if (SceneInteractive.isByn)
        {
            UIPage.CurrentPage.PopUpWindow<CultivationWindow>(null);
            SceneInteractive.isByn = false;
            cultivation = null;
            UIPage.CurrentPage.Cmd("toolbg", true);
            UIPage.CurrentPage.Cmd("mask", true);
        }
        else
        {
            UIPage.CurrentPage.Cmd("toolbg", true);
            UIPage.CurrentPage.Cmd("mask", false);
            UIPage.CurrentPage.HidePopWindow();
        }

    }
    /// <summary>
    /// 升级按钮
    /// </summary>
    public void UpgradeBtnClick(UserEvent e, UserAction o)
    {
        Debug.Log("点击升级按钮");
        // Reads the upgrade inputs from the Data child's localPosition: x plus z minus 1 is the
        // key, z the level and y the wid. Example: x 3001 and z 2 look up 3002 both in the
        // production line table and in that row's cost map.
        Transform dataTransform = SceneInteractive.SelectObject.Find("Data");
        if (dataTransform != null)
        {
            int id = (int)dataTransform.localPosition.x;
            Debug.Log("点击升级按钮" + (int)dataTransform.localPosition.x + " " + (int)dataTransform.localPosition.z);
            ProductionLineTableData proD = ResolvingCSV.GetProductionLineUpDataByID(id + (int)dataTransform.localPosition.z - 1);
            // A missing table row, or a missing cost entry below, ends the click without opening
            // anything.
            if (proD == null)
                return;

            Debug.Log("点击升级按钮");
            FurnitureLevelWindow.LevelUpMaterialData da = new FurnitureLevelWindow.LevelUpMaterialData();
            da.go = SceneInteractive.SelectObject;
            da.workingTime = (int)proD.takeUpTime;
            da.level = (int)dataTransform.localPosition.z;
            Debug.Log("点击升级按钮");
            if (proD.cost.TryGetValue(id + (int)dataTransform.localPosition.z - 1, out ProductionLineTableData.CostData[] cost))
            {
                da.costDatas = cost;
                da.wid = (int)dataTransform.localPosition.y;
                Debug.Log(proD.takeUpTime + "--------------------");
                // The level window is shown first and then gets the same data through the
                // OpenFurnitureLevelWindow command on currentPop.
                UIPage.CurrentPage.PopUpWindow<FurnitureLevelWindow>(da);
                UIPage.CurrentPage.currentPop.Cmd("OpenFurnitureLevelWindow", da);
            }






        }
    }

    /// <summary>
    /// 确定
    /// </summary>
    public void ConfirmBtnClick(UserEvent e, UserAction o)
    {
        // Button clicks always confirm with type 0; only the store button passes 1.
        ConfirmBtnClick(0);
    }
    /// <summary>
    /// 确定
    /// </summary>
    void ConfirmBtnClick(int accept = 0)
    {
        // A pending floor purchase takes over the confirm: the callback sends the buy request and
        // is cleared, and no layout request is built. BUYFLOORcancel stays set until the 2007
        // reply clears it.
        if (BUYFLOORBACK != null)
        {
            BUYFLOORBACK(BUYFLOORBACKdat);
            BUYFLOORBACK = null;
            return;
        }

        RequestBuyUPDATE_LAYOUT data = new RequestBuyUPDATE_LAYOUT();

        data.id = 1007;
        data.ver = "0.01";
        data.data = new FurnitureDisplay();
        data.data.furnitureWarehouse = new FurnitureWarehouse();
        // type starts as the accept argument, is forced to 1 while warehousePut is set, and
        // becomes 10 when buying.
        data.data.type = accept;
        if (SceneInteractive.warehousePut)
        {
            data.data.type = 1;
        }
        data.data.furnitureWarehouse.accountId = UserInfo.Instance.userData.data.id;
        var itemData = SceneInteractive.GetItemData();
        data.data.furnitureWarehouse.wid = itemData.wid;

        if (UIPage.CurrentPage.GetType() == typeof(CanteenPage))
        {
            data.data.map_type = 1;
        }
        else if (UIPage.CurrentPage.GetType() == typeof(CultivationPage))
        {
            data.data.map_type = 2;
        }
        // Same choice as in the ad handler: a purchase from a shop sends wid 0 and the stored shop
        // item, otherwise the selected scene item is moved.
        if (SceneInteractive.isByn && CultivationWindow.shopType != 0)
        {
            data.data.furnitureWarehouse.wid = 0;
            data.data.furnitureWarehouse.x = this.itemData.go.transform.position.x;
            data.data.furnitureWarehouse.y = this.itemData.go.transform.position.y;

            data.data.furnitureWarehouse.furnitureId = this.itemData.itemId;
            data.data.furnitureWarehouse.furnitureType = this.itemData.type;
            data.data.furnitureWarehouse.dir = itemData.data.dir;

            data.data.buyReq = new BuyReq();
            data.data.buyReq.shopId = this.itemData.shopid;
            data.data.buyReq.buyNum = 1;
            data.data.buyReq.shopType = (int)cultivation.shopType;

            data.data.furnitureWarehouse.isUse = 1;
            Debug.Log("购买商品");
            data.data.type = 10;
        }
        else
        {
            data.data.furnitureWarehouse.x = itemData.data.go.transform.position.x;
            data.data.furnitureWarehouse.y = itemData.data.go.transform.position.y;
            data.data.furnitureWarehouse.furnitureId = itemData.data.itemId;
            data.data.furnitureWarehouse.furnitureType = itemData.data.type;
            data.data.furnitureWarehouse.dir = itemData.data.dir;
            data.data.furnitureWarehouse.isUse = 1;
            Debug.Log("重新摆放");
            UIPage.CurrentPage.HidePopWindow();
            UIPage.CurrentPage.Cmd("toolbg", true);
            UIPage.CurrentPage.Cmd("mask", false);

        }
        data.data.furnitureWarehouse.isUse = isUse;
        //发送
        var str = LitJson.JsonMapper.ToJson(data);
        Debug.Log(str);
        TcpScoketControll.Instance.SendStringMessage(str);
        // Reset so that after a store, the next confirm sends isUse 1 again.
        isUse = 1;
    }
    /// <summary>
    /// Handles server replies by command number; only 2007 is acted on.
    /// </summary>
    public override void Cmd(int cmd, object dat)
    {
        base.Cmd(cmd, dat);
        Debug.Log(dat as string);
        switch (cmd)
        {
            case 2007:
                // This is the reply to request 1007. A bought floor or wallpaper has nothing left to undo.
                BUYFLOORcancel = null;
                // The selected object is saved with the reply data and added to the page's scene
                // furniture list.
                ReceiveBuyUPDATE_LAYOUT buy = LitJson.JsonMapper.ToObject<ReceiveBuyUPDATE_LAYOUT>(dat as string);
                Debug.Log("购买完成");
                SceneInteractive.SelectObjectDataSave(buy);
                UIPage.CurrentPage.Cmd("ADDSceneFurnitures", SceneInteractive.SelectObject);

                //金币改变提示
                if (buy.data.accountData.gold != UserInfo.Instance.userData.data.accountData.gold)
                {
                    // Each delta is the local value minus the reply's. Example: local gold 500 and
                    // a reply of 380 show a tip of -120 and store 380.
                    int gold = UserInfo.Instance.userData.data.accountData.gold - buy.data.accountData.gold;
                    UIPage.CurrentPage.Cmd("TipWindow", "-" + gold + "金币");
                    UserInfo.Instance.userData.data.accountData.gold = buy.data.accountData.gold;
                }
                //钻石改变提示
                if (buy.data.accountData.diamond != UserInfo.Instance.userData.data.accountData.diamond)
                {
                    int diamond = UserInfo.Instance.userData.data.accountData.diamond - buy.data.accountData.diamond;
                    UIPage.CurrentPage.Cmd("TipWindow", "-" + diamond + "砖石");
                    UserInfo.Instance.userData.data.accountData.diamond = buy.data.accountData.diamond;
                }
                //设置页面刷新新的账号信息
                UIPage.CurrentPage.Cmd("refreshUIaccountData", buy.data.accountData);
                // Clears the buying state and the selection, returns to the shop window with the
                // mask on, and sends OpenShop false. This runs for every 2007 reply, plain moves
                // included.
                SceneInteractive.isByn = false;
                SceneInteractive.CancelSelect(false);
                UIPage.CurrentPage.PopUpWindow<CultivationWindow>(null);
                SceneInteractive.isByn = false;
                cultivation = null;
                UIPage.CurrentPage.Cmd("toolbg", true);
                UIPage.CurrentPage.Cmd("mask", true);
                UIPage.CurrentPage.Cmd("OpenShop", false);
                break;

        }
    }
    /// <summary>
    /// Clears warehousePut so the next confirm no longer forces type 1. It then calls Init on every
    /// Floor under WayGrid's first child, inactive ones included, and turns PutObj back on.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        SceneInteractive.warehousePut = false;
        var wayGrid = GameObject.Find("WayGrid");
        if (wayGrid)
        {
            var floors = wayGrid.transform.GetChild(0).GetComponentsInChildren<Floor>(true);
            foreach (var f in floors)
            {
                f.Init();
            }
        }
        UIPage.CurrentPage.Cmd("PutObj", true);
    }

    /// <summary>
    /// Set to Con by BUYFLOOR and cleared after one use, by ConfirmBtnClick(int) or by the cancel
    /// button. While it is non-null, confirm sends the floor purchase instead of a layout request.
    /// </summary>
    public Action<CultivationWindow.Cultivation> BUYFLOORBACK;
    /// <summary>
    /// The shop item that ConfirmBtnClick(int) hands to BUYFLOORBACK.
    /// </summary>
    public CultivationWindow.Cultivation BUYFLOORBACKdat;
    /// <summary>
    /// Starts a floor or wallpaper preview: stores the shop item, arms both callbacks, shows only
    /// cancel and confirm in the narrow layout, and swaps the scene sprite for the item's icon.
    /// </summary>
    public void BUYFLOOR(CultivationWindow.Cultivation dat)
    {
        BUYFLOORBACKdat = dat;
        BUYFLOORBACK = new Action<CultivationWindow.Cultivation>(Con);
        view.cancelBtn.Context.activeSelf = true;
        view.confirmBtn.Context.activeSelf = true;
        view.UpgradeBtn.Context.activeSelf = false;
        view.acceptBtn.Context.activeSelf = false;
        view.rotateBtn.Context.activeSelf = false;
        view.bg.SizeDelta = new Vector2(450, 250);
        view.cancelBtn.Context.localPosition = new Vector3(-100, 0, 0);
        view.confirmBtn.Context.localPosition = new Vector3(100, 0, 0);
        // FLOOR and FARM_FLOOR target the floor object; any other shop type targets the wallpaper.
        if (dat.shopType == ShopType.FLOOR||dat.shopType==ShopType.FARM_FLOOR)
        {
            BUYFLOORDATA = GameObject.Find("TheFloor/Floor").transform;
            
        }
        else
        {
            BUYFLOORDATA = GameObject.Find("TheWallpaper/Wallpaper").transform;
        }
        if (BUYFLOORDATA != null)
        {
            // The preview uses a Sprites/Default material, and Cancel puts back the URP 2D lit
            // one. The current sprite name is saved before the swap so that cancel can restore it.
            Material material = new Material(Shader.Find("Sprites/Default"));
            BUYFLOORDATA.GetComponent<SpriteRenderer>().material = material;
            floorSprite = BUYFLOORDATA.GetComponent<SpriteRenderer>().sprite.name;
            BUYFLOORDATA.GetComponent<SpriteRenderer>().sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(dat.icon), dat.icon);
        }
        BUYFLOORcancel = new Action<string>(Cancel);
    }

    /// <summary>
    /// Sends the floor purchase as a 1007 request with wid 0, position 0,0, no type set, and one
    /// unit of the shop item; the 2007 reply finishes it.
    /// </summary>
    public void Con(CultivationWindow.Cultivation dat)
    {
        RequestBuyUPDATE_LAYOUT data = new RequestBuyUPDATE_LAYOUT();

        data.id = 1007;
        data.ver = "0.01";
        data.data = new FurnitureDisplay();
        data.data.furnitureWarehouse = new FurnitureWarehouse();
        data.data.furnitureWarehouse.accountId = UserInfo.Instance.userData.data.id;

        if (UIPage.CurrentPage.GetType() == typeof(CanteenPage))
        {
            data.data.map_type = 1;
        }
        else if (UIPage.CurrentPage.GetType() == typeof(CultivationPage))
        {
            data.data.map_type = 2;
        }

        data.data.furnitureWarehouse.wid = 0;
        data.data.furnitureWarehouse.x = 0;
        data.data.furnitureWarehouse.y = 0;

        data.data.furnitureWarehouse.furnitureId = dat.ItemId;
        data.data.furnitureWarehouse.furnitureType = dat.type;
        data.data.furnitureWarehouse.dir = dat.dir;

        data.data.buyReq = new BuyReq();
        data.data.buyReq.shopId = dat.shopid;
        data.data.buyReq.buyNum = 1;
        data.data.buyReq.shopType = (int)dat.shopType;
        Debug.Log("购买商品");
        //发送
        var str = LitJson.JsonMapper.ToJson(data);
        TcpScoketControll.Instance.SendStringMessage(str);
    }
    /// <summary>
    /// Undoes the preview by loading the sprite called name from pictures.unity3d, with its sheet
    /// looked up from that name. The name of the sprite being replaced is recorded in floorSprite
    /// first.
    /// </summary>
    public void Cancel(string name)
    {
        if (BUYFLOORDATA != null)
        {
            Material material = new Material(Shader.Find("Universal Render Pipeline/2D/Sprite-Lit-Default"));
            BUYFLOORDATA.GetComponent<SpriteRenderer>().material = material;
            floorSprite = BUYFLOORDATA.GetComponent<SpriteRenderer>().sprite.name;//本地的保存图片名称
            BUYFLOORDATA.GetComponent<SpriteRenderer>().sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(name), name);
        }
    }
    /// <summary>
    /// Name of the sprite shown before the last swap. After BUYFLOOR it holds the original image
    /// that the cancel button restores.
    /// </summary>
    public string floorSprite;
    Transform BUYFLOORDATA;    //图片的transform 直接关联上了
    /// <summary>
    /// Set to Cancel by BUYFLOOR. The cancel button clears it after use, or the 2007 reply clears
    /// it once the purchase is done.
    /// </summary>
    public Action<string> BUYFLOORcancel;
}
