/*
 * Defines the data shapes for messages exchanged with a game server, covering battle, pet slots,
 * mail, scene layout, shop, kitchen, warehouse, sign-in and related calls. Outgoing messages pair
 * an int id with a data payload and a ver string, and incoming ones pair a code and an id with a
 * data payload. Several payload classes are reused across messages, so changing one changes every
 * message that carries it. One static dispatcher forwards a single message id to the UI page that
 * is current at call time and drops every other id.
 */
using System.Collections.Generic;



/// <summary>
/// Marked serializable like the three classes after it; a team is split into the monsters in battle
/// and the ones waiting.
/// </summary>
[System.Serializable]
public class TeamData
{
    public List<MonsterData> battles;
    public List<MonsterData> waits;
}

/// <summary>
/// Full monster state as it appears in team lists, fight updates and replacement lists; it carries
/// skills both as int lists and as separate string members, and code reading one form gets nothing
/// from the other.
/// </summary>
[System.Serializable]
public class MonsterData
{
    public int maxHp;
    /// <summary>
    /// Each entry is a server buff with its own remaining round count, separate from the monster's
    /// own round field.
    /// </summary>
    public List<ServerBuffData> buffs;// Buff数据
    public List<CD> cds;// 技能CD
    public List<int> skills;
    public List<int> passiveSkills;
    public List<int> activeSkills;
    public int level;
    public bool dead;
    /// <summary>
    /// Stored as a double while speed is an int, so fractional rates keep their precision;
    /// SpeedData.rate is also a double.
    /// </summary>
    public double speedRate;
    public int round;
    public int guardId;
    public int protectedId;
    public int seat;
    public int id;
    public int monsterId;
    public string name;
    public string type;
    public int head;
    public string avatar;
    public int atk;
    public int spAtk;
    public int hp;
    public int def;
    public int magicDef;
    public int speed;
    public double crit;
    public double critDmg;
    public double resistCrit;
    public double resistCritdmg;
    public double resistance;
    public double hit;
    public string skill;
    public string passiveSkill;
    public string activeSkill;
}
/// <summary>
/// Buff record shared by MonsterData.buffs and BuffDatas.buffs, so a field change affects both
/// paths.
/// </summary>
[System.Serializable]
public class ServerBuffData
{
    public int buffId;
    public int level;
    public int round;
    public int attributeId;
    public int dmg;
    public int type;
    public int shield;
    public int attId;
    public int defId;
}
/// <summary>
/// Cooldown record reused by MonsterData, BaseMonsterData and PLAYEROPERATIONS, each holding a list
/// of them.
/// </summary>
[System.Serializable]
public class CD
{
    public int skillId; // 技能ID
    public int cd;
}
/// <summary>
/// Every class named Request... starts ver at the same string, so a caller only needs to fill id
/// and data before sending.
/// </summary>
public class RequestGO_ACTION
{
    public int id { get; set; }
    public GO_ACTION data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
public class GO_ACTION
{
    // 站位
    public int n;
}

#region //战斗相关------------------------------

/// <summary>
/// Every class named Receive... has the same shape: code, id, and a typed data payload.
/// </summary>
public class ReceiveFightInfo
{
    public int code { get; set; }
    public FightInfo data { get; set; }
    public int id { get; set; }
}
/// <summary>
/// Fight step payload carrying both per-action fields and end-of-battle result fields in one
/// object, so a reader must check which group the server filled.
/// </summary>
public class FightInfo
{
    public int runId; //行动次序
    public int skillId; //技能id
    public int targetId; //目标id
    /// <summary>
    /// Monsters whose state changed, using the full MonsterData shape.
    /// </summary>
    public List<MonsterData> updateList;

