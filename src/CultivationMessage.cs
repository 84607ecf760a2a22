/*
 * Builds and parses the JSON messages for the cultivation scene. Each send method fills a LitJson
 * JsonData with an id, the version string "0.01" and a data object, then passes the text to
 * Socket1.Instance.SendString with a second number between 10001 and 10011. MessageDispatch
 * switches on those same numbers and calls one reply handler. The handlers map the JSON onto one
 * of the nested reply classes with JsonMapper, check the reply id and code, and hand the result to
 * UIPage.CurrentPage or its currentPop through Cmd. The class keeps no state, so a reply only has
 * an effect if the page or pop-up expecting it is current when it arrives.
 */
using huqiang.UIModel;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using static WarehouseWindow;
/// <summary>
/// 养成场景消息
/// </summary>
public static class CultivationMessage 
{
    /// <summary>
    /// Reply shape read by RE_TARGET_FURNITURE, which acts only when id is 2004 and code is 200.
    /// </summary>
    public class CultivationScene
    {
        public int code { get; set; }
        public CultivationFurnitures data { get; set; }
        public int id { get; set; }
    }
    /// <summary>
    /// Only furnitureWarehouses is passed on by RE_TARGET_FURNITURE; map_type is parsed but not
    /// read there.
    /// </summary>
    public class CultivationFurnitures
    {
        public int map_type { get; set; }
        public List<CultivationFurniture> furnitureWarehouses { get; set; }
    }
    /// <summary>
    /// One placed or stored furniture item. Its keys match the ones UPDATE_LAYOUT writes into
    /// furnitureWarehouse (wid, account_id, is_use, x, y, furniture_id, furniture_type, map_type,
    /// dir). Here x and y are doubles, although they are sent from the float fields of a Vector2.
    /// </summary>
    public class CultivationFurniture
    {
        public int map_type { get; set; }
        public int account_id { get; set; }
        public int wid { get; set; }
        public double x { get; set; }
        public double y { get; set; }
        public int furniture_type { get; set; }
        public long time { get; set; }
        public int dir { get; set; }
        public int furniture_id { get; set; }
        public int is_use { get; set; }
        public lineData lineData { get; set; }
    }
    /// <summary>
    /// Production state nested in a furniture item. takeUpMaterial is held as a string here, while
    /// FactoryLevel holds the same key as JsonData.
    /// </summary>
    public class lineData
    {
        public int woking { get; set; }
        public int accountId { get; set; }
        public int cost { get; set; }
        public int wid { get; set; }
        public int level { get; set; }
        public int count { get; set; }
        public int wokingTime { get; set; }
        public long overTime { get; set; }
        public long levelTime { get; set; }
        public string takeUpMaterial { get; set; }
    }
    /// <summary>
    /// Reply shape read by ReBuyGoods; on id 2007 with code 200 the whole object is given to the
    /// current pop-up.
    /// </summary>
    public class ReCultivationScene
    {
        public int code { get; set; }
        public CultivationFurnitureData data { get; set; }
        public int id { get; set; }
    }
    public class CultivationFurnitureData
    {
        public CultivationFurniture furnitureWarehouse { get; set; }
        public UserInfo.AccountData accountData { get; set; }
    }
    /// <summary>
    /// Read by RE_SUNDRY_WAREHOUSE, which passes on only data.list.
    /// </summary>
    public class RESpeedUpData
    {
        public int code { get; set; }
         
        public SpeedUpDatas data { get; set; }

        public int id { get; set; }
     }
    public class SpeedUpDatas
    {
        public List<SpeedUpData> list { get; set; }
    }
    /// <summary>
    /// One shopId and count pair from the list forwarded under page command 10010.
    /// </summary>
    public class SpeedUpData
    {
        public int shopId { get; set; }
        public int count { get; set; } 
    }
    /// <summary>
    /// Reply shape read by RE_SPEED_UP; only data, with wId, speedType and time, is forwarded to
    /// the page.
    /// </summary>
    public class ReSpeedUp
    {
        public int code { get; set; }

        public ReSpeedUpData data { get; set; }

