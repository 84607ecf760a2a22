using System;
using System.Collections.Generic;

/// <summary>
/// One recipe row. materials has no initializer, so it is null until a loader assigns it.
/// unlock_level and exp are fields, not properties.
/// </summary>
public class CSVFood
{
    public int id { get; set; }
    /// <summary>
    /// 含得到物品的id
    /// </summary>
    public int itemId { get; set; }
    public Dictionary<int, int> materials { get; set; }
    public int unlock_level;
    public int machine_id { get; set; }
    /// <summary>
    /// 生产次数
    /// </summary>
    public int time { get; set; }
    /// <summary>
    /// 定价
    /// </summary>
    public int pricing { get; set; }
    /// <summary>
    /// 经验
    /// </summary>
    public int exp;

    /// <summary>
    /// 触发事件
    /// </summary>
    public string msg;


}

/// <summary>
/// Time is a double, unlike the int time in CSVFood.
/// </summary>
public class VarietyOfDishes
{
    /// <summary>
    /// 菜品名称
    /// </summary>
    public string name { get; set; }
    /// <summary>
    /// 配方
    /// </summary>
    public string[] ingredients { get; set; }
    /// <summary>
    /// 菜品类型
    /// </summary>
    public int Type { get; set; }
    /// <summary>
    /// 生产一次时间
    /// </summary>
    public double Time { get; set; }
}
