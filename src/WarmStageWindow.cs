/*
 * Lets the player fill the empty slots of one warm stage from a local copy of the refrigerator's
 * dishes, then sends the result. Open copies the stage's slots, clears the dish list and asks for
 * the warehouse. The 2009 reply arrives through Cmd(int, object) and fills the list. A tap, or the
 * tutorial's "Serving", moves one dish into the first empty slot and lowers only the local count.
 * Nothing reaches the server until TakeToWarmStage, and hiding the window without it leaves the
 * model's slots unchanged.
 */
using System.Collections.Generic;
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIComposite;
using huqiang.UIEvent;
using huqiang.UIModel;
using LitJson;
using UnityEngine;

/// <summary>
/// 保温台: the dishes in the refrigerator (GET_WAREHOUSE 1009 depotType 2 -> 2009, which
/// TcpScoketControll routes here while this window is shown) beside the slots of one warm stage.
/// Tapping a dish moves one of it onto the first empty slot; confirmBtn sends the stage's slots
/// with TAKE_TO_WARM_STAGE 1019 (2019 -> GET_WARM_STAGE 1020 -> 2020 -> WarmStageController).
/// </summary>
public class WarmStageWindow : PopWindow
{
    View view;
    WarmStageModel model;
    /// <summary>The stage's slots as they will be sent: a dish's itemId, or -1 for an empty slot.</summary>
    int[] slots = new int[0];
    List<Dish> dishes = new List<Dish>();
    /// <summary>
    /// PutDish sets this, and Open and a completed send clear it. TakeToWarmStage refuses to send
    /// while it is false.
    /// </summary>
    bool added;

