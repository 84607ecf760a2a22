/*
 * Declares the draw-card request, whose data picks a prize pool, a subtype and the isOne flag, and
 * its reply, a list of ItemBase entries with ids, counts and a newIcon flag.
 */
using huqiang;
using Newtonsoft.Json;
using System.Collections.Generic;
using LitJson;
/// <summary>
/// 请求参数
/// </summary>
public class RequestDRAW_CARD
{
    public int id { get; set; }
    public DRAW_CARD data { get; set; }
    public string ver { get; set; }
}
public class DRAW_CARD
{
    /// <summary>
    /// 奖池类型
    /// </summary>
    public int prizePoolType;
    /// <summary>
    /// 奖池母类型下的子奖池类型
    /// </summary>
    public int subtype;
    /// <summary>
    /// 抽取次数
    /// </summary>
    public bool isOne;
}


/// <summary>
/// 接收
/// </summary>
public class ReceiveDRAW_CARD
{
    public int code { get; set; }
    public ItemBases data { get; set; }
    public int id { get; set; }
}

public class ItemBases
{
    public List<ItemBase> list;
}

public class ItemBase
{
    public int animalItemId;
    public int itemId;
    public int count;
    /// <summary>
    /// newIcon is a per-item flag sent with each drawn entry.
    /// </summary>
    public bool newIcon;
}
