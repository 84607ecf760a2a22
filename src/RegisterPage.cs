/*
 * Runs the registration form: it loads the RegisterPage layout, sends the user back to StartPage
 * on close, and on register checks that the account is 11 digits and the code is 6 digits before
 * sending a JSON request with id 1001 through the shared TcpScoketControll.
 */
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIComposite;
using huqiang.UIEvent;
using huqiang.UIModel;
using LitJson;
using UnityEngine;

public class RegisterPage : UIPage
{
    View view;
    public override void Initial(UIElement parent, object dat = null)
    {
        base.Initial(parent, dat);
        view = LoadUI<View>("baseUI", "RegisterPage");
        view.registerButton.Click = RegisterButton;
        view.close.Click = (a, b) =>
        {
            LoadPage<StartPage>();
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
    void RegisterButton(UserEvent o, UserAction e)
    {
        string account = view.account.InputString;
        string password = view.password.InputString;
        // Each failed check logs a message and returns, so nothing is sent.
        if (account == "" || password == "")
        {
            Debug.Log("请不要输入空的手机号或验证码");
            return;
        }

        long number;
        int code;
        // Example: "12345678901" is 11 characters and parses as a long, so it passes; a 10-digit
        // entry fails the length test.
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
        // Only the telephone and code are set, with no device details, and the inputs are not
        // saved to PlayerPrefs.
        RequestaskCreateAccount requestaskcreateaccount = new RequestaskCreateAccount();
        requestaskcreateaccount.id = 1001;
        requestaskcreateaccount.ver = "0.01";
        requestaskcreateaccount.data = new RequestaskCreateAccountData();
        requestaskcreateaccount.data.telephone = account;
        requestaskcreateaccount.data.code = password;
        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(requestaskcreateaccount));
    }
    class View
    {
        public InputBox account;
        public InputBox password;
        public UserEvent close;
        public UserEvent registerButton;
    }
}
