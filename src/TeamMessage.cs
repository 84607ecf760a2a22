using System.Collections.Generic;
using UnityEngine;
using huqiang;
using LitJson;
using Newtonsoft.Json;
/// <summary>
/// 队伍请求类数据
/// </summary>
public class RequestTeam
{
    public int id { get; set; }
    public RTeam data { get; set; }
    public string ver { get; set; }
}
public class RTeam
{
    public int n;
}
/// <summary>
/// 回复客户端消息
/// </summary>
public class ReceiveTeam
{
    public int code { get; set; }
    public Teams data { get; set; }
    public int id { get; set; }
}
/// <summary>
/// The same class is uploaded in RequestUPDATE_TEAM, so teamList goes back to the server in this
/// shape.
/// </summary>
public class Teams
{
    public List<Team> teamList;
}
/// <summary>
/// monsters is the string form of the line-up; ids and baseIds are int lists kept alongside it.
/// </summary>
public class Team
{
    //询问信息ID  
    /// <summary>
    /// 当前队伍ID
    /// </summary>
    public int id;

    /// <summary>
    /// 用户ID
    /// </summary>
    public int accountId;
    /// <summary>
    /// 队伍名字
    /// </summary>
    public string teamName;
    /// <summary>
    /// 玩家上阵的宠物和敌人上阵的宠物
    /// </summary>
    public int indexNum;
    /// <summary>
    ///排列顺序
    /// </summary>
    public string monsters;
    /// <summary>
    /// 用于计算上阵的宠物ID 上传需要合成 字符串类型 A,B,D,D,E
    /// </summary>
    public List<int> ids;
    /// <summary>
    /// 基础ID
    /// </summary>
    public List<int> baseIds;
}