    public int winOrLose; //0胜，1所
    /// <summary>
    /// Nested: each DmgDataList wraps its own list of DmgData, unlike the flat list in BuffDatas.
    /// </summary>
    public List<DmgDataList> dmgDataList; //DMG列表
    public int grade; //通关等级1-3
    public bool roundGrade; //回合得分
    public bool deadGrade; //阵亡得分
    public int mvp; //mvp角色
    public int skillPoint; //技能点
    public int monsterSkillPoint;
    public bool entry;
    public List<DropItemData> dropItems;
    public int type;//进退操作的类型,0 退，1 进
    public List<MonsterData> replaces; //替补
    public bool auto; //是否自动战斗
    public List<SpeedData> speedList;
}
/// <summary>
/// Result-only reply; it repeats FightInfo's result fields and adds mvpId and sceneId.
/// </summary>
public class ReceiveLiquidationData
{
    public int code { get; set; }
    public LiquidationData data { get; set; }
    public int id { get; set; }
}
/// <summary>
/// Unlike FightInfo, holds both mvp and mvpId.
/// </summary>
public class LiquidationData
{
    public int winOrLose;
    public int grade; //通关等级1-3
    public bool roundGrade; //回合得分
    public bool deadGrade; //阵亡得分
    public int mvp; //mvp角色
    public int mvpId;
    public List<DropItemData> dropItems;
    public int sceneId;
}
public class ReceiveBuffData
{
    public int code { get; set; }
    public BuffDatas data { get; set; }
    public int id { get; set; }
}

public class BuffDatas
{
    public List<ServerBuffData> buffs;
    public List<DmgData> dmgDataList;
}


/// <summary>
/// Reply for replacements, carrying the smaller BaseMonsterData rather than full MonsterData.
/// </summary>
public class ReceiveMonsterDatas
{
    public int code { get; set; }
    public MonsterDatas data { get; set; }
    public int id { get; set; }
}
public class MonsterDatas
{
    public List<BaseMonsterData> replaces;
}
/// <summary>
/// Holds a subset of MonsterData's members under the same names, with no stats, skills or buffs.
/// </summary>
public class BaseMonsterData
{
    public int id;
    public int monsterId;
    public int hp;
    public int maxHp;
    public List<CD> cds;
    public bool dead;
    public double speedRate;
    public int round;
    public int guardId;
    public int protectedId;
    public int seat;
}
public class ReceivePLAYEROPERATIONS
{
    public int code { get; set; }
    public PLAYEROPERATIONS data { get; set; }
    public int id { get; set; }
}
/// <summary>
/// Turn-update payload: current runId, skill points, cooldowns and speed list, with no damage or
/// result fields.
/// </summary>
public class PLAYEROPERATIONS
{
    public int runId;
    public int skillPoint;
    public List<CD> cds;
    public List<SpeedData> speedList;
}
/// <summary>
/// Speed entry keyed by both id and monsterId; rate is a double.
/// </summary>
public class SpeedData
{
    public int id;
    public int monsterId;
    public double rate;
}
public class DmgDataList
{
    public List<DmgData> list;
}
/// <summary>
/// One damage record; hp is carried alongside dmg, so a reader can use the value the server sends
/// rather than subtracting locally.
/// </summary>
public class DmgData
{
    public int dmg; //伤害值
    public int type; //类型
    public int monsterId;
    public int dmgPoint; //暴击
    public int attId;
    public int seat;
    public int hp;
}
public class DropItemData
{
    public int itemId;
    public int count;
}
/// <summary>
/// Payload is UserSkill; its type field picks between the two states its own comment names.
/// </summary>
public class RequestUserSkill
{
    public int id { get; set; }
    public UserSkill data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
public class UserSkill
{
    // 替补状态   0 替补   1 出战
    public int type;
    /// <summary>
    /// skillId, targetId and replaceId travel together; the server decides which apply for the
    /// chosen type.
    /// </summary>
    public int skillId;
    public int targetId;
    public int replaceId;
}

public class RequestRETREAT
{
    public int id { get; set; }
    public RETREAT data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
public class RETREAT
{
    public int id;
}
/// <summary>
/// Request and payload keep their names as written; the payload is only an id.
/// </summary>
public class RequestLevelSatr
{
    public int id { get; set; }
    public LevelSatr data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
public class LevelSatr
{
    public int id;
}
/// <summary>
/// Payload wraps a single MagicalAnimal.
/// </summary>
public class ReceiveLevel_Star
{
    public int code { get; set; }
    public MagicalAnimals data { get; set; }
    public int id { get; set; }
}
public class MagicalAnimals
{
    public MagicalAnimal magicalAnimal;
}
#endregion

#region //魔宠领养相关-- 坑位相关--




/// <summary>
/// Single-slot reply; the list form is ReceivePitDataList.
/// </summary>
public class ReceivePitData
{
    public int code { get; set; }
    public PitData data { get; set; }
    public int id { get; set; }
}
public class PitData
{
    public Pit pit;
}
/// <summary>
/// Pet slot record; time is a long while the other values are ints.
/// </summary>
public class Pit
{
    public int id; //坑位id
    public int accountId; //玩家账号id
    public int level; //坑位等级
    public int seat; //位置
    public int levelUpExp; //当前等级经验值
    public long time; //时间
    public int totalExp;
    public int atk;
    public int spAtk;
    public int hp;
    public int def;
    public int magicDef;
    public int speed;
}
/// <summary>
/// Payload holds only the int n.
/// </summary>
public class RequestGET_MY_PIT_LISTS
{
    public int id { get; set; }
    public GET_MY_PIT_LISTS data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
public class GET_MY_PIT_LISTS
{
    public int n;
}
public class ReceivePitDataList
{
    public int code { get; set; }
    public PitDataList data { get; set; }
    public int id { get; set; }
}
public class PitDataList
{
    public List<Pit> list;
}

/// <summary>
/// Request and reply both use REPLACE_EQUIP, so the reply carries back the same mid and eid pair.
/// </summary>
public class RequestREPLACE_EQUIP
{
    public int id { get; set; }
    public REPLACE_EQUIP data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
public class REPLACE_EQUIP
{
    public int mid;  // 魔宠webId
    public int eid;  // 装备webId
}
public class ReceiveREPLACE_EQUIP
{
    public int code { get; set; }
    public REPLACE_EQUIP data { get; set; }
    public int id { get; set; }
}
/// <summary>
/// Request and reply both use REMOVE_EQUIP, so the reply returns mid and the slot position.
/// </summary>
public class RequestREMOVE_EQUIP
{
    public int id { get; set; }
    public REMOVE_EQUIP data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
public class REMOVE_EQUIP
{
    public int mid;  // 魔宠webId
    public int position; // 卸载位置 1 武器  2 衣服 3 头盔 4 项链 5 手镯
}

public class ReceiveREMOVE_EQUIP
{
    public int code { get; set; }
    public REMOVE_EQUIP data { get; set; }
    public int id { get; set; }
}
public class RequestLEVEL_UP_PIT
{
    public int id { get; set; }
    public LEVEL_UP_PIT data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
/// <summary>
/// Sends the slot id with a list of ItemBase entries to spend on the level-up.
/// </summary>
public class LEVEL_UP_PIT
{
    public int pId; //魔宠webId
    public List<ItemBase> items;
}
public class RequestUPDATE_NICK_NAME
{
    public int id { get; set; }
    public ReUPDATE_NICK_NAME data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
/// <summary>
/// One payload serves two kinds of rename, picked by type; index is carried alongside.
/// </summary>
public class ReUPDATE_NICK_NAME
{
    public int id;  // 魔宠webId
    public string nickName;  // 昵称
    public int type;  // 类型 1 魔宠  2 玩家
    public int index;   // 魔法对兽上阵位置
}
#endregion


#region //邮件相关------------------------------
/// <summary>
/// Payload is ReMailData, whose paging fields start with defaults.
/// </summary>
public class RequestMailList
{
    /*type:1 为未读邮件，0 为已读邮件
     * state:1 为新邮件 0 为无新邮件
     * page_num:页码
     * page_size:每页数量
     */
    public int id { get; set; }
    public ReMailData data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
public class ReMailData
{
    public int type;
    public int state;
    /// <summary>
    /// Defaults ask for the first page with ten entries, so a new request without changes gets page
    /// 1, size 10.
    /// </summary>
    public int page_num = 1;
    public int page_size = 10;
}
public class RequestMailRead
{
    public int id { get; set; }
    public MailID data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
public class MailID
{
    public int id;
}
/// <summary>
/// Delete and attachment requests share MailIDs, so both act on a list of ids in one call.
/// </summary>
public class RequestMailDelete
{
    public int id { get; set; }
    public MailIDs data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
public class MailIDs
{
    public List<int> ids;
}
public class RequestGetMailAttachment
{
    public int id { get; set; }
    public MailIDs data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
// 基本信息
public class ReceiveMailList
{
    public int code { get; set; }
    public MailListData data { get; set; }
    public int id { get; set; }
}
/// <summary>
/// Mail list arrives wrapped: data holds pagedList, which holds the list of Mail.
/// </summary>
public class MailListData
{
    public pagedList pagedList;
}
public class Mail
{
    public int id;
    public string title;
    public string content;
    public int sendId;
    public int targetId;
    /// <summary>
    /// Items arrive as one string, not a typed list.
    /// </summary>
    public string items;
    public long sendTime;
    public long receiveTime;
    public int type;
    public int state;
}
/// <summary>
/// Paging reply carrying page, size, records and total next to the list, plus a type.
/// </summary>
public class pagedList
{
    public int page;
    public int size;
    public int records;
    public int total;
    public List<Mail> list;
    public int type;
}

public class ReceiveMailRead
{
    public int code { get; set; }
    public MailID data { get; set; }
    public int id { get; set; }
}
/// <summary>
/// Reply carries a single MailID even though the request sends a list.
/// </summary>
public class ReceiveMailDelete
{
    public int code { get; set; }
    public MailID data { get; set; }
    public int id { get; set; }
}
public class ReceiveGetMailAttachment
{
    public int code { get; set; }
    public MailAttachment data { get; set; }
    public int id { get; set; }
}
/// <summary>
/// Attachment reply pairs the items granted with the ids of the mails they came from.
/// </summary>
public class MailAttachment
{
    public List<DropItemData> list;
    public List<int> ids;
}

/// <summary>
/// Shaped like a request, with ver instead of code, though it carries a count.
/// </summary>
public class ReceiveNewMailCount
{
    public int id { get; set; }
    public NewMailCount data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
public class NewMailCount
{
    public int count;
}



/// <summary>
/// Same two fields as DropItemData, kept as its own class.
/// </summary>
public class Attachments
{
    public int itemId;
    public int count;
}



#endregion

/// <summary>
/// Scene layout query: map_type chooses the map and target_account_id the account whose layout is
/// wanted.
/// </summary>
public class SceneLayout
{
    public int map_type { get; set; }
    public int target_account_id { get; set; }
}
public class RequestaskSceneLayout
{
    public int id { get; set; }
    public SceneLayout data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
public class ReceiveScene
{
    public int code { get; set; }
    public ReceiveSceneData data { get; set; }
    public int id { get; set; }
}
/// <summary>
/// Layout reply: placed furniture list, map type and customer data list.
/// </summary>
public class ReceiveSceneData
{
    public List<FurnitureWarehouse> furnitureWarehouses { get; set; }
    public int map_type { get; set; }
    public List<CustomerData> customerDataList { get; set; }
}

/// <summary>
/// Mostly properties, but working and overTime are public fields; the kitchen data rides along in
/// lineData.
/// </summary>
public class FurnitureWarehouse
{
    public int wid { get; set; }
    public int accountId { get; set; }
    /// <summary>
    /// isUse is an int flag, matching GET_FURNITURE.isUse, which starts at 1.
    /// </summary>
    public int isUse { get; set; }
    public double x { get; set; }
    public double y { get; set; }
    public int furnitureId { get; set; }
    public int furnitureType { get; set; }
    public int mapType { get; set; }
    public long time { get; set; }
    public int dir { get; set; }

