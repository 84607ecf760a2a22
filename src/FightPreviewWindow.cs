/*
 * Shows a pre-battle panel for one scene. The caller sends "InitAnimation" with a SceneTable: the
 * level data is stored, the window grows from 30 percent of its target scale, and the level name,
 * both reward rows and the enemy heads are filled from CSV lookups. Start, or the "OpenFight"
 * command, compares the account's spirit with the level's number. It then either shakes a warning
 * panel or sends a go-scene JSON request over the TCP connection. The team button opens
 * ArmedfWindow with the same level data and sends two JSON requests, then this window hides and
 * disposes itself.
 */
using System.Collections.Generic;
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIEvent;
using huqiang.UIModel;
using UnityEngine;


public class FightPreviewWindow : PopWindow
{
    /// <summary>
    /// Layout elements bound by LoadUI in Initial; every other method reads them, so Initial must
    /// run first.
    /// </summary>
    View view;
    Vector3 scale;
    /// <summary>
    /// Stays null until "InitAnimation" delivers a SceneTable; OpenFight then falls back to scene
    /// 1001 and skips the spirit check.
    /// </summary>
    SceneTable levelData;

    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "FightPreviewWindow");
        // Both the window and the warning panel start hidden; the window appears only when
        // "InitAnimation" sets its scale and activates it.
        view.window.activeSelf = false;
        view.hyposthenia.activeSelf = false;
        InitEvent();
    }
    public override void Show(object obj = null)
    {
        base.Show(obj);
    }
    void InitEvent()
    {
        view.StartBtn.Click = (obj, action) =>
        {
            OpenFight();
            UIBase.ClearUI();
        };
        view.BackBtn.Click = (obj, action) =>
        {

            UIBase.ClearUI();
            Hide();
            Dispose();
        };
        view.teamBtn.Click = (obj, action) =>
        {
            // The "levelData" command goes to currentPop right after the team window is opened,
            // handing on the SceneTable this window holds, which may be null.
            UIPage.CurrentPage.PopUpWindow<ArmedfWindow>();
            UIPage.CurrentPage.currentPop.Cmd("levelData", levelData);

            //请求服务器编队信息

            Debug.Log("请求编队信息");
            // Both requests carry empty payload objects and the same version and differ only in
            // id; each is serialized with LitJson and sent as a string.
            RequestTeam data = new RequestTeam();
            data.id = 1043;
            data.ver = "0.01";
            data.data = new RTeam();
            TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(data));

            RequestGET_MY_ANIMAL findAnimal = new RequestGET_MY_ANIMAL();
            findAnimal.id = 1027;
            findAnimal.ver = "0.01";
            findAnimal.data = new RGET_MY_ANIMAL();
            TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(findAnimal));




            Hide();
            Dispose();
        };

        view.closehyposthenia.Click = (obj, action) =>
        {
            view.hyposthenia.activeSelf = false;
        };
    }

    /// <summary>
    /// The spirit check runs only when levelData is set; otherwise the request goes straight out.
    /// </summary>
    void OpenFight()
    {
        // For example, spirit 4 against levelData.number 6 fails: an alert sound plays, the
        // warning panel shakes and shows its shortage text, and no request is sent.
        if (levelData != null && UserInfo.Instance.userData.data.accountData.spirit < levelData.number)
        {
            BGMAudioManagerEx.PlayOther("报错警告.mp3");
            view.hyposthenia.activeSelf = true;
            // The shake starts at the panel's current local position with six steps, base offset
            // 50, damping 0.3 and extra offset 50. The message text goes to the panel's fourth
            // child, which is cast to HText.
            PlayAni(view.hyposthenia, view.hyposthenia.localPosition, 6, 30f, 50, 0.3f, 50f);
            (view.hyposthenia.GetChild(3) as HText).Text = "体力不足";
            Debug.Log("体力不足");
            return;
        }

        //开始战斗
        RequestGO_SCENE go_scene = new RequestGO_SCENE();
        go_scene.id = 1023;
        go_scene.ver = "0.01";
        go_scene.data = new GO_SCENE();
        go_scene.data.indexNum = 0;
        if (levelData == null)
            go_scene.data.sceneId = 1001;
        else
            go_scene.data.sceneId = levelData.sceneId;

        TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(go_scene));
    }

    /// <summary>
    /// Shakes an element horizontally by recursion: each call moves to one offset, and MoveTo's
    /// callback calls again with one step fewer. An even count moves right by Startx minus dampingX
    /// and then multiplies dampingX by damping. An odd count moves left by Startx plus the current
    /// dampingX. At zero the target becomes startV, so the element settles where it began.
    /// </summary>
    void PlayAni(UIElement element, Vector3 startV, int times, float time, float Startx, float damping = 0, float dampingX = 0)
    {
        if (times <= 0)
            return;
        Vector3 vector = startV;
        if (times % 2 == 0)
        {
            vector.x += Startx - dampingX;
            dampingX *= damping;
        }
        else
        {
            vector.x -= Startx + dampingX;
        }
        // Traced with times 6, Startx 50, damping 0.3, dampingX 50: the offsets are 0, -65, +35,
        // -54.5 and +45.5, and the sixth move returns to startV.
        times -= 1;
        if (times <= 0)
        {
            vector = startV;
        }

        // times and dampingX are parameters, so the lambda captures this call's already updated
        // values for the next step.
        AnimationExtand.MoveTo(element, vector, 50, false, 0, (o) =>
        {
            if (times > 0)
                PlayAni(element, startV, times, time, Startx, damping, dampingX);
            else
            {
                // With times at zero the recursive call returns at its first check, which ends the
                // chain.
                vector = startV;
                PlayAni(element, startV, times, time, Startx, damping, dampingX);
                return;
            }
        }, true);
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
            case "InitAnimation":
                // levelData is stored first because OpenFight and the team button read it later; a
                // dat that is not a SceneTable leaves it null.
                levelData = dat as SceneTable;
                scale = view.window.localScale;
                // Under peacePreview the scale comes from the screen: 1920 over the height, then
                // divided by 1080 over the width if that ratio exceeds 1, else multiplied by it.
                // At 720x1280 this gives 1.5, rate 1.5, so scale 1; at 1440x2560 it gives 0.75,
                // rate 0.75, so scale 0.5625.
                if (TaskManagger.Instance.ID == TaskManagger.Tak_Enum.peacePreview)
                {
                    scale = Vector3.one * (1920f / UnityEngine.Screen.height);
                    float rate = 1080f / UnityEngine.Screen.width;
                    if (rate > 1)
                    {
                        scale /= rate;
                    }
                    else
                    {
                        scale *= rate;
                    }
                }

                // The window starts at 30 percent of the target scale and is animated up to it,
                // with WindowCallBack passed as the callback.
                Vector3 startScale = scale * 0.3f;
                view.window.localScale = startScale;
                view.window.activeSelf = true;
                ScaleAnimat scaleAnimat = AnimationExtand.ScaleTo(view.window, scale, 300, false, 0, WindowCallBack, true);



                if (levelData != null)
                    PreviewShow(levelData);
                break;
            case "UnTeam":
                // Uses the same shake and the same message child as the low-spirit warning, but
                // shows a no-team message.
                view.hyposthenia.activeSelf = true;
                PlayAni(view.hyposthenia, view.hyposthenia.localPosition, 6, 30f, 50, 0.3f, 50f);
                (view.hyposthenia.GetChild(3) as HText).Text = "没有编队";
                Debug.Log("没有编队");
                break;
            case "OpenFight":
                OpenFight();
                break;
        }
    }
    public void WindowCallBack(ScaleAnimat animat)
    {
        Debug.Log("当前动画播放时间" + animat.Time);
    }

    public void PreviewShow(SceneTable table)
    {
        // Scene ids are shown relative to 1000, so sceneId 1003 is labelled "0-3".
        view.LevelName.Text = string.Format("0-{0}",table.sceneId-1000);
        FirsShow(table);
        ArcliveShow(table);
        EnemyShow(table);
    }

    /// <summary>
    /// Hides all four reward icons first, so a shorter list leaves no stale ones. Each new icon
    /// re-lays the earlier ones on a 150-unit grid centred on x = 0 at y = -15: one icon at 0, two
    /// at -75/75, three at -150/0/150, four from -225 to 225. Entries past the fourth are looked up
    /// but not shown.
    /// </summary>
    public void FirsShow(SceneTable table)
    {
        List<ScenePreviewTable> list = ResolvingCSV.GetScenePreviewByID(table.firstPreview);
        view.firsticon1.activeSelf = false;
        view.firsticon2.activeSelf = false;
        view.firsticon3.activeSelf = false;
        view.firsticon4.activeSelf = false;
        for (int i = 0; i < list.Count; i++)
        {
            CSV item = ResolvingCSV.ItemTableDataByID(list[i].itemId);
            switch (i)
            {
                case 0:
                    view.firsticon1.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(item.icon), item.icon);
                    view.firsticon1.activeSelf = true;
                    view.firsticon1.localPosition = Vector3.down * 15;
                    break;
                case 1:
                    view.firsticon2.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(item.icon), item.icon);
                    view.firsticon2.activeSelf = true;
                    view.firsticon1.localPosition = new Vector3(-75,-15,0);
                    view.firsticon2.localPosition = new Vector3(75, -15, 0);
                    break;
                case 2:
                    view.firsticon3.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(item.icon), item.icon);
                    view.firsticon3.activeSelf = true;
                    view.firsticon1.localPosition = new Vector3(-150, -15, 0);
                    view.firsticon2.localPosition = new Vector3(0, -15, 0);
                    view.firsticon3.localPosition = new Vector3(150, -15, 0);
                    break;
                case 3:
                    view.firsticon4.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(item.icon), item.icon);
                    view.firsticon4.activeSelf = true;
                    view.firsticon1.localPosition = new Vector3(-225, -15, 0);
                    view.firsticon2.localPosition = new Vector3(-75, -15, 0);
                    view.firsticon3.localPosition = new Vector3(75, -15, 0);
                    view.firsticon4.localPosition = new Vector3(225, -15, 0);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Same layout rules as FirsShow, fed by table.preview and drawn into the arclive icons.
    /// </summary>
    public void ArcliveShow(SceneTable table)
    {
        List<ScenePreviewTable> list = ResolvingCSV.GetScenePreviewByID(table.preview);
        view.arclive1.activeSelf = false;
        view.arclive2.activeSelf = false;
        view.arclive3.activeSelf = false;
        view.arclive4.activeSelf = false;
        for (int i = 0; i < list.Count; i++)
        {
            CSV item = ResolvingCSV.ItemTableDataByID(list[i].itemId);
            switch (i)
            {
                case 0:
                    view.arclive1.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(item.icon), item.icon);
                    view.arclive1.activeSelf = true;
                    view.arclive1.localPosition = Vector3.down * 15;
                    break;
                case 1:
                    view.arclive2.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(item.icon), item.icon);
                    view.arclive2.activeSelf = true;
                    view.arclive1.localPosition = new Vector3(-75, -15, 0);
                    view.arclive2.localPosition = new Vector3(75, -15, 0);
                    break;
                case 2:
                    view.arclive3.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(item.icon), item.icon);
                    view.arclive3.activeSelf = true;
                    view.arclive1.localPosition = new Vector3(-150, -15, 0);
                    view.arclive2.localPosition = new Vector3(0, -15, 0);
                    view.arclive3.localPosition = new Vector3(150, -15, 0);
                    break;
                case 3:
                    view.arclive4.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(item.icon), item.icon);
                    view.arclive4.activeSelf = true;
                    view.arclive1.localPosition = new Vector3(-225, -15, 0);
                    view.arclive2.localPosition = new Vector3(-75, -15, 0);
                    view.arclive3.localPosition = new Vector3(75, -15, 0);
                    view.arclive4.localPosition = new Vector3(225, -15, 0);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Enemy heads come from the scene models of the last node in the scene's node list. At most
    /// three are shown; slots without a model stay hidden.
    /// </summary>
    public void EnemyShow(SceneTable table)
    {
        List<SceneNodeTable> lst = ResolvingCSV.GetSceneNodesByID(table.sceneId);


        List<SceneModel> sModel = ResolvingCSV.GetSceneModelByID(lst[(lst.Count - 1)].sceneNodeid);


        view.enemy1.activeSelf = false;
        view.enemy2.activeSelf = false;
        view.enemy3.activeSelf = false;
        for (int i = 0; i < sModel.Count; i++)
        {
            BaseMonster monster = ResolvingCSV.GetBaseMonsterByID(sModel[i].monsterId);
            switch (i)
            {
                case 0:
                    view.enemy1.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(monster.head), monster.head);
                    view.enemy1.activeSelf = true;
                    break;
                case 1:
                    view.enemy2.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(monster.head), monster.head);
                    view.enemy2.activeSelf = true;
                    break;
                case 2:
                    view.enemy3.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(monster.head), monster.head);
                    view.enemy3.activeSelf = true;
                    break;
                default:
                    break;
            }
        }
    }

    public void TeamShow()
    {

    }

    /// <summary>
    /// Elements of the loaded layout, filled by LoadUI in Initial.
    /// </summary>
    class View
    {
        public UIElement window;
        public UserEvent StartBtn;
        public UserEvent BackBtn;
        public HText LevelName;
        public HImage firsticon1;
        public HImage firsticon2;
        public HImage firsticon3;
        public HImage firsticon4;
        public HImage arclive1;
        public HImage arclive2;
        public HImage arclive3;
        public HImage arclive4;
        public HImage enemy1;
        public HImage enemy2;
        public HImage enemy3;
        public HText teamName;
        public UserEvent up;
        public UserEvent down;
        public UserEvent teamBtn;
        public UIElement hyposthenia;
        public UserEvent closehyposthenia;

    }
}
