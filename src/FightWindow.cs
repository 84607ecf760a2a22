/*
 * Runs a turn-based battle screen. It spawns player and enemy models at six seats and turns server
 * battle messages into animations, health-bar changes, buff icons, turn-order icons and skill
 * buttons. Cmd(int) handles the 2023 entry message and the 2024 start animation at once. The
 * battle codes 2028, 3001 and 3003–3007 are serialized to JSON and queued in fightDatas instead.
 * Update takes one queued entry whenever waitMsgDispose is false, sets the flag and lets
 * DisposeFightInfo route it by code; the handlers or the attack, hit and death callbacks clear the
 * flag, so the next message waits for the current animations to finish. Player seats are 1–3 and
 * enemy seats 1–3 show at positions 4–6.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using huqiang;
using huqiang.Data;
using huqiang.UIComposite;
using huqiang.UIEvent;
using huqiang.UIModel;
using Core = huqiang.Core;

/// <summary>
/// A PopWindow whose state lives in the fields below. Initial, the three Cmd overloads and the
/// per-frame Update override drive it, and Initial has to run first because every other member
/// reads view.
/// </summary>
public class FightWindow : PopWindow
{
    /// <summary>
    /// Item template for the six buff scroll lists. InitBuff binds it through SetItemUpdate, and
    /// BuffUpdate sets its icon for each bound ServerBuffData.
    /// </summary>
    class ItemView
    {
        public Core.HGUI.HImage icon;
    }
    /// <summary>
    /// Widget handles filled by LoadUI in Initial. Groups numbered 1–6 split into player seats 1–3
    /// and enemy positions 4–6, while the skill groups numbered 1–4 are the four skill button
    /// slots.
    /// </summary>
    class View
    {
        public Core.HGUI.UIElement Down;
        public UserEvent bgmask;
        public UserEvent skillMask;
        public UserEvent replace;

        public Core.HGUI.HText wave;
        public Core.HGUI.HText bout;


        /// <summary>
        /// Clickable seat areas. Initial wires each one to SelectMonster with its own number, and
        /// their Context positions also serve as spawn points, marker positions and hit-effect
        /// positions.
        /// </summary>
        public UserEvent actionPosition1;
        public UserEvent actionPosition2;
        public UserEvent actionPosition3;
        public UserEvent actionPosition4;
        public UserEvent actionPosition5;
        public UserEvent actionPosition6;


        //怪物血条
        public Core.HGUI.HImage hp1;
        /// <summary>
        /// Health bars per seat. BeAtkBack lowers or raises each bar's fill, and child 1 of the
        /// bar's parent animates behind it.
        /// </summary>
        public Core.HGUI.HImage hp2;
        public Core.HGUI.HImage hp3;
        public Core.HGUI.HImage hp4;
        public Core.HGUI.HImage hp5;
        public Core.HGUI.HImage hp6;

        //动物技能
        public UserEvent skill1;
        /// <summary>
        /// Skill buttons for slots 1–4. Their click handlers select skilldata[slot-1], and
        /// SkillDifferentiate sets their sprite and forbid state each turn.
        /// </summary>
        public UserEvent skill2;
        public UserEvent skill3;
        public UserEvent skill4;

        /// <summary>
        /// Long-press areas over the four skill buttons. Initial sets Penetrate on them, and their
        /// PointerDown, PointerUp and Drag handlers start and cancel the detail-window timer that
        /// Update runs.
        /// </summary>
        public UserEvent skillData1;
        public UserEvent skillData2;
        public UserEvent skillData3;
        public UserEvent skillData4;

        //技能消耗
        public Core.HGUI.HText expendskill1;
        /// <summary>
        /// Cost labels for the four slots. They are emptied each turn and then set to the skill
        /// cost; SkillDifferentiate hides the label for basic skills.
        /// </summary>
        public Core.HGUI.HText expendskill2;
        public Core.HGUI.HText expendskill3;
        public Core.HGUI.HText expendskill4;
        public Core.HGUI.HText name1;
        public Core.HGUI.HText name2;
        public Core.HGUI.HText name3;
        public Core.HGUI.HText name4;
        /// <summary>
        /// Highlight markers for the chosen slot. A skill click shows its own marker and hides the
        /// other three, and each new turn hides all four.
        /// </summary>
        public Core.HGUI.HImage select1;
        public Core.HGUI.HImage select2;
        public Core.HGUI.HImage select3;
        public Core.HGUI.HImage select4;
        /// <summary>
        /// Cooldown overlays. A slot's overlay is shown when a cds entry for that slot's skill id
        /// has a cd above 0.
        /// </summary>
        public Core.HGUI.HImage cd1;
        public Core.HGUI.HImage cd2;
        public Core.HGUI.HImage cd3;
        public Core.HGUI.HImage cd4;

        public Core.HGUI.HText level1;
        public Core.HGUI.HText level2;
        public Core.HGUI.HText level3;
        public Core.HGUI.HText level4;
        public Core.HGUI.HText level5;
        public Core.HGUI.HText level6;

        /// <summary>
        /// The six skill-point pips. RefreshSkillPoint, ReplacesMonster(ReceiveFightInfo) and
        /// ContinueFighting reset them to the empty sprite and then light the first N of them.
        /// </summary>
        public Core.HGUI.HImage energy1;
        public Core.HGUI.HImage energy2;
        public Core.HGUI.HImage energy3;
        public Core.HGUI.HImage energy4;
        public Core.HGUI.HImage energy5;
        public Core.HGUI.HImage energy6;

        /// <summary>
        /// Turn-order icons filled by RefreshSpeedData. The list is reversed onto them, so
        /// speedList[0] goes to icon6 and speedList[5] goes to icon1.
        /// </summary>
        public Core.HGUI.HImage icon1;
        public Core.HGUI.HImage icon2;
        public Core.HGUI.HImage icon3;
        public Core.HGUI.HImage icon4;
        public Core.HGUI.HImage icon5;
        public Core.HGUI.HImage icon6;


        /// <summary>
        /// Start banner. FightSatarAniMation shows it in the centre, and FightStartBgAniMation
        /// slides it away, fades it and hides it.
        /// </summary>
        public Core.HGUI.HImage FightStartBg;

        public Core.HGUI.HImage FightSatar;

        /// <summary>
        /// Wave banner played by FightTimeAnimation, with TimeText showing the wave number.
        /// </summary>
        public Core.HGUI.HImage FightTime;
        public Core.HGUI.HText TimeText;


        /// <summary>
        /// Buff lists per position, 1–3 for the player and 4–6 for the enemy. BuffRefresh and
        /// ReceiveFightInfo bind them, and the 2023 entry clears them.
        /// </summary>
        public ScrollY buff1;
        public ScrollY buff2;
        public ScrollY buff3;
        public ScrollY buff4;
        public ScrollY buff5;
        public ScrollY buff6;

        public UserEvent pause;


    }
    class ServerBuffDatas
    {
        public int seat;
        public List<ServerBuffData> buff = new List<ServerBuffData>();
    }
    /// <summary>
    /// Loaded once in Initial. Every handler below dereferences it without a null check.
    /// </summary>
    View view;
    /// <summary>
    /// 我方怪物列表
    /// </summary>
    List<MonsterData> mymonsters = new List<MonsterData>();

    /// <summary>
    /// 敌方怪物列表
    /// </summary>
    List<MonsterData> enemymonsters = new List<MonsterData>();

    /// <summary>
    /// Player models indexed by seat minus one, so seat 1 is index 0. A null slot means the seat is
    /// empty, which CreateSelectEff and LIQUIDATION test for.
    /// </summary>
    GameObject[] myGames = new GameObject[3];
    /// <summary>
    /// Enemy models indexed by enemy seat minus one. DisposeFightInfo and MonsterAction index it by
    /// the position in enemymonsters, so those lookups rely on enemymonsters[i] sitting at seat
    /// i+1.
    /// </summary>
    GameObject[] enemyGames = new GameObject[3];


    List<TeamData> monsters;
    /// <summary>
    /// Skill picked through skill1–skill4. SelectMonster returns at once while it is null, and
    /// ClearAction resets it.
    /// </summary>
    skillData selectSkillData;
    /// <summary>
    /// Seat control last clicked in SelectMonster. It is compared with curMonster to accept or
    /// reject self-only and no-self skills.
    /// </summary>
    UserEvent selectMonsetr;


    /// <summary>
    /// 1-based number of the current wave. NEXTMONSTER reads goscene.data.monsters[wave] before it
    /// increments, so that index always holds the next wave.
    /// </summary>
    int wave;
    int maxWave;
    /// <summary>
    /// Round counter. The 2023 entry resets it to 0, and RefreshSpeedData adds one for every
    /// non-null speed list it receives.
    /// </summary>
    int bout;

    /// <summary>
    /// Entry message kept for the whole battle. Its myTeam.battles and myTeam.waits lists are read
    /// and changed in place by the replacement code, and its monsters list supplies the later
    /// waves.
    /// </summary>
    ReceiveGO_SCENE goscene;
    /// <summary>
    /// Seat control of the player monster whose turn it is. PLAYEROPERATIONS and MonsterAction set
    /// it, and ClearAction clears it.
    /// </summary>
    UserEvent curMonster;
    /// <summary>
    /// Model of the acting player monster. SelectMonster plays its attack and sends the skill only
    /// while this is non-null.
    /// </summary>
    GameObject curmonsetrModel;


    /// <summary>
    /// Skills of the acting monster in button order, gathered from the animal's skill1, skill2 and
    /// skill3 arrays. Slot n of the buttons uses entry n-1, and entries past the fourth get no
    /// button.
    /// </summary>
    List<skillData> skilldata = new List<skillData>();
    Queue<ReceiveFightInfo> receiveFights = new Queue<ReceiveFightInfo>();

    /// <summary>
    /// Message that started the current player turn. SelectMonster hands it to the attack callback,
    /// so AtkBack receives that message's data.
    /// </summary>
    ReceiveFightInfo selectReceiveFightInfo;


    /// <summary>
    /// Per-seat values handed to BeAtkCallBack.hp, which BeAtkBack receives as hpmax. RefreshHP
    /// writes maxHp into them and RefreshFightInfo writes an hp/maxHp ratio.
    /// </summary>
    float hp1;
    float hp2;
    float hp3;
    float hp4;
    float hp5;
    float hp6;
    /// <summary>
    /// 等待消息处理
    /// </summary>
    bool waitMsgDispose;
    /// <summary>
    /// 等待敌方怪物
    /// </summary>
    bool isenemyAtk;
    /// <summary>
    /// 是否在等待非死亡替换怪物
    /// </summary>
    bool isreplace;
    /// <summary>
    /// 需要等待返回次数(怪物死亡)
    /// </summary>
    int dmgcount;
    /// <summary>
    /// 当前技能点数
    /// </summary>
    int curSkillPoint;
    /// <summary>
    /// 按下技能计时器
    /// </summary>
    UserEvent longSkill;
    /// <summary>
    /// Accumulated press time. Update adds its time argument while longSkill is set and opens the
    /// skill detail window once the total reaches 1000.
    /// </summary>
    float longtime;
    /// <summary>
    /// Skill under the current press. PointerDown sets it together with longSkill, and SkillUp,
    /// SkillDrag or the opened detail window clear both.
    /// </summary>
    skillData longSkillData;

    /// <summary>
    /// One queued battle message: the numeric code plus its payload re-serialized to JSON.
    /// DisposeFightInfo parses the payload back into the matching type.
    /// </summary>
    public class FightData
    {
        public int code;
        public string data;
    }
    /// <summary>
    /// FIFO of pending battle messages. Update dequeues one only while waitMsgDispose is false, so
    /// messages run one at a time in arrival order.
    /// </summary>
    Queue<FightData> fightDatas = new Queue<FightData>();
    /// <summary>
    /// Orthographic camera size from before the battle. It is saved on entry, restored by Retreat
    /// and passed to the settlement window by LIQUIDATION.
    /// </summary>
    float camerasize;
    /// <summary>
    /// 界面等待多久不操作自动战斗(ms)
    /// </summary>
    float waitTime;
    /// <summary>
    /// Loads the layout, hides both banners and the skill mask, prepares the buff lists and wires
    /// all click, press and drag handlers. No battle data exists yet at this point; that arrives
    /// through Cmd.
    /// </summary>
    public override void Initial(Core.HGUI.UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);

        view = LoadUI<View>("baseUI", "FightWindow");
        // Both banners start hidden. FightSatarAniMation and FightTimeAnimation switch them on
        // with their starting colour and position.
        view.FightStartBg.activeSelf = false;
        view.FightTime.activeSelf = false;
        // Both masks get forbid set and AutoColor off. The skill mask's Context starts hidden and
        // is then shown or hidden by the battle handlers as turns change.
        view.bgmask.forbid = true;
        view.bgmask.AutoColor = false;
        view.skillMask.forbid = true;
        view.skillMask.AutoColor = false;
        view.skillMask.Context.activeSelf = false;

        // Registers BuffUpdate as the item callback before any buff data is bound to the lists.
        InitBuff();

        // Penetrate is set on the four long-press areas that lie over the skill buttons.
        view.skillData1.Penetrate = true;
        view.skillData2.Penetrate = true;
        view.skillData3.Penetrate = true;
        view.skillData4.Penetrate = true;




        // Each seat passes a fixed number, 1–3 for player seats and 4–6 for enemy seats.
        // SelectMonster uses it both for the target-side check and to index mymonsters or
        // enemymonsters.
        view.actionPosition1.Click = (o, e) =>
        {
            SelectMonster(o, 1);
        };
        view.actionPosition2.Click = (o, e) =>
        {
            SelectMonster(o, 2);
        };
        view.actionPosition3.Click = (o, e) =>
        {
            SelectMonster(o, 3);
        };
        view.actionPosition4.Click = (o, e) =>
        {
            SelectMonster(o, 4);
        };
        view.actionPosition5.Click = (o, e) =>
        {
            SelectMonster(o, 5);
        };
        view.actionPosition6.Click = (o, e) =>
        {

            SelectMonster(o, 6);
        };

        // All four skill clicks share one pattern. A slot beyond skilldata is ignored. Otherwise
        // the handler plays the selection sound, clears old target markers, stores the skill,
        // shows only this slot's highlight and marks valid targets through CreateSelectEff.
        view.skill1.Click = (o, e) =>
        {
            if (skilldata.Count >= 1)
            {
                BGMAudioManagerEx.PlayOther("选择技能.mp3");
                GlobalDontDestroy.Instance.SetSelectMonsterHide();
                selectSkillData = skilldata[0];
                view.select1.activeSelf = true;
                view.select2.activeSelf = false;
                view.select3.activeSelf = false;
                view.select4.activeSelf = false;
                CreateSelectEff((EffectType)selectSkillData.effectType);
            }
        };
        // Starts a long press for slot 1 only when that slot has a skill. Update then counts time
        // while longSkill is non-null.
        view.skillData1.PointerDown = (o, e) =>
        {
            if (skilldata.Count < 1)
            {
                return;
            }
            longSkillData = skilldata[0];
            longSkill = o;
        };
        // Release or drag cancels the press, so a short tap or a swipe never reaches the 1000
        // threshold in Update.
        view.skillData1.PointerUp = SkillUp;
        view.skillData1.Drag = SkillDrag;


        view.skill2.Click = (o, e) =>
        {
            if (skilldata.Count >= 2)
            {
                BGMAudioManagerEx.PlayOther("选择技能.mp3");
                GlobalDontDestroy.Instance.SetSelectMonsterHide();
                selectSkillData = skilldata[1];
                view.select1.activeSelf = false;
                view.select2.activeSelf = true;
                view.select3.activeSelf = false;
                view.select4.activeSelf = false;
                CreateSelectEff((EffectType)selectSkillData.effectType);
            }
        };
        view.skillData2.PointerDown = (o, e) =>
        {
            if (skilldata.Count < 2)
            {
                return;
            }
            longSkillData = skilldata[1];
            longSkill = o;
        };
        view.skillData2.PointerUp = SkillUp;
        view.skillData2.Drag = SkillDrag;

        view.skill3.Click = (o, e) =>
        {
            if (skilldata.Count >= 3)
            {
                BGMAudioManagerEx.PlayOther("选择技能.mp3");
                GlobalDontDestroy.Instance.SetSelectMonsterHide();
                selectSkillData = skilldata[2];
                view.select1.activeSelf = false;
                view.select2.activeSelf = false;
                view.select3.activeSelf = true;
                view.select4.activeSelf = false;
                CreateSelectEff((EffectType)selectSkillData.effectType);
            }
        };
        view.skillData3.PointerDown = (o, e) =>
        {
            if (skilldata.Count < 3)
            {
                return;
            }
            longSkillData = skilldata[2];
            longSkill = o;
        };
        view.skillData3.PointerUp = SkillUp;
        view.skillData3.Drag = SkillDrag;

        view.skill4.Click = (o, e) =>
        {
            if (skilldata.Count >= 4)
            {
                BGMAudioManagerEx.PlayOther("选择技能.mp3");
                GlobalDontDestroy.Instance.SetSelectMonsterHide();
                selectSkillData = skilldata[3];
                view.select1.activeSelf = false;
                view.select2.activeSelf = false;
                view.select3.activeSelf = false;
                view.select4.activeSelf = true;
                CreateSelectEff((EffectType)selectSkillData.effectType);
            }
        };
        view.skillData4.PointerDown = (o, e) =>
        {
            if (skilldata.Count < 4)
            {
                return;
            }
            longSkillData = skilldata[3];
            longSkill = o;
        };
        view.skillData4.PointerUp = SkillUp;
        view.skillData4.Drag = SkillDrag;

        // Opens FightPauseWindow on top of this window, with this window as its owner argument.
        view.pause.Click = (o, e) =>
        {
            new FightPauseWindow().Initial(Main, this);
        };
        // Opens the replace window and sends it the player's team from the entry message through
        // the "Init" command.
        view.replace.Click = (o, e) =>
        {
            UIBase pop = new FightReplaceWindow();
            pop.Initial(Main, this, this);
            pop.Cmd("Init", goscene.data.myTeam);
        };
    }

    /// <summary>
    /// Cancels a pending long press. All four long-press areas share this handler.
    /// </summary>
    private void SkillUp(UserEvent o, UserAction a)
    {
        longtime = 0;
        longSkillData = null;
        longSkill = null;
    }

    /// <summary>
    /// Cancels a pending long press on drag, the same way as on release.
    /// </summary>
    private void SkillDrag(UserEvent o, UserAction a, Vector2 v)
    {
        longtime = 0;
        longSkillData = null;
        longSkill = null;
    }

    /// <summary>
    /// FightStartBg动画
    /// </summary>
    public void FightStartBgAniMation()
    {
        // Banner slide-out, a chain of callbacks. The first three durations are a 167 move to x
        // 970, a 500 move to the same spot that acts as a hold, and a 167 move to x 1670.
        var pos = view.FightStartBg.localPosition;
        view.FightStartBg.MoveTo(Vector3.right * 970, 167, false, callBack: (o) =>
        {
            //移动动画
            view.FightStartBg.MoveTo(Vector3.right * 970, 500, false, callBack: (e) =>
            {
                //停顿时间
                view.FightStartBg.MoveTo(Vector3.right * 1670, 167, false, callBack: (w) =>
                {

                });
                // The fade runs alongside the last move. Only when the fade completes is the
                // banner deactivated, which leaves it ready for the next FightSatarAniMation.
                view.FightStartBg.ColorTo(new Color(0, 0, 0, 0), 167, 0, (n) =>
                {
                    view.FightStartBg.activeSelf = false;
                });
            }
           );
        }
        );

    }

    /// <summary>
    /// Resets the banner to the centre at 0.8 alpha. FightSatar then runs 280 from twice its scale
    /// down to 0.9, 50 back to normal, and a 500 hold at normal scale. Only the end of that hold
    /// starts the banner slide-out.
    /// </summary>
    public void FightSatarAniMation()
    {
        view.FightStartBg.localPosition = Vector3.zero;
        view.FightStartBg.MainColor = new Color(0, 0, 0, 0.8f);
        view.FightStartBg.activeSelf = true;

        #region FightSatar动画

        //运动动画
        var pos = view.FightSatar.localScale;
        // Example: with a starting scale of 1, the sequence runs 2 → 0.9 → 1. The saved scale in
        // pos is what it returns to and holds at.
        var start = pos * 2f;
        var end = pos * 0.9f;
        view.FightSatar.localScale = start;
        //缩小
        view.FightSatar.ScaleTo(end, 280, false, 0, (o) =>
        {
            //放大至正常大小
            view.FightSatar.ScaleTo(pos, 50, false, 0, (e) =>
            {
                //停顿500ms
                view.FightSatar.ScaleTo(pos, 500, false, 0, (w) =>
                {
                    FightStartBgAniMation();
                });
            });
        });

        #endregion
    }


    /// <summary>
    /// Shows the wave number on a banner that fades to 0.8 alpha over 167, moves to x 970 and holds
    /// for 500. It then slides to x 1670 while fading out. NEXTMONSTER calls it with the new wave
    /// number.
    /// </summary>
    public void FightTimeAnimation(int index)
    {
        view.FightTime.localPosition = Vector3.zero;
        view.FightTime.MainColor = new Color(0, 0, 0, 0);

        view.TimeText.Text = "第" + index + "波";
        view.FightTime.activeSelf = true;

        //显示
        view.FightTime.ColorTo(new Color(0, 0, 0, 0.8f), 167, 0, (o) =>
        {
            view.FightTime.MoveTo(Vector3.right * 970, 167, false, callBack: (e) =>
            {
                //移动动画
                view.FightTime.MoveTo(Vector3.right * 970, 500, false, callBack: (n) =>
                {
                    //停顿时间
                    view.FightTime.MoveTo(Vector3.right * 1670, 167, true, callBack: null);
                    view.FightTime.ColorTo(new Color(0, 0, 0, 0), 167, 0, null);
                });
            }
           );
        }
       );
    }

    /// <summary>
    /// Marks valid targets for the chosen skill. Self marks the actor's seat. Friendly types mark
    /// occupied player seats, and the no-self type then hides the actor's marker. Enemy skills mark
    /// occupied enemy seats. A seat counts as occupied when its model slot is non-null, and other
    /// types mark nothing.
    /// </summary>
    void CreateSelectEff(EffectType type)
    {
        switch (type)
        {
            case EffectType.Self:
                GlobalDontDestroy.Instance.SetSelectMonster(true, new Vector3[] { curMonster.Context.localPosition });
                break;
            case EffectType.FRIENDLY_UNITS:
                List<UnityEngine.Vector3> pos1 = new List<UnityEngine.Vector3>();
                if (myGames[0] != null)
                {
                    pos1.Add(view.actionPosition1.Context.localPosition);
                }
                if (myGames[1] != null)
                {
                    pos1.Add(view.actionPosition2.Context.localPosition);
                }
                if (myGames[2] != null)
                {
                    pos1.Add(view.actionPosition3.Context.localPosition);
                }
                GlobalDontDestroy.Instance.SetSelectMonster(true, pos1.ToArray());
                break;
            case EffectType.FRIENDLY_UNITS_NO_MY:
                List<UnityEngine.Vector3> pos2 = new List<UnityEngine.Vector3>();
                if (myGames[0] != null)
                {
                    pos2.Add(view.actionPosition1.Context.localPosition);
                }
                if (myGames[1] != null)
                {
                    pos2.Add(view.actionPosition2.Context.localPosition);
                }
                if (myGames[2] != null)
                {
                    pos2.Add(view.actionPosition3.Context.localPosition);
                }
                GlobalDontDestroy.Instance.SetSelectMonster(true, pos2.ToArray());
                // Hides the marker over the actor's own seat, which the list above included.
                GlobalDontDestroy.Instance.SetSelectMonsterHide(curMonster.Context.localPosition);
                break;
            case EffectType.ENEMY_UNITS:
                List<UnityEngine.Vector3> pos = new List<UnityEngine.Vector3>();
                if (enemyGames[0] != null)
                {
                    pos.Add(view.actionPosition4.Context.localPosition);
                }
                if (enemyGames[1] != null)
                {
                    pos.Add(view.actionPosition5.Context.localPosition);
                }
                if (enemyGames[2] != null)
                {
                    pos.Add(view.actionPosition6.Context.localPosition);
                }
                GlobalDontDestroy.Instance.SetSelectMonster(true, pos.ToArray());
                break;
            default:
                break;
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
    /// String commands from other windows. "retreat" leaves the battle. "ClearAction" drops the
    /// current actor and skill and then releases the message queue.
    /// </summary>
    public override void Cmd(string cmd, object dat)
    {
        base.Cmd(cmd, dat);
        switch (cmd)
        {
            case "retreat":
                Retreat();
                break;
            case "ClearAction":
                ClearAction();
                // Clearing the flag lets the next Update dispatch the following queued message.
                waitMsgDispose = false;
                break;
        }
    }

    /// <summary>
    /// Entry (2023) and start (2024) are applied at once. Every other battle code is only queued,
    /// so it is processed later by DisposeFightInfo in order and after the current animations.
    /// </summary>
    public override void Cmd(int cmd, object dat)
    {
        base.Cmd(cmd, dat);
        switch (cmd)
        {

            case 2023://离开探险,进入战斗
                // Switches from the exploration music to the battle music before the battle scene
                // background is turned on.
                BGMAudioManagerEx.PlayOther(ElementAsset.FindResource<AudioClip>("audios.unity3d", "转场音效_耳聆网.wav"));
                BGMAudioManagerEx.Stop();
                BGMAudioManager.Play(ElementAsset.FindResource<AudioClip>("audios.unity3d", "神奇生物-战斗BGM.mp3"));
                BgMask.Instance.SetActive(false);
                SceneBG.Instance.SetActive(true);
                fightDatas.Clear();
                // Saves the current camera size for Retreat and the settlement window, then sizes
                // the camera by screen ratio.
                camerasize = Camera.main.orthographicSize;
                // Example: a 1080×1920 screen has a width/height of 0.5625, so the size is exactly
                // 10. A 1080×2340 screen has about 0.4615, which gives about 11.0, so narrower
                // screens get a wider view.
                Camera.main.orthographicSize = 10 * (1 + (0.5625f - (float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height));
                goscene = dat as ReceiveGO_SCENE;
                monsters = goscene.data.monsters;

                mymonsters.Clear();
                // mymonsters now refers to the entry message's own battles list. Later writes
                // through mymonsters therefore also change goscene.data.myTeam.battles, and the
                // Clear above acted on the previous list.
                mymonsters = goscene.data.myTeam.battles;
                enemymonsters.Clear();
                // Enemies start as wave 0 of the message. enemymonsters keeps its own list object
                // and is refilled on every wave.
                enemymonsters.AddRange(goscene.data.monsters[0].battles);
                // wave starts at 1 so that NEXTMONSTER's goscene.data.monsters[wave] picks the
                // second wave next.
                wave = 1;
                bout = 0;
                waitMsgDispose = false;
                // The starting skill points come from the constant table row with id 5, cast to
                // int before the pips are drawn.
                RefreshSkillPoint((int)ResolvingCSV.GetConstTableByID(5).value);
                // Spawns both teams, then sends request 1024.
                InitFantamal(goscene.data);
                // Clears any buff lists left from a previous battle by binding null and
                // refreshing. It then sets forbid on each list's eventCall.
                view.buff1.BindingData =
                    view.buff2.BindingData =
                    view.buff3.BindingData =
                    view.buff4.BindingData =
                    view.buff5.BindingData =
                    view.buff6.BindingData = null;
                view.buff1.Refresh();
                view.buff2.Refresh();
                view.buff3.Refresh();
                view.buff4.Refresh();
                view.buff5.Refresh();
                view.buff6.Refresh();

                view.buff1.eventCall.forbid = true;
                view.buff2.eventCall.forbid = true;
                view.buff3.eventCall.forbid = true;
                view.buff4.eventCall.forbid = true;
                view.buff5.eventCall.forbid = true;
                view.buff6.eventCall.forbid = true;
                break;
            case 2024://战斗开始动画
                FightSatarAniMation();
                break;
        #region 战斗相关

            case 2028://战斗中
                // Every queued case turns its typed payload back into JSON text, so the queue
                // holds a single FightData type. DisposeFightInfo parses it again into the same
                // type.
                FightData fightData = new FightData();
                fightData.code = cmd;
                ReceiveFightInfo fightInfo = dat as ReceiveFightInfo;
                fightData.data = JsonMapper.ToJson(fightInfo);
                fightDatas.Enqueue(fightData);
                break;

            // 战斗推送
            case 3001:
                FightData fightData1 = new FightData();
                fightData1.code = cmd;
                ReceiveFightInfo fightInfo1 = dat as ReceiveFightInfo;
                fightData1.data = JsonMapper.ToJson(fightInfo1);
                fightDatas.Enqueue(fightData1);
                break;

            // 战斗结束
            case 3003:
                FightData fightData2 = new FightData();
                fightData2.code = cmd;
                ReceiveLiquidationData receiveLiquidation = dat as ReceiveLiquidationData;
                fightData2.data = JsonMapper.ToJson(receiveLiquidation);
                fightDatas.Enqueue(fightData2);
                break;
            // BUFF推送
            case 3004:
                FightData fightData3 = new FightData();
                fightData3.code = cmd;
                ReceiveBuffData recivedata6 = dat as ReceiveBuffData;
                fightData3.data = JsonMapper.ToJson(recivedata6);
                fightDatas.Enqueue(fightData3);
                break;
            case 3005://生成下一波怪物
                FightData fightData4 = new FightData();
                fightData4.code = cmd;
                // 3005 has no payload, so only the code is queued.
                fightDatas.Enqueue(fightData4);
                break;


            case 3006://替换怪物
                FightData fightData5 = new FightData();
                fightData5.code = cmd;
                ReceiveMonsterDatas monsterDatas = dat as ReceiveMonsterDatas;
                fightData5.data = JsonMapper.ToJson(monsterDatas);
                fightDatas.Enqueue(fightData5);
                break;

            //轮到玩家操作
            case 3007:
                FightData fightData6 = new FightData();
                fightData6.code = cmd;
                ReceivePLAYEROPERATIONS recivedata = dat as ReceivePLAYEROPERATIONS;
                fightData6.data = JsonMapper.ToJson(recivedata);
                fightDatas.Enqueue(fightData6);
                break;
        #endregion

            default:
                break;
        }
    }

    /// <summary>
    /// 初始化动物
    /// </summary>
    /// <param name="dat"></param>
    void InitFantamal(ReceiveGO_SCENEData dat)
    {
        // The wave count equals the number of wave entries, and the label starts at "1/" plus that
        // count.
        maxWave = dat.monsters.Count;
        view.wave.Text = "1/" + maxWave;

        // All six seats start hidden. Only seats that receive a monster below are shown again.
        view.actionPosition1.Context.activeSelf = false;
        view.actionPosition2.Context.activeSelf = false;
        view.actionPosition3.Context.activeSelf = false;
        view.actionPosition4.Context.activeSelf = false;
        view.actionPosition5.Context.activeSelf = false;
        view.actionPosition6.Context.activeSelf = false;

        //怪物
        List<MonsterData> myReceiveData = dat.myTeam.battles;

        // Player monsters are placed by their seat field, not by list order, and seats other than
        // 1–3 are skipped. Each model's x scale is set to -1.
        for (int i = 0; i < myReceiveData.Count; i++)
        {
            switch (myReceiveData[i].seat)
            {
                case 1:
                    myGames[0] = CreateFantamal(view.actionPosition1.Context.localPosition, myReceiveData[i].monsterId, false);
                    myGames[0].transform.localScale = new Vector3(-1, 1, 1);
                    view.level1.Text = myReceiveData[i].level.ToString();
                    view.hp1.FillAmount = 1;
                    view.actionPosition1.Context.activeSelf = true;
                    break;
                case 2:
                    myGames[1] = CreateFantamal(view.actionPosition2.Context.localPosition, myReceiveData[i].monsterId, false);
                    myGames[1].transform.localScale = new Vector3(-1, 1, 1);
                    view.level2.Text = myReceiveData[i].level.ToString();
                    view.hp2.FillAmount = 1;
                    view.actionPosition2.Context.activeSelf = true;
                    break;
                case 3:
                    // Seat 3 spawns at a fixed layout position instead of actionPosition3's
                    // position. The same value is seat 3's halo position in PLAYEROPERATIONS and
                    // MonsterAction.
                    myGames[2] = CreateFantamal(new Vector3(-280, -395, 0), myReceiveData[i].monsterId, false);
                    myGames[2].transform.localScale = new Vector3(-1, 1, 1);
                    view.level3.Text = myReceiveData[i].level.ToString();
                    view.hp3.FillAmount = 1;
                    view.actionPosition3.Context.activeSelf = true;
                    break;
                default:
                    break;
            }
        }

        //野怪
        List<MonsterData> enemyReceiveData = dat.monsters[0].battles;
        // Enemies of the first wave go to positions 4–6 by their seat 1–3. They keep their
        // prefab's scale, and the CreateFantamal default picks the monster table for them.
        for (int i = 0; i < enemyReceiveData.Count; i++)
        {
            switch (enemyReceiveData[i].seat)
            {
                case 1:
                    enemyGames[0] = CreateFantamal(view.actionPosition4.Context.localPosition, enemyReceiveData[i].monsterId);
                    view.level4.Text = enemyReceiveData[i].level.ToString();
                    view.hp4.FillAmount = 1;
                    view.actionPosition4.Context.activeSelf = true;
                    break;
                case 2:
                    enemyGames[1] = CreateFantamal(view.actionPosition5.Context.localPosition, enemyReceiveData[i].monsterId);
                    view.level5.Text = enemyReceiveData[i].level.ToString();
                    view.hp5.FillAmount = 1;
                    view.actionPosition5.Context.activeSelf = true;
                    break;
                case 3:
                    enemyGames[2] = CreateFantamal(view.actionPosition6.Context.localPosition, enemyReceiveData[i].monsterId);
                    view.level6.Text = enemyReceiveData[i].level.ToString();
                    view.hp6.FillAmount = 1;
                    view.actionPosition6.Context.activeSelf = true;
                    break;
                default:
                    break;
            }
        }
        // After both sides are spawned, request 1024 is sent over the socket with a new GO_ACTION
        // body.
        RequestGO_ACTION action = new RequestGO_ACTION();
        action.id = 1024;
        action.ver = "0.01";
        action.data = new GO_ACTION();
        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(action));

    }


    /// <summary>
    /// 创建下一波动物
    /// </summary>
    /// <param name="dat"></param>
    void CreateEnemyFantamal(List<MonsterData> dat)
    {
        // Replaces enemymonsters with the new wave and spawns its models by seat. Seats that the
        // new wave leaves empty keep whatever state they already had.
        enemymonsters.Clear();
        enemymonsters.AddRange(dat);
        //野怪
        List<MonsterData> enemyReceiveData = dat;
        for (int i = 0; i < enemyReceiveData.Count; i++)
        {
            switch (enemyReceiveData[i].seat)
            {
                case 1:
                    view.hp4.FillAmount = 1;
                    enemyGames[0] = CreateFantamal(view.actionPosition4.Context.localPosition, enemyReceiveData[i].monsterId);
                    view.actionPosition4.Context.activeSelf = true;
                    view.level4.Text = enemyReceiveData[i].level.ToString();
                    break;
                case 2:
                    view.hp5.FillAmount = 1;
                    enemyGames[1] = CreateFantamal(view.actionPosition5.Context.localPosition, enemyReceiveData[i].monsterId);
                    view.actionPosition5.Context.activeSelf = true;
                    view.level5.Text = enemyReceiveData[i].level.ToString();
                    break;
                case 3:
                    view.hp6.FillAmount = 1;
                    enemyGames[2] = CreateFantamal(view.actionPosition6.Context.localPosition, enemyReceiveData[i].monsterId);
                    view.actionPosition6.Context.activeSelf = true;
                    view.level6.Text = enemyReceiveData[i].level.ToString();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 创建战斗动物
    /// </summary>
    /// <param name="pos">动物坐标</param>
    /// <param name="id">动物ID</param>
    public GameObject CreateFantamal(Vector3 pos, int id, bool ismonster = true)
    {
        // Loads the prefab for the id, using the monster table's avatar for enemies or the animal
        // table's model for player animals. It then instantiates it and moves it to the world
        // point under the given UI position.
        GameObject game;
        if (ismonster)
        {
            var mons = ResolvingCSV.GetBaseMonsterByID(id);
            game = ElementAsset.FindResource<GameObject>("prefabs.unity3d", mons.avatar);
        }
        else
        {
            AnimalBaseData animal = ResolvingCSV.GetAnimalBaseByID(id);
            game = ElementAsset.FindResource<GameObject>("prefabs.unity3d", animal.model);
        }
        GameObject go = MonoBehaviour.Instantiate(game);
        var dd = pos;
        Debug.Log("默认" + dd);
        // Scales the UI position by the seat container's scale, converts it from HGUI to UGUI
        // coordinates, and maps it to world space through the main camera. Example: (-280, -395)
        // with a container scale of 0.5 becomes (-140, -197.5) before conversion. z is then fixed
        // at -99.
        dd.x *= view.actionPosition1.Context.parent.localScale.x;
        dd.y *= view.actionPosition1.Context.parent.localScale.y;
        dd = HguiCoordinateToUgui.ToUgui(dd);
        Debug.Log("UGUI" + dd);
        dd = Camera.main.ScreenToWorldPoint(dd);
        Debug.Log("世界坐标" + dd);
        dd.z = -99;
        go.transform.position = dd;

        return go;
    }

    /// <summary>
    /// Handles a seat click while a skill is selected. A target the skill's effect type does not
    /// allow is rejected. Otherwise the actor's attack plays, request 1028 is sent with the skill
    /// and target id, and the selection is cleared.
    /// </summary>
    public void SelectMonster(UserEvent userEvent, int index)
    {
        if (selectSkillData == null)
        {
            return;
        }
        selectMonsetr = userEvent;
        // Index rule: 1–3 are player seats and 4–6 are enemy seats. Example: an ENEMY_UNITS skill
        // clicked on seat 2 returns here, while on seat 5 it passes. Effect types outside these
        // four pass without a check.
        switch ((EffectType)selectSkillData.effectType)
        {
            case EffectType.Self:
                if (curMonster != selectMonsetr)
                {
                    return;
                }
                break;
            case EffectType.FRIENDLY_UNITS:
                if (index > 3)
                {
                    return;
                }
                break;
            case EffectType.FRIENDLY_UNITS_NO_MY:
                if (index > 3 || curMonster == selectMonsetr)
                {
                    return;
                }
                break;
            case EffectType.ENEMY_UNITS:
                if (index <= 3)
                {
                    return;
                }
                break;
        }
        // Before the attack, markers are redrawn for all three seats of the relevant side, whether
        // occupied or not.
        if (selectSkillData != null && curmonsetrModel != null)
        {
            switch ((EffectType)selectSkillData.effectType)
            {
                case EffectType.Self:
                    break;
                case EffectType.FRIENDLY_UNITS:
                    Vector3[] myPos = new Vector3[3];
                    myPos[0] = view.actionPosition1.Context.localPosition;
                    myPos[1] = view.actionPosition2.Context.localPosition;
                    myPos[2] = view.actionPosition3.Context.localPosition;
                    GlobalDontDestroy.Instance.SetSelectMonster(true, myPos);
                    break;
                case EffectType.FRIENDLY_UNITS_NO_MY:
                    Vector3[] mmPos = new Vector3[3];
                    mmPos[0] = view.actionPosition1.Context.localPosition;
                    mmPos[1] = view.actionPosition2.Context.localPosition;
                    mmPos[2] = view.actionPosition3.Context.localPosition;
                    GlobalDontDestroy.Instance.SetSelectMonster(true, mmPos);
                    GlobalDontDestroy.Instance.SetSelectMonsterHide(curMonster.Context.localPosition);
                    break;
                case EffectType.ENEMY_UNITS:
                    Vector3[] pos = new Vector3[3];
                    pos[0] = view.actionPosition4.Context.localPosition;
                    pos[1] = view.actionPosition5.Context.localPosition;
                    pos[2] = view.actionPosition6.Context.localPosition;
                    GlobalDontDestroy.Instance.SetSelectMonster(true, pos);
                    break;
                default:
                    break;
            }
        }

        // Shows the skill mask while the attack plays. The callback receives the message that
        // started this turn, and AtkBack then decides whether the queue stays blocked.
        if (selectSkillData != null && curmonsetrModel != null)
        {
            view.skillMask.Context.activeSelf = true;
            AtkCallBack atkCallBack = new AtkCallBack();
            atkCallBack.AtkBack = AtkBack;
            atkCallBack.fightInfo = selectReceiveFightInfo;

            curmonsetrModel.GetComponent<Monster>().Atk(atkCallBack);


            RequestUserSkill skill = new RequestUserSkill();
            skill.id = 1028;
            skill.ver = "0.01";
            skill.data = new UserSkill();
            skill.data.skillId = selectSkillData.id;
            skill.data.type = 1;
            // The target id comes from the list slot, not from a seat search. Index 2 uses
            // mymonsters[1] and index 5 uses enemymonsters[1], so this relies on both lists being
            // ordered by seat.
            if (index <= 3)
            {
                skill.data.targetId = mymonsters[index - 1].id;
            }
            else
            {
                skill.data.targetId = enemymonsters[index - 4].id;
            }
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(skill));


            // Clears actor, model and skill, so further clicks return early until the next turn
            // sets them again.
            ClearAction();
        }
    }

    /// <summary>
    /// 清除操作
    /// </summary>
    void ClearAction()
    {
        // Does nothing when no monster is acting. Otherwise it hides the halo and target markers,
        // forgets the actor, its model and the skill, and shows the skill mask.
        if (curMonster != null)
        {
            GlobalDontDestroy.Instance.SetSelectHalo(false, curMonster.Context.localPosition);
            curmonsetrModel = null;
            curMonster = null;
            selectSkillData = null;
            GlobalDontDestroy.Instance.SetSelectMonsterHide();
            view.skillMask.Context.activeSelf = true;
            Debug.Log("停止等待");
        }
    }


    /// <summary>
    /// 发送玩家操作的技能
    /// </summary>
    /// <param name="skill"></param>
    void GetUserSkill(UserSkill skill)
    {
        // Sends a prepared UserSkill as request 1028, the same request id that SelectMonster
        // builds.
        RequestUserSkill skillResult = new RequestUserSkill();
        skillResult.id = 1028;
        skillResult.ver = "0.01";
        skillResult.data = skill;
        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(skillResult));

    }


    /// <summary>
    /// Rebinds buff icons from updateList. Each buff is repeated by its level, and units with id
    /// above 0 go to lists 1–3 while the rest go to 4–6. The method then refreshes units for a new
    /// wave when entry is true, or otherwise continues the fight.
    /// </summary>
    void ReceiveFightInfo(ReceiveFightInfo fightInfo)
    {

        var buffs = fightInfo.data.updateList;

        if (buffs != null)
        {
            for (int i = 0; i < buffs.Count; i++)
            {
                if (buffs[i].buffs != null)
                {
                    var cdbuff = new List<ServerBuffData>();

                    for (int j = 0; j < buffs[i].buffs.Count; j++)
                    {
                        // Example: buffs A at level 2 and B at level 1 bind as A, A, B. A buff at
                        // level 0 adds nothing.
                        for (int l = 0; l < buffs[i].buffs[j].level; l++)
                        {
                            ServerBuffData data = buffs[i].buffs[j];
                            cdbuff.Add(data);
                        }

                    }

                    // A positive id marks a player unit. The same sign rule decides the side in
                    // RefreshHP.
                    if (buffs[i].id > 0)
                    {
                        switch (buffs[i].seat)
                        {
                            case 1: view.buff1.BindingData = cdbuff; view.buff1.Refresh(); break;
                            case 2: view.buff2.BindingData = cdbuff; view.buff2.Refresh(); break;
                            case 3: view.buff3.BindingData = cdbuff; view.buff3.Refresh(); break;
                        }
                    }
                    else
                    {
                        switch (buffs[i].seat)
                        {
                            case 1: view.buff4.BindingData = cdbuff; view.buff4.Refresh(); break;
                            case 2: view.buff5.BindingData = cdbuff; view.buff5.Refresh(); break;
                            case 3: view.buff6.BindingData = cdbuff; view.buff6.Refresh(); break;
                        }
                    }
                }
            }
        }
        if (fightInfo.data.entry == true)
        {
            Debug.Log("生成下一波怪物");
            RefreshFightInfo(fightInfo);
        }
        else
        {
            ContinueFighting(fightInfo);
        }
    }


    /// <summary>
    /// Parses a queued message back to its type and dispatches it. It runs with waitMsgDispose
    /// already set by Update, so each branch or the callbacks it starts must clear the flag for the
    /// queue to move on.
    /// </summary>
    void DisposeFightInfo(FightData data)
    {
        switch (data.code)
        {
            case 3001://战斗推送
                ReceiveFightInfo receiveFightInfo = JsonMapper.ToObject<ReceiveFightInfo>(data.data);
                Debug.Log("战斗推送" + receiveFightInfo.data.runId);

                // Updating the turn order also increments the round counter when a speed list is
                // present.
                RefreshSpeedData(receiveFightInfo.data.speedList);

                // The acting unit is found by runId in either team. Its model gets SetDis, plays
                // its attack, and AtkBack receives this message when the attack ends. isenemyAtk
                // is set on both sides here.
                for (int i = 0; i < mymonsters.Count; i++)
                {
                    if (mymonsters[i] != null && receiveFightInfo.data.runId == mymonsters[i].id)
                    {
                        Debug.Log("战斗推送,我方操作");
                        isenemyAtk = true;
                        // Player models are looked up by seat minus one, while the enemy loop
                        // below uses the list index i.
                        myGames[mymonsters[i].seat - 1].GetComponent<Monster>().SetDis(1);
                        AtkCallBack atkCallBack = new AtkCallBack();
                        atkCallBack.AtkBack = AtkBack;
                        atkCallBack.fightInfo = receiveFightInfo;
                        myGames[mymonsters[i].seat - 1].GetComponent<Monster>().Atk(atkCallBack);
                        view.skillMask.Context.activeSelf = true;
                    }
                }
                for (int i = 0; i < enemymonsters.Count; i++)
                {
                    if (enemymonsters[i] != null && receiveFightInfo.data.runId == enemymonsters[i].id)
                    {
                        Debug.Log("战斗推送,敌方操作");
                        isenemyAtk = true;
                        enemyGames[i].GetComponent<Monster>().SetDis(-1);
                        AtkCallBack atkCallBack = new AtkCallBack();
                        atkCallBack.AtkBack = AtkBack;
                        atkCallBack.fightInfo = receiveFightInfo;
                        enemyGames[i].GetComponent<Monster>().Atk(atkCallBack);
                        view.skillMask.Context.activeSelf = true;
                    }
                }
                break;
            case 2028://战斗
                ReceiveFightInfo receiveFightInfo1 = JsonMapper.ToObject<ReceiveFightInfo>(data.data);
                // Type 2 messages are skipped, and only the queue is released.
                if (receiveFightInfo1.data.type == 2)
                {
                    Debug.Log("跳过，执行下一条指令");
                    waitMsgDispose = false;
                    return;
                }


                // Skill points, stored hp values and damage animations are applied in that order.
                // USE_SKILL releases the queue itself when it starts no hit.
                curSkillPoint = receiveFightInfo1.data.skillPoint;
                RefreshSkillPoint(curSkillPoint);
                RefreshHP(receiveFightInfo1.data.updateList);
                USE_SKILL(receiveFightInfo1.data.dmgDataList);
                break;
            case 3003://战斗结束
                ReceiveLiquidationData receiveLiquidationData = JsonMapper.ToObject<ReceiveLiquidationData>(data.data);
                LIQUIDATION(receiveLiquidationData);
                break;

            case 3004://BUFF推送
                ReceiveBuffData recivedata6 = JsonMapper.ToObject<ReceiveBuffData>(data.data);
                Debug.Log("处理buff");
                // Buff icons update first. DmgDataList then plays the hits, and it releases the
                // queue immediately when the list is null or empty.
                BuffRefresh(recivedata6.data.buffs);
                DmgDataList(recivedata6.data.dmgDataList);
                break;
            case 3005://生成下一波怪物
                NEXTMONSTER();

                break;
            case 3006:
                ReceiveMonsterDatas monsterDatas = JsonMapper.ToObject<ReceiveMonsterDatas>(data.data);
                Debug.Log("接收替换怪物数据");
                ReplacesMonster(monsterDatas.data.replaces);
                break;

            case 3007://轮到玩家操作
                Debug.Log("轮到玩家操作");
                ReceivePLAYEROPERATIONS recivedata = JsonMapper.ToObject<ReceivePLAYEROPERATIONS>(data.data);
                RefreshSpeedData(recivedata.data.speedList);
                PLAYEROPERATIONS(recivedata.data);
                break;
            default:
                Debug.Log($"没有[{data.code}]这个指令");
                break;
        }
    }

    /// <summary>
    /// 刷新行动速度条
    /// </summary>
    /// <param name="speedList"></param>
    public void RefreshSpeedData(List<SpeedData> speedList)
    {
        // Without a speed list, nothing changes, not even the round counter.
        if (speedList == null)
        {
            return;
        }
        // The round label shows bout followed by "/99".
        bout += 1;
        view.bout.Text = $"{bout}/99回合";
        view.icon1.activeSelf =
            view.icon2.activeSelf =
            view.icon3.activeSelf =
            view.icon4.activeSelf =
            view.icon5.activeSelf =
            view.icon6.activeSelf = false;
        // Places the used icons symmetrically around the parent's centre; x1 is the slot width and
        // i is the offset of the outermost slot. Example: width 600 with 6 entries gives x1 = 100
        // and i = 2.5, so icon6 down to icon1 sit at 250, 150, 50, -50, -150 and -250.
        float x = view.icon1.parent.SizeDelta.x;
        float x1 = x / 6;
        float i = speedList.Count / 2f - 0.5f;
        switch (speedList.Count)
        {
            case 6:
                x1 = x / 6;
                view.icon6.localPosition = new Vector3(x1 * i, 0, 0);
                view.icon5.localPosition = new Vector3(x1 * (i - 1), 0, 0);
                view.icon4.localPosition = new Vector3(x1 * (i - 2), 0, 0);
                view.icon3.localPosition = new Vector3(-x1 * (i - 2), 0, 0);
                view.icon2.localPosition = new Vector3(-x1 * (i - 1), 0, 0);
                view.icon1.localPosition = new Vector3(-x1 * i, 0, 0);
                break;
            // Five entries use icon6 to icon2. Here i = 2, which places them at 2, 1, 0, -1 and -2
            // slot widths.
            case 5:
                x1 = x / 5;
                view.icon6.localPosition = new Vector3(x1 * i, 0, 0);
                view.icon5.localPosition = new Vector3(x1 * (i - 1), 0, 0);
                view.icon4.localPosition = new Vector3(x1 * (i - 2), 0, 0);
                view.icon3.localPosition = new Vector3(-x1 * (i - 1), 0, 0);
                view.icon2.localPosition = new Vector3(-x1 * i, 0, 0);
                break;
            // Four entries use icon6 to icon3 at 1.5, 0.5, -0.5 and -1.5 slot widths. Three use
            // icon6 to icon4 at 1, 0 and -1. Any other count keeps the previous positions.
            case 4:
                x1 = x / 4;
                view.icon6.localPosition = new Vector3(x1 * i, 0, 0);
                view.icon5.localPosition = new Vector3(x1 * (i - 1), 0, 0);
                view.icon4.localPosition = new Vector3(-x1 * (i - 1), 0, 0);
                view.icon3.localPosition = new Vector3(-x1 * i, 0, 0);

                break;
            case 3:
                x1 = x / 3;
                view.icon6.localPosition = new Vector3(x1 * i, 0, 0);
                view.icon5.localPosition = new Vector3(x1 * (i - 1), 0, 0);
                view.icon4.localPosition = new Vector3(-x1 * i, 0, 0);

                break;
        }


        for (int j = 0; j < speedList.Count; j++)
        {
            // Player animals and wild monsters are told apart by a failed monster-table lookup. A
            // null result falls back to the animal table's icon; otherwise the monster's head
            // sprite is used.
            var mons = ResolvingCSV.GetBaseMonsterByID(speedList[j].monsterId);
            Sprite sprite = null;
            AnimalBaseData animal = null;
            if (mons == null)
            {
                animal = ResolvingCSV.GetAnimalBaseByID(speedList[j].monsterId);
                sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(animal.icon), animal.icon);
            }
            else
            {
                sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(mons.head), mons.head);
            }
            // The icon's first child gets one colour for units with id above 0 and another for the
            // rest.
            Color32 color = huqiang.Extand.ToColor(0xFF4440FFu);
            if (speedList[j].id > 0)
            {
                color = huqiang.Extand.ToColor(0x7AFE14FFu);
            }
            float hp = (float)speedList[j].rate;
            // The list is reversed onto the icons, so index 0 goes to icon6, which sits at the
            // positive end of the layout above.
            switch (j)
            {
                case 5:
                    view.icon1.Sprite = sprite;
                    view.icon1.GetChild(0).MainColor = color;
                    view.icon1.activeSelf = true;
                    break;
                case 4:
                    view.icon2.Sprite = sprite;
                    view.icon2.GetChild(0).MainColor = color;
                    view.icon2.activeSelf = true;
                    break;
                case 3:
                    view.icon3.Sprite = sprite;
                    view.icon3.GetChild(0).MainColor = color;
                    view.icon3.activeSelf = true;
                    break;
                case 2:
                    view.icon4.Sprite = sprite;
                    view.icon4.GetChild(0).MainColor = color;
                    view.icon4.activeSelf = true;
                    break;
                case 1:
                    view.icon5.Sprite = sprite;
                    view.icon5.GetChild(0).MainColor = color;
                    view.icon5.activeSelf = true;
                    break;
                case 0:
                    view.icon6.Sprite = sprite;
                    view.icon6.GetChild(0).MainColor = color;
                    view.icon6.activeSelf = true;
                    break;
            }

        }

    }

    /// <summary>
    /// 动物BUFFjson解析
    /// </summary>
    /// <param name="ms"></param>
    private void BuffRefresh(List<ServerBuffData> ms)
    {
        // Groups buffs by display position. defId above 0 is matched against player units and uses
        // their seat 1–3; other defIds are matched against enemy units and use seat plus 3. Only
        // positions that receive at least one buff are rebound, so the rest keep their current
        // icons.
        if (ms != null)
        {
            Dictionary<int, List<ServerBuffData>> bufss = new Dictionary<int, List<ServerBuffData>>();
            for (int j = 0; j < ms.Count; j++)
            {
                if (ms[j] != null)
                {
                    if (ms[j].defId > 0)
                    {
                        for (int k = 0; k < mymonsters.Count; k++)
                        {
                            if (ms[j].defId == mymonsters[k].id)
                            {
                                if (bufss.ContainsKey(mymonsters[k].seat))
                                {
                                    bufss[mymonsters[k].seat].Add(ms[j]);
                                }
                                else
                                {
                                    bufss.Add(mymonsters[k].seat, new List<ServerBuffData>());
                                    bufss[mymonsters[k].seat].Add(ms[j]);
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int k = 0; k < enemymonsters.Count; k++)
                        {
                            if (enemymonsters[k] != null && ms[j].defId == enemymonsters[k].id)
                            {
                                if (bufss.ContainsKey(enemymonsters[k].seat + 3))
                                {
                                    bufss[enemymonsters[k].seat + 3].Add(ms[j]);
                                }
                                else
                                {
                                    bufss.Add(enemymonsters[k].seat + 3, new List<ServerBuffData>());
                                    bufss[enemymonsters[k].seat + 3].Add(ms[j]);
                                }
                            }
                        }
                    }
                }
            }

            // Keys 1–6 map directly to buff1–buff6.
            for (int k = 1; k < 7; k++)
            {
                if (bufss.ContainsKey(k))
                {
                    switch (k)
                    {
                        case 1: view.buff1.BindingData = bufss[k]; view.buff1.Refresh(); break;
                        case 2: view.buff2.BindingData = bufss[k]; view.buff2.Refresh(); break;
                        case 3: view.buff3.BindingData = bufss[k]; view.buff3.Refresh(); break;
                        case 4: view.buff4.BindingData = bufss[k]; view.buff4.Refresh(); break;
                        case 5: view.buff5.BindingData = bufss[k]; view.buff5.Refresh(); break;
                        case 6: view.buff6.BindingData = bufss[k]; view.buff6.Refresh(); break;
                    }
                }
            }
        }
    }


    /// <summary>
    /// 玩家操作
    /// </summary>
    /// <param name="data"></param>
    void PLAYEROPERATIONS(PLAYEROPERATIONS data)
    {
        // Prepares the player's turn for the runId monster. It draws skill points, hides the skill
        // mask, places the halo, and fills up to four skill buttons with cost, name, enabled state
        // and cooldown overlay from the message's cds.
        RefreshSkillPoint(data.skillPoint);
        for (int i = 0; i < mymonsters.Count; i++)
        {
            if (mymonsters[i] != null && data.runId == mymonsters[i].id)
            {
                List<CD> cds = data.cds;
                view.skillMask.Context.activeSelf = false;
                isenemyAtk = false;
                var pos = Vector3.zero;
                switch (mymonsters[i].seat)
                {
                    case 1:
                        curMonster = view.actionPosition1; curmonsetrModel = myGames[0];
                        // Halo positions are fixed values per seat rather than read from the seat
                        // controls.
                        pos = new Vector3(-280, 185, 0);
                        break;
                    case 2:
                        curMonster = view.actionPosition2; curmonsetrModel = myGames[1];
                        pos = new Vector3(-355, -105, 0);
                        break;
                    case 3:
                        curMonster = view.actionPosition3; curmonsetrModel = myGames[2];
                        pos = new Vector3(-280, -395, 0);
                        break;
                }
                GlobalDontDestroy.Instance.SetSelectHalo(true, pos);

                AnimalBaseData animal = ResolvingCSV.GetAnimalBaseByID(mymonsters[i].monsterId);

                // A new list is built every turn, in the order skill1, skill2, skill3. Ids that
                // the skill table cannot resolve are left out, which shifts later skills to
                // earlier slots.
                skilldata = new List<skillData>();
                if (animal.skill1 != null)
                {
                    for (int j = 0; j < animal.skill1.Length; j++)
                    {
                        skillData data1 = ResolvingCSV.GetSkillDataByID(animal.skill1[j]);
                        if (data1 != null)
                        {

                            skilldata.Add(data1);
                        }
                    }
                }

                if (animal.skill2 != null)
                {
                    for (int j = 0; j < animal.skill2.Length; j++)
                    {
                        skillData data2 = ResolvingCSV.GetSkillDataByID(animal.skill2[j]);
                        if (data2 != null)
                        {
                            skilldata.Add(data2);
                        }
                    }
                }
                if (animal.skill3 != null)
                {
                    for (int j = 0; j < animal.skill3.Length; j++)
                    {
                        skillData data3 = ResolvingCSV.GetSkillDataByID(animal.skill3[j]);
                        if (data3 != null)
                        {
                            skilldata.Add(data3);
                        }
                    }
                }
                view.expendskill1.Text = "";
                view.expendskill2.Text = "";
                view.expendskill3.Text = "";
                view.expendskill4.Text = "";

                view.name1.Text = "";
                view.name2.Text = "";
                view.name3.Text = "";
                view.name4.Text = "";
                view.select1.activeSelf =
                view.select2.activeSelf =
                view.select3.activeSelf =
                view.select4.activeSelf = false;
                // Every button is first reset to one sprite with forbid set and AutoColor off, and
                // every cooldown overlay is hidden. SkillDifferentiate then sets up only the slots
                // that have a skill.
                var sprite = ElementAsset.FindSprite("pictures.unity3d", "战斗界面", "0");
                (view.skill1.Context as Core.HGUI.HImage).Sprite = sprite;
                (view.skill2.Context as Core.HGUI.HImage).Sprite = sprite;
                (view.skill3.Context as Core.HGUI.HImage).Sprite = sprite;
                (view.skill4.Context as Core.HGUI.HImage).Sprite = sprite;
                view.skill1.forbid = true; view.skill1.AutoColor = false;
                view.skill2.forbid = true; view.skill2.AutoColor = false;
                view.skill3.forbid = true; view.skill3.AutoColor = false;
                view.skill4.forbid = true; view.skill4.AutoColor = false;
                view.cd1.activeSelf =
                view.cd2.activeSelf =
                view.cd3.activeSelf =
                view.cd4.activeSelf=false;
                for (int j = 0; j < skilldata.Count; j++)
                {
                    if (j == 0)
                    {
                        view.expendskill1.Text = skilldata[j].cost.ToString();
                        view.name1.Text = skilldata[j].name;
                        SkillDifferentiate(view.skill1, skilldata[j], view.expendskill1, data.skillPoint);
                        // A slot shows its cooldown overlay when any cds entry for that skill id
                        // has a cd above 0.
                        if (cds != null && cds.Count > 0)
                        {
                            for (int l = 0; l < cds.Count; l++)
                            {
                                if (cds[l].cd>0 && cds[l].skillId == skilldata[j].id)
                                {
                                    view.cd1.activeSelf = true;
                                }
                            }
                        }
                    }
                    else if (j == 1)
                    {
                        view.expendskill2.Text = skilldata[j].cost.ToString();
                        view.name2.Text = skilldata[j].name;
                        SkillDifferentiate(view.skill2, skilldata[j], view.expendskill2, data.skillPoint);
                        if (cds != null && cds.Count > 0)
                        {
                            for (int l = 0; l < cds.Count; l++)
                            {
                                if (cds[l].cd > 0 && cds[l].skillId == skilldata[j].id)
                                {
                                    view.cd2.activeSelf = true;
                                }
                            }
                        }
                    }
                    else if (j == 2)
                    {
                        view.expendskill3.Text = skilldata[j].cost.ToString();
                        view.name3.Text = skilldata[j].name;
                        SkillDifferentiate(view.skill3, skilldata[j], view.expendskill3, data.skillPoint);
                        if (cds != null && cds.Count > 0)
                        {
                            for (int l = 0; l < cds.Count; l++)
                            {
                                if (cds[l].cd > 0 && cds[l].skillId == skilldata[j].id)
                                {
                                    view.cd3.activeSelf = true;
                                }
                            }
                        }
                    }
                    else if (j == 3)
                    {
                        view.expendskill4.Text = skilldata[j].cost.ToString();
                        view.name4.Text = skilldata[j].name;
                        SkillDifferentiate(view.skill4, skilldata[j], view.expendskill4, data.skillPoint);
                        if (cds != null && cds.Count > 0)
                        {
                            for (int l = 0; l < cds.Count; l++)
                            {
                                if (cds[l].cd > 0 && cds[l].skillId == skilldata[j].id)
                                {
                                    view.cd4.activeSelf = true;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// [{"seat":1,"hp":-1},{"seat":2,"hp":-1},{"seat":3,"hp":-1},{"seat":4,"hp":-1},{"seat":5,"hp":-1},{"seat":6,"hp":-1}]}}
    /// </summary>
    /// <param name="list"></param>
    void USE_SKILL(List<DmgDataList> list)
    {
        // Starts a hit animation for each valid damage entry in every group and counts the hits in
        // dmgcount; BeAtkBack later takes them off. Example: groups with 2 and 1 valid entries set
        // dmgcount to 3. If no hit starts, the queue is released at once.
        dmgcount = 0;
        for (int i = 0; i < list.Count; i++)
        {
            for (int j = 0; j < list[i].list.Count; j++)
            {
                BeAtkCallBack beAtkCallBack = new BeAtkCallBack();
                beAtkCallBack.BeAtkBack = BeAtkBack;
                beAtkCallBack.dmgData = list[i].list[j];
                // monsterId above 0 selects the player side, and seat picks the bar, the stored hp
                // value and the position. Seats outside 1–3 start nothing and are not counted.
                if (list[i].list[j].monsterId > 0)
                {
                    switch (list[i].list[j].seat)
                    {
                        case 1:
                            beAtkCallBack.element = view.hp1;
                            beAtkCallBack.hp = hp1;
                            beAtkCallBack.pos = view.actionPosition1.Context.localPosition;
                            dmgcount++;
                            myGames[list[i].list[j].seat - 1].GetComponent<Monster>().BeATK(beAtkCallBack);
                            GlobalDontDestroy.Instance.CreatHitEff(beAtkCallBack.pos);
                            break;
                        case 2:
                            beAtkCallBack.element = view.hp2;
                            beAtkCallBack.hp = hp2;
                            beAtkCallBack.pos = view.actionPosition2.Context.localPosition;
                            dmgcount++;
                            myGames[list[i].list[j].seat - 1].GetComponent<Monster>().BeATK(beAtkCallBack);
                            GlobalDontDestroy.Instance.CreatHitEff(beAtkCallBack.pos);
                            break;
                        case 3:
                            beAtkCallBack.element = view.hp3;
                            beAtkCallBack.hp = hp3;
                            beAtkCallBack.pos = view.actionPosition3.Context.localPosition;
                            dmgcount++;
                            myGames[list[i].list[j].seat - 1].GetComponent<Monster>().BeATK(beAtkCallBack);
                            GlobalDontDestroy.Instance.CreatHitEff(beAtkCallBack.pos);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    switch (list[i].list[j].seat)
                    {
                        case 1:
                            beAtkCallBack.element = view.hp4;
                            beAtkCallBack.hp = hp4;
                            beAtkCallBack.pos = view.actionPosition4.Context.localPosition;
                            dmgcount++;
                            enemyGames[list[i].list[j].seat - 1].GetComponent<Monster>().BeATK(beAtkCallBack);
                            GlobalDontDestroy.Instance.CreatHitEff(beAtkCallBack.pos);
                            break;
                        case 2:
                            beAtkCallBack.element = view.hp5;
                            beAtkCallBack.hp = hp5;
                            beAtkCallBack.pos = view.actionPosition5.Context.localPosition;
                            dmgcount++;
                            enemyGames[list[i].list[j].seat - 1].GetComponent<Monster>().BeATK(beAtkCallBack);
                            GlobalDontDestroy.Instance.CreatHitEff(beAtkCallBack.pos);
                            break;
                        case 3:
                            beAtkCallBack.element = view.hp6;
                            beAtkCallBack.hp = hp6;
                            beAtkCallBack.pos = view.actionPosition6.Context.localPosition;
                            dmgcount++;
                            enemyGames[list[i].list[j].seat - 1].GetComponent<Monster>().BeATK(beAtkCallBack);
                            GlobalDontDestroy.Instance.CreatHitEff(beAtkCallBack.pos);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        if (dmgcount <= 0)
        {
            Debug.Log("伤害数量" + dmgcount);
            waitMsgDispose = false;
        }
    }


    /// <summary>
    /// Flat-list variant of USE_SKILL used for buff messages. It counts and starts one hit per
    /// valid entry, and a null or empty list releases the queue immediately.
    /// </summary>
    void DmgDataList(List<DmgData> list)
    {
        if (list == null || list.Count <= 0)
        {
            waitMsgDispose = false;
            Debug.Log("没有造成伤害");
            return;
        }
        dmgcount = 0;
        for (int j = 0; j < list.Count; j++)
        {
            BeAtkCallBack beAtkCallBack = new BeAtkCallBack();
            beAtkCallBack.BeAtkBack = BeAtkBack;
            beAtkCallBack.dmgData = list[j];

            #region
            if (list[j].monsterId > 0)
            {
                switch (list[j].seat)
                {
                    case 1:
                        beAtkCallBack.element = view.hp1;
                        beAtkCallBack.hp = hp1;
                        // This variant takes hit positions from GlobalPosition, while USE_SKILL
                        // uses Context.localPosition.
                        beAtkCallBack.pos = view.actionPosition1.GlobalPosition;
                        dmgcount++;
                        myGames[list[j].seat - 1].GetComponent<Monster>().BeATK(beAtkCallBack);
                        GlobalDontDestroy.Instance.CreatHitEff(beAtkCallBack.pos);
                        break;
                    case 2:
                        beAtkCallBack.element = view.hp2;
                        beAtkCallBack.hp = hp2;
                        beAtkCallBack.pos = view.actionPosition2.GlobalPosition;
                        dmgcount++;
                        myGames[list[j].seat - 1].GetComponent<Monster>().BeATK(beAtkCallBack);
                        GlobalDontDestroy.Instance.CreatHitEff(beAtkCallBack.pos);

                        break;
                    case 3:
                        beAtkCallBack.element = view.hp3;
                        beAtkCallBack.hp = hp3;
                        beAtkCallBack.pos = view.actionPosition3.GlobalPosition;
                        dmgcount++;
                        myGames[list[j].seat - 1].GetComponent<Monster>().BeATK(beAtkCallBack);
                        GlobalDontDestroy.Instance.CreatHitEff(beAtkCallBack.pos);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (list[j].seat)
                {
                    case 1:
                        beAtkCallBack.element = view.hp4;
                        beAtkCallBack.hp = hp4;
                        beAtkCallBack.pos = view.actionPosition4.GlobalPosition;
                        dmgcount++;
                        enemyGames[list[j].seat - 1].GetComponent<Monster>().BeATK(beAtkCallBack);
                        GlobalDontDestroy.Instance.CreatHitEff(beAtkCallBack.pos);

                        break;
                    case 2:
                        beAtkCallBack.element = view.hp5;
                        beAtkCallBack.hp = hp5;
                        beAtkCallBack.pos = view.actionPosition5.GlobalPosition;
                        dmgcount++;
                        enemyGames[list[j].seat - 1].GetComponent<Monster>().BeATK(beAtkCallBack);
                        GlobalDontDestroy.Instance.CreatHitEff(beAtkCallBack.pos);
                        break;
                    case 3:
                        beAtkCallBack.element = view.hp6;
                        beAtkCallBack.hp = hp6;
                        beAtkCallBack.pos = view.actionPosition6.GlobalPosition;
                        dmgcount++;
                        enemyGames[list[j].seat - 1].GetComponent<Monster>().BeATK(beAtkCallBack);
                        GlobalDontDestroy.Instance.CreatHitEff(beAtkCallBack.pos);
                        break;
                    default:
                        break;
                }
            }
            #endregion
        }
        if (dmgcount <= 0)
        {
            waitMsgDispose = false;
        }
    }

    /// <summary>
    /// Writes each unit's maxHp into hp1–hp3 when its id is above 0, or into hp4–hp6 otherwise,
    /// chosen by seat. USE_SKILL later passes these values to BeAtkCallBack.
    /// </summary>
    void RefreshHP(List<MonsterData> datas)
    {
        for (int i = 0; i < datas.Count; i++)
        {
            float hp = (float)datas[i].hp / datas[i].maxHp;
            if (datas[i].id > 0)
            {
                switch (datas[i].seat)
                {
                    case 1: hp1 = datas[i].maxHp; break;
                    case 2: hp2 = datas[i].maxHp; break;
                    case 3: hp3 = datas[i].maxHp; break;
                }
            }
            else
            {
                switch (datas[i].seat)
                {
                    case 1: hp4 = datas[i].maxHp; break;
                    case 2: hp5 = datas[i].maxHp; break;
                    case 3: hp6 = datas[i].maxHp; break;
                }
            }
        }
    }

    /// <summary>
    /// Spawns the next wave when one remains and advances the label, then always plays the wave
    /// banner and releases the queue. Example: with 3 waves at wave 1, monsters[1] spawns and the
    /// label reads 2/3. At wave 3 nothing spawns, but the banner still shows 3.
    /// </summary>
    void NEXTMONSTER()
    {
        Debug.Log("生成下一波怪物");
        if (goscene.data.monsters.Count > wave)
        {
            CreateEnemyFantamal(goscene.data.monsters[wave].battles);
            wave++;
            view.wave.Text = wave + "/" + maxWave;
        }
        FightTimeAnimation(wave);
        waitMsgDispose = false;
    }

    /// <summary>
    /// 刷新技能点
    /// </summary>
    /// <param name="skillPoint"></param>
    void RefreshSkillPoint(int skillPoint)
    {
        // Resets all six pips to the empty sprite and lights the first skillPoint of them.
        // Example: 4 lights energy1–energy4, and 9 lights all six. Zero or a negative value lights
        // none.
        var energyBg = ElementAsset.FindSprite("pictures.unity3d", "战斗界面", "战斗界面_3");
        view.energy1.Sprite = energyBg;
        view.energy2.Sprite = energyBg;
        view.energy3.Sprite = energyBg;
        view.energy4.Sprite = energyBg;
        view.energy5.Sprite = energyBg;
        view.energy6.Sprite = energyBg;
        // The stored value is capped at 6 to match the number of pips; the loop below needs no cap
        // because it stops at six.
        curSkillPoint = skillPoint >= 6 ? 6 : skillPoint;
        for (int i = 0; i < 6; i++)
        {
            if (skillPoint >= i + 1)
            {

                switch (i)
                {
                    case 0: view.energy1.Sprite = ElementAsset.FindSprite("pictures.unity3d", "战斗界面", "战斗界面_2"); break;
                    case 1: view.energy2.Sprite = ElementAsset.FindSprite("pictures.unity3d", "战斗界面", "战斗界面_2"); break;
                    case 2: view.energy3.Sprite = ElementAsset.FindSprite("pictures.unity3d", "战斗界面", "战斗界面_2"); break;
                    case 3: view.energy4.Sprite = ElementAsset.FindSprite("pictures.unity3d", "战斗界面", "战斗界面_2"); break;
                    case 4: view.energy5.Sprite = ElementAsset.FindSprite("pictures.unity3d", "战斗界面", "战斗界面_2"); break;
                    case 5: view.energy6.Sprite = ElementAsset.FindSprite("pictures.unity3d", "战斗界面", "战斗界面_2"); break;
                }

            }
        }
    }

    /// <summary>
    /// 战斗结算
    /// </summary>
    /// <param name="liquidationData"></param>
    void LIQUIDATION(ReceiveLiquidationData liquidationData)
    {
        // Destroys all spawned models and switches music. It then opens the settlement window,
        // hands it the saved camera size and the result, and finally swaps the battle background
        // back to the normal mask and hides the target markers.
        for (int i = 0; i < myGames.Length; i++)
        {
            if (myGames[i] != null)
            {
                GameObject.DestroyImmediate(myGames[i]);
            }
        }
        for (int i = 0; i < enemyGames.Length; i++)
        {
            if (enemyGames[i] != null)
            {
                GameObject.DestroyImmediate(enemyGames[i]);
            }
        }

        BGMAudioManager.Stop();
        BGMAudioManager.Play("audios.unity3d", "神奇生物-食堂 BGM.mp3");
        UIPage.CurrentPage.PopUpWindow<FightLiquidationWindow>(null);
        // The camera size is sent before the 3003 result, to the window that is current after the
        // pop-up.
        UIPage.CurrentPage.currentPop.Cmd("camerasize", camerasize);
        UIPage.CurrentPage.currentPop.Cmd(3003, liquidationData);
        SceneBG.Instance.SetActive(false);
        BgMask.Instance.SetActive(true);
        GlobalDontDestroy.Instance.SetSelectMonster(false, Vector3.zero);
    }

    /// <summary>
    /// Swaps player seats with bench monsters from message 3006. The seat's model is rebuilt, the
    /// incoming record takes the seat, and the outgoing record moves into waits. mymonsters is the
    /// entry message's list, so these writes also change goscene.
    /// </summary>
    public void ReplacesMonster(List<BaseMonsterData> mm)
    {
        for (int i = 0; i < mm.Count; i++)
        {
            // GetMonster returns the record held in goscene's lists, so the seat and hp edits
            // below change that shared team data.
            var incoming = GetMonster(mm[i]);
            MonsterData outgoing;
            switch (mm[i].seat)
            {
                case 1:
                    GameObject.DestroyImmediate(myGames[0]);
                    myGames[0] = CreateFantamal(view.actionPosition1.Context.localPosition, mm[i].monsterId, false);
                    myGames[0].transform.localScale = new Vector3(-1, 1, 1);
                    view.hp1.FillAmount = 1;
                    view.actionPosition1.Context.activeSelf = true;

                    outgoing = mymonsters[0];
                    outgoing.seat = incoming.seat;
                    outgoing.hp = incoming.hp;
                    mymonsters[0] = incoming;
                    mymonsters[0].seat = 1;
                    // outgoing.seat now holds the incoming monster's old bench seat, so seat minus
                    // 4 picks its waits slot. Example: an incoming monster from seat 5 sends the
                    // outgoing record to waits[1].
                    goscene.data.myTeam.waits[outgoing.seat - 4] = outgoing;
                    break;
                case 2:
                    GameObject.DestroyImmediate(myGames[1]);
                    myGames[1] = CreateFantamal(view.actionPosition2.Context.localPosition, mm[i].monsterId, false);
                    myGames[1].transform.localScale = new Vector3(-1, 1, 1);
                    view.hp2.FillAmount = 1;
                    view.actionPosition2.Context.activeSelf = true;
                    outgoing = mymonsters[1];
                    outgoing.seat = incoming.seat;
                    mymonsters[1] = incoming;
                    mymonsters[1].seat = 2;
                    goscene.data.myTeam.waits[outgoing.seat - 4] = outgoing;


                    break;
                case 3:
                    GameObject.DestroyImmediate(myGames[2]);
                    myGames[2] = CreateFantamal(view.actionPosition3.Context.localPosition, mm[i].monsterId, false);
                    myGames[2].transform.localScale = new Vector3(-1, 1, 1);
                    view.hp3.FillAmount = 1;
                    view.actionPosition3.Context.activeSelf = true;
                    outgoing = mymonsters[2];
                    outgoing.seat = incoming.seat;
                    mymonsters[2] = incoming;
                    mymonsters[2].seat = 3;
                    goscene.data.myTeam.waits[outgoing.seat - 4] = outgoing;
                    break;
            }
        }
        // The queue is released once all replacements are applied.
        waitMsgDispose = false;
    }

    /// <summary>
    /// 获取允许
    /// </summary>
    /// <param name="data"></param>
    MonsterData GetMonster(BaseMonsterData data)
    {
        // Finds the team record with this id, searching active battles first and then the bench.
        // It returns null when neither list has it.
        for (int i = 0; i < goscene.data.myTeam.battles.Count; i++)
        {
            if (goscene.data.myTeam.battles[i].id == data.id)
            {
                return goscene.data.myTeam.battles[i];
            }
        }
        for (int i = 0; i < goscene.data.myTeam.waits.Count; i++)
        {
            if (goscene.data.myTeam.waits[i].id == data.id)
            {
                return goscene.data.myTeam.waits[i];
            }
        }
        return null;
    }


    /// <summary>
    /// 撤退
    /// </summary>
    public void Retreat()
    {
        // Destroys both teams' models, restores the non-battle background and clears markers and
        // halo. It then reopens the exploration window, sends request 1029 and restores the camera
        // size saved on entry.
        for (int i = 0; i < enemyGames.Length; i++)
        {
            GameObject.DestroyImmediate(enemyGames[i]);
        }
        for (int i = 0; i < myGames.Length; i++)
        {
            GameObject.DestroyImmediate(myGames[i]);
        }
        SceneBG.Instance.SetActive(false);
        BgMask.Instance.SetActive(true);
        GlobalDontDestroy.Instance.SetSelectMonster(false, Vector3.zero);
        GlobalDontDestroy.Instance.SetSelectMonsterHide();
        GlobalDontDestroy.Instance.SetSelectHalo(false, Vector3.zero);
        (UIPage.CurrentPage.PopUpWindow<ExploreWindow>(null) as ExploreWindow).Show(null);
        RequestRETREAT requestRETREAT = new RequestRETREAT();
        requestRETREAT.id = 1029;
        requestRETREAT.ver = "0.01";
        requestRETREAT.data = new RETREAT();
        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(requestRETREAT));
        Camera.main.orthographicSize = camerasize;
    }

    /// <summary>
    /// 按下技能详情弹窗
    /// </summary>
    public override void Update(float time)
    {
        // First advances the long-press timer and opens the skill detail window at 1000, clearing
        // the press. Then, if no message is in progress, it marks one as in progress and
        // dispatches the next queued message. The flag is set before the call, so a handler can
        // release it synchronously when no animation is needed.
        base.Update(time);
        if (longSkill != null)
        {
            longtime += time;
            if (longtime >= 1000)
            {
                Debug.Log("显示技能详情");
                new SkillDetailWindow().Initial(Main, this, longSkillData);
                longSkill = null;
                longSkillData = null;
                longtime = 0;
            }
        }
        if (!waitMsgDispose)
        {
            if (fightDatas.Count > 0)
            {
                waitMsgDispose = true;
                DisposeFightInfo(fightDatas.Dequeue());
            }
        }
    }


    private void InitBuff()
    {
        view.buff1.SetItemUpdate<ItemView, ServerBuffData>(BuffUpdate);
        view.buff2.SetItemUpdate<ItemView, ServerBuffData>(BuffUpdate);
        view.buff3.SetItemUpdate<ItemView, ServerBuffData>(BuffUpdate);
        view.buff4.SetItemUpdate<ItemView, ServerBuffData>(BuffUpdate);
        view.buff5.SetItemUpdate<ItemView, ServerBuffData>(BuffUpdate);
        view.buff6.SetItemUpdate<ItemView, ServerBuffData>(BuffUpdate);
    }
    /// <summary>
    /// Fills one buff icon. Item index 9 gets a fixed sprite instead of a buff icon, and every
    /// other item uses the icon named in the buff table for buffId. A missing table entry logs the
    /// id.
    /// </summary>
    void BuffUpdate(ItemView item, ServerBuffData data, int index)
    {
        if (index == 9)
        {
            item.icon.Sprite = ElementAsset.FindSprite("pictures.unity3d", "buff", "收起");
            return;
        }
        var buff = ResolvingCSV.GetBuffDataByID(data.buffId);
        if (buff == null)
        {
            Debug.LogError(data.buffId);
        }
        item.icon.Sprite = ElementAsset.FindSprite("pictures.unity3d", "buff", buff.icon);
    }
    /// <summary>
    /// 刷新动物界面
    /// </summary>
    /// <param name="fightInfo"></param>
    void RefreshFightInfo(ReceiveFightInfo fightInfo)
    {
        // For each updated unit, finds it in its team and stores the hp ratio in the seat field. A
        // ratio of 0 or below starts the death animation. Hit animations then play for damage
        // entries aimed at that unit. Example: hp 60 of maxHp 120 gives 0.5, and hp 0 gives 0,
        // which triggers Die.
        var mm = fightInfo.data.updateList;

        if (mm != null)
        {
            for (int j = 0; j < mm.Count; j++)
            {
                for (int i = 0; i < mymonsters.Count; i++)
                {
                    if (mymonsters[i] != null && mm[j].id == mymonsters[i].id)
                    {
                        switch (mm[j].seat)
                        {
                            case 1:
                                hp1 = (float)mm[j].hp / mm[j].maxHp;
                                if (hp1 <= 0 && myGames[0] != null)
                                {
                                    DieCallBack dieCallBack = new DieCallBack();
                                    dieCallBack.DieBack = DieBack;
                                    dieCallBack.index = 0;
                                    dieCallBack.isEnemy = false;
                                    dieCallBack.fightInfo = fightInfo;
                                    myGames[0].GetComponent<Monster>().Die(dieCallBack);
                                }
                                break;
                            case 2:
                                hp2 = (float)mm[j].hp / mm[j].maxHp;
                                if (hp2 <= 0 && myGames[1] != null)
                                {
                                    DieCallBack dieCallBack = new DieCallBack();
                                    dieCallBack.DieBack = DieBack;
                                    dieCallBack.index = 1;
                                    dieCallBack.isEnemy = false;
                                    dieCallBack.fightInfo = fightInfo;
                                    myGames[1].GetComponent<Monster>().Die(dieCallBack);
                                }
                                break;
                            case 3:
                                hp3 = (float)mm[j].hp / mm[j].maxHp;
                                if (hp3 <= 0 && myGames[2] != null)
                                {
                                    DieCallBack dieCallBack = new DieCallBack();
                                    dieCallBack.DieBack = DieBack;
                                    dieCallBack.index = 2;
                                    dieCallBack.isEnemy = false;
                                    dieCallBack.fightInfo = fightInfo;
                                    myGames[2].GetComponent<Monster>().Die(dieCallBack);
                                }
                                break;
                        }
                        //播放受击
                        for (int k = 0; k < fightInfo.data.dmgDataList.Count; k++)
                        {
                            for (int h = 0; h < fightInfo.data.dmgDataList[k].list.Count; h++)
                            {
                                // Only the first matching entry in each damage group is played;
                                // break leaves the inner loop and moves on to the next group.
                                if (mm[j].id == fightInfo.data.dmgDataList[k].list[h].monsterId)
                                {
                                    BeAtkCallBack beAtkCallBack = new BeAtkCallBack();
                                    beAtkCallBack.BeAtkBack = BeAtkBack;
                                    dmgcount = fightInfo.data.dmgDataList.Count;
                                    beAtkCallBack.dmgData = fightInfo.data.dmgDataList[k].list[h];
                                    switch (mm[j].seat)
                                    {
                                        case 1:
                                            beAtkCallBack.element = view.hp1;
                                            beAtkCallBack.hp = hp1;
                                            beAtkCallBack.pos = view.actionPosition1.GlobalPosition;

                                            break;
                                        case 2:
                                            beAtkCallBack.element = view.hp2;
                                            beAtkCallBack.hp = hp2;
                                            beAtkCallBack.pos = view.actionPosition2.GlobalPosition;
                                            break;
                                        case 3:
                                            beAtkCallBack.element = view.hp3;
                                            beAtkCallBack.pos = view.actionPosition3.GlobalPosition;
                                            beAtkCallBack.hp = hp3;
                                            break;
                                    }
                                    GlobalDontDestroy.Instance.CreatHitEff(beAtkCallBack.pos);

                                    // The model slot may already be destroyed by a death, so the
                                    // hit is skipped for a null slot.
                                    if (myGames[mm[j].seat - 1] != null)
                                    {
                                        myGames[mm[j].seat - 1].GetComponent<Monster>().BeATK(beAtkCallBack);
                                    }
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }

                // The enemy side mirrors the player loop, using hp4–hp6 and enemyGames by seat
                // minus one.
                for (int i = 0; i < enemymonsters.Count; i++)
                {
                    if (enemymonsters[i] != null && mm[j].id == enemymonsters[i].id)
                    {
                        switch (mm[j].seat)
                        {
                            case 1:
                                hp4 = (float)mm[j].hp / mm[j].maxHp;
                                if (hp4 <= 0 && enemyGames[0] != null)
                                {
                                    // The enemy entry is nulled before its death animation. From
                                    // then on, runId matching, buff grouping and this loop skip
                                    // it, as they all test for null.
                                    enemymonsters[0] = null;
                                    DieCallBack dieCallBack = new DieCallBack();
                                    dieCallBack.DieBack = DieBack;
                                    dieCallBack.index = 0;
                                    dieCallBack.isEnemy = true;
                                    dieCallBack.fightInfo = fightInfo;
                                    enemyGames[0].GetComponent<Monster>().Die(dieCallBack);
                                }
                                break;
                            case 2:
                                hp5 = (float)mm[j].hp / mm[j].maxHp;
                                if (hp5 <= 0 && enemyGames[1] != null)
                                {
                                    enemymonsters[1] = null;
                                    DieCallBack dieCallBack = new DieCallBack();
                                    dieCallBack.DieBack = DieBack;
                                    dieCallBack.index = 1;
                                    dieCallBack.isEnemy = true;
                                    dieCallBack.fightInfo = fightInfo;
                                    enemyGames[1].GetComponent<Monster>().Die(dieCallBack);
                                }
                                break;
                            case 3:
                                hp6 = (float)mm[j].hp / mm[j].maxHp;
                                if (hp6 <= 0 && enemyGames[2] != null)
                                {
                                    enemymonsters[2] = null;
                                    DieCallBack dieCallBack = new DieCallBack();
                                    dieCallBack.DieBack = DieBack;
                                    dieCallBack.index = 2;
                                    dieCallBack.isEnemy = true;
                                    dieCallBack.fightInfo = fightInfo;
                                    enemyGames[2].GetComponent<Monster>().Die(dieCallBack);
                                }
                                break;
                        }

                        //播放受击
                        for (int k = 0; k < fightInfo.data.dmgDataList.Count; k++)
                        {
                            for (int h = 0; h < fightInfo.data.dmgDataList[k].list.Count; h++)
                            {
                                if (mm[j].id == fightInfo.data.dmgDataList[k].list[h].monsterId)
                                {
                                    BeAtkCallBack beAtkCallBack = new BeAtkCallBack();
                                    beAtkCallBack.BeAtkBack = BeAtkBack;
                                    beAtkCallBack.dmgData = fightInfo.data.dmgDataList[k].list[h];
                                    switch (mm[j].seat)
                                    {
                                        case 1:
                                            beAtkCallBack.element = view.hp4;
                                            beAtkCallBack.hp = hp4;
                                            beAtkCallBack.pos = view.actionPosition4.GlobalPosition;
                                            break;
                                        case 2:
                                            beAtkCallBack.element = view.hp5;
                                            beAtkCallBack.hp = hp5;
                                            beAtkCallBack.pos = view.actionPosition5.GlobalPosition;
                                            break;
                                        case 3:
                                            beAtkCallBack.element = view.hp6;
                                            beAtkCallBack.hp = hp6;
                                            beAtkCallBack.pos = view.actionPosition6.GlobalPosition;
                                            break;
                                    }
                                    GlobalDontDestroy.Instance.CreatHitEff(beAtkCallBack.pos);

                                    enemyGames[mm[j].seat - 1].GetComponent<Monster>().BeATK(beAtkCallBack);
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets up a skill button by release type. The four feature types get their race sprite and a
    /// visible cost, with forbid cleared only when point covers the cost. Basic skills hide the
    /// cost, keep forbid set and get a fixed sprite. Other types keep the reset state. Example:
    /// cost 3 with 2 points sets forbid and tints the button to 128 grey.
    /// </summary>
    void SkillDifferentiate(UserEvent user,skillData dat, Core.HGUI.HText text, int point)
    {

        switch ((ReleaseType)dat.mType)
        {
            case ReleaseType.FEATURE_SKIL1:
            case ReleaseType.FEATURE_SKIL2:
            case ReleaseType.FEATURE_SKIL3:
            case ReleaseType.FEATURE_SKIL4:
                SkillDataDifferentiate(user, dat);
                text.activeSelf = true;
                if (point >= dat.cost)
                {
                    user.forbid = false;
                    user.AutoColor = true;
                    user.Context.MainColor = new Color32(255, 255, 255, 255);
                }
                else
                {
                    user.forbid = true;
                    user.AutoColor = false;
                    user.Context.MainColor = new Color32(128, 128, 128, 255);
                }
                break;
            case ReleaseType.BASIC:
                text.activeSelf = false;
                user.forbid = true;
                (user.Context as Core.HGUI.HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "战斗界面", "战斗界面_16");
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// The button sprite is the one named after the skill's race value in the battle sprite sheet.
    /// </summary>
    void SkillDataDifferentiate(UserEvent user, skillData data)
    {
        (user.Context as Core.HGUI.HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "战斗界面", data.race.ToString());

    }

    /// <summary>
    /// Applies replacements carried inside a fight message. A player entry whose seat matches is
    /// swapped and its model rebuilt and flipped, while seats 4 and 5 write into waits[0] and
    /// waits[1]. The method then redraws skill points and runs the same refresh-and-action steps as
    /// ContinueFighting.
    /// </summary>
    public void ReplacesMonster(ReceiveFightInfo fightInfo)
    {
        var ms = fightInfo.data.replaces;
        if (mymonsters != null)
        {
            if (ms != null)
            {
                for (int i = 0; i < ms.Count; i++)
                {
                    for (int j = 0; j < mymonsters.Count; j++)
                    {
                        // The else branch runs for every team entry whose seat differs, so one
                        // bench record can be written into waits several times; each write stores
                        // the same record.
                        if (mymonsters[j].seat == ms[i].seat)
                        {
                            mymonsters[j] = null;
                            switch (ms[i].seat)
                            {

                                case 1:
                                    GameObject.DestroyImmediate(myGames[j]);

                                    var go = CreateFantamal(view.actionPosition1.Context.localPosition, ms[i].monsterId, false);
                                    myGames[j] = go;
                                    mymonsters[j] = ms[i];
                                    view.hp1.FillAmount = 1;
                                    view.actionPosition1.Context.activeSelf = true;
                                    // Negates the new model's x scale. With a prefab x scale of 1,
                                    // this gives the same -1 that InitFantamal sets.
                                    ReplacesMonsterDir(go);
                                    break;
                                case 2:

                                    GameObject.DestroyImmediate(myGames[j]);
                                    var go1 = CreateFantamal(view.actionPosition2.Context.localPosition, ms[i].monsterId, false);
                                    myGames[j] = go1;
                                    mymonsters[j] = ms[i];
                                    view.hp2.FillAmount = 1;
                                    view.actionPosition2.Context.activeSelf = true;
                                    ReplacesMonsterDir(go1);

                                    break;
                                case 3:
                                    GameObject.DestroyImmediate(myGames[j]);
                                    var go3 = CreateFantamal(view.actionPosition3.Context.localPosition, ms[i].monsterId, false);
                                    myGames[j] = go3;
                                    mymonsters[j] = ms[i];
                                    view.hp3.FillAmount = 1;
                                    view.actionPosition3.Context.activeSelf = true;
                                    ReplacesMonsterDir(go3);

                                    break;
                            }
                        }
                        else
                        {
                            switch (ms[i].seat)
                            {
                                case 4: goscene.data.myTeam.waits[0] = ms[i]; break;
                                case 5: goscene.data.myTeam.waits[1] = ms[i]; break;
                            }
                        }
                    }
                }
            }

            // Skill points are redrawn from the message the same way RefreshSkillPoint draws them,
            // but curSkillPoint is not updated here.
            var energyBg = ElementAsset.FindSprite("pictures.unity3d", "战斗界面", "战斗界面_3");
            view.energy1.Sprite = energyBg;
            view.energy2.Sprite = energyBg;
            view.energy3.Sprite = energyBg;
            view.energy4.Sprite = energyBg;
            view.energy5.Sprite = energyBg;
            view.energy6.Sprite = energyBg;
            for (int i = 0; i < 6; i++)
            {
                if (fightInfo.data.skillPoint >= i + 1)
                {

                    switch (i)
                    {
                        case 0: view.energy1.Sprite = ElementAsset.FindSprite("pictures.unity3d", "战斗界面", "战斗界面_2"); break;
                        case 1: view.energy2.Sprite = ElementAsset.FindSprite("pictures.unity3d", "战斗界面", "战斗界面_2"); break;
                        case 2: view.energy3.Sprite = ElementAsset.FindSprite("pictures.unity3d", "战斗界面", "战斗界面_2"); break;
                        case 3: view.energy4.Sprite = ElementAsset.FindSprite("pictures.unity3d", "战斗界面", "战斗界面_2"); break;
                        case 4: view.energy5.Sprite = ElementAsset.FindSprite("pictures.unity3d", "战斗界面", "战斗界面_2"); break;
                        case 5: view.energy6.Sprite = ElementAsset.FindSprite("pictures.unity3d", "战斗界面", "战斗界面_2"); break;
                    }

                }
            }
            // Type 0 refreshes unit state before the action, while other types go straight to
            // MonsterAction.
            if (fightInfo.data.type == 0)
            {
                RefreshFightInfo(fightInfo);
                Debug.Log("战斗返回");
                MonsterAction(fightInfo);
            }
            else
            {
                Debug.Log("战斗推送");
                MonsterAction(fightInfo);
            }
        }
    }

    void ReplacesMonsterDir(GameObject go)
    {
        var dir = go.transform.localScale;
        dir.x = -dir.x;
        go.transform.localScale = dir;
    }

    /// <summary>
    /// Without replacements, redraws skill points and hands the turn to MonsterAction, refreshing
    /// unit state first for type 0. With replacements pending, it only refreshes units and sets
    /// isreplace, and MonsterAction is not called.
    /// </summary>
    void ContinueFighting(ReceiveFightInfo fightInfo)
    {
        var mms = fightInfo.data.replaces;
        if (mms == null || mms.Count <= 0)
        {
            var energyBg = ElementAsset.FindSprite("pictures.unity3d", "战斗界面", "战斗界面_3");
            view.energy1.Sprite = energyBg;
            view.energy2.Sprite = energyBg;
            view.energy3.Sprite = energyBg;
            view.energy4.Sprite = energyBg;
            view.energy5.Sprite = energyBg;
            view.energy6.Sprite = energyBg;
            for (int i = 0; i < 6; i++)
            {
                if (fightInfo.data.skillPoint >= i + 1)
                {

                    switch (i)
                    {
                        case 0: view.energy1.Sprite = ElementAsset.FindSprite("pictures.unity3d", "战斗界面", "战斗界面_2"); break;
                        case 1: view.energy2.Sprite = ElementAsset.FindSprite("pictures.unity3d", "战斗界面", "战斗界面_2"); break;
                        case 2: view.energy3.Sprite = ElementAsset.FindSprite("pictures.unity3d", "战斗界面", "战斗界面_2"); break;
                        case 3: view.energy4.Sprite = ElementAsset.FindSprite("pictures.unity3d", "战斗界面", "战斗界面_2"); break;
                        case 4: view.energy5.Sprite = ElementAsset.FindSprite("pictures.unity3d", "战斗界面", "战斗界面_2"); break;
                        case 5: view.energy6.Sprite = ElementAsset.FindSprite("pictures.unity3d", "战斗界面", "战斗界面_2"); break;
                    }
                }
            }
            if (fightInfo.data.type == 0)
            {
                RefreshFightInfo(fightInfo);
                Debug.Log("战斗返回");
                MonsterAction(fightInfo);
            }
            else
            {
                Debug.Log("战斗推送");
                MonsterAction(fightInfo);
            }
        }
        else
        {
            RefreshFightInfo(fightInfo);
            isreplace = true;
            Debug.Log("等待怪物替换之后再操作");
        }
    }

    /// <summary>
    /// Starts the turn of the runId unit. A player monster gets the halo, the skill mask unless the
    /// message is automatic, and up to four skill buttons with cooldowns from its own updateList
    /// entry. An enemy plays its attack, and AtkBack later applies the damage.
    /// </summary>
    void MonsterAction(ReceiveFightInfo fightInfo)
    {
        Debug.Log(" 当前行动ID " + fightInfo.data.runId);
        for (int i = 0; i < mymonsters.Count; i++)
        {
            if (mymonsters[i] != null && fightInfo.data.runId == mymonsters[i].id)
            {
                MonsterData monsterData = null;
                // The last updateList entry with the acting id supplies the cds. Without such an
                // entry no cooldown overlay is shown.
                for (int j = 0; j < fightInfo.data.updateList.Count; j++)
                {
                    if (fightInfo.data.updateList[j].id == fightInfo.data.runId)
                    {
                        monsterData = fightInfo.data.updateList[j];
                    }
                }
                selectReceiveFightInfo = fightInfo;
                Debug.Log("行动为己方");
                isenemyAtk = false;
                var pos = Vector3.zero;
                switch (mymonsters[i].seat)
                {
                    case 1:
                        curMonster = view.actionPosition1; curmonsetrModel = myGames[0];
                        pos = new Vector3(-280, 185, 0);
                        break;
                    case 2:
                        curMonster = view.actionPosition2; curmonsetrModel = myGames[1];
                        pos = new Vector3(-355, -105, 0);
                        break;
                    case 3:
                        curMonster = view.actionPosition3; curmonsetrModel = myGames[2];
                        pos = new Vector3(-280, -395, 0);
                        break;
                }
                GlobalDontDestroy.Instance.SetSelectHalo(true, pos);
                // In auto mode the skill mask stays shown during the player's turn; otherwise it
                // is hidden so the buttons are visible.
                if (fightInfo.data.auto)
                {
                    view.skillMask.Context.activeSelf = true;
                }
                else
                {
                    view.skillMask.Context.activeSelf = false;
                }

                AnimalBaseData animal = ResolvingCSV.GetAnimalBaseByID(mymonsters[i].monsterId);

                skilldata = new List<skillData>();
                if (animal.skill1 != null)
                {
                    for (int j = 0; j < animal.skill1.Length; j++)
                    {
                        skillData data1 = ResolvingCSV.GetSkillDataByID(animal.skill1[j]);
                        if (data1 != null)
                        {

                            skilldata.Add(data1);
                        }
                    }
                }

                if (animal.skill2 != null)
                {
                    for (int j = 0; j < animal.skill2.Length; j++)
                    {
                        skillData data2 = ResolvingCSV.GetSkillDataByID(animal.skill2[j]);
                        if (data2 != null)
                        {
                            skilldata.Add(data2);
                        }
                    }
                }
                if (animal.skill3 != null)
                {
                    for (int j = 0; j < animal.skill3.Length; j++)
                    {
                        skillData data3 = ResolvingCSV.GetSkillDataByID(animal.skill3[j]);
                        if (data3 != null)
                        {
                            skilldata.Add(data3);
                        }
                    }
                }
                view.expendskill1.Text = "";
                view.expendskill2.Text = "";
                view.expendskill3.Text = "";
                view.expendskill4.Text = "";

                view.name1.Text = "";
                view.name2.Text = "";
                view.name3.Text = "";
                view.name4.Text = "";
                view.select1.activeSelf =
                view.select2.activeSelf =
                view.select3.activeSelf =
                view.select4.activeSelf = false;
                var sprite = ElementAsset.FindSprite("pictures.unity3d", "战斗界面", "0");
                (view.skill1.Context as Core.HGUI.HImage).Sprite = sprite;
                (view.skill2.Context as Core.HGUI.HImage).Sprite = sprite;
                (view.skill3.Context as Core.HGUI.HImage).Sprite = sprite;
                (view.skill4.Context as Core.HGUI.HImage).Sprite = sprite;
                view.skill1.forbid = true; view.skill1.AutoColor = false;
                view.skill2.forbid = true; view.skill2.AutoColor = false;
                view.skill3.forbid = true; view.skill3.AutoColor = false;
                view.skill4.forbid = true; view.skill4.AutoColor = false;
                view.cd1.activeSelf =
                view.cd2.activeSelf =
                view.cd3.activeSelf =
                view.cd4.activeSelf = false;
                for (int j = 0; j < skilldata.Count; j++)
                {
                    if (j == 0)
                    {
                        view.expendskill1.Text = skilldata[j].cost.ToString();
                        view.name1.Text = skilldata[j].name;
                        SkillDifferentiate(view.skill1, skilldata[j], view.expendskill1, fightInfo.data.skillPoint);
                        if (monsterData != null)
                        {
                            if (monsterData.cds != null && monsterData.cds.Count > 0)
                            {
                                for (int l = 0; l < monsterData.cds.Count; l++)
                                {
                                    if (monsterData.cds[l].cd > 0 && monsterData.cds[l].skillId == skilldata[j].id)
                                    {
                                        view.cd1.activeSelf = true;
                                    }
                                }
                            }
                        }
                    }
                    else if (j == 1)
                    {
                        view.expendskill2.Text = skilldata[j].cost.ToString();
                        view.name2.Text = skilldata[j].name;
                        SkillDifferentiate(view.skill2, skilldata[j], view.expendskill2, fightInfo.data.skillPoint);
                        if (monsterData != null)
                        {
                            if (monsterData.cds != null && monsterData.cds.Count > 0)
                            {
                                for (int l = 0; l < monsterData.cds.Count; l++)
                                {
                                    if (monsterData.cds[l].cd > 0 && monsterData.cds[l].skillId == skilldata[j].id)
                                    {
                                        view.cd2.activeSelf = true;
                                    }
                                }
                            }
                        }
                    }
                    else if (j == 2)
                    {
                        view.expendskill3.Text = skilldata[j].cost.ToString();
                        view.name3.Text = skilldata[j].name;
                        SkillDifferentiate(view.skill3, skilldata[j], view.expendskill3, fightInfo.data.skillPoint);
                        if (monsterData != null)
                        {
                            if (monsterData.cds != null && monsterData.cds.Count > 0)
                            {
                                for (int l = 0; l < monsterData.cds.Count; l++)
                                {
                                    if (monsterData.cds[l].cd > 0 && monsterData.cds[l].skillId == skilldata[j].id)
                                    {
                                        view.cd3.activeSelf = true;
                                    }
                                }
                            }
                        }
                    }
                    else if (j == 3)
                    {
                        view.expendskill4.Text = skilldata[j].cost.ToString();
                        view.name4.Text = skilldata[j].name;
                        SkillDifferentiate(view.skill4, skilldata[j], view.expendskill4, fightInfo.data.skillPoint);
                        if (monsterData != null)
                        {
                            if (monsterData.cds != null && monsterData.cds.Count > 0)
                            {
                                for (int l = 0; l < monsterData.cds.Count; l++)
                                {
                                    if (monsterData.cds[l].cd > 0 && monsterData.cds[l].skillId == skilldata[j].id)
                                    {
                                        view.cd4.activeSelf = true;
                                    }
                                }
                            }
                        }
                    }
                }


            }
        }

        for (int i = 0; i < enemymonsters.Count; i++)
        {
            if (enemymonsters[i] != null && fightInfo.data.runId == enemymonsters[i].id)
            {
                isenemyAtk = true;
                // Enemy models get SetDis(-1) before attacking, while player models in
                // DisposeFightInfo get SetDis(1).
                enemyGames[i].GetComponent<Monster>().SetDis(-1);
                AtkCallBack atkCallBack = new AtkCallBack();
                atkCallBack.AtkBack = AtkBack;
                atkCallBack.fightInfo = fightInfo;
                enemyGames[i].GetComponent<Monster>().Atk(atkCallBack);
                view.skillMask.Context.activeSelf = true;
            }
        }

    }


    /// <summary>
    /// Runs when an attack animation ends. isenemyAtk is set by message 3001 and by enemy turns,
    /// and cleared when a player turn begins. When it is set, the queue stays blocked while hp and
    /// damage are applied, and the hit callbacks release it later. Otherwise the queue is released
    /// at once.
    /// </summary>
    public void AtkBack(ReceiveFightInfo fightInfo)
    {
        if (isenemyAtk)
        {
            // Sets the flag again so the queue stays held until the hits started below have
            // reported back.
            waitMsgDispose = true;
            RefreshHP(fightInfo.data.updateList);
            USE_SKILL(fightInfo.data.dmgDataList);
            Debug.Log("需要等待");
        }
        else
        {
            waitMsgDispose = false;
        }
    }

    /// <summary>
    /// Runs after a hit animation. A unit at 0 hp or below starts its death animation, and one hit
    /// is then taken off dmgcount, releasing the queue at zero. The bar snaps to the new ratio with
    /// its trailing image easing over 300; when hp rises, the image eases first and the bar
    /// follows. Example: hp 30 over hpmax 120 gives 0.25.
    /// </summary>
    public void BeAtkBack(Core.HGUI.HImage element, float hpmax, DmgData dmgData, Vector3 pos)
    {
        if (dmgData.hp <= 0)
        {
            Debug.Log("死亡");
            // The death is counted before the decrement below, so dmgcount stays above zero until
            // DieBack runs. Example: one lethal hit starting at 1 goes 1 → 2 → 1, and DieBack
            // brings it to 0.
            dmgcount += 1;
            DieCallBack dieCallBack = new DieCallBack();
            dieCallBack.DieBack = DieBack;
            if (dmgData.monsterId >= 0)
            {
                switch (dmgData.seat)
                {
                    case 1:
                        if (myGames[0] != null)
                        {
                            dieCallBack.index = 0;
                            dieCallBack.isEnemy = false;
                            mymonsters[0].dead = true;
                            myGames[0].GetComponent<Monster>().Die(dieCallBack);
                        }
                        break;
                    case 2:
                        dieCallBack.index = 1;
                        dieCallBack.isEnemy = false;
                        mymonsters[1].dead = true;
                        myGames[1].GetComponent<Monster>().Die(dieCallBack);
                        break;
                    case 3:
                        dieCallBack.index = 2;
                        dieCallBack.isEnemy = false;
                        mymonsters[2].dead = true;
                        myGames[2].GetComponent<Monster>().Die(dieCallBack);
                        break;
                }
            }
            else
            {
                switch (dmgData.seat)
                {
                    case 1:
                        dieCallBack.index = 0;
                        dieCallBack.isEnemy = true;
                        enemyGames[0].GetComponent<Monster>().Die(dieCallBack);
                        break;
                    case 2:
                        dieCallBack.index = 1;
                        dieCallBack.isEnemy = true;
                        enemyGames[1].GetComponent<Monster>().Die(dieCallBack);
                        break;
                    case 3:
                        dieCallBack.index = 2;
                        dieCallBack.isEnemy = true;
                        enemyGames[2].GetComponent<Monster>().Die(dieCallBack);
                        break;
                }
            }
        }
        dmgcount -= 1;
        if (dmgcount <= 0)
        {
            waitMsgDispose = false;
        }
        // Falling hp: the try discards any exception from the trailing-image update, for instance
        // when child 1 is missing or is not an HImage.
        if (element.FillAmount > dmgData.hp / hpmax)
        {
            element.FillAmount = dmgData.hp / hpmax;
            try
            {
                (element.parent.GetChild(1) as Core.HGUI.HImage).DoFillAmount(dmgData.hp / hpmax, 300, 0, null);
            }
            catch (Exception)
            {

            }

        }
        else
        {
            (element.parent.GetChild(1) as Core.HGUI.HImage).DoFillAmount(dmgData.hp / hpmax, 300, 0, () =>
            {
                element.FillAmount = dmgData.hp / hpmax;
            });
        }
        // Shows the damage number at the hit position after the bars are updated.
        HurtManagger.Inistance.CraeteNORMAL(dmgData, pos);
    }

    /// <summary>
    /// 动物死亡回调
    /// </summary>
    /// <param name="index"></param>
    /// <param name="isEnmey"></param>
    public void DieBack(int index, bool isEnmey, ReceiveFightInfo fightInfo)
    {
        // Destroys the dead model and hides its seat; index 0–2 maps to positions 4–6 for enemies
        // and 1–3 for the player. It then takes one off dmgcount and releases the message queue
        // when the count reaches zero.
        if (isEnmey)
        {
            GameObject.DestroyImmediate(enemyGames[index]);
            switch (index + 1)
            {
                case 1: view.actionPosition4.Context.activeSelf = false;
                    break;
                case 2: view.actionPosition5.Context.activeSelf = false;
                    break;
                case 3: view.actionPosition6.Context.activeSelf = false;
                    break;
            }
        }
        else
        {
            GameObject.DestroyImmediate(myGames[index]);

            switch (index + 1)
            {
                case 1: view.actionPosition1.Context.activeSelf = false;
                    break;
                case 2: view.actionPosition2.Context.activeSelf = false;
                    break;
                case 3: view.actionPosition3.Context.activeSelf = false;
                    break;
            }
        }
        Debug.Log("死亡回调" + dmgcount );
        dmgcount--;
        if (dmgcount <= 0)
        {
            waitMsgDispose = false;
            Debug.Log("开始下一个操作");
        }
    }


}