    public bool working;
    public long overTime;
    // 厨房传的参数
    public ProductionLineFactory lineData { get; set; }
}
/// <summary>
/// Kitchen line record; takeUpMaterial is plain text here, while Factory holds the same name as a
/// LitJson JsonData tree.
/// </summary>
public class ProductionLineFactory
{
    public int id { get; set; }
    public int woking { get; set; }
    public int accountId { get; set; }
    public int cost { get; set; }//价格

    public int wid { get; set; }//仓库id

    public int level { get; set; }// 等级
    public int count { get; set; }
    public int wokingTime { get; set; }//生产时间
    public long overTime { get; set; }
    public long levelTime { get; set; }
    public string takeUpMaterial { get; set; }

}
public class RequestaskShopList
{
    public int id { get; set; }
    public ShopData data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
/// <summary>
/// Shop query pages by page_num and page_size with no defaults, unlike ReMailData.
/// </summary>
public class ShopData
{
    public int page_num { get; set; }
    public int page_size { get; set; }
    public int shopType { get; set; }
}
public class ReceiveShopList
{
    public int code { get; set; }
    public ShopItems data { get; set; }
    public int id { get; set; }
}
public class ShopItems
{
    public List<ShopItem> list;
}
public class ShopItem
{
    public int count { get; set; }//数量
    public int shopId { get; set; }//商店id
}
/// <summary>
/// Layout update request whose payload is FurnitureDisplay, which can carry a warehouse entry and a
/// purchase.
/// </summary>
public class RequestBuyUPDATE_LAYOUT
{
    public int id { get; set; }
    public FurnitureDisplay data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
public class RequestBuy
{
    public int id { get; set; }
    public BUY data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
/// <summary>
/// Same three members as BuyReq, kept as a separate class.
/// </summary>
public class BUY
{
    public int shopId { get; set; }//购买id
    public int shopType { get; set; }//购买类型
    public int buyNum { get; set; }//数量
}
public class RequestSPEED_UP
{
    public int id { get; set; }
    public SPEED_UP data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
/// <summary>
/// Speed-up payload; type and speedType are separate ints, and advertKey goes with the ad path.
/// </summary>
public class SPEED_UP
{
    public int speedType;
    //1 加速道具  2 广告
    public int wId;
    //仓库id
    public int speedCardId;
    public int type; //type  0 加速道具    2 金币
    public string advertKey;
}
/// <summary>
/// type is a public field here while map_type and the nested objects are properties.
/// </summary>
public class FurnitureDisplay
{
    public int map_type { get; set; }
    /*
     1 建造
     2 修改
     3 购买
     */
    public int type;
    public FurnitureWarehouse furnitureWarehouse { get; set; }

