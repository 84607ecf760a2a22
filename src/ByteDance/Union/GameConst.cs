/// <summary>
/// Request codes sent to the server. Most have a reply in ReServerInterfaceID at the same number
/// plus 1000, e.g. BUY 1008 pairs with 2008. Names do not always agree across the pair:
/// PUT_FURNITURE 1007 sits opposite UPDATE_LAYOUT 2007, and SCENE_LAYOUT 1004 opposite
/// GET_TARGET_FURNITURE 2004. The numbers 1060 to 1063 and 1066 are not assigned here.
/// </summary>
public static class InterfaceID
{
    /// <summary>
    /// 客户端版本号
    /// </summary>
    public const int VER = 1000;
    /// <summary>
    /// 创建账号
    /// </summary>
    public const int CREAT_ACCOUNT = 1001;
    /// <summary>
    /// 登录账号
    /// </summary>
    public const int LOGIN_ACCOUNT = 1003;
    /// <summary>
    /// 场景布局信息
    /// </summary>
    public const int SCENE_LAYOUT =1004;
    /// <summary>
    /// 仓库家具信息
    /// </summary>
    public const int WAREHOUSE_FURNITURE = 1005;
    /// <summary>
    /// 商店列表
    /// </summary>
    public const int SHOP_LIST = 1006;

    /// <summary>
    /// 家具摆放
    /// </summary>
    public const int PUT_FURNITURE = 1007;

    /// <summary>
    /// 购买
    /// </summary>
    public const int BUY = 1008;
    /// <summary>
    /// 获得仓库
    /// </summary>
    public const int GET_WAREHOUSE = 1009;

    /// <summary>
    /// 制作食物
    /// </summary>
    public const int MAKE_FOOD=1010;

    /// <summary>
    /// 获得农场列表
    /// </summary>
    public const int GET_FARM_LIST=1011;
    /// <summary>
    /// 喂养
    /// </summary>
    public const int FEED_FARM = 1012;

    /// <summary>
    /// 收获
    /// </summary>
    public const int HARVEST_FARM = 1013;

    /// <summary>
    /// 农场升级
    /// </summary>
    public const int UP_GRADE=1014;

    /// <summary>
    /// 领取食物
    /// </summary>
    public const int HARVEST_FOOD=1015;

    /// <summary>
    /// 获得食物工厂
    /// </summary>
    public const int GET_FOOD_FACTORY=1016;

    /// <summary>
    /// 获得座位
    /// </summary>
    public const int GET_MY_PIT_LIST=1017;

    /// <summary>
    /// 请求升级座位
    /// </summary>
    public const int LEVEL_UP_PIT=1018;

    /// <summary>
    /// 对火锅进行加热
    /// </summary>
    public const int TAKE_TO_WARM_STAGE=1019;

    /// <summary>
    /// 获得火锅列表
    /// </summary>
    public const int GET_WARM_STAGE=1020;

    /// <summary>
    /// 加速制作食材
    /// </summary>
    public const int SPEED_UP_MAKING=1021;
    
    /// <summary>
    /// 开启一个厨房
    /// </summary>
    public const int OPEN_KITCHEN = 1022;

    /// <summary>
    /// 通过地图ID 进行场景行走
    /// </summary>
    public const int GO_SCENE = 1023;
    /// <summary>
    /// 通过事件ID 进行此事件
    /// </summary>
    public const int GO_ACTION = 1024;
    /// <summary>
    /// 扑克抽取
    /// </summary>
    public const int DRAW_CARD = 1025;

    /// <summary>
    /// 扑克升级
    /// </summary>
    public const int LEVEL_UP_STAR = 1026;

    /// <summary>
    /// 获得我的扑克
    /// </summary>
    public const int GET_MY_ANIMAL = 1027;

    /// <summary>
    /// 使用扑克技能
    /// </summary>
    public const int USE_SKILL = 1028;

    /// <summary>
    /// 扑克退场
    /// </summary>
    public const int RETREAT = 1029;
    /// <summary>
    /// 获得杂货仓库信息
    /// </summary>
    public const int GET_SUNDRY_WAREHOUSE = 1030;

    /// <summary>
    /// 获取扑克属性
    /// </summary>
    public const int GET_EQUIP_ATTRIBUTE = 1031;

    /// <summary>
    /// 装备升级
    /// </summary>
    public const int LEVEL_UP_EQUIP = 1032;
    /// <summary>
    /// 加速服务器
    /// </summary>
    public const int SPEED_UP = 1033;
    /// <summary>
    /// 获得物品数量
    /// </summary>
    public const int GET_ITEM_COUNT = 1034;

    /// <summary>
    /// 获得顾客信息
    /// </summary>
    public const int GET_CUSTOMER_DATA = 1035;
    /// <summary>
    /// 斗地主商店购买
    /// </summary>
    public const int BUY_FOOD = 1036;
    /// <summary>
    /// 推广宣传
    /// </summary>
    public const int PROPAGANDA = 1037;
    /// <summary>
    /// 已经支付的时候
    /// </summary>
    public const int PAY_GOLD = 1038;
    /// <summary>
    /// 流水线升级
    /// </summary>
    public const int LEVEL_UP_LINE = 1039;
    
    /// <summary>
    /// 获得挂机奖励
    /// </summary>
    public const int GET_HANG_UP_REWARD = 1040;
    /// <summary>
    /// 场景升级
    /// </summary>
    public const int LEVEL_UP_SCENE = 1041;
    /// <summary>
    /// 修改昵称
    /// </summary>
    public const int UPDATE_NICK_NAME = 1042;
    /// <summary>
    /// 获得队伍信息
    /// </summary>
    public const int GET_TEAMS = 1043;
    /// <summary>
    /// 更换队伍
    /// </summary>
    public const int UPDATE_TEAM =1044;
    /// <summary>
    /// 获得装备列表
    /// </summary>
    public const int GET_EQUIP_LIST = 1045;

    /// <summary>
    /// 穿戴装备
    /// </summary>
    public const int REPLACE_EQUIP = 1046;
    /// <summary>
    /// Fetches the sign-in data that SIGN_IN (1048) acts on. Its reply is
    /// ReServerInterfaceID.GET_SIGN_IN_DATA, 2047, by the plus-1000 pairing.
    /// </summary>
    public const int GET_SIGN_IN_DATA = 1047;

    /// <summary>
    /// 签到
    /// </summary>
    public const int SIGN_IN = 1048;

    /// <summary>
    /// 获得任务
    /// </summary>
    public const int GET_TASK_DATA_LIST = 1049;
    /// <summary>
    /// 领取奖励
    /// </summary>
    public const int RECEIVE_REWARD = 1050;

    /// <summary>
    /// 移除装备
    /// </summary>
    public const int REMOVE_EQUIP = 1051;
    /// <summary>
    /// 获得拥有的异常生物
    /// </summary>
    public const int GET_MAGICAL_ANIMAL = 1052;
    /// <summary>
    /// 新手引导
    /// </summary>
    public const int GET_GUIDANCE = 1053;

