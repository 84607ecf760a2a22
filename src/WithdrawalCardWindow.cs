/*
 * Drives the card-draw screen: it loads its view, wires the buttons, shows the currency and level
 * readouts, and exchanges JSON requests and replies over the shared TCP controller. A draw button
 * checks the cost, sets isCard, sends a draw request and starts a timeout. A reply arriving in
 * Cmd(int) under case 2025 opens the result window and clears the flag. InitLevel runs on Initial
 * and on every Show. It refreshes the level bar and the cost icons and asks for an item count.
 * Case 2034 reads that count back and may swap in item-based costs and click handlers.
 */
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UI;
using huqiang.UIEvent;
using huqiang.UIModel;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 抽卡主界面
/// </summary>
public class WithdrawalCardWindow : PopWindow
{
    #region 构造参数
    /// <summary>
    /// Holds the widgets that LoadUI binds from the "baseUI" layout; every handler in this window
    /// reaches the screen only through these fields.
    /// </summary>
    class View 
    { 
        public UserEvent CultivationBtn;
        public UserEvent MagicalCreaturesBtn;
        public UserEvent RestaurantBtn;
        public UserEvent YokaBtn;
        public UserEvent ExploreBtn;
        //单抽，十连抽
        public UserEvent SinglePumping;
        public UserEvent TenCompanies;
        public HImage singleIcon;
        public HImage TenIcon;
        //钻石值
        public HText goldText;
        public HText diamondText;
        public HText vitText;
        public UserEvent cheque;
        public UserEvent cash;
        public UserEvent vit;
        //Lv
        public UserEvent LvClick;
        public HText lv;
        public HText lvexp;
        public UIElement lvInfo;
        public HImage lvprogress;
        public HImage lvbg;

        //设置界面
        public UserEvent steeing;
    }
    /// <summary>
    /// Stays null until Initial runs LoadUI, so Show and Cmd assume Initial came first.
    /// </summary>
    View view;

    /// <summary>
    /// Either 1 or 10, set just before a draw request is sent; case 2025 passes it to the result
    /// window as the "Open" argument.
    /// </summary>
    int times;//开始抽卡次数
    /// <summary>
    /// Busy flag that every button handler checks first, so no second draw or navigation starts
    /// while a draw is pending; it is cleared by the 2025 reply, by the timeout callback, or from
    /// outside through Cmd("isCard", false).
    /// </summary>
    bool isCard;//正在抽卡
    /// <summary>
    /// Reset to 0 in each InitLevel and filled from the item-count reply, then read by the
    /// egg-aware draw handlers installed in case 2034.
    /// </summary>
    int eggCount;//奇扭蛋数量
    /// <summary>
    /// Only assigned through Cmd(nameof(WithdrawalCardWindow), …) and not read elsewhere in this
    /// class.
    /// </summary>
    WithdrawalCardWindow window;
    #endregion

