/*
 * Runs an egg-smashing card reveal inside a pop-up window. Cmd "Open" saves the main camera's size
 * and position and moves it 1000 units down, and Cmd 2025 stores the draw result and arms tapping.
 * Each egg tap plays a bounce and a sound; once a result is stored, five taps hide the egg and
 * reveal the first card, and each mask tap reveals the next. After the last card, or on skip, the
 * result goes to TenEvenWindow and the shown card object is destroyed, while Hide restores the
 * saved camera settings.
 */
using System;
using UnityEngine;
using huqiang;
using huqiang.UIModel;
using huqiang.UIEvent;
using huqiang.Data;
using huqiang.Core.HGUI;

public class YokaWindow : PopWindow
{
    View view;
    /// <summary>
    /// Sprite sheet name for the egg frames; TestInit picks it from the number of draws.
    /// </summary>
    string eggName = "GoldenEgg";
    public override void Initial(UIElement parent,UIBase ui, object obj=null)
    {
        base.Initial(parent,ui, obj);
        view = LoadUI<View>("baseUI", "YokaWindow");
        // Every tap bounces the egg and plays a sound, but taps count toward the reveal only after
        // Cmd 2025 has set receive.
        view.Yoka.Click = (o,e) =>
        {            
            // Restarts the bounce chain: this ScaleTo goes to 1.1, and each completion calls
            // GoldenEgg(ScaleAnimat) for the next step.
            GoldenEggAni = 0;
            (view.Yoka.Context as HImage).ScaleTo(Vector3.one * 1.1f, 30, false, 0, GoldenEgg, true);
            BGMAudioManagerEx.PlayOther("砸蛋.mp3");
            if (!receive) 
            {
                return;
            }
            curtime++;
            // The fifth counted tap breaks the egg: the mask replaces it and card index 0 appears.
            if (curtime >= 5) 
            {
                view.mask.Context.activeSelf = true;
                view.Yoka.Context.parent.activeSelf = false;
                curtime = 0;
                BgMask.Instance.SetActive(false);
                CreatCard(curIndex);
                if (curIndex == 0)
                {
                    // forbid stays set until the rotation to zero completes; later cards use a
                    // shorter 300 duration.
                    view.mask.forbid = true;
                    view.mask.Context.RotateTo(Vector3.zero, 500, false, 0, ooo=> {
                        view.mask.forbid = false;
                    }, true);
                }
                curIndex++;
                // This handler is replaced each time the egg breaks. It reveals cards in list
                // order, and once curIndex reaches the card count it hands the result to
                // TenEvenWindow and clears itself. With 10 cards, nine mask taps show cards 1 to 9
                // and the tenth opens the summary.
                view.mask.Click = (oo, ee) => {
                    if (cards != null)
                    {
                        if (cards.data.list.Count > curIndex)
                        {
                            CreatCard(curIndex);
                            view.mask.forbid = true;
                            view.mask.Context.RotateTo(Vector3.zero,300,false,0,ooo=> {
                                view.mask.forbid = false;
                            },true);
                            curIndex++;
                        }
                        else
                        {
                            receive = false;
                            if (curIndex > 5)
                            {
                                UIPage.CurrentPage.PopUpWindow<TenEvenWindow>(cameraPos);
                                UIPage.CurrentPage.currentPop.Cmd("Open", cards);
                            }
                            else
                            {
                                UIPage.CurrentPage.PopUpWindow<TenEvenWindow>(cameraPos);
                                UIPage.CurrentPage.currentPop.Cmd("Open", cards);
                            }
                            UISystem.Instance.OverCamera();
                            UnityEngine.Object.Destroy(curGo);
                            curIndex = 0;
                            view.mask.Click = null;
                        }
                    }
                };
            }
            // The egg frame follows the counted taps, capped at 2: taps 1 to 4 show frames 1, 2,
            // 2, 2, and the fifth resets curtime so frame 0 is set on the now hidden egg.
            int a = curtime;
            if (a > 2) 
            {
                a = 2;
            }
            (view.Yoka.Context as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", eggName, eggName+"_" + a);
        };
        view.mask.Context.activeSelf = false;
        view.skip.Click = (o,e)=>
        {
            // Skipping works only after a result is stored; it opens the same summary as the last
            // mask tap without revealing the remaining cards.
            if (receive) 
            {
                UIPage.CurrentPage.PopUpWindow<TenEvenWindow>(cameraPos);
                UIPage.CurrentPage.currentPop.Cmd("Open", cards);
                UISystem.Instance.OverCamera();
                if(curGo!=null)
                UnityEngine.Object.Destroy(curGo);
                curIndex = 0;
                view.mask.Click = null;
            }
        };
    }
    /// <summary>
    /// Completion callback of each bounce, which advances the step and starts the next scale.
    /// </summary>
    public void GoldenEgg(ScaleAnimat animat) 
    {
        GoldenEggAni++;
        GoldenEgg(GoldenEggAni);
    }
    /// <summary>
    /// Maps a bounce step to a target scale: steps 1 to 9 give 0.9, 1.3, 1, 1.2, 1.1, 0.95, 1.1,
    /// 0.95, 1, step 0 gives 1.1, and anything beyond 9 gives 1. Each call passes GoldenEgg as the
    /// completion callback again.
    /// </summary>
    public void GoldenEgg(int index)
    {
        float a = 0;
        switch (index)
        {
            case 0:
                a = 1.1f;
                break;
            case 1:
                a = 0.9f;
                break;
            case 2:
                a = 1.3f;
                break;
            case 3:
                a = 1f;
                break;
            case 4:
                a = 1.2f;
                break;
            case 5:
                a = 1.1f;
                break;
            case 6:
                a = 0.95f;
                break;
            case 7:
                a = 1.1f;
                break;
            case 8:
                a = 0.95f;
                break;
            case 9:
                a = 1f;
                break;
            default:
                a = 1f;
                break;
        }
        (view.Yoka.Context as HImage).ScaleTo(Vector3.one * a, 30, false, 0, GoldenEgg, true);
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
    /// Picks the egg art from a draw count, using ColorEgg for more than one draw and GoldenEgg
    /// otherwise, and shows frame 0; null leaves the egg unchanged.
    /// </summary>
    void TestInit(object dat)
    {
        if (dat != null) 
        {
            n = (int)dat;
            if (n > 1)
            {
                eggName = "ColorEgg";
            }
            else 
            {
                eggName = "GoldenEgg";
            }
            (view.Yoka.Context as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", eggName, eggName+"_0");
        }
    }
    int n;
    /// <summary>
    /// Counted egg taps; reaching 5 breaks the egg.
    /// </summary>
    int curtime;
    ReceiveDRAW_CARD cards;
    /// <summary>
    /// Index of the next card to reveal.
    /// </summary>
    int curIndex;
    /// <summary>
    /// Card object currently in the scene; CreatCard destroys it before spawning another.
    /// </summary>
    GameObject curGo;
    /// <summary>
    /// Shows card id from the stored result. The item quality picks the frame prefab, tier label
    /// and shadow colour, with 1 and 2 sharing one tier and 5 and 6 another; other qualities spawn
    /// nothing, though the sound still plays. The card spawns 20 units along z from the camera.
    /// </summary>
    void CreatCard(int id)
    {
        if (cards != null)
        {
            BGMAudioManagerEx.PlayOther("抽卡出货.mp3");
            var a = ResolvingCSV.ItemTableDataByID(cards.data.list[id].itemId);
            var animalBase = ResolvingCSV.GetAnimalBaseByID(cards.data.list[id].itemId);
            GameObject parent = null;
            switch (a.quality)
            {
                case 1:
                    parent = ElementAsset.FindResource<GameObject>("prefabs.unity3d", "绿色");
                    view.quality.Text = "普通";
                    view.Name.shadowColor = Extand.ToColor(0x18520cff);
                    view.quality.shadowColor = Extand.ToColor(0x18520cff);
                    break;
                case 2:
                    parent = ElementAsset.FindResource<GameObject>("prefabs.unity3d", "绿色");
                    view.quality.Text = "普通";
                    view.Name.shadowColor = Extand.ToColor(0x18520cff);
                    view.quality.shadowColor = Extand.ToColor(0x18520cff);
                    break;
                case 3:
                    parent = ElementAsset.FindResource<GameObject>("prefabs.unity3d", "蓝色");
                    view.quality.Text = "高级";
                    view.Name.shadowColor = Extand.ToColor(0x4dffff);
                    view.quality.shadowColor = Extand.ToColor(0x4dffff);
                    break;
                case 4:
                    parent = ElementAsset.FindResource<GameObject>("prefabs.unity3d", "紫色");
                    view.quality.Text = "稀有";
                    view.Name.shadowColor = Extand.ToColor(0xd200ffff);
                    view.quality.shadowColor = Extand.ToColor(0xd200ffff);
                    break;
                case 5:
                    parent = ElementAsset.FindResource<GameObject>("prefabs.unity3d", "金色");
                    view.quality.Text = "金色传说";
                    view.Name.shadowColor = Extand.ToColor(0xff4c00ff);
                    view.quality.shadowColor = Extand.ToColor(0xff4c00ff);
                    break;
                case 6:
                    parent = ElementAsset.FindResource<GameObject>("prefabs.unity3d", "金色");
                    view.quality.Text = "金色传说";
                    view.Name.shadowColor = Extand.ToColor(0xff4c00ff);
                    view.quality.shadowColor = Extand.ToColor(0xff4c00ff);
                    break;
            }
            if (parent != null)
            {
                if (curGo != null)
                {
                    UnityEngine.Object.Destroy(curGo);
                }
                var go = UnityEngine.Object.Instantiate(parent);
                var p = Camera.main.transform.position;
                p.z = p.z + 20;
                go.transform.position = p;
                curGo = go;
                view.Name.Text = a.name;
                // If the item id itself names an animal and animalItemId is 0, that animal's
                // prefab is shown; otherwise animalItemId is tried, and if that is not an animal
                // either, the item's icon sprite is shown. An animal's name replaces the item
                // name, and its prefab is looked up by that name.
                if (animalBase != null && cards.data.list[id].animalItemId == 0)
                {
                    curGo.transform.Find("icon").GetComponent<SpriteRenderer>().sprite = null;
                    view.Name.Text = animalBase.name;
                    var monster = ElementAsset.FindResource<GameObject>("prefabs.unity3d", animalBase.name);
                    if (monster != null)
                    {
                        GameObject monsterGO = UnityEngine.Object.Instantiate(monster);
                        monsterGO.transform.SetParent(go.transform.Find("prefab").transform);
                        // Vector3.back places the creature one unit toward negative z inside the
                        // card's prefab child.
                        monsterGO.transform.localPosition = Vector3.back;
                        monsterGO.GetComponent<Monster>()?.StartMonsterShow();
                    }
                }
                else
                {
                    animalBase = ResolvingCSV.GetAnimalBaseByID(cards.data.list[id].animalItemId);
                    if (animalBase != null)
                    {
                        curGo.transform.Find("icon").GetComponent<SpriteRenderer>().sprite = null;
                        view.Name.Text = animalBase.name;
                        var monster = ElementAsset.FindResource<GameObject>("prefabs.unity3d", animalBase.name);
                        if (monster != null)
                        {
                            GameObject monsterGO = UnityEngine.Object.Instantiate(monster);
                            monsterGO.transform.SetParent(go.transform.Find("prefab").transform);
                            monsterGO.transform.localPosition = Vector3.back;
                            monsterGO.GetComponent<Monster>()?.StartMonsterShow();
                        }
                    }
                    else
                    {
                        var icon = curGo.transform.Find("icon").GetComponent<SpriteRenderer>();
                        icon.sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(a.icon), a.icon);
                        icon.gameObject.SetActive(true);
                        icon.GetComponent<ShowEff>()?.PlayEff();
                    }
                }
            }
        }
    }
    #region
    float cameraSize;
    Vector3 cameraPos;
    int GoldenEggAni=0;
    /// <summary>
    /// Command 2025 carries the draw result: it arms tapping, reselects the egg art from the card
    /// count, and resets the tap and card counters.
    /// </summary>
    public override void Cmd(int cmd, object dat)
    {
        base.Cmd(cmd, dat);
        if (cmd == 2025) 
        {
            receive = true;
            Debug.Log("接收抽卡信息");
            cards = dat as ReceiveDRAW_CARD;
            TestInit(cards.data.list.Count);
            view.mask.Context.activeSelf = false;
            view.Yoka.Context.parent.activeSelf = true;
            curtime = 0;
            curIndex = 0;
        }
    }
    bool receive;
    public override void Cmd(string cmd, object dat)
    {
        base.Cmd(cmd, dat);
        if (cmd == "Open") 
        {
            // Shows golden egg frame 0 whatever TestInit chose; Cmd 2025 later reapplies the
            // choice from the card count.
            TestInit((int)dat);
            (view.Yoka.Context as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "GoldenEgg", "GoldenEgg_0");
            view.Yoka.Context.parent.activeSelf = true;
            view.mask.Context.activeSelf = false;
            view.Name.Text = "";
            view.quality.Text = "";
            // Saved here so Hide can put the camera back; the camera then uses orthographic size 5
            // and moves 1000 units down.
            cameraSize = Camera.main.orthographicSize;
            Camera.main.orthographicSize = 5;
            cameraPos = Camera.main.transform.position;
            var p = cameraPos;
            p.y -= 1000;
            Camera.main.transform.position = p;
        }
    }
    public override void Hide()
    {
        (view.Yoka.Context as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", "GoldenEgg", "GoldenEgg_0");
        view.Yoka.Context.activeSelf = true;
        view.mask.Context.activeSelf = false;
        view.Name.Text = "";
        view.quality.Text = "";
        base.Hide();
        UISystem.Instance.OverCamera();
        Camera.main.orthographicSize = cameraSize;
        Camera.main.transform.position = cameraPos;
    }
    #endregion
    /// <summary>
    /// Layout elements of the window: the egg button, skip button, reveal mask, and the name and
    /// quality labels.
    /// </summary>
    class View
    {
        public UserEvent Yoka;
        public UserEvent skip;
        public UserEvent mask;
        public HText Name;
        public HText quality;
    }
}
