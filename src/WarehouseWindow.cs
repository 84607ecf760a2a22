/*
 * Shows the warehouse as a scrolling grid of rows with four item slots each, plus a capacity bar.
 * Initial loads the layout, binds six empty rows to the ScrollY and wires the mask and upgrade
 * buttons. Cmd then handles numbered messages: 2009 carries the item list, which RE_WAREHOUSE
 * packs four per row before rebinding the list and updating the capacity bar. ItemUpdate paints
 * each shown row from its BagScrollYData and makes filled slots open a detail window. The upgrade
 * window created by the uplevel button is kept in a field so later commands can forward to it or
 * dispose it.
 */
using huqiang.UIComposite;
using huqiang.UIModel;
using huqiang.UIEvent;
using huqiang;
using huqiang.Core.HGUI;
using System;
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using Data = huqiang.Data;

public class WarehouseWindow : PopWindow
{
    private View view;
    /// <summary>
    /// Row data shared with the ScrollY as its BindingData; RE_WAREHOUSE may replace the array, so
    /// InitBagScrollY has to run again afterwards for the list to use the new rows.
    /// </summary>
    private BagScrollYData[] bagData;
    /// <summary>
    /// Set only when the uplevel button is clicked; Cmd 2034 forwards to it when it is set, and Cmd
    /// 2014 disposes it in the RotateTo callback.
    /// </summary>
    private FurnitureLevelWindow furnitureLevelWindow;

    /// <summary>
    /// One on-screen row of four slots, each with a click target, an icon image and a count label,
    /// filled in by ItemUpdate.
    /// </summary>
    private class ItemView
    {
        public UserEvent Bag1;
        public UserEvent Bag2;
        public UserEvent Bag3;
        public UserEvent Bag4;

        public HImage icon1;
        public HImage icon2;
        public HImage icon3;
        public HImage icon4;

        public HText Bag1Text;
        public HText Bag2Text;
        public HText Bag3Text;
        public HText Bag4Text;

    }
    /// <summary>
    /// Data for one row: slot N uses ItemIdN, iconNName and BagNText. A count of 0 leaves the label
    /// blank, and a null icon name leaves the slot transparent and ignoring clicks.
    /// </summary>
    public class BagScrollYData
    {
        public int ItemId1;
        public int ItemId2;
        public int ItemId3;
        public int ItemId4;

        public string icon1Name;
        public string icon2Name;
        public string icon3Name;
        public string icon4Name;

        public int Bag1Text;
        public int Bag2Text;
        public int Bag3Text;
        public int Bag4Text;
    }

    /// <summary>
    /// Widgets of the window, filled by LoadUI in Initial; progress, capacity and capacityMax make
    /// up the capacity display that InitCapacity sets.
    /// </summary>
    private class View
    {
        public ScrollY BagScrollY;
        public UserEvent Mask;
        public UserEvent frame;
        public UserEvent uplevel;
        public HImage progress;
        public HText capacity;
        public HText capacityMax;
    }