    public BuyReq buyReq { get; set; }
}
/// <summary>
/// Nested purchase inside FurnitureDisplay; shaped like BUY.
/// </summary>
public class BuyReq
{
    public int shopId { get; set; }//id
    public int shopType { get; set; }
    public int buyNum { get; set; }
}
public class ReceiveBuyUPDATE_LAYOUT
{
    public int code { get; set; }
    public FurnitureData data { get; set; }
    public int id { get; set; }
}
/// <summary>
/// Layout reply returns the type, the resulting warehouse entry and the account data together.
/// </summary>
public class FurnitureData
{
    public int type;
    public FurnitureWarehouse furnitureWarehouse { get; set; }
    public UserInfo.AccountData accountData { get; set; }
}


public class RequestMAKE_FOOD
{
    public int id { get; set; }
    public FoodID data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
/// <summary>
/// machineId is a field and itemId a property.
/// </summary>
public class FoodID
{
    public int machineId;
    public int itemId { get; set; }
}
public class RequestGET_FOOD_FACTORY
{
    public int id { get; set; }
    public MachineType data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
/// <summary>
/// Shared by the factory query and the harvest request, so both name only a machine type.
/// </summary>
public class MachineType
{
    public int machineType { get; set; } //甜品机器 食物机器
    // 1 甜品  2饮品
}
public class ReceiveGET_FOOD_FACTORY
{
    public int code { get; set; }
    public FoodFactorys data { get; set; }
    public int id { get; set; }
}
/// <summary>
/// Single-factory form of ReceiveGET_FOOD_FACTORY, with data as one FoodFactory rather than a list.
/// </summary>
public class ReceiveGET_FOOD_FACTORY_Single
{
    public int code { get; set; }
    public FoodFactory data { get; set; }
    public int id { get; set; }
}
public class ReceiveHARVEST_FOOD
{
    public int code { get; set; }
    public HarvestFoodFactorys data { get; set; }
    public int id { get; set; }
}
public class FoodFactorys
{
    public List<FoodFactory> list { get; set; }
}

/// <summary>
/// Harvest reply: an advert flag, experience gained and dropped items.
/// </summary>
public class HarvestFoodFactorys
{
    public bool advert;
    public int exp { get; set; }
    public List<DropItemData> list { get; set; }
}
/// <summary>
/// Cooking slot record; overTime is a long, like the other overTime members in this file.
/// </summary>
public class FoodFactory
{
    public int id { get; set; }
    public int accountId { get; set; }
    public int itemId { get; set; }
    public long overTime { get; set; }
    public int machineId { get; set; }
    public int machineType { get; set; }//机器类别
}
public class RequestHARVEST_FOOD
{
    public int id { get; set; }
    public MachineType data { get; set; }
    public string ver { get; set; } = "0.0.1";
}



/// <summary>
/// Payload is a single type filter.
/// </summary>
public class RequestGET_SUNDRY_WAREHOUSE
{
    public int id { get; set; }
    public GET_SUNDRY_WAREHOUSE data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
public class GET_SUNDRY_WAREHOUSE
{
    public int type { get; set; }
}
public class ReceiveGET_SUNDRY_WAREHOUSE
{
    public int code { get; set; }
    public SundryWarehouses data { get; set; }
    public int id { get; set; }
}
public class SundryWarehouses
{
    public List<SundryWarehouse> list { get; set; }
}

//  物体
public class SundryWarehouse
{
    public int id { get; set; }
    public int itemId { get; set; }
    public int count { get; set; }
    public int accountId { get; set; }
    public int type { get; set; } //类型
}


/// <summary>
/// Reply to SPEED_UP, echoing wId and speedType and adding an int time.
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

public class RequestSPEED_UP_MAKING
{
    public int id { get; set; }
    public SPEED_UP_MAKING data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
/// <summary>
/// Same idea as SPEED_UP but for cooking machines; type and advertKey are public fields among
/// properties.
/// </summary>
public class SPEED_UP_MAKING
{
    public int machineType { get; set; }
    //type 0  加速卡  1 金币  2 广告
    public int type;
    public int id { get; set; }
    public int speedCardId { get; set; }
    public string advertKey;
}

/// <summary>
/// Reply carries the refreshed factory list via FoodFactorys.
/// </summary>
public class ReceiveSPEED_UP_MAKING
{
    public int code { get; set; }
    public FoodFactorys data { get; set; }
    public int id { get; set; }
}


#region 仓库

public class RequestGET_WAREHOUSE
{
    public int id { get; set; }
    public GET_WAREHOUSE data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
/// <summary>
/// Paged warehouse query with depotType as the filter; paging has no defaults.
/// </summary>
public class GET_WAREHOUSE
{
    public int depotType { get; set; }//1 编辑房间
    public int page_num { get; set; }
    public int page_size { get; set; }
}
public class REWarehouseData
{
    public int code { get; set; }
    public WarehouseData data { get; set; }
    public int id { get; set; }
}
/// <summary>
/// Paging reply where list is an array, unlike the List members elsewhere in this file.
/// </summary>
public class WarehouseData
{
    public int total { get; set; }
    public int size { get; set; }
    public int type;
    public int records { get; set; }
    public WarehouseDataList[] list { get; set; }
    public int page { get; set; }
}
/// <summary>
/// Warehouse entry with both receiveTime and updateTime as longs, and both wId and propId.
/// </summary>
public class WarehouseDataList
{
    public long receiveTime { get; set; }
    public int seat { get; set; }//seat
    public int accountId { get; set; }
    public int itemId { get; set; }
    public int wId { get; set; }
    public int propId { get; set; }