        public int id { get; set; }
    }
    public class ReSpeedUpData
    {
        public int wId { get; set; }
        public int speedType { get; set; }
        public int time { get; set; }
    }
    /// <summary>
    /// Reply shape read by RE_LEVEL_UP_LINE; the whole object goes to the current pop-up as command
    /// 10007.
    /// </summary>
    public class CultivationLevel
    {
        public int code { get; set; }
        public FactoryLevelData data { get; set; }
        public int id { get; set; }
    }
    public class FactoryLevelData
    {
        public FactoryLevel factory { get; set; }
    }
    public class FactoryLevel
    {
        public int woking { get; set; }
        public int accountId { get; set; }
        public int cost { get; set; }
        public int wid { get; set; }
        public int level { get; set; }
        public int count { get; set; }
        public long overTime { get; set; }
        public int wokingTime { get; set; }
        public long levelTime { get; set; }
        public JsonData takeUpMaterial { get; set; }
    }
    //购买商品
    public class BuyData
    {
        public int code { get; set; }
        public REBUYData data { get; set; }
        public int id { get; set; }
    }
    /// <summary>
    /// accountData is what RE_BUY passes to the page's "refreshUIaccountData" command.
    /// </summary>
    public class REBUYData
    {
        public UserInfo.AccountData accountData { get; set; }
    }
    /// <summary>
    /// 消息处理
    /// </summary>
    public static void MessageDispatch(string json, int cmd)
    {
        // 10009 has a case that does nothing, and numbers not listed match no case, so for both
        // the JSON is dropped without being parsed.
        switch (cmd)
        {
            //请求商店信息
            case 10001:
                ReShopList(json);
                break;
            //购买商品
            case 10002:
                ReBuyGoods(json);
                break;
            case 10003:
                RE_TARGET_FURNITURE(json);
                break;
            case 10004:
                RE_WAREHOUSE(json);
                break;
            //养殖
            case 10005:
                RE_FEED_FARM(json);
                break;
            //收获
            case 10006:
                RE_HARVEST_FARM(json);
                break;
            //升级
            case 10007:
                RE_LEVEL_UP_LINE(json);
                break;
            //加速
            case 10008:
                RE_SPEED_UP(json);
                
                break;
            case 10009:
                break;
            case 10010:
                RE_SUNDRY_WAREHOUSE(json);
                break;
            case 10011:
                RE_BUY(json);
                break;
        }
    }
    #region 数据接受

