using System.Collections.Generic;
using ByteDance.Union;
using LitJson;
using UnityEngine;

/// <summary>
/// 广告控制. FCRequestAD asks the server for an ad key (1064, reply 2064 sets key and type and
/// clears adPlay). The windows bind the key to a reward (1067) and call PlayAD, which shows the
/// loaded rewarded video; when it reports the reward verified and closes, the server is told the
/// key was watched (1065), its 2065 grants the reward, and the next key and video are fetched.
/// </summary>
public class Example : IRewardVideoAdListener, IRewardAdInteractionListener, IFullScreenVideoAdListener,
    IFullScreenVideoAdInteractionListener, IExpressAdListener
{
    private static Example instance;
    public static Example Instance
    {
        get
        {
            if (instance == null)
                instance = new Example();
            return instance;
        }
    }
    /// <summary>
    /// True from PlayAD until the next key arrives (2064), so one key is watched once.
    /// </summary>
    public static bool adPlay;
    /// <summary>广告key, from reply 2064.</summary>
    public string key;
    /// <summary>广告类型, from reply 2064.</summary>
    public int type;

    //广告位
    const string rewardCodeId = "945000001";
    const string fullScreenCodeId = "945000002";
    const string expressFeedCodeId = "945000003";

    private AdNative adNative;
    private RewardVideoAd rewardAd;
    private FullScreenVideoAd fullScreenVideoAd;
    private List<ExpressAd> expressAds;
    private bool rewardShowing;
    private bool rewardVerified;

    private AdNative AdNative
    {
        get
        {
            if (adNative == null)
                adNative = SDK.CreateAdNative();
            return adNative;
        }
    }

    /// <summary>
    /// 请求广告key
    /// </summary>
    public void FCRequestAD()
    {
        RequestAD request = new RequestAD();
        request.id = InterfaceID.GETADVERTISING;
        request.ver = "0.01";
        request.data = new ADInfo();
        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(request));
    }

    /// <summary>
    /// 播放激励视频
    /// </summary>
    public void PlayAD()
    {
        if (adPlay || rewardShowing)
        {
            Debug.Log("广告正在播放");
            return;
        }
        if (rewardAd == null)
            LoadRewardAd();
        if (rewardAd == null)
        {
            Debug.Log("广告未加载");
            return;
        }
        adPlay = true;
        rewardShowing = true;
        rewardVerified = false;
        rewardAd.SetRewardAdInteractionListener(this);
        rewardAd.ShowRewardVideoAd();
    }

    public void LoadRewardAd()
    {
        AdNative.LoadRewardVideoAd(new AdSlot(rewardCodeId, AdSlotType.RewardVideo), this);
    }

    public void LoadFullScreenVideoAd()
    {
        AdNative.LoadFullScreenVideoAd(new AdSlot(fullScreenCodeId, AdSlotType.FullScreenVideo), this);
    }

    public void LoadExpressFeedAd()
    {
        AdNative.LoadExpressFeedAd(new AdSlot(expressFeedCodeId, AdSlotType.Feed), this);
    }

    /// <summary>
    /// 上报广告观看: state 1 watched to the end, 2 skipped.
    /// </summary>
    void UpdataAD(int state)
    {
        RequestUpdataAD request = new RequestUpdataAD();
        request.id = InterfaceID.UPDATAADVERTISING;
        request.ver = "0.01";
        request.data = new UpdataADInfo();
        request.data.key = key;
        request.data.state = state;
        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(request));
    }

    #region 加载回调
    public void OnError(int code, string message)
    {
        Debug.LogError("广告加载失败 " + code + " " + message);
    }

    public void OnRewardVideoAdLoad(RewardVideoAd ad)
    {
        rewardAd = ad;
    }

    public void OnRewardVideoCached()
    {
        Debug.Log("激励视频已缓存");
    }

    public void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad)
    {
    }

    public void OnFullScreenVideoAdLoad(FullScreenVideoAd ad)
    {
        fullScreenVideoAd = ad;
    }

    public void OnFullScreenVideoCached()
    {
        Debug.Log("全屏视频已缓存");
    }

    public void OnExpressFullScreenVideoAdLoad(ExpressFullScreenVideoAd ad)
    {
    }

    public void OnExpressAdLoad(List<ExpressAd> ads)
    {
        expressAds = ads;
    }
    #endregion

    #region 播放回调 (shared by the rewarded and the full-screen video)
    public void OnAdShow()
    {
        Debug.Log("广告展示");
    }

    public void OnAdVideoBarClick()
    {
    }

    public void OnVideoComplete()
    {
        Debug.Log("广告播放完毕");
    }

    public void OnVideoError()
    {
        Debug.LogError("广告播放异常");
        if (rewardShowing)
        {
            rewardShowing = false;
            rewardAd = null;
            adPlay = false;
            LoadRewardAd();
        }
    }

    public void OnSkippedVideo()
    {
    }

    public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
    {
        Debug.Log("广告奖励验证 " + rewardVerify);
        if (rewardShowing)
            rewardVerified = rewardVerify;
    }

    /// <summary>
    /// The rewarded video closing ends the play: the server is told whether it was watched, and
    /// the next key and video are fetched. A video is shown once, so a new one is loaded.
    /// </summary>
    public void OnAdClose()
    {
        if (!rewardShowing)
            return;
        rewardShowing = false;
        rewardAd = null;
        UpdataAD(rewardVerified ? 1 : 2);
        FCRequestAD();
        LoadRewardAd();
    }
    #endregion
}