    public int count { get; set; }
    public long updateTime { get; set; }
    public int depotType { get; set; }//仓库类型
    public int itemType { get; set; }
}



public class RequestGET_FURNITURE
{
    public int id { get; set; }
    public GET_FURNITURE data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
/// <summary>
/// isUse starts at 1, so a new query filters on that value unless changed.
/// </summary>
public class GET_FURNITURE
{
    public int isUse { get; set; } = 1;
    public int mapType { get; set; }

}

public class ReceiveWarehouseFurnitureDatas
{
    public int code { get; set; }
    public WarehouseFurnitureDatas data { get; set; }
    public int id { get; set; }
}

public class WarehouseFurnitureDatas
{
    public List<WarehouseFurnitureData> list;
}
/// <summary>
/// Groups furniture by itemId; noUseList is a list of ints for that item.
/// </summary>
public class WarehouseFurnitureData
{
    public int itemId { get; set; }
    public int itemType { get; set; }
    public int mapType { get; set; }
    public List<int> noUseList { get; set; }
}


public class RequestFeed
{
    public int id { get; set; }
    public Feed data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
/// <summary>
/// Payload is only a warehouse id.
/// </summary>
public class Feed
{
    public int wId { get; set; }
}

#endregion


/// <summary>
/// Reply wrapping data.factory, one level deeper than the other Receive... classes.
/// </summary>
public class FactoryData
{
    public int code { get; set; }
    public DataFactory data { get; set; }
    public int id { get; set; }
}

public class DataFactory
{
    public Factory factory { get; set; }
}
/// <summary>
/// id is a field while the rest are properties; takeUpMaterial stays a LitJson JsonData tree
/// instead of a typed class.
/// </summary>
public class Factory
{
    public int id;
    public int woking { get; set; }
    public int accountId { get; set; }
    public int cost { get; set; }//价格

