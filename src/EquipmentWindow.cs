/*
 * Shows one equipment slot of a pet in a pop-up: the item worn in that slot, every owned item that
 * fits the slot, and stat lines for the worn item and for the highlighted one. Other code feeds it
 * through Cmd: "pos" sets the slot, "Ani" sets the pet, and "OPEN" supplies the equipment data
 * that fills the lists. The replace and remove buttons send JSON requests over the TCP socket. The
 * panel changes only when Cmd later gets "REPLACE_EQUIP" or "REMOVE_EQUIP", which also requests
 * the pet again. The header shows currencies and a level badge whose detail panel animates in
 * while pressed, and Update scrolls the background.
 */
using System.Collections.Generic;
using HGUIDemo;
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIComposite;
using huqiang.UIEvent;
using huqiang.UIModel;
using LitJson;
using UnityEngine;

public class EquipmentWindow : PopWindow
{
    /// <summary>
    /// Widgets that LoadUI binds from the "EquipmentWindow" layout in "baseUI"; Initial must run
    /// before any other member touches view.
    /// </summary>
    class View
    {
        public ScrollY EquipScrollY;
        
        public ScrollY EquipA;                                 //拥有的装备属性列表 
        public ScrollY EquipB;              //选中的装备

        public UserEvent close;
        public UserEvent disboard;
        public UserEvent replace;
        public HImage icon;                  //选择的装备ICON
        public HText EquipName;              //选择的装备名称
        public HText fighting;               //选择的装备战力
        public HText selectName;             //列表名称

        public HText goldText;        //道具金币   子界面UI
        public HText diamondText;     //道具支票   子界面UI
        public HText vitText;         //道具钻石   子界面UI

        public UserEvent cheque;    //支票
        public UserEvent cash;       //金币
        public UserEvent vit;        //体力


        public HImage BG;

        public UserEvent LvClick;
        public HText lv;
        public HText lvexp;
        public UIElement lvInfo;
        public HImage lvprogress;
        public HImage lvbg;

        public UserEvent steeing;
    }

    /// <summary>
    /// One cell of EquipScrollY: a clickable icon, a pet head shown when the item is worn by a pet,
    /// and the selection frame.
    /// </summary>
    class ItemView
    {
        public UserEvent EquipIcon;
        public HImage peticon;
        public HImage selecteff;
    }

    /// <summary>
    /// One text line in EquipA or EquipB, filled by EquipViewUpdate.
    /// </summary>
    class EquipView
    {
        public HText tiptext;
    }
    View view;
    private PetDetailsWindow petDetailsWindow;
    /// <summary>
    /// Slot index set by the "pos" command; it filters both lists and is sent as position in the
    /// remove request.
    /// </summary>
    int pos;
    /// <summary>
    /// Item highlighted in EquipScrollY, first set when index 0 is drawn and then changed by
    /// clicks; the replace button does nothing while it is null.
    /// </summary>
    EquipAttribute selectRquip;                 //选中的装备                

    /// <summary>
    /// Cell whose frame is lit, kept so the next click can turn that frame off.
    /// </summary>
    ItemView selectItem;
    EquipAttribute putRquip;                    //穿上的装备

    /// <summary>
    /// Pet being equipped, set by the "Ani" command; its animal.id is the mid in every request, so
    /// it must be set before either button is used.
    /// </summary>
    ReceiveMagicalAnimal magani;

