/// <summary>
/// Holds one customer row as auto-properties: identity, minimum level, display assets, a food
/// string, pack and order values, a jump id, and the reward id and count given when conditions are
/// met.
/// </summary>
public class CustomerTable
{
    public int id { get; set; }
    public int type { get; set; }
    public string name { get; set; }
    public int minLv { get; set; }
    public string avatar { get; set; }
    public string food { get; set; }
    public int pack { get; set; }
    public int order { get; set; }
    public string icon { get; set; }
    public int jumpId { get; set; }
    /// <summary>
    /// 满足条件给予的奖励ID
    /// </summary>
    public int gratuityId { get; set; }
    /// <summary>
    /// 奖励个数
    /// </summary>
    public int gratuityCount { get; set; }
    /// <summary>
    /// 样式
    /// </summary>
    public string language { get; set; }
}