    public int wid { get; set; }//仓库id

    public int level { get; set; }// 等级
    public int count { get; set; }
    public long overTime { get; set; }
    public int wokingTime { get; set; }//生产时间
    public long levelTime { get; set; }
    public LitJson.JsonData takeUpMaterial { get; set; }
}
/// <summary>
/// Harvest reply: the warehouse id and the materials returned as ItemBase entries.
/// </summary>
public class Harvest
{
    public int code { get; set; }
    public HarvestData data { get; set; }
    public int id { get; set; }

}
public class HarvestData
{
    public int wid { get; set; }
    public List<ItemBase> material { get; set; }
}
/// <summary>
/// Query sends a WarmStage object itself as the payload, while the take request wraps one in
/// WarmStageData.
/// </summary>
public class RequestGET_WARM_STAGE
{
    public int id { get; set; }
    public WarmStage data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
public class WarmStageData
{
    public WarmStage warmStage { get; set; }
}

/// <summary>
/// Mixes fields (count, id) with properties; foods is a string while propIds is a list of ints.
/// </summary>
public class WarmStage
{
    public int count;
    public int id;
    public int accountId { get; set; }
    public int wid { get; set; }
    public List<int> propIds { get; set; }
    public string foods { get; set; }
}
public class ReceiveGET_WARM_STAGE
{
    public int code { get; set; }
    public WarmStages data { get; set; }
    public int id { get; set; }
}
public class WarmStages
{
    public List<WarmStage> list { get; set; }
}
public class RequestTAKE_TO_WARM_STAGE
{
    public int id { get; set; }
    public WarmStageData data { get; set; }
    public string ver { get; set; } = "0.0.1";
}

/// <summary>
/// One food placement: item, warehouse id and seat.
/// </summary>
public class FoodData
{
    public int itemId { get; set; }
    public int wid { get; set; }
    public int seat { get; set; }
}

public class RequestBUY_FOOD
{
    public int id { get; set; }
    public RequestBUY_FOODData data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
/// <summary>
/// Sends customer data, a size and the food list together in one purchase call.
/// </summary>
public class RequestBUY_FOODData
{
    public CustomerData customerData;
    public int size;

