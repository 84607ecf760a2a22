/*
 * Persistent bootstrap behaviour that starts networking, audio and the UI, then drives per-frame
 * systems. Start connects KCP, sets volumes from PlayerPrefs and begins a bundle chain: ReStartUI
 * loads the base UI bundle, LoadAB then loads the pictures bundle with a progress bar, and
 * LoadABcallBack opens StartPage. Update pumps the network and game managers and finishes scene
 * changes begun by StartCoroutine(name, callback), running the stored callback once after loading.
 */
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIEvent;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using huqiang.UIModel;
using Assets.Net;
using System.Linq;

public class MainScript: MonoBehaviour {
    public TextAsset baseUI;
    public HGUIRender hGUIRender;
    public GameObject BG;
    public Text text;
    Text prog;
    Image progImg;
    public Font[] fonts;
    /// <summary>
    /// Host for the KCP connection opened in Start on port 8899; set in the Inspector.
    /// </summary>
    public string kcpHost = "192.168.0.103";
    static MainScript instance;
    public static MainScript Instance {
        get { return instance; }
    }
    Action tmpCallBack;
    public PopWindow window;
    public AsyncOperation async ;
    public string nextSceneName;
    public float progressValue;
    /// <summary>
    /// Action for the scene load in progress; Update moves it to tmpCallBack and clears it, so it
    /// runs once.
    /// </summary>
    public static Action SceneCallback;
    string abPath;
    static long currentTime;
    /// <summary>
    /// Pause state: currentTime stays 0 until the first pause, and isFocus marks that a pause has
    /// been recorded.
    /// </summary>
    static bool isFocus;

    Queue<string> strs = new Queue<string>();
    void Awake()
    {
        Application.runInBackground = true;
        instance = this;
        // Each font pre-renders these characters at size 512, then is registered with HTextLoader.
        for (int i = 0; i < fonts.Length; i++)
        {
            fonts[i].RequestCharactersInTexture("ABCDEFGUVWXYZ", 512);
            huqiang.Core.UIData.HTextLoader.fonts.Add(fonts[i]);
        }
        // BG must contain Progress/Text and Progress/Image; LoadAB writes the bundle loading
        // progress into them.
        prog = BG.transform.Find("Progress/Text").GetComponent<Text>();
        progImg = BG.transform.Find("Progress/Image").GetComponent<Image>();
    }

    void LateUpdate() 
    {
        
    }
    protected void Start()
    {
        GetDeviceInfo.GetDeviceInformation();
        StringBuilder builder = new StringBuilder();
        foreach (var item in GetDeviceInfo.texts)
        {
            builder.Append(item);
            builder.Append('\n');
        }
        text.text = builder.ToString();

        DontDestroyOnLoad(gameObject);

        KcpDataControll.Instance.Connection(kcpHost, 8899);
        KcpDataControll.Instance.OpenLog();

        BGMAudioManager.Initial(transform);
        UIAudioManager.Initial(transform);
        BGMAudioManagerEx.Initial(transform);
        AudioInit();
        // After the audio bundle loads, starts a background track through BGMAudioManagerEx and
        // sets the UI click sound.
        ElementAsset.LoadAssetsAsync(Application.streamingAssetsPath + "/audios.unity3d").PlayOver = (o, e) =>
        {
            BGMAudioManagerEx.PlayOther(ElementAsset.FindResource<AudioClip>("audios.unity3d", "神奇生物-登录.mp3"));
            UIAudioManager.onClick = ElementAsset.FindResource<AudioClip>("audios.unity3d", "点击.mp3");
            ElementAsset.FindResource<AudioClip>("audios.unity3d", "点击.mp3");
        };

        ReStartUI();
        App.Initial(hGUIRender.canvas);

        Example.Instance.LoadFullScreenVideoAd();
        Example.Instance.LoadRewardAd();
        Example.Instance.LoadExpressFeedAd();

    }