    #region 初始化

    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = this.LoadUI<View>("baseUI", "WarehouseWindow");
        Initdata();
        InitBagScrollY();
        // Clicking the mask closes the window.
        view.Mask.Click = (UserEvent o, UserAction e) => { Hide(); };
        view.frame.AutoColor = false;
        // Each click builds a new upgrade window under the parent of the current page's Main, with
        // this window as its ui argument, and sends it the OpenDepot command; the previous
        // reference is overwritten.
        view.uplevel.Click = (o, e) =>
        {
            furnitureLevelWindow = new FurnitureLevelWindow();
            FurnitureLevelWindow wd = furnitureLevelWindow;
            wd.Initial(UIPage.CurrentPage.Main.parent, this);
            wd.Cmd("OpenDepot", null);
        };
    }

    private void Initdata()
    {
        // Six empty rows give the 24 blank slots shown before any warehouse data arrives. They are
        // also the base that RE_WAREHOUSE fills when there are 24 items or fewer.
        bagData = new BagScrollYData[6];
        for (int i = 0; i < 6; i++)
        {
            BagScrollYData data = new BagScrollYData();
            bagData[i] = data;
        }
    }

    private void InitBagScrollY()
    {
        // Binding comes before Refresh so the ScrollY builds its rows from the current bagData
        // array, with ItemUpdate as the callback that fills each row it shows.
        view.BagScrollY.BindingData = bagData;
        view.BagScrollY.SetItemUpdate<ItemView, BagScrollYData>(ItemUpdate);
        view.BagScrollY.Refresh();
    }
    #endregion

    #region item
    private void ItemUpdate(ItemView item, BagScrollYData dat, int index)
    {
        // Counts show as "x" plus the number, e.g. 5 becomes "x5"; a count of 0, the default for
        // unfilled slots, shows nothing.
        item.Bag1Text.Text = dat.Bag1Text == 0 ? "" : "x" + dat.Bag1Text;
        item.Bag2Text.Text = dat.Bag2Text == 0 ? "" : "x" + dat.Bag2Text;
        item.Bag3Text.Text = dat.Bag3Text == 0 ? "" : "x" + dat.Bag3Text;
        item.Bag4Text.Text = dat.Bag4Text == 0 ? "" : "x" + dat.Bag4Text;

        // Sprites are cleared first so a slot whose data has no icon name does not keep a sprite
        // set by an earlier call on the same item view.
        item.icon1.Sprite = null;
        item.icon2.Sprite = null;
        item.icon3.Sprite = null;
        item.icon4.Sprite = null;
        // The sheet inside the pictures bundle is chosen from the icon name; a lookup that finds
        // nothing leaves the sprite null, which the next check turns into a fully transparent
        // image.
        if (dat.icon1Name != null)
            item.icon1.Sprite = Data.ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(dat.icon1Name), dat.icon1Name);
        if (item.icon1.Sprite == null)
        {
            item.icon1.MainColor = new Color32(255, 255, 255, 0);
        }
        else
        {
            item.icon1.MainColor = new Color32(255, 255, 255, 255);
        }

        if (dat.icon2Name != null)
            item.icon2.Sprite = Data.ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(dat.icon2Name), dat.icon2Name);
        if (item.icon2.Sprite == null)
        {
            item.icon2.MainColor = new Color32(255, 255, 255, 0);
        }
        else
        {
            item.icon2.MainColor = new Color32(255, 255, 255, 255);
        }

        if (dat.icon3Name != null)
            item.icon3.Sprite = Data.ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(dat.icon3Name), dat.icon3Name);
        if (item.icon3.Sprite == null)
        {
            item.icon3.MainColor = new Color32(255, 255, 255, 0);
        }
        else
        {
            item.icon3.MainColor = new Color32(255, 255, 255, 255);
        }

        if (dat.icon4Name != null)
            item.icon4.Sprite = Data.ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(dat.icon4Name), dat.icon4Name);
        if (item.icon4.Sprite == null)
        {
            item.icon4.MainColor = new Color32(255, 255, 255, 0);
        }
        else
        {
            item.icon4.MainColor = new Color32(255, 255, 255, 255);
        }
        // Handlers are reassigned on every update, replacing earlier ones, so a click uses the row
        // data and view passed to this call.
        item.Bag1.Click = (UserEvent o, UserAction e) =>
        {
            // Empty slots have no sprite, so clicks on them are ignored.
            if (item.icon1.Sprite == null)
                return;

            Debug.Log(item.icon1.name);
            // Name and description come from the item table entry for the slot's id. The detail
            // window opens under the current pop window and shows the slot's sprite.
            CSV tableData = ResolvingCSV.ItemTableDataByID(dat.ItemId1);
            MaterialIntroduceWindow.MaterialIntroduceWindowData materialData = new MaterialIntroduceWindow.MaterialIntroduceWindowData();
            materialData.icon = item.icon1.Sprite;
            materialData.Name = tableData.name;
            materialData.Introduce = tableData.desc;
            materialData.itemId = dat.ItemId1;
            new MaterialIntroduceWindow().Initial(UIPage.CurrentPage.currentPop.Main, UIPage.CurrentPage.currentPop, materialData);
        };
        item.Bag2.Click = (UserEvent o, UserAction e) =>
        {
            if (item.icon2.Sprite == null)
                return;

            Debug.Log(item.icon2.name);
            CSV tableData = ResolvingCSV.ItemTableDataByID(dat.ItemId2);
            MaterialIntroduceWindow.MaterialIntroduceWindowData materialData = new MaterialIntroduceWindow.MaterialIntroduceWindowData();
            materialData.icon = item.icon2.Sprite;
            materialData.Name = tableData.name;
            materialData.Introduce = tableData.desc;
            materialData.itemId = dat.ItemId2;
            new MaterialIntroduceWindow().Initial(UIPage.CurrentPage.currentPop.Main, UIPage.CurrentPage.currentPop, materialData);
        };
        item.Bag3.Click = (UserEvent o, UserAction e) =>
        {
            if (item.icon3.Sprite == null)
                return;

            CSV tableData = ResolvingCSV.ItemTableDataByID(dat.ItemId3);
            Debug.Log(item.icon3.name);
            MaterialIntroduceWindow.MaterialIntroduceWindowData materialData = new MaterialIntroduceWindow.MaterialIntroduceWindowData();
            materialData.icon = item.icon3.Sprite;
            materialData.Name = tableData.name;
            materialData.Introduce = tableData.desc;
            materialData.itemId = dat.ItemId3;
            new MaterialIntroduceWindow().Initial(UIPage.CurrentPage.currentPop.Main, UIPage.CurrentPage.currentPop, materialData);
        };
        item.Bag4.Click = (UserEvent o, UserAction e) =>
        {
            if (item.icon4.Sprite == null)
                return;

            CSV tableData = ResolvingCSV.ItemTableDataByID(dat.ItemId4);
            Debug.Log(item.icon4.name);
            MaterialIntroduceWindow.MaterialIntroduceWindowData materialData = new MaterialIntroduceWindow.MaterialIntroduceWindowData();
            materialData.icon = item.icon4.Sprite;
            materialData.Name = tableData.name;
            materialData.Introduce = tableData.desc;
            materialData.itemId = dat.ItemId4;
            new MaterialIntroduceWindow().Initial(UIPage.CurrentPage.currentPop.Main, UIPage.CurrentPage.currentPop, materialData);
        };
    }

    public override void Cmd(int cmd, object dat)
    {
        // The base PopWindow handles the command first; only codes 2009, 2014 and 2034 get extra
        // handling here, and any other code is left to the base.
        base.Cmd(cmd, dat);
        switch (cmd)
        {
            // 2009 carries the warehouse contents and rebuilds the grid.
            case 2009:
                RE_WAREHOUSE(dat as REWarehouseData);
                break;
            // 2014 sets the maximum capacity label to the account's current wVolume, then disposes
            // the upgrade window in the callback passed to RotateTo.
            case 2014:
                view.capacityMax.Text.Split('/');
                view.capacityMax.Text = string.Format("{0}", UserInfo.Instance.userData.data.accountData.wVolume);
                view.capacityMax.RotateTo(Vector3.zero, 1000, false, 0, o =>
                {
                    furnitureLevelWindow.Dispose();
                });
                break;
            // 2034 is passed on to the upgrade window as ReCountW only when that window has been
            // opened.
            case 2034:
                if (furnitureLevelWindow != null)
                {
                    furnitureLevelWindow.Cmd("ReCountW", dat);
                }
                break;
        }
    }

    REWarehouseData rEWarehouse = new REWarehouseData();

    private void RE_WAREHOUSE(REWarehouseData data)
    {
        // Items fill rows in list order, four per row, slot 1 to slot 4; the branch below depends
        // on whether more than the 24 default slots are needed.
        WarehouseDataList[] warehouseDataLists = data.data.list;
        //1.判断背包数量，生成ScrollY的data
        if (warehouseDataLists.Length > 24)
        {
            //背包物品还有补齐的最后一个格子要算，要计算的数量
            int calculationNumber = warehouseDataLists.Length / 4;
            // Rounds up so a partial last row is kept, e.g. 26 items give 26 / 4 = 6, plus 1 for
            // the remainder of 2, so 7 rows.
            if (warehouseDataLists.Length % 4 > 0) calculationNumber++;
            bagData = new BagScrollYData[calculationNumber];
            int index = 0;
            // The loop stops early when the list runs out mid-row. With 26 items the row at i = 24
            // fills slots 1 and 2 from items 24 and 25, then breaks at i + 2 = 26, leaving slots 3
            // and 4 empty. index advances only after a full row, and a break also ends the loop.
            for (int i = 0; i < calculationNumber * 4; i += 4)
            {
                BagScrollYData data1 = new BagScrollYData();
                bagData[index] = data1;
                if (warehouseDataLists.Length == i)
                {
                    break;
                }
                else
                {
                    data1.Bag1Text = warehouseDataLists[i].count;
                    // The icon name is read from ResolvingCSV.icon right after Traversal is called
                    // for the same item id, so each Traversal call must stay directly before its
                    // read.
                    ResolvingCSV.Traversal(warehouseDataLists[i].itemId);
                    data1.icon1Name = ResolvingCSV.icon;
                    data1.ItemId1 = warehouseDataLists[i].itemId;
                }

                if (warehouseDataLists.Length == i + 1)
                {
                    break;
                }
                else
                {
                    data1.Bag2Text = warehouseDataLists[i + 1].count;
                    ResolvingCSV.Traversal(warehouseDataLists[i + 1].itemId);
                    data1.icon2Name = ResolvingCSV.icon;
                    data1.ItemId2 = warehouseDataLists[i + 1].itemId;
                }

                if (warehouseDataLists.Length == i + 2)
                {
                    break;
                }
                else
                {
                    data1.Bag3Text = warehouseDataLists[i + 2].count;
                    ResolvingCSV.Traversal(warehouseDataLists[i + 2].itemId);
                    data1.icon3Name = ResolvingCSV.icon;
                    data1.ItemId3 = warehouseDataLists[i + 2].itemId;
                }

                if (warehouseDataLists.Length == i + 3)
                {
                    break;
                }
                else
                {
                    data1.Bag4Text = warehouseDataLists[i + 3].count;
                    ResolvingCSV.Traversal(warehouseDataLists[i + 3].itemId);
                    data1.icon4Name = ResolvingCSV.icon;
                    data1.ItemId4 = warehouseDataLists[i + 3].itemId;
                }
                index++;
            }
        }
        else
        {
            // Resetting to six empty rows keeps rows past the last item blank. For example, 10
            // items fill rows 0 and 1 and slots 1 and 2 of row 2, leaving rows 3 to 5 empty. With
            // no items, the first check breaks at once.
            Initdata();
            //6个背包总共24个 就运行这个
            int bagShowLength = 24;
            int bagShowindex = 0;
            for (int i = 0; i < bagShowLength; i += 4)
            {
                BagScrollYData bagdata1 = new BagScrollYData();
                bagData[bagShowindex] = bagdata1;
                if (warehouseDataLists.Length == i)
                {
                    break;
                }
                else
                {
                    bagdata1.Bag1Text = warehouseDataLists[i].count;
                    ResolvingCSV.Traversal(warehouseDataLists[i].itemId);
                    bagdata1.icon1Name = ResolvingCSV.icon;
                    bagdata1.ItemId1 = warehouseDataLists[i].itemId;
                }

                if (warehouseDataLists.Length == i + 1)
                {
                    break;
                }
                else
                {
                    bagdata1.Bag2Text = warehouseDataLists[i + 1].count;
                    ResolvingCSV.Traversal(warehouseDataLists[i + 1].itemId);
                    bagdata1.icon2Name = ResolvingCSV.icon;
                    bagdata1.ItemId2 = warehouseDataLists[i + 1].itemId;
                }

                if (warehouseDataLists.Length == i + 2)
                {
                    break;
                }
                else
                {
                    bagdata1.Bag3Text = warehouseDataLists[i + 2].count;
                    ResolvingCSV.Traversal(warehouseDataLists[i + 2].itemId);
                    bagdata1.icon3Name = ResolvingCSV.icon;
                    bagdata1.ItemId3 = warehouseDataLists[i + 2].itemId;
                }

                if (warehouseDataLists.Length == i + 3)
                {
                    break;
                }
                else
                {
                    bagdata1.Bag4Text = warehouseDataLists[i + 3].count;
                    ResolvingCSV.Traversal(warehouseDataLists[i + 3].itemId);
                    bagdata1.icon4Name = ResolvingCSV.icon;
                    bagdata1.ItemId4 = warehouseDataLists[i + 3].itemId;
                }
                bagShowindex++;
            }
        }



        // Rebinding is needed because bagData may now be a new array.
        InitBagScrollY();
        InitCapacity(data);


    }


    //初始化容量
    private void InitCapacity(REWarehouseData data)
    {
        // Casting the volume makes this a float division, e.g. 30 records out of a volume of 60
        // gives a fill of 0.5. A volume of 0 yields Infinity, or NaN for 0 records, instead of an
        // exception.
        float progress = data.data.records / (float)UserInfo.Instance.userData.data.accountData.wVolume;
        view.progress.FillAmount = progress;
        view.capacity.Text = data.data.records.ToString();
        view.capacityMax.Text = UserInfo.Instance.userData.data.accountData.wVolume.ToString();
    }
    #endregion 
}
