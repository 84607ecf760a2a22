/*
 * Shows stored items as a vertical grid of rows with four slots each, plus a bar of used against
 * total capacity. Initial binds six empty rows. Warehouse data arriving through Cmd 2009 or 10004
 * is packed four per row by RE_WAREHOUSE into bagData, rebound to the ScrollY, and the capacity
 * bar is updated. ItemUpdate draws each row and attaches click handlers that open one shared
 * PitLevelCountWindow for the clicked slot's item. That window later reports back to the current
 * popup, and the mask and command 2009 send the current popup's "selectAni" command true and
 * false.
 */
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIComposite;
using huqiang.UIEvent;
using huqiang.UIModel;
using System.Collections.Generic;
using UnityEngine;
//冰箱

public class PitLevelICEWindow : PopWindow
{
    View view;
    /// <summary>
    /// 背包数据
    /// </summary>
    BagScrollYData[] bagData;
    /// <summary>
    /// 冰箱数据
    /// </summary>
    REWarehouseData rEWarehouse;
    /// <summary>
    /// Created on the first click of a filled slot and reused afterward.
    /// </summary>
    PitLevelCountWindow countWindow;

    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "RefrigeratorWindow");
        // Six empty rows are bound before any data arrives, so the grid shows 24 blank slots until
        // a warehouse command fills it.
        Initdata();
        InitBagScrollY();
        // Closing sends "selectAni" true to the current popup; receiving command 2009 sends it
        // false.
        view.Mask.Click = (o, e) =>
          {
              ((UIBase)UIPage.CurrentPage.currentPop).Cmd("selectAni",true);
              Hide();
          };


    }

    private void Initdata()
    {
        
        view.addCountBtn.AutoColor = false;
        view.frame.AutoColor = false;
        // Six rows of four give the 24-slot minimum grid, and RE_WAREHOUSE calls this to reset
        // before refilling short lists.
        bagData = new BagScrollYData[6];
        for (int i = 0; i < 6; i++)
        {
            BagScrollYData bag = new BagScrollYData();
            bagData[i] = bag;
        }
    }

    /// <summary>
    /// RE_WAREHOUSE calls this again after building a new bagData array, so the scroll view shows
    /// the new rows.
    /// </summary>
    void InitBagScrollY()
    {
        view.BagScrollY.BindingData = bagData;
        view.BagScrollY.SetItemUpdate<ItemView, BagScrollYData>(ItemUpdate);
        view.BagScrollY.Refresh();
    }
    /// <summary>
    /// Runs for each row the scroll view draws; a count of 0 shows no text, and any other count
    /// shows as x followed by the number, so 7 becomes x7.
    /// </summary>
    void ItemUpdate(ItemView item, BagScrollYData dat, int index)
    {
        item.Bag1Text.Text = dat.Bag1Text == 0 ? "" : "x" + dat.Bag1Text;
        item.Bag2Text.Text = dat.Bag2Text == 0 ? "" : "x" + dat.Bag2Text;
        item.Bag3Text.Text = dat.Bag3Text == 0 ? "" : "x" + dat.Bag3Text;
        item.Bag4Text.Text = dat.Bag4Text == 0 ? "" : "x" + dat.Bag4Text;

        // A slot without an icon name gets no sprite. Any slot whose sprite ends up null, whether
        // unnamed or not found, is made fully transparent, and that null sprite also makes the
        // click handler ignore the slot.
        if (dat.icon1Name!=null)
        {
            item.icon1.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(dat.icon1Name), dat.icon1Name);
        }
        else
        {
            item.icon1.Sprite = null;
        }
        if (item.icon1.Sprite == null)
        {
            item.icon1.MainColor = new Color32(255, 255, 255, 0);
        }
        else
        {
            item.icon1.MainColor = new Color32(255, 255, 255, 255);
        }

        if (dat.icon2Name != null)
        {
            item.icon2.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(dat.icon2Name), dat.icon2Name);
        }
        else
        {
            item.icon2.Sprite = null;
        }
        if (item.icon2.Sprite == null)
        {
            item.icon2.MainColor = new Color32(255, 255, 255, 0);
        }
        else
        {
            item.icon2.MainColor = new Color32(255, 255,255, 255);
        }

        if (dat.icon3Name != null)
        {
            item.icon3.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(dat.icon3Name), dat.icon3Name);
        }
        else
        {
            item.icon3.Sprite = null;
        }
        if (item.icon3.Sprite == null)
        {
            item.icon3.MainColor = new Color32(255, 255, 255, 0);
        }
        else
        {
            item.icon3.MainColor = new Color32(255, 255, 255, 255);
        }

        if (dat.icon4Name != null)
        {
            item.icon4.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(dat.icon4Name), dat.icon4Name);
        }
        else
        {
            item.icon4.Sprite = null;
        }
        if (item.icon4.Sprite == null)
        {
            item.icon4.MainColor = new Color32(255, 255, 255, 0);
        }
        else
        {
            item.icon4.MainColor = new Color32(255, 255, 255, 255);
        }


        // Handlers are assigned with = rather than +=. When the scroll view reuses this item view
        // for another row, the old handler is replaced and the closure reads the new row's dat.
        item.Bag1.Click = (o, e) =>
          {

              if (item.icon1.Sprite == null)
              {
                  return;
              }
              MaterialIntroduceWindow.MaterialIntroduceWindowData materialIn = new MaterialIntroduceWindow.MaterialIntroduceWindowData();
              materialIn.icon = item.icon1.Sprite;
              // Name comes from the item table and exp from the food table's pricing for the same
              // id; count becomes the count window's upper bound.
              materialIn.Name = ResolvingCSV.ItemTableDataByID(dat.itemId1).name;
              materialIn.exp= ResolvingCSV.GetFoodByID(dat.itemId1).pricing;
              materialIn.Introduce = dat.icon1Name;
              materialIn.count = dat.Bag1Text;
              materialIn.itemId = dat.itemId1;
              // Initial runs on every click, reloading the count window's layout under the current
              // popup's Main before Show fills it with this slot's data.
              if (countWindow == null)
              {
                  countWindow = new PitLevelCountWindow();
              }
              countWindow.Initial(((UIBase)UIPage.CurrentPage.currentPop).Main, (UIBase)UIPage.CurrentPage.currentPop, materialIn);

              countWindow.Show(materialIn);
          };
        
        // Same steps as the first slot, using the second slot's fields.
        item.Bag2.Click = (o, e) =>
        {

            if (item.icon2.Sprite == null)
            {
                return;
            }
            MaterialIntroduceWindow.MaterialIntroduceWindowData materialIn = new MaterialIntroduceWindow.MaterialIntroduceWindowData();
            materialIn.icon = item.icon2.Sprite;
            materialIn.Name = ResolvingCSV.ItemTableDataByID(dat.itemId2).name;
            materialIn.exp = ResolvingCSV.GetFoodByID(dat.itemId2).pricing;
            materialIn.Introduce = dat.icon2Name;
            materialIn.count = dat.Bag2Text;
            materialIn.itemId = dat.itemId2;
            if (countWindow == null)
            {
                countWindow = new PitLevelCountWindow();
            }
            countWindow.Initial(((UIBase)UIPage.CurrentPage.currentPop).Main, (UIBase)UIPage.CurrentPage.currentPop, materialIn);

            countWindow.Show(materialIn);

        };
        
        // Same steps as the first slot, using the third slot's fields.
        item.Bag3.Click = (o, e) =>
        {

            if (item.icon3.Sprite == null)
            {
                return;
            }
            MaterialIntroduceWindow.MaterialIntroduceWindowData materialIn = new MaterialIntroduceWindow.MaterialIntroduceWindowData();
            materialIn.icon = item.icon3.Sprite;
            materialIn.Name = ResolvingCSV.ItemTableDataByID(dat.itemId3).name;
            materialIn.exp = ResolvingCSV.GetFoodByID(dat.itemId3).pricing;
            materialIn.Introduce = dat.icon3Name;
            materialIn.count = dat.Bag3Text;
            materialIn.itemId = dat.itemId3;
            if (countWindow == null)
            {
                countWindow = new PitLevelCountWindow();
            }
            countWindow.Initial(((UIBase)UIPage.CurrentPage.currentPop).Main, (UIBase)UIPage.CurrentPage.currentPop, materialIn);

            countWindow.Show(materialIn);

        };
      
        // Same steps as the first slot, using the fourth slot's fields.
        item.Bag4.Click = (o, e) =>
        {

            if (item.icon4.Sprite == null)
            {
                return;
            }
            MaterialIntroduceWindow.MaterialIntroduceWindowData materialIn = new MaterialIntroduceWindow.MaterialIntroduceWindowData();
            materialIn.icon = item.icon4.Sprite;
            materialIn.Name = ResolvingCSV.ItemTableDataByID(dat.itemId4).name;
            materialIn.exp = ResolvingCSV.GetFoodByID(dat.itemId4).pricing;
            materialIn.Introduce = dat.icon4Name;
            materialIn.count = dat.Bag4Text;
            materialIn.itemId = dat.itemId4;
            if (countWindow == null)
            {
                countWindow = new PitLevelCountWindow();
            }
            countWindow.Initial(((UIBase)UIPage.CurrentPage.currentPop).Main, (UIBase)UIPage.CurrentPage.currentPop, materialIn);

            countWindow.Show(materialIn);

        };

    }

    /// <summary>
    /// Both 2009 and 10004 carry warehouse data and rebuild the grid, but only 2009 keeps it in
    /// rEWarehouse and sends "selectAni" false to the current popup.
    /// </summary>
    public override void Cmd(int cmd, object dat)
    {
        base.Cmd(cmd, dat);
        switch (cmd)
        {
            case 2009:
                rEWarehouse = dat as REWarehouseData;
                RE_WAREHOUSE(rEWarehouse);
                ((UIBase)UIPage.CurrentPage.currentPop).Cmd("selectAni", false);
                break;
            case 10004:
                RE_WAREHOUSE(dat as REWarehouseData);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Drops null entries, then packs the remaining items four per row into bagData in list order
    /// and rebinds the grid and the capacity bar.
    /// </summary>
    void RE_WAREHOUSE(REWarehouseData data)
    {
        WarehouseDataList[] warehouseDataLists = data.data.list;
        List<WarehouseDataList> vs = new List<WarehouseDataList>();
        foreach (WarehouseDataList item in warehouseDataLists)
        {
            if (item != null)
            {
                vs.Add(item);

            }
        }
        warehouseDataLists = vs.ToArray();
        // With more than 24 items, rows equal the ceiling of n/4. For example, 26 items give 6
        // with remainder 2, so 7 rows, and the last pass at i = 24 fills slots one and two and
        // then stops.
        if (warehouseDataLists.Length > 24)
        {
            int index = warehouseDataLists.Length / 4;
            if (warehouseDataLists.Length % 4 > 0)
            {
                index = index + 1;
            }
            int I = 0;
            bagData = new BagScrollYData[index];
            for (int i = 0; i < warehouseDataLists.Length; i += 4)
            {
                BagScrollYData bag = new BagScrollYData();
                bagData[I] = bag;
                if (warehouseDataLists.Length == i)
                {
                    break;
                }
                bag.Bag1Text = warehouseDataLists[i].count;
                // ResolvingCSV.icon is read right after Traversal for the same item id, so each
                // Traversal call must stay directly before the icon read it feeds.
                ResolvingCSV.Traversal(warehouseDataLists[i].itemId);
                bag.icon1Name = ResolvingCSV.icon;
                bag.itemId1 = warehouseDataLists[i].itemId;
                if (warehouseDataLists.Length == i + 1)
                {
                    break;
                }
                bag.Bag2Text = warehouseDataLists[i + 1].count;
                ResolvingCSV.Traversal(warehouseDataLists[i + 1].itemId);
                bag.itemId2= warehouseDataLists[i + 1].itemId;
                bag.icon2Name = ResolvingCSV.icon;
                if (warehouseDataLists.Length == i + 2)
                {
                    break;
                }
                bag.Bag3Text = warehouseDataLists[i + 2].count;
                ResolvingCSV.Traversal(warehouseDataLists[i + 2].itemId);
                bag.itemId3= warehouseDataLists[i + 2].itemId;
                bag.icon3Name = ResolvingCSV.icon;
                if (warehouseDataLists.Length == i + 3)
                {
                    break;
                }
                bag.Bag4Text = warehouseDataLists[i + 3].count;
                ResolvingCSV.Traversal(warehouseDataLists[i + 3].itemId);
                bag.itemId4= warehouseDataLists[i + 3].itemId;
                bag.icon4Name = ResolvingCSV.icon;
                I++;
            }


        }
        else
        {
            // With 24 items or fewer, the grid resets to six empty rows and fills from the front,
            // stopping at the first missing entry. For example, 10 items fill rows 0 and 1, put
            // items 8 and 9 in row 2, and leave rows 3 to 5 empty.
            Initdata();
            int I = 0;
            for (int i = 0; i < 24; i += 4)
            {
                BagScrollYData bag = new BagScrollYData();
                bagData[I] = bag;
                if (warehouseDataLists.Length == i || warehouseDataLists[i] == null)
                {
                    break;
                }
                bag.Bag1Text = warehouseDataLists[i].count;
                ResolvingCSV.Traversal(warehouseDataLists[i].itemId);
                bag.icon1Name =  ResolvingCSV.icon;
                bag.itemId1= warehouseDataLists[i].itemId;
                if (warehouseDataLists.Length == i + 1 || warehouseDataLists[i + 1] == null)
                {
                    break;
                }
                bag.Bag2Text = warehouseDataLists[i + 1].count;
                ResolvingCSV.Traversal(warehouseDataLists[i + 1].itemId);
                bag.itemId2= warehouseDataLists[i + 1].itemId;
                bag.icon2Name = ResolvingCSV.icon;
                if (warehouseDataLists.Length == i + 2 || warehouseDataLists[i + 2] == null)
                {
                    break;
                }
                bag.Bag3Text = warehouseDataLists[i + 2].count;
                ResolvingCSV.Traversal(warehouseDataLists[i + 2].itemId);
                bag.itemId3= warehouseDataLists[i + 2].itemId;
                bag.icon3Name = ResolvingCSV.icon;
                if (warehouseDataLists.Length == i + 3 || warehouseDataLists[i + 3] == null)
                {
                    break;
                }
                bag.Bag4Text = warehouseDataLists[i + 3].count;
                ResolvingCSV.Traversal(warehouseDataLists[i + 3].itemId);
                bag.itemId4= warehouseDataLists[i + 3].itemId;
                bag.icon4Name = ResolvingCSV.icon;
                I++;
            }


        }
        InitBagScrollY();
        InitCapacity(data);
    }

    /// <summary>
    /// 冰箱容量
    /// </summary>
    /// <param name="data"></param>
    void InitCapacity(REWarehouseData data)
    {
        // Both operands are cast to float so the ratio keeps its fraction: 12 records with a
        // volume of 40 give a fill of 0.3 and the text 12/40. A volume of 0 yields Infinity or NaN
        // instead of an exception.
        float value = (float)data.data.records/ (float)UserInfo.Instance.userData.data.accountData.iceVolume;
        view.capacity.FillAmount =value;
        view.CountText.Text =string.Format("{0}/{1}",  data.data.records, UserInfo.Instance.userData.data.accountData.iceVolume);

    }
    /// <summary>
    /// One grid row of four slots, where a count of 0 and a null icon name mark an empty slot.
    /// </summary>
    public class BagScrollYData
    {
        public string icon1Name;
        public string icon2Name;
        public string icon3Name;
        public string icon4Name;
        public int Bag1Text = 0;
        public int Bag2Text = 0;
        public int Bag3Text = 0;
        public int Bag4Text = 0;
        public int itemId1 = 0;
        public int itemId2 = 0;
        public int itemId3 = 0;
        public int itemId4 = 0;
    }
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

    class View
    {
        public ScrollY BagScrollY;
  
 
        public UserEvent Mask;
        public HImage capacity;
        public HText CountText;
        public UserEvent addCountBtn;
        public UserEvent frame;

    }
}
