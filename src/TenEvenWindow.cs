/*
 * Shows the result of a card draw. Cmd("Open") takes a ReceiveDRAW_CARD: one result fills a
 * dedicated icon, and several results are bound to the scroll grid, whose items then grow in one
 * after another through PlayAni. The aniTime field is both the grow duration and a state flag.
 * While it is non-zero, the first mask click sets it to 0 and refreshes so everything shows. The
 * next click closes the window and opens WithdrawalCardWindow. Opening also sets the main camera's
 * orthographic size to 5, and Hide puts the saved value back.
 */
using System.Collections.Generic;
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIComposite;
using huqiang.UIEvent;
using huqiang.UIModel;
using UnityEngine;

public class TenEvenWindow : PopWindow
{
    View view;
    /// <summary>
    /// Item views passed to ItemUpdate; Hide stops their new-icon animations and clears this list.
    /// </summary>
    List<ItemView> itemViews = new List<ItemView>();

    /// <summary>
    /// Duration passed to ScaleTo. Zero means the reveal was skipped, and only then does ItemUpdate
    /// show the frame parents.
    /// </summary>
    int aniTime = 200;

    /// <summary>
    /// Orthographic size saved on Open and written back in Hide.
    /// </summary>
    float cameraSize;
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "TenEvenWindow");
        view.TenScrollY.eventCall.forbid=true;
        GlobalDontDestroy.Instance.SetTenEven(true);
        // The first click during the reveal skips it, and a later click closes. Cmd("Open")
        // replaces this handler with one that also sends a command to the current page.
        view.mask.Click = (o, e) =>
        {
            if (aniTime != 0)
            {
                skipItemAni();
                return;
            }
            Hide();
            GlobalDontDestroy.Instance.SetTenEven(false);
            UIPage.CurrentPage.PopUpWindow<WithdrawalCardWindow>();
            UISystem.Instance.OverCamera();
            // Reset so the next showing plays the reveal again.
            aniTime = 200;
        };
    }

    public override bool ChangeLanguage()
    {
        return base.ChangeLanguage();
    }
    public override void Cmd(DataBuffer dat)
    {
        base.Cmd(dat);
    }
 
    public void InitTenScrollY(List<ItemBase> list)
    {
        // A count of 1 gets one label and any other count gets the other. The single-result Open
        // path passes an empty list and then overwrites the label itself.
        if (list.Count==1)
        {
            view.TipText.Text = "单抽结果";
        }
        else
        {
            view.TipText.Text = "十连结果";
        }

        view.TenScrollY.BindingData = list;
        view.TenScrollY.SetItemUpdate<ItemView, ItemBase>(ItemUpdate, true);
        // Reset before the refresh so ItemUpdate keeps frame parents hidden while items grow in.
        aniTime = 200;
        int itemCount = list.Count;
        // Grid size is ItemSize scaled by up to 5 columns and 2 rows. For example, 3 items gives
        // 3x1, 5 gives 5x1, 7 gives 5x2, and 10 or more gives 5x2; an empty list gives width 0.
        int line = itemCount / 5;
        int column = itemCount % 5;
        Vector2 size = view.TenScrollY.ItemSize;
        switch (line)
        {
            case 0:
                size.x *= itemCount;
                break;
            case 1:
                if (column == 0)
                {
                    size.x *= itemCount;
                }
                else 
                {
                    size.x *= 5;
                    size.y *= (line+1);
                }
                break;
            default:
                size.x *= 5;
                size.y *= 2;
                break;
        }
        // The parent and Main get the same size before Refresh rebuilds the items against it.
        view.TenScrollY.Main.parent.SizeDelta = size;
        view.TenScrollY.Main.SizeDelta = size;
        view.TenScrollY.Refresh();

        Debug.Log(view.TenScrollY.Items.Count);
        
        // Starts the chain at item 0; each finished scale starts the next one.
        PlayAni(0);
    }
    private List<ItemView> items = new List<ItemView>();

    /// <summary>
    /// Called for each item when binding and again on every Refresh, so the same view can arrive
    /// more than once. The Contains checks keep each view once in items and in itemViews.
    /// </summary>
    private void ItemUpdate(ItemView item, ItemBase itemBase, int index)
    {
        if (!items.Contains(item))
        {
            items.Add(item);
        }
        // Frame parents stay hidden while the reveal runs. After skipItemAni sets aniTime to 0 and
        // refreshes, this branch shows them all at once.
        if (aniTime == 0)
        {
            item.frame.parent.activeSelf = true;
        }
        else
        {
            item.frame.parent.activeSelf = false;
        }

        if (!itemViews.Contains(item))
        {
            itemViews.Add(item);
        }
        if (itemBase.newIcon)
        {
            item.newicon.activeSelf = true;
            // The new-item marker plays a sprite sheet; Hide stops these animations.
            var newSprites = ElementAsset.FindSprites("pictures.unity3d", "new-Sheet");
            item.newicon.Play(newSprites, 32, true,null, true);
        }
        else
        {
            item.newicon.activeSelf = false;
        }
        var doll = ResolvingCSV.ItemTableDataByID(itemBase.itemId);
        // The icon sprite is found by the item table's icon name, in the sheet that FantamalAssets
        // maps that name to.
        var dollSprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(doll.icon), doll.icon);
        (item.icon.Context as HImage).Sprite = dollSprite;
        // The frame sprite index is quality minus one, so quality 3 selects RareFrame_2.
        item.frame.Sprite = ElementAsset.FindSprite("pictures.unity3d",  "RareFrame", "RareFrame_" + (doll.quality - 1));
        // The frame is shown only when animalItemId is non-zero.
        if (itemBase.animalItemId != 0)
        {
            item.frame.activeSelf = true;
        }
        else
        {
            item.frame.activeSelf = false;
        }
    }
    class View
    {
        public UserEvent mask;
        public ScrollY TenScrollY;
        public HImage OneIconFrame;
        public HImage OneIcon;
        public HImage onenewicon;
        public HText TipText;
    }
    private class ItemView
    {
        public UserEvent icon;
        public HImage newicon;
        public HImage frame;
    }

    public override void Cmd(string cmd, object dat)
    {
        base.Cmd(cmd, dat);
        
        if (cmd == "Open")
        {
            // Saved before the override so Hide can restore it.
            cameraSize = Camera.main.orthographicSize;
            Camera.main.orthographicSize = 5;
            GlobalDontDestroy.Instance.SetTenEven(true);
            // Replaces the handler set in Initial with the same skip-then-close logic, plus a
            // command to the current page, and without resetting aniTime.
            view.mask.Click = (o, e) =>
            {
                if (aniTime != 0)
                {
                    skipItemAni();
                    return;
                }
                Hide();
                GlobalDontDestroy.Instance.SetTenEven(false);
                UIPage.CurrentPage.PopUpWindow<WithdrawalCardWindow>();
                UISystem.Instance.OverCamera();
                UIPage.CurrentPage.Cmd("隐藏UI", true);
            };

            var drawCard = dat as ReceiveDRAW_CARD;
            // A single result bypasses the grid. The empty list clears the scroll and resets
            // aniTime, then the dedicated icon is filled and the method returns early.
            if (drawCard.data.list.Count==1)
            {
                InitTenScrollY(new List<ItemBase>());
                view.TipText.Text = "单抽结果";
                view.OneIconFrame.activeSelf = true;
                view.OneIcon.activeSelf = true;
                var item = drawCard.data.list[0];
                if (item.newIcon)
                {
                    view.onenewicon.activeSelf = true;
                    var newSprites = ElementAsset.FindSprites("pictures.unity3d", "new-Sheet");
                    view.onenewicon.Play(newSprites, 32, true, null, true);
                }
                else
                {
                    view.onenewicon.activeSelf = false;
                }
                var doll = ResolvingCSV.ItemTableDataByID(item.itemId);
                var dollSprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(doll.icon), doll.icon);
                view.OneIcon.Sprite = dollSprite;
                view.OneIconFrame.Sprite = ElementAsset.FindSprite("pictures.unity3d",  "RareFrame", "RareFrame_" + (doll.quality - 1));
                if (item.animalItemId != 0)
                {
                    view.OneIconFrame.activeSelf = true;
                }
                else
                {
                    view.OneIconFrame.activeSelf = false;
                }
                return;
            }
            else
            {
                // Hides the single-result widgets, which may still be active from an earlier
                // single draw.
                view.OneIconFrame.activeSelf = false;
                view.OneIcon.activeSelf = false;
                view.onenewicon.activeSelf = false;
            }
            InitTenScrollY(drawCard.data.list);
        }
    }
    public override void Hide()
    {
        // Stops the new-icon animations and hands the camera back through OverCamera and the saved
        // size. It then stops and disposes the tracked views' animations and clears both lists, so
        // the next opening starts empty.
        foreach (var item in itemViews)
        {
            item.newicon.FindSpritesAni()?.Stop();
        }
        itemViews.Clear();
        UISystem.Instance.OverCamera();
        base.Hide();
        Camera.main.orthographicSize = cameraSize;
        foreach (var item in items)
        {
            item.newicon.FindSpritesAni()?.Stop();
            item.newicon.FindSpritesAni()?.Dispose();
        }
        items.Clear();
    }
    public void PlayAni(int index = 0)
    {
        Debug.Log(view.TenScrollY.Items.Count);
        Debug.Log(view.TenScrollY.SelectIndex);
    
        if (view.TenScrollY.Items.Count > index && view.TenScrollY.Items[index]!=null)
        {

            // The original scale is captured, the item is set to zero scale and shown, then it
            // scales back to the captured value over aniTime.
            var scale = view.TenScrollY.Items[index].target.localScale;
            view.TenScrollY.Items[index].target.localScale = Vector3.zero;
            view.TenScrollY.Items[index].target.activeSelf = true;


            view.TenScrollY.Items[index].target.ScaleTo(scale, aniTime, false, 0, (ScaleAnimat o) => {
                // The chain ends once index reaches Items.Count or finds a null slot. After a
                // skip, aniTime is 0, so the remaining items are scaled with duration 0.
                index++;
                PlayAni(index);
            }, true);
         }
    }

    private void skipItemAni()
    {
        // Zeroing aniTime before Refresh makes ItemUpdate show every frame parent on this pass.
        aniTime = 0;
        view.TenScrollY.Refresh();
    }
}
