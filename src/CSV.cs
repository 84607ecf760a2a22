/// <summary>
/// One row of the item table. depotType, value, uniqueness, substitutes, subsNumber and retract are
/// fields, not properties, so reflection over properties alone will not see them. Nothing here
/// validates ranges such as maxCount or needGrade.
/// </summary>
public class CSV
{
    /// <summary>
    /// id
    /// </summary>
    public int id { get; set; }
    /// <summary>
    /// 所需人物等级
    /// </summary>
    public int needGrade { get; set; }
    /// <summary>
    /// 物品叠加上限
    /// </summary>
    public int maxCount { get; set; }
    /// <summary>
    /// 名称
    /// </summary>
    public string name { get; set; }
    /// <summary>
    /// 物品类型
    /// </summary>
    public int itemType { get; set; }
    public int depotType;
    /// <summary>
    /// 图标路径
    /// </summary>
    public string icon { get; set; }
    /// <summary>
    /// 品质
    /// </summary>
    public int quality { get; set; }
    /// <summary>
    /// 头像路径
    /// </summary>
    public string avatar { get; set; }
    /// <summary>
    /// 物品描述
    /// </summary>
    public string desc { get; set; }
    /// <summary>
    /// 物品来源
    /// </summary>
    public string outSrc { get; set; }
    /// <summary>
    /// 物品来源图标
    /// </summary>
    public string outSrcIcon { get; set; }
    /// <summary>
    /// 物品值
    /// </summary>
    public int value;
    /// <summary>
    /// 物品固定回收金币数
    /// </summary>
    public int revGold { get; set; }
    /// <summary>
    /// 默认分解
    /// </summary>
    public int resolve { get; set; }
    /// <summary>
    /// 在生产室中持续时间
    /// </summary>
    public int timeLimit { get; set; }
    /// <summary>
    /// 物品唯一性标志（是否能用金币买）
    /// </summary>
    public int uniqueness;
    /// <summary>
    /// 可替代物品
    /// </summary>
    public int substitutes;
    /// <summary>
    /// 替代比例
    /// </summary>
    public int subsNumber;
    /// <summary>
    /// 是否抢摊
    /// </summary>
    public int retract;
    /// <summary>
    /// 物品旋转(10 处理伺物动物)
    /// </summary>
    public int rotate { get; set; }
}
