/*
 * Shows one skill's details in a pop-up. The skillData passed to Initial is written into the
 * labels, with its numeric type, property and target fields cast to enums and printed by name
 * inside fixed label templates. Clicking the mask hides the window and disposes it.
 */
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIModel;
using huqiang.UIEvent;
using huqiang.UIComposite;
public class SkillDetailWindow : PopWindow
{ 
    class View
    {
        public UserEvent mask;
        public HText skillName;
        public HText skillsType;
        public TextBox skillTextBox;
        public HText skillmType;
        public HText skillProperty;
        public HText cost;
        public HText cd;
        public HText group;
        public HText count;
    }
    View view;
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "SkillDetailWindow");
        view.mask.Click = (o, e) =>
        {
            Hide();
            this.Dispose();
        };
        if (obj != null)
        {
            InitSkillData(obj as skillData);
        }
    }
    /// <summary>
    /// Each template has a single {0} slot filled by InitSkillData; cost, cd and effectValue are
    /// inserted as raw numbers.
    /// </summary>
    private string skillmType = "技能类型:{0}";
    private string skillProperty = "技能属性:{0}";
    private string cost = "技能消耗:{0}怒气";
    private string cd = "技能冷却:{0}回合";
    private string group = "目标群体:{0}";
    private string count = "目标人数:{0}人";
    void InitSkillData(skillData skillData)
    {
        view.skillName.Text = skillData.name;
        // Casting to an enum and calling ToString prints the member name, or the number itself
        // when no member has that value.
        view.skillsType.Text = ((SkillsType)skillData.sType).ToString();
        view.skillTextBox.Text = skillData.desc;
        view.skillmType.Text = string.Format(skillmType, ((SkillType)skillData.mType).ToString());
        view.skillProperty.Text = string.Format(skillProperty, ((SkillProperty)skillData.race).ToString());
        view.cost.Text = string.Format(cost, skillData.cost);
        view.cd.Text = string.Format(cd, skillData.cd);
        view.group.Text = string.Format(group, ((SkillTarget)skillData.effectType).ToString());
        view.count.Text = string.Format(count, skillData.effectValue);
    }
    public override bool ChangeLanguage()
    {
        return base.ChangeLanguage();
    }
    public override void Cmd(DataBuffer dat)
    {
        base.Cmd(dat);
    }
}