    /// <summary>
    /// 更新新手引导
    /// </summary>
    public const int UPDATE_GUIDANCE = 1054;
    /// <summary>
    /// GM后台
    /// </summary>
    public const int BUSINESSDATA = 1055;

    /// <summary>
    /// 获取邮件列表
    /// </summary>
    public const int GETMAILLIST = 1056;
    /// <summary>
    /// 阅读邮件
    /// </summary>
    public const int MAILREAD = 1057;
    /// <summary>
    /// 删除邮件
    /// </summary>
    public const int DELETEMAILLIST = 1058;
    /// <summary>
    /// 领取附件
    /// </summary>
    public const int GETMAILATTACHMENT = 1059;

    /// <summary>
    /// 获取广告列表
    /// </summary>
    public const int GETADVERTISING = 1064;

    /// <summary>
    /// 广告观看
    /// </summary>
    public const int UPDATAADVERTISING = 1065;

    /// <summary>
    /// 广告绑定
    /// </summary>
    public const int BINDADVERTISING = 1067;

    /// <summary>
    /// 获取广告点击
    /// </summary>
    public const int GETADDATA = 1068;
}

/// <summary>
/// Reply codes from the server. From 2000 to 2068 they follow the request numbering (request plus
/// 1000). CREAT_PLAYER 2002 has no request in InterfaceID, and nothing here answers BUSINESSDATA
/// 1055. The 3001 to 3009 block has no request counterpart at all, so those codes cannot be matched
/// to a request by number.
/// </summary>
public static class ReServerInterfaceID
{
    /// <summary>
    /// 客户端版本号
    /// </summary>
    public const int VER = 2000;
    /// <summary>
    /// 创建账号
    /// </summary>
    public const int CREAT_ACCOUNT = 2001;

    /// <summary>
    /// 创建角色
    /// </summary>
    public const int CREAT_PLAYER = 2002;

    /// <summary>
    /// 登录账号
    /// </summary>
    public const int LOGIN = 2003;
    /// <summary>
    /// 获得目标家具
    /// </summary>
    public const int GET_TARGET_FURNITURE = 2004;
    /// <summary>
    /// 获得玩家家中的所有家具
    /// </summary>
    public const int GET_FURNITURE = 2005;
    /// <summary>
    /// 获得商店列表
    /// </summary>
    public const int GET_SHOP = 2006;
    /// <summary>
    /// 更新布局
    /// </summary>
    public const int UPDATE_LAYOUT = 2007;
    /// <summary>
    /// 购买
    /// </summary>
    public const int BUY = 2008;
    /// <summary>
    /// 获得仓库
    /// </summary>
    public const int GET_WAREHOUSE = 2009;
    /// <summary>
    /// 制作食物
    /// </summary>
    public const int MAKE_FOOD = 2010;
    /// <summary>
    /// 获得农场列表
    /// </summary>
    public const int GET_FARM_LIST = 2011;
    /// <summary>
    /// 喂养
    /// </summary>
    public const int FEED_FARM = 2012;

    /// <summary>
    /// 收获
    /// </summary>
    public const int HARVEST_FARM = 2013;

    /// <summary>
    /// 农场升级
    /// </summary>
    public const int UP_GRADE = 2014;

    /// <summary>
    /// 领取食物
    /// </summary>
    public const int HARVEST_FOOD = 2015;

    /// <summary>
    /// 获得食物工厂
    /// </summary>
    public const int GET_FOOD_FACTORY = 2016;
    /// <summary>
    /// 获得座位
    /// </summary>
    public const int GET_MY_PIT_LIST = 2017;
    /// <summary>
    /// 请求升级座位
    /// </summary>
    public const int LEVEL_UP_PIT = 2018;

    /// <summary>
    /// 对火锅进行加热
    /// </summary>
    public const int TAKE_TO_WARM_STAGE = 2019;

    /// <summary>
    /// 获得火锅列表
    /// </summary>
    public const int GET_WARM_STAGE = 2020;

    /// <summary>
    /// 加速制作食材
    /// </summary>
    public const int SPEED_UP_MAKING = 2021;
    
    /// <summary>
    /// 开启一个厨房
    /// </summary>
    public const int OPEN_KITCHEN = 2022;
    /// <summary>
    /// 通过地图ID 进行场景行走
    /// </summary>
    public const int GO_SCENE = 2023;

    /// <summary>
    /// 通过事件ID 进行此事件
    /// </summary>
    public const int GO_ACTION = 2024;
    /// <summary>
    /// 扑克抽取
    /// </summary>
    public const int DRAW_CARD = 2025;

    /// <summary>
    /// 扑克升级
    /// </summary>
    public const int LEVEL_UP_STAR = 2026;

    /// <summary>
    /// 获得我的扑克
    /// </summary>
    public const int GET_MY_ANIMAL = 2027;

    /// <summary>
    /// 使用扑克技能
    /// </summary>
    public const int USE_SKILL = 2028;

    /// <summary>
    /// 扑克退场
    /// </summary>
    public const int RETREAT = 2029;
    /// <summary>
    /// 获得杂货仓库信息
    /// </summary>
    public const int GET_SUNDRY_WAREHOUSE = 2030;

    /// <summary>
    /// 获取扑克属性
    /// </summary>
    public const int GET_EQUIP_ATTRIBUTE = 2031;

    /// <summary>
    /// 装备升级
    /// </summary>
    public const int LEVEL_UP_EQUIP = 2032;
    /// <summary>
    /// 加速服务器
    /// </summary>
    public const int SPEED_UP = 2033;
    /// <summary>
    /// 获得物品数量
    /// </summary>
    public const int GET_ITEM_COUNT = 2034;

    /// <summary>
    /// 获得顾客信息
    /// </summary>
    public const int GET_CUSTOMER_DATA = 2035;
    /// <summary>
    /// 斗地主商店购买
    /// </summary>
    public const int BUY_FOOD = 2036;
    /// <summary>
    /// 推广宣传
    /// </summary>
    public const int PROPAGANDA = 2037;

    /// <summary>
    /// 支付食堂菜单
    /// </summary>
    public const int PAY_GOLD = 2038;
    /// <summary>
    /// 流水线升级
    /// </summary>
    public const int LEVEL_UP_LINE = 2039;
    
    /// <summary>
    /// 获得挂机奖励
    /// </summary>
    public const int GET_HANG_UP_REWARD = 2040;
    /// <summary>
    /// 场景升级
    /// </summary>
    public const int LEVEL_UP_SCENE = 2041;

    /// <summary>
    /// Reply to InterfaceID.UPDATE_NICK_NAME (1042), following the plus-1000 pairing.
    /// </summary>
    public const int UPDATE_NICK_NAME = 2042;
    /// <summary>
    /// 获得队伍信息
    /// </summary>
    public const int GET_TEAMS = 2043;
    /// <summary>
    /// 更换队伍
    /// </summary>
    public const int UPDATE_TEAM =2044;

