/// <summary>
/// Base stats for one animal. Each add* field is the gain for one growth step of the matching stat;
/// speed has none. Stats are float, unlike EquipTable's int stats. The type and skill arrays are
/// null until assigned.
/// </summary>
public class AnimalBaseData
{
    /// <summary>
    /// id
    /// </summary>
    public int id;
    /// <summary>
    /// 名称
    /// </summary>
    public string name;
    /// <summary>
    /// 图标
    /// </summary>
    public string icon;
    /// <summary>
    /// 类型
    /// </summary>
    public int[] type;
    /// <summary>
    /// 职业
    /// </summary>
    public int occupation;
    /// <summary>
    /// 模型
    /// </summary>
    public string model;
    /// <summary>
    /// 物理攻击
    /// </summary>
    public float atk;
    /// <summary>
    /// 特殊攻击
    /// </summary>
    public float spAtk;
    /// <summary>
    /// 体力
    /// </summary>
    public float hp;
    /// <summary>
    /// 物理防御
    /// </summary>
    public float def;
    /// <summary>
    /// 特殊防御
    /// </summary>
    public float magicDef;
    /// <summary>
    /// 速度
    /// </summary>
    public float speed;
    /// <summary>
    /// 攻击成长一次
    /// </summary>
    public float addAtk;
    /// <summary>
    /// 法术伤害成长一次
    /// </summary>
    public float addSpAtk;
    /// <summary>
    /// 体力成长一次
    /// </summary>
    public float addHp;
    /// <summary>
    /// 防御成长一次
    /// </summary>
    public float addDef;
    /// <summary>
    /// 魔防成长一次
    /// </summary>
    public float addMagicDef;
    /// <summary>
    /// 技能模块1
    /// </summary>
    public int[] skill1;
    /// <summary>
    /// 技能模块2
    /// </summary>
    public int[] skill2;
    /// <summary>
    /// 技能模块3
    /// </summary>
    public int[] skill3;
}
