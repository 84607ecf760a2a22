/*
 * Defines four pop-up windows, each of which loads its layout by name from "baseUI" in Initial.
 * DoubleEarnings and Leaflet close when the mask is clicked. Their ad button serializes a
 * BINDADVERTISING request to JSON, with an advert type and the key held by Example.Instance, sends
 * it over the shared TCP controller, and then asks Example.Instance to play the ad. BoltWindow and
 * ConnectingWindow loop the "connecting" sprite set on an image. They start it in Initial and
 * again on every Show, and they stop and dispose it in Hide. ChangeLanguage and Cmd only defer to
 * PopWindow.
 */
using System.Net.Sockets;
using UnityEngine.UI;
using UnityEngine;
using LitJson;
using UnityEngine.Networking;
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIModel;
using huqiang.UIEvent;

public class DoubleEarnings : PopWindow
{
    /// <summary>
    /// LoadUI fills these event targets from the DoubleEarnings layout, and the handlers below
    /// dereference them without checks.
    /// </summary>
    class View
    {
        public UserEvent adBt;
        public UserEvent mask;
        public UserEvent bg;
    }
    View view;
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        

        view = LoadUI<View>("baseUI", "DoubleEarnings");
        view.bg.AutoColor = false;
        // A mask click only hides the window and sends nothing.
        view.mask.Click = (o, e) =>
        {
            Hide();
        };
        view.adBt.Click = (o, e) =>
        {
            Debug.Log("播放广告");
            // The bind request is built and sent before PlayAD runs. It carries version "0.01" and
            // advert type 6, and Leaflet sends the same shape with type 4.
            RequestBindAD request = new RequestBindAD();
            request.id = InterfaceID.BINDADVERTISING;
            request.ver = "0.01";

            request.data = new advertTypeData();
            request.data.advertType = 6;
            request.data.key = Example.Instance.key;

           

            // JsonMapper writes the request's public fields, including the nested data object,
            // into the string that is sent.
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(request));

            Example.Instance.PlayAD();
           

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
}

public class Leaflet : PopWindow
{
    class View
    {
        public UserEvent adBt;
        public UserEvent mask;
        public UserEvent bg;
    }
    View view;
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "Leaflet");
        view.bg.AutoColor = false;
        view.mask.Click = (o, e) =>
        {
            Hide();
        };
        // Follows the same steps as DoubleEarnings, but loads the Leaflet layout and reports
        // advert type 4.
        view.adBt.Click = (o, e) =>
        {
            Debug.Log("播放广告");
            RequestBindAD request = new RequestBindAD();
            request.id = InterfaceID.BINDADVERTISING;
            request.ver = "0.01";

            request.data = new advertTypeData();
            request.data.advertType = 4;
            request.data.key = Example.Instance.key;

            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(request));
            Example.Instance.PlayAD();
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
}

public class BoltWindow : PopWindow
{
    class View
    {
        public HImage BoltAni;
        public UserEvent BoltMask;
    }
    View view;
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "BoltWindow");
        AniMation();
    }

    /// <summary>
    /// Initial and Show both call this, so each Show builds a fresh animation to replace the one
    /// Hide disposed.
    /// </summary>
    public void AniMation()
    {
        view.BoltMask.AutoColor = false;
        
        var v = huqiang.Data.ElementAsset.FindSprites("pictures.unity3d", "connecting");
        AnimationExtand.Play(view.BoltAni, v, 128, true,null,true, true);
    }
    public override void Show(object obj = null)
    {
        base.Show(obj);
        AniMation();
    }
    
    public override bool ChangeLanguage()
    {
        return base.ChangeLanguage();
    }
    public override void Cmd(DataBuffer dat)
    {
        base.Cmd(dat);
    }
    /// <summary>
    /// Hide looks the animation up twice, once to stop it and once to dispose it. The
    /// null-conditional calls mean Hide does nothing extra when no animation is attached.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        AnimationExtand.FindSpritesAni(view.BoltAni)?.Stop();
        AnimationExtand.FindSpritesAni(view.BoltAni)?.Dispose();
    }
}

/// <summary>
/// Mirrors BoltWindow and differs only in the layout name and in which image and mask it uses.
/// </summary>
public class ConnectingWindow : PopWindow
{
    class View
    {
        public HImage aniCon;
        public UserEvent maskCon;
    }
    View view;
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "ConnectingWindow");
        AniMation();
    }

    public void AniMation()
    {
        view.maskCon.AutoColor = false;
        var v = huqiang.Data.ElementAsset.FindSprites("pictures.unity3d", "connecting");
        AnimationExtand.Play(view.aniCon, v, 128, true,null,true, true);
    }
    public override void Show(object obj = null)
    {
        base.Show(obj);
        AniMation();
    }

    public override bool ChangeLanguage()
    {
        return base.ChangeLanguage();
    }
    public override void Cmd(DataBuffer dat)
    {
        base.Cmd(dat);
    }
    public override void Hide()
    {
        base.Hide();
        AnimationExtand.FindSpritesAni(view.aniCon)?.Stop();
        AnimationExtand.FindSpritesAni(view.aniCon)?.Dispose();
    }
}