    ReceiveEquipAttribute receiveEquip;

    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui,obj);
        view = LoadUI<View>("baseUI", "EquipmentWindow");
        if (obj!=null)
        {
            petDetailsWindow = obj as PetDetailsWindow;
        }
        ReSize();
        view.steeing.Click = (o, e) =>
        {
            new SetingWindow().Initial(Main.parent, this);
        };

        // Closing also calls HideWindow(true) on the details window passed in as obj.
        view.close.Click = (o, e) =>
        {
            Hide();
            petDetailsWindow.HideWindow(true);

        };

        // Sends request 1046 with the pet id and the highlighted item's id; nothing on screen
        // changes until Cmd receives "REPLACE_EQUIP".
        view.replace.Click = (o, e) =>
        {
            UnityEngine.Debug.Log("请求穿戴装备");
            if (selectRquip == null)
            {
                return;
            }
            RequestREPLACE_EQUIP req = new RequestREPLACE_EQUIP();
            req.id = 1046;
            req.ver = "0.01";
            req.data = new REPLACE_EQUIP();
            req.data.mid = magani.data.animal.id;
            req.data.eid = selectRquip.id;
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(req));
        };

        // Sends request 1051 with the pet id and the slot, not an item id, so it acts on whatever
        // the pet wears in pos.
        view.disboard.Click = (o, e) =>
        {
            RequestREMOVE_EQUIP req = new RequestREMOVE_EQUIP();
            req.id = 1051;
            req.ver = "0.01";
            req.data = new REMOVE_EQUIP();
            req.data.mid = magani.data.animal.id;
            req.data.position = pos;
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(req));
        };

        ReUI();

        // The level detail panel stays hidden until LvClick is pressed.
        view.lvInfo.activeSelf = false;
        // On press the panel starts 50 units up and slides to zero. lvbg and the exp text fade
        // between colour values that differ only in their low byte.
        view.LvClick.PointerDown = (o, e) =>
          {
              view.lvInfo.localPosition = Vector3.up*50f;
              view.lvInfo.activeSelf = true;
              view.lvInfo.MoveTo(Vector3.zero, 200f);
              view.lvbg.MainColor = Extand.ToColor(0xc9c9c900);
              view.lvbg.ColorTo(Extand.ToColor(0xc9c9c9ff), 200f);

              view.lvexp.MainColor = Extand.ToColor(0);
              view.lvexp.ColorTo(Extand.ToColor(0xff), 200f);
              view.lvexp.shadowColor = Extand.ToColor(0xffffffff);

          };

        // Release plays the press animation backwards, and the callback hides the panel only once
        // the move has finished.
        view.LvClick.PointerUp = (o, e) =>
        {
            view.lvInfo.localPosition = Vector3.zero;
            view.lvInfo.MoveTo(Vector3.up * 50f, 200f, false, 0f,(oo)=> 
            {
                view.lvInfo.activeSelf = false;
            }, true);
            view.lvbg.MainColor = Extand.ToColor(0xc9c9c9ff);
            view.lvbg.ColorTo(Extand.ToColor(0xc9c9c900), 200f);

            view.lvexp.MainColor = Extand.ToColor(0xff);
            view.lvexp.ColorTo(Extand.ToColor(0), 200f);
            view.lvexp.shadowColor = Extand.ToColor(0xffffff00);

        };

        // Same as release, so the panel does not stay open when the pointer slides off the badge
        // while held.
        view.LvClick.PointerLeave = (o, e) =>
        {
            view.lvInfo.localPosition = Vector3.zero;
            view.lvInfo.MoveTo(Vector3.up * 50f, 200f, false, 0f, (oo) =>
            {
                view.lvInfo.activeSelf = false;
            }, true);
            view.lvbg.MainColor = Extand.ToColor(0xc9c9c9ff);
            view.lvbg.ColorTo(Extand.ToColor(0xc9c9c900), 200f);

            view.lvexp.MainColor = Extand.ToColor(0xff);
            view.lvexp.ColorTo(Extand.ToColor(0), 200f);
            view.lvexp.shadowColor = Extand.ToColor(0xffffff00);

        };

        InitLevel();
    }

    /// <summary>
    /// Reopening refreshes currencies and level, since these may have changed while the window was
    /// hidden.
    /// </summary>
    public override void Show(object obj = null)
    {
        base.Show(obj);
        ReUI();
        InitLevel();
    }

    void InitLevel()
    {
        UserInfo.AccountData data = UserInfo.Instance.userData.data.accountData;
        view.lv.Text = data.level.ToString();
        // For example, exp 30 and totalExp 120 show "Exp: 30/120".
        view.lvexp.Text = string.Format("Exp: {0}/{1}", data.exp, data.totalExp);
        view.lvprogress.FillAmount = data.exp / data.totalExp;
    }

    public void ReUI()
    {
        view.diamondText.Text = UserInfo.Instance.userData.data.accountData.diamond.ToString();
        view.goldText.Text = UserInfo.Instance.userData.data.accountData.gold.ToString();
        int spirit = UserInfo.Instance.userData.data.accountData.spirit;
        // Values above 1000 show in thousands with one decimal: 1500 gives "1.5K/999", while 1000
        // itself stays "1000/999".
        view.vitText.Text = string.Format("{0}/999", spirit > 1000 ? string.Format("{0}K", (spirit / 1000f).ToString("F1")) : spirit.ToString());

        InitLevel();

        view.steeing.Click = (o, e) =>
        {
            new SetingWindow().Initial(Main.parent, this);
        };
    }

    public override void Update(float time)
    {
        base.Update(time);
        // Both UV offsets grow by time times 0.00025, so the texture drifts diagonally; with time
        // 1000 a frame moves it 0.25. ReSized applies the new rect.
        view.BG.uvrect.x += time * 0.00025f;
        view.BG.uvrect.y += time * 0.00025f;
        view.BG.ReSized();
    }

    public override bool ChangeLanguage()
    {
        return base.ChangeLanguage();
    }

    public override void Cmd(DataBuffer dat)
    {
        base.Cmd(dat);
    }

    public override void Cmd(string cmd, object dat)
    {
        base.Cmd(cmd, dat);

        switch (cmd)
        {
            case "pos":
                // dat must be a boxed int, or the unboxing cast throws.
                pos = (int)dat;
                break;
            case "Ani":
                // The as casts give null when dat has another type.
                magani = dat as ReceiveMagicalAnimal;
                break;
            case "OPEN":
                receiveEquip = dat as ReceiveEquipAttribute;
                Debug.Log("刷新+++++++++");
                // Rebuilds both lists; pos must already be set or the filter uses the old slot.
                InitEquipScrollY(receiveEquip);
                break;

            case "REPLACE_EQUIP":
                // Asks for the pet again with request 1045 so its data reflect the new item.
                RequestGET_MAGICAL_ANIMAL req_REPLACE_EQUIP = new RequestGET_MAGICAL_ANIMAL();
                req_REPLACE_EQUIP.id = 1045;
                req_REPLACE_EQUIP.ver = "0.01";
                req_REPLACE_EQUIP.data = new RPetID();
                req_REPLACE_EQUIP.data.mid = magani.data.animal.id;
                TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(req_REPLACE_EQUIP));

                BGMAudioManagerEx.PlayOther("装备拆装.mp3");
                Debug.Log("接收穿戴装备");
                // This relies on selectRquip still being the item sent in the replace request. Its
                // JSON value gives the name and id, and the id gives the CSV row for the icon.
                putRquip = selectRquip;
                EquipTable equipTable = JsonMapper.ToObject<EquipTable>(selectRquip.value);
                CSV csv = ResolvingCSV.ItemTableDataByID(equipTable.id);
                view.EquipName.Text = equipTable.name;
                view.fighting.Text = "0";
                view.icon.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(csv.icon), csv.icon);
                // The worn-item stat list now shows the new item's lines.
                REPLACE_EQUIP(view.EquipA, equipTable);

                //更换了装备后 刷新显示当前宠物头像
                AnimalBaseData a = ResolvingCSV.GetAnimalBaseByID(magani.data.animal.animalId);
                // The selected cell shows this pet's head, marking the item as worn by it.
                selectItem.peticon.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(a.icon), a.icon);

                break;
            case "REMOVE_EQUIP"://拆除装备
                RequestGET_MAGICAL_ANIMAL req_GET_MAGICAL_ANIMAL = new RequestGET_MAGICAL_ANIMAL();
                req_GET_MAGICAL_ANIMAL.id = 1045;
                req_GET_MAGICAL_ANIMAL.ver = "0.01";
                req_GET_MAGICAL_ANIMAL.data = new RPetID();
                req_GET_MAGICAL_ANIMAL.data.mid = magani.data.animal.id;
                TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(req_GET_MAGICAL_ANIMAL));

                BGMAudioManagerEx.PlayOther("装备拆装.mp3");
                
                // Resets the worn panel to the same empty state InitEquipScrollY starts from.
                view.EquipName.Text = "无";
                view.fighting.Text = "0";
                view.icon.Sprite = ElementAsset.FindSprite("pictures.unity3d", "空", "空");
                view.EquipA.BindingData = null;
                view.EquipA.Refresh();

                //更换了装备后 刷新显示当前宠物头像
                AnimalBaseData aa = ResolvingCSV.GetAnimalBaseByID(magani.data.animal.animalId);
                selectItem.peticon.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(aa.icon), aa.icon);
               
                break;         


            default:
                break;
        }
    }

    /// <summary>
    /// Builds one text line for each stat above zero, always in this fixed order, then binds the
    /// list to scroll. An item with no positive stat gives an empty list.
    /// </summary>
    private void REPLACE_EQUIP(ScrollY scroll, EquipTable equipTable)
    {
        List<string> equips = new List<string>();
        if (equipTable.atk > 0)
        {
            equips.Add(string.Format("攻击+{0}",equipTable.atk));
        }
        if (equipTable.spAtk > 0)
        {
            equips.Add(string.Format("特攻+{0}", equipTable.spAtk));
        }
        if (equipTable.hp > 0)
        {
            equips.Add(string.Format("血量+{0}",equipTable.hp));
        }
        if (equipTable.def>0)
        {
            equips.Add(string.Format("防御+{0}",equipTable.def));
        }
        if (equipTable.magicDef>0)
        {
            equips.Add(string.Format("特防+{0}", equipTable.magicDef));
        }
        if (equipTable.speed>0)
        {
            equips.Add(string.Format("速度+{0}",equipTable.speed));
        }
        if (equipTable.crit>0)
        {
            // Rate stats are stored as fractions and shown times 100, so crit 0.15 becomes "15%".
            equips.Add(string.Format("暴击率增加{0}%",equipTable.crit*100f));
        }
        if (equipTable.critDmg>0)
        {
            equips.Add(string.Format("暴击伤害增加+{0}%",equipTable.critDmg*100f));
        }
        if (equipTable.resistCrit > 0)
        {
            equips.Add(string.Format("抗暴击率增加{0}%", equipTable.resistCrit * 100f));
        }
        if (equipTable.resistCritdmg > 0)
        {
            equips.Add(string.Format("暴击免伤增加{0}%", equipTable.resistCritdmg * 100f));
        }
        if (equipTable.dmgUp > 0)
        {
            equips.Add(string.Format("伤害增加{0}%", equipTable.dmgUp * 100f));
        }
        if (equipTable.dmgResistup > 0)
        {
            equips.Add(string.Format("伤害减免{0}%", equipTable.dmgResistup * 100f));
        }
        if (equipTable.resistance > 0)
        {
            equips.Add(string.Format("抵抗{0}%", equipTable.resistance * 100f));
        }
        if (equipTable.hit > 0)
        {
            equips.Add(string.Format("命中{0}%", equipTable.hit * 100f));
        }
        // The binding and the item callback must both be set before Refresh draws the cells.
        scroll.BindingData = equips;
        scroll.SetItemUpdate<EquipView, string>(EquipViewUpdate);
        scroll.Refresh();
    }

    /// <summary>
    /// 装备的属性
    /// </summary>
    /// <param name="attribute"></param>
    private void InitEquipScrollY(ReceiveEquipAttribute attribute)
    {
        // Clears the worn panel first, so a slot with nothing worn shows empty.
        view.EquipName.Text = "无";
        view.fighting.Text = "0";
        view.icon.Sprite = ElementAsset.FindSprite("pictures.unity3d", "空", "空");
        view.EquipA.BindingData = null;
        view.EquipA.Refresh();
        EquipTable equipTable1;
        // Each worn item in the slot overwrites the panel, so if several share pos the last one
        // wins. This path takes the name from the CSV row, not from the JSON.
        foreach (var item in attribute.data.list)
        {
            if (item.position == pos)
            {
                putRquip = item;
                equipTable1 = JsonMapper.ToObject<EquipTable>(item.value);
                CSV csv = ResolvingCSV.ItemTableDataByID(equipTable1.id);
                REPLACE_EQUIP(view.EquipA, equipTable1);
                view.icon.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(csv.icon), csv.icon);
                view.EquipName.Text = csv.name;
            }
        }

        List<EquipAttribute> mequips = new List<EquipAttribute>();
        // allList is every owned item; only those for this slot go into EquipScrollY.
        foreach (var item in attribute.data.allList)
        {
            if (item.position == pos)
            {
                mequips.Add(item);
            }
        }
        view.EquipScrollY.BindingData = mequips;
        view.EquipScrollY.SetItemUpdate<ItemView, EquipAttribute>(ItemUpdate);
        view.EquipScrollY.Refresh();
    }

    /// <summary>
    /// Called for each drawn cell. The cell at index 0 becomes the selection and fills EquipB, so
    /// every refresh resets the highlight to the first item.
    /// </summary>
    private void ItemUpdate(ItemView item, EquipAttribute equip, int index)
    {
        //设置icon
        EquipTable equipTable1 = JsonMapper.ToObject<EquipTable>(equip.value);
        CSV csv = ResolvingCSV.ItemTableDataByID(equipTable1.id);
        Sprite icon = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(csv.icon), csv.icon);
        (item.EquipIcon.Context as HImage).Sprite = icon;

        // Clears the frame on every cell so that only index 0 starts lit.
        item.selecteff.activeSelf = false;
        if (index == 0)
        {
            item.selecteff.activeSelf = true;//设置选中框
            selectRquip = equip;//选中的装备
            selectItem = item;
            REPLACE_EQUIP(view.EquipB, equipTable1);
            view.selectName.Text = csv.name;
        }

        // mid 0 marks an item no pet wears. Otherwise the head comes from monsterId.
        if (equip.mid == 0)
        {//为0隐藏头像
            item.peticon.activeSelf = false;
        }
        else
        {//设置头像&&显示头像
            AnimalBaseData animalBaseData = ResolvingCSV.GetAnimalBaseByID(equip.monsterId);
            item.peticon.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(animalBaseData.icon), animalBaseData.icon);
            item.peticon.activeSelf = true;
        }

        // The handler captures equipTable1 and csv from this call, so the JSON is parsed once per
        // draw rather than once per click.
        item.EquipIcon.Click = (o, e) =>
        {
            //选中装备 EquipB显示装备属性值 取消上一个选中框
            REPLACE_EQUIP(view.EquipB, equipTable1);
            view.selectName.Text = csv.name;
            if (selectItem != null)
            {
                selectItem.selecteff.activeSelf = false;
            }
            //设置选中框  记录当前选中的装备
            item.selecteff.activeSelf = true;
            selectRquip = equip;
            selectItem = item;
        };
    }

    private void EquipViewUpdate(EquipView item, string equip, int index)
    {
        // Each stat string becomes the text of one line.
        item.tiptext.Text = equip;
    }
}
