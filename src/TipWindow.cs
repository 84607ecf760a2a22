/*
 * Floating message. Initial shows the string passed as obj, moves it up 500 units and fades its
 * alpha to 0 over the same 2000 duration, then hides itself when the fade ends. Hide also removes
 * it from SceneInteractive.tips.
 */
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIEvent;
using huqiang.UIModel;
using System.Collections.Generic;
using UnityEngine;

public class TipWindow : PopWindow
{
    View view;

    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent,ui,obj);
        view = LoadUI<View>("baseUI", "TipWindow");
        view.tip.Text = obj as string;
        view.tip.MoveTo(view.tip.localPosition + Vector3.up * 500, 2000, false, 0, null,true);
        view.tip.ColorTo(new Color(85,255, 0, 0), 2000, 0, (o) =>
        {
            Hide();
        },true);
    }

    public override void Cmd(string cmd, object dat)
    {
        base.Cmd(cmd, dat);
        if (cmd=="pos")
        {
            // dat must be a boxed Vector3; a null or any other value throws on unboxing.
            Vector3 pos = (Vector3)dat;
            view.tip.localPosition = pos;
        }
    }

    public override void Hide()
    {
        base.Hide();
        foreach (var item in SceneInteractive.tips)
        {
            if (item==this)
            {
                SceneInteractive.tips.Remove(item);
                // Breaks right after the removal so enumeration does not continue over the changed
                // collection.
                break;
            }
        }
        // Disposes both tweens; the ?. operator skips an animation that is not found.
        view.tip.FindMoveAni()?.Dispose();
        view.tip.FindColorAni()?.Dispose();
    }

    class View
    {
        public HText tip;
    }
}
