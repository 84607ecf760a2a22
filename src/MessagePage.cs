/*
 * Shows the MessagePage layout from baseUI and responds to a single string command: on
 * "CultivationPage" it starts MainScript's "Cultivation" coroutine with a callback that loads
 * CultivationPage and passes the received data on.
 */
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIComposite;
using huqiang.UIEvent;
using huqiang.UIModel;
using UnityEngine;

public class MessagePage : UIPage
{
    View view;
    public override void Initial(UIElement parent, object dat = null)
    {
        base.Initial(parent, dat);
        view= LoadUI<View>("baseUI", "MessagePage");
    }
    public override bool ChangeLanguage()
    {
        return base.ChangeLanguage();
    }
    public override void Cmd(DataBuffer dat)
    {
        base.Cmd(dat);
    }
    public override T PopUpWindow<T>(object obj = null)
    {
        return base.PopUpWindow<T>(obj);
    }
    /// <summary>
    /// This override does not call the base method, and any command other than "CultivationPage" is
    /// ignored.
    /// </summary>
    public override void Cmd(string cmd, object dat)
    {
        switch (cmd) {
            case "CultivationPage":
            {
                    MainScript.Instance.StartCoroutine("Cultivation", () => {
                        UIPage.LoadPage<CultivationPage>(dat);
                    });
            }
                break;
        }
    }
    class View{

    }
}
