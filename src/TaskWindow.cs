/*
 * Shows one task from a ReceiveTask payload in a popup: its title, its description, its reward
 * items in a horizontal scroll, and either a claim button or a go-to button. Initial loads the
 * layout and wires the clicks. Init, run again on every Show, picks the task and fills the view.
 * Claiming sends a JSON request over the TCP socket, while going passes the task's skipId to
 * UIJump.Jump. That static switch, per jump ID, switches pages, opens windows or sends requests,
 * and it can park a follow-up action in JumpBack.
 */
using huqiang;
using huqiang.Core.HGUI;
using huqiang.UIComposite;
using huqiang.UIEvent;
using huqiang.UIModel;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class TaskWindow : PopWindow
{
    View view;
    /// <summary>
    /// Init runs here and again in Show, so the view follows the latest ReceiveTask passed in.
    /// </summary>
    public override void Initial(huqiang.Core.HGUI.UIElement parent, huqiang.UIModel.UIBase ui, object obj = null)
    {
        base.Initial(parent, ui,obj);
        view = LoadUI<View>("baseUI", "TaskWindow");
        view.bg.AutoColor = false;
        Init(obj);
        // Tapping the mask sends "toolbg" with true to the current page before the window hides.
        view.listmask.Click = (o, e) =>
        {
            UIPage.CurrentPage.Cmd("toolbg", true);
            Hide();
        };
        // Task stays null until Init receives a non-null obj, and in that case this check skips
        // the jump.
        view.GotoTask.Click = (o, e) =>
        {
            if (Task != null)
                UIJump.Jump(Task.skipId);
        };
        // Unlike GotoTask, this handler reads Task.taskId without a null check, so it expects Init
        // to have chosen a task. The request is serialized with LitJson and sent as a string.
        view.getaward.Click = (o, e) =>
        {
            RequestGetTaskAward request = new RequestGetTaskAward();
            request.id = InterfaceID.RECEIVE_REWARD;
            request.ver = "0.01";
            request.data = new TaskID();
            request.data.id = Task.taskId;
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(request));
        };
    }
    class View
    {
        public UserEvent bg;//半透明遮罩
        public HText taskName;//任务名称
        public HText taskcontentBox;//任务内容介绍
        public ScrollX awardScrollX;//奖励物品显示
        public UserEvent getaward;//领取奖励
        public UserEvent GotoTask;//前往任务
        public UserEvent listmask;//主界面遮罩
    }
    public override bool ChangeLanguage()
    {
        return base.ChangeLanguage();
    }
    /// <summary>
    /// 显示
    /// </summary>
    /// <param name="obj"></param>
    public override void Show(object obj = null)
    {
        base.Show(obj);
        Init(obj);
    }
    ReceiveTask receiveTask;
    TaskTable Task;
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="obj"></param>
    void Init(object obj)
    {
        // Both buttons get AutoColor back on every Init, while bg is set to false once in Initial.
        view.getaward.AutoColor = true;
        view.GotoTask.AutoColor = true;

        // With a null obj the view keeps what the last call filled in. A non-null obj must be a
        // ReceiveTask, because the as-cast yields null otherwise and the list access then fails.
        if (obj != null)
        {
            receiveTask = obj as ReceiveTask;
            TaskData taskData = new TaskData();
            // Two passes pick the entry. The first pass takes the first taskMainType 2 entry, and
            // the second pass overrides it with the first taskMainType 1 entry. For the list [type
            // 2 A, type 1 B] the result is B. With neither type present, the default new TaskData
            // is looked up.
            foreach (var item in receiveTask.data.list)
            {
                if (item.taskMainType == 2)
                {
                    taskData = item;
                    break;
                }
            }
            foreach (var item in receiveTask.data.list)
            {
                if (item.taskMainType == 1)
                {
                    taskData = item;
                    break;
                }
            }
            Task = ResolvingCSV.GetPathTaskTable(taskData.taskId);
            view.taskName.Text = Task.title;
            Debug.Log(Task.title);
            view.taskcontentBox.Text = Task.desc;
            Debug.Log(string.Format("完成时间{0}  当前时间{1}", taskData.overTime, TimerTools.GetDayTimeStamp()));
            // An overTime below the day timestamp, say 100 against 200, shows GotoTask and hides
            // getaward. An equal or greater overTime shows getaward instead.
            if (taskData.overTime < TimerTools.GetDayTimeStamp())
            {
                
                view.getaward.Context.activeSelf = false;
                view.GotoTask.Context.activeSelf = true;
            }
            else
            {
                view.getaward.Context.activeSelf = true;
                view.GotoTask.Context.activeSelf = false;
            }
            // Rewards are the preview rows for the task's previewId. The data and the update
            // callback are bound before Refresh(0, 0), so the scroll builds its items from this
            // list.
            List<ScenePreviewTable> scenePreviewTables = ResolvingCSV.GetScenePreviewByID(Task.previewId);

            view.awardScrollX.BindingData = scenePreviewTables;
            view.awardScrollX.SetItemUpdate<ItemView, ScenePreviewTable>(ItemUpdate, true);
            view.awardScrollX.Refresh(0, 0);
            
        }
    }
    private class ItemView
    {
        public huqiang.Core.HGUI.HImage icon;
        public huqiang.Core.HGUI.HText count;
    }
    /// <summary>
    /// Called by the scroll for each ScenePreviewTable row. It looks up the item row by itemId and
    /// finds the icon sprite in the "pictures.unity3d" asset, using the sheet for that icon name.
    /// The row's number is shown as the count.
    /// </summary>
    private void ItemUpdate(ItemView item, ScenePreviewTable table, int index)
    {
        //不需要刷新的部分尽量不刷新否则会有卡顿
        CSV csv = ResolvingCSV.ItemTableDataByID(table.itemId);
        item.icon.Sprite = huqiang.Data.ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(csv.icon), csv.icon);
        item.count.Text = table.number.ToString();
    }
    public override void Cmd(huqiang.Data.DataBuffer dat)
    {
        base.Cmd(dat);
    }
}
public static class UIJump
{
    /// <summary>
    /// Static slot that a jump fills with a follow-up action before a page switch.
    /// OpenCultivationShop clears it on entry.
    /// </summary>
    public static System.Action JumpBack;//栈方法
    /// <summary>
    /// 界面跳转
    /// </summary>
    /// <param name="jumpID"></param>
    public static void Jump(int jumpID)
    {
        // A jump ID with no case does nothing.
        switch (jumpID)
        {
            // 101 and 102 mirror each other. On the matching page they send a page-switch command,
            // and on any other page they only call HidePopWindow.
            case 101:
                if (UIPage.CurrentPage.GetType() == typeof(CanteenPage))
                {
                    UIPage.CurrentPage.Cmd("JumpCultivation", null);
                }
                else
                {
                    UIPage.CurrentPage.HidePopWindow();
                }
                break;
            case 102:
                if (UIPage.CurrentPage.GetType() == typeof(CultivationPage))
                {
                    UIPage.CurrentPage.Cmd("JumpCanteenPage", null);
                }
                else
                {
                    UIPage.CurrentPage.HidePopWindow();
                }
                break;
            // Cases 103 to 108 each call SceneInteractive.SendCooking with a fixed ID paired with
            // one machine type.
            case 103://米饭炉
                SceneInteractive.SendCooking(10002001, MachineTypes.RICE_COOKER);
                break;
            case 104://蒸笼
                SceneInteractive.SendCooking(10003001, MachineTypes.STEAMER);
                break;
            case 105://炒锅
                SceneInteractive.SendCooking(10004001, MachineTypes.WOK);
                break;
            case 106://煎锅
                SceneInteractive.SendCooking(10005001, MachineTypes.FRYING_PAN);
                break;
            case 107://汤锅
                SceneInteractive.SendCooking(10006001, MachineTypes.SOUP_PAN);
                break;
            case 108://烤炉
                SceneInteractive.SendCooking(10008001, MachineTypes.GRILL);
                break;
            // Sends two requests over the socket, each with a freshly constructed data object, and
            // changes no page.
            case 109://前往探险
                RequestTeam requestTeam = new RequestTeam();
                requestTeam.id = 1043;
                requestTeam.ver = "0.01";
                requestTeam.data = new RTeam();
                TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(requestTeam));
                RequestGET_MY_ANIMAL requestGET_MY_ANIMAL = new RequestGET_MY_ANIMAL();
                requestGET_MY_ANIMAL.id = 1027;
                requestGET_MY_ANIMAL.ver = "0.01";
                requestGET_MY_ANIMAL.data = new RGET_MY_ANIMAL();
                TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(requestGET_MY_ANIMAL));
                break;
            case 110://探险房间
                // PopUpWindow returns the ExploreWindow, which is then shown explicitly before the
                // page gets "隐藏UI" with false.
                UIPage.CurrentPage.PopUpWindow<ExploreWindow>(null).Show(null);
                UIPage.CurrentPage.Cmd("隐藏UI", false);
                break;
            case 111://兑换小喵力
                // Every branch opens WithdrawalCardWindow. Only when ArmedfWindow is the open
                // popup is it first sent "Close".
                if (UIPage.CurrentPage.currentPop != null)
                {
                    if (UIPage.CurrentPage.currentPop.GetType() == typeof(ArmedfWindow))
                    {
                        UIPage.CurrentPage.currentPop.Cmd("Close", null);
                        UIPage.CurrentPage.PopUpWindow<WithdrawalCardWindow>(null);

                    }
                    else
                    {
                        UIPage.CurrentPage.PopUpWindow<WithdrawalCardWindow>(null);
                    }
                }
                else
                    UIPage.CurrentPage.PopUpWindow<WithdrawalCardWindow>(null);
                
