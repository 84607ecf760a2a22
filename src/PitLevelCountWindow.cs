/*
 * Popup for choosing how many of one item to use, kept between 1 and the item's stock, that shows
 * the item's exp value multiplied by that count. Show must run after Initial and before any click.
 * It supplies windowData, sets the upper bound from windowData.count and resets the count to 1.
 * The plus, minus and typed-entry handlers all clamp the count and redraw both fields the same
 * way. The confirm button passes an ItemBase to the current popup's "AddItemBase" command.
 */
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIComposite;
using huqiang.UIEvent;
using huqiang.UIModel;
using UnityEngine;
public class PitLevelCountWindow : PopWindow
{

    View view;
    int curcount=1;
    int maxcount = 999;
    MaterialIntroduceWindow.MaterialIntroduceWindowData windowData;
    public override void Initial(UIElement parent, UIBase ui,object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "PitLevelCountWindow");
        // Clicking the mask closes and disposes the window without sending anything.
        view.mask.Click = (o, e) =>
          {
              Hide();
              Dispose();
          };
        view.add.Click = (o, e) =>
          {

              curcount++;
              // With a stock of 5 and a count already at 5, the increment gives 6 and is pulled
              // back to 5.
              if(curcount>=maxcount)
              {
                  curcount = maxcount;
              }
              view.count.InputString = curcount.ToString();
              view.exp.Text = (windowData.exp * curcount).ToString();
          };
        view.dec.Click= (o, e) =>
          {

              curcount--;
              if (curcount <=1)
              {
                  curcount = 1;
              }
              view.count.InputString = curcount.ToString();
              view.exp.Text = (windowData.exp * curcount).ToString();
          };
        view.count.OnDone = (o) =>
          {

              int count=0;
              // A failed parse leaves count at 0, which the lower clamp turns into 1; typing 1500
              // with a stock of 20 becomes 20.
              int.TryParse(o.InputString, out count);
              Debug.Log(count);
              curcount = count;
              if (count >= maxcount)
              {
                  curcount = maxcount;
              }
              else if (count <= 1)
              {
                  curcount = 1;
              }
              view.count.InputString = curcount.ToString();
              view.exp.Text = (windowData.exp * curcount).ToString();
          };
        //选择使用几个物品的
        view.addbtn.Click = (o, e) =>
          {
              ItemBase itemBase = new ItemBase();
              itemBase.count = curcount;
              itemBase.itemId = windowData.itemId;
              // This holds the total shown in the exp text, parsed back to an int; for example,
              // exp 15 and count 3 give 45.
              itemBase.animalItemId= int.Parse(view.exp.Text);
              ((UIBase)UIPage.CurrentPage.currentPop).Cmd("AddItemBase", itemBase);
              Hide();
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

    public override void Show(object obj = null)
    {
        base.Show(obj);
        windowData = obj as MaterialIntroduceWindow.MaterialIntroduceWindowData;
        Debug.Log(windowData.count);
        // The stock becomes the ceiling for every clamp above.
        maxcount = windowData.count;
        curcount = 1;
        view.icon.Sprite = windowData.icon;
        view.name.Text = windowData.Name;
        view.exp.Text = windowData.exp.ToString();
        view.count.InputString = curcount.ToString();
    }

    class View
    {
        public UserEvent mask;
       
        public HImage icon;
        public HText name;
        public InputBox count;
        public UserEvent add;
        public UserEvent dec;
        public HText exp;
        public UserEvent addbtn;
    }
}