    #region 生命周期函数
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);

        // The view must be bound before any handler below is assigned, since every delegate
        // dereferences view fields.
        view = LoadUI<View>("baseUI", nameof(WithdrawalCardWindow));
        view.steeing.Click = delegate (UserEvent o, UserAction e) 
        {
            // Creates the settings window under the main element's parent and passes this window
            // as its ui argument.
            new SetingWindow().Initial(this.Main.parent, this);
        };

        view.MagicalCreaturesBtn.Click = delegate (UserEvent o, UserAction e)
        {
            if (isCard)
            {
                return;
            }
            
            // Only sends two requests, one for team data and one for the player's creatures;
            // nothing here opens a window, so any screen change depends on the replies.
            Debug.Log("请求编队信息");
            var tem = new RequestTeam();
            tem.id = 1043;
            tem.ver = "0.01";
            tem.data = new RTeam();
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(tem));

            var t = new RequestGET_MY_ANIMAL();
            t.id = 1027;
            t.ver = "0.01";
            t.data = new RGET_MY_ANIMAL();
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(t));

        };

        //单抽
        view.SinglePumping.Click = delegate (UserEvent o, UserAction e)
        {
            // Checks the locally cached diamond count, so a stale cache can block or allow the
            // click; 200 is the single-draw threshold here, compared with 1800 for ten draws.
            if (UserInfo.Instance.userData.data.accountData.diamond < 200)
            {
                UIPage.CurrentPage.Cmd(nameof(TipWindow), "钻石不足，无法抽卡");
                return;
            }

            if (isCard)
            {
                return;
            }
            times = 1;
            isCard = true;
            var t = new RequestDRAW_CARD();
            t.id = 1025;
            t.ver = "0.01";
            t.data = new DRAW_CARD();
            t.data.isOne = true;
            t.data.prizePoolType = 1;
            t.data.subtype = 1;
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(t));

            // Scaling from the current scale to the same scale changes nothing visible and serves
            // as a 3000-duration timer: if no reply has cleared isCard by the end, a timeout tip
            // is shown and the flag is reset so buttons work again.
            AnimationExtand.ScaleTo(view.SinglePumping.Context, view.SinglePumping.Context.localScale, 3000, false, 0, delegate (ScaleAnimat oo)
            {
                if (isCard)
                {
                    UIPage.CurrentPage.Cmd(nameof(TipWindow), "抽卡超时");
                    isCard = false;
                }
            }, true);
        };

        //十连抽
        view.TenCompanies.Click = delegate (UserEvent o, UserAction e) 
        {
            if(UserInfo.Instance.userData.data.accountData.diamond < 1800)
            {
                UIPage.CurrentPage.Cmd(nameof(TipWindow), "钻石不足，无法抽卡");
                return;
            }

            if (isCard)
            {
                return;
            }

            Debug.Log("抽卡");
            times = 10;
            isCard = true;
            var t = new RequestDRAW_CARD();
            t.id = 1025;
            t.ver = "0.01";
            t.data = new DRAW_CARD();
            t.data.isOne = false;
            t.data.prizePoolType = 1;
            t.data.subtype = 1;
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(t));

            AnimationExtand.ScaleTo(view.TenCompanies.Context,view.TenCompanies.Context.localScale, 3000,false,0, delegate (ScaleAnimat oo) 
            {
                if (isCard)
                {
                    UIPage.CurrentPage.Cmd(nameof(TipWindow), "抽卡超时");
                    isCard = false;
                }
            },true);
        };

        //修炼
        view.CultivationBtn.Click = delegate (UserEvent o, UserAction e) 
        {
            if (isCard)
            {
                return;
            }
            // Cultivation and restaurant both turn off the background mask, send "隐藏UI" true,
            // jump, and then hide this window, which also switches the BGM in Hide.
            BgMask.Instance.SetActive(false);
            UIPage.CurrentPage.Cmd("隐藏UI", true);
            UIPage.CurrentPage.Cmd("JumpCultivation");
            Hide();
        };

        //食堂
        view.RestaurantBtn.Click = delegate (UserEvent o, UserAction e) 
        {
            if (isCard)
            {
                return;
            }
            BgMask.Instance.SetActive(false);
            UIPage.CurrentPage.Cmd("隐藏UI", true);
            UIPage.CurrentPage.Cmd("JumpRestaurant");
            Hide();
        };

        //探索
        view.ExploreBtn.Click = delegate (UserEvent o, UserAction e) 
        {
            if (isCard)
            {
                return;
            }
            // Unlike the jump buttons, exploring keeps this window open and stacks ExploreWindow
            // on top with the mask turned on.
            BgMask.Instance.SetActive(true);
            UIPage.CurrentPage.Cmd("隐藏UI", false);

            UIPage.CurrentPage.PopUpWindow<ExploreWindow>()
            .Show();
        };

        //钱票系统
        view.diamondText.Text = UserInfo.Instance.userData.data.accountData.diamond.ToString();
        view.goldText.Text = UserInfo.Instance.userData.data.accountData.gold.ToString();
        var vit = UserInfo.Instance.userData.data.accountData.spirit;
        // Abbreviates spirit above 1000 to one decimal plus K, for example 1500 becomes "1.5K/999"
        // and 1000 stays "1000/999"; case 3008 repeats the same formatting.
        view.vitText.Text = string.Format("{0}/999", vit > 1000 ? $"{(vit / 1000f).ToString("F1")}K" : vit.ToString());

        //Lv
        view.lvInfo.activeSelf = false;
        // On hover the info panel starts 50 units up and slides to zero while the background and
        // exp text fade between two color values; PointerLeave runs the reverse.
        view.LvClick.PointerEntry = delegate(UserEvent o,UserAction e) 
        {
            view.lvInfo.localPosition = Vector3.up * 50;
            view.lvInfo.activeSelf = true;
            AnimationExtand.MoveTo(view.lvInfo, Vector3.zero,200);

            view.lvbg.MainColor = 0xC9C9C900.ToColor();
            AnimationExtand.ColorTo(view.lvbg, 0xC9C9C9FF.ToColor(),200);

            view.lvexp.MainColor = 0x00.ToColor();
            AnimationExtand.ColorTo(view.lvexp, 255.ToColor(), 200);
            view.lvexp.shadowColor = 0xFFFFFFFF.ToColor();
        };
        view.LvClick.PointerLeave = delegate (UserEvent o, UserAction e) 
        {
            view.lvInfo.localPosition = Vector3.zero;
            // The panel is deactivated only in onOver, after the slide back ends, so it stays
            // visible while it animates out.
            AnimationExtand.MoveTo(view.lvInfo, Vector3.up * 50, 200).onOver = delegate (MoveAnimat oo) 
            {
                view.lvInfo.activeSelf = false;
            };
            view.lvbg.MainColor =  0xC9C9C9FF.ToColor();
            AnimationExtand.ColorTo(view.lvbg, 0xC9C9C900.ToColor(), 200);

            view.lvexp.MainColor = 255.ToColor();
            AnimationExtand.ColorTo(view.lvexp, 0.ToColor(), 200);
            view.lvexp.shadowColor = 0xFFFFFF00.ToColor() ;
        };

        // Called here as well as in Show so the readouts are filled on first creation and
        // refreshed on every later show.
        InitLevel();
    }

    public override void Show(object obj = null)
    {
        base.Show(obj);
        InitLevel();
    }

    /// <summary>
    /// 初始化等级
    /// </summary>
    void InitLevel()
    {
        // Restarts this screen's BGM on every call; Hide switches to a different track.
        BGMAudioManager.Play(ElementAsset.FindResource<AudioClip>("audios.unity3d", "神奇生物-饲育屋 BGM.mp3"));
        view.lv.Text = UserInfo.Instance.userData.data.accountData.level.ToString();
        view.lvexp.Text = string.Format("Exp: {0}/{1}", UserInfo.Instance.userData.data.accountData.exp, UserInfo.Instance.userData.data.accountData.totalExp);
        // Fill is exp divided by totalExp as floats, for example 30 of 120 gives 0.25.
        view.lvprogress.FillAmount = (float)UserInfo.Instance.userData.data.accountData.exp / (float)UserInfo.Instance.userData.data.accountData.totalExp;

        //eggType
        EggTypeTable egg = ResolvingCSV.GetPathEggTypeTable(101);

        //单抽所需道具
        int singleId = egg.oneLuckyDraw[1][0];
        // Each cost row is read as [item id, count]; InitLevel always shows row 1 of both tables,
        // and the item-count reply may switch the display to row 0.
        int singleCount = egg.oneLuckyDraw[1][1];
        CSV singleCsv = ResolvingCSV.ItemTableDataByID(singleId);
        view.singleIcon.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(singleCsv.icon), singleCsv.icon);
        (view.singleIcon.GetChild(0) as HText).Text = singleCount.ToString();

        //十连所需道具
        int TenId = egg.multipleLotteryDraw[1][0];
        int TenCount = egg.multipleLotteryDraw[1][1];
        CSV TenCsv = ResolvingCSV.ItemTableDataByID(TenId);
        view.TenIcon.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName( TenCsv.icon), TenCsv.icon);
        (view.TenIcon.GetChild(0) as HText).Text = TenCount.ToString();

        //请求奇扭蛋数量
        eggCount = 0;
        // Asks for the count of one item id, and case 2034 reads only the first entry of the reply
        // list.
        List<int> sp = new List<int>();
        sp.Add(6001002);
        var tem = new RequestITEM_COUNT();
        tem.id = 1034;
        tem.ver = "0.01";
        tem.data = new GET_ITEM_COUNT();
        tem.data.list = sp;
        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(tem));
    }


    public override bool ChangeLanguage()
    {
        return base.ChangeLanguage();
    }

    public override void Cmd(DataBuffer dat)
    {
        base.Cmd(dat);
    }

    public override void Cmd(int cmd, object dat)
    {
        // The base handler runs before the switch, so shared page handling happens first.
        base.Cmd(cmd, dat);
        switch (cmd)
        {
            //抽卡回复
            case 2025:

                //打开
                BgMask.Instance.SetActive(true);
                // PopUpWindow makes the result window currentPop, so the two Cmd calls that follow
                // reach it: first "Open" with the draw count, then the raw reply data.
                UIPage.CurrentPage.PopUpWindow<YokaWindow>();
                UIPage.CurrentPage.currentPop.Cmd("Open", times);
                UIPage.CurrentPage.currentPop.Cmd(2025, dat);
                UIPage.CurrentPage.Cmd("隐藏UI", false);
                // Clearing the flag here means the pending timeout callback later finds isCard
                // false and shows no timeout tip.
                isCard = false;
                break;

            case 3008:
                // Re-reads the cached account values, so this case relies on UserInfo having been
                // updated before the command arrives.
                view.diamondText.Text = UserInfo.Instance.userData.data.accountData.diamond.ToString();
                view.goldText.Text = UserInfo.Instance.userData.data.accountData.gold.ToString();
                int vit = UserInfo.Instance.userData.data.accountData.spirit;
                view.vitText.Text = string.Format("{0}/999", vit > 1000 ? $"{(vit / 1000f).ToString("F1")}K" : vit.ToString());
                break;

            //获取道具数量
            case 2034:
                Debug.Log("获取奇扭蛋数量");
                ReceiveGET_ITEM_COUNT ss = JsonMapper.ToObject<ReceiveGET_ITEM_COUNT>(dat.ToString());
                // Indexes list[0] directly, so the reply must hold at least one entry.
                eggCount = ss.data.list[0].count;

                // With 10 or more items both icons switch to row 0 and the ten-draw handler is
                // replaced; because 10 also meets the check at 379, the single draw is switched
                // too, while a count of 3 switches only the single draw.
                if(ss.data.list[0].count >= 10)
                {
                    EggTypeTable egg = ResolvingCSV.GetPathEggTypeTable(101);

                    //单抽所需道具
                    int singleId = egg.oneLuckyDraw[0][0];
                    int singleCount = egg.oneLuckyDraw[0][1];
                    CSV singleCsv = ResolvingCSV.ItemTableDataByID(singleId);
                    view.singleIcon.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(singleCsv.icon), singleCsv.icon);
                    (view.singleIcon.GetChild(0) as HText).Text = singleCount.ToString();

                    //十连所需道具
                    int TenId = egg.multipleLotteryDraw[0][0];
                    int TenCount = egg.multipleLotteryDraw[0][1];
                    CSV TenCsv = ResolvingCSV.ItemTableDataByID(TenId);
                    view.TenIcon.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName( TenCsv.icon), TenCsv.icon);
                    (view.TenIcon.GetChild(0) as HText).Text = TenCount.ToString();

                    //十连工能
                    view.TenCompanies.Click = delegate (UserEvent o, UserAction e)
                    {
                        // The replacement passes the cost check if there are enough items or
                        // enough diamonds; only when both fall short is the tip shown.
                        if (eggCount < 10 && UserInfo.Instance.userData.data.accountData.diamond < 1800)
                        {
                            UIPage.CurrentPage.Cmd(nameof(TipWindow), "钻石不足，无法抽卡");
                            return;
                        }

                        if (isCard)
                        {
                            return;
                        }

                        Debug.Log("抽卡");
                        times = 10;
                        isCard = true;
                        var t = new RequestDRAW_CARD();
                        t.id = 1025;
                        t.ver = "0.01";
                        t.data = new DRAW_CARD();
                        t.data.isOne = false;
                        t.data.prizePoolType = 1;
                        t.data.subtype = 1;
                        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(t));

                        AnimationExtand.ScaleTo(view.TenCompanies.Context, view.TenCompanies.Context.localScale, 3000,false,0, delegate (ScaleAnimat oo)
                        {
                            if (isCard)
                            {
                                UIPage.CurrentPage.Cmd(nameof(TipWindow), "抽卡超时");
                                isCard = false;
                            }
                        },true);
                    };
                }

                // InitLevel later resets the icons to row 1 but does not reassign Click, so a
                // handler installed here stays in place for later clicks.
                if (ss.data.list[0].count >= 1)
                {
                    EggTypeTable egg = ResolvingCSV.GetPathEggTypeTable(101);

                    //单抽所需道具
                    int singleId = egg.oneLuckyDraw[0][0];
                    int singleCount = egg.oneLuckyDraw[0][1];
                    CSV singleCsv = ResolvingCSV.ItemTableDataByID(singleId);
                    view.singleIcon.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName( singleCsv.icon), singleCsv.icon);
                    (view.singleIcon.GetChild(0) as HText).Text = singleCount.ToString();

                    //单抽
                    view.SinglePumping.Click = delegate (UserEvent o, UserAction e)
                    {
                        if (eggCount < 1 && UserInfo.Instance.userData.data.accountData.diamond < 200)
                        {
                            UIPage.CurrentPage.Cmd(nameof(TipWindow), "钻石不足，无法抽卡");
                            return;
                        }

                        if (isCard)
                        {
                            return;
                        }
                        times = 1;
                        isCard = true;
                        var t = new RequestDRAW_CARD();
                        t.id = 1025;
                        t.ver = "0.01";
                        t.data = new DRAW_CARD();
                        t.data.isOne = true;
                        t.data.prizePoolType = 1;
                        t.data.subtype = 1;
                        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(t));

                        AnimationExtand.ScaleTo(view.SinglePumping.Context, view.SinglePumping.Context.localScale, 3000, false, 0, delegate (ScaleAnimat oo)
                        {
                            if (isCard)
                            {
                                UIPage.CurrentPage.Cmd(nameof(TipWindow), "抽卡超时");
                                isCard = false;
                            }
                        }, true);
                    };
                }

                break;
                
        }
    }

    public override void Cmd(string cmd, object dat)
    {
        base.Cmd(cmd, dat);

        switch (cmd)
        {
            // Stores the sender passed as dat; an object of another type yields null through the
            // as cast.
            case nameof(WithdrawalCardWindow):
                window = dat as WithdrawalCardWindow;
                break;

            case "isCard":
                // Lets another window set or clear the busy flag, for example after the draw
                // result is closed; dat must be a boxed bool or the cast throws.
                isCard = (bool)dat;
                break;
        }
    }


    public override void Hide()
    {
        base.Hide();
        // Leaving this screen starts the restaurant BGM before the camera handling.
        BGMAudioManager.Play(ElementAsset.FindResource<AudioClip>("audios.unity3d", "神奇生物-食堂 BGM.mp3"));

        UISystem.Instance.OverCamera();
    }
    #endregion

}
