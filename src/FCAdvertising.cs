/*
 * Declares the JSON shapes for ad requests and replies, and one shared ADData instance. The
 * request classes pair id and ver with a data object, and the reply classes pair code and id with
 * data, the same layout as the cultivation messages. FCAdvertising.aDData is a static field
 * created once, so all readers share one bcjNum and sydTime object. ReceiveGetADData carries the
 * same ADData shape.
 */
using huqiang;
using huqiang.UIModel;
using System.Collections.Generic;
using UnityEngine;
using static CultivationMessage;

public class FCAdvertising
{
    public FCAdvertising()
    {

    }
    public static ADData aDData = new ADData();

}

public class RequestAD
{
    public int id { get; set; }
    public ADInfo data { get; set; }
    public string ver { get; set; }
}
public class ADInfo
{
    public string key;
    public int type;
}
public class UpdataADInfo
{
    public string key;
    public int state;
}
public class ReceiveAD
{
    public int code { get; set; }
    public ADInfo data { get; set; }
    public int id { get; set; }
}

public class RequestUpdataAD
{
    public int id { get; set; }
    public UpdataADInfo data { get; set; }
    public string ver { get; set; }
}

public class ReceiveUpdataAD
{
    public int code { get; set; }
    public UpdataAD data { get; set; }
    public int id { get; set; }
}
/// <summary>
/// Ad reply payload that reuses cultivation shapes: speedUpRsp has the ReSpeedUpData layout that
/// RE_SPEED_UP forwards, next to the drop list and item.
/// </summary>
public class UpdataAD
{
    public int beginTime;
    public int type;
    public string key;
    public int accountId;
    public int advertType;
    public int state;
    public bool finish;
    public int showTime;
    public int sydTime;
    //Drop
    public List<DropItemData> list;
    public DropItemData item;
    public int advertSpeedType;
    public int machineType;
    public int id;
    public int speedType;
    public int wId;
    public ReSpeedUpData speedUpRsp;
    public FoodFactorys speedUpMakingRsp;


}
public class RequestBindAD
{
    public int id { get; set; }
    public advertTypeData data { get; set; }
    public string ver { get; set; }
}
/// <summary>
/// Shared by RequestBindAD and RequestGetADData, so both requests carry the same set of optional
/// keys.
/// </summary>
public class advertTypeData 
{
    public int advertType;
    public string key;
    //Drop
    public List<DropItemData> list;
    public int advertSpeedType;
    public int machineType;
    public int id;
    public int speedType;
    public int wId;
    public FurnitureDisplay updateLayoutReq;

}

public class RequestGetADData
{
    public int id { get; set; }
    public advertTypeData data { get; set; }
    public string ver { get; set; }
}
public class ReceiveGetADData
{
    public int code { get; set; }
    public ADData data { get; set; }
    public int id { get; set; }
}
public class ADData
{
    public int bcjNum;
    public int sydTime;
}
