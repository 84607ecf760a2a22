/*
 * Drives a pop-up that shows one pet's combat stats, star progress, skills and six equipment
 * slots, along with the account's gold, diamonds, spirit and level. Initial builds the layout and
 * wires every button, and Show refreshes the account figures each time the window reappears. Pet
 * and equipment data arrive only through Cmd(int, object). Code 2052 stores the pet and redraws
 * everything, 2026 redraws after a star-up, and 2045 stores equipment attributes that
 * OpenEquipmentWindow later hands to a child EquipmentWindow. Renaming and star-up send JSON
 * requests through the shared TCP controller.
 */
using System.Collections.Generic;
using UnityEngine;
using huqiang;
using huqiang.UIComposite;
using huqiang.Data;
using huqiang.Core.HGUI;
using huqiang.UIModel;
using huqiang.UIEvent;
using huqiang.Single;
using huqiang.UI;

public class PetDetailsWindow : PopWindow
{
    /// <summary>
    /// Assigned once in Initial. Every other method reads it, so none of them may run before
    /// Initial.
    /// </summary>
    View view;
    /// <summary>
    /// Palette filled by InitColor. Indices 0–15 are looked up by a pet element type or a skill
    /// race minus one. Index 16 is the grey used for empty skill slots and for races of zero or
    /// below. Valid indices are 0 to 16.
    /// </summary>
    public Color[] colors = new Color[17];

