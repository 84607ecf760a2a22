/*
 * Declares the JSON shapes for the magical animal list and detail, equipment attributes, team
 * update and scene entry. Requests pair id and ver with a data object, and replies pair code and
 * id with data. MagicalAnimalMsg is a short list entry whose four fields also appear on the full
 * MagicalAnimal record. Team and scene messages reuse Teams and TeamData.
 */
using System.Collections.Generic;
using UnityEngine;
using huqiang;
using LitJson;
using Newtonsoft.Json;
#region 声明变量
/// <summary>
/// 弟子模块数据
/// </summary>

/// <summary>
/// 客户端发送请求数据
/// </summary>
public class RequestGET_MY_ANIMAL
{

    public int id { get; set; }
    public RGET_MY_ANIMAL data { get; set; }
    public string ver { get; set; }

}
public class RGET_MY_ANIMAL
{
    public int n;
}

/// <summary>
/// 记录服务器发送 数据
/// </summary>
public class ReceiveGET_MY_ANIMAL
{
    public int code { get; set; }
    public MagicalAnimalMsgs data { get; set; }
    public int id { get; set; }
}
public class MagicalAnimalMsgs
{
    /// <summary>
    /// Each entry holds only id, animalId, starLevel and nickName. The other stats come from the
    /// MagicalAnimal record in ReceiveMagicalAnimal.
    /// </summary>
    public List<MagicalAnimalMsg> list;
}
//列表信息
public class MagicalAnimalMsg
{
    public int id;
    public int animalId;
    public int starLevel;
    public string nickName;
}
//每一个数据信息
public class ReceiveMagicalAnimal
{
    public int code { get; set; }
    public MagicalAnimalData data { get; set; }
    public int id { get; set; }
}
public class MagicalAnimalData
{
    public MagicalAnimal animal;
}

#region  MagicalAnimal /// 填入猎魂装备格子
/// <summary>
/// Full record of one animal. Combat stats are whole numbers up to speed, and the rate-like values
/// from crit on are doubles.
/// </summary>
public class MagicalAnimal /// 填入猎魂装备格子
{
    public int id;
    public int animalId;
    public int accountId;
    public long createTime;
    public int starLevel;
    public int cost;
    public int haveCount;
    public string nickName;
    public string skill;
    public string passiveSkill;
    public string activeSkill;
    public int occupation;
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
    public double trueDam;

    public double trueDef;
    public double dmgUp;
    public double dmgResistup;

}

#endregion


// 更新队伍信息
public class RequestUPDATE_TEAM
{
    /// <summary>
    /// Carries the same Teams class that ReceiveTeam parses, so a received team list can be sent
    /// back in the same shape.
    /// </summary>
    public int id { get; set; }
    public Teams data { get; set; }
    public string ver { get; set; }
}

// 请求玩家某一只魔灵
public class RequestGET_MAGICAL_ANIMAL
{
    public int id { get; set; }
    public RPetID data { get; set; }
    public string ver { get; set; }
}
public class RPetID
{
    public int mid;
}

#region 装备属性信息
public class ReceiveEquipAttribute
{
    public int code { get; set; }
    public EquipAttributeData data { get; set; }
    public int id { get; set; }
}
public class EquipAttributeData
{
    /// <summary>
    /// list and allList have the same element type.
    /// </summary>
    public List<EquipAttribute> list;
    public List<EquipAttribute> allList;
}
//每一个物品属性
public class EquipAttribute
{
    public int id;
    public int level;
    public int exp;
    public int totalExp;
    public string value;
    public int version;
    public int accountId;
    public int mid;

    public int monsterId;
    public int position;
    public int occupation;
    /// <summary>
    /// createTime is a long, like MagicalAnimal.createTime.
    /// </summary>
    public long createTime;
}
#endregion 装备属性信息

#endregion

public class RequestGO_SCENE
{
    public int id { get; set; }
    public GO_SCENE data { get; set; }
    public string ver { get; set; }
}

public class GO_SCENE
{
    /// <summary>
    /// indexNum and sceneId are the whole request. The reply gives back sceneId and
    /// nextSceneNodeIndex.
    /// </summary>
    public int indexNum;
    public int sceneId;
}

public class ReceiveGO_SCENE
{
    public int code { get; set; }
    public ReceiveGO_SCENEData data { get; set; }
    public int id { get; set; }
}


public class ReceiveGO_SCENEData
{
    /// <summary>
    /// myTeam and each entry of monsters use the same TeamData shape.
    /// </summary>
    public TeamData myTeam;
    public List<TeamData> monsters;
    public int sceneId;
    public int nextSceneNodeIndex;
}