    /// <summary>
    /// 获得装备列表
    /// </summary>
    public const int GET_EQUIP_LIST = 2045;

    /// <summary>
    /// 穿戴装备
    /// </summary>
    public const int REPLACE_EQUIP = 2046;

    /// <summary>
    /// 获取签到数据
    /// </summary>
    public const int GET_SIGN_IN_DATA = 2047;

    /// <summary>
    /// 请求签到
    /// </summary>
    public const int SIGN_IN = 2048;

    /// <summary>
    /// 获得任务
    /// </summary>
    public const int GET_TASK_DATA_LIST = 2049;

    /// <summary>
    /// 领取奖励
    /// </summary>
    public const int RECEIVE_REWARD = 2050;

    /// <summary>
    /// 移除装备
    /// </summary>
    public const int REMOVE_EQUIP = 2051;
    /// <summary>
    /// 获得拥有的异常生物
    /// </summary>
    public const int GET_MAGICAL_ANIMAL = 2052;

    /// <summary>
    /// 获取新手引导
    /// </summary>
    public const int GET_GUIDANCE = 2053;

    /// <summary>
    /// 更新新手引导
    /// </summary>
    public const int UPDATE_GUIDANCE = 2054;

    /// <summary>
    /// 获取邮件列表
    /// </summary>
    public const int GETMAILLIST = 2056;

    /// <summary>
    /// 阅读邮件
    /// </summary>
    public const int MAILREAD = 2057;

    /// <summary>
    /// 删除邮件
    /// </summary>
    public const int DELETEMAILLIST = 2058;

    /// <summary>
    /// 领取附件
    /// </summary>
    public const int GETMAILATTACHMENT = 2059;
    /// <summary>
    /// 广告列表
    /// </summary>
    public const int GETADVERTISING = 2064;

    /// <summary>
    /// 广告观看
    /// </summary>
    public const int UPDATAADVERTISING = 2065;

    /// <summary>
    /// 广告绑定
    /// </summary>
    public const int BINDADVERTISING = 2067;
    /// <summary>
    /// 获取广告点击
    /// </summary>
    public const int GETADDATA=2068;
    
    /// <summary>
    ///  战斗更新
    /// </summary>
    public const int COMBAT_UPDATE=3001;
    
    /// <summary>
    /// Belongs to the 3000 block, which no code in InterfaceID reaches by the plus-1000 offset.
    /// </summary>
    public const int Connecting=3002;
        
    /// <summary>
    /// 战斗清算
    /// </summary>
    public const int LIQUIDATION=3003;
    
    /// <summary>
    /// Buff数据
    /// </summary>
    public const int BUFFDATA=3004;
    
    /// <summary>
    /// 下一个怪物
    /// </summary>
    public const int NEXTMONSTER=3005;
    
    /// <summary>
    /// 替换怪物
    /// </summary>
    public const int REPLACESMONSETR=3006;
    
    /// <summary>
    /// 玩家操作
    /// </summary>
    public const int PLAYEROPERATIONS=3007;
    
    /// <summary>
    /// 账号数据
    /// </summary>
    public const int ACCOUNTDATA=3008;
    
    /// <summary>
    /// 新邮件
    /// </summary>
    public const int NEWMAIL=3009;

}

/// <summary>
/// 静态变量
/// </summary>
public static class StaticVariate
{
    /// <summary>
    /// Kept as a string, so "0.01" and "0.010" are different values when compared as text. This is
    /// not InterfaceID.VER, which is the request code 1000.
    /// </summary>
    public const string ver = "0.01";
    /// <summary>
    /// Holds the same text as ver at present. The two constants are separate, so changing one
    /// leaves the other as it is.
    /// </summary>
    public const string verClent = "0.01";
}
/// <summary>
/// 错误代码
/// </summary>
public enum ErrorCode
{
    /// <summary>
    /// The only success value. Every failure code here lies from 4001 upward, so a test against 200
    /// separates success from all of them.
    /// </summary>
    SUCCESS = 200,
    /// <summary>
    /// 手机号是错误的
    /// </summary>
    NOT_IS_PHONE = 4001,
    /// <summary>
    /// 验证码ID 错误
    /// </summary>
    NOT_CODE_ID=4002,
    /// <summary>
    /// 已经有了手机号了
    /// </summary>
    HAVE_TELEPHON=4003,
    /// <summary>
    /// 验证码错误
    /// </summary>
    CODE_IS_ERROR=4004,
    /// <summary>
    /// 数据错误
    /// </summary>
    DATA_ERROR=4005,

    /// <summary>
    /// 登录类型错误
    /// </summary>
    NOT_LOGIN_TYPE=4006,

    /// <summary>
    /// 没有账号
    /// </summary>
    NO_ACCOUNT=4007,
    /// <summary>
    /// 没有绑定手机号
    /// </summary>
    NO_HAVE_TELEPHONE=4008,

    /// <summary>
    /// 用户在线
    /// </summary>
    USE_IS_ONLINE=4009,

    /// <summary>
    /// 不在线
    /// </summary>
    NOT_ONLINE=4010,

    /// <summary>
    /// 目标不存在
    /// </summary>
    TARGET_NO_ACCOUNT=4011,
    /// <summary>
    /// 地图类型错误
    /// </summary>
    MAP_TYPE_IS_ERROR=4012,
    /// <summary>
    /// 找不到家具类型
    /// </summary>
    NO_FURNITURE_TYPE=4013,
    /// <summary>
    /// 已经有家具了 不允许摆放
    /// </summary>
    HAVE_FURNITURE_ERROR=4014,

    /// <summary>
    /// 没有家具ID
    /// </summary>
    NO_FURNITURE_ID=4015,

    /// <summary>
    /// 没有那么多钱
    /// </summary>
    NO_GOLD=4016,

    /// <summary>
    /// 购买失败
    /// </summary>
    BUY_ERROR=4017,
    /// <summary>
    /// 没有店铺ID
    /// </summary>
    NO_ANIMAL_ID=4018,
    /// <summary>
    /// 数量已经最大了
    /// </summary>
    THE_ANIMAL_MAX=4019,
    /// <summary>
    /// 没有物品ID
    /// </summary>
    NO_ITEM_ID=4020,
    /// <summary>
    /// 没有商店类型
    /// </summary>
    NO_SHOP_TYPE=4021,

    /// <summary>
    /// 没有处于可喂养状态
    /// </summary>
    CANT_NOT_FEED=4022,
    /// <summary>
    /// 无法收获
    /// </summary>
    NO_HARVEST=4023,

    /// <summary>
    /// 数量不足
    /// </summary>
    NO_VOLUME=4024,

    /// <summary>
    /// 没有找到仓库类型
    /// </summary>
    NO_DEPORT_TYPE=4025,

    /// <summary>
    /// 无法找到升级点
    /// </summary>
    NO_FIND_UPGRADE=4026,
    /// <summary>
    /// 升级出错
    /// </summary>
    UP_GRADE_ERROR=4027,
    /// <summary>
    /// 没有厨具
    /// </summary>
    NO_KITCHENWARE=4028,

