/*
 * A popup that shows one creature placed in a pit, lets the player put material items into five
 * slots, and sends a request to level up the pit. Data arrives through the Cmd overloads. "Pit"
 * sets the pit id, "Open" or the magical-animal message fills in stats, skills and type icons, and
 * pit-list messages call RefreshPit to add the pit bonuses. Clicking a slot makes it current and
 * hands its ItemBase to armedfWindow, and "AddItemBase" then copies the chosen item into that
 * slot. The level-up reply refreshes the pit with animation and clears armedfWindow's material
 * list.
 */
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIEvent;
using huqiang.UIModel;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PitLevelWindow : PopWindow
{
    /// <summary>
    /// Holds the child elements loaded in Initial; every other method reads through it, so Initial
    /// must run before any of them.
    /// </summary>
    View view;
    /// <summary>
    /// Taken from Initial's obj argument; the close, level-up and slot handlers all dereference it,
    /// so Initial expects the owning ArmedfWindow there.
    /// </summary>
    private ArmedfWindow armedfWindow;
    /// <summary>
    /// The ItemBase of the slot clicked last. AddItemBase writes the chosen item's fields into it,
    /// then re-points it at the incoming item.
    /// </summary>
    ItemBase curFRP1 = new ItemBase();
    /// <summary>
    /// One ItemBase per slot button view.FRP1..FRP5; the matching one is passed to
    /// armedfWindow.SetItemBase when its slot is clicked.
    /// </summary>
    ItemBase FRP1 = new ItemBase();
    ItemBase FRP2 = new ItemBase();
    ItemBase FRP3 = new ItemBase();
    ItemBase FRP4 = new ItemBase();
    ItemBase FRP5 = new ItemBase();
    /// <summary>
    /// Toggled by the "selectAni" command, shown on AddItemBase and destroyed on close; every use
    /// goes through a null check.
    /// </summary>
    private GameObject selectAni;
    /// <summary>
    /// The last creature message. RefreshPit reads its animalId and base stats, so a pit-list
    /// message must come after "Open" or the magical-animal message.
    /// </summary>
    private ReceiveMagicalAnimal magicalAnimal;
    /// <summary>
    /// Pit id set by the "Pit" command; pit-list entries are matched against it, and it is sent as
    /// pId in the level-up request.
    /// </summary>
    int pit;

    // 标记第几次点击
    UserEvent curfrp;

    // 是否要删除treasureBoxBase
    public bool isRemove = false;

    /// <summary> 内部界面类,直接访问子物体 </summary>
    class View
    {
        //User UI
        public HText fetterName;
        public UIElement pit1;
        public HImage fetter1;
        public HImage fetter2;
        public UserEvent rename;
        public HText FightingText;
        public HText fetterhp;
        public HText fetterspeed;
        public HText fetteratk;
        public HText fetterDAtc;
        public HText fetterdef;
        public HText fetterddef;
        public UserEvent fskill1;
        public UserEvent fskill2;
        public UserEvent fskill3;
        public UserEvent fskill4;
        public HText fskill1Text;
        public HText fskill2Text;
        public HText fskill3Text;
        public HText fskill4Text;
        public HText LevelUpText;
        public UserEvent levelBtn;
        public UserEvent close;
        public UIElement window;
        public UserEvent FRP1;
        public UserEvent FRP2;
        public UserEvent FRP3;
        public UserEvent FRP4;
        public UserEvent FRP5;
        public HText levelUpExpText;
        public HImage totalExp;
        public HImage levelUpExp;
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

        public UserEvent steeing;
    }
    /// <summary> 初始化 </summary>
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);

        view = LoadUI<View>("baseUI", "PitLevelWindow");

        armedfWindow = obj as ArmedfWindow;

        ReSize();

        view.steeing.Click = (o, e) =>
        {
            new SetingWindow().Initial(Main.parent, this);
        };


        view.close.Click = (o, e) =>
        {
            if (selectAni != null)
                GameObject.DestroyImmediate(selectAni);
            
            // Hides the parent of view.window, not the window itself; "Open" and the
            // magical-animal message set that parent active again.
            view.window.parent.activeSelf = false;
            armedfWindow.HideWindow(true);
            armedfWindow.ClearItemlist();
        };

        // 升级按钮
        view.levelBtn.Click = (o, e) =>
        {
            // The request is sent only when at least one material has been added; otherwise a tip
            // is shown through the current page.
            if (armedfWindow.itemBases.Count > 0)
            {
                RequestLEVEL_UP_PIT request_login = new RequestLEVEL_UP_PIT();

                request_login.id = 1018;
                request_login.ver = "0.01";
                request_login.data = new LEVEL_UP_PIT();
                request_login.data.pId = pit;
                request_login.data.items = armedfWindow.itemBases;


                // Serialized with LitJson and sent as a string; the reply comes back to Cmd(int,
                // object) as case 2018.
                TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(request_login));
            }
            else
            {
                UIPage.CurrentPage.Cmd("TipWindow", "请先添加材料！");
            }
        };

        // The four skill buttons take their colour from RefreshMAGICAL_ANIMAL, which sets
        // Context.MainColor by skill race; AutoColor is turned off here before that happens.
        view.fskill1.AutoColor = view.fskill2.AutoColor =
            view.fskill3.AutoColor = view.fskill4.AutoColor = false;
        ReUI();
        // The level info panel starts hidden. Pressing slides it from 50 units above down to zero
        // over 200 and fades its background and text in, while releasing reverses this and hides
        // it in the completion callback.
        view.lvInfo.activeSelf = false;
        view.LvClick.PointerDown = (o, e) =>
        {
            view.lvInfo.localPosition = Vector3.up * 50;
            view.lvInfo.activeSelf = true;
            view.lvInfo.MoveTo(Vector3.zero, 200, false);

            view.lvbg.MainColor = 0xc9c9c900.ToColor();
            view.lvbg.ColorTo(0xc9c9c9ff.ToColor(), 200);

            view.lvexp.MainColor = 0x00000000.ToColor();
            view.lvexp.ColorTo(0x000000ff.ToColor(), 200);
            view.lvexp.shadowColor = 0xffffffff.ToColor();
        };
        view.LvClick.PointerUp = (o, e) =>
        {
            view.lvInfo.localPosition = Vector3.zero;
            view.lvInfo.MoveTo(Vector3.up * 50, 200, false, 0, (oo) => { view.lvInfo.activeSelf = false; }, true);

            view.lvbg.MainColor = 0xc9c9c9ff.ToColor();
            view.lvbg.ColorTo(0xc9c9c900.ToColor(), 200);

            view.lvexp.MainColor = 0x000000ff.ToColor();
            view.lvexp.ColorTo(0x00000000.ToColor(), 200);
            view.lvexp.shadowColor = 0xffffff00.ToColor();
        };
        // Repeats the PointerUp handler, so dragging the pointer off the button also closes the
        // panel.
        view.LvClick.PointerLeave = (o, e) =>
        {
            view.lvInfo.localPosition = Vector3.zero;
            view.lvInfo.MoveTo(Vector3.up * 50, 200, false, 0, (oo) => { view.lvInfo.activeSelf = false; }, true);

            view.lvbg.MainColor = 0xc9c9c9ff.ToColor();
            view.lvbg.ColorTo(0xc9c9c900.ToColor(), 200);

            view.lvexp.MainColor = 0x000000ff.ToColor();
            view.lvexp.ColorTo(0x00000000.ToColor(), 200);
            view.lvexp.shadowColor = 0xffffff00.ToColor();
        };

        InitLevel();
    }

    /// <summary>
    /// Each time the window is shown, the currency, stamina and level display is re-read from
    /// UserInfo.
    /// </summary>
    public override void Show(object obj = null)
    {
        base.Show(obj);
        ReUI();
        InitLevel();
    }


    void InitLevel()
    {
        // The float cast on exp keeps integer division from truncating the fill: exp 30 of
        // totalExp 120 gives 0.25, not 0.
        view.lv.Text = UserInfo.Instance.userData.data.accountData.level.ToString();
        view.lvexp.Text = string.Format("Exp: {0}/{1}", UserInfo.Instance.userData.data.accountData.exp, UserInfo.Instance.userData.data.accountData.totalExp);
        view.lvprogress.FillAmount = (float)UserInfo.Instance.userData.data.accountData.exp / UserInfo.Instance.userData.data.accountData.totalExp;
    }

    public void ReUI()
    {
        view.diamondText.Text = UserInfo.Instance.userData.data.accountData.diamond.ToString();
        view.goldText.Text = UserInfo.Instance.userData.data.accountData.gold.ToString();
        int spirit = UserInfo.Instance.userData.data.accountData.spirit;
        // Spirit above 1000 is shown in thousands with one decimal, e.g. 1530 becomes "1.5K/999";
        // smaller values print as is, always followed by the fixed "/999".
        view.vitText.Text = string.Format("{0}/999", spirit > 1000 ? string.Format("{0}K", (spirit * 1f / 1000).ToString("F1")) : spirit.ToString());
        InitLevel();
    }

    public override void Update(float time)
    {
        base.Update(time);
        // Scrolls the background UV rect diagonally by time × 0.00025 per axis each frame; ReSized
        // is called after the change so the image picks up the new rect.
        view.BG.uvrect.x += time * 0.00025f;
        view.BG.uvrect.y += time * 0.00025f;
        view.BG.ReSized();
    }

    /// <summary>
    /// Runs on every open; it hides each slot's first child (the item icon) and assigns the Click
    /// handlers, so reopening replaces the handlers instead of adding more.
    /// </summary>
    void InitFRP()
    {
        view.FRP1.Context.GetChild(0).activeSelf = false;
        view.FRP2.Context.GetChild(0).activeSelf = false;
        view.FRP3.Context.GetChild(0).activeSelf = false;
        view.FRP4.Context.GetChild(0).activeSelf = false;
        view.FRP5.Context.GetChild(0).activeSelf = false;
        view.FRP1.Click = (o, e) =>
        {
            // isRemove becomes true only when the same slot is clicked twice in a row; curfrp
            // keeps its value across opens, and isRemove is public so other code can read it.
            if (curfrp == o)
                isRemove = true;
            else
                isRemove = false;

            // curfrp and curFRP1 must be set before AddItemBase arrives, because that command
            // writes into curFRP1 and draws on curfrp's child elements.
            curfrp = view.FRP1;
            curFRP1 = FRP1;
            armedfWindow.SetItemBase(FRP1);

            GetICE_BOX();
        };
        view.FRP2.Click = (o, e) =>
        {
            if (curfrp == o)
                isRemove = true;
            else
                isRemove = false;

            curfrp = view.FRP2;
            curFRP1 = FRP2;
            armedfWindow.SetItemBase(FRP2);

            GetICE_BOX();
        };
        view.FRP3.Click = (o, e) =>
        {
            if (curfrp == o)
                isRemove = true;
            else
                isRemove = false;
            curFRP1 = FRP3;
            curfrp = view.FRP3;
            armedfWindow.SetItemBase(FRP3);

            GetICE_BOX();
        };
        view.FRP4.Click = (o, e) =>
        {
            if (curfrp == o)
                isRemove = true;
            else
                isRemove = false;
            curFRP1 = FRP4;
            curfrp = view.FRP4;
            armedfWindow.SetItemBase(FRP4);

            GetICE_BOX();
        };
        view.FRP5.Click = (o, e) =>
        {
            if (curfrp == o)
                isRemove = true;
            else
                isRemove = false;
            curFRP1 = FRP5;
            curfrp = view.FRP5;
            armedfWindow.SetItemBase(FRP5);

            GetICE_BOX();
        };
    }

    /// <summary>
    /// Requests warehouse page 1 with page size 999 and depotType 2, but only if at least one
    /// slot's Context is active; otherwise it only logs.
    /// </summary>
    void GetICE_BOX()
    {
        if (view.FRP1.Context.activeSelf || view.FRP2.Context.activeSelf || view.FRP3.Context.activeSelf ||
            view.FRP4.Context.activeSelf || view.FRP5.Context.activeSelf)
        {
            RequestGET_WAREHOUSE request_login = new RequestGET_WAREHOUSE();

            request_login.id = 1009;
            request_login.ver = "0.01";
            request_login.data = new GET_WAREHOUSE();
            request_login.data.page_num = 1;
            request_login.data.page_size = 999;
            request_login.data.depotType = 2;

            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(request_login));
        }
        else
        {
            Debug.Log("请添加材料");
        }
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
    /// The last pit stored by "PitDataList" or by the level-up reply; RefreshPit(int) reads it to
    /// compute the preview.
    /// </summary>
    Pit pitData;
    /// <summary>
    /// Preview total set by RefreshPit(int): the pit's current exp plus the exp of the materials
    /// added. The level-up reply passes it to RefreshPit to drive the bar animation.
    /// </summary>
    int addExp;

    public override void Cmd(int cmd, object dat)
    {
        base.Cmd(cmd, dat);

        switch (cmd)
        {
            // 坑位数据列表
            case ProtocolID.ReceivePitDataList:
                ReceivePitDataList receivePitDataList = dat as ReceivePitDataList;
                // Linear search that stops at the first entry with a matching id; if none matches,
                // the display is left unchanged. Unlike "PitDataList", this path does not update
                // pitData.
                for (int i = 0; i < receivePitDataList.data.list.Count; i++)
                {
                    Pit pitdata = receivePitDataList.data.list[i];
                    if (pitdata.id == pit)
                    {
                        RefreshPit(pitdata);
                        break;
                    }
                }
                break;
            // 坑位升级
            case 2018:
                BGMAudioManagerEx.PlayOther("坑位升级.mp3");
                // The reply's pit replaces pitData, so the next preview from RefreshPit(int)
                // starts from the new totals.
                pitData = (dat as ReceivePitData).data.pit;
                RefreshPit(pitData, true, addExp);
                armedfWindow.ClearItemlist();
                break;
            // 打开
            case ProtocolID.ReceiveMAGICAL_ANIMAL:
                // Same steps as the "Open" string command: store the creature, fill the panel,
                // show the window and re-arm the slots.
                magicalAnimal = dat as ReceiveMagicalAnimal;

                RefreshMAGICAL_ANIMAL(magicalAnimal);
                view.window.parent.activeSelf = true;
                InitFRP();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Fills the panel from the creature's own stats. When the nickname is null or empty, the
    /// base-data name is used. The panel colour comes from colors[type[0] - 1], so type 1 maps to
    /// index 0.
    /// </summary>
    private void RefreshMAGICAL_ANIMAL(ReceiveMagicalAnimal data)
    {
        MagicalAnimal animal = data.data.animal;
        view.fetterhp.Text = "血量" + animal.hp;
        view.fetterspeed.Text = "速度" + animal.speed;
        view.fetteratk.Text = "攻击" + animal.atk;
        view.fetterDAtc.Text = "特攻" + animal.spAtk;
        view.fetterdef.Text = "防御" + animal.def;
        view.fetterddef.Text = "特防" + animal.magicDef;
        view.fetterName.Text = animal.nickName;
        AnimalBaseData animalBaseData = ResolvingCSV.GetAnimalBaseByID(animal.animalId);
        view.fetterhp.Context.parent.MainColor = ArmedfWindow.colors[animalBaseData.type[0] - 1];
        if (animal.nickName == "" || animal.nickName == null)
        {
            view.fetterName.Text = animalBaseData.name;
        }
        // The pit background sprite is named by the first type, e.g. type 3 loads "pit_3".
        if (view.pit1 != null)
            (view.pit1 as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", "pit_" + animalBaseData.type[0]);
        // The model frames are played on pit1's first child at 128; any earlier animation there is
        // stopped and disposed before the new one starts.
        Sprite[] sprites = ElementAsset.FindSprites("pictures.unity3d", animalBaseData.model);
        (view.pit1.GetChild(0) as HImage).FindSpritesAni()?.Stop();
        (view.pit1.GetChild(0) as HImage).FindSpritesAni()?.Dispose();
        (view.pit1.GetChild(0) as HImage).Play(sprites, 128);
        if (animalBaseData != null)
        {
            // Gathers skills from the skill1, skill2 and skill3 id arrays in that order, skipping
            // ids that ResolvingCSV does not find.
            List<skillData> s = new List<skillData>();
            if (animalBaseData.skill1 != null)
            {
                for (int i = 0; i < animalBaseData.skill1.Length; i++)
                {
                    skillData skillData = ResolvingCSV.GetSkillDataByID(animalBaseData.skill1[i]);
                    if (skillData != null)
                    {
                        s.Add(skillData);
                    }
                }
            }
            if (animalBaseData.skill2 != null)
            {
                for (int i = 0; i < animalBaseData.skill2.Length; i++)
                {
                    skillData skillData = ResolvingCSV.GetSkillDataByID(animalBaseData.skill2[i]);
                    if (skillData != null)
                    {
                        s.Add(skillData);
                    }
                }
            }
            if (animalBaseData.skill3 != null)
            {
                for (int i = 0; i < animalBaseData.skill3.Length; i++)
                {
                    skillData skillData = ResolvingCSV.GetSkillDataByID(animalBaseData.skill3[i]);
                    if (skillData != null)
                    {
                        s.Add(skillData);
                    }
                }
            }

            // All four skill slots are blanked and made unclickable first. With fewer than four
            // skills the rest stay empty, and skills beyond the fourth are not shown.
            view.fskill1Text.Text = "";
            view.fskill2Text.Text = "";
            view.fskill3Text.Text = "";
            view.fskill4Text.Text = "";
            view.fskill1.Click = null;
            view.fskill2.Click = null;
            view.fskill3.Click = null;
            view.fskill4.Click = null;
            for (int i = 0; i < s.Count; i++)
            {
                if (i == 0)
                {
                    view.fskill1Text.Text = s[i].name;
                    // A race of 1 or more indexes colors[race - 1], e.g. race 5 uses index 4; a
                    // race of 0 or less uses index 16.
                    view.fskill1.Context.MainColor = ArmedfWindow.colors[s[i].race - 1 >= 0 ? s[i].race - 1 : 16];
                    view.fskill1.DataContext = s[i];

                    view.fskill1.Click = (o, e) =>
                    {
                        // The handler reads DataContext when it is clicked, so it opens the detail
                        // window for whatever skill is stored in the slot at that moment.
                        new SkillDetailWindow().Initial(Main, this, view.fskill1.DataContext);
                    };
                }
                else if (i == 1)
                {
                    view.fskill2Text.Text = s[i].name;
                    view.fskill2.Context.MainColor = ArmedfWindow.colors[s[i].race - 1 >= 0 ? s[i].race - 1 : 16];
                    view.fskill2.DataContext = s[i];

                    view.fskill2.Click = (o, e) =>
                    {
                        new SkillDetailWindow().Initial(Main, this, view.fskill2.DataContext);
                    };
                }
                else if (i == 2)
                {
                    view.fskill3Text.Text = s[i].name;
                    view.fskill3.Context.MainColor = ArmedfWindow.colors[s[i].race - 1 >= 0 ? s[i].race - 1 : 16];
                    view.fskill3.DataContext = s[i];

                    view.fskill3.Click = (o, e) =>
                    {
                        new SkillDetailWindow().Initial(Main, this, view.fskill3.DataContext);
                    };
                }
                else if (i == 3)
                {
                    view.fskill4Text.Text = s[i].name;
                    view.fskill4.Context.MainColor = ArmedfWindow.colors[s[i].race - 1 >= 0 ? s[i].race - 1 : 16];
                    view.fskill4.DataContext = s[i];

                    view.fskill4.Click = (o, e) =>
                    {
                        new SkillDetailWindow().Initial(Main, this, view.fskill4.DataContext);
                    };
                }
            }
        }

        // 刷新图标元素
        view.fetter1.activeSelf = false;
        // At most two type icons are shown, one per entry in animalBaseData.type, and any further
        // types are ignored. Each sprite is named by the type number.
        view.fetter2.activeSelf = false;
        for (int i = 0; i < animalBaseData.type.Length; i++)
        {
            switch(i)
            {
                case 0:
                    view.fetter1.Sprite = ElementAsset.FindSprite("pictures.unity3d", "属性图标", animalBaseData.type[i].ToString());
                    view.fetter1.activeSelf = true;
                    break;
                case 1:
                    view.fetter2.Sprite = ElementAsset.FindSprite("pictures.unity3d", "属性图标", animalBaseData.type[i].ToString());
                    view.fetter2.activeSelf = true;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Each stat is the per-level bonus × pit level + the creature's base value + the pit's flat
    /// bonus, e.g. addHp 10, level 3, hp 200 and pit hp 15 give 245. Speed has no per-level term,
    /// and all results are truncated to int.
    /// </summary>
    void RefreshPit(Pit pitdata, bool isani = false, int exp = 0)
    {

        Debug.Log("刷新属性");

        AnimalBaseData animalBaseData1 = ResolvingCSV.GetAnimalBaseByID(magicalAnimal.data.animal.animalId);

        // 坑位加成
        float hp = animalBaseData1.addHp * pitdata.level + magicalAnimal.data.animal.hp + pitdata.hp;
        float speed = magicalAnimal.data.animal.speed + pitdata.speed;
        float spAtk = animalBaseData1.addSpAtk * pitdata.level + magicalAnimal.data.animal.spAtk + pitdata.spAtk;
        float atk = animalBaseData1.addAtk * pitdata.level + magicalAnimal.data.animal.atk + pitdata.atk;
        float def = animalBaseData1.addDef * pitdata.level + magicalAnimal.data.animal.def + pitdata.def;
        float magicDef = animalBaseData1.addMagicDef * pitdata.level + magicalAnimal.data.animal.magicDef + pitdata.magicDef;
        view.fetterhp.Text = String.Format("血量{0}", (int)hp);
        view.fetterspeed.Text = String.Format("速度{0}", (int)speed);
        view.fetteratk.Text = String.Format("攻击{0}", (int)atk);
        view.fetterDAtc.Text = String.Format("特攻{0}", (int)spAtk);
        view.fetterdef.Text = String.Format("防御{0}", (int)def);
        view.fetterddef.Text = String.Format("特防{0}", (int)magicDef);
        if (isani)
        {
            // exp is the previous total plus the added materials. When it passes levelUpExp, the
            // bar fills to 1, resets and fills to the overflow fraction, e.g. 150 over 100 ends at
            // 0.5; otherwise it fills to totalExp / levelUpExp.
            if (exp > pitdata.levelUpExp)
            {
                view.levelUpExp.DoFillAmount(1, 200, 0, () =>
                {
                    view.levelUpExp.FillAmount = 0f;
                    view.levelUpExp.DoFillAmount(((float)exp - pitdata.levelUpExp) / pitdata.levelUpExp, 200, 10);
                });
            }
            else
            {
                view.levelUpExp.DoFillAmount((float)pitdata.totalExp / pitdata.levelUpExp, 200, 0);
            }
            // After a level-up the preview bar is cleared and all slot icons are hidden, matching
            // the material list cleared by the caller.
            view.totalExp.FillAmount = 0f;
            view.FRP1.Context.GetChild(0).activeSelf = false;
            view.FRP2.Context.GetChild(0).activeSelf = false;
            view.FRP3.Context.GetChild(0).activeSelf = false;
            view.FRP4.Context.GetChild(0).activeSelf = false;
            view.FRP5.Context.GetChild(0).activeSelf = false;
        }
        else
        {
            view.levelUpExp.FillAmount = (float)pitdata.totalExp / pitdata.levelUpExp;
            view.totalExp.FillAmount = 0f;
        }
        // Shows the next level, e.g. pit level 2 shows "等级3", and the exp text is
        // totalExp/levelUpExp.
        view.LevelUpText.Text = String.Format("等级{0}", (pitdata.level + 1));
        view.levelUpExpText.Text = String.Format("{0}/{1}", pitdata.totalExp, pitdata.levelUpExp);
    }

    /// <summary>
    /// Preview used while materials are added: addexp 30 on a pit with totalExp 40 and levelUpExp
    /// 100 sets addExp to 70 and the preview bar to 0.7. pitData must already be set by
    /// "PitDataList" or the level-up reply.
    /// </summary>
    public void RefreshPit(int addexp)
    {
        addExp = pitData.totalExp + addexp;
        view.totalExp.FillAmount = (pitData.totalExp + addexp) * 1f / pitData.levelUpExp;
    }

    public override void Cmd(string cmd, object dat)
    {
        base.Cmd(cmd, dat);
        switch (cmd)
        {
            case "PitDataList":
                ReceivePitDataList receivePitDataList = dat as ReceivePitDataList;
                for (int i = 0; i < receivePitDataList.data.list.Count; i++)
                {
                    Pit pitdata = receivePitDataList.data.list[i];
                    // pitData is assigned before the id test. After the loop it holds the matching
                    // entry, or the last entry if none matched.
                    pitData = pitdata;
                    if (pitdata.id == pit)
                    {
                        RefreshPit(pitdata);
                        break;
                    }
                }
                break;

            case "Open":
                magicalAnimal = dat as ReceiveMagicalAnimal;

                RefreshMAGICAL_ANIMAL(magicalAnimal);
                view.window.parent.activeSelf = true;
                InitFRP();
                break;
            case "Pit":
                // An unboxing cast, so dat must be a boxed int.
                pit = (int)dat;
                break;

            case "selectAni":
                // dat must be a boxed bool; nothing happens when selectAni is null.
                selectAni?.SetActive((bool)dat);
                break;
            case "AddItemBase":
                ItemBase itemBase = dat as ItemBase;
                // ItemBase is a reference type (it is used with "as"), so TreasureBoxBase is the
                // slot's own object and the three field copies change that slot's data. curFRP1
                // then points at the incoming item, so a second AddItemBase without a new click
                // writes into that item instead.
                ItemBase TreasureBoxBase = curFRP1;

                TreasureBoxBase.animalItemId = itemBase.animalItemId;
                TreasureBoxBase.itemId = itemBase.itemId;
                TreasureBoxBase.count = itemBase.count;
                curFRP1 = itemBase;

                string icon = ResolvingCSV.ItemTableDataByID(itemBase.itemId).icon;

                // The icon sheet is found from the item table icon name, and the count goes into
                // the icon's first child. curfrp must have been set by a slot click first.
                selectAni?.SetActive(true);
                (curfrp.Context.GetChild(0) as HImage).Sprite =
                    ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(icon), icon);
                (curfrp.Context.GetChild(0).GetChild(0) as HText).Text = itemBase.count.ToString();

                curfrp.Context.GetChild(0).activeSelf = true;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// The model animation started in RefreshMAGICAL_ANIMAL is stopped and disposed whenever the
    /// window is hidden.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        (view.pit1.GetChild(0) as HImage).FindSpritesAni()?.Stop();
        (view.pit1.GetChild(0) as HImage).FindSpritesAni()?.Dispose();
    }
}