    /// <summary>
    /// 请求商店信息回复
    /// </summary>
    public static void ReShopList(string json)
    {
        var m = LitJson.JsonMapper.ToObject<ShopTest>(json);
        // GET_SHOP sends id 1006, and this reply is accepted as id 2006. RE_SUNDRY_WAREHOUSE also
        // accepts id 2006, so the two replies are told apart only by the dispatch number (10001
        // here, 10010 there).
        if(m.id==2006&&m.code==200)
        {
            huqiang.UIModel.UIPage.CurrentPage.Cmd("CultivationShop", m.data.list);
        }
    }
    /// <summary>
    /// 购买商品回复
    /// </summary>
    public static void ReBuyGoods(string json)
    { 
        Debug.Log(json);
        var m = JsonMapper.ToObject<ReCultivationScene>(json);
        // Only id 2007 also checks code. Ids 1007 and 4078 show their tips ("not enough gold,
        // cannot buy" and "purchase limit reached") whatever the code is. 1007 is also the id
        // UPDATE_LAYOUT sends.
        if(m.id==2007)
        {
            if (m.code == 200)
            {
                huqiang.UIModel.UIPage.CurrentPage.currentPop.Cmd(10002, m);
            }
        }
        else if(m.id == 1007)
        {
            huqiang.UIModel.UIPage.CurrentPage.Cmd("TipWindow", "金币不足，无法购买");
        }
        else if(m.id == 4078)
        {
            huqiang.UIModel.UIPage.CurrentPage.Cmd("TipWindow", "购买达到上限");
            Debug.Log("到达上限");
        }
    }
    public static void RE_TARGET_FURNITURE(string json)
    {
        Debug.Log(json);
        var m = LitJson.JsonMapper.ToObject<CultivationScene>(json);
        if(m.id==2004)
        {
            if (m.code == 200)
            {
                // The new wrapper only holds the list for one line; the page gets the same list
                // object that was parsed, not a copy.
                CultivationFurnitures furnitures = new CultivationFurnitures();
                furnitures.furnitureWarehouses = m.data.furnitureWarehouses;
                huqiang.UIModel.UIPage.CurrentPage.Cmd("CultivationPage", furnitures.furnitureWarehouses);
            }
        }
    }
    /// <summary>
    /// 仓库信息回复
    /// </summary>
    public static void RE_WAREHOUSE(string json)
    {
        Debug.Log(json);
        var m = JsonMapper.ToObject<REWarehouseData>(json);
        if (m.id==2009)
        {
            if (m.code==200)
            {
                // The window is opened before the command is sent, and Cmd 10004 then goes to
                // whatever currentPop holds after PopUpWindow returns.
                huqiang.UIModel.UIPage.CurrentPage.PopUpWindow<WarehouseWindow>(null);
                huqiang.UIModel.UIPage.CurrentPage.currentPop.Cmd(10004, m);
            }
        }
    }
    //升级
    public static void RE_UP_GRADE(string json)
    {
        Debug.Log(json);
    }
    /// <summary>
    /// 喂养食物
    /// </summary>
    public static void RE_FEED_FARM(string json)
    {
        Debug.Log(json);
        var m = JsonMapper.ToObject<FactoryData>(json);
        if (m.id==2012)
        {
            if (m.code==200)
            {
                // The feed result goes to the page, not the pop-up. Code 4065 is only logged
                // ("machine is working"), so nothing is shown to the player.
                huqiang.UIModel.UIPage.CurrentPage.Cmd(10005, m);
            }
            else if(m.code == 4065)
            {
                Debug.Log("机器正在工作");
            }
        }
    }
    public static void RE_HARVEST_FARM(string json)
    {
        Debug.Log(json);
        var m = JsonMapper.ToObject<Harvest>(json);
        // Two reply ids are handled. Id 1013 with code 4024 shows "warehouse capacity is not
        // enough to harvest". Id 2013 with code 200 sends only data.wid to the page as command
        // 10006 and then shows "harvest succeeded". Id 2013 with code 4065 shows "the machine is
        // currently working".
        if (m.id==1013)
        {
            if (m.code == 4024)
            {
                huqiang.UIModel.UIPage.CurrentPage.Cmd("TipWindow", "仓库容量不足，无法收获");
            }
        }
        else if(m.id==2013)
        {
            if (m.code==200)
            {
                Debug.Log(m.data.wid);
                huqiang.UIModel.UIPage.CurrentPage.Cmd(10006, m.data.wid);
                huqiang.UIModel.UIPage.CurrentPage.Cmd("TipWindow", "收获成功");
            }
            else if(m.code == 4065)
            {
                huqiang.UIModel.UIPage.CurrentPage.Cmd("TipWindow", "当前机器正在工作");
            }
        }
    }
    public static void RE_LEVEL_UP_LINE(string json)
    {
        Debug.Log(json);
        var m = JsonMapper.ToObject<CultivationLevel>(json);
        if(m.id==2039)
        {
            if (m.code==200)
            {
                Debug.Log("升级开始成功");
                // Unlike feeding and speed-up, the level-up result goes to currentPop, so it only
                // reaches the pop-up that is open at that moment.
                huqiang.UIModel.UIPage.CurrentPage.currentPop.Cmd(10007, m);
            }
            else if(m.code == 4065)
            {
                Debug.Log("机器正在工作");
            }
        }
    }
    /// <summary>
    /// 回复加速
    /// </summary>
    public static void RE_SPEED_UP(string json)
    {
        Debug.Log(json);
        var m = JsonMapper.ToObject<ReSpeedUp>(json);
        if (m.id == 2033)
        {
            if (m.code == 200)
            {
                Debug.Log("加速成功");
                Debug.Log(m.data.wId);
                huqiang.UIModel.UIPage.CurrentPage.Cmd(10008,m.data);
            }
            else if(m.code == 4065)
            {
                Debug.Log("机器正在工作");
            }
        }
    }
    //回收仓库信息
    public static void RE_SUNDRY_WAREHOUSE(string json)
    {
        Debug.Log(json);
        var m = JsonMapper.ToObject<RESpeedUpData>(json);
        if (m.id == 2006)
        {
            if (m.code == 200)
            {
                // Same pattern as RE_TARGET_FURNITURE: the wrapper copies the list reference, and
                // the page receives the parsed list itself.
                SpeedUpDatas datas = new SpeedUpDatas();
                datas.list = m.data.list;
                huqiang.UIModel.UIPage.CurrentPage.Cmd(10010, datas.list);
            }
        }
    }
    /// <summary>
    /// 购买回复
    /// </summary>
    public static void RE_BUY(string json)
    {
        Debug.Log(json);
        var m = JsonMapper.ToObject<BuyData>(json);
        if (m.id == 2008)
        {
            if (m.code == 200)
            {
                // Two commands go out in order: the whole reply to the pop-up as 10011, then only
                // the account data to the page to refresh the displayed account values.
                huqiang.UIModel.UIPage.CurrentPage.currentPop.Cmd(10011,m);
                huqiang.UIModel.UIPage.CurrentPage.Cmd("refreshUIaccountData", m.data.accountData);
            }
        }
    }
    #endregion
    #region 数据发送
    /// <summary>
    /// 请求商店信息
    /// 1006
    /// </summary>
    public static void GET_SHOP()
    {
        //服务器发送
        JsonData json = new JsonData();
        json["id"] = 1006;
        json["ver"] = "0.01";
        JsonData data = new JsonData();
        // shopType 5 is also the value UPDATE_LAYOUT puts in buyReq, while GET_SUNDRY_WAREHOUSE
        // asks with 10 under the same id 1006.
        data["shopType"] = 5;
        json["data"] = data;
        string m_json = json.ToJson();
        Socket1.Instance.SendString(m_json, 10001);

    }
    /// <summary>
    /// 购买商品
    /// </summary>
    public static void UPDATE_LAYOUT(Vector2 point,int itemId,int type,int dir,int shopid,int is_use,int wid)
    {
        //服务器发送
        JsonData json = new JsonData();
        // One message both places the furniture and buys it. furnitureWarehouse describes the item
        // at point with direction dir, and buyReq buys exactly one unit (buyNum 1) of shopid from
        // shop type 5. The reply arrives under 10002 and is handled by ReBuyGoods.
        json["id"] = 1007;
        json["ver"] = "0.01";
        JsonData data = new JsonData();
        data["map_type"]= 2;
        JsonData furnitureWarehouse = new JsonData();
        furnitureWarehouse["wid"] = wid;
        // account_id is taken from the socket's current id rather than from a parameter, so this
        // must be called after that id is set.
        furnitureWarehouse["account_id"] = Socket1.Instance.GetID;
        furnitureWarehouse["is_use"] = is_use;
        furnitureWarehouse["x"] = point.x;
        furnitureWarehouse["y"] = point.y;
        furnitureWarehouse["furniture_id"] = itemId;
        furnitureWarehouse["furniture_type"] = type;
        // map_type 2 is written both on data and inside furnitureWarehouse.
        furnitureWarehouse["map_type"] = 2;
        furnitureWarehouse["dir"] = dir;
        data["furnitureWarehouse"] = furnitureWarehouse;
        JsonData buyReq = new JsonData();
        buyReq["shopId"] = shopid;
        buyReq["shopType"] = 5;
        buyReq["buyNum"] = 1;
        data["buyReq"] = buyReq;
        json["data"] = data;
        string m_json = json.ToJson();
        Socket1.Instance.SendString(m_json, 10002);

    }
    /// <summary>
    /// 购买
    /// </summary>
    public static void BUY(int shopId,int shopType,int buyNum)
    {
        JsonData json = new JsonData();
        // Unlike UPDATE_LAYOUT, the caller chooses shopType and buyNum, and no furniture data is
        // sent. The reply is handled under 10011 by RE_BUY.
        json["id"] = 1008;
        json["ver"] = "0.01";
        JsonData data = new JsonData();
        data["shopId"] = shopId;
        data["shopType"] = shopType;
        data["buyNum"] = buyNum;
        json["data"] = data;
        string m_json = json.ToJson();
        Socket1.Instance.SendString(m_json, 10011);

    }
    /// <summary>
    /// 请求获取目标场景设施
    /// </summary>
    public static void GET_TARGET_FURNITURE()
    {
        JsonData json = new JsonData();
        json["id"] = 1004;
        json["ver"] = "0.01";
        JsonData data = new JsonData();
        data["map_type"] = 2;
        // Asks for the player's own furniture on map_type 2. LoginMessage sends the same id 1004
        // with map_type 1.
        data["target_account_id"] = Socket1.Instance.GetID;
        json["data"] = data;
        string m_json = json.ToJson();
        Socket1.Instance.SendString(m_json, 10003);

    }
    /// <summary>
    /// 获取仓库设施
    /// </summary>
    public static void GET_WAREHOUSE(int depotType,int page_num,int page_size)
    {
        JsonData json = new JsonData();
        json["id"] = 1009;
        json["ver"] = "0.01";
        JsonData data = new JsonData();
        // depotType, page_num and page_size are written unchanged, with no range checks.
        data["depotType"] = depotType;
        data["page_num"] = page_num;
        data["page_size"] = page_size;
        json["data"] = data;
        string m_json = json.ToJson();
        Socket1.Instance.SendString(m_json, 10004);

    }
    //升级
    public static void UP_GRADE(int deportType)
    {
        JsonData json = new JsonData();
        // Uses the same id 1009 and number 10004 as GET_WAREHOUSE but sends the key "DeportType",
        // so MessageDispatch gives any reply under 10004 to RE_WAREHOUSE.
        json["id"] = 1009;
        json["ver"] = "0.01";
        JsonData data = new JsonData();
        data["DeportType"] = deportType;
        json["data"] = data;
        string m_json = json.ToJson();
        Socket1.Instance.SendString(m_json, 10004);

    }
    /// <summary>
    /// 喂养农场
    /// </summary>
    public static void FEED_FARM(int wid)
    {
        JsonData json = new JsonData();
        json["id"] = 1012;
        json["ver"] = "0.01";
        JsonData data = new JsonData();
        // The request key is "wId", as in HARVEST_FARM, LEVEL_UP_LINE and SPEED_UP, while
        // CultivationFurniture and lineData parse the key "wid".
        data["wId"] = wid;
        json["data"] = data;
        string m_json = json.ToJson();
        Socket1.Instance.SendString(m_json, 10005);

    }
    public static void HARVEST_FARM(int wid)
    {
        JsonData json = new JsonData();
        // The reply comes under 10006; RE_HARVEST_FARM accepts id 2013, and also id 1013 for the
        // full-warehouse case.
        json["id"] = 1013;
        json["ver"] = "0.01";
        JsonData data = new JsonData();
        data["wId"] = wid;
        json["data"] = data;
        string m_json = json.ToJson();
        Socket1.Instance.SendString(m_json, 10006);

    }
    /// <summary>
    /// 升级生产条
    /// </summary>
    public static void LEVEL_UP_LINE(int wid)
    {
        JsonData json = new JsonData();
        json["id"] = 1039;
        json["ver"] = "0.01";
        JsonData data = new JsonData();
        data["wId"] = wid;
        json["data"] = data;
        string m_json = json.ToJson();
        Socket1.Instance.SendString(m_json, 10007);

    }
    /// <summary>
    /// 请求加速
    /// </summary>
    public static void SPEED_UP(int speedType,int wid,int speedCardId)
    {
        JsonData json = new JsonData();
        json["id"] = 1033;
        json["ver"] = "0.01";
        JsonData data = new JsonData();
        data["speedType"] = speedType;
        data["wId"] = wid;
        // speedType, wId and speedCardId are passed through unchanged; RE_SPEED_UP handles the
        // reply under 10008.
        data["speedCardId"] = speedCardId;
        json["data"] = data;
        string m_json = json.ToJson();
        Socket1.Instance.SendString(m_json, 10008);

    }
    public static void GET_SUNDRY_WAREHOUSE(int type)
    {
        JsonData json = new JsonData();
        // Same id 1006 as GET_SHOP but shopType 10, sent under 10010 so that RE_SUNDRY_WAREHOUSE
        // parses the reply.
        json["id"] = 1006;
        json["ver"] = "0.01";
        JsonData data = new JsonData();
        data["shopType"] = 10;
        json["data"] = data;
        string m_json = json.ToJson();
        Socket1.Instance.SendString(m_json, 10010);

    }
    #endregion
}