    /// <summary>
    /// 已经有厨具了
    /// </summary>
    HAVE_KITCHENWARE = 4029,

    /// <summary>
    /// 没有发现该食物
    /// </summary>
    NO_FIND_FOOD=4030,
    /// <summary>
    /// 正在制作中
    /// </summary>
    MAKING=4031,
    /// <summary>
    /// 领取食材错误
    /// </summary>
    HARVEST_FOOD_IS_ERROR=4032,
    /// <summary>
    /// 还没到需要加速的时候
    /// </summary>
    NO_IS_OVER_TIME=4033,
    /// <summary>
    /// 座位升级错误
    /// </summary>
    LEVEL_UP_PIT_ERROR=4034,
    /// <summary>
    /// 没有经验了
    /// </summary>
    NO_EXP=4035,
    /// <summary>
    /// 找不到火锅 
    /// </summary>
    NO_FIND_WARM_STAGE=4036,
    /// <summary>
    /// 没有发现该数量
    /// </summary>
    NO_FIND_VOLUME=4037,
    /// <summary>
    /// 最大数量
    /// </summary>
    MAX_VOLUME=4038,

    /// <summary>
    /// 没有这种食物
    /// </summary>
    HAVE_NO_FOOD=4039,

    /// <summary>
    /// 器具类型错误
    /// </summary>
    ERROR_MACHINE_TYPE=4040,

    /// <summary>
    /// 没有冰了
    /// </summary>
    NO_ICE_VOLUME=4041,

    /// <summary>
    /// 没有可以加速的食物
    /// </summary>
    NO_MAKING_FOOD=4042,

    /// <summary>
    /// 加速错误
    /// </summary>
    SPEED_UP_ERROR=4043,
    /// <summary>
    /// 没有器具类型
    /// </summary>
    NO_MACHINE_TYPE=4044,
    /// <summary>
    /// 没有厨房
    /// </summary>
    NO_KITCHEN=4045,

    /// <summary>
    /// 没有钻石
    /// </summary>
    NO_DIAMOND=4046,

    /// <summary>
    /// 已占位
    /// </summary>
    TAKE_WARM_STAGE_ERROR=4047,

    /// <summary>
    /// 开启厨房错误
    /// </summary>
    OPEN_KITCHEN_ERROR=4048,

    /// <summary>
    /// 没有场景
    /// </summary>
    NO_SCENE=4049,
    /// <summary>
    /// 找不到该地点可以进行的事件
    /// </summary>
    NO_FIND_ACTION=4050,
    /// <summary>
    /// 任务中不允许进行事件
    /// </summary>
    END_ACTION=4051,

    /// <summary>
    /// 找不到异常生物
    /// </summary>
    NO_FIND_MAGICAL_ANIMAL=4052,

    /// <summary>
    /// 碎片数量不足
    /// </summary>
    NO_FRAGMENT=4053,

    /// <summary>
    /// 已在战区
    /// </summary>
    NO_IN_ACTION=4054,

    /// <summary>
    /// 玩家不在战区
    /// </summary>
    NOT_IS_PLAYER=4055,

    /// <summary>
    /// 技能不合法
    /// </summary>
    SKILL_IS_ERROR=4056,

    /// <summary>
    /// 技能目标不合法
    /// </summary>
    EFFECT_TYPE_IS_ERROR=4057,
    /// <summary>
    /// 技能还在冷却中
    /// </summary>
    CD_ING=4058,
    /// <summary>
    /// 没有技能点
    /// </summary>
    NO_SKILL_POINT=4059,

    /// <summary>
    /// 无法发现加速服务器副本
    /// </summary>
    NO_SPEED_CARD=4060,

    /// <summary>
    /// 没有杂货类型
    /// </summary>
    NO_SUNDRY_TYPE=4061,
    /// <summary>
    /// 装备升级
    /// </summary>
    LEVEL_UP_EQUIP=4062,

    /// <summary>
    /// 无法发现流水线
    /// </summary>
    NO_FIND_PRODUCTION_LINE=4063,

    /// <summary>
    /// 无法找到加速类型
    /// </summary>
    NO_SPEED_UP_TYPE=4064,

    /// <summary>
    /// 正在工作
    /// </summary>
    THE_WOKING_IS_ERROR=4065,

    /// <summary>
    /// 已经结束 不需要加速
    /// </summary>
    IS_OVER_NO_NEED_SPEED_UP=4066,
    /// <summary>
    /// 找不到工厂
    /// </summary>
    CANT_NOT_FIND_FACTORY=4067,
    /// <summary>
    /// 家具未更新布局
    /// </summary>
    CANT_NOT_UPDATE_LAYOUT=4068,
    /// <summary>
    /// 抽卡库错误
    /// </summary>
    NO_LUCK_DRAW_TYPE=4069,
    /// <summary>
    /// 没有原材料
    /// </summary>
    NO_MATERIAL=4070,

    /// <summary>
    /// A generic failure code; the values around it each name a specific cause.
    /// </summary>
    FAIL = 4071,
    /// <summary>
    /// 找不到此顾客
    /// </summary>
    CANT_NOT_FIND_CUSTOMER=4072,
    /// <summary>
    /// 食堂菜品数据错误
    /// </summary>
    FOOD_DATA_ERROR=4073,
    /// <summary>
    /// 等级不足 需要提升流水线等级
    /// </summary>
    LEVEL_IS_SMALL_BY_FOOD=4074,

    /// <summary>
    /// 没有等待支付
    /// </summary>
    NO_WAIT_PAY=4075,
    /// <summary>
    /// 没有找到任务操作
    /// </summary>
    CANT_NOT_FIND_OPERATION=4076,
    /// <summary>
    /// 没有找到替换点
    /// </summary>
    CANT_NOT_FIND_REPLACE=4077,
    /// <summary>
    /// 物品已经最大数了
    /// </summary>
    THE_ITEM_IS_MAX=4078,
    /// <summary>
    /// 没有手上数量
    /// </summary>
    NO_HAND_UP_NUM=4079,
    /// <summary>
    /// 场景已经最大等级了
    /// </summary>
    THE_SCENE_CANT_NOT_LEVEL_UP=4080,
    /// <summary>
    /// 没有找到队伍
    /// </summary>
    CANT_NOT_FIND_TEAM=4081,
    /// <summary>
    /// 有重复
    /// </summary>
    HAVE_REPEAT=4082,
    /// <summary>
    /// 对应的位置已经有队伍了
    /// </summary>
    THE_INDEX_HAVE_TEAM=4083,
    /// <summary>
    /// 未发现装备
    /// </summary>
    NO_FIND_EQUIP=4084,
    /// <summary>
    /// 装备已经是最大等级了
    /// </summary>
    THE_EQUIP_IS_MAX_LEVEL=4085,

