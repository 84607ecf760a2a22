/*
 * Shows the fridge warehouse as a vertical scroll of rows with four item slots each, plus a fill
 * bar and a "records/volume" counter. Initial builds six empty rows and binds them to the scroll
 * view, so the grid is visible before any server data arrives. Cmd receives warehouse data (codes
 * 2009 and 10004), and RE_WAREHOUSE rebuilds bagData from it, rebinds the scroll view and updates
 * the capacity bar. ItemUpdate fills each recycled row view from its data and opens a material
 * introduction popup when a filled slot is tapped. The capacity-upgrade popup is kept in
 * furnitureLevelWindow so later commands can reach it.
 */
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIComposite;
using huqiang.UIEvent;
using huqiang.UIModel;
using UnityEngine;

public class RefrigeratorWindow : PopWindow
{
    View view;
    /// <summary>
    /// Row data bound to BagScrollY. Initdata, RE_WAREHOUSE and InitBagScrollY all replace or read
    /// it, and InitBagScrollY must run after each replacement for the view to show the new rows.
    /// </summary>
    BagScrollYData[] bagData;
    REWarehouseData rEWarehouse = new REWarehouseData();
    /// <summary>
    /// Set only when addCountBtn opens the upgrade popup, and stays null until then; Cmd 2034
    /// checks it for null, while Cmd 2014 disposes it without a check.
    /// </summary>
    FurnitureLevelWindow furnitureLevelWindow;
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "RefrigeratorWindow");
        Initdata();
        InitBagScrollY();
        // Tapping the mask outside the frame closes the window.
        view.Mask.Click = (o, e) =>
        {
            Hide();
        };
        view.frame.AutoColor = false;

        BGMAudioManagerEx.PlayOther("打开冰箱.mp3");

        // Opens the capacity-upgrade popup under the page's main parent and keeps the reference so
        // the upgrade result (Cmd 2014) can close it.
        view.addCountBtn.Click = (o, e) =>
        {
            furnitureLevelWindow = new FurnitureLevelWindow();
            furnitureLevelWindow.Initial(UIPage.CurrentPage.Main.parent,this);
            furnitureLevelWindow.Cmd("OpenICELevel");
        };
    }
    public override void Show(object obj = null)
    {
        base.Show(obj);

        // Plays the opening sound on every reopen too, because Initial plays it only on first
        // creation.
        BGMAudioManagerEx.PlayOther("打开冰箱.mp3");
    }
    /// <summary>
    /// Row template resolved by SetItemUpdate: four tap targets, four icons and four count labels,
    /// one per slot.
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

    private class View
    {
        public ScrollY BagScrollY;
        public UserEvent Mask;
        public UserEvent addCountBtn;
        public UserEvent frame;
        public HImage capacity;
        public HText CountText;
    }
    /// <summary>
    /// One scroll row holding four slots. ItemIdN is the table id, iconNName the sprite name (null
    /// means an empty slot), and BagNText the stored count. A freshly constructed row has all
    /// counts 0 and all names null, which ItemUpdate draws as four empty slots.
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
        public int  Bag1Text;
        public int  Bag2Text;
        public int  Bag3Text;
        public int  Bag4Text;
    }
    /// <summary>
    /// Resets bagData to six empty rows, which is the 6 x 4 = 24 slot grid shown when the warehouse
    /// holds 24 items or fewer.
    /// </summary>
    private void Initdata()
    {
        bagData = new BagScrollYData[6] ;
        for (int i = 0; i < 6; i++)
        {
            BagScrollYData bagScrollY = new BagScrollYData();
            bagData[i] = bagScrollY;
        }

    }
    /// <summary>
    /// 初始化背包
    /// </summary>
    private void InitBagScrollY()
    {
        view.BagScrollY.BindingData = bagData;
        // The true argument is passed through to SetItemUpdate; ItemUpdate then runs for each
        // visible row when Refresh is called.
        view.BagScrollY.SetItemUpdate<ItemView, BagScrollYData>(ItemUpdate, true);
        view.BagScrollY.Refresh();
    }
    /// <summary>
    /// Called for each visible row, possibly with a recycled ItemView, so every label, sprite,
    /// colour and click handler is overwritten each time rather than only set once.
    /// </summary>
    private void ItemUpdate(ItemView item, BagScrollYData dat, int index)
    {
        // A count of 0 shows nothing; any other count shows as "x" plus the number, e.g. 3 becomes
        // "x3".
        item.Bag1Text.Text = dat.Bag1Text == 0 ? "" : "x" + dat.Bag1Text.ToString();
        item.Bag2Text.Text = dat.Bag2Text == 0 ? "" : "x" + dat.Bag2Text.ToString();
        item.Bag3Text.Text = dat.Bag3Text == 0 ? "" : "x" + dat.Bag3Text.ToString();
        item.Bag4Text.Text = dat.Bag4Text == 0 ? "" : "x" + dat.Bag4Text.ToString();
        
        Debug.Log(dat.icon1Name);
        // A null name clears the sprite; otherwise the sprite is looked up in the pictures bundle
        // using the sheet that FantamalAssets maps the icon name to.
        if (dat.icon1Name != null)
        {
            item.icon1.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(dat.icon1Name), dat.icon1Name);
        }
        else
        {
            item.icon1.Sprite = null;
        }
        // Checks the resulting sprite rather than the name, so a name whose lookup returns null is
        // also drawn fully transparent (alpha 0) instead of as a blank white box.
        if (item.icon1.Sprite == null)
        {
            item.icon1.MainColor = new Color32((byte)255,(byte)255,(byte)255,(byte)0);
        }
        else
        {
            item.icon1.MainColor = new Color32((byte)255, (byte)255, (byte)255, (byte)255);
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
            item.icon2.MainColor = new Color32((byte)255, (byte)255, (byte)255, (byte)0);
        }
        else
        {
            item.icon2.MainColor = new Color32((byte)255, (byte)255, (byte)255, (byte)255);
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
            item.icon3.MainColor = new Color32((byte)255, (byte)255, (byte)255, (byte)0);
        }
        else
        {
            item.icon3.MainColor = new Color32((byte)255, (byte)255, (byte)255, (byte)255);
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
            item.icon4.MainColor = new Color32((byte)255, (byte)255, (byte)255, (byte)0);
        }
        else
        {
            item.icon4.MainColor = new Color32((byte)255, (byte)255, (byte)255, (byte)255);
        }

        // Handlers are reassigned on each update so that a recycled view always acts on the row it
        // currently shows. A tap on an empty slot does nothing; otherwise the item's table row
        // supplies the name and description for a MaterialIntroduceWindow opened inside the
        // current popup.
        item.Bag1.Click = (o, e) => 
        {
            if (item.icon1.Sprite==null)
            {
                return;
            }
            Debug.Log(item.icon1.name);
            CSV csv = ResolvingCSV.ItemTableDataByID(dat.ItemId1);
            MaterialIntroduceWindow.MaterialIntroduceWindowData data = new MaterialIntroduceWindow.MaterialIntroduceWindowData();
            data.icon = item.icon1.Sprite;
            data.Name = csv.name;
            data.Introduce = csv.desc;
            data.itemId = dat.ItemId1;
            new MaterialIntroduceWindow().Initial(UIPage.CurrentPage.currentPop.Main, UIPage.CurrentPage.currentPop, data);
        };

        item.Bag2.Click = (o, e) =>
        {
            if (item.icon2.Sprite == null)
            {
                return;
            }
            Debug.Log(item.icon2.name);
            CSV csv = ResolvingCSV.ItemTableDataByID(dat.ItemId2);
            MaterialIntroduceWindow.MaterialIntroduceWindowData data = new MaterialIntroduceWindow.MaterialIntroduceWindowData();
            data.icon = item.icon2.Sprite;
            data.Name = csv.name;
            data.Introduce = csv.desc;
            data.itemId = dat.ItemId2;
            new MaterialIntroduceWindow().Initial(UIPage.CurrentPage.currentPop.Main, UIPage.CurrentPage.currentPop, data);
        };

        item.Bag3.Click = (o, e) =>
        {
            if (item.icon3.Sprite == null)
            {
                return;
            }
            CSV csv = ResolvingCSV.ItemTableDataByID(dat.ItemId3);
            Debug.Log(item.icon3.name);
            MaterialIntroduceWindow.MaterialIntroduceWindowData data = new MaterialIntroduceWindow.MaterialIntroduceWindowData();
            data.icon = item.icon3.Sprite;
            data.Name = csv.name;
            data.Introduce = csv.desc;
            data.itemId = dat.ItemId3;
            new MaterialIntroduceWindow().Initial(UIPage.CurrentPage.currentPop.Main, UIPage.CurrentPage.currentPop, data);
        };

        item.Bag4.Click = (o, e) =>
        {
            if (item.icon4.Sprite == null)
            {
                return;
            }
            CSV csv = ResolvingCSV.ItemTableDataByID(dat.ItemId4);
            Debug.Log(item.icon4.name);
            MaterialIntroduceWindow.MaterialIntroduceWindowData data = new MaterialIntroduceWindow.MaterialIntroduceWindowData();
            data.icon = item.icon4.Sprite;
            data.Name = csv.name;
            data.Introduce = csv.desc;
            data.itemId = dat.ItemId4;
            new MaterialIntroduceWindow().Initial(UIPage.CurrentPage.currentPop.Main, UIPage.CurrentPage.currentPop, data);
        };
    }
    /// <summary>
    /// 2009 and 10004 both carry REWarehouseData and rebuild the grid; 2014 reports a finished
    /// capacity upgrade; 2034 is forwarded to the upgrade popup while it exists.
    /// </summary>
    public override void Cmd(int cmd, object dat)
    {
        base.Cmd(cmd, dat);
        switch (cmd)
        {
            case 2009:
                RE_WAREHOUSE(dat as REWarehouseData);
                break;
            case 2014:
                Debug.Log("升级成功");
                // Keeps the records part before the slash and replaces only the volume with the
                // upgraded iceVolume, e.g. "12/20" becomes "12/30" when iceVolume is now 30.
                string[] strings = view.CountText.Text.Split('/');
                view.CountText.Text = string.Format($"{strings[0]}/{ UserInfo.Instance.userData.data.accountData.iceVolume}");
                // The upgrade popup is disposed only when the 1000 rotation animation on the
                // counter completes.
                view.CountText.RotateTo(Vector3.zero, 1000, false, 0, (o)=> 
                {
                    furnitureLevelWindow.Dispose();
                });
                break;
            case 2034:
                if (furnitureLevelWindow!=null)
                {
                    furnitureLevelWindow.Cmd("ReCountICE",dat);
                }
                break;
            case 10004:
                RE_WAREHOUSE(dat as REWarehouseData);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Packs the item list into rows of four in list order. Inside a row, each slot checks whether
    /// the list has ended before reading, and breaks out of the loop on the first missing item. For
    /// each slot it calls ResolvingCSV.Traversal and then reads ResolvingCSV.icon, so these two
    /// calls must stay in that order for the icon to match the item id.
    /// </summary>
    private void RE_WAREHOUSE(REWarehouseData data)
    {
        WarehouseDataList[] warehouseDataLists = data.data.list;
        // More than 24 items needs more rows than the fixed six, so the array is sized to the item
        // count rounded up to whole rows.
        if (warehouseDataLists.Length>24)
        {
            // Ceiling division by four, e.g. 26 items give 26 / 4 = 6 with remainder 2, so 7 rows;
            // the loop then fills rows 0 to 5 fully and puts items 24 and 25 into row 6.
            int index = warehouseDataLists.Length / 4;
            if (warehouseDataLists.Length % 4 > 0)
            {
                index++;
            }
            int fri = 0;
            bagData = new BagScrollYData[index];
            for (int i = 0; i < warehouseDataLists.Length; i += 4)
            {
                BagScrollYData bagScrollY = new BagScrollYData();
                bagData[fri] = bagScrollY;
                

                if (warehouseDataLists.Length == i)
                {
                    break;
                }

                bagScrollY.Bag1Text = warehouseDataLists[i].count;
                ResolvingCSV.Traversal(warehouseDataLists[i].itemId);
                bagScrollY.icon1Name = ResolvingCSV.icon;
                bagScrollY.ItemId1 = warehouseDataLists[i].itemId;

                if (warehouseDataLists.Length == i + 1)
                {
                    break;
                }

                bagScrollY.Bag2Text = warehouseDataLists[i + 1].count;
                ResolvingCSV.Traversal(warehouseDataLists[i + 1].itemId);
                bagScrollY.icon2Name = ResolvingCSV.icon;
                bagScrollY.ItemId2 = warehouseDataLists[i + 1].itemId;

                if (warehouseDataLists.Length == i + 2)
                {
                    break;
                }

                bagScrollY.Bag3Text = warehouseDataLists[i + 2].count;
                ResolvingCSV.Traversal(warehouseDataLists[i + 2].itemId);
                bagScrollY.icon3Name = ResolvingCSV.icon;
                bagScrollY.ItemId3 = warehouseDataLists[i + 2].itemId;

                if (warehouseDataLists.Length == i + 3)
                {
                    break;
                }

                bagScrollY.Bag4Text = warehouseDataLists[i + 3].count;
                ResolvingCSV.Traversal(warehouseDataLists[i + 3].itemId);
                bagScrollY.icon4Name = ResolvingCSV.icon;
                bagScrollY.ItemId4 = warehouseDataLists[i + 3].itemId;

                // Advances to the next row only after all four slots are filled; a partial last
                // row ends the loop through a break instead.
                fri++;
            }
        }
        else
        {
            // 24 items or fewer always show six rows. Rows the loop never reaches stay as the
            // empty rows made by Initdata, e.g. 10 items fill rows 0 and 1, put items 8 and 9 into
            // row 2, and leave rows 3 to 5 empty. An empty list replaces row 0 with a new empty
            // row and stops.
            Initdata();
            int fri = 0;
            for (int i = 0; i < 24; i += 4)
            {
                BagScrollYData bagScrollY = new BagScrollYData();
                bagData[fri] = bagScrollY;
                if (warehouseDataLists.Length == i)
                {
                    break;
                }

                bagScrollY.Bag1Text = warehouseDataLists[i].count;
                ResolvingCSV.Traversal(warehouseDataLists[i].itemId);
                bagScrollY.icon1Name = ResolvingCSV.icon;
                bagScrollY.ItemId1 = warehouseDataLists[i].itemId;

                if (warehouseDataLists.Length == i + 1)
                {
                    break;
                }

                bagScrollY.Bag2Text = warehouseDataLists[i + 1].count;
                ResolvingCSV.Traversal(warehouseDataLists[i + 1].itemId);
                bagScrollY.icon2Name = ResolvingCSV.icon;
                bagScrollY.ItemId2 = warehouseDataLists[i + 1].itemId;

                if (warehouseDataLists.Length == i + 2)
                {
                    break;
                }

                bagScrollY.Bag3Text = warehouseDataLists[i + 2].count;
                ResolvingCSV.Traversal(warehouseDataLists[i + 2].itemId);
                bagScrollY.icon3Name = ResolvingCSV.icon;
                bagScrollY.ItemId3 = warehouseDataLists[i + 2].itemId;

                if (warehouseDataLists.Length == i + 3)
                {
                    break;
                }

                bagScrollY.Bag4Text = warehouseDataLists[i + 3].count;
                ResolvingCSV.Traversal(warehouseDataLists[i + 3].itemId);
                bagScrollY.icon4Name = ResolvingCSV.icon;
                bagScrollY.ItemId4 = warehouseDataLists[i + 3].itemId;

                fri++;
            }
        }
        // Rebinds the new array, since RE_WAREHOUSE replaced bagData with a new instance.
        InitBagScrollY();

        InitCapacity(data);
    }

    private void InitCapacity(REWarehouseData data)
    {
        // The cast makes this a float division, e.g. 12 records with an iceVolume of 24 give a
        // fill of 0.5 rather than an integer 0.
        float num = (float)data.data.records / UserInfo.Instance.userData.data.accountData.iceVolume;
        view.capacity.FillAmount = num;
        view.CountText.Text = string.Format($"{data.data.records}/{ UserInfo.Instance.userData.data.accountData.iceVolume}");
    }
}
