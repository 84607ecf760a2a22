/*
 * Plain property classes with no behaviour, mostly shaped as envelopes holding an int code, an int
 * id and a typed data member. Each RootN, Roods or ShopTest class pairs with its own data class,
 * which holds records or lists of records, sometimes with paging counts. No attributes rename any
 * property, so the lowercase, camel and snake_case names are the only names these members carry.
 */
using System.Collections.Generic;
/// <summary>
/// ID and id are separate properties because C# names are case-sensitive. data and data1 carry a
/// persona record and paging values side by side.
/// </summary>
public class Info
{
    public int ID
    {
        get;
        set;
    }
    public int id
    {
        get;
        set;
    }
    public int code
    {
        get;
        set;
    }
    public int type
    {
        get;
        set;
    }
    public PersonaDetails data
    {
        get;
        set;
    }
    public Pagination data1
    {
        get;
        set;
    }
}
/// <summary>
/// Same code/data/id layout as Root, but its data is an account record with a nested AccountData.
/// </summary>
public class Root10
{
    public int code
    {
        get;
        set;
    }
    public Data10 data
    {
        get;
        set;
    }
    public int id
    {
        get;
        set;
    }
}
public class Data10
{
    public long createTime { get; set; }
    public string nickName { get; set; }
    public string telephone { get; set; }
    public long updateTime { get; set; }
    public int id { get; set; }
    public AccountData accountData { get; set; }
}
/// <summary>
/// Per-account counters. credit is a double here, while PersonaDetails.credit is an int.
/// </summary>
public class AccountData
{
    public int wLevel { get; set; }
    public int wVolume { get; set; }
    public int iceLevel { get; set; }
    public int level { get; set; }
    public int onlineNum { get; set; }
    public int version { get; set; }
    /// <summary> 心值 </summary>
    public int iceVolume { get; set; }
    /// <summary> 总心值 </summary>
    public int totalExp { get; set; }
    /// <summary> 金币 </summary>
    public int gold { get; set; }
    public int accountId { get; set; }
    /// <summary> 钻石 </summary>
    public int diamond { get; set; }
    public long loginTime { get; set; }
    public int plotLevel { get; set; }
    public long offlineTime { get; set; }
    public int tag { get; set; }
    public double credit { get; set; }
    public int exp { get; set; }
    public string kitchen { get; set; }
    /// <summary> 离线次数 </summary>
    public int offlineNum { get; set; }
    /// <summary> 普通化石 </summary>
    public int commonFossils { get; set; }
    /// <summary> 珍贵化石 </summary>
    public int rareFossils { get; set; }
    /// <summary> 古老化石 </summary>
    public int ancientFossils { get; set; }
}
/// <summary>
/// Profile record referenced by Info.data.
/// </summary>
public class PersonaDetails
{
    public int id
    {
        get;
        set;
    }
    public string unionld
    {
        get;
        set;
    }
    public string partnerId
    {
        get;
        set;
    }
    public string email
    {
        get;
        set;
    }
    public string nickName
    {
        get;
        set;
    }
    public string telephone
    {
        get;
        set;
    }
    public int credit
    {
        get;
        set;
    }
    public int gold
    {
        get;
        set;
    }
}
/// <summary>
/// Envelope whose data is the map payload Data01.
/// </summary>
public class Root
{
    public int code
    {
        get;
        set;
    }
    public Data01 data
    {
        get;
        set;
    }
    public int id
    {
        get;
        set;
    }
}
/// <summary>
/// Map payload of Root: a map_type plus lists of CustomerData and FurnitureWarehouse entries.
/// </summary>
public class Data01
{
    public int map_type
    {
        get;
        set;
    }
    public List<CustomerData> customerDataList
    {
        get;
        set;
    }
    public List<FurnitureWarehouse> furnitureWarehouses { get; set; }
}

/// <summary>
/// Wrappers that each carry one list of FurnitureWarehouse entries, under removeList or updateList.
/// </summary>
public class removefurniturelist
{
    public List<FurnitureWarehouse> removeList { get; set; }
}

public class amendfurniturelist
{

    public List<FurnitureWarehouse> updateList { get; set; }
}

/// <summary>
/// Paging counts around a list of plain strings, unlike Data1 and Data7, whose lists hold typed
/// records.
/// </summary>
public class ShopTest1
{
    public int total
    {
        get;
        set;
    }
    public int size
    {
        get;
        set;
    }
    public int records
    {
        get;
        set;
    }
    public int page
    {
        get;
        set;
    }
    public List<string> list
    {
        get;
        set;
    }
}
/// <summary>
/// One count per shopId, listed inside Shop.
/// </summary>
public class ListItem2
{
    public int count
    {
        get;
        set;
    }
    public int shopId
    {
        get;
        set;
    }
}

/// <summary>
/// Envelope whose data is a Shop holding ListItem2 entries.
/// </summary>
public class ShopTest
{
    public int code
    {
        get;
        set;
    }
    public Shop data
    {
        get;
        set;
    }
    public int id
    {
        get;
        set;
    }
}
public class Shop
{
    public List<ListItem2> list
    {
        get;
        set;
    }
}
/// <summary>
/// Paging values: page number, page size and is_use, all held as ints.
/// </summary>
public class Pagination
{
    public int page_num
    {
        get;
        set;
    }
    public int page_size
    {
        get;
        set;
    }
    public int is_use
    {
        get;
        set;
    }
}

