/*
 * Start menu pop window with three buttons. Login and register each load their page, and close
 * only hides this window without disposing it.
 */
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIEvent;
using huqiang.UIModel;
using UnityEngine;

public class StartGameWindow : PopWindow
{
    View view;
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "StartGameWindow");

        view.login.Click = (o, e) =>
        {
            UIPage.LoadPage<LoginPage>();
        };
        view.register.Click = (o, e) =>
        {
            UIPage.LoadPage<RegisterPage>();
        };
        view.close.Click = (o, e) =>
        {
            Hide();
        };
    }

    class View
    {
        public UserEvent login;
        public UserEvent register;
        public UserEvent close;
    }
}
