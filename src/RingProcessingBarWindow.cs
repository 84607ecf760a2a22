/*
 * Popup that shows a ring progress bar hovering above a scene position. The bar starts empty at
 * the given position 200 units higher. Update moves it every frame through SceneInteractive.
 * String commands drive it: they set the progress, reposition it, or close it and clear the page's
 * current popup.
 */
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIComposite;
using huqiang.UIEvent;
using huqiang.UIModel;
using UnityEngine;

public class RingProcessingBarWindow : PopWindow
{
    View view;
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "RingProcessingBarWindow");
        InitDat(obj);
        Debug.Log("wertyui");
    }
    private void InitDat(object obj)
    {
        if (obj!=null)
        {
            // obj must be a boxed Vector3; the ring is placed 200 units above it. With a null obj
            // the position is left as it was.
            Vector3 v = (Vector3)obj;
            v.y += 200;
            view.RingProcessing.parent.localPosition = v;
        }
        view.RingProcessing.FillAmount = 0;
    }
    public override void Update(float time)
    {
        base.Update(time);
        SceneInteractive.RingProcessingPosUpdate(view.RingProcessing.parent);
    }
    public override void Cmd(string cmd, object dat)
    {
        base.Cmd(cmd, dat);
        switch (cmd)
        {
            case "CloseRingProcessingBarWindow":
                // Clears the page's current popup reference before hiding, so other code no longer
                // treats this bar as the open popup.
                UIPage.CurrentPage.currentPop = null;
                Hide();
                break;
            case "UndateProgress":
                // dat must be a boxed float, because the unboxing cast accepts no other type.
                float f = (float)dat;
                view.RingProcessing.FillAmount = f;
                break;
            case "OpenRingProcessingBarWindow":
                InitDat(dat);
                break;
        }
    }

    private class View
    {
        public HImage RingProcessing;
        public HImage Processing;
    }
}
