/*
 * Settings popup for music and sound-effect volume. It also shows the account id. State is read
 * from PlayerPrefs when the window is created and each time it is shown, and the click and slider
 * handlers change it. Hide writes it back to PlayerPrefs and disposes the window. For each
 * channel, a mode value of 1 means muted and 2 means on, and a saved volume from 0 to 1 is kept so
 * that unmuting can restore it.
 */
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIComposite;
using huqiang.UIEvent;
using huqiang.UIModel;
using UnityEngine;

public class SetingWindow : PopWindow
{
    View view;
    /// <summary>
    /// Saved as "bgm". 1 means muted and 2 means on; 0 only appears when nothing has been saved
    /// yet.
    /// </summary>
    int isbgm;
    int issfx;
    /// <summary>
    /// Last chosen music volume as a 0..1 fill amount, kept while muted so unmute can restore it.
    /// </summary>
    float bgmSize;
    float sfxSize;
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "SetingWindow");
        Init();
        view.mask.Click = (o, e) =>
        {
            Hide();
        };
        // Muting sets the output volume to 0 and shows the off overlay, but leaves bgmSize
        // unchanged.
        view.bgmOn.Click = (o, e) =>
        {
            view.bgmOff.Context.activeSelf = true;
            isbgm = 1;
            BGMAudioManager.ChangeVolume(0);

        };
        view.bgmOff.Click = (o, e) =>
        {
            // Unmuting is ignored when the kept volume shows as 0 percent, since restoring it
            // would still be silent.
            if ((int)(bgmSize*100)==0)
            {
                return;
            }
            BGMAudioManager.ChangeVolume(bgmSize);
            view.bgmOff.Context.activeSelf = false;
            isbgm = 2;
        };

        // The slider's fill amount becomes the volume and is shown as a truncated percentage, e.g.
        // 0.456 shows as 45. Dragging to 0 percent counts as muted.
        view.bgmSlider.OnValueChanged = (o) =>
        {
            bgmSize = view.bgmSlider.FillImage.FillAmount;
            BGMAudioManager.ChangeVolume(bgmSize);
            view.bgmText.Text = ((int)(bgmSize * 100)).ToString();
            if ((int)(bgmSize * 100) == 0)
            {
                isbgm = 1;
                view.bgmOff.Context.activeSelf = true;
                
            }
            else
            {
                isbgm = 2;
                view.bgmOff.Context.activeSelf = false;
                
            }
        };

        // Same mute logic as the music buttons, applied to the UI audio manager and the sfx
        // fields.
        view.sfxOn.Click = (o, e) =>
        {
            UIAudioManager.ChangeVolume(0);
            view.sfxOff.Context.activeSelf = true;
            issfx = 1;
        };

        view.sfxOff.Click = (o, e) =>
        {
            if ((int)(sfxSize * 100) == 0)
            {
                return;
            }
            UIAudioManager.ChangeVolume(sfxSize);
            view.sfxOff.Context.activeSelf = false;
            issfx = 2;
        };
        // Same percentage display and mute-at-zero rule as the music slider.
        view.sfxSlider.OnValueChanged = (o) =>
        {
            sfxSize = view.sfxSlider.FillImage.FillAmount;
            UIAudioManager.ChangeVolume(sfxSize);
            view.sfxText.Text = ((int)(sfxSize * 100)).ToString();
            if ((int)(sfxSize * 100) == 0)
            {
                issfx = 1;
                view.sfxOff.Context.activeSelf = true;
            }
            else
            {
                issfx = 2;
                view.sfxOff.Context.activeSelf = false;
            }
        };

        view.bg.AutoColor = false;
    }
    public override void Show(object obj = null)
    {
        base.Show(obj);

        Init();
    }
    class View
    {
        public UserEvent mask;
        public HText bgmText;
        public HText sfxText;
        public HText uidText;
        public UserEvent bg;
        public UserEvent bgmOn;
        public UserEvent bgmOff;
        public UserEvent sfxOn;
        public UserEvent sfxOff;
        public UISlider bgmSlider;
        public UISlider sfxSlider;
    }

    private void Init()
    {
        view.uidText.Text = UserInfo.Instance.userData.data.accountData.id.ToString();
        int a = PlayerPrefs.GetInt("bgm");
        float b1 = PlayerPrefs.GetFloat("bgmSize");
        // PlayerPrefs.GetInt returns 0 for a missing key, so a first run defaults to music on at
        // full volume and ignores the saved size.
        if (a == 0)
        {
            view.bgmOff.Context.activeSelf = false;
            isbgm = 2;
            bgmSize = 1;
        }
        else if (a == 1)
        {
            view.bgmOff.Context.activeSelf = true;
            isbgm = a;
            bgmSize = b1;
        }
        else if (a == 2)
        {
            view.bgmOff.Context.activeSelf = false;
            isbgm = a;
            bgmSize = b1;
        }
        view.bgmSlider.Percentage = bgmSize;
        view.bgmText.Text = ((int)(bgmSize*100)).ToString();

        int s = PlayerPrefs.GetInt("sfx");
        float s1 = PlayerPrefs.GetFloat("sfxSize");
        // Same reading rules as music: a missing key gives sound effects on at volume 1.
        if (s == 0)
        {
            view.sfxOff.Context.activeSelf = false;
            issfx = 2;
            sfxSize = 1;
        }
        else if (s == 1)
        {
            view.sfxOff.Context.activeSelf = true;
            issfx = s;
            sfxSize = s1;
        }
        else if (s == 2)
        {
            view.sfxOff.Context.activeSelf = false;
            issfx = s;
            sfxSize = s1;
        }
        view.sfxSlider.Percentage = sfxSize;
        view.sfxText.Text = ((int)(sfxSize * 100)).ToString();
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
    /// Writes the four values to PlayerPrefs and disposes the window, so each later open reads the
    /// settings back from PlayerPrefs.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        PlayerPrefs.SetInt("bgm", isbgm);
        PlayerPrefs.SetInt("sfx", issfx);
        PlayerPrefs.SetFloat("bgmSize", bgmSize);
        PlayerPrefs.SetFloat("sfxSize", sfxSize);
        Dispose();
    }
}