    /// <summary>
    /// 顾客冷却中
    /// </summary>
    IN_CUSTOMER_CD=4086,
    /// <summary>
    /// 今日签到过了
    /// </summary>
    TODAY_SIGN_IN=4087,
    /// <summary>
    /// 没有行动力
    /// </summary>
    NO_SPIRIT=4088,
    /// <summary>
    /// 没有任务
    /// </summary>
    NO_TASK=4089,
    /// <summary>
    /// 输入的不是食物
    /// </summary>
    NOT_FOOD=4090,
    /// <summary>
    /// 职业错误
    /// </summary>
    OCCUPATION_ERROR=4091,
    /// <summary>
    /// 目标不是异常生物
    /// </summary>
    HAVE_ERROR_ANIMAL_ID=4092,

    /// <summary>
    /// 异常生物已经最大星级了
    /// </summary>
    MAX_STAR_LEVEL=4093,

    /// <summary>
    /// 超过购买上限
    /// </summary>
    SUM_BUY_MAX=4094,
    /// <summary>
    /// 本周购买已达上限
    /// </summary>
    SUM_BUY_WEEK=4095,
    /// <summary>
    /// 本日购买已达上限
    /// </summary>
    SUM_BUY_DA=4096,
    TASK_AWARD_ERROR = 4097,
    /// <summary>
    /// 没有邮件 或着 不是你的邮件
    /// </summary>
    HAVE_MAIL_NOT_YOU = 4096,
    /// <summary>
    /// 还没读
    /// </summary>
    HAVE_UN_READ =4098,

    /// <summary>
    /// 是附件邮件
    /// </summary>
    HAVE_ITEM_MAIL =4099,
    /// <summary>
    /// 不是附件邮件
    /// </summary>
    NO_HAVE_MAIL_ITEM =4100,

    /// <summary>
    /// 已经发放
    /// </summary>
    RECEIVE_TIME_END =4101,

    /// <summary>
    /// 没有配置此奖励
    /// </summary>
    NO_ITEM_REWARD =4102,
    /// <summary>
    /// 异常生物的monsterID错误 
    /// </summary>
    THE_MONSTER_ID_IS_ERROR=4103,

    /// <summary>
    /// 已有此好友
    /// </summary>
    HAVE_ADD_FRIEND = 4104,
    /// <summary>
    /// 已经是好友
    /// </summary>
    IS_FRIEND=4105,
    /// <summary>
    /// 没有加好友
    /// </summary>
    NO_ADD_FRIEND=4106,
    /// <summary>
    /// 不是你的交友请求
    /// </summary>
    NOT_YOU_ADD_FRIEND=4107,
    /// <summary>
    /// 达到好友上限
    /// </summary>
    ADD_FRIEND_IS_OVER=4108,
    /// <summary>
    /// 错误的交友状态
    /// </summary>
    THE_ADD_FRIEND_STATE_IS_ERROR=4109,

    /// <summary>
    /// 任务未完成
    /// </summary>
    THE_TASK_NOT_OVER=4110,

    /// <summary>
    /// 未达到解锁等级
    /// </summary>
    UNLOCK_LEVEL=4111,
    /// <summary>
    /// 账号不符合规则
    /// </summary>
    USER_NAME_ERROR = 4112,
    /// <summary>
    /// 密码不符合规则
    /// </summary>
    PASSWORD_ERROR=4113,
    /// <summary>
    /// 密码错误
    /// </summary>
    PASSWORD_NOT_TRUE=4114,
    /// <summary>
    /// 没有广告类型
    /// </summary>
    NO_ADVERT_TYPE = 4115,
    /// <summary>
    /// 广告类型不可用
    /// </summary>
    CANT_USE_ADVERT_TYPE = 4116,
    /// <summary>
    /// 没有此广告
    /// </summary>
    NO_ADVERT = 4117,
    /// <summary>
    /// 传入 Key不对
    /// </summary>
    THE_ADVERT_KEY_IS_ERROR = 4118,
    /// <summary>
    /// 广告状态异常
    /// </summary>
    ADVERT_STATE_IS_ERROR =4119,
    /// <summary>
    /// 广告陷入失败
    /// </summary>
    ADVERT_LOOK_FAIL=4120,

    /// <summary>
    /// 广告观看未完成
    /// </summary>
    ADVERT_NOT_FINISH=4121,

    /// <summary>
    /// 次数已达请求次数
    /// </summary>
    NO_BCJ_NUM=4122 ,
    
    /// <summary>
    /// 不允许调换位置
    /// </summary>
    CANT_NOT_BCJ = 4123 ,
    
    /// <summary>
    /// 不是白嫖类型
    /// </summary>
    CANT_NOT_GRATIS = 4124 ,
    /// <summary>
    /// 不是广告
    /// </summary>
    CANT_NOT_ADVERT = 4125 ,
}


/// <summary>
/// 地图的类型
/// </summary>
public enum MapType
{
    /// <summary>
    /// 食堂地图
    /// </summary>
    CANTEEN=1,
    /// <summary>
    /// 饲育馆
    /// </summary>
    CULTIVATION=2,
}
/// <summary>
/// 商店类型
/// </summary>
public enum ShopType
{
    /// <summary>
    /// 无类型
    /// </summary>
    NONE = 0,
    /// <summary>
    /// 神奇箱店 有扑克和碎片
    /// </summary>
    MYSTICAL=1,   
    /// <summary>
    ///普通器皿商店 有食材和厨具   
    /// </summary>
    NORMAL = 2,
    /// <summary>
    /// 家具商店
    /// </summary>
    FURNITURE =3,
    /// <summary>
    /// 食材商店
    /// </summary>
    KITCHENWARE = 4,
    /// <summary>
    /// 流水线
    /// </summary>
    PRODUCTION_LINE = 5,
    /// <summary>
    /// 地板
    /// </summary>
    FLOOR = 6,
    /// <summary>
    /// 壁纸
    /// </summary>
    WALLPAPER = 7,
    /// <summary>
    /// 地垫
    /// </summary>
    DOORMATS=8,
    /// <summary>
    /// 建材
    /// </summary>
    BUILDING_MATERIALS=9,
    /// <summary>
    /// 加速卡商店
    /// </summary>
    SPEED_UP = 10,
    /// <summary>
    /// Farm counterpart of FLOOR (6) by name, numbered five higher.
    /// </summary>
    FARM_FLOOR = 11,
    /// <summary>
    /// Farm counterpart of WALLPAPER (7), also five higher.
    /// </summary>
    FARM_WALLPAPER = 12,
    /// <summary>
    /// Farm counterpart of DOORMATS (8), also five higher.
    /// </summary>
    FARM_DOORMATS = 13,
    /// <summary>
    /// Highest value. The numbers are explicit, so appending a new type keeps all earlier values
    /// unchanged.
    /// </summary>
    DECORATION = 14,
}

/// <summary>
/// 厨具类型ID
/// </summary>
public static class CookingUtensilConst 
{
    /// <summary>
    /// 煮饭锅
    /// </summary>
    public const int RICE_COOKER = 10002001;
    /// <summary>
    /// 蒸笼
    /// </summary>
    public const int STEAMER = 10003001;
    /// <summary>
    /// 炒锅
    /// </summary>
    public const int WOK = 10004001;
    /// <summary>
    /// 煎锅
    /// </summary>
    public const int FRYING_PAN = 10005001;