/// <summary>
/// Generic carrier with a string id and ver. data is typed object, so any payload can be placed in
/// it and the reader must cast it back.
/// </summary>
public class Transfer
{
    public string id
    {
        get;
        set;
    }
    public string ver
    {
        get;
        set;
    }
    public object data
    {
        get;
        set;
    }
}

/// <summary>
/// All three purchase values are strings, including the count in buy_num.
/// </summary>
public class buyGoods
{
    public string furniture_id
    {
        get;
        set;
    }
    public string furniture_type
    {
        get;
        set;
    }
    public string buy_num
    {
        get;
        set;
    }
}

/// <summary>
/// A list of Farm rows together with two int fields, animalld and farmld.
/// </summary>
public class Farms
{
    public List<Farm> farms
    {
        get;
        set;
    }
    public int animalld
    {
        get;
        set;
    }
    public int farmld
    {
        get;
        set;
    }
}

public class Farm
{
    public int farm_id
    {
        get;
        set;
    }
    public int account_id
    {
        get;
        set;
    }
    public int animal_id
    {
        get;
        set;
    }
    /// <summary>
    /// buy_time and harvest_time are long, while is_feed is held as an int.
    /// </summary>
    public long buy_time
    {
        get;
        set;
    }
    public long harvest_time
    {
        get;
        set;
    }
    public int is_feed
    {
        get;
        set;
    }
}

/// <summary>
/// Roods, Roods1 and Roods2 share the envelope layout and differ only in data: a list of
/// ListItemItem, one Data4, or a list of Data4.
/// </summary>
public class Roods
{
    public int code
    {
        get;
        set;
    }
    public Data3 data
    {
        get;
        set;
    }
    public int id
    {
        get;
        set;
    }
}
public class Data3
{
    public List<ListItemItem> list
    {
        get;
        set;
    }
}
/// <summary>
/// ListItemItem, Data4 and HarvestListItem declare the same five members with the same types. They
/// are still distinct classes and cannot be assigned to one another.
/// </summary>
public class ListItemItem
{
    public int accountId
    {
        get;
        set;
    }
    public int itemId
    {
        get;
        set;
    }
    public int machineId
    {
        get;
        set;
    }
    public long overTime
    {
        get;
        set;
    }
    public int id
    {
        get;
        set;
    }
}
public class Roods1
{
    public int code
    {
        get;
        set;
    }
    public Data4 data
    {
        get;
        set;
    }
    public int id
    {
        get;
        set;
    }
}
public class Data4
{
    public int accountId
    {
        get;
        set;
    }
    public int itemId
    {
        get;
        set;
    }
    public int machineId
    {
        get;
        set;
    }
    public long overTime
    {
        get;
        set;
    }
    public int id
    {
        get;
        set;
    }
}

public class Roods2
{
    public int code
    {
        get;
        set;
    }
    public Data5 data
    {
        get;
        set;
    }
    public int id
    {
        get;
        set;
    }
}
public class Data5
{
    public List<Data4> list
    {
        get;
        set;
    }
}


public class Root4
{
    public int code
    {
        get;
        set;
    }
    public Data6 data
    {
        get;
        set;
    }
    public int id
    {
        get;
        set;
    }
    /// <summary>
    /// Data6 is nested, so outside Root4 it is named Root4.Data6.
    /// </summary>
    public class Data6
    {
        public List<HarvestListItem> harvestList
        {
            get;
            set;
        }
    }
}
public class HarvestListItem
{
    public int accountId
    {
        get;
        set;
    }
    public int itemId
    {
        get;
        set;
    }
    public int machineId
    {
        get;
        set;
    }
    /// <summary>
    /// overTime is a millisecond timestamp, long as in Data4 and ListItemItem.
    /// </summary>
    public long overTime
    {
        get;
        set;
    }
    public int id
    {
        get;
        set;
    }
}


/// <summary>
/// Paging counts with a list of ListItem11 records, wrapped by Root7.
/// </summary>
public class Data7
{
    public int total
    {
        get;
        set;
    }
    public int size
    {
        get;
        set;
    }
    public int records
    {
        get;
        set;
    }
    public int page
    {
        get;
        set;
    }
    public List<ListItem11> list
    {
        get;
        set;
    }
}
/// <summary>
/// receiveTime and updateTime are long; the other members are ints.
/// </summary>
public class ListItem11
{
    public long receiveTime { get; set; }
    public int seat { get; set; }
    public int accountId { get; set; }
    public int itemId { get; set; }
    public int wId { get; set; }
    public int propId { get; set; }
    public int count { get; set; }
    public long updateTime { get; set; }
    public int depotType { get; set; }
}
public class Root7
{
    public int code
    {
        get;
        set;
    }
    public Data7 data
    {
        get;
        set;
    }
    public int id
    {
        get;
        set;
    }
}
/// <summary>
/// noUseList holds a list of ints per item, alongside its id, type and map type.
/// </summary>
public class ListItem8
{
    public int itemId { get; set; }
    public int itemType { get; set; }
    public List<int> noUseList { get; set; }
    public int mapType { get; set; }
}
public class Data8
{
    public List<ListItem8> list { get; set; }
}
public class Root8
{
    public int code { get; set; }
    public Data8 data { get; set; }
    public int id { get; set; }
}
public class Data9
{
    public FurnitureWarehouse furnitureWarehouse { get; set; }
    /// <summary>
    /// Typed as UserInfo.AccountData, a different type from the AccountData class declared in this
    /// file, so the two cannot be swapped.
    /// </summary>
    public UserInfo.AccountData accountData { get; set; }
}
public class Root9
{
    public int code { get; set; }
    public Data9 data { get; set; }
    public int id { get; set; }
}