                break;
            case 112://栽培商城
                // On CultivationPage itself this jump does nothing. Elsewhere the shop opener is
                // stored in JumpBack before the page switch.
                if (UIPage.CurrentPage.GetType() != typeof(CultivationPage))
                {
                    JumpBack = OpenCultivationShop;
                    UIPage.CurrentPage.Cmd("JumpCultivation", null);
                }
                break;
            case 113://餐厅商城
                // While CanteenPage.isOpen is set, both branches only show a tip. Otherwise, on
                // CanteenPage the shop type is set before OpenShop, and on other pages the opener
                // is stored and the restaurant page is requested.
                if (UIPage.CurrentPage.GetType() == typeof(CanteenPage))
                {
                    if (CanteenPage.isOpen)
                        UIPage.CurrentPage.Cmd("TipWindow", "请先结束营业");
                    else
                    {
                        UIPage.CurrentPage.Cmd("SetShopType", ShopType.KITCHENWARE);
                        UIPage.CurrentPage.Cmd("OpenShop", null);
                    }
                }
                else
                {
                    if (CanteenPage.isOpen)
                        UIPage.CurrentPage.Cmd("TipWindow", "请先结束营业");
                    else
                    {
                        JumpBack = OpeneCanteenShop;
                        UIPage.CurrentPage.Cmd("JumpRestaurant", null);
                    }
                }
                break;
        }
    }
    private static void OpenCultivationShop()
    {
        // Cleared first, so the stored callback runs at most once per stored jump.
        JumpBack = null;
        UIPage.CurrentPage.Cmd("SetShopType", ShopType.PRODUCTION_LINE);
        UIPage.CurrentPage.Cmd("OpenShop", null);
    }
    private static void OpeneCanteenShop()
    {

    }
}