    /// <summary>
    /// Loads the layout, sizes it, wires every handler and fills in the account figures. The order
    /// matters because the handlers and ReUI read view, which LoadUI has just set.
    /// </summary>
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "PetDetailsWindow");
        ReSize();
        view.steeing.Click = (o, e) =>
            {
                new SetingWindow().Initial(Main.parent, this);
            };
        // The window starts on the equipment tab. The Equip and fetter buttons below swap the two
        // panels so that one is visible at a time.
        view.PetDetails.activeSelf = false;
        view.Equipment.activeSelf = true;

        // The close handler calls armedfWindow.HideWindow(true) directly, so obj is expected to be
        // an ArmedfWindow that is shown again when this window closes.
        armedfWindow = obj as ArmedfWindow;

        view.close.Click = (o, e) =>
            {
                if (selectAni != null)
                {
                    GameObject.Destroy(selectAni);
                }
                Hide();
                armedfWindow.HideWindow(true);
            };
        view.Equip.Click = (o, e) =>
            {
                view.PetDetails.activeSelf = false;
                view.Equipment.activeSelf = true;
            };
        view.fetter.Click = (o, e) =>
            {
                view.PetDetails.activeSelf = true;
                view.Equipment.activeSelf = false;
            };
        // All six slot buttons share one handler. OpenEquipmentWindow tells them apart by the last
        // character of the clicked element's name.
        view.Equipment1.Click = OpenEquipmentWindow;
        view.Equipment2.Click = OpenEquipmentWindow;
        view.Equipment3.Click = OpenEquipmentWindow;
        view.Equipment4.Click = OpenEquipmentWindow;
        view.Equipment5.Click = OpenEquipmentWindow;
        view.Equipment6.Click = OpenEquipmentWindow;
        //修改名字
        view.rename.OnSubmit = (o) =>
            {
                // Submitting sends rename request 1042 with the pet's server id taken from magani,
                // so a 2052 pet message must have arrived first. The values type 1 and index 0 are
                // always sent as fixed values.
                view.fetterName.Text = o.InputString;
                RequestUPDATE_NICK_NAME req = new RequestUPDATE_NICK_NAME();
                req.id = 1042;
                req.ver = "0.01";
                req.data = new ReUPDATE_NICK_NAME();
                req.data.id = magani.data.animal.id;
                req.data.nickName = o.InputString;
                req.data.type = 1;
                req.data.index = 0;
                TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(req));
                Debug.Log(view.fetterName.Text);
            };
        view.rename.OnDone = (o) =>
            {
                // Same as OnSubmit: finishing the edit sends the same 1042 rename request with the
                // typed text.
                view.fetterName.Text = o.InputString;
                RequestUPDATE_NICK_NAME req = new RequestUPDATE_NICK_NAME();
                req.id = 1042;
                req.ver = "0.01";
                req.data = new ReUPDATE_NICK_NAME();
                req.data.id = magani.data.animal.id;
                req.data.nickName = o.InputString;
                req.data.type = 1;
                req.data.index = 0;
                TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(req));
                Debug.Log(view.fetterName.Text);
            };
        view.rename.OnValueChanged = (o) =>
            {
                // Typing only mirrors the text into the name label; nothing is sent until submit
                // or done.
                view.fetterName.Text = o.InputString;
                Debug.Log(view.fetterName.Text);
            };
        // Fills the palette here, before any 2052 pet message whose redraw indexes colors.
        InitColor();
        ReUI();
        // The level tooltip stays hidden until the level area is pressed.
        view.lvInfo.activeSelf = false;
        view.LvClick.PointerDown = (o, e) =>
            {
                // On press, the tooltip starts 50 units up and slides to its rest position over
                // 200. Meanwhile the background and experience text fade their alpha from 00 to
                // ff, and the text shadow turns opaque white at once.
                view.lvInfo.localPosition = Vector3.up * 50;
                view.lvInfo.activeSelf = true;
                view.lvInfo.MoveTo(Vector3.zero, 200, false);
                view.lvbg.MainColor = Extand.ToColor(0xc9c9c900);
                view.lvbg.ColorTo(Extand.ToColor(0xc9c9c9ff), 200);
                view.lvexp.MainColor = Extand.ToColor(0x00000000);
                view.lvexp.ColorTo(Extand.ToColor(0x000000ff), 200);
                view.lvexp.shadowColor = Extand.ToColor(0xffffffff);
            };
        view.LvClick.PointerUp = (o, e) => 
            { 
                // Release reverses the press: the tooltip slides back up 50 and fades to alpha 00.
                // It is deactivated only in MoveTo's completion callback, so it stays visible
                // while it slides.
                view.lvInfo.localPosition = Vector3.zero;
                view.lvInfo.MoveTo(Vector3.up * 50, 200, false, 0, (oo) =>
                 { view.lvInfo.activeSelf = false; });
                view.lvbg.MainColor = Extand.ToColor(0xc9c9c9ff);
                view.lvbg.ColorTo(Extand.ToColor(0xc9c9c900), 200);
                view.lvexp.MainColor = Extand.ToColor(0x000000ff);
                view.lvexp.ColorTo(Extand.ToColor(0x00000000), 200);
                view.lvexp.shadowColor = Extand.ToColor(0xffffff00);
            };
        view.LvClick.PointerLeave = (o, e) =>
            {
                // Leaving the area runs the same hide sequence as release, so the tooltip closes
                // when the pointer slides off while held.
                view.lvInfo.localPosition = Vector3.zero;
                view.lvInfo.MoveTo(Vector3.up * 50, 200, false, 0, (oo) =>
                 { view.lvInfo.activeSelf = false; });
                view.lvbg.MainColor = Extand.ToColor(0xc9c9c9ff);
                view.lvbg.ColorTo(Extand.ToColor(0xc9c9c900), 200);
                view.lvexp.MainColor = Extand.ToColor(0x000000ff);
                view.lvexp.ColorTo(Extand.ToColor(0x00000000), 200);
                view.lvexp.shadowColor = Extand.ToColor(0xffffff00);
            };
        
        InitLevel();
    }
    /// <summary>
    /// Each reopen redraws the account figures. Pet data is not requested here, so it stays as last
    /// received through Cmd.
    /// </summary>
    public override void Show(object obj = null)
    {
        base.Show(obj);
        ReUI();
        InitLevel();
    }
    /// <summary>
    /// Writes the account level, the text "Exp: current/total" and a fill bar from exp divided by
    /// totalExp. All values are read straight from the user singleton, so they show whatever was
    /// last stored there.
    /// </summary>
    private void InitLevel()
    {
        view.lv.Text = UserInfo.Instance.userData.data.accountData.level.ToString();
        view.lvexp.Text = $"Exp: {UserInfo.Instance.userData.data.accountData.exp}/{UserInfo.Instance.userData.data.accountData.totalExp}";
        view.lvprogress.FillAmount = UserInfo.Instance.userData.data.accountData.exp / UserInfo.Instance.userData.data.accountData.totalExp;

    }
    /// <summary>
    /// Writes the diamond, gold and spirit totals from the user singleton, then refreshes the level
    /// block.
    /// </summary>
    public void ReUI()
    {
        view.diamondText.Text = UserInfo.Instance.userData.data.accountData.diamond.ToString();
        view.goldText.Text = UserInfo.Instance.userData.data.accountData.gold.ToString();
        int spirit = UserInfo.Instance.userData.data.accountData.spirit;
        // Spirit above 1000 is shortened to one decimal with a K. For example, 1500 becomes
        // 1500/1000f = 1.5, shown as "1.5K/999". Exactly 1000 stays "1000/999". The /999 part is
        // fixed text.
        view.vitText.Text = $"{(spirit > 1000 ? $"{(spirit / 1000f).ToString("F1")}K" : spirit.ToString())}/999";
        InitLevel();
    }
    public override void Update(float time)
    {
        base.Update(time);
        //  逐渐更新背景
        view.BG.uvrect.x += time * 0.00025f;
        // Both UV offsets grow by time × 0.00025 every frame, so time 16 adds 0.004 and the
        // background scrolls diagonally. ReSized applies the changed rect.
        view.BG.uvrect.y += time * 0.00025f;
        view.BG.ReSized();
        // The child equipment window gets its per-frame update through this window.
        if (equipmentWindow != null)
            equipmentWindow.Update(time);
    }
    /// <summary>
    /// Turns AutoColor off on all eight skill buttons, whose Context colours are set per skill in
    /// RefreshMAGICAL_ANIMAL. The order of the entries below is what type and race values index
    /// into.
    /// </summary>
    public void InitColor()
    {
        view.fskill1.AutoColor = false;
        view.fskill2.AutoColor = false;
        view.fskill3.AutoColor = false;
        view.fskill4.AutoColor = false;
        view.eskill1.AutoColor = false;
        view.eskill2.AutoColor = false;
        view.eskill3.AutoColor = false;
        view.eskill4.AutoColor = false;

        colors[0] = Extand.ToColor(0xcc4a3eff);//图标颜色
        colors[1] = Extand.ToColor(0x5c81e6ff);
        colors[2] = Extand.ToColor(0x5fb247ff);
        colors[3] = Extand.ToColor(0x66cc9eff);
        colors[4] = Extand.ToColor(0xa67743ff);
        colors[5] = Extand.ToColor(0xa7b8ddff);
        colors[6] = Extand.ToColor(0xffd540ff);
        colors[7] = Extand.ToColor(0x85e0f8ff);
        colors[8] = Extand.ToColor(0x913d30ff);
        colors[9] = Extand.ToColor(0x9151abff);
        colors[10] = Extand.ToColor(0x00dbd5ff);
        colors[11] = Extand.ToColor(0x7e7e7eff);
        colors[12] = Extand.ToColor(0x9452ecff);
        colors[13] = Extand.ToColor(0xec52ecff);
        colors[14] = Extand.ToColor(0xa9a9a9ff);
        colors[15] = Extand.ToColor(0x7e7464ff);
        colors[16] = Extand.ToColor(0x808080ff);
    }
    public override bool ChangeLanguage()
    {
        return base.ChangeLanguage();
    }
    public override void Cmd(DataBuffer dat)
    {
        base.Cmd(dat);
    }
    #region 装备窗口
    /// <summary>
    /// Creates a new EquipmentWindow on every slot click, passing this window as both owner and
    /// data. The slot number is the last character of the clicked element's name: "Equipment4"
    /// gives 4, so the name must end in one digit. pos, Ani and OPEN are sent only once a 2045
    /// message has set attribute.
    /// </summary>
    void OpenEquipmentWindow(UserEvent e, UserAction a)
    {
        equipmentWindow = new EquipmentWindow();
        equipmentWindow.Initial(Main, this, this);
        if (attribute != null)
        {
            var s = e.Context.name[e.Context.name.Length - 1].ToString();
            equipmentWindow.Cmd("pos", int.Parse(s));
            equipmentWindow.Cmd("Ani", magani);
            equipmentWindow.Cmd("OPEN", attribute);
        }
        else
        {
            Debug.Log("没有装备数据");
        }
        // Hides this window's main panel and selectAni while the equipment window is up.
        HideWindow(false);
    }
    /// <summary>
    /// Parent window taken from Initial's obj; it is shown again when the close button is pressed.
    /// </summary>
    ArmedfWindow armedfWindow;
    /// <summary>
    /// Checked for null at each use. It is destroyed on close and toggled together with the panel
    /// in HideWindow.
    /// </summary>
    GameObject selectAni;
    /// <summary>
    /// 隐藏
    /// </summary>
    /// <param name="hide"></param>
    public void HideWindow(bool hide)
    {
        // The argument is applied directly as visibility: true shows the panel and selectAni,
        // false hides them.
        view.window.activeSelf = hide;
        if (selectAni != null)
        {
            selectAni.SetActive(hide);
        }
    }
    #endregion
    #region 宠物信息渲染
    /// <summary>
    /// 宠物信息界面
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="dat"></param>
    public override void Cmd(int cmd, object dat)
    {
        // The base handler runs first, then the code is matched. 2026 and 2052 redraw the pet,
        // 2045 stores equipment, and 2046 and 2051 go to an open equipment window. Any other code
        // is ignored here. dat must be the message type its code expects, because each cast result
        // is used without a null check.
        base.Cmd(cmd, dat);
        if (cmd == 2026)
        {
            //提升星级回复
            ReceiveLevel_Star rel = dat as ReceiveLevel_Star;
            // Star-up reply: redraws with create false, so models, skills and element icons are
            // left as they are. Only the stats, stars and the star-up control change.
            RefreshMAGICAL_ANIMAL(rel.data.magicalAnimal, false);
            Debug.Log("升星成功");
        }
        else if (cmd == 2045)
        {
            //接收装备信息
            Debug.Log("接收装备信息");
            // Kept for later slot clicks. If an equipment window already exists, it also receives
            // the new data.
            attribute = dat as ReceiveEquipAttribute;
            RefreshEquipAttribute();
            if (equipmentWindow != null)
                equipmentWindow.Cmd("OPEN", attribute);
        }
        else if (cmd == 2046)
        {
            //接收装备穿戴回复
            Debug.Log("接收穿戴装备");
            if (equipmentWindow != null)
                equipmentWindow.Cmd("REPLACE_EQUIP", null);
        }
        else if (cmd == 2051)
        {
            if (equipmentWindow != null)
                equipmentWindow.Cmd("REMOVE_EQUIP", null);
        }
        else if (cmd == 2052)
        {
            Debug.Log("获得宠物信息");
            // Stored so the rename handlers and slot clicks can use the pet. create true also
            // rebuilds the models, skills and element icons.
            magani = dat as ReceiveMagicalAnimal;
            RefreshMAGICAL_ANIMAL(magani.data.animal, true);
        }
    }
    /// <summary>
    /// 更新宠物信息
    /// </summary>
    /// <param name="animal"></param>
    /// <param name="create"></param>
    void RefreshMAGICAL_ANIMAL(MagicalAnimal animal, bool create = true)
    {

        //战斗属性
        view.fetterhp.Text = "血量" + animal.hp;
        // Each stat is written twice, to the bond panel (fetter*) and the equipment panel (e*), so
        // both tabs show the same numbers.
        view.fetterspeed.Text = "速度" + animal.speed;
        view.fetteratk.Text = "攻击" + animal.atk;
        view.fetterDAtc.Text = "特攻" + animal.spAtk;
        view.fetterdef.Text = "防御" + animal.def;
        view.fetterddef.Text = "特防" + animal.magicDef;
        view.ehp.Text = "血量" + animal.hp;
        view.espeed.Text = "速度" + animal.speed;
        view.eatk.Text = "攻击" + animal.atk;
        view.eDAtc.Text = "特攻" + animal.spAtk;
        view.edef.Text = "防御" + animal.def;
        view.eddef.Text = "特防" + animal.magicDef;
        view.fetterName.Text = animal.nickName;
        // Quality comes from the item table row with the pet's animalId.
        view.quality.Text = ResolvingCSV.ItemTableDataByID(animal.animalId).quality.ToString();
        //滑动条
        var num1 = animal.starLevel / 5;
        var num2 = animal.starLevel % 5;

        AnimalStar animalStar = ResolvingCSV.GetAnimalStarByID(animal.animalId);
        AnimalBaseData data = ResolvingCSV.GetAnimalBaseByID(animal.animalId);
        // Both stat panels take the colour of the pet's first element type: type[0] − 1, so type 3
        // uses colors[2].
        view.fetterhp.parent.MainColor = colors[data.type[0] - 1];
        view.ehp.parent.MainColor = colors[data.type[0] - 1];

        Sprite sheet;
        Sprite sheet1;
        // At zero stars only the badge is hidden; the five star images keep the sprites they
        // already had.
        if (animal.starLevel == 0)
        {
            view.max.activeSelf = false;

        }
        else
        {
            sheet = ElementAsset.FindSprite("pictures.unity3d", "羁绊", "羁绊_7");
            sheet1 = ElementAsset.FindSprite("pictures.unity3d", "羁绊", "羁绊_8");
            // Badge by star level: 1–5 none, 6–10 _1, 11–15 _3, 16–20 _5, 21–24 _6. A level of 25
            // or more matches no case and leaves the badge as it was.
            switch (num1)
            {
                case 0:
                    view.max.activeSelf = false;
                    break;
                case 1:
                    if (num2 == 0)
                    {
                        view.max.activeSelf = false;
                    }
                    else
                    {
                        view.max.activeSelf = true;
                        view.max.Sprite = ElementAsset.FindSprite("pictures.unity3d", "羁绊", "羁绊_1");
                    }
                    break;
                case 2:
                    if (num2 == 0)
                    {
                        view.max.activeSelf = true;
                        view.max.Sprite = ElementAsset.FindSprite("pictures.unity3d", "羁绊", "羁绊_1");
                    }
                    else if (num2 != 0)
                    {
                        view.max.activeSelf = true;
                        view.max.Sprite = ElementAsset.FindSprite("pictures.unity3d", "羁绊", "羁绊_3");
                    }
                    break;
                case 3:
                    if (num2 == 0)
                    {
                        view.max.activeSelf = true;
                        view.max.Sprite = ElementAsset.FindSprite("pictures.unity3d", "羁绊", "羁绊_3");
                    }
                    else if (num2 != 0)
                    {
                        view.max.activeSelf = true;
                        view.max.Sprite = ElementAsset.FindSprite("pictures.unity3d", "羁绊", "羁绊_5");
                    }
                    break;
                case 4:
                    if (num2 == 0)
                    {
                        view.max.activeSelf = true;
                        view.max.Sprite = ElementAsset.FindSprite("pictures.unity3d", "羁绊", "羁绊_5");
                    }
                    else if (num2 != 0)
                    {
                        view.max.activeSelf = true;
                        view.max.Sprite = ElementAsset.FindSprite("pictures.unity3d", "羁绊", "羁绊_6");
                    }
                    break;
            }
            // The first num2 stars use sheet and the rest use sheet1. num2 0 means a finished
            // group, so all five use sheet. For example, 7 stars light stars 1–2.
            switch (num2)
            {
                case 0:
                    view.star1.Sprite = sheet;
                    view.star2.Sprite = sheet;
                    view.star3.Sprite = sheet;
                    view.star4.Sprite = sheet;
                    view.star5.Sprite = sheet;
                    break;
                case 1:
                    view.star1.Sprite = sheet;
                    view.star2.Sprite = sheet1;
                    view.star3.Sprite = sheet1;
                    view.star4.Sprite = sheet1;
                    view.star5.Sprite = sheet1;
                    break;
                case 2:
                    view.star1.Sprite = sheet;
                    view.star2.Sprite = sheet;
                    view.star3.Sprite = sheet1;
                    view.star4.Sprite = sheet1;
                    view.star5.Sprite = sheet1;
                    break;
                case 3:
                    view.star1.Sprite = sheet;
                    view.star2.Sprite = sheet;
                    view.star3.Sprite = sheet;
                    view.star4.Sprite = sheet1;
                    view.star5.Sprite = sheet1;
                    break;
                case 4:
                    view.star1.Sprite = sheet;
                    view.star2.Sprite = sheet;
                    view.star3.Sprite = sheet;
                    view.star4.Sprite = sheet;
                    view.star5.Sprite = sheet1;
                    break;
            }
        }
        // An empty or null nickname falls back to the base table name. The same row also feeds the
        // create branch below.
        var animalbasedata = ResolvingCSV.GetAnimalBaseByID(animal.animalId);
        if (animal.nickName == "" || animal.nickName == null)
        {
            view.fetterName.Text = animalbasedata.name;
        }
        if (create)
        {
            //左侧宠物
            if (view.pit1 != null)
                view.pit1.Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", "pit_" + animalbasedata.type[0]);
            // Each pit gets a base sprite by first type and a looping sprite animation of the
            // model, played with 128. Any animation already on the child image is stopped and
            // disposed first, so the new pet's animation replaces the old one.
            var str1 = ElementAsset.FindSprites("pictures.unity3d", animalbasedata.model);
            (view.pit1.GetChild(0) as HImage).FindSpritesAni()?.Stop();
            (view.pit1.GetChild(0) as HImage).FindSpritesAni()?.Dispose();
            (view.pit1.GetChild(0) as HImage).Play(str1, 128, true);

            //右侧宠物
            if (view.epit1 != null)
                view.epit1.Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", "pit_" + animalbasedata.type[0]);
            // The right panel repeats the same setup on epit1.
            var str2 = ElementAsset.FindSprites("pictures.unity3d", animalbasedata.model);
            (view.epit1.GetChild(0) as HImage).FindSpritesAni()?.Stop();
            (view.epit1.GetChild(0) as HImage).FindSpritesAni()?.Dispose();
            (view.epit1.GetChild(0) as HImage).Play(str2, 128, true);
            //技能
            if (animalbasedata != null)
            {
                // Skill ids from skill1, skill2 and skill3 are resolved in that order, and ids
                // with no table entry are skipped. Only the first four skills found are drawn.
                List<skillData> skillDatas = new List<skillData>();
                if (animalbasedata.skill1 != null)
                {
                    for (var i = 0; i < animalbasedata.skill1.Length; i++)
                    {
                        var op = ResolvingCSV.GetSkillDataByID(animalbasedata.skill1[i]);
                        if (op != null)
                        {
                            skillDatas.Add(op);
                        }
                    }
                }
                if (animalbasedata.skill2 != null)
                {
                    for (var i = 0; i < animalbasedata.skill2.Length; i++)
                    {
                        var op = ResolvingCSV.GetSkillDataByID(animalbasedata.skill2[i]);
                        if (op != null)
                        {
                            skillDatas.Add(op);
                        }
                    }
                }
                if (animalbasedata.skill3 != null)
                {
                    for (var i = 0; i < animalbasedata.skill3.Length; i++)
                    {
                        var op = ResolvingCSV.GetSkillDataByID(animalbasedata.skill3[i]);
                        if (op != null)
                        {
                            skillDatas.Add(op);
                        }
                    }
                }

                // All eight slots are first cleared to empty text, grey colors[16] and no click
                // handler. This keeps unused slots blank when a pet has fewer skills than the one
                // shown before.
                view.fskill1Text.Text = "";
                view.fskill2Text.Text = "";
                view.fskill3Text.Text = "";
                view.fskill4Text.Text = "";
                view.eskill1Text.Text = "";
                view.eskill2Text.Text = "";
                view.eskill3Text.Text = "";
                view.eskill4Text.Text = "";

                view.fskill1.Context.MainColor = colors[16];
                view.fskill2.Context.MainColor = colors[16];
                view.fskill3.Context.MainColor = colors[16];
                view.fskill4.Context.MainColor = colors[16];
                view.eskill1.Context.MainColor = colors[16];
                view.eskill2.Context.MainColor = colors[16];
                view.eskill3.Context.MainColor = colors[16];
                view.eskill4.Context.MainColor = colors[16];

                view.fskill1.Click = null;
                view.fskill2.Click = null;
                view.fskill3.Click = null;
                view.fskill4.Click = null;
                view.eskill1.Click = null;
                view.eskill2.Click = null;
                view.eskill3.Click = null;
                view.eskill4.Click = null;
                //绘制技能
                for (var i = 0; i < skillDatas.Count; i++)
                {
                    // A slot's colour is race − 1 when race is at least 1, otherwise grey
                    // colors[16]. For example, race 5 uses colors[4] and race 0 uses colors[16].
                    // Clicking a slot opens a SkillDetailWindow with that slot's DataContext.
                    if (i == 0)
                    {
                        view.fskill1Text.Text = skillDatas[i].name;
                        view.eskill1Text.Text = skillDatas[i].name;
                        view.fskill1.Context.MainColor = colors[skillDatas[i].race - 1 >= 0 ? skillDatas[i].race - 1 : 16];
                        view.eskill1.Context.MainColor = colors[skillDatas[i].race - 1 >= 0 ? skillDatas[i].race - 1 : 16];
                        view.fskill1.DataContext = skillDatas[i];
                        view.fskill1.Click = (oo, ee) =>
                        {
                            new SkillDetailWindow().Initial(Main, this, view.fskill1.DataContext);
                        };
                        view.eskill1.DataContext = skillDatas[i];
                        view.eskill1.Click = (oo, ee) =>
                        {
                            new SkillDetailWindow().Initial(Main, this, view.eskill1.DataContext);
                        };
                    }
                    else if (i == 1)
                    {
                        view.fskill2Text.Text = skillDatas[i].name;
                        view.eskill2Text.Text = skillDatas[i].name;
                        view.fskill2.Context.MainColor = colors[skillDatas[i].race - 1 >= 0 ? skillDatas[i].race - 1 : 16];
                        view.eskill2.Context.MainColor = colors[skillDatas[i].race - 1 >= 0 ? skillDatas[i].race - 1 : 16];
                        view.fskill2.DataContext = skillDatas[i];
                        view.fskill2.Click = (oo, ee) =>
                        {
                            new SkillDetailWindow().Initial(Main, this, view.fskill2.DataContext);
                        };
                        view.eskill2.DataContext = skillDatas[i];
                        view.eskill2.Click = (oo, ee) =>
                        {
                            new SkillDetailWindow().Initial(Main, this, view.eskill2.DataContext);
                        };
                    }
                    else if (i == 2)
                    {
                        view.fskill3Text.Text = skillDatas[i].name;
                        view.eskill3Text.Text = skillDatas[i].name;
                        view.fskill3.Context.MainColor = colors[skillDatas[i].race - 1 >= 0 ? skillDatas[i].race - 1 : 16];
                        view.eskill3.Context.MainColor = colors[skillDatas[i].race - 1 >= 0 ? skillDatas[i].race - 1 : 16];
                        view.fskill3.DataContext = skillDatas[i];
                        view.fskill3.Click = (oo, ee) =>
                        {
                            new SkillDetailWindow().Initial(Main, this, view.fskill3.DataContext);
                        };
                        view.eskill3.DataContext = skillDatas[i];
                        view.eskill3.Click = (oo, ee) =>
                        {
                            new SkillDetailWindow().Initial(Main, this, view.eskill3.DataContext);
                        };
                    }
                    else if (i == 3)
                    {
                        view.fskill4Text.Text = skillDatas[i].name;
                        view.eskill4Text.Text = skillDatas[i].name;
                        view.fskill4.Context.MainColor = colors[skillDatas[i].race - 1 >= 0 ? skillDatas[i].race - 1 : 16];
                        view.eskill4.Context.MainColor = colors[skillDatas[i].race - 1 >= 0 ? skillDatas[i].race - 1 : 16];
                        view.fskill4.DataContext = skillDatas[i];
                        view.fskill4.Click = (oo, ee) =>
                        {
                            new SkillDetailWindow().Initial(Main, this, view.fskill4.DataContext);
                        };
                        view.eskill4.DataContext = skillDatas[i];
                        view.eskill4.Click = (oo, ee) =>
                        {
                            new SkillDetailWindow().Initial(Main, this, view.eskill4.DataContext);
                        };
                    }
                }
            }
            // Shows up to two element icons, one per entry of type. A third type is ignored, and a
            // missing second type leaves fetter2 hidden.
            view.fetter1.activeSelf = false;
            view.fetter2.activeSelf = false;

            for (int i = 0; i < animalbasedata.type.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        view.fetter1.Sprite = ElementAsset.FindSprite("pictures.unity3d", "属性图标", animalbasedata.type[i].ToString());
                        view.fetter1.activeSelf = true;
                        break;
                    case 1:
                        view.fetter2.Sprite = ElementAsset.FindSprite("pictures.unity3d", "属性图标", animalbasedata.type[i].ToString());
                        view.fetter2.activeSelf = true;
                        break;
                }
            }
        }

        // At or above maxStar, the star-up control is cleared and the stars and badge are forced
        // to the full look, overriding what the switches above set.
        if (animalStar.maxStar <= animal.starLevel)
        {
            view.levelText.Text = $"max";
            view.levelexp.FillAmount = 1;
            view.level.Click = null;
            sheet = ElementAsset.FindSprite("pictures.unity3d", "羁绊", "羁绊_7");
            view.star1.Sprite = sheet;
            view.star2.Sprite = sheet;
            view.star3.Sprite = sheet;
            view.star4.Sprite = sheet;
            view.star5.Sprite = sheet;
            view.max.activeSelf = true;
            view.max.Sprite = ElementAsset.FindSprite("pictures.unity3d", "羁绊", "羁绊_6");
        }
        else
        {
            // Progress is haveCount/cost as a float: 3 of 10 gives 0.3. The star-up button is
            // armed only when the fill reaches 1, and it then sends request 1026 with the pet id
            // captured in the closure.
            view.levelText.Text = $"{animal.haveCount}/{animal.cost}";
            view.levelexp.FillAmount = (float)animal.haveCount / animal.cost;
            if (view.levelexp.FillAmount >= 1)
            {
                view.level.Click = (o, e) =>
                    {
                        Debug.Log("请求提升羁绊");
                        RequestLevelSatr req = new RequestLevelSatr();
                        req.id = 1026;
                        req.ver = "0.01";
                        req.data = new LevelSatr();
                        req.data.id = animal.id;
                        TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(req));
                    };
            }
            else
            {
                view.level.Click = null;
            }
        }
    }
    /// <summary>
    /// The last 2052 pet message, read by the rename handlers and passed to the equipment window.
    /// </summary>
    ReceiveMagicalAnimal magani;
    /// <summary>
    /// The last 2045 equipment message. It is null until one arrives, and then a new equipment
    /// window gets no slot data.
    /// </summary>
    ReceiveEquipAttribute attribute;
    /// <summary>
    /// Replaced on each slot click. Update calls and codes 2045, 2046 and 2051 go to whichever
    /// window was created last.
    /// </summary>
    EquipmentWindow equipmentWindow;
    /// <summary>
    /// 刷新装备信息
    /// </summary>
    void RefreshEquipAttribute()
    {
        // All six icons are reset to the empty sprite first, so slots missing from the list show
        // as empty. Each entry's value is parsed from JSON as an EquipTable, and its id looks up
        // an item row whose icon picks the sprite. The sprite is placed by position 1–6; other
        // positions are ignored, and a later entry with the same position wins.
        var li = attribute.data.list;
        Sprite sp1 = ElementAsset.FindSprite("pictures.unity3d", "空", "空");
        view.Equipment1icon.Sprite = sp1;
        view.Equipment2icon.Sprite = sp1;
        view.Equipment3icon.Sprite = sp1;
        view.Equipment4icon.Sprite = sp1;
        view.Equipment5icon.Sprite = sp1;
        view.Equipment6icon.Sprite = sp1;
        for (int i = 0; i < li.Count; i++)
        {
            EquipTable table = LitJson.JsonMapper.ToObject<EquipTable>(li[i].value);
            CSV csv = ResolvingCSV.ItemTableDataByID(table.id);
            Sprite spr = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(csv.icon), csv.icon);
            switch (li[i].position)
            {
                case 1:
                    view.Equipment1icon.Sprite = spr;
                    break;
                case 2:
                    view.Equipment2icon.Sprite = spr;
                    break;
                case 3:
                    view.Equipment3icon.Sprite = spr;
                    break;
                case 4:
                    view.Equipment4icon.Sprite = spr;
                    break;
                case 5:
                    view.Equipment5icon.Sprite = spr;
                    break;
                case 6:
                    view.Equipment6icon.Sprite = spr;
                    break;
            }
        }
    }
    /// <summary>
    /// 提升等级
    /// </summary>
    /// <param name="user"></param>
    /// <param name="action"></param>
    void UpLevelBtn(UserEvent user, UserAction action)
    {
    }
    #endregion
    public override void Hide()
    {
        // After the base hide, both pit animations are stopped and disposed. Show does not restart
        // them; only a redraw with create true plays them again.
        base.Hide();
        (view.pit1.GetChild(0) as HImage).FindSpritesAni()?.Stop();
        (view.pit1.GetChild(0) as HImage).FindSpritesAni()?.Dispose();
        (view.epit1.GetChild(0) as HImage).FindSpritesAni()?.Stop();
        (view.epit1.GetChild(0) as HImage).FindSpritesAni()?.Dispose();
    }
    /// <summary>
    /// Holds the elements returned by LoadUI&lt;View&gt;. Fields prefixed fetter or f belong to the
    /// bond panel, and e-prefixed ones belong to the equipment panel.
    /// </summary>
    class View
    {
        //detail的panel
        public UIElement PetDetails;
        //equip的panel
        public UIElement Equipment;
        //关闭按钮
        public UserEvent close;
        //equip按钮
        public UserEvent Equip;
        //fetter按钮
        public UserEvent fetter;
        //equipment按钮
        public huqiang.UIEvent.UserEvent Equipment1;
        /// <summary>
        /// Each slot's element name must end in its digit, 1–6, which OpenEquipmentWindow parses.
        /// </summary>
        public huqiang.UIEvent.UserEvent Equipment2;
        public huqiang.UIEvent.UserEvent Equipment3;
        public huqiang.UIEvent.UserEvent Equipment4;
        public huqiang.UIEvent.UserEvent Equipment5;
        public huqiang.UIEvent.UserEvent Equipment6;

        public HText quality;

        public HImage pit1;
        public HImage fetter1;
        public HImage fetter2;
        public InputBox rename;
        public HText fetterName;
        public HImage fetterAttributes;
        public HText fetterhp;
        public HText fetterspeed;
        public HText fetteratk;
        public HText fetterDAtc;
        public HText fetterdef;
        public HText fetterddef;
        //skilldata
        public UserEvent fskill1;
        public UserEvent fskill2;
        public UserEvent fskill3;
        public UserEvent fskill4;
        public HText fskill1Text;
        public HText fskill2Text;
        public HText fskill3Text;
        public HText fskill4Text;
        //技能参数
        //绘制进度条及滑动条
        public HImage max;
        public UserEvent level;
        /// <summary>
        /// Fill bar for haveCount/cost, set to 1 at max stars.
        /// </summary>
        public HImage levelexp;
        public HText levelText;
        public HImage star1;
        public HImage star2;
        public HImage star3;
        public HImage star4;
        public HImage star5;

        //right
        public HImage epit1;
        public HText ehp;
        public HText espeed;
        public HText eatk;
        public HText eDAtc;
        public HText edef;
        public HText eddef;
        //skilldata
        public UserEvent eskill1;
        public UserEvent eskill2;
        public UserEvent eskill3;
        public UserEvent eskill4;
        public HText eskill1Text;
        public HText eskill2Text;
        public HText eskill3Text;
        public HText eskill4Text;
        //技能参数
        public HImage Equipment1icon;
        public HImage Equipment2icon;
        public HImage Equipment3icon;
        public HImage Equipment4icon;
        public HImage Equipment5icon;
        public HImage Equipment6icon;
        //以上信息显隐
        public UIElement window;
        public HText goldText;
        public HText diamondText;
        public HText vitText;
        public UserEvent cheque;
        public UserEvent cash;
        public UserEvent vit;
        public HImage BG;

        /// <summary>
        /// Press target for the level tooltip lvInfo; lvbg and lvexp fade in and out with it.
        /// </summary>
        public UserEvent LvClick;
        public HText lv;
        public HText lvexp;
        public UIElement lvInfo;
        public HImage lvprogress;
        public HImage lvbg;

        /// <summary>
        /// Opens a SetingWindow on click.
        /// </summary>
        public UserEvent steeing;


    }


}
