/// <summary>
/// One buff row. pileType and overlayLimit together govern stacking. triggerTime matters only for
/// time-based triggers, and periodValue only for periodic ones. isAbnormal is an int flag.
/// </summary>
public class BuffData
{
    /// <summary>
    /// buffID
    /// </summary>
    public int id;
    /// <summary>
    /// buff名称
    /// </summary>
    public string name;
    /// <summary>
    /// 主分类
    /// </summary>
    public int mType;
    /// <summary>
    /// 副分类
    /// </summary>
    public int sType;
    public string triggerEff;
    /// <summary>
    /// 是否是异常状态
    /// </summary>
    public int isAbnormal;
    /// <summary>
    /// 时间型触发 开始触发还是结束触发
    /// </summary>
    public int triggerTime;
    /// <summary>
    /// 触发条件
    /// </summary>
    public int triggerCon;
    public int effectType;
    /// <summary>
    /// 触发条件参数
    /// </summary>
    public float triggerConValue;
    /// <summary>
    /// 周期触发 时间间隔
    /// </summary>
    public int periodValue;
    /// <summary>
    /// 属性c字段id
    /// </summary>
    public int IndexAttrid;
    /// <summary>
    /// 叠加类型
    /// </summary>
    public int pileType;
    /// <summary>
    /// 叠加次数
    /// </summary>
    public int overlayLimit;
    public int destroy;
    /// <summary>
    /// 被连接类型
    /// </summary>
    public int linkedTrigger;
    /// <summary>
    /// 响应的类型
    /// </summary>
    public int responseTrigger;
    /// <summary>
    /// 描述
    /// </summary>
    public string desc;
    /// <summary>
    /// 图标
    /// </summary>
    public string icon;
}