    /// <summary>
    /// 汤锅锅
    /// </summary>
    public const int SOUP_PAN = 10006001;
    /// <summary>
    /// 烧烤架
    /// </summary>
    public const int GRILL = 10008001;
    /// <summary>
    /// 煮饭锅进阶
    /// </summary>
    public const int  RICE_COOKER2 = 10009001;

    /// <summary>
    ///蒸笼 进阶
    /// </summary>
    public const int STEAMER2 = 10010001;
    /// <summary>
    /// 炒锅进阶
    /// </summary>
    public const int WOK2 = 10011001;
    /// <summary>
    ///煎锅进阶
    /// </summary>
    public const int FRYING_PAN2 = 10012001;

    /// <summary>
    /// 汤锅锅锅进阶
    /// </summary>
    public const int SOUP_PAN2 = 10013001;
    /// <summary>
    /// 第2层中岛ID
    /// </summary>
    public const int GRILL2 = 10014001;

    /// <summary>
    /// 冰箱
    /// </summary>
    public const int REFRIGERATOR = 10007001;
}

/// <summary>
/// 厨具类型
/// </summary>
public enum MachineTypes
{
   /// <summary>
   /// 电饭锅 --
   /// </summary>
   RICE_COOKER= 1,
   /// <summary>
   /// 蒸笼 --
   /// </summary>
   STEAMER = 2,
   /// <summary>
   /// 炒锅 --
   /// </summary>
   WOK = 3,
   /// <summary>
   /// 煎锅 --
   /// </summary>
   FRYING_PAN= 4,
   /// <summary>
   /// 汤锅 --
   /// </summary>
   SOUP_PAN= 5,

   /// <summary>
   /// 烧烤架 --
   /// </summary>
   GRILL= 6,
   /// <summary>
   /// 电饭锅 --
   /// </summary>
   RICE_COOKER2 = 7,
   /// <summary>
   /// 蒸笼 --
   /// </summary>
   STEAMER2 = 8,
   /// <summary>
   /// 炒锅 --
   /// </summary>
   WOK2= 9,
   /// <summary>
   /// 煎锅 --
   /// </summary>
   FRYING_PAN2 = 10,
   /// <summary>
   /// 汤锅 --
   /// </summary>
   SOUP_PAN2 = 11,
   /// <summary>
   /// 烧烤架 --
   /// </summary>
   GRILL2 = 12,
}
/// <summary>
/// 仓库的类型
/// </summary>
public enum DepotType
{
    /// <summary>
    /// 没有类型
    /// </summary>
    None=0,
    /// <summary>
    /// 货币类型
    /// </summary>
    CURRENCY = 1,
    /// <summary>
    /// 冰箱
    /// </summary>
    ICE_BOX = 2,
    /// <summary>
    /// 食材仓库
    /// </summary>
    WAREHOUSE = 3,
    /// <summary>
    /// 家具仓库
    /// </summary>
    FURNITURE = 4,
    /// <summary>
    /// 碎片
    /// </summary>
    FRAGMENT = 5,

    /// <summary>
    /// 加速服务器
    /// </summary>
    SPEED_UP = 6,

    /// <summary>
    /// 商店普通礼包
    /// </summary>
    PACKAGE=7
}

/// <summary>
/// 杂货类型
/// </summary>
public enum SUNDRY
{
    /// <summary>
    /// 没有类型
    /// </summary>
    None = 0,
    /// <summary>
    /// 碎片
    /// </summary>
    Debris=1,
    /// <summary>
    /// 加速卡
    /// </summary>
    AcceleratorCard=2
}

/// <summary>
/// Ad purposes are numbered from 1 and there is no zero member, so default(AdvertType) is an
/// unnamed value, not SIGN_DOUBLE_REWARD.
/// </summary>
public enum AdvertType
{

    /// <summary>
    /// 签到双倍
    /// </summary>
    SIGN_DOUBLE_REWARD = 1,

    /// <summary>
    /// 效率提升加倍
    /// </summary>
    HARVEST_FOOD_RATE_DOUBLE=2,

    /// <summary>
    /// 补处版
    /// </summary>
    BU_CBA_JIA=3,

    /// <summary>
    /// 客户广告
    /// </summary>
    CUSTOMER=4,

    /// <summary>
    /// 加速广告
    /// </summary>
    SPEED=5,

    /// <summary>
    /// 双倍金币
    /// </summary>
    MONEY_DOUBLE = 6,
}

#region SDK

/// <summary>
/// Each value is a full file name with its extension, Chinese characters and spaces included.
/// Renaming an audio file needs the same change here.
/// </summary>
public static class AudiosName
{
    /// <summary>
    /// Differs from RoomBGM only in letter case. C# names are case-sensitive, so these are two
    /// constants pointing at two different files.
    /// </summary>
    public const string roomBgm = "常驻bgm.mp3";
    /// <summary>
    /// Same case-only difference as FightBGM; the two name different files.
    /// </summary>
    public const string FightBgm = "战斗BGM.mp3";
    public const string ButtonClick = "按钮点击.wav";
    public const string CatTo = "转场音效_耳聆网.wav";
    public const string RoomAmbient = "餐厅氛围_Freesound.mp3";
    public const string Shop = "鸟.wav";
    
    
    /// <summary>
    /// The group below uses .mp3 only, while the group above mixes .wav and .mp3. The extension is
    /// part of the name and has to match the actual file.
    /// </summary>
    public const string Login = "神奇生物-登录.mp3";
    public const string Serving = "上菜.mp3";
    public const string GoInto = "上阵下阵.mp3";
    public const string Cook = "做菜.mp3";
    public const string ColseDoor = "关门.mp3";
    public const string OpenDoor = "开门.mp3";
    public const string Hit = "受击.mp3";
    public const string PitUp = "坑位升级.mp3";
    public const string OpenICE = "打开冰箱.mp3";
    public const string OpenWindow = "打开弹窗.mp3";
    public const string Error = "报错警告.mp3";
    public const string OQC = "抽卡出货.mp3";
    public const string Attack = "攻击.mp3";
    public const string Place = "放置.mp3";
    public const string Die = "死亡.mp3";
    /// <summary>
    /// Separate from ButtonClick, which names a .wav file.
    /// </summary>
    public const string Click = "点击.mp3";
    public const string Milk = "牛奶.mp3";
    public const string Oyster = "牡蛎.mp3";
    public const string PigSoup = "猪汤.mp3";
    public const string Pork = "猪肉.mp3";
    public const string Maize = "玉米.mp3";
    public const string Yoka = "砸蛋.mp3";
    public const string Sagur = "糖.mp3";
    public const string GoldGet = "获得钱.mp3";
    public const string Egg = "蛋.mp3";
    public const string Decoration = "装修模式.mp3";
    public const string Equip = "装备拆装.mp3";
    public const string EquipmentUpgrade = "设备升级.mp3";
    public const string Buy = "购买.mp3";
    public const string SelectSkill = "选择技能.mp3";
    public const string GetItem = "领取物品.mp3";
    /// <summary>
    /// Contains a space before BGM; trimming or replacing it would name a different file.
    /// </summary>
    public const string MainBGM = "神奇生物-食堂 BGM.mp3";
    public const string FightBGM = "神奇生物-战斗BGM.mp3";
    public const string RoomBGM = "神奇生物-饲育屋 BGM.mp3";
    public const string Chicken = "鸡.mp3";
}
#endregion