    void AudioInit()
    {
        // Level 0 means full volume, 1 muted and 2 the saved size; any other value leaves the
        // volume unchanged. GetInt returns 0 for a missing key, so a first launch plays at full
        // volume.
        int musicLevel = PlayerPrefs.GetInt("bgm");
        float val = PlayerPrefs.GetFloat("bgmSize");
        if (musicLevel == 0)
        {
            BGMAudioManager.ChangeVolume(1);
        }
        else if (musicLevel == 1)
        {
            BGMAudioManager.ChangeVolume(0);
        }
        else if (musicLevel == 2)
        {
            BGMAudioManager.ChangeVolume(val);
        }
        int soundLevel = PlayerPrefs.GetInt("sfx");
        float val1 = PlayerPrefs.GetFloat("sfxSize");
        if (soundLevel == 0)
        {
            UIAudioManager.ChangeVolume(1);
        }
        else if (soundLevel == 1)
        {
            UIAudioManager.ChangeVolume(0);
        }
        else if (soundLevel == 2)
        {
            UIAudioManager.ChangeVolume(val1);
        }
        Debug.Log(val+ "+++++++ "+ val1+ " +++ "+ soundLevel + "++++++"+ musicLevel);
    }
    /// <summary>
    /// Tears down the current popup and page, only logging page disposal errors, clears the UI and
    /// prefab caches, then reloads models from the already loaded baseui bundle.
    /// </summary>
    public void ReStartLoadModels()
    {
        UIPage.CurrentPage.currentPop?.Dispose();
        try
        {
            UIPage.CurrentPage?.Dispose();
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
        UIBase.ClearUI();
        HGUIManager.prefabAssets.Clear();
        baseUI = ElementAsset.LoadAssets<TextAsset>("baseui.unity3d", "baseUI.bytes");
        HGUIManager.LoadModels(baseUI.bytes, "baseUI");
    }

    public void ReStartUI()
    {
        ElementAsset.LoadAssetsAsync(Application.streamingAssetsPath + "/baseui.unity3d").PlayOver = (o, e) =>
        {
            baseUI = ElementAsset.LoadAssets<TextAsset>("baseui.unity3d", "baseUI.bytes");
            HGUIManager.LoadModels(baseUI.bytes, "baseUI");
            
            abPath = Application.streamingAssetsPath + "/pictures.unity3d";
            StartCoroutine("LoadAB");
        };

    }
    protected void Update()
    {
        KcpDataControll.Instance.DispatchMessage();
        TcpScoketControll.Instance.DispatchMessage();
        TcpScoketControll.Instance.Update();
        TcpScoketControll.Instance.Heart(Time.deltaTime);
        CustomerController.Instance.Update(Time.deltaTime);
        TaskManagger.Instance.Update(UnityEngine.Time.deltaTime);
        CameraManager.Update(Time.deltaTime);

        // Once the load finishes, the callback is moved aside and cleared so it is scheduled only
        // once, then run 0.8 seconds later by CallBack, which also hides BgMask.
        if (async != null)
        {
            if (async.isDone && SceneCallback != null)
            {
                tmpCallBack = SceneCallback;
                Invoke("CallBack",0.8f);
                SceneCallback = null;
            }
        }
    }
    public void CallBack()
    {
        BgMask.Instance.SetActive(false);
        tmpCallBack();
        tmpCallBack = null;
    }
    protected void OnDestroy()
    {
        TcpScoketControll.Instance.Dispose();
        App.Dispose();
    }

    /// <summary>
    /// Ignores a request for the active scene or for nextSceneName, keeping the earlier callback;
    /// otherwise stores the callback and starts LoadScene.
    /// </summary>
    public void StartCoroutine(string name,Action callback )
    {
        if (SceneManager.GetActiveScene().name == name || name == nextSceneName)
            return;
        SceneCallback = callback;
        nextSceneName = name;
        Instance.StartCoroutine("LoadScene");
    }

    IEnumerator LoadScene()
    {
        Debug.Log("正在加载场景： " + nextSceneName);

        async = SceneManager.LoadSceneAsync(nextSceneName);
        // Unity holds progress at 0.9 while activation is off; from there progressValue reports 1
        // and activation is allowed, so the scene switches as soon as it is loaded.
        async.allowSceneActivation = false;

        while (!async.isDone)
        {
            if (async.progress < 0.9f)
            {
                progressValue = async.progress;
            }
            else
            {
                progressValue = 1.0f;
            }

            if (progressValue >= 0.9)
            {
                async.allowSceneActivation = true;
            }
            yield return null;
        }
    }


    /// <summary>
    /// Loads the bundle at abPath, updating the progress text and fill each fixed step; at 0.9 it
    /// shows 100%, registers the bundle once in ElementAsset.bundles and runs LoadABcallBack.
    /// </summary>
    IEnumerator LoadAB()
    {
        AssetBundleCreateRequest asy = AssetBundle.LoadFromFileAsync(abPath);
        while (!asy.isDone)
        {
            Debug.Log(asy.progress);
            prog.text = string.Format("正在加载UI信息文件{0}%", asy.progress * 100);
            progImg.fillAmount = asy.progress;
            yield return new WaitForFixedUpdate();
            if (asy.progress >= 0.9f)
            {
                prog.text = string.Format("正在加载UI信息文件{0}%", 100);
                progImg.fillAmount = 1;
                var bundles = ElementAsset.bundles;
                if (!bundles.Contains(asy.assetBundle))
                    bundles.Add(asy.assetBundle);
                LoadABcallBack();
            }
        }
        yield return null;
    }
    void LoadABcallBack()
    {
        // abPath picks the next step: after baseui, load its models and start LoadAB for pictures;
        // after pictures, open StartPage, hide BG and begin loading prefabs.
        if (Application.streamingAssetsPath + "/baseui.unity3d" == abPath)
        {
            baseUI = ElementAsset.LoadAssets<TextAsset>("baseui.unity3d", "baseUI.bytes");
            HGUIManager.LoadModels(baseUI.bytes, "baseUI");
            abPath = Application.streamingAssetsPath + "/pictures.unity3d";
            StartCoroutine("LoadAB");
        }
        else if (Application.streamingAssetsPath + "/pictures.unity3d" == abPath)
        {
            UIPage.LoadPage<StartPage>();
            if (BG != null)
            {
                BG.SetActive(false);
            }
            ElementAsset.LoadAssetsAsync(Application.streamingAssetsPath + "/prefabs.unity3d").PlayOver = (o2, e2) =>
            {
            };
        }
    }

    /// <summary>
    /// Its argument is true when pausing. A pause while isFocus is false records a timestamp and
    /// returns; any other call after a timestamp exists measures the gap, and 120 * 1000 = 120000
    /// timestamp units or more reopens StartPage, reconnects TCP and stops the music.
    /// </summary>
    private void OnApplicationPause(bool focus)
    {
        if (focus && isFocus == false)
        {
            Debug.Log("进入后台");
            isFocus = true;
            currentTime = TimerTools.GetTimeStamp();
            return;
        }
        else if (currentTime != 0)
        {
            UnityEngine.Debug.Log("进入前台");
            UnityEngine.Debug.Log("后台运行时间" + (TimerTools.GetTimeStamp() - currentTime));
            if ((TimerTools.GetTimeStamp() - currentTime) >= (120 * 1000))
            {
                UIPage.LoadPage<StartPage>();
                TcpScoketControll.Instance.Dispose();
                TcpScoketControll.Instance.Connection();
                BGMAudioManager.Stop();
            }
        }
        // 在进入前台后将isFocus属性变成false，防止重复进入if里面的判断；
        isFocus = false;
    }

    /// <summary>
    /// Each call queues one message and schedules one SendMsg 0.05 seconds later, which sends the
    /// oldest queued message, so order is kept.
    /// </summary>
    public void DelaySendMsg(string msg)
    {
        strs.Enqueue(msg);
        Invoke("SendMsg", 0.05f);
    }



    void SendMsg()
    {
        TcpScoketControll.Instance.SendStringMessage(strs.Dequeue());
    }







    void OnApplicationQuit()
    {
        TcpScoketControll.Instance.Dispose();
    }
}
