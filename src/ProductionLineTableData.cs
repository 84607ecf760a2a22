using System.Collections.Generic;

/// <summary>
/// cost is keyed by room grade, and each entry is an array of item and count pairs. It stays null
/// until assigned. unlock_level is a field, not a property.
/// </summary>
public class ProductionLineTableData
{
    /// <summary>
    /// 生产室ID
    /// </summary>
    public int id { get; set; }
    /// <summary>
    /// 生产室名称
    /// </summary>
    public string name { get; set; }
    /// <summary>
    /// 生产室描述
    /// </summary>
    public string desc { get; set; }
    /// <summary>
    /// 生产室最低等级
    /// </summary>
    public int minGrade { get; set; }
    /// <summary>
    /// 生产室最高等级
    /// </summary>
    public int maxGrade { get; set; }
    public int unlock_level;
    /// <summary>
    /// 等级：消耗结构
    /// </summary>
    public Dictionary<int, CostData[]> cost { get; set; }
    /// <summary>
    /// 生产室产出物品的被占用时间
    /// </summary>
    public long takeUpTime { get; set; }
    public class CostData
    {
        public int ItemID { get; set; }
        public int count { get; set; }
    }
}
