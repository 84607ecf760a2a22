/// <summary>
/// One row of the shop table, holding data only, so the day, week and total limits are not enforced
/// here. cost/price and cost2/price2 are pairs: each price goes with the purchase method beside it.
/// </summary>
public class CSVShOP
{
    /// <summary>
    /// id标志
    /// </summary>
    public int id { get; set; }
    /// <summary>
    /// 商品种类 1普通、2限时、3动态
    /// </summary>
    public int shopType { get; set; }
    /// <summary>
    /// 分组标志
    /// </summary>
    public int area { get; set; }
    /// <summary>
    /// 商品物品Id
    /// </summary>
    public int itemId { get; set; }
    /// <summary>
    /// 商品数量
    /// </summary>
    public int count { get; set; }
    /// <summary>
    /// 购买方式
    /// </summary>
    public int cost { get; set; }
    /// <summary>
    /// 商品原价
    /// </summary>
    public int firstPrice { get; set; }
    /// <summary>
    /// 商品折扣力度
    /// </summary>
    public int discount { get; set; }
    /// <summary>
    /// 价格
    /// </summary>
    public int price { get; set; }
    /// <summary>
    /// 辅助价格的购买方式
    /// </summary>
    public int cost2 { get; set; }
    /// <summary>
    /// 辅助购买方式价格
    /// </summary>
    public int price2 { get; set; }
    /// <summary>
    /// 热销标志
    /// </summary>
    public int isHot { get; set; }
    /// <summary>
    /// 标签
    /// </summary>
    public int labels { get; set; }
    /// <summary>
    /// 价格随机正负
    /// </summary>
    public int rands { get; set; }
    /// <summary>
    /// 日最大购买限制
    /// </summary>
    public int dayMaxBuyCount { get; set; }
    /// <summary>
    /// 周最大购买限制
    /// </summary>
    public int weekMaxBuyCount { get; set; }
    /// <summary>
    /// 总最大购买限制
    /// </summary>
    public int sumMaxBuyCount { get; set; }
    /// <summary>
    /// 刷新ID
    /// </summary>
    public int refresh { get; set; }
    /// <summary>
    /// 最小商品等级
    /// </summary>
    public int minGrade { get; set; }
    /// <summary>
    /// 最大商品等级
    /// </summary>
    public int maxGrade { get; set; }
}
