/*
 * Shows the materials an upgrade costs and sends the upgrade request for a production line, the
 * fridge or the warehouse. A production line is loaded straight from a LevelUpMaterialData, passed
 * at Initial or with the "OpenFurnitureLevelWindow" command. Fridge and warehouse are loaded in
 * two steps: OpenICELevel or OpenDepot builds rows from a capacity table and asks the server for
 * item counts, and the "ReCountICE" or "ReCountW" reply fills in owned amounts and arms the
 * button. Every path ends in InitLevelUpMaterialX, whose row updates can clear the button again.
 * Command 2039 then writes the new level onto the scene object and closes the window.
 */
using huqiang;
using huqiang.UIComposite;
using huqiang.UIEvent;
using huqiang.UIModel;
using huqiang.Core.HGUI;
using huqiang.Data;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 设备升级材料显示
/// </summary>
public class FurnitureLevelWindow : PopWindow
{
    LevelUpMaterialData levelUpMaterialData = new LevelUpMaterialData();
    /// <summary>
    /// Rows for the production-line path, cleared and rebuilt on each InitLevelUpMaterials call
    /// that has data.
    /// </summary>
    List<LevelUpMaterial> levelUpMaterials = new List<LevelUpMaterial>();
    /// <summary>
    /// Item ids sent in the count request, kept in the same order as levelUps so that reply entry i
    /// belongs to levelUps[i].
    /// </summary>
    List<int> data = new List<int>();

    View view;
    /// <summary>
    /// Input for the production-line path. The "Data" child of go holds the table id base in
    /// localPosition.x and receives the new level in localPosition.z.
    /// </summary>
    public class LevelUpMaterialData
    {
        public ProductionLineTableData.CostData[] costDatas;
        public int wid;
        public Transform go;
        public int workingTime;
        public int level;
    }

    private int levelUpMaterialsCount;
    private int wid;

    private class View
    {
        public TextBox explainTextBox;//升级说明
        public UserEvent levelbutton;//升级按钮
        public UserEvent Mask;//遮罩
        public UserEvent bg;//遮罩
        public ScrollX MaterialsScrollX;//升级材料滚动列表

        public HText headline;
        public HImage signet;
        public HText pice;
        public HText Text;
    }
    private class ItemView// 升级材料
    {
        public HImage MaterialIcon;
        public HText MaterialCount;
    }

    public class LevelUpMaterial // 升级材料
    {
        public string icon;
        public int count;
        /// <summary>
        /// Owned amount, compared with count in ItemUpdate; -1 until a caller fills it in.
        /// </summary>
        public int use = -1;
    }


    /// <summary>
    /// Kept from the last production-line input so Cmd 2039 can update the same scene object and
    /// restart its countdown.
    /// </summary>
    private Transform go;
    private int workingTime;
    /// <summary>
    /// Resting scale of the stamp; each button press starts the stamp at 1.5 times this and scales
    /// it back.
    /// </summary>
    private Vector3 signetScale;

