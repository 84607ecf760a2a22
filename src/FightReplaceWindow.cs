/*
 * Pop-up for swapping a fighting pet with a waiting one. The "Init" command with a TeamData resets
 * the picks and fills seats 1 to 3 from the battle list. It fills seats 4 and 5 from the waiting
 * list, after dropping entries already in battle and skipping dead ones. Clicking a seat records
 * it as the upper or lower pick, and confirm turns active only when both exist. Confirm then sends
 * a type-2 skill request naming both picks, tells the current pop-up to clear its action and
 * closes this window.
 */
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIEvent;
using huqiang.UIModel;
using UnityEngine;


public class FightReplaceWindow : PopWindow
{
    View view;

    /// <summary>
    /// Pets last placed in seats 1 to 5 by Init; a seat the team does not fill keeps its previous
    /// value.
    /// </summary>
    MonsterData monster1;
    MonsterData monster2;
    MonsterData monster3;
    MonsterData monster4;
    MonsterData monster5;

    /// <summary>
    /// The current picks: upMonster comes from seats 1 to 3 and downMonsetr from seats 4 and 5;
    /// Init resets both to null.
    /// </summary>
    MonsterData upMonster;
    MonsterData downMonsetr;

    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "FightReplaceWindow");

        view.confirm.Click = (o, action) =>
        {
            //请求使用技能
            RequestUserSkill skill = new RequestUserSkill();
            skill.id = 1028;
            skill.ver = "0.01";
            skill.data = new UserSkill();
            
            // Reads both picks' ids. It relies on the selection handlers enabling the button only
            // once both are set. targetId takes the lower pick and replaceId the upper one.
            skill.data.targetId = downMonsetr.id;
            skill.data.replaceId = upMonster.id;
            skill.data.type = 2;
            TcpScoketControll.Instance.SendStringMessage(LitJson.JsonMapper.ToJson(skill));

            // Goes to whichever pop-up is current at click time, before this window hides and
            // disposes itself.
            UIPage.CurrentPage.currentPop.Cmd("ClearAction", null);

            Hide();
            Dispose();
        };

        view.close.Click = (o, action) =>
        {
            Hide();
            Dispose();
        };

        //上面的选择
        view.animal1.Click = (o, action) =>
        {
            // Each upper seat shows only its own selection frame, then recomputes the confirm
            // state; the lower pick may still be null, so both picks are tested.
            upMonster = monster1;
            view.select1.activeSelf = true;
            view.select2.activeSelf = false;
            view.select3.activeSelf = false;
            if (upMonster != null && downMonsetr != null)
            {
                // Active state: forbid cleared, automatic colouring on, a highlight background and
                // a white label, since uint.MaxValue sets every channel to full.
                view.confirm.forbid = false;
                view.confirm.AutoColor = true;

                view.confirm.Context.MainColor = 0xFEB200FF.ToColor();
                view.confirm.Context.child[0].MainColor = uint.MaxValue.ToColor();
            }
            else
            {
                // Inactive state: forbid set, automatic colouring off, background and label both
                // grey; Init starts from this same state.
                view.confirm.forbid = true;
                view.confirm.AutoColor = false;
                view.confirm.Context.MainColor = 0x999999FF.ToColor();
                view.confirm.Context.child[0].MainColor = 0x999999FF.ToColor();
            }
            
        };
        view.animal2.Click = (o, action) =>
        {
            upMonster = monster2;
            view.select1.activeSelf = false;
            view.select2.activeSelf = true;
            view.select3.activeSelf = false;

            if (upMonster != null && downMonsetr != null)
            {
                view.confirm.forbid = false;
                view.confirm.AutoColor = true;

                view.confirm.Context.MainColor = 0xFEB200FF.ToColor();
                view.confirm.Context.child[0].MainColor = uint.MaxValue.ToColor();
            }
            else
            {
                view.confirm.forbid = true;
                view.confirm.AutoColor = false;
                view.confirm.Context.MainColor = 0x999999FF.ToColor();
                view.confirm.Context.child[0].MainColor = 0x999999FF.ToColor();
            }

        };
        view.animal3.Click = (o, action) =>
        {
            upMonster = monster3;
            view.select1.activeSelf = false;
            view.select2.activeSelf = false;
            view.select3.activeSelf = true;
            if (upMonster != null && downMonsetr != null)
            {
                view.confirm.forbid = false;
                view.confirm.AutoColor = true;

                view.confirm.Context.MainColor = 0xFEB200FF.ToColor();
                view.confirm.Context.child[0].MainColor = uint.MaxValue.ToColor();
            }
            else
            {
                view.confirm.forbid = true;
                view.confirm.AutoColor = false;
                view.confirm.Context.MainColor = 0x999999FF.ToColor();
                view.confirm.Context.child[0].MainColor = 0x999999FF.ToColor();
            }
        };
        //下面的选择
        view.animal4.Click = (o, action) =>
        {
            // Lower seats test only upMonster, because downMonsetr was assigned just above.
            downMonsetr = monster4;
            view.select4.activeSelf = true;
            view.select5.activeSelf = false;
            if (upMonster != null)
            {
                view.confirm.forbid = false;
                view.confirm.AutoColor = true;

                view.confirm.Context.MainColor = 0xFEB200FF.ToColor();
                view.confirm.Context.child[0].MainColor = uint.MaxValue.ToColor();
            }
            else
            {
                view.confirm.forbid = true;
                view.confirm.AutoColor = false;
                view.confirm.Context.MainColor = 0x999999FF.ToColor();
                view.confirm.Context.child[0].MainColor = 0x999999FF.ToColor();
            }
        };
        view.animal5.Click = (o, action) =>
        {
            downMonsetr = monster5;
            view.select4.activeSelf = false;
            view.select5.activeSelf = true;
            if (upMonster != null)
            {
                view.confirm.forbid = false;
                view.confirm.AutoColor = true;

                view.confirm.Context.MainColor = 0xFEB200FF.ToColor();
                view.confirm.Context.child[0].MainColor = uint.MaxValue.ToColor();
            }
            else
            {
                view.confirm.forbid = true;
                view.confirm.AutoColor = false;
                view.confirm.Context.MainColor = 0x999999FF.ToColor();
                view.confirm.Context.child[0].MainColor = 0x999999FF.ToColor();
            }
        };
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
            case "Init":
                // A null dat is ignored, which leaves the previous seats and picks in place.
                if (dat != null)
                    Init(dat as TeamData);
                break;
        }
    }
    /// <summary>
    /// Rebuilds the window for one team and must run before any seat is clicked. It changes
    /// team.waits in place by nulling entries that also appear in team.battles.
    /// </summary>
    public void Init(TeamData team)
    {
        view.confirm.forbid = true;
        view.confirm.AutoColor = false;
        view.confirm.Context.MainColor = 0x999999FF.ToColor();
        view.confirm.Context.child[0].MainColor = 0x999999FF.ToColor();
        upMonster = null;
        downMonsetr = null;
        //初始化小动画相关
        view.select1.activeSelf = false;
        view.select2.activeSelf = false;
        view.select3.activeSelf = false;
        view.select4.activeSelf = false;
        view.select5.activeSelf = false;
        view.animal4.Context.activeSelf = false;
        view.animal5.Context.activeSelf = false;
        // Battle entries are placed by their seat field, not by list index; seats other than 1 to
        // 3 are ignored.
        for (int i = 0; i < team.battles.Count; i++)
        {
            if (team.battles[i] != null)
            {
                AnimalBaseData animaldata = ResolvingCSV.GetAnimalBaseByID(team.battles[i].monsterId);
                Sprite sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(animaldata.icon), animaldata.icon);
                switch (team.battles[i].seat)
                {
                    case 1:
                        (view.animal1.Context as HImage).Sprite = sprite;
                        view.animalName1.Text = animaldata.name;
                        monster1 = team.battles[i];
                        break;
                    case 2:
                        (view.animal2.Context as HImage).Sprite = sprite;
                        view.animalName2.Text = animaldata.name;
                        monster2 = team.battles[i];
                        break;
                    case 3:
                        (view.animal3.Context as HImage).Sprite = sprite;
                        view.animalName3.Text = animaldata.name;
                        monster3 = team.battles[i];
                        break;
                }
            }
        }


        //查找已经上阵的宠物，需要在备战里面重复删减
        int battleCount = 0;
        // Matches waiting pets to battle pets by id and stops at the first match for each one;
        // battleCount ends as the number of waiting pets already fighting.
        for (int i = 0; i < team.waits.Count; i++)
        {
            for (int j = 0; j < team.battles.Count; j++)
            {
                if (team.waits[i] != null && team.battles[j] != null && team.waits[i].id == team.battles[j].id)
                {
                    team.waits[i] = null;
                    battleCount++;
                    break;
                }
            }
        }
        if (battleCount == 1)
        {
            view.animal4.Context.localPosition.x = 0;
            view.animal5.Context.localPosition.x = 0;
        }
        else
        {
            view.animal4.Context.localPosition.x = -200;
            view.animal5.Context.localPosition.x = 200;
        }

        int count2 = 0;
        // Only non-null, living waiting pets are counted and shown. animal4 and animal5 were
        // hidden above, so a seat stays hidden unless a waiting pet lands in it. A pet with a seat
        // other than 4 or 5 is counted but not shown.
        for (int i = 0; i < team.waits.Count; i++)
        {
            if (team.waits[i] != null)
            {
                if (team.waits[i].dead)
                {
                    continue;
                }
                
                
                count2++;
                AnimalBaseData animaldata = ResolvingCSV.GetAnimalBaseByID(team.waits[i].monsterId);
                Sprite sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(animaldata.icon), animaldata.icon);
                switch (team.waits[i].seat)
                {
                    case 4:
                        (view.animal4.Context as HImage).Sprite = sprite;
                        view.animalName4.Text = animaldata.name;
                        monster4 = team.waits[i];
                        view.animal4.Context.activeSelf = true;
                        break;
                    case 5:
                        (view.animal5.Context as HImage).Sprite = sprite;
                        view.animalName5.Text = animaldata.name;
                        monster5 = team.waits[i];
                        view.animal5.Context.activeSelf = true;
                        break;
                }
            }
        }
        // With one pet shown, both seat elements move to x = 0 and only the visible one matters;
        // otherwise they sit at -200 and 200. For example, three waits with one fighting and one
        // dead give count2 = 1.
        if (count2 == 1)
        {
            view.animal4.Context.localPosition.x = 0;
            view.animal5.Context.localPosition.x = 0;
        }
        else
        {
            view.animal4.Context.localPosition.x = -200;
            view.animal5.Context.localPosition.x = 200;
        }
    }
    /// <summary>
    /// Elements of the loaded layout: animal1 to animal5 are the clickable seats whose Context is
    /// the seat image, select1 to select5 their selection frames, and animalName1 to animalName5
    /// their labels.
    /// </summary>
    class View
    {
        public UserEvent animal1;
        public UserEvent animal2;
        public UserEvent animal3;

        public UserEvent animal4;
        public UserEvent animal5;





        public UIElement select1;
        public UIElement select2;
        public UIElement select3;
        public UIElement select4;
        public UIElement select5;

        public HText animalName1;
        public HText animalName2;
        public HText animalName3;

        public HText animalName4;
        public HText animalName5;


        public UserEvent confirm;
        public UserEvent close;
    }
}
