/*
 * Confirmation pop window. Cancel hides and disposes it. Confirm does the same, then sends "Hide"
 * to the current page's active pop window if one is set.
 */
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIComposite;
using huqiang.UIEvent;
using huqiang.UIModel;
using UnityEngine;

public class TipButtonWindow : PopWindow
{
    View view;

    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "TipButtonWindow");
        view.cancel.Click = (o, e) =>
        {
            Hide();
            Dispose();
        };
        view.confirm.Click = (o, e) =>
        {
            Hide();
            Dispose();
            // Checked after this window is disposed, so the command goes to whichever pop window
            // the page reports as current at that point.
            if(UIPage.CurrentPage.currentPop!=null)
            {
                UIPage.CurrentPage.currentPop.Cmd("Hide", null);
            }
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
   
    class View
    {
        public UserEvent cancel;
        public UserEvent confirm;
        public HText tip;
    }
}
