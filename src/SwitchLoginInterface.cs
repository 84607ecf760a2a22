/*
 * Button handlers that switch the login, register and game panels by toggling GameObjects, and
 * that set shared static state. Opening the game display, cooking or decoration panel sets
 * Socket1.vabool to false, and closing it sets it back to true. The decoration pair also sets
 * switchobj to 1 and then 0. Closing the login or register panel clears its account and password
 * fields and returns to the choice panel. Each GETFOODS method stores one fixed food id in
 * Socket1.Getfoods.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchLoginInterface : MonoBehaviour
{
    #region
    public GameObject LogAndReg;
    public GameObject Login;//登录界面
    public GameObject Register;//注册界面
    public Text caaountText;//登录界面账号栏
    public Text passwordText;//登录界面密码栏
    public Text accountText;//注册界面账号栏
    public Text passwordtext;//注册界面密码栏
    public GameObject GameDisplay;//游戏展示页
    [SerializeField]
    GameObject CoolObj;//烹饪系统

    [SerializeField]
    GameObject Fitment;//装修系统
    #endregion
    #region 变量

    /// <summary>
    /// OpenFitment sets this to 1 and CloseFitment sets it to 0, and being static it is shared by
    /// every instance.
    /// </summary>
    public static int switchobj;  //1.是装修系统
    #endregion
    public GameObject hint;
    void Start()
    {
    }
    #region 界面转换
    /// <summary>
    /// 登录注册选择界面
    /// </summary>
    public void LogandReg()
    {
        // Only shows the choice panel, unlike the other switches, and leaves Login and Register as
        // they are.
        LogAndReg.SetActive(true);
    }
    /// <summary>
    /// 登录界面
    /// </summary>
    public void LoginInterface()
    {
        LogAndReg.SetActive(false);
        Login.SetActive(true);
        Register.SetActive(false);
    }
    /// <summary>
    /// 注册界面
    /// </summary>
    public void RegisterInterface()
    {
        Register.SetActive(true);
        Login.SetActive(false);
        LogAndReg.SetActive(false);
    }

    /// <summary>
    /// 关闭登录界面
    /// </summary>
    public void CloseLogin()
    {
        LogAndReg.SetActive(true);
        Login.SetActive(false);
        // Clearing the fields means the login panel opens empty next time.
        caaountText.text = "";
        passwordText.text = "";
    }
    /// <summary>
    /// 关闭注册界面
    /// </summary>
    public void CloseRegister()
    {
        Register.SetActive(false);
        LogAndReg.SetActive(true);
        accountText.text = "";
        passwordtext.text = "";
    }
    public void ColseLogAndReg()
    {
        LogAndReg.SetActive(false);
    }
    #endregion
    /// <summary>
    /// 关闭游戏展示页
    /// </summary>
    public void CloseGameDisplay()
    {
        GameDisplay.SetActive(false);
        Socket1.vabool = true;
    }
    /// <summary>
    /// 打开游戏展示页
    /// </summary>
    public void OpenGanmeDisplay()
    {
        Socket1.vabool = false;
        GameDisplay.SetActive(true);
    }
    /// <summary>
    /// 打开烹饪系统
    /// </summary>
    public void OpenCook()
    {
        Socket1.vabool = false;
        CoolObj.SetActive(true);
    }
    /// <summary>
    /// 关闭烹饪系统
    /// </summary>
    public void CloseCool()
    {
        Socket1.vabool = true;
        CoolObj.SetActive(false);
    }
    /// <summary>
    /// 打开装修系统
    /// </summary>
    public void OpenFitment()
    {
        // switchobj is set before the panel is activated, so code that runs during activation
        // already sees 1.
        SwitchLoginInterface.switchobj = 1;
        Socket1.vabool = false;
        Fitment.SetActive(true);
    }
    /// <summary>
    /// 关闭装修系统
    /// </summary>
    public void CloseFitment()
    {
        // Resets the flag before the panel hides, so it reads 0 from that point on.
        SwitchLoginInterface.switchobj = 0;
        Fitment.SetActive(false);

        Socket1.vabool = true;
    }
    public void CloseCancel()
    {
        hint.SetActive(false);
    }
    public void ColseStokpile()
    {
       
    }
    /// <summary>
    /// 打开下种页面，并所属当前的地块是能种植
    /// </summary>
    public void OpenCultivationPage()
    {
        // Hands off entirely to CultivationMessage, and nothing here checks the plot.
        CultivationMessage.GET_TARGET_FURNITURE();

    }
    public void GETFOODSDFG()//选择对方糕
    {
        // Each call overwrites any earlier choice, so the last button pressed wins.
        Socket1.Getfoods = 10002001;
    }
    public void GETFOODSZG()//选择载果三角
    {
        Socket1.Getfoods = 10003001;
    }
    public void GETFOODSCG()//选择草果三角形
    {
        Socket1.Getfoods = 10004001;

    }
    public void GETFOODSZhaGuo()//选择炸果三角
    {
        Socket1.Getfoods = 10005001;

    }
    public void GETFOODSTG()//选择土豆块
    {
        Socket1.Getfoods = 10006001;

    }
    void Update()
    {
        
    }
}
