/*
 * Runs a step-by-step tutorial popup whose stages 601 to 607 each show one task panel with a
 * looping pointer animation. Initial loads the view and wires the click handlers. Each handler
 * performs its step's action and reports the next stage number to TaskManagger. Stage changes come
 * back through Cmd(string, object), which rebuilds the window and calls ChangerStage. Click4
 * counts taps on an egg, swapping its sprite and running a chained scale wobble, and the fifth tap
 * spawns an egg prefab with a creature inside. The static Setlect keeps that spawned object so a
 * later window instance can destroy it in Click5.
 */
using UnityEngine;
using huqiang.UIModel;
using StringActionUtil;
using huqiang;
using huqiang.UIEvent;
using huqiang.Core.HGUI;
using huqiang.Data;

public class Guide_Rearing : PopWindow
{
    /// <summary>
    /// Filled by LoadUI in Initial; every other member assumes Initial has already run.
    /// </summary>
    View view;
    /// <summary>
    /// Static so it outlives the window being rebuilt on a stage change; holds the egg spawned in
    /// Click4 until Click5 destroys it.
    /// </summary>
    static GameObject Setlect;
    /// <summary>
    /// Egg frame index, raised on each tap and clamped to 2 before the sprite is picked.
    /// </summary>
    int n;
    /// <summary>
    /// Tap count on the egg; the fifth tap spawns the prefab instead of animating.
    /// </summary>
    int times;
    string eggName="GoldenEgg";
    /// <summary>
    /// Step counter for the wobble chain, reset to 0 on each tap and advanced by each finished
    /// scale.
    /// </summary>
    int GoldenEggAni;
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "Guide_Rearing");
        view.click1.Click = Click1;
        view.click2.Click = Click2;
        view.click3.Click = Click3;
        view.click4.Click = Click4;
        view.click6.Click = Click6;
        view.click7.Click = Click7;
    }
    /// <summary>
    /// Hides all seven task panels so the caller can then show exactly one.
    /// </summary>
    void TaskColseAll()
    {
        view.task001.activeSelf = false;
        view.task002.activeSelf = false;
        view.task003.activeSelf = false;
        view.task004.activeSelf = false;
        view.task005.activeSelf = false;
        view.task006.activeSelf = false;
        view.task007.activeSelf = false;
    }
    public override void Show(object obj = null)
    {
        base.Show(obj);
        InitData();
    }
    /// <summary>
    /// Shows the opening panel's pointer the same way ChangerStage does for stage 601, but without
    /// the color fade.
    /// </summary>
    void InitData()
    {
       TaskColseAll();
        var sprites= ElementAsset.FindSprites("pictures.unity3d", "touchIt");
        view.guide1.Play(sprites, 128);
        HandMove(view.hand1, view.hand1.localPosition + Vector3.up * 20 + Vector3.right * 10);
    }
    /// <summary>
    /// Moves the image to vector, and when each move ends, shifts the target 20 up or down and 10
    /// left or right as chosen by num, then calls itself again, so the loop never stops on its own.
    /// Starting from num 1, the moves go +up-right, then -up-right, then -up+right, then an
    /// unchanged point, then +up+right, and repeat.
    /// </summary>
    void HandMove(HImage image,Vector3 vector,int num=1)
    {
        AnimationExtand.MoveTo(image, vector, 100, false, 0, (o) =>
        {
            switch (num)
            {
                case 0:
                    vector+= Vector3.up * 20;
                    vector += Vector3.right * 10;
                    break;
                case 1:
                    vector += Vector3.up * 20;
                    vector -= Vector3.right * 10;
                    break;
                case 2:
                    vector -= Vector3.up * 20;
                    vector -= Vector3.right * 10;
                    break;
                case 3:
                    vector -= Vector3.up * 20;
                    vector += Vector3.right * 10;
                    break;
            }
            // num 4 has no case, so that pass moves to the same point again before the cycle wraps
            // to 0.
            if (num > 3)
                num = 0; else num++;
            HandMove(image, vector, num);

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
    /// <summary>
    /// Each click handler performs its step's action and sends the following stage number, which
    /// comes back through Cmd to switch the panels.
    /// </summary>
    public void Click1(UserEvent user, UserAction userAction)
    { 
        UIPage.CurrentPage.HidePopWindow(); 
        TaskManagger.Instance.Cmd(602);
    }
    public void Click2(UserEvent user, UserAction userAction)
    {
        UIPage.CurrentPage.PopUpWindow<WithdrawalCardWindow>();
        TaskManagger.Instance.Cmd(603);
    }  
    /// <summary>
    /// Hides the popup and the main UI and shows BgMask, leaving the scene in view for the egg taps
    /// of stage 604.
    /// </summary>
    public void Click3(UserEvent user, UserAction userAction)
    {
        Camera.main.orthographicSize = 5;
        BgMask.Instance.SetActive(true);
        UIPage.CurrentPage.HidePopWindow();
        UIPage.CurrentPage.Main.activeSelf = false;
        TaskManagger.Instance.Cmd( 604);
    }  
    public void Click4(UserEvent user, UserAction userAction)
    {
        // Tap one shows frame GoldenEgg_1 and tap two shows GoldenEgg_2. Taps three and four stay
        // on GoldenEgg_2 after the clamp, and tap five takes the branch below.
        n++;
        times++;
        if (times > 4)
        {
            Camera.main.transform.position = new Vector3(10, 100, -100);
            BgMask.Instance.SetActive(false);
            // The value of constant 23 is used as the id for both the item table and the animal
            // table.
            var cSVTable = ResolvingCSV.GetConstTableByID(23);
         var cSV=  ResolvingCSV.ItemTableDataByID((int)cSVTable.value);
            GameObject eggObj = null;
            // quality must be 1 to 6 for a prefab to be picked. Qualities 1 and 2 share one prefab
            // and label, as do 5 and 6.
            switch (cSV.quality)
            {
                case 1:
                    eggObj = ElementAsset.FindResource<GameObject>("prefabs.unity3d", "绿色");
                    view.quality.Text = "普通";
                    view.Name.shadowColor = (408030463).ToColor();
                    view.quality.shadowColor = (408030463).ToColor();
                    break;
                case 2:
                    eggObj = ElementAsset.FindResource<GameObject>("prefabs.unity3d", "绿色");
                    view.quality.Text ="普通";
                    view.Name.shadowColor = 408030463.ToColor();
                    view.quality.shadowColor = 408030463.ToColor();
                    break;
                case 3:
                    eggObj = ElementAsset.FindResource<GameObject>("prefabs.unity3d", "蓝色");
                    view.quality.Text ="高级";
                    view.Name.shadowColor = 5111807.ToColor();
                    view.quality.shadowColor = 5111807.ToColor();
                    break;
                case 4:
                    eggObj = ElementAsset.FindResource<GameObject>("prefabs.unity3d", "紫色");
                    view.quality.Text ="稀有";
                    view.Name.shadowColor = 3523280895.ToColor();
                    view.quality.shadowColor = 3523280895.ToColor();
                    break;
                case 5:
                    eggObj = ElementAsset.FindResource<GameObject>("prefabs.unity3d", "金色");
                    view.quality.Text ="金色传说";
                    view.Name.shadowColor = 4283171071.ToColor();
                    view.quality.shadowColor = 4283171071.ToColor();
                    break;
                case 6:
                    eggObj = ElementAsset.FindResource<GameObject>("prefabs.unity3d", "金色");
                    view.quality.Text ="金色传说";
                    view.Name.shadowColor = 4283171071.ToColor();
                    view.quality.shadowColor = 4283171071.ToColor();
                    break;
            }
       var obj=   Object.Instantiate(eggObj);
            Setlect = obj;
            // Places the egg 20 units along z from the camera, which puts it at z -80 with the
            // camera set to z -100 above.
            var ps = Camera.main.transform.position;
            ps.z += 20;
            obj.transform.position = ps;
            view.Name.Text = cSV.name;
            var animal = ResolvingCSV.GetAnimalBaseByID((int)cSVTable.value);
           eggObj = ElementAsset.FindResource<GameObject>("prefabs.unity3d", animal.model );
      var  monster = Object.Instantiate(eggObj);
            // The creature is nested under the egg's child named prefab, and the child named icon
            // is hidden, so the egg prefab must contain both children.
            monster.transform.SetParent(obj.transform.Find("prefab").transform);
        obj.transform.Find("icon").gameObject .SetActive(false);
            monster.transform.localPosition = Vector3.back;
            monster.AddComponent<ShowMonster>();
            TaskManagger.Instance.Cmd(605);
            return;
        } 
        // Resetting the counter makes each tap replay the wobble from index 0.
        GoldenEggAni = 0;
        if (n > 2)
            n = 2;
        view.Yoka.Sprite = ElementAsset.FindSprite("pictures.unity3d", eggName, eggName + "_" + n );
        // Scales Yoka to 1.1 and passes GoldenEgg as the completion callback, which starts the
        // chain.
        AnimationExtand.ScaleTo(view.Yoka, Vector3.one * 1.1f, 30, false, 0, GoldenEgg ,true); 
    }
    /// <summary>
    /// Completion callback: advances the counter and starts the next scale, so each finished scale
    /// queues another one.
    /// </summary>
    public void GoldenEgg(ScaleAnimat animat)
    {

        GoldenEggAni++;
        GoldenEgg(GoldenEggAni);
    }
    /// <summary>
    /// Maps a step index to a scale target. Indices 0 to 9 give a damped wobble, and any higher
    /// index holds at 1 while the chain keeps firing at that size.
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
        AnimationExtand.ScaleTo(view.Yoka, Vector3.one * a, 30, false, 0, GoldenEgg ,true);
    }
    /// <summary>
    /// Wired only after stage 605's wait ends. Removes the spawned egg, hides Main and restores the
    /// camera to size 6.5 at (0, 0, -100).
    /// </summary>
    public void Click5(UserEvent user, UserAction userAction)
    {
        if (Setlect != null)
        {
            Object.Destroy(Setlect);
        }
        Main.activeSelf = false;
        Camera.main.orthographicSize = 6.5f;
        Camera.main.transform.position = new Vector3(0, 0, -100);
        RoyalThree.Instance.gameObject.SetActive(true);
    }
    public void Click6(UserEvent user, UserAction userAction)
    {
        UIPage.CurrentPage.Cmd("TaskClick");
        TaskManagger.Instance.Cmd(607);
    }
    public void Click7(UserEvent user, UserAction userAction)
    {
        // GetItem keeps the reward request from being sent twice and is set only after the send.
        if (!TaskManagger.Instance.GetItem)
        {
            var taskAward = new RequestGetTaskAward();
            taskAward.id = InterfaceID.RECEIVE_REWARD;
            taskAward.ver = "0.01";
            taskAward.data = new TaskID();
            taskAward.data.id = 10006;
            TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(taskAward));
            TaskManagger.Instance.GetItem = true;
        }
    }
    public override void Hide()
    {
        base.Hide();
        view.guide1.FindSpritesAni()?.Stop();
    }
    public override void Dispose()
    {
        base.Dispose();
        view.guide1.FindSpritesAni()?.Stop();
        view.guide1.FindSpritesAni()?.Stop();
        view.guide2.FindSpritesAni()?.Stop();
        // Walking from the end keeps the loop valid if Hide removes the entry from tips.
        for (int i = SceneInteractive.tips.Count - 1; i >= 0; i--)
            SceneInteractive.tips[i].Hide();
    }
     
    public override void Cmd(string cmd, object dat)
    {
        base.Cmd(cmd, dat);
        // dat must be a boxed int, or the cast throws. Only values whose hundreds digit is 6, such
        // as 604, pass, along with -1; -1/100 is 0, which is why -1 needs its own check.
        if ((int)dat / 100 != 6 && (int)dat != -1)
            return;
        // A stage message disposes this window and builds a fresh one under Main's parent. It then
        // forwards dat so the new instance shows that stage.
        if (cmd == "stage" )
        {
            Dispose();
            TaskManagger.Instance.curentWindow = new Guide_Rearing();
            TaskManagger.Instance.curentWindow.Initial(UIPage.CurrentPage.Main.parent, UIPage.CurrentPage); 
            TaskManagger.Instance.curentWindow.Cmd("ChangerStage", dat);
        }
        else if (cmd == "ChangerStage")
        {
            // -1 is mapped to stage 606.
            if ((int)dat == -1)
            {
                dat = 606;
            }
            ChangerStage((int)dat); 
        }
    }
    /// <summary>
    /// Shows the panel for index and starts its pointer animations. An index outside 601 to 607
    /// matches no case, so nothing changes, not even the hiding of panels.
    /// </summary>
    private void ChangerStage(int index)
    {
        switch (index)
        {
            case 601:
                TaskColseAll(); view.task001.activeSelf = true;
                AnimationExtand.ColorTo(view.click1.Context as HImage, Extand.ToColor(0xFFFFFFFF), 1, 50);
                var sprites = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                view.guide1.Play(sprites, 128);
                HandMove(view.hand1, view.hand1.localPosition + Vector3.up * 20 + Vector3.right * 10);
                break;
            case 602:
                TaskColseAll(); view.task002.activeSelf = true;
                var sprites1 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                view.guide2.Play(sprites1, 128);
                HandMove(view.hand2, view.hand2.localPosition + Vector3.up * 20 + Vector3.right * 10);
                break;
            case 603:
                TaskColseAll(); view.task003.activeSelf = true;
                var sprites2 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                view.guide3.Play(sprites2, 128);
                HandMove(view.hand3, view.hand3.localPosition + Vector3.up * 20 + Vector3.right * 10);
                break;
            case 604:
                TaskColseAll(); view.task004.activeSelf = true;
                var sprites3 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                view.guide4.Play(sprites3, 128);
                HandMove(view.hand4, view.hand4.localPosition + Vector3.up * 20 + Vector3.right * 10);
                break;
            case 605:
                TaskColseAll(); view.task005.activeSelf = true;
                // Moving guide5 to its own position leaves it in place and serves as a wait.
                // click5 is wired only when that move ends.
                AnimationExtand.MoveTo(view.guide5, view.guide5.localPosition, 1000, false, 0, (o) =>
                {
                    view.click5.Click = Click5;
                    var sprites4 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                    view.guide5.Play(sprites4, 128);
                    HandMove(view.hand5, view.hand5.localPosition + Vector3.up * 20 + Vector3.right * 10);
                });
                break;
            case 606:
                TaskColseAll(); view.task006.activeSelf = true;
                var sprites5 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                view.guide6.Play(sprites5, 128);
                HandMove(view.hand6, view.hand6.localPosition + Vector3.up * 20 + Vector3.right * 10);
                break;
            case 607:
                TaskColseAll(); view.task007.activeSelf = true;
                var sprites6 = ElementAsset.FindSprites("pictures.unity3d", "touchIt");
                view.guide7.Play(sprites6, 128);
                HandMove(view.hand7, view.hand7.localPosition + Vector3.up * 20 + Vector3.right * 10);
                break;
        }
    }
     
     /// <summary>
     /// Holds the layout's elements, which LoadUI fills in Initial.
     /// </summary>
     class View
    {
        public UIElement task001;
        public UIElement task002;
        public UIElement task003;
        public UIElement task004;
        public UIElement task005;
        public UIElement task006;
        public UIElement task007;
        public UserEvent click1;
        public UserEvent click2;
        public UserEvent click3;
        public UserEvent click4;
        public UserEvent click5;
        public UserEvent click6;
        public UserEvent click7;
        public HImage guide1;
        public HImage hand1;
        public HImage guide2;
        public HImage hand2;
        public HImage guide3;
        public HImage hand3;
        public HImage guide4;
        public HImage hand4;
        public HImage guide5;
        public HImage hand5;
        public HImage guide6;
        public HImage hand6;
        public HImage guide7;
        public HImage hand7;
        public HImage Yoka;
        public HText Name; 
        public HText quality;
    }
}
