/*
 * Handles touch interaction with placed scene objects: tapping them, picking them up with a long
 * press for decoration, moving and rotating them, tinting them on collision and putting them back.
 * All of it runs through static state on one class. Input coordinates go through
 * HguiCoordinateToUgui.ToUgui, become world points via Camera.main, and are tested with a
 * zero-length Physics2D ray, which acts as a point query. A long press ends in SelectItem, which
 * stores the object in SelectObject; ItemMove then drags it, the trigger handlers tint it, and
 * CancelSelect destroys it or restores its saved position and direction. Each object has a child
 * named Data whose local position x holds the item id, y the wid and z a level, and whose local
 * scale x holds the direction.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIModel;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
//建筑类型
public static class SceneInteractive
{
    /// <summary>
    /// Camera size limits and background extents. A second set with the same roles and larger
    /// extents follows below.
    /// </summary>
    public static float minOrthographicSize = 10f;//背景最小范围
    public static float defaultOrthographicSize = 18;//背景默认范围
    public static float maxOrthographicSize = 24;//背景最大范围
    public static float width = 29f;//背景宽度
    public static float hight = 13;//背景高度
   //点位置限制
    public static float Scene_width = -9;//宽度
    public static float Scene_hight = 0;//高度

    /// <summary>
    /// Second set of camera size and background limits, prefixed with s, kept beside the first set.
    /// </summary>
    public static float sminOrthographicSize = 10f;//背景最小范围
    public static float sdefaultOrthographicSize = 18;//背景默认范围
    public static float smaxOrthographicSize = 24;//背景最大范围
    public static float swidth = 49f;//背景宽度
    public static float shight = 39;//背景高度
                                            //点位置限制
    public static float Scene_swidth = -29;//宽度
    public static float Scene_shight = -14;//高度

    public static List<TipWindow> tips = new List<TipWindow>();

    /// <summary>
    /// Object currently picked up for decoration; null when nothing is selected. Most methods below
    /// either require it to be null (tapping, long press) or non-null (moving, saving,
    /// GetItemData).
    /// </summary>
    public static Transform SelectObject;

    /// <summary>
    /// Colliders the selected object currently overlaps; kept free of duplicates by the enter
    /// handler, and an empty list means the spot is clear.
    /// </summary>
    public static List<Collider2D> SelectObjectTrigers = new List<Collider2D>();
    /// <summary>
    /// Every SpriteRenderer under the selected object, filled by SelectItem so recolouring covers
    /// child sprites as well as the root.
    /// </summary>
    public static List<SpriteRenderer> SelectObjectSprites = new List<SpriteRenderer>();

    /// <summary>
    /// Restored by CancelSelect when a pick-up is abandoned; also overwritten by
    /// SelectObjectDataSave after the server confirms a new layout.
    /// </summary>
    public static Vector3 SelectObjectPos;//所选物体在摘取前的位置
    public static int SelectObjectDir;//所选物体在摘取前的方向
    #region  建筑选中移动和翻转
    public static void ItemMove(Vector3 coordinates)
    {
        // Converts the incoming point first, because ScreenToWorldPoint expects the converted
        // coordinates, as in every other method here.
        coordinates = HguiCoordinateToUgui.ToUgui(coordinates);
        if (SelectObject != null)
        {
            Vector3 v3 = Camera.main.ScreenToWorldPoint(coordinates);
           
            v3.z = 0;
            // Snaps to a 0.125 grid by removing the remainder; e.g. x = 1.3 gives 1.3 % 0.125 =
            // 0.05, so x becomes 1.25. C# % keeps the sign, so -1.3 becomes -1.25, snapping toward
            // zero on both sides.
            v3.x -= v3.x % 0.125f;
            v3.y -= v3.y % 0.125f;
            SelectObject.transform.position = v3;
        }
    }
    #endregion
    #region 所选物体左右翻转
    /// <summary>
    /// Object under the finger during the current long press, with LongPressDownTimes as the moment
    /// it was first hit; both reset when the finger moves to another object.
    /// </summary>
    public static Transform SelectObjectLongPress;
    public static float LongPressTime = 1;//长按判定时间
    public static float LongPressDownTime = 0;//按下时间
    public static float LongPressDownTimes = 0;//第二次按下时间
    public static bool IsLongPress = false;//可以进入装修模式
    /// <summary>
    /// Called repeatedly while a press is held, with time as a running clock. The first hit records
    /// the object and time. After more than 0.5 s on the same object the ring progress window
    /// opens, and once LongPressTime is reached the object is selected and the decoration window is
    /// shown. Moving onto a different object restarts the timing.
    /// </summary>
    public static void ItemLongPress(Vector3 coordinates, float time)
    {
        if (!IsLongPress)
        {
            Debug.Log("不能进入装修模式");
            return;

        }
        #region 判断
        // No pick-up while isScale or DragCamera is set or while something is already selected.
        if (isScale || DragCamera) return;
        // Keeps the raw, unconverted input point, which is what the ring window receives.
        Vector3 worldPosition = coordinates;
        if (SelectObject != null) return;
        coordinates = HguiCoordinateToUgui.ToUgui(coordinates);
        RaycastHit2D raycast = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(coordinates), Vector2.zero);
        // Only colliders on layer 8 can be picked up; a miss or another layer drops into the else
        // branch that closes the ring window.
        if (raycast.collider != null&&raycast.collider.gameObject.layer==8)
        {
            // These two objects are reacted to on tap in Production and are never picked up.
            if (raycast.collider.gameObject.name == "FCCat"|| raycast.collider.gameObject.name == "mailBox") return;
            // The 0.5 s delay keeps the ring window from flashing up on short taps; it is re-sent
            // on each call after that, which also keeps it at the current point.
            if (SelectObjectLongPress == raycast.collider.transform && time- LongPressDownTimes> 0.5f)
            {
                UIPage.CurrentPage.PopUpWindow<RingProcessingBarWindow>(worldPosition);
                UIPage.CurrentPage.currentPop.Cmd("OpenRingProcessingBarWindow", worldPosition);
            }
        #endregion
            if (SelectObjectLongPress == null)
            {
                
                    SelectObjectLongPress = raycast.collider.transform;
                    LongPressDownTimes = time;
                    
                

            }
            else if (SelectObjectLongPress != raycast.collider.transform)
            {
                SelectObjectLongPress = raycast.collider.transform;
                LongPressDownTimes = time;
 
            }
            else if(SelectObjectLongPress == raycast.collider.transform&& time - LongPressDownTimes >= LongPressTime)
            {
                // Threshold reached: select the object and save its position and direction before
                // any change, so CancelSelect can return it to this state.
                SelectItem(SelectObjectLongPress);
                isByn = false;
                SelectObjectPos = SelectObjectLongPress.position;
                // The Data child's local scale x holds the direction; it is truncated to int for
                // later comparison.
                SelectObjectDir = (int)SelectObjectLongPress.Find("Data").localScale.x;//进入修改状态前保存数据
                // The ring window is closed before the decoration window opens, since Cmd goes to
                // whichever popup is current.
                UIPage.CurrentPage.currentPop.Cmd("CloseRingProcessingBarWindow");
                UIPage.CurrentPage.PopUpWindow<DecorationWindow>();
                UIPage.CurrentPage.Cmd("PutObj",false);

         
                    Transform data = SelectObject.Find("Data");
                    // A countdown text under the object marks a function area; without one the
                    // object is handled as furniture with rotate and retract flags from its table
                    // row.
                    Transform countdownNew = SelectObject.Find("Countdown/Canvas/countdownText");
                if (countdownNew != null)
                {//功能区的装修
                    DecorationWindow.DecorationUpDate decorationUpDate = new DecorationWindow.DecorationUpDate();
                    decorationUpDate.userUpdate = true;
                    // Upgrading is refused while the timer is still running or while the text
                    // shows the harvest-ready label.
                    if (countdownNew.GetComponent<CountDown>().GetTime()  > 0|| countdownNew.GetComponent<CountDown>().GetTimeString() == "可收获")
                    {//功能区升级中不允许操作

                        decorationUpDate.isUpdate = false;
                    }
                    else
                    {

                        decorationUpDate.isUpdate = true;
                    }
                    UIPage.CurrentPage.currentPop.Cmd("InitButtonPosition", decorationUpDate);
                }
                else
                {//活动家具装修

                    DecorationWindow.DecorationUpDate decorationUpDate = new DecorationWindow.DecorationUpDate();
                    decorationUpDate.userUpdate = false;
                    // Reads the furniture row by the item id stored in Data's local x.
                    CSV csv = ResolvingCSV.ItemTableDataByID((int)data.transform.localPosition.x);
                    // Rotate value 2 enables the direction button; retract value 1 enables the
                    // accept button.
                    if (csv.rotate == 2)
                    {
                        decorationUpDate.isDir = true;
                    }
                    if (csv.retract == 1)
                    {
                        decorationUpDate.accept = true;
                    }
                    UIPage.CurrentPage.currentPop.Cmd("InitButtonPosition", decorationUpDate);
                }
                    // Clears the pending press so the next held frame does not select the same
                    // object a second time.
                    SelectObjectLongPress = null;
                
            }
                
            // Maps the elapsed time past the 0.5 s delay onto 0 to 1; with LongPressTime = 1, 0.75
            // s after the first hit gives (0.75 - 0.5) / 0.5 = 0.5. Before 0.5 s the value is
            // negative.
            float progressBar = (time - LongPressDownTimes-0.5f) / (LongPressTime-0.5f);
            if (UIPage.CurrentPage.currentPop != null)
            {
                UIPage.CurrentPage.currentPop.Cmd("UndateProgress", progressBar);
                return;
            }

        }
        else
        {
            // Finger not over a pickable object: close the ring and forget the pending press, but
            // only when a popup exists to receive the command.
            if (UIPage.CurrentPage.currentPop != null)
            {
                UIPage.CurrentPage.currentPop.Cmd("CloseRingProcessingBarWindow");
                SelectObjectLongPress = null;
            }
        }
        

    }

    /// <summary>
    /// Re-sends the ring window position from the pressed object's current world position,
    /// converted to screen and then through the same coordinate conversion used for input.
    /// </summary>
    public static void RingProcessingPosUpdate(UIElement RingProcessing)
    {
        if (SelectObjectLongPress != null)
        {
            Vector3 wposition = SelectObjectLongPress.transform.position;

            wposition = Camera.main.WorldToScreenPoint(wposition);
            wposition = HguiCoordinateToUgui.ToUgui(wposition);
            UIPage.CurrentPage.currentPop.Cmd("OpenRingProcessingBarWindow", wposition);
        }
    }

    /// <summary>
    /// Cancels a pending long press; the pending object is cleared only when a popup is open.
    /// </summary>
    public static void ClearSelectObjectLongPress()
    {
        if (UIPage.CurrentPage.currentPop != null)
        {
            UIPage.CurrentPage.currentPop.Cmd("CloseRingProcessingBarWindow");
            SelectObjectLongPress = null;
            return;
        }
    }
    #endregion

    #region 检测所选物体是否为建筑
    /// <summary>
    /// 检测所选物体是否为建筑
    /// </summary>
    /// <param name="coordinates"></param>
    /// <returns></returns>
    public static bool DetectionTarget(Vector3 coordinates)
    {
        // Returns true only when the point hits the selected object's own collider, not one of its
        // children's or another object's.
        coordinates = HguiCoordinateToUgui.ToUgui(coordinates);
        RaycastHit2D raycast = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(coordinates), Vector2.zero);
        if (raycast.collider!= null)
        {
            if(SelectObject!=null)
            if (raycast.collider.transform== SelectObject)
            {
                return true;
            }
        }
         return false;
         
       
    }
    
    #endregion
    #region 长按进入拿起建筑
    /// <summary>
    /// 长按进入拿起建筑
    /// </summary>
    /// <param name="coordinates"></param>
    /// <returns></returns>
    public static bool LongPressItem(Vector3 coordinates)
    {
        // True when the point hits any collider while nothing is selected; the layer is not
        // checked here.
        coordinates = HguiCoordinateToUgui.ToUgui(coordinates);
        RaycastHit2D raycast = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(coordinates), Vector2.zero);
        if (raycast.collider != null)
        {
            if (SelectObject == null)
            {
                return true;
            }
        }
        return false;

    }
    #endregion
    #region 选中建筑
    /// <summary>
    /// 选中建筑
    /// </summary>
    /// <param name="transform"></param>
    public static void SelectItem(Transform transform)
    {
        SelectObjectSprites.Clear();
        SelectObject = transform;
        SelectObject.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0f;
        SelectObject.gameObject.AddComponent<ItemTrigger>();
        //获取当前图片组件  
        SelectObjectSprites.AddRange(SelectObject.GetComponentsInChildren<SpriteRenderer>());
        Material material = new Material(Shader.Find("Sprites/Default"));
        //修改图片组件的材质
        SelectObject.GetComponent<SpriteRenderer>().material = material;
    }
    #endregion
    #region 取消所选建筑
    /// <summary>
    /// 取消所选建筑
    /// </summary>
    ///  bool delete 是否删除 true删除
    public static void CancelSelect(bool delete=false)
    {
        // Non-short-circuit OR; with bool operands it gives the same result as ||.
        if (isByn|delete)
        {
            if (SelectObject != null)
            {
                UnityEngine.Object.Destroy(SelectObject.gameObject);
            }
        }
        else
        {
            if (SelectObject != null)
            {
                Transform data = SelectObject.Find("Data");
                // Rebuilding is only needed when the current direction differs from the one saved
                // at pick-up.
                if (SelectObject.Find("Data").localScale.x != SelectObjectDir) {
                    int x = SelectObjectDir;
                    switch (x)
                    {
                        case 0:
                            // Direction 0 uses the base prefab: the name minus its last two
                            // characters, so a name like "Table_1" gives "Table".
                            string name = SelectObject.name.Remove(SelectObject.name.Length-2,2);
                            GameObject resource = ElementAsset.FindResource<GameObject>("prefabs.unity3d", name);
                            //朝向向上
                            if (resource != null)
                            {
                               // The replacement takes over the old object's world position and
                               // its Data local position, which carries item id, wid and level.
                               // These must be copied before the old object is destroyed.
                               GameObject gameObject= UnityEngine.Object.Instantiate(resource);
                                gameObject.name = resource.name;


                                gameObject.transform.position = SelectObject.position;
                                Transform transform = gameObject.transform.Find("Data");
                                transform.localPosition = data.localPosition;

                                Vector3 scale = data.localScale;
                                scale.x = SelectObjectDir;
                                transform.localScale = scale;

                                // Removed at once rather than at frame end, then the replacement
                                // goes through SelectItem so SelectObject and the sprite list
                                // point at the new object for the steps below.
                                UnityEngine.Object.DestroyImmediate(SelectObject.gameObject);

                                SelectItem(gameObject.transform);
                            }
                            else
                            {
                                // No prefab with that name: the object keeps its current direction
                                // and a tip is shown.
                                UIPage.CurrentPage.Cmd("TipWindow","当前无法旋转");
                            }
                            break;
                        default:
                            string typeName  = SelectObject.name;
                            typeName = typeName.Remove(typeName.Length-2, 2);
                            // Direction 0 means the current name has no two-character suffix, so
                            // the full name is the base.
                            if (data.localScale.x == 0) {

                                typeName = SelectObject.name;
                            }
                            
                            // Other directions load "<base>_<direction>"; e.g. base "Table" with
                            // direction 2 loads "Table_2".
                            GameObject resource2 = ElementAsset.FindResource<GameObject>("prefabs.unity3d", typeName+"_"+x);
                            if (resource2 != null)
                            {
                                GameObject gameObject = UnityEngine.Object.Instantiate(resource2);
                                gameObject.name = resource2.name;

                                gameObject.transform.position = SelectObject.position;
                                Transform transform = gameObject.transform.Find("Data");
                                transform.localPosition = data.localPosition;

                                Vector3 scale = data.localScale;
                                scale.x = x;
                                transform.localScale = scale;
                                UnityEngine.Object.DestroyImmediate(SelectObject.gameObject);

                                SelectItem(gameObject.transform);
                            }
                            else {
                                // Fallback when no prefab exists for that direction: the base
                                // prefab is used and the direction is stored as 0.
                                resource2 = ElementAsset.FindResource<GameObject>("prefabs.unity3d", typeName);
                                if (resource2 != null) {
                                    GameObject gameObject = UnityEngine.Object.Instantiate(resource2);
                                    gameObject.name = resource2.name;

                                    gameObject.transform.position = SelectObject.position;
                                    Transform transform = gameObject.transform.Find("Data");
                                    transform.localPosition = data.localPosition;

                                    Vector3 scale = data.localScale;
                                    scale.x = 0;
                                    transform.localScale = scale;
                                    UnityEngine.Object.DestroyImmediate(SelectObject.gameObject);

                                    SelectItem(gameObject.transform);
                                }
                                else
                                {
                                    UIPage.CurrentPage.Cmd("TipWindow", "当前无法旋转");

                                }


                            }

                            break;

                    }
                }

                // Destroy is deferred to the end of the frame, so these components stay until
                // then; they are looked up on SelectObject, which may already be the replacement.
                ItemTrigger itemTrigger = SelectObject.gameObject.GetComponent<ItemTrigger>();
                Rigidbody2D rigidbody2D = SelectObject.gameObject.GetComponent<Rigidbody2D>();

                if (itemTrigger != null)
                {
                    UnityEngine.Object.Destroy(SelectObject.gameObject.GetComponent<ItemTrigger>());
                }
                if (rigidbody2D != null)
                {
                    UnityEngine.Object.Destroy(SelectObject.gameObject.GetComponent<Rigidbody2D>());

                }
                // Returns the object, or its replacement, to where it stood before pick-up.
                SelectObject.position = SelectObjectPos;

            }


        }
        //恢复teme颜色
        SelectObjectSpritesColour(255, 255, 255, 255, false);
        SelectObjectTrigers.Clear();
        //清空数组
        SelectObjectSprites.Clear();
        SelectObject = null;
    }
    #endregion
    #region 设置teme颜色
    /// <summary>
    /// 设置teme颜色
    /// </summary>
    /// <param name="r"></param>
    /// <param name="g"></param>
    /// <param name="b"></param>
    /// <param name="a"></param>
    public static void SelectObjectSpritesColour(int r, int g, int b, int a,bool isphotic=true)
    {
        Material material = new Material(Shader.Find("Sprites/Default"));
        Material material2 = new Material(Shader.Find("Universal Render Pipeline/2D/Sprite-Lit-Default"));
        if (!isphotic)
        {
            material = material2;
        }
        Color color = new Color(r / 255f, g / 255f, b / 255f, a / 255f);//temo颜色
        for (int i = 0;i< SelectObjectSprites.Count;i++) {
            if (SelectObjectSprites[i]!=null) 
            {
                SelectObjectSprites[i].color = color;

                SelectObjectSprites[i].material = material;
            }
        }
    }
    #endregion
    #region 选中物体碰撞改变颜色
    /// <summary>
    /// 选中物体碰撞改变颜色
    /// </summary>
    /// <param name="collider"></param>
   public static void SelectObjectTrigerEventEnter(Collider2D collider)
    {
        if (!SelectObjectTrigers.Contains(collider))
        {
            SelectObjectTrigers.Add(collider);
        }
        SelectObjectSpritesColour(255, 0, 0, 200,true);

        UIPage.CurrentPage.currentPop.Cmd("unconfirm");
    }
 
    #endregion
    /// <summary>
    /// 选中物体离开碰撞区改变颜色
    /// </summary>
    /// <param name="collider"></param>
    public static void SelectObjectTrigerEventExit(Collider2D collider)
    {
        if (SelectObjectTrigers.Contains(collider)) 
        {
            SelectObjectTrigers.Remove(collider);
        }
        if (SelectObjectTrigers.Count>0)
        {
            SelectObjectSpritesColour(255, 0, 0, 200, true);
            if (UIPage.CurrentPage.currentPop != null)
            {
                UIPage.CurrentPage.currentPop.Cmd("unconfirm");

            }
            
        }
        else
        {
            SelectObjectSpritesColour(255, 255, 255, 255);
            if (UIPage.CurrentPage.currentPop != null)
            {
                UIPage.CurrentPage.currentPop.Cmd("confirm");

            }

         }
    }
    /// <summary>
    /// 存储所选建筑数据
    /// </summary>
    public static void SelectObjectDataSave(ReceiveBuyUPDATE_LAYOUT redata)
    {
        if (SelectObject == null)
        {
            Debug.Log("SelectObject为空");
            return;
        }
        Vector3 v3 = Vector3.zero;
        v3.x=(float)redata.data.furnitureWarehouse.x;
        v3.y =(float)redata.data.furnitureWarehouse.y;
        SelectObjectPos = v3;
        SelectObject.position = v3;
        SelectObjectDir = redata.data.furnitureWarehouse.dir;
            Transform data = SelectObject.transform.Find("Data");
            Vector3 pos = data.position;
        pos.x = redata.data.furnitureWarehouse.furnitureId;
        pos.y = redata.data.furnitureWarehouse.wid;
        if (redata.data.furnitureWarehouse.lineData != null) {
            pos.z = redata.data.furnitureWarehouse.lineData.level;
        }
        data.localPosition = pos;
    }
    
    /// <summary>
    /// Sends a level-up for the selected object using the wid in Data's local y; SelectObject must
    /// be set.
    /// </summary>
    public static void UpdataFurniture() { 
        CultivationMessage.LEVEL_UP_LINE((int)SelectObject.transform.Find("Data").localPosition.y);
        
    }
    #region  点击建筑升级生产

    #endregion
    /// <summary>
    /// Tap handling, active only when nothing is selected. Layer 8 hits open the mailbox or
    /// leaflet, drive a countdown object, or branch on the item id in Data's local x. Layer 11 hits
    /// are passed to CustomerController when the account status is 1.
    /// </summary>
    public static void Production(Vector3 coordinates)
    {
        if (SelectObject == null)
        {
            Debug.Log("手指位置"+ coordinates +"鼠标位置" + Input.mousePosition);
            coordinates = HguiCoordinateToUgui.ToUgui(coordinates);
            RaycastHit2D raycast = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(coordinates), Vector2.zero);
            if(raycast.collider != null&& raycast.collider.gameObject.layer ==8) {
                    if(raycast.collider.gameObject.name == "mailBox")
                    {
                     Debug.Log("打开邮箱");
                     // Returns here, so the mailbox never reaches the countdown or item-id checks
                     // below.
                     MailManagger.Inistance.ClickMail();
                     return;
                    }
                if (raycast.collider.gameObject.name == "FCCat")
                {
                    Debug.Log("打开招揽顾客（招财猫）");

                    // No return after the leaflet, so the countdown and item-id checks below still
                    // run for this object.
                    UIPage.CurrentPage.PopUpWindow<Leaflet>();
                }
                Transform countdownNew = raycast.collider.transform.Find("Countdown/Canvas/countdownText");
                if (countdownNew != null) {
                    CountDown countDown = countdownNew.GetComponent<CountDown>();
                    if (countDown != null)
                    {
                        // working 0 sends a request with id 1012 for this wid; otherwise a request
                        // with id 1013 is sent only once GetTime() has reached zero. A running
                        // timer does nothing.
                        if (countDown.working == 0)
                        {
                            Transform data3 = raycast.collider.transform.Find("Data");

                            RequestFeed requestFeed = new RequestFeed();
                            requestFeed.id = 1012;
                            requestFeed.ver = "0.01";
                            
                            requestFeed.data = new Feed();
                            requestFeed.data.wId =(int)data3.localPosition.y;
                            TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(requestFeed));
                            return;
                        }
                        else
                        {
                            if (countDown.GetTime() <= 0)
                            {
                                //收获
                                Transform data3 = raycast.collider.transform.Find("Data");

                                RequestFeed requestFeed = new RequestFeed();
                                requestFeed.id = 1013;
                                requestFeed.ver = "0.01";

                                requestFeed.data = new Feed();
                                requestFeed.data.wId =(int)data3.localPosition.y;


                                TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(requestFeed));
                            }
                        }
                            
                    }
                    else
                    {
                       
                        //喂养
                        CultivationMessage.FEED_FARM((int)raycast.collider.transform.Find("Data").localPosition.y);
                        Debug.Log("喂养");
                    }
                }
                else
                {
                    Transform data = raycast.collider.transform.Find("Data");
                    if (data != null)
                    {
                        // The item id is stored as a float in Data's local x and truncated here;
                        // ids not listed below do nothing.
                        int i = (int)data.localPosition.x;
                        Debug.Log(i);
                        switch (i)
                        {
                            //查看仓库（发送消息）
                            case 10001001:

                                // Both warehouse cases send request 1009 with page 1 and page size
                                // 999, differing only in depotType (3 here, 2 below) and the
                                // DepotType set on the page before sending.
                                RequestGET_WAREHOUSE requestGET_WAREHOUSE = new RequestGET_WAREHOUSE();
                                requestGET_WAREHOUSE.id =1009;
                                requestGET_WAREHOUSE.ver = "0.01";
                                requestGET_WAREHOUSE.data = new GET_WAREHOUSE();
                                requestGET_WAREHOUSE.data.page_num = 1;
                                requestGET_WAREHOUSE.data.page_size = 999;
                                requestGET_WAREHOUSE.data.depotType = 3;
                                UIPage.CurrentPage.Cmd("SetDepotType",DepotType.WAREHOUSE);
                                TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(requestGET_WAREHOUSE));
                              
                                break;
                           case 11001001:
                           case 11001002:
                           case 11001003:
                                // 暖夏堂
                                UIPage.CurrentPage.PopUpWindow<WarmStageWindow>();
                                WarmStageModel warmStageModel = raycast.collider.transform.GetComponent<WarmStageModel>();
                                warmStageModel.wId = (int)warmStageModel.transform.Find("Data").localPosition.y;

                                UIPage.CurrentPage.currentPop.Cmd("OpenWarmStage", raycast.collider.transform.GetComponent<WarmStageModel>());
                                break;
                            case 10007001:

                                RequestGET_WAREHOUSE requestGET_WAREHOUSE2 = new RequestGET_WAREHOUSE();
                                requestGET_WAREHOUSE2.id = 1009;
                                requestGET_WAREHOUSE2.ver = "0.01";
                                requestGET_WAREHOUSE2.data = new GET_WAREHOUSE();
                                requestGET_WAREHOUSE2.data.page_num = 1;
                                requestGET_WAREHOUSE2.data.page_size = 999;
                                requestGET_WAREHOUSE2.data.depotType = 2;
                                UIPage.CurrentPage.Cmd("SetDepotType", DepotType.ICE_BOX);
                                TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(requestGET_WAREHOUSE2));

                                break;
                            //查看锅
                            case 10002001:
                                // SendCooking opens the cooking window, so this SetMachine goes to
                                // that window; the same pairing repeats for every machine case.
                                SendCooking(10002001, MachineTypes.RICE_COOKER);
                                UIPage.CurrentPage.currentPop.Cmd("SetMachine", raycast.collider.gameObject);
                                break;
                            case 10003001:
                                SendCooking(10003001,MachineTypes.STEAMER);
                                UIPage.CurrentPage.currentPop.Cmd("SetMachine", raycast.collider.gameObject);
                                break;
                            case 10004001:

                                SendCooking(10004001,MachineTypes.WOK);
                                UIPage.CurrentPage.currentPop.Cmd("SetMachine", raycast.collider.gameObject);
                                break;
                            case 10005001:
                                SendCooking(10005001, MachineTypes.FRYING_PAN);
                                UIPage.CurrentPage.currentPop.Cmd("SetMachine", raycast.collider.gameObject);
                                break;
                            case 10006001:
                                SendCooking(10006001, MachineTypes.SOUP_PAN);
                                UIPage.CurrentPage.currentPop.Cmd("SetMachine", raycast.collider.gameObject);
                                break;
                            case 10008001:
                                SendCooking(10008001, MachineTypes.GRILL);
                                UIPage.CurrentPage.currentPop.Cmd("SetMachine", raycast.collider.gameObject);
                                break;
                         
                               
                            case 10009001:
                                SendCooking(10009001, MachineTypes.RICE_COOKER2);
                                UIPage.CurrentPage.currentPop.Cmd("SetMachine", raycast.collider.gameObject);
                                break;
                            case 10010001:
                                SendCooking(10010001, MachineTypes.STEAMER2);
                                UIPage.CurrentPage.currentPop.Cmd("SetMachine", raycast.collider.gameObject);
                                break;
                            case 10011001:

                                SendCooking(10011001, MachineTypes.WOK2);
                                UIPage.CurrentPage.currentPop.Cmd("SetMachine", raycast.collider.gameObject);
                                break;
                            case 10012001:
                                SendCooking(10012001, MachineTypes.FRYING_PAN2);
                                UIPage.CurrentPage.currentPop.Cmd("SetMachine", raycast.collider.gameObject);
                                break;
                            case 10013001:
                                SendCooking(10013001, MachineTypes.SOUP_PAN2);
                                UIPage.CurrentPage.currentPop.Cmd("SetMachine", raycast.collider.gameObject);
                                break;
                            case 10014001:
                                SendCooking(10014001, MachineTypes.GRILL2);
                                UIPage.CurrentPage.currentPop.Cmd("SetMachine", raycast.collider.gameObject);
                                break;

                        }
                    }
                }
            }else if (raycast.collider != null && raycast.collider.gameObject.layer == 11)
            {
                if (UserInfo.Instance.userData.data.accountData.status== 1)
                {
                    Debug.Log("点击人物");
                    CustomerController.Instance.CanvassCustomer(raycast.collider.transform.GetComponent<Customer>());
                }
            }
        }
            
        
        
    }

    /// <summary>
    /// Requests data for one machine type (message id 1016), opens the cooking window with the
    /// machine's table row, and feeds it the food list, kitchen slot value, machine id and type.
    /// PopUpWindow must come first because each following Cmd goes to the current popup.
    /// </summary>
    public static void SendCooking(int cook, MachineTypes type) {
        
        RequestGET_FOOD_FACTORY requestGET_FOOD_FACTORY = new RequestGET_FOOD_FACTORY();
        requestGET_FOOD_FACTORY.id =1016;
        requestGET_FOOD_FACTORY.ver = "0.01";
        requestGET_FOOD_FACTORY.data = new MachineType();
        requestGET_FOOD_FACTORY.data.machineType= (int)type;
        TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(requestGET_FOOD_FACTORY));
        List<CSVFood> foods = ResolvingCSV.GetFoodsByID(cook);

        CSV csv = ResolvingCSV.ItemTableDataByID(cook);
        UIPage.CurrentPage.PopUpWindow<CookingWindow>(csv);
        // The window's main object starts hidden right after it opens.
        UIPage.CurrentPage.currentPop.Main.activeSelf = false;
        UIPage.CurrentPage.currentPop.Cmd("foodList", foods);
        Debug.Log(UserInfo.Instance.userData.data.accountData.kitchen);
        // The kitchen string is parsed as a 64-bit number holding one 4-bit field per machine
        // type. Field n starts at bit 4*(n-1); e.g. if (int)type were 3, it shifts right 8 and
        // masks 0xF, giving bits 8–11, a value from 0 to 15. A non-numeric string makes long.Parse
        // throw.
        long kitchen = ((long.Parse(UserInfo.Instance.userData.data.accountData.kitchen) >> (4*((int)type-1)))&0XF);
        Debug.Log("厨具坑位 "+kitchen);
        UIPage.CurrentPage.currentPop.Cmd("foodkitchen", kitchen);
        UIPage.CurrentPage.currentPop.Cmd("SetMachineID", cook);
        UIPage.CurrentPage.currentPop.Cmd("SetMachineTypes", type);

    }

    #region 获取选中建筑摆放数据
    /// <summary>
    /// 获取选中建筑摆放数据
    /// </summary>
    /// <returns name="data">选中建筑装修数据</returns>
    /// <returns name="wid">建筑的wid</returns>
    public static Rearrange GetItemData()
    {
        Rearrange rearrange = new Rearrange();
        DecorationWindow.ItemData data = new DecorationWindow.ItemData();
        Transform data2 = SelectObject.transform.Find("Data");
        CSV csv = ResolvingCSV.ItemTableDataByID((int)data2.localPosition.x);
        data.go = SelectObject.gameObject;
        
        if (csv !=null)
        {
            data.itemId = csv.id;
            data.type= csv.itemType;
            data.dir = csv.rotate;
        }

        rearrange.data = data;
        rearrange.wid = (int)data2.localPosition.y;
        rearrange.data.dir = (int)data2.localScale.x;

        return rearrange;
    }

    /// <summary>
    /// Pairs the decoration item data with the object's wid for the caller.
    /// </summary>
    public class Rearrange
    {
        public DecorationWindow.ItemData data;

        public int wid;
    }
    #endregion

    public static bool warehousePut = false;//判断当前是否通过仓库摆放手办

    /// <summary>
    /// Set elsewhere; while true, ItemLongPress ignores presses.
    /// </summary>
    public static bool isScale = false;//判断建筑是否翻转

    /// <summary>
    /// When true, CancelSelect destroys the selection instead of restoring it; ItemLongPress clears
    /// it on each pick-up.
    /// </summary>
    public static bool isByn = false;//是否拿起物品

    /// <summary>
    /// While true, ItemLongPress ignores presses.
    /// </summary>
    public static bool DragCamera=false;//能否拖动摄像机

    public static GameObject shadow;
}