/// <summary>
/// Member names are Chinese identifiers, which C# allows. The numbers 1 to 4 line up with
/// EffectType, from Self 1 to ENEMY_UNITS 4.
/// </summary>
public enum SkillTarget
{
    自身 = 1,
    我方单位 = 2,
    友方单位 = 3,
    敌方单位 = 4,
}

/// <summary>
/// Fifteen elements numbered 1 to 15 with no gaps and no zero, so default(SkillProperty) is not a
/// named element.
/// </summary>
public enum SkillProperty
{
    火=1,
    水=2,
    草=3,
    风=4,
    土=5,
    钢=6,
    雷=7,
    冰=8,
    格斗=9,
    毒=10,
    超能=11,
    岩石=12,
    幽魂=13,
    精灵=14,
    普通=15,
}

/// <summary>
/// A value read from the table that has no member here still casts to this enum but matches no
/// name.
/// </summary>
public enum SkillsType
{
//请使用表里对应的 枚举做相应的 增删改
    物攻 =	1,
    特攻 =	2,
    辅助 =	3,
}

/// <summary>
/// Starts at 2. No member has value 1 or 0, so a table value of 1 casts to an unnamed SkillType.
/// </summary>
public enum SkillType
{
//请使用表里对应的 枚举做相应的 增删改
    普攻=2,
    主动=3,
    觉醒=4,
    被动=5,
}

/// <summary>
/// Same 1 to 4 numbering as SkillTarget, with English names instead.
/// </summary>
public enum EffectType
{
//请使用表里对应的 枚举做相应的 增删改
    Self=1,
    FRIENDLY_UNITS =2,
    FRIENDLY_UNITS_NO_MY =3,
    ENEMY_UNITS =4,
}

/// <summary>
/// No zero member; APPEND (10) is the highest value.
/// </summary>
public enum DmgType
{
//请使用表里对应的 枚举做相应的 增删改
    NORMAL=1,
    CRITICAL=2,
    TOXIC=3,
    BURNING=4,
    TRUE_DMG=5,
    CURE=6,
    BLEED=7,
    AVOID=8,
    THORNS=9,
    APPEND=10
}

/// <summary>
/// The request numbers here repeat InterfaceID values under other names: GET_TARGET_FURNITURE 1004
/// is InterfaceID.SCENE_LAYOUT, GET_SHOP 1006 is SHOP_LIST, and UPDATE_LAYOUT 1007 is
/// PUT_FURNITURE. Changing a value in one class leaves the other unchanged.
/// </summary>
public static class CultivationCmd
{
    //热更服务器
    //获取当前位置家具
    public const int GET_TARGET_FURNITURE = 1004;
    //获得商店列表
    public const int GET_SHOP = 1006;
    //更新布局
    public const int UPDATE_LAYOUT = 1007;
    //购买
    public const int BUY = 1008;
    //获得仓库
    public const int GET_WAREHOUSE = 1009;
    //升级
    public const int UP_GRADE = 1014;
    //feed.xlsx
    //获得农场列表
    public const int GET_FARM_LIST = 1011;
    //喂养
    public const int FEED_FARM = 1012;
    //收获
    public const int HARVEST_FARM = 1013;
    //line.xlsx
    //流水线升级
    public const int LEVEL_UP_LINE = 1039;
    //加速服务器
    public const int SPEED_UP = 1033;
    //get_sundry_warehouse.xlsx
    //获得杂货仓库信息
    public const int GET_SUNDRY_WAREHOUSE = 1030;
    //接收消息
    public const int ReShopList = 10001;
    /// <summary>
    /// The receive codes start at 10001, above every code in InterfaceID (1000 to 1068) and
    /// ReServerInterfaceID (2000 to 3009), so they never collide with them.
    /// </summary>
    public const int ReBuyGoods = 10002;
    public const int RE_TARGET_FURNITURE = 10003;
    public const int RE_WAREHOUSE = 10004;
    public const int RE_FEED_FARM = 10005;
    public const int RE_HARVEST_FARM = 10006;
    public const int RE_LEVEL_UP_LINE = 10007;
    public const int RE_SPEED_UP = 10008;
    public const int RE_UP_GRADE = 10009;
    public const int RE_SUNDRY_WAREHOUSE = 10010;
    public const int RE_BUY = 10011;
}

#if false // CustomerState is declared in Customer.cs
/// <summary>
/// No explicit values, so None is 0 and Pay is 10. Inserting a state in the middle shifts the
/// number of every state after it.
/// </summary>
public enum CustomerState
{
    /// <summary>
    /// Being 0, None is also default(CustomerState), the value of an unset field.
    /// </summary>
    None, //空
    Idle, //闲逛
    Default, //对话选项
    JoinGate, //加入学校大门
    FindSeat, //找特定位置的座位
    FindWarmStage, //寻找火锅坑位
    Leave, //离开
    FindDiningTable, //寻找特定位置的桌子
    SitDown, //坐下
    Eat, //吃饭
    Pay, //支付
}
#endif

/// <summary>
/// By the member comments, values 1 to 6 are half-screen events and 7 to 12 are rewarded-video
/// events. The names follow the listener callbacks in ByteDance.Union below, e.g. onSelected and
/// onCancel match IDislikeInteractionListener.
/// </summary>
public enum FCAdvertisingEvent
{

    /// <summary>
    /// 半屏广告：点击积木区视图进入具体日志页面的事件
    /// </summary>
    onAdClicked = 1,

    /// <summary>
    /// 半屏广告：半屏视图展示结果
    /// </summary>
    onAdShow = 2,

    /// <summary>
    /// 半屏广告：积木视图被关闭且不可见
    /// </summary>
    onAdDismiss = 3,

    /// <summary>
    /// 半屏广告：当前广告页请求的界面数据失败
    /// </summary>
    onError = 4,

    /// <summary>
    /// 半屏广告：负反馈选择结果
    /// </summary>
    onSelected = 5,

    /// <summary>
    /// 半屏广告：负反馈弹窗被关闭
    /// </summary>
    onCancel = 6,
    /// <summary>
    /// 激励广告：视频广告栏被点击
    /// </summary>
    onAdVideoBarClick = 7,

    /// <summary>
    /// 激励广告：视频广告被关闭
    /// </summary>
    onAdClose = 8,

    /// <summary>
    /// 激励广告：视频播放完毕
    /// </summary>
    onVideoComplete = 9,

