/// <summary>
/// One skill row. The three damagRate multipliers apply to the hit, dodge and crit outcomes
/// respectively. buffID refers to an attached buff, and cost and cd are ints.
/// </summary>
public class skillData
{
    /// <summary>
    /// 技能ID
    /// </summary>
    public int id;
    /// <summary>
    /// 技能名称
    /// </summary>
    public string name;
    /// <summary>
    /// 技能适用类型
    /// </summary>
    public int race;
    /// <summary>
    /// 技能描述
    /// </summary>
    public string desc;
    /// <summary>
    /// 技能图组
    /// </summary>
    public string icon;
    /// <summary>
    /// 主技能分类
    /// </summary>
    public int mType;
    /// <summary>
    /// 副技能分类
    /// </summary>
    public int sType;
    /// <summary>
    /// 学习或使用的门槛
    /// </summary>
    public int learnLimit;
    /// <summary>
    /// 学习方式
    /// </summary>
    public int learnType;
    /// <summary>
    /// 有效命中伤害倍率
    /// </summary>
    public float damagRate1;
    /// <summary>
    /// 有效闪避伤害倍率
    /// </summary>
    public float damagRate2;
    /// <summary>
    /// 有效暴击伤害倍率
    /// </summary>
    public float damagRate3;
    /// <summary>
    /// 消耗
    /// </summary>
    public int cost;
    /// <summary>
    /// 技能cd
    /// </summary>
    public int cd;
    public int effectType;
    /// <summary>
    /// 技能效果
    /// </summary>
    public int effectValue;
    /// <summary>
    /// 附加buff
    /// </summary>
    public int buffID;
    /// <summary>
    /// 其他效果参数
    /// </summary>
    public int effectId;
}
