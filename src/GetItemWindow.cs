/*
 * Lists received items in a three-column vertical scroll and reveals them one by one with a
 * chained scale animation. It is filled by Show with a Harvest, or by the numeric Cmd with reply
 * payloads from sign-in, mail, tasks, food harvest and hang-up rewards. Each of these binds a
 * list, sizes the scroll area, refreshes and starts PlayAni at index 0. aniTime is shared by the
 * mask handler, ItemUpdate and PlayAni: it is the reveal duration, and a value of 0 shows every
 * row at once. An advertisement panel is shown by command 2067 and filled by 2065.
 */
using huqiang;
using huqiang.UIComposite;
using huqiang.UIEvent;
using huqiang.UIModel;
using huqiang.Core.HGUI;
using huqiang.Data;
using LitJson;
using System;
using UnityEngine;

/// <summary>
/// 显示获取的道具
/// </summary>
public class GetItemWindow : PopWindow
{
    private class View
    {
        public UserEvent Mask;
        public ScrollY ScrollY;
        public UIElement halo;
        public UIElement ADwindow;
        public UserEvent adBt;
        public UIElement adItem;
        public HImage adicon;
        public HText adcount;
        public HText adname;
    }
    View view;
    public bool close;
    /// <summary>
    /// Set by command 2050, so closing the window also sends a task request.
    /// </summary>
    public bool isTask;

    private class ItemView
    {
        