    //初始化
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "FurnitureLevelWindow");
        // Captured before any press animates the stamp, so later presses always return it to this
        // size.
        signetScale = view.signet.localScale;
        InitLevelUpMaterials(obj);
        view.bg.AutoColor = false;
        // A window opened through the fridge or warehouse commands has isDestory set and is
        // disposed here. Otherwise the decoration window is popped up and this one only hidden, so
        // it can be reused. Both branches send "toolbg".
        view.Mask.Click = (o, e) =>
        {
            if (isDestory)
                Dispose();
            else
            {
                UIPage.CurrentPage.PopUpWindow<DecorationWindow>();
                Hide();
            }
            UIPage.CurrentPage.Cmd("toolbg", true);
        };
    }

    /// <summary>
    /// Sends the production-line upgrade request for the wid stored by InitLevelUpMaterials, then
    /// plays the stamp animation.
    /// </summary>
    public void LevelFeed(UserEvent o, UserAction e)
    {
        RequestFeed request = new RequestFeed();// 初始化返回请求参数

        request.id = 1039;
        request.ver = "0.01";
        request.data = new Feed();

        request.data.wId = wid;

        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(request));
        Debug.Log("升级养殖设备wid::" + wid);

        view.signet.activeSelf = true;
        view.signet.localScale = signetScale*1.5f;
        view.signet.ScaleTo(signetScale, 200);

    }

    /// <summary>
    /// The stamp is hidden on every show, so it only appears after a press.
    /// </summary>
    public override void Show(object obj = null)
    {
        base.Show(obj);
       
        view.signet.activeSelf = false;
    }
    // 初始化升级材料
    void InitLevelUpMaterials(object obj)
    {
        // A null obj leaves the previous contents and button state as they were.
        if (obj != null)
        {
            levelUpMaterials.Clear();
            // obj must be a LevelUpMaterialData; any other type makes this null, and reading
            // data.go throws.
            LevelUpMaterialData data = obj as LevelUpMaterialData;

            go = data.go;
            workingTime = data.workingTime;
            Debug.Log(workingTime+ "---------------------");
            ProductionLineTableData.CostData[] costDatas = data.costDatas;
            wid = data.wid;

            levelUpMaterialsCount = costDatas.Length;
            view.Text.Text = "生产线优化";

            int length,level ;
            // At level 5 or above the window shows the maximum-level text and clears the button,
            // so no upgrade can be sent.
            if (data.level >= 5)
            {
                level = length = 5;
                view.headline.Text = "该生产线已达最高等级";
                view.explainTextBox.Text = "";
                view.levelbutton.Click = null;
                view.pice.Text = "";
            }
            else
            {
                level = data.level;
                length = level + 1;
                view.headline.Text = "生产线" + "Lv." + level + "-->" + "Lv." + length;
                // The table row is the Data child's localPosition.x truncated to int, plus level,
                // minus one; for example x 3000.0 at level 2 reads row 3001.
                ProductionLineTableData pro = ResolvingCSV.GetProductionLineUpDataByID((int)go.Find("Data").localPosition.x + level - 1);
                view.explainTextBox.Text = pro.desc;
                view.signet.activeSelf = false;
                // Below the row's unlock_level the button is cleared and the label shows the
                // required level instead.
                if (UserInfo.Instance.userData.data.accountData.level< pro.unlock_level)
                {
                    view.levelbutton.Click = null;
                    view.pice.Text = string.Format("{0}级解锁", pro.unlock_level);
                }
                else
                {
                    view.levelbutton.Click = LevelFeed;
                    view.pice.Text = "确定升级";
                }
            }
            // Each cost entry becomes one row.
            for (int i = 0; i < costDatas.Length; i++)
            {
                LevelUpMaterial material = new LevelUpMaterial();
                material.count = costDatas[i].count;
                
                // Traversal leaves its result in the static ResolvingCSV.icon, so that field must
                // be read right after this call and before any other lookup.
                ResolvingCSV.Traversal(costDatas[i].ItemID);
                
                material.icon = ResolvingCSV.icon;
                levelUpMaterials.Add(material);
                // Owned amounts are filled by position only: row 0 uses gold, row 1 uses diamond,
                // and any later row keeps -1.
                if(i==0)
                {
                    material.use = UserInfo.Instance.userData.data.accountData.gold;
                }
                else if(i==1)
                {
                    material.use = UserInfo.Instance.userData.data.accountData.diamond;
                }
            }
            InitLevelUpMaterialX(levelUpMaterials);
        }
    }

    //显示升级材料横向
    void InitLevelUpMaterialX(List<LevelUpMaterial> dat)
    {
        // Binds the rows, sizes the strip at 150 per item (for example 3 rows give 450 by 150, on
        // both the container and its parent) and refreshes. Callers set the button handler first,
        // because a short row cleared in ItemUpdate must be able to override it.
        List<LevelUpMaterial> levelUps = dat;
        view.MaterialsScrollX.BindingData = levelUps;//.BindingData()通过这个设置滚动列表的数据
        view.MaterialsScrollX.SetItemUpdate<ItemView, LevelUpMaterial>(ItemUpdate);
        view.MaterialsScrollX.Main.parent.SizeDelta = new Vector2(150 * levelUps.Count, 150);
        view.MaterialsScrollX.Main.SizeDelta = new Vector2(150 * levelUps.Count, 150);
        view.MaterialsScrollX.Refresh();
        view.MaterialsScrollX.eventCall.forbid = true;
    }

    //显示升级材料
    void ItemUpdate(ItemView item, LevelUpMaterial dat, int index)
    {
        item.MaterialIcon.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(dat.icon), dat.icon);
        item.MaterialCount.RichText = true;
        // Enough owned shows the owned number in green; otherwise it is shown in red and the
        // button handler is cleared, so a single short row disables the whole upgrade.
        if (dat.use >= dat.count)
        {
            item.MaterialCount.Text = string.Format("<color=#206A20FF>{0}</color>/{1}", dat.use, dat.count);
        }
        else
        {

            view.levelbutton.Click = null;
            item.MaterialCount.Text = string.Format("{0}/{1}", dat.use, dat.count);
            item.MaterialCount.Text = string.Format("<color=#FF0000FF>{0}</color>/{1}", dat.use, dat.count);
        }

    }
    /// <summary>
    /// For 2039 the factory level from the reply is written to the Data child's z. The countdown is
    /// reset with the stored workingTime and working flag. The window closes only when the
    /// countdown object and its CountDown component are both found; otherwise it stays open.
    /// </summary>
    public override void Cmd(int cmd, object dat)
    {
        base.Cmd(cmd, dat);
        if(cmd==2039)//升级
        {
            FactoryData request = dat as FactoryData;
            Debug.Log(go);
            Transform tr = go.Find("Data");
            Vector3 pos = tr.localPosition;
            pos.z = request.data.factory.level;
            tr.localPosition = pos;

            Transform countdown = go.transform.Find("Countdown/Canvas/countdownText");
            if (countdown != null)
            {
                CountDown time = countdown.GetComponent<CountDown>();
                if (time != null) { 
                    time.SetTime(workingTime);
                    time.working = request.data.factory.woking;

               
                    SceneInteractive.CancelSelect();
                    UIPage.CurrentPage.Cmd("toolbg", true);
                    Hide();
                    if (isDestory)
                    {
                        Dispose();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Routes string commands. The fridge and warehouse opens set isDestory first, so a later mask
    /// click disposes the window.
    /// </summary>
    public override void Cmd(string cmd, object dat)
    {
        base.Cmd(cmd, dat);
        if(cmd=="OpenFurnitureLevelWindow")
        {
            InitLevelUpMaterials(dat);
        }
        else if(cmd=="OpenICELevel")
        {
            isDestory = true;
            OpenICELevel();
        }
        else if (cmd == "OpenDepot")
        {
            isDestory = true;
            OpenDepot();
        }
        else if (cmd == "ReCountICE")
        {
            // Owned counts are copied by index into levelUps. The reply must list items in the
            // order that was sent and must not have more entries than levelUps, or the indexer
            // throws.
            ReceiveGET_ITEM_COUNT item = JsonMapper.ToObject<ReceiveGET_ITEM_COUNT>(dat as string);
            for(int i=0;i< item.data.list.Count; i++)
            {
                levelUps[i].use = item.data.list[i].count;
            }
            // The fridge-expansion handler is armed before InitLevelUpMaterialX, so any row that
            // is still short clears it again.
            view.levelbutton.Click = (o, e) =>
            {
                RequestDeportType request = new RequestDeportType();// 初始化返回请求参数

                request.id = 1014;
                request.ver = "0.01";
                request.data = new ReDeportType();

                request.data.DeportType = 2;//冰箱扩容

                TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(request));

                view.signet.activeSelf = true;
                view.signet.localScale = signetScale * 1.5f;
                view.signet.ScaleTo(signetScale, 200);
            };
            InitLevelUpMaterialX(levelUps);
        }
        else if (cmd == "ReCountW")
        {
            // Same as "ReCountICE", except the armed request uses deport type 3.
            ReceiveGET_ITEM_COUNT item = JsonMapper.ToObject<ReceiveGET_ITEM_COUNT>(dat as string);
            for (int i = 0; i < item.data.list.Count; i++)
            {
                levelUps[i].use = item.data.list[i].count;
            }
            view.levelbutton.Click = (o, e) =>

            {
                RequestDeportType request = new RequestDeportType();// 初始化返回请求参数

                request.id = 1014;
                request.ver = "0.01";
                request.data = new ReDeportType();
                request.data.DeportType = 3;//仓库扩容

                TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(request));

                view.signet.activeSelf = true;
                view.signet.localScale = signetScale * 1.5f;
                view.signet.ScaleTo(signetScale, 200);
            };
            InitLevelUpMaterialX(levelUps);

        }
    }

    bool isDestory;
    /// <summary>
    /// Rows for the fridge and warehouse paths, separate from levelUpMaterials.
    /// </summary>
    List<LevelUpMaterial> levelUps = new List<LevelUpMaterial>();
    /// <summary>
    /// Capacity rows are keyed 200000 plus the level. For example, level 3 reads row 200003 for the
    /// cost and row 200004 for the new volume. A missing current row means the cap is reached. Each
    /// meterials entry is an item id followed by a count.
    /// </summary>
    public void OpenICELevel()
    {
        int iceLevel = UserInfo.Instance.userData.data.accountData.iceLevel;

        CapacityTable iceCtl = ResolvingCSV.GetPathCapacityTable(200000 + iceLevel);
        view.Text.Text = "冰箱扩容";
        view.signet.activeSelf = false;
        if (iceCtl==null)
        {
            view.levelbutton.Click = null;
            view.headline.Text = "冰箱等级达到上限";
            view.explainTextBox.Text = "";
        }
        else
        {
            view.headline.Text = "冰箱" + "Lv." + iceLevel + "-->" + "Lv." + (iceLevel + 1);
            CapacityTable iceNtc = ResolvingCSV.GetPathCapacityTable(200000 + iceLevel + 1);
            view.explainTextBox.Text = string.Format("容量提升至{0}", iceNtc.volume);

            // Both lists are cleared together so the ids sent and the rows shown stay aligned by
            // index.
            data.Clear();
            levelUps.Clear();

            for (int i = 0; i < iceCtl.meterials.Length;i++)
            {
                LevelUpMaterial level = new LevelUpMaterial();
                level.icon = ResolvingCSV.ItemTableDataByID(iceCtl.meterials[i][0]).icon;
                level.count = (int)iceCtl.meterials[i][1];
                levelUps.Add(level);
                data.Add((int)iceCtl.meterials[i][0]);
            }
            RequestITEM_COUNT request = new RequestITEM_COUNT();// 初始化返回请求参数

            request.id = 1034;
            request.ver = "0.01";
            request.data = new GET_ITEM_COUNT();
            // The request holds the data list itself, and the same list is read again when the
            // reply arrives.
            request.data.list = data;
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(request));

        }
    }
    /// <summary>
    /// Same flow as OpenICELevel, with rows keyed 100000 plus the warehouse level.
    /// </summary>
    public void OpenDepot()
    {
        int wLevel = UserInfo.Instance.userData.data.accountData.wLevel;
        CapacityTable wCtl = ResolvingCSV.GetPathCapacityTable(100000 + wLevel);
        view.Text.Text = "仓库扩容";
        view.signet.activeSelf = false;
        if (wCtl == null)
        {

            view.levelbutton.Click = null;
            view.headline.Text = "仓库等级达到上限";
            view.explainTextBox.Text = "";
        }
        else
        {

            view.headline.Text = "仓库" + "Lv." + wLevel + "-->" + "Lv." + (wLevel + 1);
            CapacityTable wNtc = ResolvingCSV.GetPathCapacityTable(100000 + wLevel + 1);
            view.explainTextBox.Text = string.Format("容量提升至{0}", wNtc.volume);
            data.Clear();
            levelUps.Clear();

            for (int i = 0; i < wCtl.meterials.Length; i++)
            {
                LevelUpMaterial level = new LevelUpMaterial();
                level.icon = ResolvingCSV.ItemTableDataByID(wCtl.meterials[i][0]).icon;
                level.count = (int)wCtl.meterials[i][1];
                levelUps.Add(level);
                data.Add((int)wCtl.meterials[i][0]);
            }
            RequestITEM_COUNT requesticee = new RequestITEM_COUNT();// 初始化返回请求参数
            requesticee.id = 1034;
            requesticee.ver = "0.01";
            requesticee.data = new GET_ITEM_COUNT();
            requesticee.data.list = data;
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(requesticee));

        }
    }
}
