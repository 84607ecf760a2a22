using huqiang;
using huqiang.Core.HGUI;
using huqiang.UIModel;
using UnityEngine;

/// <summary>
/// 伤害数字. CraeteNORMAL shows a damage number (layout model "HurtNumber", an HText "num") in the
/// fight window at the given position; it rises and is disposed when the rise ends.
/// </summary>
public class HurtManagger
{
    private static HurtManagger inistance;
    public static HurtManagger Inistance
    {
        get
        {
            if (inistance == null)
                inistance = new HurtManagger();
            return inistance;
        }
    }

    /// <summary>How far (UI units) and how long (ms) a number rises.</summary>
    public float rise = 80;
    public float riseTime = 600;

    public void CraeteNORMAL(DmgData dmgData, Vector3 pos)
    {
        var page = UIPage.CurrentPage;
        if (page == null)
            return;
        UIElement parent = page.currentPop != null ? page.currentPop.Main : page.Main;
        var hurt = new HurtNumber();
        hurt.Initial(parent, page, dmgData);
        hurt.Rise(pos, rise, riseTime);
    }

    class HurtNumber : PopWindow
    {
        class View
        {
            public HText num;
        }
        View view;

        public override void Initial(UIElement parent, UIBase ui, object obj = null)
        {
            base.Initial(parent, ui, obj);
            view = LoadUI<View>("baseUI", "HurtNumber");
            var dmg = obj as DmgData;
            if (view.num != null && dmg != null)
                view.num.Text = (dmg.type == (int)DmgType.CURE ? "+" : "-") + dmg.dmg;
        }

        public void Rise(Vector3 pos, float rise, float time)
        {
            Main.localPosition = pos;
            Main.MoveTo(pos + Vector3.up * rise, time, false, 0, (o) => Dispose());
        }
    }
}