    class View
    {
        public UserEvent Mask;
        public UserEvent confirmBtn;
        public ScrollY FridgeList;
        public ScrollY StageList;
        public HText countText;
    }
    class FridgeItem
    {
        public UserEvent dish;
        public HImage icon;
        public HText count;
    }
    class StageItem
    {
        public HImage food;
    }
    class Dish
    {
        public int itemId;
        public int count;
    }

    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "WarmStageWindow");
        // Tapping the mask only hides the window. Unsent slot changes are dropped on the next
        // Open.
        view.Mask.Click = (o, e) =>
        {
            Hide();
        };
        view.confirmBtn.Click = (o, e) =>
        {
            TakeToWarmStage();
        };
        view.FridgeList.SetItemUpdate<FridgeItem, Dish>(FridgeItemUpdate);
        view.StageList.SetItemUpdate<StageItem, Dish>(StageItemUpdate);
    }

    public override void Cmd(string cmd, object dat)
    {
        base.Cmd(cmd, dat);
        switch (cmd)
        {
            case "OpenWarmStage":
                // A null model (dat of another type) opens with no slots, and TakeToWarmStage then
                // sends nothing.
                Open(dat as WarmStageModel);
                break;
            case "Serving":
                // The tutorial's drag: the first dish of the refrigerator goes on the stage.
                if (dishes.Count > 0)
                {
                    PutDish(dishes[0]);
                }
                break;
            case "RequestTAKE_TO_WARM_STAGE":
                TakeToWarmStage();
                break;
        }
    }

    public override void Cmd(int cmd, object dat)
    {
        base.Cmd(cmd, dat);
        if (cmd == 2009)
        {
            ReceiveRefrigerator(dat as REWarehouseData);
        }
    }

    void Open(WarmStageModel warmStage)
    {
        model = warmStage;
        added = false;
        dishes.Clear();
        // A clone, so editing slots leaves model.propIds untouched.
        slots = model != null ? (int[])model.propIds.Clone() : new int[0];
        // Shows the stage at once. The refrigerator list stays empty until 2009 arrives.
        Refresh();
        RequestGET_WAREHOUSE request = new RequestGET_WAREHOUSE();
        request.id = 1009;
        request.ver = "0.01";
        request.data = new GET_WAREHOUSE();
        request.data.page_num = 1;
        // Asks for up to 999 entries in one page.
        request.data.page_size = 999;
        request.data.depotType = 2;
        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(request));
    }

    /// <summary>Keeps the refrigerator's dishes (items of the food table); the rest stays there.</summary>
    void ReceiveRefrigerator(REWarehouseData data)
    {
        dishes.Clear();
        if (data != null && data.data != null && data.data.list != null)
        {
            foreach (WarehouseDataList item in data.data.list)
            {
                // Entries with a count of 0 or less are dropped as well, so a used-up dish never
                // shows.
                if (item.count > 0 && ResolvingCSV.GetFoodByID(item.itemId) != null)
                {
                    dishes.Add(new Dish { itemId = item.itemId, count = item.count });
                }
            }
        }
        if (dishes.Count == 0)
        {
            UIPage.CurrentPage.Cmd("TipWindow", "冰箱里没有菜品");
        }
        Refresh();
    }

    void PutDish(Dish dish)
    {
        // Example: slots [5, -1, -1] and a dish with count 2 give [5, dish, -1] and count 1. At
        // count 0 the dish leaves the list.
        int slot = System.Array.IndexOf(slots, -1);
        if (slot < 0)
        {
            UIPage.CurrentPage.Cmd("TipWindow", "保温台已经放满了");
            return;
        }
        slots[slot] = dish.itemId;
        dish.count--;
        if (dish.count <= 0)
        {
            dishes.Remove(dish);
        }
        added = true;
        Refresh();
    }

    void TakeToWarmStage()
    {
        if (model == null)
        {
            return;
        }
        if (!added)
        {
            UIPage.CurrentPage.Cmd("TipWindow", "请先放入菜品");
            return;
        }
        RequestTAKE_TO_WARM_STAGE request = new RequestTAKE_TO_WARM_STAGE();
        request.id = 1019;
        request.ver = "0.01";
        request.data = new WarmStageData();
        request.data.warmStage = new WarmStage();
        request.data.warmStage.wid = model.wId;
        request.data.warmStage.propIds = new List<int>(slots);
        // Counts the filled slots: [5, 7, -1] sends count 2 next to all three entries, with the
        // empty ones as -1.
        request.data.warmStage.count = slots.Length - System.Array.FindAll(slots, s => s == -1).Length;
        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(request));
        added = false;
        Hide();
    }

    void Refresh()
    {
        view.FridgeList.BindingData = dishes;
        view.FridgeList.Refresh();
        List<Dish> stage = new List<Dish>();
        foreach (int id in slots)
        {
            // Each slot becomes its own Dish with count 0 or 1, so the stage list has one row per
            // slot.
            stage.Add(new Dish { itemId = id, count = id == -1 ? 0 : 1 });
        }
        view.StageList.BindingData = stage;
        view.StageList.Refresh();
        // For example, 2 filled slots out of 3 read "2/3".
        view.countText.Text = (slots.Length - System.Array.FindAll(slots, s => s == -1).Length) + "/" + slots.Length;
    }

    void FridgeItemUpdate(FridgeItem item, Dish dat, int index)
    {
        item.icon.Sprite = Icon(dat.itemId);
        item.count.Text = "x" + dat.count;
        // The closure holds the same Dish object that sits in dishes, so PutDish lowers the count
        // of that entry and removes it.
        item.dish.Click = (o, e) =>
        {
            PutDish(dat);
        };
    }

    void StageItemUpdate(StageItem item, Dish dat, int index)
    {
        item.food.Sprite = dat.itemId == -1 ? null : Icon(dat.itemId);
        // An empty slot stays in its place, only transparent.
        item.food.MainColor = new Color32(255, 255, 255, (byte)(dat.itemId == -1 ? 0 : 255));
    }

    static Sprite Icon(int itemId)
    {
        // An item missing from the item table gives no sprite, and the image is left blank.
        CSV csv = ResolvingCSV.ItemTableDataByID(itemId);
        if (csv == null)
        {
            return null;
        }
        return ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(csv.icon), csv.icon);
    }
}