    /// <summary>
    /// 激励广告：视频播放异常
    /// </summary>
    onVideoError = 10,

    /// <summary>
    /// 激励广告：发放奖励
    /// </summary>
    onRewardVerify = 11,

    /// <summary>
    /// 激励广告；跳过视频
    /// </summary>
    onSkippedVideo = 12,
}

namespace ByteDance.Union
{
    // 接口定义
    public interface IAppDownloadListener
    {
        void OnIdle();
        /// <summary>
        /// Progress is currBytes out of totalBytes, e.g. 500 of 2000 bytes is 25 percent. If
        /// totalBytes is 0 the ratio is undefined.
        /// </summary>
        void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName);
        void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName);
        /// <summary>
        /// No currBytes parameter here; only the total is reported.
        /// </summary>
        void OnDownloadFinished(long totalBytes, string fileName, string appName);
        void OnInstalled(string fileName, string appName);
    }

    public interface IBannerAdInteractionListener
    {
        void OnAdClicked(int var2);

        void OnAdShow(int var2);
    }

    public interface IBannerAdListener
    {
        /// <summary>
        /// OnError(int code, string message) has the same signature in every load listener here. A
        /// class implementing several of them satisfies all with one method.
        /// </summary>
        void OnError(int code, string message);

        void OnBannerAdLoad(BannerAd ad);
    }

    /// <summary>
    /// OnSelected and OnCancel have counterparts in FCAdvertisingEvent, onSelected (5) and onCancel
    /// (6); OnRefuse has none there.
    /// </summary>
    public interface IDislikeInteractionListener
    {
        void OnSelected(int var1, string var2);

        void OnCancel();

        /// <summary>
        /// 明确告诉用户不会再出现此广告
        /// </summary>
        void OnRefuse();
    }

    public interface IDrawFeedAdListener
    {
        void OnError(int code, string message);

        void OnDrawFeedAdLoad(System.Collections.Generic.IList<DrawFeedAd> ads);
    }

    public interface IExpressAdInteractionListener
    {
        void OnAdViewRenderSucc(ExpressAd ad, float width, float height);

        void OnAdViewRenderError(ExpressAd ad, int code, string message);

        void OnAdShow(ExpressAd ad);

        /// <summary>
        /// Every callback receives the ExpressAd, so one listener instance can tell several ads
        /// apart.
        /// </summary>
        void OnAdClicked(ExpressAd ad);

        void OnAdClose(ExpressAd ad);
    }

    public interface IExpressAdListener
    {
        void OnError(int code, string message);

        /// <summary>
        /// Takes a concrete List, unlike the IList used by the feed and draw-feed listeners. An
        /// implementation must declare exactly this type.
        /// </summary>
        void OnExpressAdLoad(System.Collections.Generic.List<ExpressAd> ads);
    }

    public interface IFeedAdListener
    {
        void OnError(int code, string message);

        void OnFeedAdLoad(System.Collections.Generic.IList<FeedAd> ads);
    }

    public interface IFullScreenVideoAdInteractionListener
    {
        /// <summary>
        /// OnAdShow() and OnAdClose() without parameters also appear in the reward listener. A
        /// class implementing both interfaces serves both with one method each.
        /// </summary>
        void OnAdShow();

        void OnAdVideoBarClick();

        void OnAdClose();

        void OnVideoComplete();

        void OnSkippedVideo();

        void OnVideoError();
    }

    /// <summary>
    /// There are two load callbacks, one for FullScreenVideoAd and one for
    /// ExpressFullScreenVideoAd. An implementing class has to provide both.
    /// </summary>
    public interface IFullScreenVideoAdListener
    {
        void OnError(int code, string message);

        void OnFullScreenVideoAdLoad(FullScreenVideoAd ad);

        /// <summary>
        /// The cached notice comes through its own method with no ad argument, apart from the load
        /// callbacks.
        /// </summary>
        void OnFullScreenVideoCached();

        void OnExpressFullScreenVideoAdLoad(ExpressFullScreenVideoAd ad);
    }

    public interface IInteractionAdInteractionListener
    {
        void OnAdClicked();

        void OnAdShow();

        void OnAdDismiss();
    }

    public interface IInteractionAdListener
    {
        void OnError(int code, string message);

        void OnInteractionAdLoad(InteractionAd ad);
    }

    public interface INativeAdListener
    {
        void OnError(int code, string message);

        /// <summary>
        /// AndroidJavaObject is the Unity wrapper for a Java object, so this callback carries a raw
        /// Java value and only has meaning on Android.
        /// </summary>
        void OnNativeAdLoad(UnityEngine.AndroidJavaObject list, NativeAd ad);
    }

    /// <summary>
    /// Has the same callbacks as IFullScreenVideoAdInteractionListener, except OnSkippedVideo, and
    /// adds OnRewardVerify.
    /// </summary>
    public interface IRewardAdInteractionListener
    {
        void OnAdShow();

        void OnAdVideoBarClick();

        void OnAdClose();

        void OnVideoComplete();

        void OnVideoError();

        /// <summary>
        /// The call carries rewardVerify as a flag, so its arrival alone does not settle the
        /// reward; the handler has to read the flag.
        /// </summary>
        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
    }

    /// <summary>
    /// Same split as the full-screen listener: one load callback per ad class, plus
    /// OnRewardVideoCached.
    /// </summary>
    public interface IRewardVideoAdListener
    {
        void OnError(int code, string message);

        void OnRewardVideoAdLoad(RewardVideoAd ad);

        void OnRewardVideoCached();

        void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad);
    }

    /// <summary>
    /// Skip, time-over and close arrive through separate callbacks. Code that must run when the
    /// splash goes away has to be reached from each of them.
    /// </summary>
    public interface ISplashAdInteractionListener
    {
        void OnAdClicked(int type);

        void OnAdShow(int type);

        void OnAdSkip();

        void OnAdTimeOver();

        void OnAdClose();
    }

    public interface ISplashAdListener
    {
        void OnError(int code, string message);

        void OnSplashAdLoad(BUSplashAd ad);
    }

    public interface IVideoAdListener
    {
        void OnVideoLoad(FeedAd feedAd);

        void OnVideoError(int var1, int var2);

        void OnVideoAdStartPlay(FeedAd feedAd);

        void OnVideoAdPaused(FeedAd feedAd);

        void OnVideoAdContinuePlay(FeedAd feedAd);
    }

    /// <summary>
    /// Explicit values 0 to 7. Banner is 0 and so is default(AdSlotType); CachedSplash (3) is
    /// distinct from Splash (2).
    /// </summary>
    public enum AdSlotType
    {
        Banner = 0,
        InteractionAd = 1,
        Splash = 2,
        CachedSplash = 3,
        Feed = 4,
        RewardVideo = 5,
        FullScreenVideo = 6,
        DrawFeed = 7
    }

    /// <summary>
    /// Vertical is 0, so an unset AdOrientation reads as Vertical.
    /// </summary>
    public enum AdOrientation
    {
        Vertical = 0,
        Horizontal = 1
    }
}
