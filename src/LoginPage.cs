/*
 * Drives the phone login screen: it loads the LoginPage layout from baseUI, fills the account and
 * password boxes from PlayerPrefs and wires the buttons. The two server buttons dispose the shared
 * TcpScoketControll connection, set a new host and then run Save, which reconnects and stores the
 * inputs if they pass validation. The login button applies the same checks (11-digit number,
 * 6-digit code), sends a JSON login request with id 1003 and device details, and stores the
 * inputs. A 2004 reply is parsed as ReceiveScene and handed to a newly loaded CanteenPage, either
 * at once or through MainScript's "Canteen" coroutine.
 */
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIComposite;
using huqiang.UIEvent;
using huqiang.UIModel;
using LitJson;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoginPage : UIPage
{
    /// <summary>
    /// Filled by LoadUI in Initial; every handler below reads it, so none may run before Initial.
    /// </summary>
    View view;
    /// <summary>
    /// Sent unchanged as the platform field of each login request.
    /// </summary>
    string platform = "TapTap";
    public override void Initial(UIElement parent, object dat = null)
    {
        base.Initial(parent, dat);
        // Must come before the Click assignments, since those write into the fields LoadUI fills.
        view = LoadUI<View>("baseUI", "LoginPage");
        view.loginButton.Click = LoginButton;
        view.close.Click = (a, b) =>
        {
            LoadPage<StartPage>();
        };
        Debug.Log("读取数据");
        // PlayerPrefs.GetString returns "" for a missing key, so on first use both boxes start
        // empty and a login attempt stops at the empty check.
        string account=PlayerPrefs.GetString("account");
        string password= PlayerPrefs.GetString("password");
        Debug.Log(account);

        view.account.InputString = account;
        view.password.InputString = password;
        // The current connection is disposed before the host is replaced; Save then calls
        // Connection to reconnect.
        view.nei.Click = (a, b) =>
        {
            TcpScoketControll.Instance.Dispose();
            TcpScoketControll.Instance.host = "192.168.0.106";
            Save();
        };
        view.wai.Click = (a, b) =>
        {
            TcpScoketControll.Instance.Dispose();
            TcpScoketControll.Instance.host = "203.0.113.16";
            Save();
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
    public override T PopUpWindow<T>(object obj = null)
    {
        return base.PopUpWindow<T>(obj);
    }
    public override void Cmd(int cmd, object dat)
    {
        base.Cmd(cmd, dat);
        switch (cmd)
        {
            case 2004:
                Debug.Log("接收到数据e登录数据 :[  " + dat + "  ]"); ;

                // dat is expected to be the JSON text; `as string` yields null for any other type.
                ReceiveScene data = JsonMapper.ToObject<ReceiveScene>(dat as string);
                // Either way LoadPage runs before CurrentPage.Cmd, so the reply reaches the new
                // CanteenPage rather than this page.
                if(SceneManager.GetActiveScene().name== "Canteen")
                {
                    UIPage.LoadPage<CanteenPage>();
                    UIPage.CurrentPage.Cmd(2004, data);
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
    void Save()
    {
        // The flag is set before Connection is called.
        TcpScoketControll.Instance.changerSever = true;
        TcpScoketControll.Instance.Connection();
        // Both server buttons are hidden after one is used, so only one choice can be made on this
        // page.
        view.nei.Context.activeSelf = false;
        view.wai.Context.activeSelf = false;
        view.loginButton.Click = LoginButton;
        Debug.Log("设置登录按钮");
        string account = view.account.InputString;
        string password = view.password.InputString;
        Debug.Log("账号： " + account);
        // If validation fails, Save returns after reconnecting but nothing is stored.
        if (account == "" || password == "")
        {
            Debug.Log("请不要输入空的手机号或验证码");
            return;
        }

        try
        {
            long number;
            int code;
            // The length check runs first, so TryParse only sees 11 characters, which always fit
            // in a long; "12345678901" passes, while "1234567890a" fails TryParse.
            if (account.Length != 11 || !long.TryParse(account, out number))
            {
                Debug.Log("手机号格式不对");
                return;
            }
            // Six digits always fit in an int, and leading zeros such as "000123" still pass.
            if (password.Length != 6 || !int.TryParse(password, out code))
            {
                Debug.Log("验证码不对");
                return;
            }
            Debug.Log("保存数据");
            PlayerPrefs.SetString("account", account);
            PlayerPrefs.SetString("password", password);
        }
        catch (Exception)
        {
            Debug.Log("手机号格式或验证码不对");
        }
    }
    void LoginButton(UserEvent o, UserAction e)
    {
        string account = view.account.InputString;
        string password = view.password.InputString;
        Debug.Log("账号： " + account);
        if (account == "" || password == "")
        {
            Debug.Log("请不要输入空的手机号或验证码");
            return;
        }

        try
        {
            long number;
            int code;
            if (account.Length != 11 || !long.TryParse(account, out number))
            {
                Debug.Log("手机号格式不对");
                return;
            }
            if (password.Length != 6 || !int.TryParse(password, out code))
            {
                Debug.Log("验证码不对");
                return;
            }
            // Any exception thrown while building or sending the request, such as
            // GetDeviceInfo.texts having fewer than 16 entries, is caught below and only logged,
            // and then the inputs are not stored.
            RequestaskLoginAccount requestaskcreateaccount = new RequestaskLoginAccount();
            requestaskcreateaccount.id = 1003;
            requestaskcreateaccount.ver = "0.01";
            requestaskcreateaccount.data = new RequestaskLoginAccountData();
            requestaskcreateaccount.data.telephone = account;
            requestaskcreateaccount.data.code = password;
            requestaskcreateaccount.data.type = 1;
            // Entries 0, 3 and 15 of GetDeviceInfo.texts supply the phone model, IMEI and OS
            // version fields.
            requestaskcreateaccount.data.phoneModel = GetDeviceInfo.texts[0];
            requestaskcreateaccount.data.imei = GetDeviceInfo.texts[3];
            requestaskcreateaccount.data.phoneVer = GetDeviceInfo.texts[15];
            requestaskcreateaccount.data.platform= platform;
            requestaskcreateaccount.data.appVersion= "0.01";
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(requestaskcreateaccount));

            Debug.Log("保存数据");
            // Stored only after the send call returns, so Initial prefills them next time.
            PlayerPrefs.SetString("account", account);
            PlayerPrefs.SetString("password", password);
        }
        catch (Exception)
        {
            Debug.Log("手机号格式或验证码不对");
        }
    }
    /// <summary>
    /// Holds the elements bound by LoadUI: two input boxes and four clickable events.
    /// </summary>
    class View
    {
        public InputBox account;
        public InputBox password;
        public UserEvent close;
        public UserEvent loginButton;
        public UserEvent nei;
        public UserEvent wai;
    }
}
