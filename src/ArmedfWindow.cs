/*
 * Runs the lineup screen, where the player places up to five of their creatures into numbered pits
 * and edits the team that is sent back to the server. Clicking a bag row sets curSelectItem and
 * magicalAnimalMsg, and clicking a pit sets selectPit and selectPitset; whichever comes second
 * calls TestSelect, which places, swaps or removes entries in gos and writes the change into the
 * team through GoinId. Server replies arrive through Cmd(int, object), and the window field
 * decides which panel gets the pet-data reply 2052. Holding a bag icon long enough in Update opens
 * the pet details window. CloseClick checks the lineup, and CloseWindow then restores the camera,
 * destroys placed objects and sends the team.
 */
using HGUIDemo;
using huqiang;
using huqiang.Core.HGUI;
using huqiang.UIComposite;
using huqiang.UIEvent;
using huqiang.Data;
using huqiang.UIModel;
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.Universal;
using huqiang.Core;
/// <summary>
/// 布阵界面
/// </summary>
public class ArmedfWindow : PopWindow
{
    /// <summary>
    /// Public static hooks that any code can assign. They are invoked after the player's creature
    /// list (reply 2027) has been bound to the bag, and both are reset to null whenever pet data
    /// (reply 2052) arrives.
    /// </summary>
    public static Action FightLevelBtnCallback;       //养成回调
    public static Action FightEquipBtnCallback;        //装备回调
    View view;       //布阵界面视图
    /// <summary>
    /// Bag row the player last pressed. While it is set, clicking a pit places that creature at
    /// once instead of only highlighting the pit.
    /// </summary>
    ItemView curSelectItem;      //当前选中物品
    /// <summary>
    /// Creature data of the last pressed bag row. TestSelect reads it to know what to place and
    /// does nothing while it is null.
    /// </summary>
    MagicalAnimalMsg magicalAnimalMsg;      //精灵动物信息
    /// <summary>
    /// Pit clicked while no creature was selected, waiting for a creature to be pressed. It is null
    /// when no pit is waiting; TestSelect dereferences it, so callers must set it first.
    /// </summary>
    public UserEvent selectPit;     //选择坑位
    /// <summary>
    /// Highlight image of the waiting pit. It is hidden again when another pit is clicked or when a
    /// creature is placed.
    /// </summary>
    public HImage selectPitEff;       //选择坑位特效选择
    /// <summary>
    /// Zero-based slot index of the chosen pit, 0 to 4. It matches UpGameObject.set and is used
    /// directly as the index into a team's ids list.
    /// </summary>
    int selectPitset;     //选择坑位顺序
    /// <summary>
    /// Bag index whose row is drawn highlighted and whose details are requested when rows are
    /// rebuilt. It starts at 1 because row 0 is the empty "remove" placeholder, so the first real
    /// creature is shown on open.
    /// </summary>
    public int curindex = 1;     //当前顺序
    /// <summary>
    /// Compared with Team.indexNum in GoinId to choose which team gets edited; the field default of
    /// 0 selects the team whose indexNum is 0.
    /// </summary>
    public int num;
    public ReceiveTeam teams;     //编队列表
    public ReceiveGET_MY_ANIMAL animals;      //动物列表
    /// <summary>
    /// Icon currently held down. Update counts hold time only while this is non-null; PointerUp and
    /// Drag clear it.
    /// </summary>
    UserEvent longIcon=null;       //长按
    /// <summary>
    /// Accumulated hold time, compared against 1000 in Update and reset to 0 on release, drag or
    /// trigger.
    /// </summary>
    float longtime;        //长按时间
    /// <summary>
    /// Creature under the held icon, used for the details requests when the hold completes.
    /// </summary>
    MagicalAnimalMsg longani;      //长按动物信息
    /// <summary>
    /// Creature whose details were opened by the last completed long press; UpLongAni re-requests
    /// its data after reply 2045.
    /// </summary>
    MagicalAnimalMsg Uplongani;     //长按动物

