/*
 * Loading pop window: Initial builds the layout and starts four sprite animations from one bundle,
 * then each Update scrolls the background texture sideways. Initial must run before Update,
 * because Update reads the view that Initial fills.
 */
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIModel;
using UnityEngine;

public class LoadingWindow : PopWindow
{
    View view;
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "LoadingWindow");

        var sps = ElementAsset.FindSprites("pictures.unity3d", "loadingSprite");
        // All four animations use the same playback arguments; only the sprite set and the target
        // image differ.
        view.loading.Play(sps, 128, true,null,true);  

        sps = ElementAsset.FindSprites("pictures.unity3d",  "木叶兔_run");
        view.two.Play(sps, 128, true,null,true);

        sps = ElementAsset.FindSprites("pictures.unity3d",  "水獭狗_run");
        view.dog.Play(sps, 128, true,null,true);

        sps = ElementAsset.FindSprites("pictures.unity3d",  "火焰山猫_run");
        view.cat.Play(sps, 128, true,null, true);
    }
    public override bool ChangeLanguage()
    {
        return base.ChangeLanguage();
    }
    public override void Cmd(DataBuffer dat)
    {
        base.Cmd(dat);
    }
    public override void Update(float time)
    {
        base.Update(time);
        // Adds time/10000 to the UV x offset on every call, so a time of 20 shifts it by 0.002.
        // ReSized follows so the image is rebuilt with the new rect.
        view.bg.uvrect.x += time/10000;
        view.bg.ReSized();
    }
    public override void Hide()
    {
        base.Hide();
    }

    class View
    {
        public HImage loading;
        public HImage bg;
        public HImage cat;
        public HImage two;
        public HImage dog;
    }
}
