/*
 * Runs the explore popup. Initial loads the layout into view, fills the currency, stamina and
 * level displays, wires the navigation buttons, and binds a scrolling list of scenes built from
 * the account's plot progress. Each list row opens a FightPreviewWindow, and only the latest one
 * is kept. String commands from outside are passed on to that preview. An int command carrying a
 * scene-entry reply either switches to FightWindow or tells the preview that the team is missing.
 * Initial must run before Show, Update or the commands, because all of them use view.
 */
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIComposite;
using huqiang.UIEvent;
using huqiang.UIModel;
using LitJson;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class ExploreWindow : PopWindow
{
    /// <summary>
    /// Holds the element references of the "ExploreWindow" layout and is assigned once in Initial;
    /// every other member reads it.
    /// </summary>
    private View view;
    /// <summary>
    /// Kept after the hang button creates it so that Update can tick it every frame; a later click
    /// replaces the reference.
    /// </summary>
    HangWindow hang;
    FightPreviewWindow previewWindow;
    /// <summary>
    /// Rebuilds the scene list and the level display each time the popup is shown, so they match
    /// the account data at that moment.
    /// </summary>
    public override void Show(object obj = null)
    {
        base.Show(obj);
        InitLevelList();
        InitLevel();
    }

    /// <summary>
    /// Reassigning the Click delegates on each call replaces the earlier handlers instead of adding
    /// more, so repeated calls from Show and Initial are harmless.
    /// </summary>
    private void InitLevel()
    {
        view.steeing.Click = (o, e) =>
        {
            new SetingWindow().Initial(Main.parent, this);
        };

        view.lv.Text = UserInfo.Instance.userData.data.accountData.level.ToString();
        view.lvexp.Text = string.Format("Exp: {0}/{1}", UserInfo.Instance.userData.data.accountData.exp, UserInfo.Instance.userData.data.accountData.totalExp);
        view.lvprogress.FillAmount = UserInfo.Instance.userData.data.accountData.exp / UserInfo.Instance.userData.data.accountData.totalExp;

        view.HangBtn.Click = (o, e) =>
        {
            Debug.Log("打开挂机界面");
            hang = new HangWindow();
            hang.Initial(UIPage.CurrentPage.Main.parent, UIPage.CurrentPage);
        };
    }

    /// <summary>
    /// Loads the layout first, because every later step writes into view.
    /// </summary>
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "ExploreWindow");
        
        InitLevelList();

        view.diamondText.Text = UserInfo.Instance.userData.data.accountData.diamond.ToString();
        view.goldText.Text = UserInfo.Instance.userData.data.accountData.gold.ToString();
        int spirit = UserInfo.Instance.userData.data.accountData.spirit;
        // Above 1000, stamina is shown in thousands with one decimal: 1500 becomes "1.5K/999". A
        // value of exactly 1000 falls to the else branch and shows as "1000/999".
        if (spirit > 1000)
            view.vitText.Text = string.Format("{0}/999", (spirit / 1000f).ToString("F1") + "K");
        else view.vitText.Text = string.Format("{0}/999", spirit);

        view.CultivationBtn.Click = (o, e) =>
        {
            BgMask.Instance.SetActive(false);
            UIPage.CurrentPage.Cmd("JumpCultivation");
            UIPage.CurrentPage.Cmd("隐藏UI", true);
            Hide();
        };

        view.RestaurantBtn.Click = (o, e) =>
        {
            BgMask.Instance.SetActive(false);
            UIPage.CurrentPage.Cmd("JumpRestaurant");
            UIPage.CurrentPage.Cmd("隐藏UI", true);
            Hide();
        };

        // Hides the page UI, then sends two JSON requests through the socket controller. Each
        // request carries an id, a version string and an empty data object.
        view.MagicalCreaturesBtn.Click = (o, e) =>
        {
            UIPage.CurrentPage.Cmd("隐藏UI", true); // 隐藏副本选择和顶部bar

            Debug.Log("请求编队信息");
            RequestTeam requestTeam = new RequestTeam();
            requestTeam.id = 1043;
            requestTeam.ver = "0.01";
            requestTeam.data = new RTeam();
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(requestTeam));

            RequestGET_MY_ANIMAL requestGET_MY_ANIMAL = new RequestGET_MY_ANIMAL();
            requestGET_MY_ANIMAL.id = 1027;
            requestGET_MY_ANIMAL.ver = "0.01";
            requestGET_MY_ANIMAL.data = new RGET_MY_ANIMAL();
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(requestGET_MY_ANIMAL));
        };

        view.YokaBtn.Click = (o, e) =>
        {
            UIPage.CurrentPage.PopUpWindow<WithdrawalCardWindow>();
        };

        view.lvInfo.activeSelf = false;
        // Pressing the level area slides lvInfo down from 50 units above to its rest position and
        // fades the background and exp text in over 200.
        view.LvClick.PointerDown = (o, e) =>
        {
            view.lvInfo.localPosition = Vector3.up * 50;
            view.lvInfo.activeSelf = true;
            view.lvInfo.MoveTo(Vector3.zero, 200);
            view.lvbg.MainColor = 0xc9c9c900.ToColor();
            view.lvbg.ColorTo(0xc9c9c9ff.ToColor(), 200f);
            view.lvexp.MainColor = 0x00u.ToColor();
            view.lvexp.ColorTo(0xffu.ToColor(), 200);
            view.lvexp.shadowColor = uint.MaxValue.ToColor();
        };
        // Releasing reverses the press animation. The panel is deactivated only in the MoveTo
        // completion callback, so it stays visible while it slides out.
        view.LvClick.PointerUp = (o, e) =>
        {
            view.lvInfo.localPosition = Vector3.zero;
            view.lvInfo.MoveTo(Vector3.up * 50, 200, false, 0, oo => 
            { 
                view.lvInfo.activeSelf = false; 
            });

            view.lvbg.MainColor = 0xc9c9c9ff.ToColor();
            view.lvbg.ColorTo(0xc9c9c900.ToColor(), 200f);
            view.lvexp.MainColor = 0xffu.ToColor();
            view.lvexp.ColorTo(0x00u.ToColor(), 200);
            view.lvexp.shadowColor = 0xffffff00.ToColor();
        };
        // Repeats the release handling so the panel also closes when the pointer moves off without
        // a release.
        view.LvClick.PointerLeave = (o, e) =>
        {
            view.lvInfo.localPosition = Vector3.zero;
            view.lvInfo.MoveTo(Vector3.up * 50, 200, false, 0, oo =>
            {
                view.lvInfo.activeSelf = false;
            });

            view.lvbg.MainColor = 0xc9c9c9ff.ToColor();
            view.lvbg.ColorTo(0xc9c9c900.ToColor(), 200f);
            view.lvexp.MainColor = 0xffu.ToColor();
            view.lvexp.ColorTo(0x00u.ToColor(), 200);
            view.lvexp.shadowColor = 0xffffff00.ToColor();
        };

        InitLevel();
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
    /// Moves the background UV rect diagonally in proportion to frame time, and ReSized applies the
    /// changed UVs. A time of 1000 moves each axis by 0.25.
    /// </summary>
    public override void Update(float time)
    {
        base.Update(time);
        view.BG.uvrect.x += time * 0.00025f;
        view.BG.uvrect.y += time * 0.00025f;
        view.BG.ReSized();
        if(hang != null)
        {
            hang.Update(time);
        }
    }

    /// <summary>
    /// With plotLevel 0 the list holds one scene. Otherwise it holds plotLevel minus 999 scenes,
    /// looked up by consecutive IDs starting at 1001. For example, plotLevel 1003 gives 4 entries
    /// with IDs 1001 to 1004.
    /// </summary>
    private void InitLevelList() // 初始化副本列表
    {
        int num = UserInfo.Instance.userData.data.accountData.plotLevel;
        SceneTable[] content;
        if (num == 0)
        {
            content = new SceneTable[1];
        }
        else
        {
            int count = num - 999;
            Debug.Log("num : " + count);
            content = new SceneTable[count];
        }
        for(int i = 0; i < content.Length; i++)
        {
            content[i] = ResolvingCSV.GetSceneTableByID(1001 + i);
        }
        view.LevelList.BindingData = content;
        // Registers ItemUpdate as the row filler. Refresh(0, 0) then redraws the rows from the
        // top.
        view.LevelList.SetItemUpdate<ItemView, SceneTable>(ItemUpdate , true);
        view.LevelList.Refresh(0, 0);
    }

    /// <summary>
    /// Fills one list row. The click closure captures this row's scene, so each adventure button
    /// opens the preview for its own level.
    /// </summary>
    private void ItemUpdate(ItemView item, SceneTable n, int index)
    {
        item.seal.activeSelf = false;
        item.level.Text = n.name;
        item.vit.Text = string.Format("体力消耗{0}", n.number);
        item.Relevel.Text = string.Format("推荐等级{0}", n.grade);
        item.adventure.Click = (o, e) =>
        {
            OpenPreviewWindow(n);
        };
    }

    /// <summary>
    /// Disposes any earlier preview and clears the page UI before building a new one, so a single
    /// preview reference stays current. The new window is sized and then told to start its
    /// animation with the chosen scene.
    /// </summary>
    private void OpenPreviewWindow(SceneTable n)
    {
        if (previewWindow != null)
        {
            previewWindow.Dispose();
            UIPage.ClearUI();
        }
        FightPreviewWindow window = new FightPreviewWindow();
        window.Initial(Main.parent, this);
        window.ReSize();
        window.Cmd("InitAnimation", n);
        previewWindow = window;
    }

    public override void Cmd(int cmd, object dat)
    {
        base.Cmd(cmd, dat);
        switch(cmd)
        {
            // Moves to battle only when the reply has a team with at least one battle entry. The
            // same reply is passed on to the new FightWindow, and the preview is then hidden and
            // disposed.
            case 2023: // 进入场景
                ReceiveGO_SCENE receiveGO_SCENE = dat as ReceiveGO_SCENE;
                if (receiveGO_SCENE.data.myTeam != null && receiveGO_SCENE.data.myTeam.battles.Count > 0)
                {
                    Debug.Log("进入场景");
                    UIPage.CurrentPage.PopUpWindow<FightWindow>();
                    UIPage.CurrentPage.currentPop.Cmd(cmd, receiveGO_SCENE);
                    previewWindow.Hide();
                    previewWindow.Dispose();
                    TaskManagger.Instance.Cmd(805);
                }
                else
                    previewWindow.Cmd("UnTeam");
                break;
        }
    }

    public override void Cmd(string cmd, object dat)
    {
        base.Cmd(cmd, dat);
        switch (cmd)
        {
            case "OpenPreviewWindow":
                // Takes the first scene bound to the list, the one with ID 1001, so it opens the
                // same preview as the first row's button.
                SceneTable[] sceneTable = view.LevelList.BindingData as SceneTable[];
                SceneTable n = sceneTable[0];
                OpenPreviewWindow(n);
                break;
            case "OpenFight":
                previewWindow.Cmd("OpenFight");
                break;
            case "InitAnimation":
                previewWindow.Cmd("InitAnimation");
                break;
        }
    }

    /// <summary>
    /// Holds the layout elements that LoadUI supplies for this window.
    /// </summary>
    class View
    {
        public ScrollY LevelList;
        public UserEvent CultivationBtn;
        public UserEvent MagicalCreaturesBtn;
        public UserEvent RestaurantBtn;
        public UserEvent YokaBtn;
        public UserEvent ExploreBtn;
        public HText goldText;
        public HText diamondText;
        public HText vitText;
        public UserEvent cheque;
        public UserEvent cash;
        public UserEvent vit;
        public HImage BG;
        public UserEvent LvClick;
        public HText lv;
        public HText lvexp;
        public UIElement lvInfo;
        public HImage lvprogress;
        public HImage lvbg;
        public UserEvent HangBtn;
        public UserEvent steeing;
    }
    /// <summary>
    /// Holds the elements of one list row, filled in by ItemUpdate.
    /// </summary>
    private class ItemView
    {
        public UserEvent adventure;
        public HImage seal;
        public HText level;
        public HText Relevel;
        public HText vit;
    }
}