    /// <summary>
    /// One entry per occupied pit, linking the slot index to the creature data and bag row placed
    /// there. TestSelect and the pit upgrade buttons search it by slot; CloseWindow empties it.
    /// </summary>
    List<UpGameObject> gos = new List<UpGameObject>();       //动物列表
    /// <summary>
    /// Items queued for a pit upgrade. Each one's animalItemId is added to addexp when queued and
    /// subtracted when it is removed or the list is cleared.
    /// </summary>
    public List<ItemBase> itemBases = new List<ItemBase>();    //道具列表
    /// <summary>
    /// Item given by SetItemBase; the next AddItemBase command first removes the queued entry that
    /// matches it.
    /// </summary>
    ItemBase upItem = new ItemBase();        //道具基础信息
    PetDetailsWindow petDetailsWindow;       //宠物详情界面
    PitLevelWindow pitLevelWindow;      //坑位升级界面
    /// <summary>
    /// Only assigned through the "levelData" string command.
    /// </summary>
    SceneTable levelData;            //默认为空 场景数据表
    /// <summary>
    /// Camera orthographic size saved when team data (2043) arrives, so CloseWindow can put it
    /// back.
    /// </summary>
    float camersize;          //相机大小
    /// <summary>
    /// Seventeen shared colours filled by InitColor. Entries 0 to 15 are picked with a type or race
    /// value minus one, and entry 16 is the fallback used for empty skill slots and races below 1.
    /// </summary>
    public static Color[] colors = new Color[17];     //属性颜色
    /// <summary>
    /// 布阵窗口类型
    /// </summary>
    enum windowType
    {
        ArmedfWindow,      //布阵界面
        PetDetailsWindow,     //宠物详情界面
        PitLevelWindow,     //坑位升级界面
    }
    windowType window;       //窗口类型
    /// <summary>
    /// Pit list from reply 2017. Each pit's seat is 1-based, unlike the 0-based slot index. The pit
    /// upgrade buttons read it directly, so it must arrive before one is pressed.
    /// </summary>
    ReceivePitDataList PitDataList=null;      //坑位列表
    /// <summary>
    /// Id of the pit being upgraded, handed to PitLevelWindow together with the 2052 reply.
    /// </summary>
    int pit;          //坑位
    /// <summary>
    /// Pit whose level label is rewritten when the upgrade reply 2018 arrives.
    /// </summary>
    UserEvent seat;     //座位        
    PitLevelICEWindow pitLevelICEWindow;        //冰淇淋升级界面
    REWarehouseData rEWarehouse;     //仓库冰淇淋列表
    /// <summary>
    /// Running total of the animalItemId values of queued items, passed to
    /// PitLevelWindow.RefreshPit after each change. For example, queuing items worth 10 and 20
    /// gives 30.
    /// </summary>
    int addexp;     //添加经验
    /// <summary>
    /// Builds the screen once: loads the layout, hides the creature animation of every pit, and
    /// wires settings, close, pit, navigation and level events. InitColor must run before any
    /// creature is shown, because stat and skill colours are read from the static colors array.
    /// </summary>
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "ArmedfWindow");    //加载视图

        // Child 3 of each pit is the image that plays the creature animation, child 2 is its level
        // text and child 0 its background; these indices are relied on throughout the class.
        view.pit1.Context.GetChild(3).activeSelf = false;
        view.pit2.Context.GetChild(3).activeSelf = false;
        view.pit3.Context.GetChild(3).activeSelf = false;
        view.pit4.Context.GetChild(3).activeSelf = false;
        view.pit5.Context.GetChild(3).activeSelf = false;
        //对应绑定设置项按钮
        view.steeing.Click = (o, e) =>
        {
            new SetingWindow().Initial(Main.parent, this);  //设置界面
        };
        //选择关闭按钮
        view.close.Click = (o, e) =>
        {
            CloseClick();
        };
        InitPitEvent();
        InitColor();
        ReUI();    //刷新UI
        Rename();  //重命名
        view.lvInfo.activeSelf = false;  //升级引导
        // Pressing the level area shows the info panel: it starts 50 units above, moves to zero
        // over 200, and its background and text colours fade to their shown values.
        view.LvClick.PointerDown = (o, e) =>  //引导
        {
            view.lvInfo.localPosition = Vector3.up * 50;
            view.lvInfo.activeSelf = true;
            AnimationExtand.MoveTo(view.lvInfo, Vector3.zero, 200);
            view.lvbg.MainColor = ((uint)3385444608).ToColor();
            AnimationExtand.ColorTo(view.lvbg, ((uint)3385444863).ToColor(), 200);
            view.lvexp.MainColor = ((uint)0)
                .ToColor();
            AnimationExtand.ColorTo(view.lvexp, ((uint)255).ToColor(), 200);
            view.lvexp.shadowColor = ((uint)4294967295).ToColor();
        };
        // Releasing reverses the press animation. The panel is deactivated only in the
        // move-completion callback, so it stays visible while it slides away.
        view.LvClick.PointerUp = (o, e) => {
            view.lvInfo.localPosition = Vector3.zero;
            AnimationExtand.MoveTo(view.lvInfo, Vector3.up * 50, 200, false, 0, (oo) => {
                view.lvInfo.activeSelf = false;
            });
            view.lvbg.MainColor = ((uint)3385444863).ToColor();
            AnimationExtand.ColorTo(view.lvbg, ((uint)3385444608).ToColor(), 200);
            view.lvexp.MainColor = ((uint)255).ToColor();
            AnimationExtand.ColorTo(view.lvexp, ((uint)0).ToColor(), 200);
            view.lvexp.shadowColor = ((uint)4294967040).ToColor();
        };
        //离开
        view.LvClick.PointerLeave = (O, e) => {
            view.lvInfo.localPosition = Vector3.zero;
            AnimationExtand.MoveTo(view.lvInfo, Vector3.up * 50, 200, false, 0, (o) => {
                view.lvInfo.activeSelf = false;
            });
            view.lvbg.MainColor = ((uint)3385444863).ToColor();
            AnimationExtand.ColorTo(view.lvbg, ((uint)3385444608).ToColor(), 200);
            view.lvexp.MainColor = ((uint)255).ToColor();
            AnimationExtand.ColorTo(view.lvexp, ((uint)0).ToColor(), 200);
            view.lvexp.shadowColor = ((uint)4294967040).ToColor();
        };

        InitLevel();     //初始化等级
    }
    /// <summary>
    /// Re-reads account values each time the window is shown again, because currency and experience
    /// may change while it is hidden, and hides the pit animations again.
    /// </summary>
    public override void Show(object obj = null)
    {
        base.Show(obj);
        InitLevel();    //初始化等级
        ReUI();    //刷新UI
        Rename();  //重命名

        view.pit1.Context.GetChild(3).activeSelf = false;
        view.pit2.Context.GetChild(3).activeSelf = false;
        view.pit3.Context.GetChild(3).activeSelf = false;
        view.pit4.Context.GetChild(3).activeSelf = false;
        view.pit5.Context.GetChild(3).activeSelf = false;
    }
    /// <summary>
    /// Fills the level, the experience text and the progress bar. The float cast keeps the division
    /// from truncating: exp 30 of totalExp 120 gives a fill of 0.25 instead of 0. A totalExp of 0
    /// gives a non-finite float.
    /// </summary>
    private void InitLevel()
    {
        view.lv.Text = UserInfo.Instance.userData.data.accountData.level.ToString();
        view.lvexp.Text = $"Exp: {UserInfo.Instance.userData.data.accountData.exp}/{UserInfo.Instance.userData.data.accountData.totalExp}";
        view.lvprogress.FillAmount = UserInfo.Instance.userData.data.accountData.exp / (float)UserInfo.Instance.userData.data.accountData.totalExp;
    }

    //换名初始化
    public void Rename()
    {
        Debug.Log("注册事件");
        view.rename.InputEvent.AutoColor = true;
        //让玩家输入一个名字
        view.rename.OnSubmit = (o) => {
            view.teamName.Text = o.InputString;
            // The request names the first team's id, with type 2 and index 0 fixed and the typed
            // text as the nickname.
            RequestUPDATE_NICK_NAME re = new RequestUPDATE_NICK_NAME();
            re.id = 1042;
            re.ver = "0.01";
            re.data = new ReUPDATE_NICK_NAME();
            re.data.id = teams.data.teamList[0].id;
            re.data.nickName = o.InputString;
            re.data.type = 2;
            re.data.index = 0;
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(re));
            Debug.Log(view.teamName.Text);
        };
        view.rename.OnDone = (o) => {
            view.teamName.Text = o.InputString;
            RequestUPDATE_NICK_NAME re = new RequestUPDATE_NICK_NAME();
            re.id = 1042;
            re.ver = "0.01";
            re.data = new ReUPDATE_NICK_NAME();
            re.data.id = teams.data.teamList[0].id;
            re.data.nickName = o.InputString;
            re.data.type = 2;
            re.data.index = 0;
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(re));
            Debug.Log(view.teamName.Text);
        };

        // Keeps the shown team name in step with every keystroke. GoinId copies this text into the
        // team it edits.
        view.rename.OnValueChanged = (o) => {
            view.teamName.Text = o.InputString;
        };
    }
    /// <summary>
    /// Refreshes the currency labels from the shared account data, then the level display.
    /// </summary>
    public void ReUI()
    {
        //切换UI
        view.diamondText.Text = $"{UserInfo.Instance.userData.data.accountData.diamond}";
        view.goldText.Text = $"{UserInfo.Instance.userData.data.accountData.gold}";
        int a = UserInfo.Instance.userData.data.accountData.spirit;
        // Values above 1000 show in thousands with one decimal: 1530 becomes "1.5K/999". Exactly
        // 1000 is not above the limit and shows "1000/999". The denominator is fixed text.
        view.vitText.Text = $"{(a>1000 ? $"{(a/1000f).ToString("F1")}K":a.ToString())}/999";
        InitLevel();   //初始化等级
    }

    //皮肤切换
    public void InitColor()
    {
        view.skill1.AutoColor = false;
        view.skill2.AutoColor = false;
        view.skill3.AutoColor = false;
        view.skill4.AutoColor = false;
         colors[0] = ((uint)3427417855).ToColor();
         colors[1] = ((uint)1552017151).ToColor();
         colors[2] = ((uint)1605519359).ToColor();
         colors[3] = ((uint)1724686079).ToColor();
         colors[4] = ((uint)2792834047).ToColor();
         colors[5] = ((uint)2813910527).ToColor();
         colors[6] = ((uint)4292165887).ToColor();
         colors[7] = ((uint)2246113535).ToColor();
         colors[8] = ((uint)2436706559).ToColor();
         colors[9] = ((uint)2438048767).ToColor();
         colors[10] = ((uint)14407167).ToColor();
         colors[11] = ((uint)2122219263).ToColor();
         colors[12] = ((uint)2488462591).ToColor();
         colors[13] = ((uint)3964857599).ToColor();
         colors[14] = ((uint)2846468607).ToColor();
         colors[15] = ((uint)2121557247).ToColor();
         colors[16] = ((uint)2155905279).ToColor();
    }
    /// <summary>
    /// Runs every frame: scrolls the background, forwards the frame to any child windows, and
    /// advances the long-press timer.
    /// </summary>
    public override void Update(float time)
    {
        base.Update(time);
        // Both UV offsets grow with elapsed time, so the background drifts diagonally at a rate
        // tied to the time value. A time of 16 moves it 0.004 in each axis.
        view.BG.uvrect.x += time * 0.00025f;
        view.BG.uvrect.y += time * 0.00025f;
        view.BG.ReSized();

        petDetailsWindow?.Update(time);
        pitLevelWindow?.Update(time);

        // longIcon is set by an icon's PointerDown and cleared by PointerUp or Drag, so the
        // threshold is reached only by holding still.
        if(longIcon != null)
        {
            longtime +=time;
            if(longtime >= 1000)
            {
                // On a completed hold, sends the pet-data request (1052) and the detail request
                // (1045) for the held creature, and routes the 2052 reply to the details window.
                window = windowType.PetDetailsWindow;
                RequestGET_MAGICAL_ANIMAL re = new RequestGET_MAGICAL_ANIMAL();
                re.id = 1052;
                re.ver = "0.01";
                re.data = new RPetID();
                re.data.mid = longani.id;
                TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(re));
                //精灵动物详情
                RequestGET_MAGICAL_ANIMAL er = new RequestGET_MAGICAL_ANIMAL();
                er.id = 1045;
                er.ver = "0.01";
                er.data = new RPetID();
                er.data.mid = longani.id;

                TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(er));
                // Remembers the creature for UpLongAni and clears all hold state, so the hold
                // fires once per press.
                Uplongani = longani;
                longIcon = null;
                longani = null;
                longtime = 0;
                // A new details window is created on each completed hold, replacing the previous
                // reference, and this screen's main view is hidden while it shows.
                petDetailsWindow = new PetDetailsWindow();
                petDetailsWindow.Initial(Main, this, this);
                HideWindow(false);
            }
        }
    }

    //初始化背包
    private void InitPetBag()
    {
        TaskManagger.Instance.Cmd(703);
        if (animals != null)
        {
            List<MagicalAnimalMsg> list = new List<MagicalAnimalMsg>();
            var aiml = new MagicalAnimalMsg();
            list.Add(aiml);
            list.AddRange(animals.data.list);
            view.petBag.BindingData = list;
            view.petBag.SetItemUpdate<ItemView, MagicalAnimalMsg>(ItemUpdate, true);
            view.petBag.Refresh();
        }
    }


    //item初始化
    private void ItemUpdate(ItemView item, MagicalAnimalMsg data, int index)
    {
        item.into.activeSelf = false;
        // Row 0 is the placeholder. Clicking it while a pit is waiting empties that pit.
        if (index == 0)
        {
            //icon图片
            (item.icon.Context as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "fragmentUI", "fragmentUI_1");
            item.icon.Click = (o, e) =>
            {
                if(selectPit != null)
                {
                    BGMAudioManagerEx.PlayOther("上阵下阵.mp3");
                    if (selectPit != null)
                    {
                        (selectPit.Context.GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", $"pit_0");
                    }

                    // Searches for the creature placed in the waiting pit. If one is found, its
                    // team slot is cleared to 0 through GoinId, its animation is stopped and
                    // hidden, its object is destroyed, its row is unmarked and its entry is
                    // removed. If the pit is empty, only the background reset above happens and
                    // the pit stays selected.
                    for (int i = 0; i < gos.Count; i++)
                    {
                        if (gos[i].set == selectPitset)
                        {
                            selectPitEff.activeSelf = false;
                            GoinId(selectPitset, 0);
                            (selectPit.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
                            (selectPit.Context.GetChild(3) as HImage).activeSelf = false;
                            UnityEngine.Object.DestroyImmediate(gos[i].go);
                            gos[i].Item.into.activeSelf = false;
                            selectPit = null;
                            gos.RemoveAt(i);
                            return;
                        }
                    }
                }
           
            };
            item.select.activeSelf = false;
        }
        else
        {
            // Links each placed creature to the row now showing it and marks the row as placed.
            // TestSelect later reads Item from these entries.
            for (int i = 0;i < gos.Count; i++)
            {
                var go = gos[i];
                if (go.msg.id == data.id)
                {
                    gos[i].Item = item;
                    gos[i].Item.into.activeSelf = true;
                }
            }
            // The row at curindex is highlighted and its full data requested, with the reply
            // routed to this window's stat panel.
            if (curindex == index)
            {
                item.select.activeSelf = true;
                if (curSelectItem != null)
                {
                    curindex = index;
                    curSelectItem.select.activeSelf = false;
                    
                }
                curSelectItem = item;
                curSelectItem.select.activeSelf = true;
                window = windowType.ArmedfWindow;
                RequestGET_MAGICAL_ANIMAL re = new RequestGET_MAGICAL_ANIMAL();
                re.id = 1052;
                re.ver = "0.01";
                re.data = new RPetID();
                re.data.mid = data.id;
                TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(re));
            }
            else
            {
                item.select.activeSelf = false;
            }
            AnimalBaseData dt = ResolvingCSV.GetAnimalBaseByID(data.animalId);
            (item.icon.Context as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(dt.icon), dt.icon);
            // Click does nothing; selection works through PointerDown so that a press can also
            // start the long-press timer.
            item.icon.Click =(o,e)=> {
            };
            // Selects this creature and moves the highlight from the previous row. If a pit is
            // already waiting, the creature is placed at once through TestSelect and every
            // selection is cleared.
            item.icon.PointerDown = (o, e) => {
                if (curSelectItem != null)
                {
                    curindex = index;
                    curSelectItem.select.activeSelf = false;
                    curSelectItem = item;
                }
                else
                {
                    curindex = index;
                    curSelectItem = item;
                }
                // Must be set before TestSelect runs, because TestSelect places whatever
                // magicalAnimalMsg holds.
                magicalAnimalMsg = data;
                curSelectItem.select.activeSelf = true;
                if (selectPit != null)
                {
                    TestSelect();
                    curSelectItem.select.activeSelf = false;
                    selectPitEff.activeSelf = false;
                    curSelectItem.into.activeSelf = true;
                    selectPitEff = null;
                    selectPit = null;
                    curSelectItem = null;
                }
                // Creatures with a non-zero star level have their stats fetched from the server;
                // at star level 0 the base values come straight from the local table.
                if (data.starLevel != 0)
                {
                    //宠物详情的窗口
                    window = windowType.ArmedfWindow;
                    //精灵动物详情
                    RequestGET_MAGICAL_ANIMAL re = new RequestGET_MAGICAL_ANIMAL();
                    re.id = 1052;
                    re.ver = "0.01";
                    re.data = new RPetID();
                    re.data.mid = data.id;

                    TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(re));
                }
                else
                {
                    AnimalBaseData dy = ResolvingCSV.GetAnimalBaseByID(data.animalId);
                    if (!string.IsNullOrEmpty(data.nickName))
                    {
                        view.petNameText.Text = data.nickName;
                    }
                    else
                    {
                        view.petNameText.Text = dt.name;
                    }
                    // Colour is chosen by the first entry of the type list minus one: type 1 uses
                    // colors[0]. A type outside 1 to 17 falls outside the array.
                    view.petNameText.parent.MainColor = colors[dy.type[0] - 1];

                    AnimalBaseData da = ResolvingCSV.GetAnimalBaseByID(data.animalId);
                    if (da != null)
                    {
                        view.hp.parent.MainColor = colors[da.type[0] - 1];
                        view.hp.Text = "血量" + da.hp;
                        view.speed.Text = "速度" + da.speed;
                        view.atk.Text = "攻击" + da.atk;
                        view.DAtc.Text = "特攻" + da.spAtk;
                        view.def.Text = "防御" + da.def;
                        view.ddef.Text = "特防" + da.magicDef;

                        // Collects skills from skill1, skill2 and skill3 in that order, skipping
                        // ids that resolve to nothing. Only the first four are shown: with 2, 1
                        // and 2 ids found, the fifth skill is dropped.
                        List<skillData> skillDatas = new List<skillData>();
                        if (da.skill1 != null)
                        {
                            for (int i = 0; i < da.skill1.Length; i++)
                            {
                                skillData sk = ResolvingCSV.GetSkillDataByID(da.skill1[i]);
                                if (sk != null)
                                {
                                    skillDatas.Add(sk);
                                }
                            }
                        }
                        if (da.skill2 != null)
                        {
                            for (int i = 0; i < da.skill2.Length; i++)
                            {
                                skillData sk = ResolvingCSV.GetSkillDataByID(da.skill2[i]);
                                if (sk != null)
                                {
                                    skillDatas.Add(sk);
                                }
                            }
                        }
                        if (da.skill3 != null)
                        {
                            for (int i = 0; i < da.skill3.Length; i++)
                            {
                                skillData sk = ResolvingCSV.GetSkillDataByID(da.skill3[i]);
                                if (sk != null)
                                {
                                    skillDatas.Add(sk);
                                }
                            }
                        }
                        // Clears all four slots first, so a creature with fewer than four skills
                        // leaves the rest blank, in the fallback colour and not clickable.
                        view.skill1Text.Text = "";
                        view.skill2Text.Text = "";
                        view.skill3Text.Text = "";
                        view.skill4Text.Text = "";
                        //技能颜色
                        view.skill1Text.parent.MainColor = (Color32)colors[16];
                        view.skill2Text.parent.MainColor = (Color32)colors[16];
                        view.skill3Text.parent.MainColor = (Color32)colors[16];
                        view.skill4Text.parent.MainColor = (Color32)colors[16];
                        //技能文字响应为空
                        view.skill1.Click = null;
                        view.skill2.Click = null;
                        view.skill3.Click = null;
                        view.skill4.Click = null;
                        for (int i = 0;i < skillDatas.Count; i++)
                        {
                            if (i == 0)
                            {
                                view.skill1Text.Text = skillDatas[i].name;
                                // A race of 3 uses colors[2]; a race of 0 or less gives an index
                                // below zero, so the fallback colors[16] is used.
                                view.skill1Text.parent.MainColor = colors[skillDatas[i].race - 1 >= 0 ?skillDatas[i].race - 1 : 16];
                                view.skill1.DataContext = skillDatas[i];
                                view.skill1.Click = (oo, ee) =>
                                {
                                    // The handler reads DataContext when clicked, so it always
                                    // opens the skill currently stored on the button.
                                    new SkillDetailWindow().Initial(Main, this, view.skill1.DataContext);

                                };
                            }
                            else if (i == 1)
                            {
                                view.skill2Text.Text = skillDatas[i].name;
                                view.skill2Text.parent.MainColor = colors[skillDatas[i].race - 1 >= 0 ? skillDatas[i].race - 1 : 16];
                                view.skill2.DataContext = skillDatas[i];
                                view.skill2.Click = (oo, ee) =>
                                {
                                    new SkillDetailWindow().Initial(Main, this, view.skill2.DataContext);
                                };
                            }
                            else if (i == 2)
                            {
                                view.skill3Text.Text = skillDatas[i].name;
                                view.skill3Text.parent.MainColor = colors[skillDatas[i].race - 1 >= 0 ? skillDatas[i].race - 1 : 16];
                                view.skill3.DataContext = skillDatas[i];
                                view.skill3.Click = (oo, ee) =>
                                {
                                    new SkillDetailWindow().Initial(Main, this, view.skill3.DataContext);
                                };
                            }
                            else if (i == 3)
                            {
                                view.skill4Text.Text = skillDatas[i].name;
                                view.skill4Text.parent.MainColor = colors[skillDatas[i].race - 1 >= 0 ? skillDatas[i].race - 1 :16];
                                view.skill4.DataContext = skillDatas[i];
                                view.skill4.Click = (oo, ee) =>
                                {
                                    new SkillDetailWindow().Initial(Main, this, view.skill4.DataContext);
                                };
                            }
                        }

                    }
                }
                // Starts the long-press timer for this icon. Update turns it into a details
                // request once enough time passes.
                longani = data;
                longIcon = o;
            };
            // Release cancels the pending long press and resets the timer.
            item.icon.PointerUp = (o, e) => {
                longtime = 0;
                longani = null;
                longIcon = null;
            };
            // Dragging cancels the long press, so scrolling the bag does not open details.
            item.icon.Drag = (o, e, v) => {
                longtime = 0;
                longani = null;
                longIcon = null;
            };
        }

    }

    //外部调用刷新界面，重新刷新界面
    public void RefreshAnimalBase(ReceiveMagicalAnimal animal)
    {
        view.petNameText.Text = animal.data.animal.nickName;
        view.hp.Text = "血量" + animal.data.animal.hp;
        view.speed.Text ="速度"+ animal.data.animal.speed;
        view.atk.Text ="攻击"+ animal.data.animal.atk;
        view.DAtc.Text = "特攻" + animal.data.animal.spAtk;
        view.def.Text = "防御" + animal.data.animal.def;
        view.ddef.Text = "特防" + animal.data.animal.magicDef;

        List<skillData> skillDatas = new List<skillData>();
        //根据动物数据查找id
        AnimalBaseData da = ResolvingCSV.GetAnimalBaseByID(animal.data.animal.animalId);
        // Name and stat backgrounds take the colour of the creature's first type, minus one as in
        // the bag.
        view.petNameText.parent.MainColor = colors[da.type[0] -1];
        view.hp.parent.MainColor = colors[da.type[0] -1];
        view.skill1Text.Text = "";
        view.skill2Text.Text = "";
        view.skill3Text.Text = "";
        view.skill4Text.Text = "";
        //技能颜色
        view.skill1Text.parent.MainColor = (Color32)colors[16];
        view.skill2Text.parent.MainColor = (Color32)colors[16];
        view.skill3Text.parent.MainColor = (Color32)colors[16];
        view.skill4Text.parent.MainColor = (Color32)colors[16];
        //技能文字响应为空
        view.skill1.Click = null;
        view.skill2.Click = null;
        view.skill3.Click = null;
        view.skill4.Click = null;
        if (string.IsNullOrEmpty(animal.data.animal.nickName))
        {
            view.petNameText.Text =da.name;
        }
        if (da.skill1 != null)
        {
            for (int i = 0; i < da.skill1.Length; i++)
            {
                skillData sk = ResolvingCSV.GetSkillDataByID(da.skill1[i]);
                if (sk != null)
                {
                    skillDatas.Add(sk);
                }
            }
        }
        if (da.skill2 != null)
        {
            for (int i = 0; i < da.skill2.Length; i++)
            {
                skillData sk = ResolvingCSV.GetSkillDataByID(da.skill2[i]);
                if (sk != null)
                {
                    skillDatas.Add(sk);
                }
            }
        }
        if (da.skill3 != null)
        {
            for (int i = 0; i < da.skill3.Length; i++)
            {
                skillData sk = ResolvingCSV.GetSkillDataByID(da.skill3[i]);
                if (sk != null)
                {
                    skillDatas.Add(sk);
                }
            }
        }
        view.skill1Text.Text = "";
        view.skill2Text.Text = "";
        view.skill3Text.Text = "";
        view.skill4Text.Text = "";

        // Same four-slot layout as the bag handler: skill i goes to slot i+1, and the fifth and
        // later skills are not shown.
        for (int i = 0; i < skillDatas.Count; i++)
        {
            if (i == 0)
            {
                view.skill1Text.Text = skillDatas[i].name;
                view.skill1Text.parent.MainColor = colors[skillDatas[i].race - 1 >= 0 ? skillDatas[i].race - 1 : 16];
                view.skill1.DataContext = skillDatas[i];
                view.skill1.Click = (oo, ee) =>
                {
                    new SkillDetailWindow().Initial(Main, this, view.skill1.DataContext);
                };

            }
            else if (i == 1)
            {
                view.skill2Text.Text = skillDatas[i].name;
                view.skill2Text.parent.MainColor = colors[skillDatas[i].race - 1 >= 0 ? skillDatas[i].race - 1 : 16];
                view.skill2.DataContext = skillDatas[i];
                view.skill2.Click = (oo, ee) =>
                {
                    new SkillDetailWindow().Initial(Main, this, view.skill2.DataContext);
                };
            }
            else if (i == 2)
            {
                view.skill3Text.Text = skillDatas[i].name;
                view.skill3Text.parent.MainColor = colors[skillDatas[i].race - 1 >= 0 ? skillDatas[i].race - 1 : 16];
                view.skill3.DataContext = skillDatas[i];
                view.skill3.Click = (oo, ee) =>
                {
                    new SkillDetailWindow().Initial(Main, this, view.skill3.DataContext);
                };
            }
            else if (i == 3)
            {
                view.skill4Text.Text = skillDatas[i].name;
                view.skill4Text.parent.MainColor = colors[skillDatas[i].race - 1 >= 0 ? skillDatas[i].race - 1 : 16];
                view.skill4.DataContext = skillDatas[i];
                view.skill4.Click = (oo, ee) =>
                {
                    new SkillDetailWindow().Initial(Main, this, view.skill4.DataContext);
                };
            }
        }
    }

    /// <summary>
    /// 语言包转换
    /// </summary>
    /// <returns></returns>
    public override bool ChangeLanguage()
    {
        return base.ChangeLanguage();
    }
    public override void Cmd(DataBuffer dat)
    {
        base.Cmd(dat);
    }
    /// <summary>
    /// 坑位 
    /// </summary>
    private void InitPitEvent()
    {
        //坑位1
        view.pitselect1.activeSelf = false;
        // Pit 1 is slot 0.
        view.pit1.Click =(o,e)=> {
            //选择坑位1
            if (selectPit != o && selectPitEff != null)
            {
                selectPitEff.activeSelf = false;
            }
            selectPitEff = view.pitselect1;
            selectPit = o;
            selectPitset = 0;
            // A creature is already selected, so it is placed now. The highlight image is
            // remembered but not shown, and both selections are cleared afterwards.
            if(curSelectItem != null)
            {
                TestSelect();
                curSelectItem.select.activeSelf = false;
                selectPit = null;
                curSelectItem = null;
                return;
            }
            view.pitselect1.activeSelf = true;
        };
        view.pitselect2.activeSelf = false;
        view.pit2.Click = (o, e) => {
            //选择坑位2
            if (selectPit != o && selectPitEff != null)
            {
                selectPitEff.activeSelf = false;
            }
            selectPitEff = view.pitselect2;
            selectPitset = 1;
            selectPit = o;
            if (curSelectItem != null)
            {
                TestSelect();
                curSelectItem.select.activeSelf = false;
                selectPit = null;
                curSelectItem = null;
                return;
            }
            view.pitselect2.activeSelf = true;
        };
        view.pitselect3.activeSelf = false;
        view.pit3.Click = (o, e) => {
            //选择坑位3
            if (selectPit != o && selectPitEff != null)
            {
                selectPitEff.activeSelf = false;
            }
            selectPitEff = view.pitselect3;
            selectPitset = 2;
            selectPit = o;
            if (curSelectItem != null)
            {
                TestSelect();
                curSelectItem.select.activeSelf = false;
                selectPit = null;
                curSelectItem = null;
                return;
            }
            view.pitselect3.activeSelf = true;
        };
        view.pitselect4.activeSelf = false;
        view.pit4.Click = (o, e) => {
            //选择坑位4
            if (selectPit != o && selectPitEff != null)
            {
                selectPitEff.activeSelf = false;
            }
            selectPitEff = view.pitselect4;
            selectPitset = 3;
            selectPit = o;
            if (curSelectItem != null)
            {
                TestSelect();
                curSelectItem.select.activeSelf = false;
                selectPit = null;
                curSelectItem = null;
                return;
            }
            view.pitselect4.activeSelf = true;
        };
        view.pitselect5.activeSelf = false;
        view.pit5.Click = (o, e) => {
            //选择坑位5
            if (selectPit != o && selectPitEff != null)
            {
                selectPitEff.activeSelf = false;
            }
            selectPitEff = view.pitselect5;
            selectPitset = 4;
            selectPit = o;
            if (curSelectItem != null)
            {
                TestSelect();
                curSelectItem.select.activeSelf = false;
                selectPit = null;
                curSelectItem = null;
                return;
            }
            view.pitselect5.activeSelf = true;
        };
        // Every navigation button proceeds only when CloseClick accepted the lineup and closed the
        // window. If the current page already is the target page the window just hides; otherwise
        // this window is stored on MainScript and the page is asked to jump.
        view.CultivationBtn.Click = (o, e) =>     //养殖室
        {
            if (CloseClick())
            {
                if (UIPage.CurrentPage.GetType() == typeof(CultivationPage))
                {
                    Hide();
                    return;
                }
                else
                {
                    MainScript.Instance.window = this;
                    UIPage.CurrentPage.Cmd("JumpCultivation", null);
                    Debug.Log("跳转养殖区");
                }
            }
        };
        // Same pattern as the cultivation button; when the current page is already the canteen, it
        // also sends "隐藏UI" with true to that page before hiding.
        view.RestaurantBtn.Click = (o, e) =>         //餐厅
        {
            if (CloseClick())
            {
                if (UIPage.CurrentPage.GetType() == typeof(CanteenPage))
                {
                    UIPage.CurrentPage.Cmd("隐藏UI",true);
                    Hide();
                    return;
                }
                Debug.Log("跳转餐厅");
                MainScript.Instance.window = this;
                UIPage.CurrentPage.Cmd("JumpRestaurant", null);
            }
        };
        // After a successful close, pops up the card window on the current page.
        view.YokaBtn.Click = (o, e) =>     //妖怪广场
        {
            if (CloseClick())
            {
                UIPage.CurrentPage.PopUpWindow<WithdrawalCardWindow>();

            }
        };
        // After a successful close, sends "隐藏UI" with false to the page, shows the background mask
        // and opens the explore window.
        view.ExploreBtn.Click = (o, e) =>      //探索
        {
            if (CloseClick())
            {
                UIPage.CurrentPage.Cmd("隐藏UI", false);
                BgMask.Instance.SetActive(true);
                UIPage.CurrentPage.PopUpWindow<ExploreWindow>().Show();
            }
        };
        //坑位升级窗口 坑位1
        view.up1.Click = (o, e) =>
        {
            pit = 1;
            seat = view.pit1;
            for (int i = 0; i < PitDataList.data.list.Count;i++)
            {
                if (PitDataList.data.list[i].seat == 1)
                {
                    pit = PitDataList.data.list[i].id;
                }
            }
            int aniid = 0;
            for (int i = 0; i < gos.Count; i++)
            {
                if (gos[i].set == 0)
                {
                    aniid = gos[i].msg.id;
                }
            }
            // An aniid of 0 means no creature occupies the slot, so a tip is shown instead of
            // opening the upgrade window.
            if (aniid > 0)
            {
                // The 2052 reply goes to the pit upgrade window, which receives this creature's
                // data, the pit id and the pit list.
                window = windowType.PitLevelWindow;
                RequestGET_MAGICAL_ANIMAL req = new RequestGET_MAGICAL_ANIMAL();
                req.id = 1052;
                req.ver = "0.01";
                req.data = new RPetID();
                req.data.mid = aniid;
                TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(req));
            }
            else
            {
                UIPage.CurrentPage.Cmd("TipWindow", "请上阵神奇生物");
            }
        };
        //坑位2
        view.up2.Click = (o, e) =>
        {
            pit = 1;
            seat = view.pit2;
            for (int i = 0; i < PitDataList.data.list.Count; i++)
            {
                if (PitDataList.data.list[i].seat == 2)
                {
                    pit = PitDataList.data.list[i].id;
                }
            }
            int aniid = 0;
            for (int i = 0; i < gos.Count; i++)
            {
                if (gos[i].set == 1)
                {
                    aniid = gos[i].msg.id;
                }
            }
            if (aniid > 0)
            {
                window = windowType.PitLevelWindow;
                RequestGET_MAGICAL_ANIMAL req = new RequestGET_MAGICAL_ANIMAL();
                req.id = 1052;
                req.ver = "0.01";
                req.data = new RPetID();
                req.data.mid = aniid;
                TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(req));
            }
            else
            {
                UIPage.CurrentPage.Cmd("TipWindow", "请上阵神奇生物");
            }
        };
        //坑位3
        view.up3.Click = (o, e) =>
        {
            pit = 1;
            seat = view.pit3;
            for (int i = 0; i < PitDataList.data.list.Count; i++)
            {
                if (PitDataList.data.list[i].seat == 3)
                {
                    pit = PitDataList.data.list[i].id;
                }
            }
            int aniid = 0;
            for (int i = 0; i < gos.Count; i++)
            {
                if (gos[i].set ==2)
                {
                    aniid = gos[i].msg.id;
                }
            }
            if (aniid > 0)
            {
                window = windowType.PitLevelWindow;
                RequestGET_MAGICAL_ANIMAL req = new RequestGET_MAGICAL_ANIMAL();
                req.id = 1052;
                req.ver = "0.01";
                req.data = new RPetID();
                req.data.mid = aniid;
                TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(req));
            }
            else
            {
                UIPage.CurrentPage.Cmd("TipWindow", "请上阵神奇生物");
            }
        };
        //坑位4
        view.up4.Click = (o, e) =>
        {
            pit = 1;
            seat = view.pit4;
            for (int i = 0; i < PitDataList.data.list.Count; i++)
            {
                if (PitDataList.data.list[i].seat == 4)
                {
                    pit = PitDataList.data.list[i].id;
                }
            }
            int aniid = 0;
            for (int i = 0; i < gos.Count; i++)
            {
                if (gos[i].set == 3)
                {
                    aniid = gos[i].msg.id;
                }
            }
            if (aniid > 0)
            {
                window = windowType.PitLevelWindow;
                RequestGET_MAGICAL_ANIMAL req = new RequestGET_MAGICAL_ANIMAL();
                req.id = 1052;
                req.ver = "0.01";
                req.data = new RPetID();
                req.data.mid = aniid;
                TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(req));
            }
            else
            {
                UIPage.CurrentPage.Cmd("TipWindow", "请上阵神奇生物");
            }
        };
        //坑位5
        view.up5.Click = (o, e) =>
        {
            pit = 1;
            seat = view.pit5;
            for (int i = 0; i < PitDataList.data.list.Count; i++)
            {
                if (PitDataList.data.list[i].seat == 5)
                {
                    pit = PitDataList.data.list[i].id;
                }
            }
            int aniid = 0;
            for (int i = 0; i < gos.Count; i++)
            {
                if (gos[i].set == 4)
                {
                    aniid = gos[i].msg.id;
                }
            }
            if (aniid > 0)
            {
                window = windowType.PitLevelWindow;
                RequestGET_MAGICAL_ANIMAL req = new RequestGET_MAGICAL_ANIMAL();
                req.id = 1052;
                req.ver = "0.01";
                req.data = new RPetID();
                req.data.mid = aniid;
                TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(req));
            }
            else
            {
                UIPage.CurrentPage.Cmd("TipWindow", "请上阵神奇生物");
            }
        };
    }

    //基础坑位 选择坑位
    public void TestSelect()
    {
        if (magicalAnimalMsg == null)
            return;
        BGMAudioManagerEx.PlayOther("上阵下阵.mp3");
        UpGameObject Set1go = null;
        UpGameObject Set2go = null;
        // The creature currently in the target slot loses its placed marker, whether it is swapped
        // out or replaced.
        for (int i = 0; i < gos.Count; i++)
        {
            if (selectPitset == gos[i].set)
            {
                gos[i].Item.into.activeSelf = false;
            }
        }
        // Matches on the base animal id, not the unique id, so any placed creature of the same
        // species counts as the one being moved.
        for (int i = 0; i < gos.Count; i++)
        {
            if (gos[i].aniid == magicalAnimalMsg.animalId)
            {
                Set1go = gos[i];
                break;
            }
        }
        for (int i = 0; i < gos.Count; i++)
        {
            if (gos[i].set == selectPitset)
            {
                Set2go = gos[i];
                break;
            }
        }
        //和上阵或者下阵
        if (Set1go != null && Set2go != null)
        {
            // Holds Set1go's values while the fields are exchanged. The set field is not
            // exchanged, so each entry keeps its slot and only its contents move.
            GameObject gob = new GameObject();
            gob = Set1go.go;
            ItemView item = new ItemView();
            item = Set1go.Item;
            MagicalAnimalMsg msg = new MagicalAnimalMsg();
            msg = Set1go.msg;
            int id = Set1go.aniid;

            Set1go.go = Set2go.go;
            Set1go.Item = Set2go.Item;
            Set1go.msg = Set2go.msg;
            Set1go.aniid = Set2go.aniid;

            Set2go.go = gob;
            Set2go.Item = item;
            Set2go.msg = msg;
            Set2go.aniid = id;


            // Redraws Set1go's pit with the creature it now holds: its background by type and its
            // animation restarted from the new sprites.
            AnimalBaseData da = ResolvingCSV.GetAnimalBaseByID(Set1go.aniid);
            Sprite[] Sprites1 = ElementAsset.FindSprites("pictures.unity3d", da.model);
            switch (Set1go.set)
            {
                case 0:
                    view.pit1.Context.GetChild(3).activeSelf = true;
                    (view.pit1.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
                    (view.pit1.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
                    (view.pit1.Context.GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", $"pit_{da.type[0]}");
                    var Ani = (view.pit1.Context.GetChild(3) as HImage).Play(Sprites1, 128);
                    break;
                case 1:
                    view.pit2.Context.GetChild(3).activeSelf = true;
                    (view.pit2.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
                    (view.pit2.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
                    (view.pit2.Context.GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", $"pit_{da.type[0]}");
                    Ani = (view.pit2.Context.GetChild(3) as HImage).Play(Sprites1, 128);
                    break;
                case 2:
                    view.pit3.Context.GetChild(3).activeSelf = true;
                    (view.pit3.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
                    (view.pit3.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
                    (view.pit3.Context.GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", $"pit_{da.type[0]}");
                    Ani = (view.pit3.Context.GetChild(3) as HImage).Play(Sprites1, 128);
                    break;
                case 3:
                    view.pit4.Context.GetChild(3).activeSelf = true;
                    (view.pit4.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
                    (view.pit4.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
                    (view.pit4.Context.GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", $"pit_{da.type[0]}");
                    Ani = (view.pit4.Context.GetChild(3) as HImage).Play(Sprites1, 128);
                    break;
                case 4:
                    view.pit5.Context.GetChild(3).activeSelf = true;
                    (view.pit5.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
                    (view.pit5.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
                    (view.pit5.Context.GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", $"pit_{da.type[0]}");
                    Ani = (view.pit5.Context.GetChild(3) as HImage).Play(Sprites1, 128);
                    break;
            }


            // Redraws Set2go's pit the same way with the creature it now holds.
            AnimalBaseData da1 = ResolvingCSV.GetAnimalBaseByID(Set2go.aniid);
            Sprite[] Sprites2 = ElementAsset.FindSprites("pictures.unity3d", da1.model);
            switch (Set2go.set)
            {
                case 0:
                    view.pit1.Context.GetChild(3).activeSelf = true;
                    (view.pit1.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
                    (view.pit1.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
                    (view.pit1.Context.GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", $"pit_{da1.type[0]}");
                    var Ani = (view.pit1.Context.GetChild(3) as HImage).Play(Sprites2, 128);
                    break;
                case 1:
                    view.pit2.Context.GetChild(3).activeSelf = true;
                    (view.pit2.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
                    (view.pit2.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
                    (view.pit2.Context.GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", $"pit_{da1.type[0]}");
                    Ani = (view.pit2.Context.GetChild(3) as HImage).Play(Sprites2, 128);
                    break;
                case 2:
                    view.pit3.Context.GetChild(3).activeSelf = true;
                    (view.pit3.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
                    (view.pit3.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
                    (view.pit3.Context.GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", $"pit_{da1.type[0]}");
                    Ani = (view.pit3.Context.GetChild(3) as HImage).Play(Sprites2, 128);
                    break;
                case 3:
                    view.pit4.Context.GetChild(3).activeSelf = true;
                    (view.pit4.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
                    (view.pit4.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
                    (view.pit4.Context.GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", $"pit_{da1.type[0]}");
                    Ani = (view.pit4.Context.GetChild(3) as HImage).Play(Sprites2, 128);
                    break;
                case 4:
                    view.pit5.Context.GetChild(3).activeSelf = true;
                    (view.pit5.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
                    (view.pit5.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
                    (view.pit5.Context.GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", $"pit_{da1.type[0]}");
                    Ani = (view.pit5.Context.GetChild(3) as HImage).Play(Sprites2, 128);
                    break;
            }
            // Order matters: GoinId first clears every slot already holding the id. For the
            // example, slot 0 gets B and slot 2 is cleared, then slot 2 gets A. The method returns
            // here, so no new entry is added.
            GoinId(Set1go.set,Set1go.msg.id);
            GoinId(Set2go.set,Set2go.msg.id);
            return;
        }
        else if (Set1go != null)
        {
            UnityEngine.Object.Destroy(Set1go.go);
            gos.Remove(Set1go);
            switch (Set1go.set)
            {
                case 0:
                    view.pit1.Context.GetChild(3).activeSelf = false;
                    (view.pit1.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
                    (view.pit1.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
                    (view.pit1.Context.GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", $"pit_{0}");
                    break;
                case 1:
                    view.pit2.Context.GetChild(3).activeSelf = false;
                    (view.pit2.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
                    (view.pit2.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
                    (view.pit2.Context.GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", $"pit_{0}");
                    break;
                case 2:
                    view.pit3.Context.GetChild(3).activeSelf = false;
                    (view.pit3.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
                    (view.pit3.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
                    (view.pit3.Context.GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", $"pit_{0}");
                    break;
                case 3:
                    view.pit4.Context.GetChild(3).activeSelf = false;
                    (view.pit4.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
                    (view.pit4.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
                    (view.pit4.Context.GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", $"pit_{0}");
                    break;
                case 4:
                    view.pit5.Context.GetChild(3).activeSelf = false;
                    (view.pit5.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
                    (view.pit5.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
                    (view.pit5.Context.GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", $"pit_{0}");
                    break;
            }
        }
        // Reached only when the exchange case did not apply. The occupant is removed and its pit
        // reset; its team slot is overwritten by the GoinId below.
        if (Set2go != null)
        {
            UnityEngine.Object.Destroy(Set2go.go);
            gos.Remove(Set2go);
            switch (Set2go.set)
            {
                case 0:
                    view.pit1.Context.GetChild(3).activeSelf = false;
                    (view.pit1.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
                    (view.pit1.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
                    (view.pit1.Context.GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", $"pit_{0}");
                    break;
                case 1:
                    view.pit2.Context.GetChild(3).activeSelf = false;
                    (view.pit2.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
                    (view.pit2.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
                    (view.pit2.Context.GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", $"pit_{0}");
                    break;
                case 2:
                    view.pit3.Context.GetChild(3).activeSelf = false;
                    (view.pit3.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
                    (view.pit3.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
                    (view.pit3.Context.GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", $"pit_{0}");
                    break;
                case 3:
                    view.pit4.Context.GetChild(3).activeSelf = false;
                    (view.pit4.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
                    (view.pit4.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
                    (view.pit4.Context.GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", $"pit_{0}");
                    break;
                case 4:
                    view.pit5.Context.GetChild(3).activeSelf = false;
                    (view.pit5.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
                    (view.pit5.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
                    (view.pit5.Context.GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", $"pit_{0}");
                    break;
            }
        }
        // Adds the new entry for the target pit, starts its animation and marks the selected row
        // as placed. GoinId clears any other slot that held this creature's id.
        AnimalBaseData base1 = ResolvingCSV.GetAnimalBaseByID(magicalAnimalMsg.animalId);
        Debug.Log(base1.model);
        Sprite[] Sprites =ElementAsset.FindSprites("pictures.unity3d", base1.model);
        selectPit.Context.GetChild(3).activeSelf = true;
        (selectPit.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
        (selectPit.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
        var Ani1 = (selectPit.Context.GetChild(3) as HImage).Play(Sprites, 128);
        UpGameObject Up = new UpGameObject();
        Up.set = selectPitset;
        Up.Item = curSelectItem;
        Up.msg = magicalAnimalMsg;
        Up.aniid = magicalAnimalMsg.animalId;
        gos.Add(Up);
        Up.Item.into.activeSelf = true;
        GoinId(selectPitset, magicalAnimalMsg.id);
        if (selectPit != null)
        {
            (selectPit.Context.GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", $"pit_{base1.type[0]}");
        }
    }
    //长按发送详细宠物请求
    void UpLongAni()
    {
        if (Uplongani == null)
            return;
        //用户精灵动物列表
        RequestGET_MY_ANIMAL reanimal = new RequestGET_MY_ANIMAL();
        reanimal.id = 1027;
        reanimal.ver = "0.01";
        reanimal.data = new RGET_MY_ANIMAL();
        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(reanimal));
        window = windowType.PetDetailsWindow;
        //精灵动物详情
        RequestGET_MAGICAL_ANIMAL re = new RequestGET_MAGICAL_ANIMAL();
        re.id = 1052;
        re.ver = "0.01";
        re.data = new RPetID();
        re.data.mid = Uplongani.id;          //精灵动物唯一id
        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(re));

    }
    /// <summary>
    /// Handles server replies by number. 2043 and 2017 build the lineup, 2027 fills the bag, 2052
    /// is routed by window, and several others are forwarded to the child windows.
    /// </summary>
    public override void Cmd(int cmd,object dat)
    {
        base.Cmd(cmd,dat);
        // Team data. The camera is resized for the screen: on 1080 by 1920 the size is 15 × 1 × 1
        // = 15, and on 1080 by 2400 it is 15 × 1.2 × 1 = 18. The old size is kept for CloseWindow.
        if(cmd == 2043)
        {
            //编队信息
            camersize = UnityEngine.Camera.main.orthographicSize;
            UnityEngine.Camera.main.orthographicSize = 15f * (1f + (1f - 1920f / Screen.height)) * (1080f / Screen.width);
            Debug.Log("相机大小" + UnityEngine.Camera.main.orthographicSize);
            Debug.Log("屏幕高度" + Screen.height);
            view.close.Context.activeSelf = false;
            teams = dat as ReceiveTeam;
            BgMask.Instance.SetActive(true);
            // Only the first team is shown and placed; the pit list is requested even when no team
            // came back.
            if (teams != null && teams.data != null && teams.data.teamList.Count > 0)
            {
                view.teamName.Text = teams.data.teamList[0].teamName;
                InitGoIntoBattle(teams.data.teamList[0]);
            }
            //获取坑位列表
            RequestGET_MY_PIT_LISTS re = new RequestGET_MY_PIT_LISTS();
            re.id = 1017;
            re.ver = "0.01";
            re.data = new GET_MY_PIT_LISTS();
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(re));
        }
        else if (cmd == 2027)
        {
            //获取用户精灵动物列表
            animals = dat as ReceiveGET_MY_ANIMAL;
            //初始化背包
            InitPetBag();
            FightLevelBtnCallback?.Invoke();
            FightEquipBtnCallback?.Invoke();
        }
        else if (cmd == 2045)
        {
            if (petDetailsWindow != null)
            {
                petDetailsWindow.Cmd(2045, dat);
                UpLongAni();
            }
        }
        else if(cmd == 2026)
        {
            petDetailsWindow.Cmd(2026, dat);
            Debug.Log("升星成功");
        }
        else if (cmd == 2017)
        {
            //获取坑位列表
            PitDataList = dat as ReceivePitDataList;
            List<Pit> pits = PitDataList.data.list;
            for (int i = 0;i < pits.Count; i++)
            {
                switch (pits[i].seat)
                {
                    case 1:
                        (view.pit1.Context.GetChild(2) as HText).Text = string.Format("等级{0}",pits[i].level+1);
                        view.pit1.Context.GetChild(2).activeSelf = true;
                        break;
                    case 2:
                        (view.pit2.Context.GetChild(2) as HText).Text = string.Format("等级{0}", pits[i].level + 1);
                        view.pit2.Context.GetChild(2).activeSelf = true;
                        break;
                    case 3:
                        (view.pit3.Context.GetChild(2) as HText).Text = string.Format("等级{0}", pits[i].level + 1);
                        view.pit3.Context.GetChild(2).activeSelf = true;
                        break;
                    case 4:
                        (view.pit4.Context.GetChild(2) as HText).Text = string.Format("等级{0}", pits[i].level + 1);
                        view.pit4.Context.GetChild(2).activeSelf = true;
                        break;
                    case 5:
                        (view.pit5.Context.GetChild(2) as HText).Text = string.Format("等级{0}", pits[i].level + 1);
                        view.pit5.Context.GetChild(2).activeSelf = true;
                        break;
                    default:
                        break;
                }
            }
        }
        else if(cmd == 2046)
        {
            petDetailsWindow.Cmd(2046, null);
        }
        else if (cmd == 2051)
        {
            petDetailsWindow.Cmd(2051, null);
        }
        else if (cmd == 2009)
        {
            rEWarehouse = dat as REWarehouseData;
            if(rEWarehouse != null)
            {
                WarehouseDataList[]  warehouses = rEWarehouse.data.list;
                for (int i = 0; i < itemBases.Count; i++)
                {
                    for (int j = 0; j < warehouses.Length; j++)
                    {
                        if (warehouses[j].itemId == itemBases[i].itemId)
                        {
                            warehouses[j].count -= itemBases[i].count;
                            if (warehouses[j].count == 0)
                            {
                                warehouses[j] = null;
                            }
                            break;
                        }
                    }
                }
            }
            // The picker window is created once but initialised and shown on every 2009 reply.
            if (pitLevelICEWindow == null)
                pitLevelICEWindow = new PitLevelICEWindow();
            pitLevelICEWindow.Initial(Main, this);
            pitLevelICEWindow.Show();
            pitLevelICEWindow.Cmd(2009, rEWarehouse);
        }
        else if(cmd == 2018)
        {
            Debug.Log("坑位升级成功");
            for (int i = 0; i < PitDataList.data.list.Count; i++)
            {
                if ((dat as ReceivePitData).data.pit.id == PitDataList.data.list[i].id)
                {
                    PitDataList.data.list[i] = (dat as ReceivePitData).data.pit;
                    break;
                }
            }
            (seat.Context.GetChild(2) as HText).Text = string.Format("等级{0}", (dat as ReceivePitData).data.pit.level + 1);
            pitLevelWindow.Cmd(2018, dat);
        }
        //选中宠物
        else if(cmd == 2052)
        {
            FightLevelBtnCallback = null;
            Debug.Log("获得宠物信息");
            FightEquipBtnCallback =null;
            switch (window)
            {
                case windowType.ArmedfWindow:
                    RefreshAnimalBase(dat as ReceiveMagicalAnimal);
                    break;
                case windowType.PetDetailsWindow:
                    if(petDetailsWindow == null)
                    {
                        petDetailsWindow = new PetDetailsWindow();
                        petDetailsWindow.Initial(Main,this,this);
                    }
                    petDetailsWindow.Cmd(2052, dat);
                    break;
                case windowType.PitLevelWindow:
                    if (pitLevelWindow == null)
                    {
                        pitLevelWindow = new PitLevelWindow();
                        pitLevelWindow.Initial(Main, this,this);
                    }
                    pitLevelWindow.Cmd("Open", dat);
                    pitLevelWindow.Cmd("Pit", pit);
                    pitLevelWindow.Cmd("PitDataList", PitDataList);
                    // The main view is hidden while the upgrade window is open.
                    HideWindow(false);
                    break;
            }
        }
    }
    /// <summary>
    /// Passes the animation flag to the pit upgrade window, which must exist.
    /// </summary>
    public void PitLevelWindowAniHide(bool hide)
    {
        pitLevelWindow.Cmd("selectAni",hide);
    }

    /// <summary>
    /// 初始化已上阵的神奇生物
    /// </summary>
    /// <param name="team">编队</param>
    void InitGoIntoBattle(Team team)
    {
        if (team == null)
            return;
        for (int i = 0; i < team.ids.Count; i++)
        {
            switch (i)
            {
                case 0:
                    GoIntoBattle(view.pit1, team.ids[i], i, team.baseIds[i]);
                    break;
                case 1:
                    GoIntoBattle(view.pit2, team.ids[i], i, team.baseIds[i]);
                    break;
                case 2:
                    GoIntoBattle(view.pit3, team.ids[i], i, team.baseIds[i]);
                    break;
                case 3:
                    GoIntoBattle(view.pit4, team.ids[i], i, team.baseIds[i]);
                    break;
                case 4:
                    GoIntoBattle(view.pit5, team.ids[i], i, team.baseIds[i]);
                    break;
            }
        }
    }
    /// <summary>
    /// 神奇生物上阵到坑位
    /// </summary>
    /// <param name="user">坑位</param>
    /// <param name="id">动物唯一id</param>
    /// <param name="set">布阵位</param>
    /// <param name="baseid">动物基础id</param>
    void GoIntoBattle(UserEvent user, int id, int set, int baseid)
    {
        AnimalBaseData da = ResolvingCSV.GetAnimalBaseByID(baseid);
        if (da == null)
            return;
        if (user != null)
        {
            (user.Context.GetChild(0) as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "pit", $"pit_{da.type[0]}");
        }
        Sprite[] Sprites = ElementAsset.FindSprites("pictures.unity3d", da.model);
        user.Context.GetChild(3).activeSelf = true;
        (user.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
        (user.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
        var Ani = (user.Context.GetChild(3) as HImage).Play(Sprites, 128);
        UpGameObject Up = new UpGameObject();
        Up.set = set;
        Up.aniid = baseid;
        Up.msg = new MagicalAnimalMsg();
        Up.msg.id = id;
        Up.msg.animalId = baseid;
        gos.Add(Up);
        GoinId(set, id);
    }
    /// <summary>
    /// 发送修改编队
    /// </summary>
    void UPDATE_TEAM()
    {
        Debug.Log("发送修改编队");
        RequestUPDATE_TEAM re = new RequestUPDATE_TEAM();
        re.id = 1044;
        re.ver = "0.01";
        re.data = teams.data;
        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(re));
        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(re));
    }

    private class TextData
    {
        public int n;                       //选中次数
    }

    /// <summary>
    /// 布阵条目视图
    /// </summary>
    private class ItemView
    {
        public UserEvent icon;//宠物小图标
        public HImage select;//是否选中
        public HImage into;//是否上阵
    }
    /// <summary>
    /// One occupied pit: set is the 0-based slot, msg and aniid identify the creature, and Item is
    /// the bag row showing it, if linked.
    /// </summary>
    private class UpGameObject
    {
        public int set;                      //布阵位
        public GameObject go;               //对象
        public ItemView Item;               //条目
        public MagicalAnimalMsg msg;       //信息
        public int aniid;                //动物id
        public ImageAnimat animat;    //图像动画
    }

    /// <summary>
    /// 关闭点击区域
    /// </summary>
    /// <returns></returns>
    private bool CloseClick()
    {
        //判断上阵和下阵区域
        bool shangzhen =false, xiazhen=false,zhenfa1=false,zhenfa2=false;
        for (int i = 0;i < teams.data.teamList.Count; i++)
        {
            List<int> ids = teams.data.teamList[i].ids;
            for (int j = ids.Count - 1; j >= 0;j--)
            {
                switch (j)
                {
                    case 0:
                        if (ids[j] != 0)
                        {
                            xiazhen = true;
                        }
                        break;
                    case 1:
                        if (ids[j] != 0)
                        {
                            zhenfa1 = true;
                        }
                        break;
                    case 2:
                        if (ids[j] != 0)
                        {
                            zhenfa2 = true;
                        }
                        break;
                    case 3:
                    case 4:
                        if (ids[j] != 0)
                        {
                            shangzhen = true;
                        }
                        break;
                }
            }
        }
        if (shangzhen)
        {
            if (!xiazhen || !zhenfa1 || !zhenfa2)
            {
                new TipButtonWindow().Initial(Main,this);
                return false;
            }
        }
        CloseWindow();
        return true;
    }
    /// <summary>
    /// 关闭窗口
    /// </summary>
    private void CloseWindow(bool send = true)
    {
        UnityEngine.Camera.main.orthographicSize = camersize;
        UIPage.CurrentPage.Cmd(2043, true);
        //删除所有对象
        for (int i = gos.Count - 1; i >= 0;i--)
        {
            GameObject.Destroy(gos[i].go);
        }
        gos.Clear();
        //发送修改编队
        if (send)
            UPDATE_TEAM();
    }
    /// <summary>
    /// Sets the main view's active state to the argument: false hides it while a child window is
    /// open, true shows it again.
    /// </summary>
    public void HideWindow(bool hide)
    {
        view.window.activeSelf = hide;
    }
    /// <summary>
    /// Handles named commands from child windows and other pages.
    /// </summary>
    public override void Cmd(string cmd,object dat)
    {
        base.Cmd(cmd,dat);
        switch (cmd)
        {
            case "levelData":
                levelData = dat as SceneTable;
                break;
            case "Close":
                CloseClick();
                break;
            // Closes without sending the team, then hides.
            case "Hide":
                CloseWindow(false);
                Hide();
                break;
            case "selectAni":
                PitLevelWindowAniHide((bool)dat);
                break;
            // An upgrade item was picked: the item given by SetItemBase is removed first, the new
            // one is queued and its animalItemId added to addexp, the upgrade window is refreshed
            // and the picker hidden. Both child windows must exist.
            case "AddItemBase":
                //已经移除了
                if(pitLevelWindow.isRemove)
                {
                    Debug.Log("需要移除");
                }
                //移除已经升级的冰淇淋
                RemoveItemBase();
                itemBases.Add(dat as ItemBase);
                pitLevelWindow.Cmd("AddItemBase", dat);
                addexp += (int)((dat as ItemBase).animalItemId);
                //刷新经验
                pitLevelWindow.RefreshPit(addexp);
                pitLevelICEWindow.Hide();
                break;
            case "guide":
                GuideEvent((int)dat);
                break;
            // Opens the details of a creature by unique id with the same two requests as a long
            // press; the details window is created by the 2052 handler when missing.
            case "OpenFightEquip":
                int id = (int)dat;
                window = windowType.PetDetailsWindow;
                RequestGET_MAGICAL_ANIMAL re = new RequestGET_MAGICAL_ANIMAL();
                re.id = 1052;
                re.ver = "0.01";
                re.data = new RPetID();
                re.data.mid = id;          //精灵动物唯一id
                TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(re));
                //精灵动物详情
                RequestGET_MAGICAL_ANIMAL er = new RequestGET_MAGICAL_ANIMAL();
                er.id = 1045;
                er.ver = "0.01";
                er.data = new RPetID();
                er.data.mid = id;        //精灵动物唯一id
                TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(er));
                break;
            // Finds the pit with the given id and uses its list index as pit, with pits 1 to 5 for
            // indices 0 to 4. If no pit matches, pit and seat keep their earlier values. The same
            // id is then sent as the creature id of the 1052 request, and nothing is sent until
            // the pit list has arrived.
            case "FightLevel":
                int ids = (int)dat;
                if (PitDataList != null)
                {
                    for (int i = 0; i < PitDataList.data.list.Count;i++)
                    {
                        if (PitDataList.data.list[i].id == ids)
                        {
                            pit = i;
                            switch (i)
                            {
                                case 0:
                                    seat = view.pit1;
                                    break;
                                case 1:
                                    seat = view.pit2;
                                    break;
                                case 2:
                                    seat = view.pit3;
                                    break;
                                case 3:
                                    seat = view.pit4;
                                    break;
                                case 4:
                                    seat = view.pit5;
                                    break;
                            }
                            break;
                        }
                    }
                    window = windowType.PitLevelWindow;
                    RequestGET_MAGICAL_ANIMAL req = new RequestGET_MAGICAL_ANIMAL();
                    req.id = 1052;
                    req.ver = "0.01";
                    req.data = new RPetID();
                    req.data.mid = ids;
                    TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(req));
                }
                break;
        }
    }

    /// <summary>
    /// 清理经验道具列表
    /// </summary>
    public void ClearItemlist()
    {
        foreach (ItemBase b in itemBases)
        {
            addexp -= b.animalItemId;
        }
        //刷新经验
        pitLevelWindow.RefreshPit(addexp);
        itemBases.Clear();
    }
    /// <summary>
    /// 设置道具基础信息
    /// </summary>
    /// <param name="item"></param>
    public void SetItemBase(ItemBase item)
    {
        upItem = item;
    }
    /// <summary>
    /// 移除已经使用的冰淇淋
    /// </summary>
    public void RemoveItemBase()
    {
        if (upItem == null)
            return;
        foreach (ItemBase b in itemBases)
        {
            //判断升级的冰淇淋是存在的
            if (b.itemId == upItem.itemId && b.count == upItem.count)
            {
                addexp -= b.animalItemId;
                //刷新经验
                pitLevelWindow.RefreshPit(addexp);
                itemBases.Remove(b);
                return;
            }
        }
    }

    /// <summary>
    /// Hides the window, turns off the background mask and stops all pit animations; placed entries
    /// in gos are kept.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        BgMask.Instance.SetActive(false);
        ClearAnimation();
    }
    /// <summary>
    /// 清理坑位动画
    /// </summary>
    void ClearAnimation()
    {
        (view.pit1.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
        (view.pit1.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
        (view.pit2.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
        (view.pit2.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
        (view.pit3.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
        (view.pit3.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
        (view.pit4.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
        (view.pit4.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
        (view.pit5.Context.GetChild(3) as HImage).FindSpritesAni()?.Stop();
        (view.pit5.Context.GetChild(3) as HImage).FindSpritesAni()?.Dispose();
    }

    /// <param name="key">布阵位</param>
    /// <param name="id">动物id</param>
    void GoinId(int key, int id)
    {
        if (teams != null)
        {
            if (teams.data.teamList != null)
            {
                for (int i = 0; i < teams.data.teamList.Count; i++)
                {
                    if (teams.data.teamList[i].indexNum == num)
                    {
                        Team team = teams.data.teamList[i];
                        team.teamName = view.teamName.Text;
                        team.indexNum = num;
                        for (int j = 0; j < team.ids.Count; j++)
                        {
                            if (team.ids[j] == id)
                            {
                                team.ids[j] = 0;
                            }
                        }
                        // key must be below the size of the team's ids list; the slots built here
                        // hold five entries.
                        team.ids[key] = id;
                        return ;
                    }
                }
                Team teams1 = new Team();
                teams1.teamName = view.teamName.Text;
                teams1.indexNum = num;
                int[] t = new int[5];
                t[key] = id;
                teams1.ids = t.ToList();
                teams.data.teamList.Add(teams1);
            }
            else
            {
                teams.data.teamList = new List<Team>();
            }
        }
        else
        {
            teams = new ReceiveTeam();
        }
    }


    //--------------------------------------------------------------------
    /// <summary>
    /// 初始化引导
    /// </summary>
    /// <param name="n"></param>
    void GuideEvent(int n)
    {
        switch (n)
        {
            case 1:
                {
                    //点击神奇生物
                    var data = (view.petBag.BindingData as List<MagicalAnimalMsg>)[1];
                    var item = view.petBag.Items[1].obj as ItemView;
                    GuideEvennt(item, data, 1);
                }
                break;
            case 2:
                //点击坑位
                PitClike1(view.pit1, view.pitselect1, 0);
                break;
            case 3:
                //点击神奇生物
                var data1 = (view.petBag.BindingData as List<MagicalAnimalMsg>)[2];
                var item1 = view.petBag.Items[2].obj as ItemView;
                GuideEvennt(item1, data1, 2);
                break;
            case 4:
                //点击坑位
                PitClike1(view.pit2, view.pitselect2, 1);
                break;
        }
    }
    /// <summary>
    /// 坑位
    /// </summary>
    /// <param name="o"></param>
    /// <param name="image"></param>
    /// <param name="seta"></param>
    void PitClike1(UserEvent o,HImage image,int seta)
    {
        //选择坑位
        if (selectPit != o && selectPitEff != null)
        {
            selectPitEff.activeSelf = false;
        }
        selectPitEff = image;
        selectPit = o;
        selectPitset = seta;
        if (curSelectItem != null)
        {
            TestSelect();
            curSelectItem.select.activeSelf = false;
            selectPit = null;
            curSelectItem = null;
            return;
        }
        image.activeSelf = true;
    }
    //引导特定的神奇生物
    void GuideEvennt(ItemView item, MagicalAnimalMsg data, int index)
    {
        AnimalBaseData dt = ResolvingCSV.GetAnimalBaseByID(data.animalId);
        (item.icon.Context as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(dt.icon), dt.icon);
        if (curSelectItem != null)
        {
            curindex = index;
            curSelectItem.select.activeSelf = false;
            curSelectItem = item;
        }
        else
        {
            curindex = index;
            curSelectItem = item;
        }
        magicalAnimalMsg = data;
        curSelectItem.select.activeSelf = true;
        if (selectPit != null)
        {
            TestSelect();
            curSelectItem.select.activeSelf = false;
            selectPitEff.activeSelf = false;
            curSelectItem.into.activeSelf = true;
            selectPitEff = null;
            selectPit = null;
            curSelectItem = null;
        }
        if (data.starLevel != 0)
        {
            //宠物详情的窗口
            window = windowType.ArmedfWindow;
            //精灵动物详情
            RequestGET_MAGICAL_ANIMAL re = new RequestGET_MAGICAL_ANIMAL();
            re.id = 1052;
            re.ver = "0.01";
            re.data = new RPetID();
            re.data.mid = data.id;

            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(re));
        }
        else
        {
            AnimalBaseData dy = ResolvingCSV.GetAnimalBaseByID(data.animalId);
            if (!string.IsNullOrEmpty(data.nickName))
            {
                view.petNameText.Text = data.nickName;
            }
            else
            {
                view.petNameText.Text = dt.name;
            }
            view.petNameText.parent.MainColor = colors[dy.type[0] - 1];

            AnimalBaseData da = ResolvingCSV.GetAnimalBaseByID(data.animalId);
            if (da != null)
            {
                view.hp.parent.MainColor = colors[da.type[0] - 1];
                view.hp.Text = "血量" + da.hp;
                view.speed.Text = "速度" + da.speed;
                view.atk.Text = "攻击" + da.atk;
                view.DAtc.Text = "特攻" + da.spAtk;
                view.def.Text = "防御" + da.def;
                view.ddef.Text = "特防" + da.magicDef;

                List<skillData> skillDatas = new List<skillData>();
                if (da.skill1 != null)
                {
                    for (int i = 0; i < da.skill1.Length; i++)
                    {
                        skillData sk = ResolvingCSV.GetSkillDataByID(da.skill1[i]);
                        if (sk != null)
                        {
                            skillDatas.Add(sk);
                        }
                    }
                }
                if (da.skill2 != null)
                {
                    for (int i = 0; i < da.skill2.Length; i++)
                    {
                        skillData sk = ResolvingCSV.GetSkillDataByID(da.skill2[i]);
                        if (sk != null)
                        {
                            skillDatas.Add(sk);
                        }
                    }
                }
                if (da.skill3 != null)
                {
                    for (int i = 0; i < da.skill3.Length; i++)
                    {
                        skillData sk = ResolvingCSV.GetSkillDataByID(da.skill3[i]);
                        if (sk != null)
                        {
                            skillDatas.Add(sk);
                        }
                    }
                }
                view.skill1Text.Text = "";
                view.skill2Text.Text = "";
                view.skill3Text.Text = "";
                view.skill4Text.Text = "";
                //技能颜色
                view.skill1Text.parent.MainColor = (Color32)colors[16];
                view.skill2Text.parent.MainColor = (Color32)colors[16];
                view.skill3Text.parent.MainColor = (Color32)colors[16];
                view.skill4Text.parent.MainColor = (Color32)colors[16];
                //技能文字响应为空
                view.skill1.Click = null;
                view.skill2.Click = null;
                view.skill3.Click = null;
                view.skill4.Click = null;
                for (int i = 0; i < skillDatas.Count; i++)
                {
                    if (i == 0)
                    {
                        view.skill1Text.Text = skillDatas[i].name;
                        view.skill1Text.parent.MainColor = colors[skillDatas[i].race - 1 >= 0 ? skillDatas[i].race - 1 : 16];
                        view.skill1.DataContext = skillDatas[i];
                        view.skill1.Click = (oo, ee) =>
                        {
                            new SkillDetailWindow().Initial(Main, this, view.skill1.DataContext);

                        };
                    }
                    else if (i == 1)
                    {
                        view.skill2Text.Text = skillDatas[i].name;
                        view.skill2Text.parent.MainColor = colors[skillDatas[i].race - 1 >= 0 ? skillDatas[i].race - 1 : 16];
                        view.skill2.DataContext = skillDatas[i];
                        view.skill2.Click = (oo, ee) =>
                        {
                            new SkillDetailWindow().Initial(Main, this, view.skill2.DataContext);
                        };
                    }
                    else if (i == 2)
                    {
                        view.skill3Text.Text = skillDatas[i].name;
                        view.skill3Text.parent.MainColor = colors[skillDatas[i].race - 1 >= 0 ? skillDatas[i].race - 1 : 16];
                        view.skill3.DataContext = skillDatas[i];
                        view.skill3.Click = (oo, ee) =>
                        {
                            new SkillDetailWindow().Initial(Main, this, view.skill3.DataContext);
                        };
                    }
                    else if (i == 3)
                    {
                        view.skill4Text.Text = skillDatas[i].name;
                        view.skill4Text.parent.MainColor = colors[skillDatas[i].race - 1 >= 0 ? skillDatas[i].race - 1 : 16];
                        view.skill4.DataContext = skillDatas[i];
                        view.skill4.Click = (oo, ee) =>
                        {
                            new SkillDetailWindow().Initial(Main, this, view.skill4.DataContext);
                        };
                    }
                }
            }
        }
    }
#region 布阵页面视图
    /// <summary>
    /// Handles for elements of the loaded layout. The pit, highlight and upgrade fields with the
    /// same number belong to the same pit.
    /// </summary>
    private class View
    {
        public UserEvent pit1;
        public UserEvent pit2;
        public UserEvent pit3;
        public UserEvent pit4;
        public UserEvent pit5;
        public HImage pitselect1;
        public HImage pitselect2;
        public HImage pitselect3;
        public HImage pitselect4;
        public HImage pitselect5;

        public UserEvent up1;
        public UserEvent up2;
        public UserEvent up3;
        public UserEvent up4;
        public UserEvent up5;

        public UserEvent close;
        public ScrollY petBag;
        public HText petNameText;
        public HText hp;
        public HText speed;
        public HText atk;
        public HText DAtc;
        public HText def;
        public HText ddef;
        public UserEvent skill1;
        public UserEvent skill2;
        public UserEvent skill3;
        public UserEvent skill4;
        public HText skill1Text;
        public HText skill2Text;
        public HText skill3Text;
        public HText skill4Text;
        public UIElement window;
        public UserEvent mask;
        public UserEvent CultivationBtn;
        public UserEvent MagicalCreaturesBtn;
        public UserEvent RestaurantBtn;
        public UserEvent YokaBtn;
        public UserEvent ExploreBtn;
        public HImage BG;
        public HText goldText;
        public HText diamondText;
        public HText vitText;
        public UserEvent cheque;
        public UserEvent cash;
        public UserEvent vit;
        public InputBox rename;
        public HText teamName;
        public UserEvent LvClick;
        public HText lv;
        public HText lvexp;
        public UIElement lvInfo;
        public HImage lvprogress;
        public HImage lvbg;
        public UserEvent steeing;
    }
    #endregion
}
