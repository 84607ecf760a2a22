/*
 * Declares the login, heartbeat and account message shapes and handles the login reply.
 * LoginMessage.MessageDispatch acts only on id 2003 and ignores any other id. It parses the text
 * into UserInfo.LogingData and stores it on UserInfo.Instance. It then sends a scene layout
 * request with id 1004 for map_type 1, using the account id it has just stored. Last it calls
 * Example.Instance.FCRequestAD.
 */
using huqiang;
using huqiang.UIModel;
using LitJson;
using UnityEngine;
using static CultivationMessage;

#region 数据变量

#region 登录

public class RequestaskCreateAccount
{
    public int id { get; set; }
    public RequestaskCreateAccountData data { get; set; }
    public string ver { get; set; }
}
public class RequestaskCreateAccountData
{
    public string telephone { get; set; }
    public string code { get; set; }
}


public class RequestaskLoginAccount
{
    public int id { get; set; }
    public RequestaskLoginAccountData data { get; set; }
    public string ver { get; set; }
}
public class RequestaskLoginAccountData
{
    public string userName;
    public string telephone { get; set; }
    public string code { get; set; }
    public string token;
    public string phoneModel;
    public string phoneVer;
    /// <summary>
    /// platform and appVersion start as "Test" and "0.01", so a request that never sets them still
    /// holds these values.
    /// </summary>
    public string platform = "Test";
    public string appVersion = "0.01";
     public string password;
    public string password2;
    public string imei;
    public int type { get; set; }
}

// 账户心跳
public class RequestHeart
{
    public int id { get; set; }
    public Heart data { get; set; }
    public string ver { get; set; }
}
public class Heart
{
    public int heart;
}
public class ReceiveHeart
{
    public int code { get; set; }
    public SeverHeartData data { get; set; }
    public int id { get; set; }
}
public class SeverHeartData
{
    public long time;
}
#endregion

public class ReceiveAccountData
{
    public int code { get; set; }
    public AccountDatas data { get; set; }
    public int id { get; set; }
}
public class AccountDatas
{
    public UserInfo.AccountData accountData;

}

#endregion

public static class LoginMessage
{
    #region 消息分发
    /// <summary>
    /// 消息处理
    /// </summary>
    public static void MessageDispatch(string msg,int id)
    {
        //登录
        if (id==2003)
        {
            Debug.Log("登录成功");
            var loginData = JsonMapper.ToObject<UserInfo.LogingData>(msg);
            UserInfo.Instance.userData = loginData;
            UserInfo.Instance.userData.data = loginData.data;
            UserInfo.Instance.userData.data.accountData = loginData.data.accountData;
            //请求场景数据
            RequestaskSceneLayout requestaskSceneLayout = new RequestaskSceneLayout();
            requestaskSceneLayout.id = 1004;
            requestaskSceneLayout.ver = "0.01";
            requestaskSceneLayout.data = new SceneLayout();
            requestaskSceneLayout.data.map_type = 1;
            // The target id is read back from the data stored a few lines above, so the stores
            // have to come before this request is built.
            requestaskSceneLayout.data.target_account_id = UserInfo.Instance.userData.data.id;
            // This request goes through TcpScoketControll, while CultivationMessage sends through
            // Socket1.
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(requestaskSceneLayout));       
            Debug.Log("请求获取场景数据");
            Example.Instance.FCRequestAD();
            
        }
    }

    #endregion
}
