/*
 * Shows a pause popup. Continue hides and disposes it. Back does the same, then restarts the
 * background music and sends "retreat" to the page's current popup.
 */
using UnityEngine;
using UnityEngine.UI;
using huqiang.Data;
using huqiang;
using huqiang.UIModel;
using huqiang.Core.HGUI;
using huqiang.UIEvent;

public class FightPauseWindow : PopWindow
{
	View view;

	public override void Initial(UIElement parent, UIBase ui, object obj = null)
	{
		base.Initial(parent, ui, obj);
		view = LoadUI<View>("baseUI", "FightPauseWindow");
		InitEvent();
	}
	public override bool ChangeLanguage()
	{
		return base.ChangeLanguage();
	}

	public override void Cmd(DataBuffer dat)
	{
		base.Cmd(dat);
		// Click is assigned rather than added to, so rebinding here replaces the earlier handlers
		// instead of stacking them.
		InitEvent();
	}

	void InitEvent()
	{
		view.ContinueBtn.Click = (o, e) =>
		{
			Hide();
			Dispose();
		};
		view.BackBtn.Click = (o, e) =>
		{
			Hide();
			Dispose();
			BGMAudioManager.Stop();
			BGMAudioManager.Play("audios.unity3d", "神奇生物-食堂 BGM.mp3");
			UIPage.CurrentPage.currentPop.Cmd("retreat", null);
		};
	}

	class View
	{
		public UserEvent ContinueBtn;
		public UserEvent BackBtn;
	}
}
