/// <summary>
/// 页面消息号. The reply ids that TcpScoketControll hands to the page's Cmd(int, object); each value
/// is the number in its name, the server's reply id (ReServerInterfaceID).
/// </summary>
public static class Command
{
    public const int Cmd_SCENE_2004 = 2004;
    public const int Cmd_ACCOUNT_LEVELS_INFO_2005 = 2005;
    public const int Cmd_SCENE_2006 = 2006;
    public const int Cmd_SCENE_2007 = 2007;
    public const int Cmd_SCENE_2009 = 2009;
    public const int Cmd_SCENE_2033 = 2033;
    public const int Cmd_SCENE_2043 = 2043;
    public const int Cmd_SCENE_2049 = 2049;
    public const int Cmd_SCENE_2065 = 2065;
    public const int Cmd_SCENE_2068 = 2068;
    public const int Cmd_ACCOUNT_REFRESH_INFO_3008 = 3008;
}

/// <summary>
/// 邮件消息号: the mail replies as MailWindow receives them through Cmd(int, object).
/// </summary>
public static class AppToView
{
    /// <summary>邮件列表 (GETMAILLIST 1056)</summary>
    public const int ReceiveMailList = 2056;
    /// <summary>读邮件 (MAILREAD 1057)</summary>
    public const int ReceiveMail = 2057;
    /// <summary>删除邮件 (DELETEMAILLIST 1058)</summary>
    public const int MailDelete = 2058;
    /// <summary>领取附件 (GETMAILATTACHMENT 1059)</summary>
    public const int ReceiveGetMailAttachment = 2059;
}

/// <summary>
/// 坑位消息号: the replies PitLevelWindow receives through Cmd(int, object).
/// </summary>
public static class ProtocolID
{
    /// <summary>坑位数据列表 (reply 2017)</summary>
    public const int ReceivePitDataList = 2017;
    /// <summary>宠物信息 (GET_MAGICAL_ANIMAL 1052, reply 2052)</summary>
    public const int ReceiveMAGICAL_ANIMAL = 2052;
}

/// <summary>
/// 服务器消息号 the guides send; a request id of InterfaceID.
/// </summary>
public enum msgID
{
    /// <summary>领取任务奖励 (RECEIVE_REWARD 1050, reply 2050)</summary>
    GAMEMESSAGE_C_INQUIRETASKAWARD_REQUEST = 1050,
}

/// <summary>
/// Task ids and guide stages the guides use. Guide N01 claims the award of task 1000N, and its
/// stage -1 (the guide is over) resumes at the guide's last stage, the award step.
/// </summary>
public enum ServerTaskType
{
    /// <summary>厨具引导 (guide 301) 的任务</summary>
    GetItem = 10003,
    /// <summary>厨具引导的最后一步</summary>
    KitchenOldMane = 307,
    /// <summary>战斗引导 (guide 801) 的任务</summary>
    Attack = 10008,
    /// <summary>战斗引导的最后一步</summary>
    GetSeed = 808,
}

/// <summary>
/// 技能释放类型, by a skill's mType (主技能分类, see SkillType): 2 is the basic attack, 3 and up the
/// skills the player releases with skill points.
/// </summary>
public enum ReleaseType
{
    BASIC = 2,
    FEATURE_SKIL1 = 3,
    FEATURE_SKIL2 = 4,
    FEATURE_SKIL3 = 5,
    FEATURE_SKIL4 = 6,
}

/// <summary>
/// 工厂加速类型, the speedType of a SpeedUpWindow.CountDownWid: 1 upgrade, 2 production, 3 cooking.
/// </summary>
public enum FactoryType
{
    SPEED_DEE = 2,
}

/// <summary>
/// Unity layers of the canteen grid. Furniture is on layer 8, customers on 11, placement markers
/// on 12; the walk grid's cells are on Seat.
/// </summary>
public enum EGridLayer
{
    Seat = 10,
}

/// <summary>
/// Colours as 0xRRGGBBAA, turned into Color32 with ToColor().
/// </summary>
public static class HColor
{
    public const uint white = 0xFFFFFFFF;
}
