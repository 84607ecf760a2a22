// Stand-in for the ByteDance.Union ad SDK (outside code that no registry serves). The listener
// interfaces are the game's own (src/ByteDance/Union/GameConst.cs); here are the ad types they
// receive and the loading and showing calls the game's Example class makes. An ad loads at once,
// and a shown ad reports itself watched to the end: shown, video complete, reward verified, closed.
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>What to load: the ad unit's code id, its kind and orientation.</summary>
    public class AdSlot
    {
        public string CodeId;
        public AdSlotType Type;
        public AdOrientation Orientation;
        public int Count;

        public AdSlot(string codeId, AdSlotType type, AdOrientation orientation = AdOrientation.Vertical, int count = 1)
        {
            CodeId = codeId; Type = type; Orientation = orientation; Count = count;
        }
    }

    /// <summary>The SDK entry point.</summary>
    public static class SDK
    {
        public static AdNative CreateAdNative() { return new AdNative(); }
    }

    /// <summary>Loads ads; every load succeeds at once and calls the listener back.</summary>
    public class AdNative
    {
        public void LoadRewardVideoAd(AdSlot slot, IRewardVideoAdListener listener)
        {
            Debug.Log("[ad] reward video loaded: " + slot.CodeId);
            listener.OnRewardVideoAdLoad(new RewardVideoAd(slot));
            listener.OnRewardVideoCached();
        }

        public void LoadFullScreenVideoAd(AdSlot slot, IFullScreenVideoAdListener listener)
        {
            Debug.Log("[ad] full-screen video loaded: " + slot.CodeId);
            listener.OnFullScreenVideoAdLoad(new FullScreenVideoAd(slot));
            listener.OnFullScreenVideoCached();
        }

        public void LoadExpressFeedAd(AdSlot slot, IExpressAdListener listener)
        {
            var ads = new List<ExpressAd>();
            for (int i = 0; i < System.Math.Max(1, slot.Count); i++) ads.Add(new ExpressAd(slot));
            Debug.Log("[ad] express feed loaded: " + slot.CodeId + " x" + ads.Count);
            listener.OnExpressAdLoad(ads);
        }
    }

    /// <summary>A rewarded video. Showing it plays it to the end and verifies the reward.</summary>
    public class RewardVideoAd
    {
        public readonly AdSlot Slot;
        IRewardAdInteractionListener listener;

        public RewardVideoAd(AdSlot slot) { Slot = slot; }

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener l) { listener = l; }

        public void ShowRewardVideoAd()
        {
            Debug.Log("[ad] reward video shown: " + Slot.CodeId);
            if (listener == null) return;
            listener.OnAdShow();
            listener.OnVideoComplete();
            listener.OnRewardVerify(true, 1, "reward");
            listener.OnAdClose();
        }
    }

    /// <summary>A full-screen video. Showing it plays it to the end.</summary>
    public class FullScreenVideoAd
    {
        public readonly AdSlot Slot;
        IFullScreenVideoAdInteractionListener listener;

        public FullScreenVideoAd(AdSlot slot) { Slot = slot; }

        public void SetFullScreenVideoAdInteractionListener(IFullScreenVideoAdInteractionListener l) { listener = l; }

        public void ShowFullScreenVideoAd()
        {
            Debug.Log("[ad] full-screen video shown: " + Slot.CodeId);
            if (listener == null) return;
            listener.OnAdShow();
            listener.OnVideoComplete();
            listener.OnAdClose();
        }
    }

    /// <summary>A template-rendered (express) ad.</summary>
    public class ExpressAd
    {
        public readonly AdSlot Slot;
        public ExpressAd(AdSlot slot) { Slot = slot; }
    }

    // Ad kinds the listener interfaces name but the game never loads.
    public class BannerAd { }
    public class DrawFeedAd { }
    public class FeedAd { }
    public class NativeAd { }
    public class InteractionAd { }
    public class ExpressRewardVideoAd { }
    public class ExpressFullScreenVideoAd { }
    public class BUSplashAd { }
}
