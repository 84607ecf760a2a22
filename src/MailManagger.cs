using LitJson;
using UnityEngine;

/// <summary>
/// 邮件管理. ClickMail (tapping the canteen's mailBox) asks for the mail list (1056; reply 2056
/// opens MailWindow). OpenNew marks whether new mail waits: push 3009 sets it, the opened list
/// clears it; the mark is the mailBox's child "new", when the scene has one.
/// </summary>
public class MailManagger
{
    private static MailManagger inistance;
    public static MailManagger Inistance
    {
        get
        {
            if (inistance == null)
                inistance = new MailManagger();
            return inistance;
        }
    }

    /// <summary>有新邮件</summary>
    public bool haveNew { get; private set; }

    public void ClickMail()
    {
        RequestMailList request = new RequestMailList();
        request.id = InterfaceID.GETMAILLIST;
        request.ver = "0.01";
        request.data = new ReMailData();
        request.data.type = 1;
        request.data.state = haveNew ? 1 : 0;
        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(request));
    }

    public void OpenNew(bool isNew)
    {
        haveNew = isNew;
        var mailBox = GameObject.Find("mailBox");
        if (mailBox == null)
            return;
        var mark = mailBox.transform.Find("new");
        if (mark != null)
            mark.gameObject.SetActive(isNew);
    }
}