    public List<FoodData> foods;
}

public class RequestPAY_GOLD
{
    public int id { get; set; }
    public PAY_GOLD data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
/// <summary>
/// Payment payload is only the customer data.
/// </summary>
public class PAY_GOLD
{
    public CustomerData customerData;
}


public class RequestBusiness
{
    public int id { get; set; }
    public BusinessData data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
/// <summary>
/// Single status int for the business state.
/// </summary>
public class BusinessData
{
    public int status;
}


public class ReceiveOPEN_KITCHEN
{
    public int code { get; set; }
    public OPEN_KITCHEN data { get; set; }
    public int id { get; set; }
}
/// <summary>
/// Reply carries kitchen as a string.
/// </summary>
public class OPEN_KITCHEN
{
    public string kitchen;
}


public class RequestDeportType
{
    public int id { get; set; }
    public ReDeportType data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
/// <summary>
/// The only payload member here that starts with an uppercase letter.
/// </summary>
public class ReDeportType
{
    public int DeportType;
}


public class RequestITEM_COUNT
{
    public int id { get; set; }
    public GET_ITEM_COUNT data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
/// <summary>
/// Reused as the payload of both the item-count and hang-up-reward requests, so both send a list of
/// ints.
/// </summary>
public class GET_ITEM_COUNT
{
    public List<int> list;
}
/// <summary>
/// Counts come back as DropItemData pairs of itemId and count.
/// </summary>
public class ReITEM_COUNT
{
    public List<DropItemData> list;
}
public class ReceiveGET_ITEM_COUNT
{
    public int code { get; set; }
    public ReITEM_COUNT data { get; set; }
    public int id { get; set; }
}
public class RequestGET_HANG_UP_REWARD
{
    public int id { get; set; }
    public GET_ITEM_COUNT data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
public class ReceiveGET_HANG_UP_REWARD
{
    public int code { get; set; }
    public GET_HANG_UP_REWARD data { get; set; }
    public int id { get; set; }
}
/// <summary>
/// Reward list uses ItemBase, not DropItemData as the count reply does.
/// </summary>
public class GET_HANG_UP_REWARD
{
    public List<ItemBase> list;
}
/// <summary>
/// Routes incoming scene messages by id; it keeps no state of its own.
/// </summary>
public static class SceneMessage
{
    /// <summary>
    /// Takes the raw message text and its id; it does not parse msg and passes it unchanged to the
    /// page.
    /// </summary>
    public static void MessageDispatch(string msg, int id)
    {
        // Only id 2004 is handled; any other id falls through and the method does nothing.
        if (id == 2004)
        {
            // Reads CurrentPage at the moment of the call, so the message goes to whichever page
            // is current then, with the id passed along for that page's own dispatch.
            huqiang.UIModel.UIPage.CurrentPage.Cmd(id, msg);
            return;
        }
    }

}




#region 签到请求
/// <summary>
/// Despite its name, this is the request wrapper, with id, data and ver like the Request...
/// classes.
/// </summary>
public class GET_SIGN_IN_DATA
{
    public int id { get; set; }
    public SIGN_IN_DATA data { get; set; }
    public string ver { get; set; } = "0.0.1";
}
/// <summary>
/// Payload is only the int n, the same shape as GO_ACTION and GET_MY_PIT_LISTS.
/// </summary>
public class SIGN_IN_DATA
{
    public int n;
}
#endregion
