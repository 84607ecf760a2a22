/*
 * Runs a countdown label on a button. SetTime loads the remaining time. Each Update frame follows
 * the working state to count down and refresh progress and the text. At zero it either shows the
 * ready label and animation or marks completion. A click while counting opens the speed-up window
 * through the current page, passing this component and the y of Data's local position as wid.
 */
using System;
using huqiang.UIModel;
using UnityEngine;
using UnityEngine.UI;

public class CountDown : MonoBehaviour
{
    private Button button;
    private Transform data;
    private Text text;
    private float time;
    /// <summary>
    /// Update counts down only for 1 and 2; any other value, -1 included, shows the idle text every
    /// frame.
    /// </summary>
    public int working { get; set; }//-1买地 0闲置，1工作中，2完成
    /// <summary>
    /// 工作持续时间
    /// </summary>
    public int wokingTime { get; set; }
    /// <summary>
    /// 进度条进度值
    /// </summary>
    public float progress { get; private set; }
    private Animator animator;
    /// <summary>
    /// Button and Text must be on this object, while Data and the Animator come from the
    /// great-grandparent.
    /// </summary>
    void Awake()
    {
        button = GetComponent<Button>();
        data = transform.parent.parent.parent.Find("Data");
        animator = transform.parent.parent.parent.GetComponent<Animator>();
        text = GetComponent<Text>();
        button.onClick.AddListener(CountDownClick);
    }

    void Start()
    {



    }
    /// <summary>
    /// Pads each TimeSpan part to two digits, so 3725 gives 01:02:05; hours are the 0–23 part, so
    /// whole days are not shown.
    /// </summary>
    public string ToTiem(int second)
    {
        TimeSpan timeSpan = new TimeSpan(0, 0, second);
        string Hours;

        if (timeSpan.Hours < 10)
        {
            Hours = "0" + timeSpan.Hours;
        }
        else
        {
            Hours = timeSpan.Hours.ToString();
        }
        string Minutes;
        if (timeSpan.Minutes < 10)
        {
            Minutes = "0" + timeSpan.Minutes;
        }
        else
        {
            Minutes = timeSpan.Minutes.ToString();
        }
        string Seconds;
        if (timeSpan.Seconds < 10)
        {
            Seconds = "0" + timeSpan.Seconds;
        }
        else
        {
            Seconds = timeSpan.Seconds.ToString();
        }
        return (Hours + ":" + Minutes + ":" + Seconds);
        
    }
    // Update is called once per frame
    void Update()
    {

        if (working == 1)
        {
            if (time > 0)
            {
                time -= Time.deltaTime;
                // The cast truncates, so 59.7 seconds left shows 00:00:59.
                string T = ToTiem((int)time);
                // wokingTime is in milliseconds and time in seconds: with 60000 and 15 left,
                // progress is 1 - 15/60 = 0.75.
                progress = 1 - time / (wokingTime / 1000f);
             
                text.text = T;
            }
            else
            {
                // The first frame at zero sets progress to 1 below, sends the task command and
                // starts the ripe animation; later frames only rewrite the text.
                if (progress == 1)
                {
                    text.text = "可收获";
                }
                else
                {
                    progress = 1;
                    text.text = "可收获";
                    if (TaskManagger.Instance.ID == 201)
                    {
                        TaskManagger.Instance.Cmd(206);
                    }
                    if (animator != null)
                        animator.SetInteger("state", 1);//播放成熟动画
                }
            }
        }
        else if (working == 2)
        {
            if (time > 0)
            {
                time -= Time.deltaTime;
                string T = ToTiem((int)time);
                progress = 1 - time / (wokingTime / 1000f);
         
                text.text = T;
            }
            else
            {
                progress = 1;
                text.text = "完成";
                // Completion adds one to Data's local z and sets working to 0, so the next frame
                // takes the idle branch.
                Vector3 v = data.localPosition;
                v.z += 1;
                data.localPosition = v;
                working = 0;

            }
        }
        else
        {

            if (animator != null && animator.isActiveAndEnabled)
                animator.SetInteger("state", 2);
         
            text.text = "空闲";

        }
    }

    void CountDownClick()
    {
        if (huqiang.UIModel.UIPage.CurrentPage.currentPop != null && huqiang.UIModel.UIPage.CurrentPage.currentPop.Main.activeSelf)
        {
            Debug.Log("无法加速或者收获");
            return;
        }
        // speedType 2 is used only while time remains; state 2 below uses speedType 1 even after
        // its time has run out.
        if (working == 1 && time > 0)
        {
            SpeedUpWindow.CountDownWid countDownWid = new SpeedUpWindow.CountDownWid();
            countDownWid.wid = (int)data.localPosition.y;
            countDownWid.countDown = this;
            countDownWid.speedType = 2;
            UIPage.CurrentPage.Cmd("OpenSpeepWindows", countDownWid);
        }
        if (working == 2)
        {
            SpeedUpWindow.CountDownWid countDownWid = new SpeedUpWindow.CountDownWid();
            countDownWid.wid = (int)data.localPosition.y;
            countDownWid.countDown = this;
            countDownWid.speedType = 1;
            UIPage.CurrentPage.Cmd("OpenSpeepWindows", countDownWid);
        }

    }

    /// <summary>
    /// 设置进度倒计时s
    /// </summary>
    /// <param name="ctime">ms秒为单位</param>
    public void SetTime(int ctime)
    {
        // Converts milliseconds to seconds, so 90000 becomes 90; with no positive time, state 1
        // goes straight to the ready branch.
        time = ctime / 1000f;
    }

    /// <summary>
    /// 获取剩余时间 
    /// </summary>
    /// <returns>s秒为单位</returns>
    public float GetTime()
    {
        return time;
    }

    /// <summary>
    /// 获取计时字符串
    /// </summary>
    /// <returns></returns>
    public string GetTimeString()
    {
        return text.text;
    }

}