        public HImage icon;
        public HText count;
        public HText name;
    }
    /// <summary>
    /// Duration given to ScaleTo for each row's reveal; at 0, ItemUpdate shows rows without waiting
    /// for PlayAni.
    /// </summary>
    int aniTime = 200;
   

    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "GetItemWindow");
       
       
        // While aniTime is nonzero a tap hides and disposes the window, notifies TaskManagger for
        // task ids 201 and 401, and sends the task request when isTask is set. When aniTime is 0
        // the tap calls skipItemAni instead.
        view.Mask.Click = (o, e) =>
        {
            if (aniTime != 0)
            {
                Hide();
                Dispose();

                if (TaskManagger.Instance.ID == 201)
                {
                    TaskManagger.Instance.Cmd(208);
                }

                //戒指任务
                if (TaskManagger.Instance.ID == 401)
                {
                    TaskManagger.Instance.Cmd(409);
                }
                if (isTask)
                {
                    RequestTask request = new RequestTask();// 初始化返回请求参数
                    request.id = 1049;
                    request.ver = "0.01";
                    request.data = new TaskDatas();
                    TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(request));
                }
            }
            else
            {
                skipItemAni();
                
            }
        };
        // Starts the endless halo spin from its current rotation.
        Vector3 vector = view.halo.localRotation.eulerAngles;
        RaloAni(vector);
        BGMAudioManagerEx.PlayOther("领取物品.mp3");
        // Init is also called from each Show that has data, so the ad panel is hidden again and
        // the ad button handler is replaced each time.
        Init();
        
    }
    /// <summary>
    /// Hides the ad panel and wires the ad button to report the view and start the ad. The reward
    /// arrives later through command 2065.
    /// </summary>
    private void Init()
    {
        view.ADwindow.activeSelf = false;
        view.adBt.Click = (o, e) =>
        {
            Debug.Log("播放广告");
            RequestBindAD request = new RequestBindAD();// 初始化返回请求参数

            request.id = InterfaceID.BINDADVERTISING;
            request.ver = "0.01";
            request.data = new advertTypeData();

            request.data.advertType = 2;//上传类型2:普通;3:成长奖励
            request.data.key = Example.Instance.key;

            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(request));

            //获取广告奖励
            Example.Instance.PlayAD();
        };
    }

    /// <summary>
    /// Adds 15 degrees per step and wraps above 360; for example 355 becomes 370 and then 10. Each
    /// RotateTo over 1000 calls back into this method with the updated angle, so the spin continues
    /// for as long as the halo exists.
    /// </summary>
    void RaloAni(Vector3 rotate)
    {
        rotate.z += 15;
        if (rotate.z > 360)
        {
            rotate.z -= 360;
        }
        view.halo.RotateTo(rotate, 1000, false, 0, o => RaloAni(rotate));
    }
    public override bool ChangeLanguage()
    {
        return base.ChangeLanguage();
    }

    public override void Cmd(DataBuffer dat)
    {
        base.Cmd(dat);
    }
    /// <summary>
    /// A null obj returns right after base.Show, keeping the previous list. Any other obj must be a
    /// Harvest, or reading request.data throws.
    /// </summary>
    public override void Show(object obj = null)
    {
        base.Show(obj);
        if (obj == null)
        {
            return;
        }
        BGMAudioManagerEx.PlayOther("领取物品.mp3");
        aniTime = 200;
        Harvest request = obj as Harvest;// 初始化返回请求参数
       
        view.ScrollY.BindingData = request.data.material;//.BindingData()通过这个设置滚动列表的数据
        view.ScrollY.SetItemUpdate<ItemView, ItemBase>(ItemUpdate);
        int num = request.data.material .Count;


        // The scroll size is worked out in item units. 2 items give 2 wide by 1 tall; 4 give 3 by
        // 2; 6 give 3 by 1; 7 or 8 give 3 by 3; 9 or more give 3 by 3.
        int rows = num / 3;
        int remainder = num % 3;

        Vector2 vector = view.ScrollY.ItemSize;

        switch (rows)
        {
            case 0:
                vector.x *= num;
                break;
            case 1:
                if (remainder == 0)
                {
                    vector.x *= num;
                }
                else
                {                  
                    vector.x *= 3;
                    vector.y *= (rows + 1);
                }
                break;
            case 2:
                if (remainder == 0)
                {
                    vector.x *= 3;
                }
                else
                {
                    vector.x *= 3;
                    vector.y *= (rows + 1);
                }
                break;
            default:
                vector.x *= 3;
                vector.y *= 3;
                break;
        }
        // The container and its parent get the same size, so the parent frames exactly the grid.
        view.ScrollY.Main.parent.SizeDelta = vector;
        view.ScrollY.Main.SizeDelta = vector;
        view.ScrollY.Refresh();
        Debug.Log(view.ScrollY.Items.Count);
        // Starts the reveal at the first row after Refresh has created the rows.
        PlayAni();
        Init();
    }

    /// <summary>
    /// Row content is hidden while a reveal is running and shown at once when aniTime is 0. The id,
    /// name and icon come from the item table. The overload is picked by the element type given to
    /// SetItemUpdate.
    /// </summary>
    void ItemUpdate(ItemView item, ItemBase data, int index)
    {
        if(aniTime==0)
        {
            item.icon.parent.activeSelf = true;
        }
        else
        {
            item.icon.parent.activeSelf = false;
        }
        
        item.count.Text = data.count.ToString();
        CSV csv = ResolvingCSV.ItemTableDataByID(data.itemId);
        item.icon.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(csv.icon), csv.icon);
        item.name.Text = csv.name;
    }
    void ItemUpdate(ItemView item, DropItemData data, int index)
    {
        if (aniTime == 0)
        {
            item.icon.parent.activeSelf = true;
        }
        else
        {
            item.icon.parent.activeSelf = false;
        }

        item.count.Text = data.count.ToString();
        CSV csv = ResolvingCSV.ItemTableDataByID(data.itemId);
        item.icon.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(csv.icon), csv.icon);
        item.name.Text = csv.name;
    }
    /// <summary>
    /// Rows of this type always show a count of 1.
    /// </summary>
    void ItemUpdate(ItemView item, FoodFactory data, int index)
    {
        if (aniTime == 0)
        {
            item.icon.parent.activeSelf = true;
        }
        else
        {
            item.icon.parent.activeSelf = false;
        }

        item.count.Text = "1";
        CSV csv = ResolvingCSV.ItemTableDataByID(data.itemId);
        item.icon.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(csv.icon), csv.icon);
        item.name.Text = csv.name;
    }
    /// <summary>
    /// Shrinks row index to zero, makes it active and scales it back to its own scale over aniTime.
    /// The completion callback then calls the next index, so rows appear in order. The chain stops
    /// at the first index that is out of range or has a null entry.
    /// </summary>
    public void PlayAni(int index = 0)
    {
        Debug.Log(view.ScrollY.Items.Count);
        Debug.Log(view.ScrollY.SelectIndex);
        if (view.ScrollY.Items.Count > index&& view.ScrollY.Items[index]!=null)
        {
            Vector3 vector = view.ScrollY.Items[index].target.localScale;
            view.ScrollY.Items[index].target.localScale = Vector3.zero;
            view.ScrollY.Items[index].target.activeSelf = true;
            
            view.ScrollY.Items[index].target.ScaleTo(vector, aniTime, false, 0, o =>
            {
                index++;
                PlayAni(index);
            });
        }
    }
    /// <summary>
    /// Setting aniTime to 0 before Refresh makes ItemUpdate show every row immediately.
    /// </summary>
    void skipItemAni()
    {
        
        aniTime = 0;        
        view.ScrollY.Refresh();


    }

    /// <summary>
    /// Each list case resets aniTime to 200 before Refresh, so rows start hidden and PlayAni
    /// reveals them.
    /// </summary>
    public override void Cmd(int cmd, object dat)
    {
        base.Cmd(cmd, dat);
        switch (cmd)
        {
            case 2048://签到
                ReceiveSIGN_IN request = dat as ReceiveSIGN_IN;// 初始化返回请

                aniTime = 200;

                view.ScrollY.BindingData = request.data.list;//.BindingData()通过这个设置滚动列表的数据
                view.ScrollY.SetItemUpdate<ItemView, DropItemData>(ItemUpdate);
                // Same inline sizing as Show: for example 5 items give 3 by 2 item units.
                int num = request.data.list.Count;


                int rows = num / 3;
                int remainder = num % 3;

                Vector2 vector = view.ScrollY.ItemSize;

                switch (rows)
                {

                    case 0:
                        vector.x *= num;
                        break;
                    case 1:
                        if (remainder == 0)
                        {
                            vector.x *= num;
                        }
                        else
                        {
                            vector.x *= 3;
                            vector.y *= (rows + 1);
                        }
                        break;
                    case 2:
                        if (remainder == 0)
                        {
                            vector.x *= 3;
                        }
                        else
                        {
                            vector.x *= 3;
                            vector.y *= (rows + 1);
                        }
                        break;
                    default:
                        vector.x *= 3;
                        vector.y *= 3;
                        break;
                }
                view.ScrollY.Main.parent.SizeDelta = vector;
                view.ScrollY.Main.SizeDelta = vector;
                view.ScrollY.Refresh();
                Debug.Log(view.ScrollY.Items.Count);
                PlayAni();
                break;
            case 2059://邮箱
                ReceiveGetMailAttachment mailData = dat as ReceiveGetMailAttachment;// 初始化返回请

                aniTime = 200;

                view.ScrollY.BindingData = mailData.data.list;//.BindingData()通过这个设置滚动列表的数据
                view.ScrollY.SetItemUpdate<ItemView, DropItemData>(ItemUpdate);
               
                // Mail, task, food-harvest and hang-up lists use GetSizeDelta, whose layout
                // differs from the inline one above from 6 items upward.
                Vector2 mail = GetSizeDelta(mailData.data.list.Count);

               
                view.ScrollY.Main.parent.SizeDelta = mail;
                view.ScrollY.Main.SizeDelta = mail;
                view.ScrollY.Refresh();
                Debug.Log(view.ScrollY.Items.Count);
                PlayAni();
                break;
            case 2050:
                // isTask is set before the list loads so that closing the window sends the task
                // request; the current task window is closed first.
                isTask = true;   
                TaskManagger.Instance.CloseCurWindow();
                
                ReceiveTaskAward taskData = dat as ReceiveTaskAward;// 初始化返回请

                aniTime = 200;

                view.ScrollY.BindingData = taskData.data.list;//.BindingData()通过这个设置滚动列表的数据
                view.ScrollY.SetItemUpdate<ItemView, DropItemData>(ItemUpdate);

                Vector2 task = GetSizeDelta(taskData.data.list.Count);

                view.ScrollY.Main.parent.SizeDelta = task;
                view.ScrollY.Main.SizeDelta = task;
                view.ScrollY.Refresh();
                Debug.Log(view.ScrollY.Items.Count);
                PlayAni();
                break;
            case 2015:
                ReceiveHARVEST_FOOD HarvestFood = dat as ReceiveHARVEST_FOOD;// 初始化返回请

                aniTime = 200;

                view.ScrollY.BindingData = HarvestFood.data.list;//.BindingData()通过这个设置滚动列表的数据
                view.ScrollY.SetItemUpdate<ItemView, DropItemData>(ItemUpdate);
                Vector2 recice = GetSizeDelta(HarvestFood.data.list.Count);


                view.ScrollY.Main.parent.SizeDelta = recice;
                view.ScrollY.Main.SizeDelta = recice;
                view.ScrollY.Refresh();


                Debug.Log(view.ScrollY.Items.Count);
                
                PlayAni();
                // During task 401 the ad panel stays hidden and the current task window is closed.
                if(TaskManagger.Instance.ID== 401)
                {
                    view.ADwindow.activeSelf = false;
                    TaskManagger.Instance.CloseCurWindow();
                  
                }
                break;
            // On CultivationPage the ad panel stays hidden. Elsewhere the panel shows the button
            // with an empty reward slot until 2065 fills it.
            case 2067:
                if (UIPage.CurrentPage.GetType() == typeof(CultivationPage))
                {
                    view.ADwindow.activeSelf = false;
                }
                else
                {
                    view.ADwindow.activeSelf = true;
                    view.adItem.activeSelf = false;
                    view.adBt.Context.activeSelf = true;
                }
                break;
            // Fills the reward slot from the item table and hides the button, so the ad cannot be
            // started again from this panel.
            case 2065:
                ReceiveUpdataAD request1 = dat as ReceiveUpdataAD;// 初始化返回请
                view.adItem.activeSelf = true;
                CSV item0 = ResolvingCSV.ItemTableDataByID(request1.data.item.itemId);
                view.adicon.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(item0.icon), item0.icon);
                view.adcount.Text = request1.data.item.count.ToString();
                view.adname.Text = item0.name;
                view.adBt.Context.activeSelf = false;
                break;
            case 2040:
                ReceiveGET_HANG_UP_REWARD rece = dat as ReceiveGET_HANG_UP_REWARD;// 初始化返回请
     
                aniTime = 200;

                view.ScrollY.BindingData = rece.data.list;//.BindingData()通过这个设置滚动列表的数据
                view.ScrollY.SetItemUpdate<ItemView, ItemBase>(ItemUpdate);
                Vector2 vectora = GetSizeDelta(rece.data.list.Count);

                view.ScrollY.Main.parent.SizeDelta = vectora;
                view.ScrollY.Main.SizeDelta = vectora;
                view.ScrollY.Refresh();
                Debug.Log(view.ScrollY.Items.Count);
                PlayAni();

                break;
        }
    }

    /// <summary>
    /// Sizes in item units. 0 gives zero width; 2 gives 2 by 1; 3 gives 3 by 1; 5 gives 3 by 2; 6
    /// or more give 2 by 2.
    /// </summary>
    private Vector2 GetSizeDelta(int n)
    {
        int num = n;
        int rows = num / 3;
        int remainder = num % 3;

        Vector2 vector = view.ScrollY.ItemSize;

        switch (rows)
        {

            case 0:
                vector.x *= num;
                break;
            case 1:
                if (remainder == 0)
                {
                    vector.x *= num;
                }
                else
                {
                    vector.x *= 3;
                    vector.y *= (rows + 1);
                }
                break;
            default:
                vector.x *= 2;
                vector.y *= 2;
                break;
        }
        return vector;
    }
    public override void Dispose()
    {
        base.Dispose();
    }
}
