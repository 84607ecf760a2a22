/*
 * Opens the app on a start screen whose frame is scaled to a 1080-unit width and whose start
 * button stays hidden until the page is shown or the connection reports "Connected". Initial and
 * Show both call TcpScoketControll.Connection. The start button sends one device-based login
 * request (id 1003, type 4), guarded by the login flag. A 2004 reply is parsed as ReceiveScene and
 * passed to a newly loaded CanteenPage, either directly when the active scene is "Canteen" or
 * through MainScript's "Canteen" coroutine.
 */
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIComposite;
using huqiang.UIEvent;
using huqiang.UIModel;
using LitJson;
using UnityEngine;
public class StartPage : UIPage
{
    View view;
    /// <summary>
    /// Set on the first click so repeated clicks send no further requests; it is cleared only in
    /// the 2004 branch that finds the active scene already named "Canteen".
    /// </summary>
    bool login;
    public override void Initial(UIElement parent, object dat = null)
    {
        base.Initial(parent, dat);
        view = LoadUI<View>("baseUI", "StartPage");
        view.startButton.Context.activeSelf = false;
        view.account.Context.activeSelf = false;
        view.startButton.Click = (a, b) =>
        {
            if (!login)
            {
                login = true;
                RequestaskLoginAccount requestaskloginaccount = new RequestaskLoginAccount();
                requestaskloginaccount.id = 1003;
                requestaskloginaccount.ver = "0.01";
                requestaskloginaccount.data = new RequestaskLoginAccountData();
                // Type 4 sends device details only, with no telephone or code.
                requestaskloginaccount.data.type = 4;
                requestaskloginaccount.data.phoneModel = GetDeviceInfo.texts[0];
                requestaskloginaccount.data.imei = GetDeviceInfo.texts[3];
                requestaskloginaccount.data.phoneVer = GetDeviceInfo.texts[15];
                requestaskloginaccount.data.appVersion = "Test";
                TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(requestaskloginaccount));
            }
        };
        view.ConBtn.Click = (a, b) =>
        {
            Debug.Log(view.InputBox.InputString);
        };
        // Height keeps the screen's aspect ratio at a width of 1080; on a 720×1280 screen, y =
        // 1280 × 1080 / 720 = 1920.
        Vector2 size = Vector2.zero;
        size.x = 1080;
        size.y = Screen.height * 1080f / Screen.width;
        view.frame.SizeDelta = size;
        // The input box and its confirm button start hidden; the confirm button only logs the
        // text.
        view.InputBox.InputEvent.Context.activeSelf = false;
        view.ConBtn.Context.activeSelf = false;
        TcpScoketControll.Instance.Connection();
    }
    public override void Show(object dat = null)
    {
        base.Show(dat);
        // Reveals the start button whenever the page is shown, without waiting for "Connected".
        view.startButton.Context.activeSelf = true;
        TcpScoketControll.Instance.Connection();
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
    public override void Cmd(int cmd, object dat)
    {
        base.Cmd(cmd,dat);
        switch (cmd)
        {
            case 2004:
                Debug.Log("接收到数据e登录数据 :[  " + dat + "  ]"); ;

                ReceiveScene data = JsonMapper.ToObject<ReceiveScene>(dat as string);
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Canteen")
                {
                    UIPage.LoadPage<CanteenPage>();
                    UIPage.CurrentPage.Cmd(2004, data);
                    // The flag is reset only on this path, not in the coroutine path.
                    login = false;
                }
                else
                {
                    MainScript.Instance.StartCoroutine("Canteen", () =>
                    {
                        UIPage.LoadPage<CanteenPage>();
                        UIPage.CurrentPage.Cmd(2004, data);
                    });
                }
                break;
        }
    }
    public override void Cmd(string cmd, object dat)
    {

        // Only the "Connected" command is handled; it shows the start button.
        if (cmd == "Connected")
        {
            Debug.Log("+++++++++++++++++++++++++++++++++++++++++++");
            view.startButton.Context.activeSelf = true;
        }
    }
    class View
    {
        public UserEvent startButton;
        public UserEvent account;
        public InputBox InputBox;
        public UserEvent ConBtn;
        public UIElement frame;
    }
}
/// <summary>
/// Holds a string together with a Vector3 position and has no behaviour of its own.
/// </summary>
public class TipWindowData
{
    public string data;
    public Vector3 pos;
}
