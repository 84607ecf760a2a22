/*
 * Loads twenty-two CSV tables from the streaming-assets folder and keeps each one in a static
 * dictionary, which the rest of the game reads through static getters. Start launches one
 * coroutine per table. Each coroutine fetches its file with WWW and, only when there is no error,
 * passes the text to a parser. The parser splits lines on '\n' and cells on ',', takes column
 * names from the first line and skips the second. The downloads finish in no fixed order, so a
 * getter called before its table arrives returns null or a default value. The item and shop texts
 * are also kept in static strings, so the Traversal methods can parse them again on demand and
 * copy one row's values into public static fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.Networking;


/// <summary>
/// Everything loaded here lives in static members, so any script can read the tables without a
/// reference to this component. A second instance's Start would load into the same maps, and
/// several parsers use Dictionary.Add or append to lists. The loaders therefore expect to run once
/// per process.
/// </summary>
public class ResolvingCSV : MonoBehaviour
{

    /// <summary>
    /// These are file names relative to the streaming-assets folder. Each starts with '/', so it
    /// can be appended directly to Application.streamingAssetsPath in the matching filePath field
    /// below, and each is read by exactly one loader coroutine.
    /// </summary>
    static string site = "/物品表.csv";
    static  string site1 = "/商店表.csv";
    static  string site2 = "/菜品表.csv";
    static  string site3 = "/生产线机器养成表.csv";
    static  string site4 = "/常量表.csv";
    static  string site5 = "/顾客表.csv";
    static  string site6 = "/动物基础属性表.csv";
    static  string site7 = "/技能表.csv";
    static  string site8 = "/buff表.csv";
    static  string site9 = "/属性表.csv";
    static  string site10 = "/场景.csv";
    static  string site11 = "/场景节点表.csv";
    static  string site12 = "/场景怪物表.csv";
    static  string site13 = "/原始怪物表.csv";
    static  string site14 = "/场景掉落预览表.csv";
    static  string site15 = "/动物升星表.csv";
    static  string site16 = "/每日签到表.csv";
    static  string site17 = "/厨具厨位开通表.csv";
    static  string site18 = "/任务模板表.csv";
    static  string site19 = "/容量储存相关表.csv";
    static  string site20 = "/扭蛋类型表.csv";
    static  string site21 = "/挂机掉落表.csv";

    /// <summary>
    /// icon, price, Name, ItemId and rotate act as return slots. Traversal, Traversal1 and
    /// Traversal11 overwrite them with one row's values, so they hold whatever the most recent call
    /// found, and nothing when a call throws before reaching the assignments.
    /// </summary>
    public static string icon;//图标
    public static int price;//价格
    [SerializeField]
    public static string Name;//名称
    public static int ItemId;//物品id
    public static int rotate;
    
    /// <summary>
    /// Raw item-table text. Path stores it and ReadPath parses it, and it is kept so Traversal and
    /// TraversalName can split it again later. Until that download succeeds it is null, and calling
    /// either method then throws NullReferenceException at the first Split.
    /// </summary>
    private static string obj;
    /// <summary>
    /// Raw shop-table text, set by PathShop and split again on every call to Traversal1 and
    /// Traversal11; both throw NullReferenceException if called before the shop file has loaded.
    /// </summary>
    private static string obj1;
    /// <summary>
    /// Raw recipe-table text set by PathFood; ReadPathFood parses this field rather than its own
    /// argument, and the two hold the same text when PathFood calls it.
    /// </summary>
    private static string obj2;
    /// <summary>
    /// Production-line text stored by PathProductionLineUp; the parser works from the argument it
    /// is handed, which is this same string.
    /// </summary>
    private static string obj3;
    
    /// <summary>
    /// Receives the itemType column of the row that Traversal looks up.
    /// </summary>
    public static int furniture_type;
    public static string materialsID;
    public static int  MaterialsCount;
    public static int  FOODid;
    public static int FoodsID;
    public static int FoodTime;
    public static int FoodPricing;

    public static int Num;//动物信息售价
    /// <summary>
    /// Set by Traversal11 to the shop id of the row whose itemId matched.
    /// </summary>
    public static int ID;
    /// <summary>
    /// Set by Traversal1 to the shopType of the shop row it looked up; Traversal11 writes the same
    /// value into Types instead.
    /// </summary>
    public static int type;
    /// <summary>
    /// Set by TraversalName to the id of the item whose icon text equals the name it was given.
    /// </summary>
    public static int WPID;
    
    //做好商店数据存储
    private static Dictionary<int, CSV>csvDataDic= new Dictionary<int, CSV>();
    /// <summary>
    /// Shop rows keyed by shop id. ReadPathShop fills it at load time, and Traversal1 writes into
    /// the same map, so its freshly parsed rows replace loaded entries that share an id. The item
    /// map declared just above is filled by ReadPath and by Traversal in the same way, keyed by
    /// item id.
    /// </summary>
    private static  Dictionary<int, CSVShOP>csvDataDic1= new Dictionary<int, CSVShOP>();
    /// <summary>
    /// Item rows keyed by their icon text, built only by TraversalName. When two items share an
    /// icon, only the later row in the file is reachable.
    /// </summary>
    private static Dictionary<string, CSV>csvDataDicName= new Dictionary<string, CSV>();
    /// <summary>
    /// Receives shopType from Traversal11, starting at 0 until that method first succeeds.
    /// </summary>
    public static int Types=0;
    
    //常量表
    private static Dictionary<int, ConstTable>constTable= new Dictionary<int, ConstTable>();
    /// <summary>
    /// Single-record tables keyed by their id column. Each parser assigns through the indexer, so a
    /// repeated id keeps the later row without error.
    /// </summary>
    private static Dictionary<int, CustomerTable> customerTables = new Dictionary<int, CustomerTable>();
    private static Dictionary<int, AnimalBaseData>animalBaseDataTables= new Dictionary<int, AnimalBaseData>();
    private static Dictionary<int, skillData>skillDatatables= new Dictionary<int, skillData>();
    private static Dictionary<int, BuffData>bufflDatatables= new Dictionary<int, BuffData>();
    private static Dictionary<int, PropertyTable>propertyTables= new Dictionary<int, PropertyTable>();
    private static Dictionary<int, SceneTable> sceneTables = new Dictionary<int, SceneTable>();
    /// <summary>
    /// The List-valued maps group several rows under one shared key in file order: preview rows by
    /// previewId, scene-node rows by sceneId, and scene-monster rows by scenenodeid.
    /// </summary>
    private static Dictionary<int, List<ScenePreviewTable>> scenePreviewTables = new Dictionary<int, List<ScenePreviewTable>>();
    private static Dictionary<int, List<SceneNodeTable>> sceneNodeTables = new Dictionary<int, List<SceneNodeTable>>();
    private static Dictionary<int, List<SceneModel>> sceneModels = new Dictionary<int, List<SceneModel>>();
    private static Dictionary<int, BaseMonster> BaseMonsters = new Dictionary<int, BaseMonster>();
    private static Dictionary<int, AnimalStar> AnimalStars = new Dictionary<int, AnimalStar>();
    private static Dictionary<int, ProductionLineTableData>ProductionLineTableDatas=new Dictionary<int, ProductionLineTableData>();
    /// <summary>
    /// Recipes grouped by machine_id in file order, returned whole by GetFoodsByID.
    /// </summary>
    private static Dictionary<int,List<CSVFood>> csvDataFood = new Dictionary<int, List<CSVFood>>();
    /// <summary>
    /// Recipes keyed by itemId for GetFoodByID. A later row with the same itemId replaces the
    /// earlier one here, while the machine grouping keeps both.
    /// </summary>
    private static Dictionary<int,CSVFood> csvDataFoods = new Dictionary<int, CSVFood>();
    public static Dictionary<int, string>cprr= new Dictionary<int, string>();
    public static List<string>drr;
    public static List<int>hrr;
    public static Dictionary<int,string>ids= new Dictionary<int, string>();
    /// <summary>
    /// Sign-in rows grouped by currentStage, and below it kitchen rows grouped by itemId; both
    /// lists grow by appending as rows are read.
    /// </summary>
    private static Dictionary<int,List<SigninTable>> signinTable = new Dictionary<int, List<SigninTable>>();
    private static Dictionary<int,List<KitchenTable>> kitchenTable = new Dictionary<int, List<KitchenTable>>();
    /// <summary>
    /// The task, capacity, egg-type and hang maps are filled with Add, so a repeated key in their
    /// files throws ArgumentException and stops that parse part way through.
    /// </summary>
    private static Dictionary<int, TaskTable> taskTables = new Dictionary<int, TaskTable>();
    private static Dictionary<int, CapacityTable> capacityTables = new Dictionary<int, CapacityTable>();
    private static Dictionary<int, EggTypeTable> eggTypeTables = new Dictionary<int, EggTypeTable>();
    /// <summary>
    /// GetPathHangTable walks this map in enumeration order rather than looking up a key, so the
    /// order of its entries decides which row that method returns.
    /// </summary>
    private static Dictionary<int, HangTable> hangTables = new Dictionary<int, HangTable>();
    

    
    //文件路径
    static string filePath= Application.streamingAssetsPath + site;
    /// <summary>
    /// Built once when the class's static fields initialise, each from the streaming-assets folder
    /// plus the matching site name; the number suffix pairs each path with its site field.
    /// </summary>
    static string filePath1= Application.streamingAssetsPath + site1;
    static string filePath2= Application.streamingAssetsPath + site2;
    static string filePath3= Application.streamingAssetsPath + site3;
    static string filePath4= Application.streamingAssetsPath + site4;
    static string filePath5= Application.streamingAssetsPath + site5;
    static string filePath6= Application.streamingAssetsPath + site6;
    static string filePath7= Application.streamingAssetsPath + site7;
    static string filePath8= Application.streamingAssetsPath +site8;
    static string filePath9= Application.streamingAssetsPath + site9;
    static string filePath10= Application.streamingAssetsPath + site10;
    static string filePath11= Application.streamingAssetsPath + site11;
    static string filePath12= Application.streamingAssetsPath + site12;
    static string filePath13= Application.streamingAssetsPath + site13;
    static string filePath14= Application.streamingAssetsPath + site14;
    static string filePath15= Application.streamingAssetsPath + site15;
    static string filePath16= Application.streamingAssetsPath + site16;
    static string filePath17= Application.streamingAssetsPath + site17;
    static string filePath18= Application.streamingAssetsPath + site18;
    static string filePath19= Application.streamingAssetsPath + site19;
    static string filePath20= Application.streamingAssetsPath + site20;
    static string filePath21= Application.streamingAssetsPath + site21;


    // Start is called before the first frame update
    void Start()
    {
        // StartCoroutine with a string needs each name to match a private IEnumerator method of
        // this class exactly. All twenty-two run at the same time and complete as their downloads
        // finish. The only cross-table step is the CustomerController.Instance.Init call made at
        // the end of InitConstTable.
        StartCoroutine("Path");
        StartCoroutine("PathShop");
        StartCoroutine("PathFood");
        StartCoroutine("PathProductionLineUp");
        StartCoroutine("PathConstTable");
        StartCoroutine("PathCustomerTables");
        StartCoroutine("PathAnimalBase");
        StartCoroutine("PathSkillTable");
        StartCoroutine("PathBuffTable");
        StartCoroutine("PathPropertyTable");
        StartCoroutine("PathSceneTable");
        StartCoroutine("PathSceneNodeTable");
        StartCoroutine("PathSceneModel");
        StartCoroutine("PathBaseMonster");
        StartCoroutine("PathScenePreviewTable");
        StartCoroutine("PathAnimalStarTable");
        StartCoroutine("PathSigninTable");
        StartCoroutine("PathKitchenTable");
        StartCoroutine("PathTaskTable");
        StartCoroutine("PathCapacityTable");
        StartCoroutine("PathEggTypeTable");
        StartCoroutine("PathHangTable");

    }


  /// <summary>
  /// Parses the whole item text into csvDataDic again, replacing every entry with a new object. It
  /// then copies icon, name, rotate and itemType of item k into the static fields. It needs obj to
  /// have been set by Path, and an item id with no row throws KeyNotFoundException.
  /// </summary>
  public static void Traversal(int k)
    {
        // Splitting on '\n' alone leaves a '\r' at the end of every line of a CRLF file. Below,
        // the header's copy is changed to a space, while data cells keep theirs.
        string[] dArr = obj.Split('\n');
        string[] mArr = dArr[0].Split(',');
        // Index 0 is the header line and index 1 is passed over, so data rows start at index 2.
        for (int i = 2; i < dArr.Length; i++)
        {
            string[] sArr1 = dArr[i].Split(',');
            CSV cSV=new CSV();
            // Cells are matched to header names by position. Column order in the file is free, but
            // a row must not have more cells than the header, and no cell may contain a comma,
            // since quoting is not handled.
            for (int j = 0; j < sArr1.Length; j++)
            {
                // Rewrites the header cell in place; after the first row it changes nothing.
                // Because the final header cell's '\r' becomes a space, the last column's name has
                // to be compared with a trailing space, as with "retract " below.
                mArr[j] = mArr[j].Replace('\r',' ');
                if (mArr[j] == "id")
                {
                    // int.Parse accepts the '\r' that may end the last cell, because it counts as
                    // trailing white space. It throws FormatException on blank or non-numeric
                    // text, which stops the whole parse.
                    cSV.id =int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "needGrade")
                {
                    cSV.needGrade =int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "maxCount")
                {
                    cSV.maxCount =int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "name")
                {
                    cSV.name =sArr1[j];
                }else if (mArr[j] == "itemType")
                {
                    cSV.itemType =int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "icon")
                {
                    cSV.icon = sArr1[j];
                } 
                else if (mArr[j] == "quality")
                {
                    cSV.quality = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "avatar")
                {
                    cSV.avatar = sArr1[j];
                }
                else if (mArr[j] == "desc")
                {
                    cSV.desc = sArr1[j];
                }
                else if (mArr[j] == "outSrc")
                {
                    cSV.outSrc = sArr1[j];
                }
                else if (mArr[j] == "outSrcIcon")
                {
                    cSV.outSrcIcon = sArr1[j];
                }
                else if (mArr[j] == "rotate")
                {
                    cSV.rotate = Int32.Parse(sArr1[j]);
                }
                else if (mArr[j] == "value")
                {
                    // TryParse writes 0 into the field when the cell is blank or not a number. A
                    // row can therefore leave these columns empty without stopping the parse.
                    int.TryParse(sArr1[j], out cSV.value);
                }
                else if (mArr[j] == "uniqueness")
                {
                    int.TryParse(sArr1[j], out cSV.uniqueness);
                }
                else if (mArr[j] == "substitutes")
                {
                    int.TryParse(sArr1[j], out cSV.substitutes);
                }
                else if (mArr[j] == "subsNumber")
                {
                    int.TryParse(sArr1[j], out cSV.subsNumber);
                }
                else if (mArr[j] == "retract ")
                {
                    // Matches only when retract is the last header column, since only that name
                    // carries the space made from '\r'.
                    int.TryParse(sArr1[j], out cSV.retract);
                }
                
            }
            // Assignment through the indexer, so a repeated id quietly keeps the later row.
            csvDataDic[cSV.id] = cSV;
       }

        // A k that no row carries throws KeyNotFoundException here, leaving the static fields as
        // the previous call set them.
        CSV Cc = csvDataDic[k];
        icon = Cc.icon;
        Name = Cc.name;
        rotate = Cc.rotate;
        furniture_type = Cc.itemType;

    }
      /// <summary>
      /// Parses a fixed band of shop rows again, indices 2 through 102, into the shared shop-id
      /// map, then copies price, itemId and shopType of shop id k into the statics. The text must
      /// split into at least 103 lines or dArr[i] throws IndexOutOfRangeException. Rows beyond that
      /// band keep the objects ReadPathShop stored.
      /// </summary>
      public static void Traversal1(int k)
    {
        string[] dArr = obj1.Split('\n');
        string[] mArr = dArr[0].Split(',');
        // Upper bound is fixed at 103, independent of how many lines the file actually has.
        for (int i = 2; i < 103; i++)
        {
            string[] sArr1 = dArr[i].Split(',');
            CSVShOP cSV=new CSVShOP();
            // Stops before the last cell, so the final column of every row is never read.
            for (int j = 0; j < sArr1.Length-1; j++)
            {
                if (mArr[j] == "id")
                {
                    // Every column here goes through TryParse, so a blank or malformed cell
                    // becomes 0 instead of aborting. For example, a row whose id cell is empty is
                    // stored under key 0 and overwrites any earlier row stored there.
                    int temp;
                    int .TryParse(sArr1[j],out temp);
                    cSV.id = temp;
                }
                else if (mArr[j] == "shopType")
                {
                    int temp;
                    int .TryParse(sArr1[j],out temp);
                    cSV.shopType = temp;
                }
                else if (mArr[j] == "area")
                {
                    int temp;
                    int .TryParse(sArr1[j],out temp);
                    cSV.area = temp;
                }
                else if (mArr[j] == "itemId")
                {
                    int temp;
                    int .TryParse(sArr1[j],out temp);
                    cSV.itemId = temp;
                }
                else if (mArr[j] == "count")
                {
                    int temp;
                    int .TryParse(sArr1[j],out temp);
                    cSV.count = temp;
                }
                else if (mArr[j] == "cost")
                {
                    int temp;
                    int .TryParse(sArr1[j],out temp);
                    cSV.cost = temp;
                }
                else if (mArr[j] == "firstPrice")
                {
                    int temp;
                    int .TryParse(sArr1[j],out temp);
                    cSV.firstPrice = temp;
                }
                else if (mArr[j] == "discount")
                {
                    int temp;
                    int .TryParse(sArr1[j],out temp);
                    cSV.discount = temp;
                }
                else if (mArr[j] == "price")
                {
                    int temp;
                    int .TryParse(sArr1[j],out temp);
                    cSV.price = temp;
                }
                else if (mArr[j] == "cost2")
                {
                    int temp;
                    int .TryParse(sArr1[j],out temp);
                    cSV.cost2 = temp;
                }
                else if (mArr[j] == "price2")
                {
                    int temp;
                    int .TryParse(sArr1[j],out temp);
                    cSV.price2 = temp;
                }
                else if (mArr[j] == "isHot")
                {
                    int temp;
                    int .TryParse(sArr1[j],out temp);
                    cSV.isHot = temp;
                }
                else if (mArr[j] == "labels")
                {
                    int temp;
                    int .TryParse(sArr1[j],out temp);
                    cSV.labels = temp;
                }
                else if (mArr[j] == "rands")
                {
                    int temp;
                    int .TryParse(sArr1[j],out temp);
                    cSV.rands = temp;
                }
                else if (mArr[j] == "dayMaxBuyCount")
                {
                    int temp;
                    int .TryParse(sArr1[j],out temp);
                    cSV.dayMaxBuyCount = temp;
                }
                else if (mArr[j] == "weekMaxBuyCount")
                {
                    int temp;
                    int .TryParse(sArr1[j],out temp);
                    cSV.weekMaxBuyCount = temp;
                }
                else if (mArr[j] == "sumMaxBuyCount")
                {
                    int temp;
                    int .TryParse(sArr1[j],out temp);
                    cSV.sumMaxBuyCount = temp;
                }
                else if (mArr[j] == "refresh")
                {
                    int temp;
                    int .TryParse(sArr1[j],out temp);
                    cSV.refresh = temp;
                }
                else if (mArr[j] == "minGrade")
                {
                    int temp;
                    int .TryParse(sArr1[j],out temp);
                    cSV.minGrade = temp;
                }
                else if (mArr[j] == "maxGrade")
                {
                    int temp;
                    int .TryParse(sArr1[j],out temp);
                    cSV.maxGrade = temp;
                }
                

            }
            // Replaces the object ReadPathShop stored for this shop id with the newly parsed one.
            csvDataDic1[cSV.id] = cSV;
       }

        // k is a shop id, not an item id; an id absent from the map throws KeyNotFoundException.
        CSVShOP Cc = csvDataDic1[k];
        price = Cc.price;//价格
        ItemId = Cc.itemId;
        type = Cc.shopType;
    }
    
    /// <summary>
    /// Like Traversal1, but into its own map keyed by item id. ID receives the shop id of the
    /// found row, and Types receives its shopType.
    /// </summary>
    public static void Traversal11(int k)
    {
        // print is MonoBehaviour's static logging helper, so every call writes k to the Unity
        // console.
        print(k);
        // Local and rebuilt on every call, so only the static fields set at the end survive the
        // method.
        Dictionary<int, CSVShOP> byItemId = new Dictionary<int, CSVShOP>();
        string[] dArr = obj1.Split('\n');
        string[] mArr = dArr[0].Split(',');
        //获取 玩家互动频道的数据
        for (int i = 2; i < 93; i++)
        {
            // Covers indices 2 through 92, ten rows fewer than Traversal1. An item whose shop rows
            // all lie past that band is not found, and the text must split into at least 93 lines.
            string[] sArr1 = dArr[i].Split(',');
            CSVShOP cSV=new CSVShOP();
            for (int j = 0; j < sArr1.Length-1; j++)
            {
                if (mArr[j] == "id")
                {
                    // The eleven columns from id through price2 use int.Parse, so a blank cell in
                    // any of them throws FormatException before any static field is updated.
                    cSV.id = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "shopType")
                {
                    cSV.shopType = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "area")
                {
                    cSV.area = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "itemId")
                {
                    cSV.itemId = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "count")
                {
                    cSV.count = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "cost")
                {
                    cSV.cost = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "firstPrice")
                {
                    cSV.firstPrice = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "discount")
                {
                    cSV.discount = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "price")
                {
                    cSV.price = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "cost2")
                {
                    cSV.cost2 = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "price2")
                {
                    cSV.price2 = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "isHot")
                {
                    // From isHot onward TryParse is used, so blank limit, refresh and grade cells
                    // become 0.
                    int temp;
                    int.TryParse(sArr1[j], out temp);
                    cSV.isHot = temp;
                }
                else if (mArr[j] == "labels")
                {
                    int temp;
                    int.TryParse(sArr1[j], out temp);
                    cSV.labels = temp;
                }
                else if (mArr[j] == "rands")
                {
                    int temp;
                    int.TryParse(sArr1[j], out temp);
                    cSV.rands = temp;
                }
                else if (mArr[j] == "dayMaxBuyCount")
                {
                    int temp;
                    int.TryParse(sArr1[j], out temp);
                    cSV.dayMaxBuyCount = temp;
                }
                else if (mArr[j] == "weekMaxBuyCount")
                {
                    int temp;
                    int.TryParse(sArr1[j], out temp);
                    cSV.weekMaxBuyCount = temp;
                }
                else if (mArr[j] == "sumMaxBuyCount")
                {
                    int temp;
                    int.TryParse(sArr1[j], out temp);
                    cSV.sumMaxBuyCount = temp;
                }
                else if (mArr[j] == "refresh")
                {
                    int temp;
                    int.TryParse(sArr1[j], out temp);
                    cSV.refresh = temp;
                }
                else if (mArr[j] == "minGrade")
                {
                    int temp;
                    int.TryParse(sArr1[j], out temp);
                    cSV.minGrade = temp;
                }
                else if (mArr[j] == "maxGrade")
                {
                    int temp;
                    int.TryParse(sArr1[j], out temp);
                    cSV.maxGrade = temp;
                }
                
            }
            // Keyed by itemId, apart from the shop-id map that ReadPathShop fills. The k passed in
            // is looked up as an item id.
            byItemId[cSV.itemId] = cSV;
       }

        // When several shop rows sell the same item, the latest one in the band wins, so ID and
        // Types describe that row. An item id with no row throws KeyNotFoundException.
        CSVShOP Cc = byItemId[k];
        price = Cc.price;//价格
        ItemId = Cc.itemId;
        ID=Cc.id;
        Types = Cc.shopType;
        
        
        
    }
    public static void  TraversalFood(int h , Transform  n)
    {
    }
    /// <summary>
    /// Rebuilds the icon-keyed item map from obj and sets WPID to the id of the row whose icon
    /// equals name. It does not clean header cells, and only the rotate match trims. A name that no
    /// row uses throws KeyNotFoundException and leaves WPID unchanged.
    /// </summary>
    public static void TraversalName(string name)
    {
        string[] dArr = obj.Split('\n');
        string[] mArr = dArr[0].Split(',');
        // The bound is one short of the split's length, so the last piece Split returns is never
        // parsed.
        for (int i = 2; i < dArr.Length-1; i++)
        {
            string[] sArr1 = dArr[i].Split(',');
            CSV cSV=new CSV();
            for (int j = 0; j < sArr1.Length; j++)
            {
                if (mArr[j] == "id")
                {
                    cSV.id = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "needGrade")
                {
                    cSV.needGrade =int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "maxCount")
                {
                    cSV.maxCount =int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "name")
                {
                    cSV.name = sArr1[j];
                }else if (mArr[j] == "itemType")
                {
                    cSV.itemType = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "icon")
                {
                    cSV.icon = sArr1[j];
                } 
                else if (mArr[j] == "quality")
                {
                    cSV.quality = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "avatar")
                {
                    cSV.avatar = sArr1[j];
                }
                else if (mArr[j] == "desc")
                {
                    cSV.desc = sArr1[j];
                }
                else if (mArr[j] == "outSrc")
                {
                    cSV.outSrc =sArr1[j];
                }
                else if (mArr[j] == "outSrcIcon")
                {
                    cSV.outSrcIcon =sArr1[j];
                }
                else if (mArr[j].Trim() == "rotate")
                {
                    cSV.rotate = int.Parse(sArr1[j]);
                }
                
                

            }
            // Keyed by icon text, so the lookup below compares the whole cell, including a
            // trailing '\r' if icon happens to be the last column.
            csvDataDicName[cSV.icon] = cSV;
       }

        // Only id is read back, so WPID is the single output of the method.
        WPID = csvDataDicName[name].id;

    }
    
  /// <summary>
  /// Waits across frames for the WWW download. Only when it succeeds is the text kept in obj and
  /// parsed. After a failure obj stays null and the item map stays empty, so ItemTableDataByID
  /// returns null.
  /// </summary>
  private IEnumerator Path()
  {
      // WWW resolves the streaming-assets path as a URL on each platform, which is why the file is
      // fetched this way rather than read directly.
      WWW www = new WWW(filePath);
      yield return www;
      // After yield return, isDone is set; the error string is what separates a successful load
      // from a failed one.
      if (www.isDone && string.IsNullOrEmpty(www.error))
      {
          obj = www.text;
          ReadPath(obj); //这是通过www获取csv文件并解析
      }
  }

  /// <summary>
  /// Fills csvDataDic from obj, which Path set immediately before the call, so data and obj carry
  /// the same text. Apart from the depotType column, it matches the same columns as Traversal.
  /// </summary>
  private void ReadPath(string data)
  {
      // Same layout as the other tables: header at index 0, a second line that is skipped, then
      // one row per line.
      string[] dArr = obj.Split('\n');

      string[] mArr = dArr[0].Split(',');
      for (int i = 2; i < dArr.Length; i++)
      {
          string[] sArr1 = dArr[i].Split(',');
          CSV cSV = new CSV();
          for (int j = 0; j < sArr1.Length; j++)
          {
              // Clears the '\r' from the final header name, which is why "retract " is matched
              // with a trailing space.
              mArr[j] = mArr[j].Replace('\r', ' ');
              if (mArr[j] == "id")
              {
                  cSV.id = int.Parse(sArr1[j]);
              }
              else if (mArr[j] == "needGrade")
              {
                  cSV.needGrade = int.Parse(sArr1[j]);
              }
              else if (mArr[j] == "maxCount")
              {
                  cSV.maxCount = int.Parse(sArr1[j]);
              }
              else if (mArr[j] == "name")
              {
                  cSV.name = sArr1[j];
              }
              else if (mArr[j] == "itemType")
              {
                  cSV.itemType = int.Parse(sArr1[j]);
              }
              else if (mArr[j] == "depotType")
              {
                  // TryParse writes straight into the field; a blank or missing value gives
                  // depotType 0 without stopping the load.
                  int.TryParse(sArr1[j], out  cSV.depotType);//新表
              }
              else if (mArr[j] == "icon")
              {
                  cSV.icon = sArr1[j];
              }
              else if (mArr[j] == "quality")
              {
                  cSV.quality = int.Parse(sArr1[j]);
              }
              else if (mArr[j] == "avatar")
              {
                  cSV.avatar = sArr1[j];
              }
              else if (mArr[j] == "desc")
              {
                  cSV.desc = sArr1[j];
              }
              else if (mArr[j] == "outSrc")
              {
                  cSV.outSrc = sArr1[j];
              }
              else if (mArr[j] == "outSrcIcon")
              {
                  cSV.outSrcIcon = sArr1[j];
              }
              else if (mArr[j] == "rotate")
              {
                  cSV.rotate = Int32.Parse(sArr1[j]);//原表有
              }
              else if (mArr[j] == "value")
              {
                  int.TryParse(sArr1[j], out cSV.value);//新增表有
              }
              else if (mArr[j] == "uniqueness")
              {
                  int.TryParse(sArr1[j], out cSV.uniqueness);//新增表有
              }
              else if (mArr[j] == "substitutes")
              {
                  int.TryParse(sArr1[j], out cSV.substitutes);//新增表有
              }
              else if (mArr[j] == "subsNumber")
              {
                  int.TryParse(sArr1[j], out cSV.subsNumber);//新增表有
              }
              else if (mArr[j] == "retract ")
              {
                  int.TryParse(sArr1[j], out cSV.retract);//新增表有
              }

          }

          // Indexer assignment, so a duplicated item id keeps the later row.
          csvDataDic[cSV.id] = cSV;
      }
  }
  
    /// <summary>
    /// Same download pattern for the shop table. The text stays in obj1, so Traversal1 and
    /// Traversal11 can parse it again later.
    /// </summary>
    private IEnumerator PathShop()
  {
      WWW www = new WWW(filePath1);
      yield return www;
      if (www.isDone && string.IsNullOrEmpty(www.error))
      {
          obj1 = www.text;
          ReadPathShop(obj1); //这是通过www获取csv文件并解析
      }
  }
  
    /// <summary>
    /// Loads the recipe table and keeps its text in obj2, which ReadPathFood then reads.
    /// </summary>
    private IEnumerator PathFood()
  {
      WWW www = new WWW(filePath2);
      yield return www;
      if (www.isDone && string.IsNullOrEmpty(www.error))
      {
          obj2 = www.text;
          ReadPathFood(obj2); //这是通过www获取csv文件并解析
      }
  }

    /// <summary>
    /// Hands the downloaded text straight to the parser; nothing is retained afterwards, so the
    /// customer table cannot be parsed again later.
    /// </summary>
    private IEnumerator PathCustomerTables()
  {
      WWW www = new WWW(filePath5);
      yield return www;
      if (www.isDone && string.IsNullOrEmpty(www.error))
      {
          ReadCustomerTables(www.text); //这是通过www获取csv文件并解析
      }
  }

    /// <summary>
    /// Builds customerTables keyed by id. id, type and minLv use int.Parse and must be numeric.
    /// pack, order, jumpId, gratuityId and gratuityCount use TryParse and become 0 when blank.
    /// name, avatar, food and language are stored as text.
    /// </summary>
    private void ReadCustomerTables(string dat)
    {
       string[] dArr = dat.Split('\n');
      string[] mArr = dArr[0].Split(',');
      // Stops one piece short of the split's end, so the last element of dArr is not parsed.
      for (int i = 2; i < dArr.Length-1; i++)
      {
          string[] sArr1 = dArr[i].Split(',');
          CustomerTable cSV = new CustomerTable();
          for (int j = 0; j < sArr1.Length; j++)
          {
              if (mArr[j] == "id")
              {
                  cSV.id = int.Parse(sArr1[j]);  
              }
              else if (mArr[j] == "type")
              {
                  
                  cSV.type = int.Parse(sArr1[j]);  
              }
              else if (mArr[j] == "name")
              {
                  cSV.name = sArr1[j]; 
              }
              else if (mArr[j] == "minLv")
              {
                  
                  cSV.minLv = int.Parse(sArr1[j]);  
              }
              else if (mArr[j] == "avatar")
              {
                  
                  cSV.avatar = sArr1[j]; 
              }
              else if (mArr[j] == "food")
              {
                  
                  // food is stored as the raw cell text; splitting it into parts is left to
                  // whoever reads CustomerTable.food.
                  cSV.food = sArr1[j]; 
              }
              else if (mArr[j] == "pack")
              {
                  // The temp variable receives 0 when TryParse fails, so an empty pack cell stores
                  // 0.
                  int temp;
                  int.TryParse(sArr1[j], out temp); 
                  cSV.pack = temp;
              }
              else if (mArr[j] == "order")
              {
                  int temp;
                  int.TryParse(sArr1[j],out temp);
                  cSV.order = temp;
              }
              else if (mArr[j] == "jumpId")
              {
                  int temp;
                  int.TryParse(sArr1[j], out temp);  
                  cSV.jumpId = temp;
              }
              else if (mArr[j] == "gratuityId")
              {
                  int temp;
                  int.TryParse(sArr1[j], out temp); 
                  cSV.gratuityId = temp;
              }
              else if (mArr[j] == "gratuityCount")
              {
                  int temp;
                  int.TryParse(sArr1[j], out temp); 
                  cSV.gratuityCount = temp;
              }
              else if (mArr[j] == "language")
              {
                  
                  cSV.language = sArr1[j];
              }
          }
          customerTables[cSV.id] = cSV;
      }
    }
     /// <summary>
     /// Returns null for an unknown id, and also while the customer file is still downloading or
     /// after it failed.
     /// </summary>
     public  static  CustomerTable  GetCustomerTableByID(int id)
    {
        CustomerTable clu = null;
        customerTables.TryGetValue(id, out clu);
        return clu;
    }
    
    /// <summary>
    /// Parses recipes from obj2 into two maps at once: one keyed by itemId and one grouping recipes
    /// by machine_id. The materials cell holds '|'-separated id=count pairs, which become a
    /// dictionary on the record.
    /// </summary>
    private void ReadPathFood(string dat)
    {
        // Reads obj2 rather than dat; both hold the same text when PathFood is the caller.
        string[] dArr = obj2.Split('\n');
        string[] mArr = dArr[0].Split(',');
        for (int i = 2; i < dArr.Length-1; i++)
        {
            string[] sArr1 = dArr[i].Split(',');
            CSVFood cSV=new CSVFood();
            for (int j = 0; j < sArr1.Length; j++)
            {
                if (mArr[j] == "id")
                {
                    cSV.id = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "itemId")
                {
                    cSV.itemId = int.Parse(sArr1[j]);
                    
                }else if (mArr[j] == "materials")
                {
                    // Example: "101=2|102=3" splits into "101=2" and "102=3". Each '=' split gives
                    // two pieces, so the inner loop runs once per pair and yields {101: 2, 102:
                    // 3}. A repeated material id makes Dictionary.Add throw ArgumentException.
                    Dictionary<int,int>materials =new  Dictionary<int,int>();
                    string[] ss1 =sArr1[j].Split('|');

                    foreach (string sl in ss1)
                    {
                        string[] sl1 = sl.Split('=');
                        // The loop pairs each piece with the next, so a normal two-piece pair adds
                        // exactly one entry, and a piece without '=' adds none.
                        for (int k = 0; k < sl1.Length-1; k++)
                        {
                           materials.Add(int.Parse(sl1[k]), int.Parse(sl1[k+1]));
                           // Assigned only inside the loop. An empty materials cell, whose single
                           // piece has no '=', never sets the field, which keeps its default.
                           cSV.materials = materials;
                        }
                    }
                }
                else if (mArr[j] == "machine_id")
                {
                    cSV.machine_id = int.Parse(sArr1[j]);
                    
                }else if (mArr[j] == "time")
                {
                    cSV.time = int.Parse(sArr1[j]);
                    
                }else if (mArr[j] == "pricing")
                {
                    cSV.pricing = int.Parse(sArr1[j]);
                    
                }else if (mArr[j] == "unlock_level")
                {
                    cSV.unlock_level = int.Parse(sArr1[j]);
                    
                }else if (mArr[j] == "exp")
                {
                    cSV.exp = int.Parse(sArr1[j]);
                    
                }else if (mArr[j].Trim() == "msg")
                {
                    cSV.msg = sArr1[j];
                    
                }
                 
            }
          // A later row with the same itemId replaces this entry, but the machine list below still
          // receives both rows.
          csvDataFoods[cSV.itemId] = cSV;
            // Appends in file order; a machine id seen for the first time gets a new one-element
            // list.
            if (csvDataFood.ContainsKey(cSV.machine_id))
            {
                 csvDataFood[cSV.machine_id].Add(cSV);
            }
            else
            {
                List<CSVFood>csv = new List<CSVFood>();
                csv.Add(cSV);
                csvDataFood[cSV.machine_id] = csv;
            }
        

        }
    }
    
    /// <summary>
    /// id is a machine_id. The stored list itself is returned, so a caller that changes it changes
    /// the shared table. The result is null for an unknown machine.
    /// </summary>
    public static List<CSVFood>  GetFoodsByID(int id)
    {
        List<CSVFood> csvFood = null;
        csvDataFood.TryGetValue(id, out csvFood);

        return csvFood;
    }
    
    /// <summary>
    /// id is an itemId, not the recipe row id; null when no recipe produces that item.
    /// </summary>
    public static CSVFood  GetFoodByID(int id)
    {
        CSVFood csvFood = null;
        csvDataFoods.TryGetValue(id, out csvFood);
        return csvFood;
    }
 
    /// <summary>
    /// Loads the production-line table, keeping the text in obj3 before parsing it.
    /// </summary>
    private IEnumerator PathProductionLineUp()
  {
      WWW www = new WWW(filePath3);
      yield return www;
      if (www.isDone && string.IsNullOrEmpty(www.error))
      {
          obj3 = www.text;
          ReadPathProductionLineUp(obj3); //这是通过www获取csv文件并解析
      }
  }

/// <summary>
/// Clears the map first, then adds one record per data row with Add. A repeated id throws
/// ArgumentException, leaving only the rows before it loaded.
/// </summary>
private void ReadPathProductionLineUp(string data)
{
    // Clearing first means a repeated call starts empty instead of failing on ids it added
    // earlier.
    ProductionLineTableDatas.Clear();
    string[] dArr = data.Split('\n');

    string[] mArr = dArr[0].Split(',');
    for (int i = 2; i < dArr.Length; i++)
    {
        string[] sArr1 = dArr[i].Split(',');
        ProductionLineTableData cSV = new ProductionLineTableData();
        for (int j = 0; j < sArr1.Length; j++)
        {
            // Turns the last header name's '\r' into a space, which is why "unlock_level " carries
            // a trailing space.
            mArr[j] = mArr[j].Replace('\r',' ');
            if (mArr[j] == "id")
            {
                cSV.id = int.Parse(sArr1[j]);
            }
            else if (mArr[j] == "name")
            {
                cSV.name = sArr1[j];
            }
            else if (mArr[j] == "desc")
            {
                cSV.desc = sArr1[j];
            }
            else if (mArr[j] == "minGrade")
            {
                cSV.minGrade = int.Parse(sArr1[j]);
            }
            else if (mArr[j] == "maxGrade")
            {
                cSV.maxGrade = int.Parse(sArr1[j]);
            }
            else if (mArr[j] == "cost")
            {
                //id=cost|id=cost
                cSV.cost = new Dictionary<int, ProductionLineTableData.CostData[]>();
                // Example: "5001=10|5002=3" becomes two CostData entries, ItemID 5001 with count
                // 10 and ItemID 5002 with count 3, in cell order.
                string[] str = sArr1[j].Split( '|');
                ProductionLineTableData.CostData[] _costDataArray = new ProductionLineTableData.CostData[str.Length];
                for (int k = 0; k < str.Length; k++)
                {
                    // Each piece must contain '='. Otherwise str1[1] throws
                    // IndexOutOfRangeException, and a non-numeric part makes int.Parse throw
                    // FormatException.
                    string[] str1 = str[k].Split('=');
                    _costDataArray[k] = new ProductionLineTableData.CostData();
                    _costDataArray[k].ItemID = int.Parse(str1[0]);
                    _costDataArray[k].count = int.Parse(str1[1]);
                }
                // The array is stored under cSV.id as parsed so far. The key is the row's own id
                // only when the id column comes before cost in the header. Each record's cost map
                // holds just this one entry.
                cSV.cost.Add(cSV.id, _costDataArray);
                
            }
            else if (mArr[j] == "takeUpTime")
            {
                cSV.takeUpTime = int.Parse(sArr1[j]);
            }
            else if (mArr[j] == "unlock_level ")
            {

                // Read only when unlock_level is the final column, since only that header name
                // ends in the space made from '\r'.
                cSV.unlock_level = int.Parse(sArr1[j]);
            }
            
        }

        // Add rather than the indexer, so duplicate ids surface as an exception.
        ProductionLineTableDatas.Add(cSV.id,cSV);
    }
}
  /// <summary>
  /// Returns null for an unknown id, or while the table has not loaded.
  /// </summary>
  public  static  ProductionLineTableData  GetProductionLineUpDataByID(int id)
    {
        ProductionLineTableData productionLineTableData;
        if (ProductionLineTableDatas.TryGetValue(id, out productionLineTableData))
        {
            return productionLineTableData;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Fills the shop-id map from obj1 for every data row, reading all but each row's last cell.
    /// The eleven columns from id through price2 use int.Parse, so a blank in any of them halts the
    /// load. The limit, refresh and grade columns fall back to 0.
    /// </summary>
    private void ReadPathShop(string data)
    {
        string[] dArr = obj1.Split('\n');
        string[] mArr = dArr[0].Split(',');
        for (int i = 2; i < dArr.Length; i++)
        {
            string[] sArr1 = dArr[i].Split(',');
            CSVShOP cSV=new CSVShOP();
            // The bound leaves out the final cell, so whatever column sits last in the shop file
            // is never stored.
            for (int j = 0; j < sArr1.Length-1; j++)
            {
                if (mArr[j] == "id")
                {
                    cSV.id = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "shopType")
                {
                    cSV.shopType = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "area")
                {
                    cSV.area = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "itemId")
                {
                    cSV.itemId = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "count")
                {
                    cSV.count = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "cost")
                {
                    cSV.cost = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "firstPrice")
                {
                    cSV.firstPrice = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "discount")
                {
                    cSV.discount = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "price")
                {
                    cSV.price = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "cost2")
                {
                    cSV.cost2 = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "price2")
                {
                   cSV.price2 = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "isHot")
                {
                    // From here on TryParse is used, so optional columns can be blank without
                    // stopping the load.
                    int temp;
                    int.TryParse(sArr1[j], out temp);
                    cSV.isHot = temp;
                }
                else if (mArr[j] == "labels")
                {
                    int temp;
                    int.TryParse(sArr1[j], out temp);
                    cSV.labels = temp;
                }
                else if (mArr[j] == "rands")
                {
                    int temp;
                    int.TryParse(sArr1[j], out temp);
                    cSV.rands = temp;
                }
                else if (mArr[j] == "dayMaxBuyCount")
                {
                    int temp;
                    int.TryParse(sArr1[j], out temp);
                    cSV.dayMaxBuyCount = temp;
                }
                else if (mArr[j] == "weekMaxBuyCount")
                {
                    int temp;
                    int.TryParse(sArr1[j], out temp);
                    cSV.weekMaxBuyCount = temp;
                }
                else if (mArr[j] == "sumMaxBuyCount")
                {
                    int temp;
                    int.TryParse(sArr1[j], out temp);
                    cSV.sumMaxBuyCount = temp;
                }
                else if (mArr[j] == "refresh")
                {
                    int temp;
                    int.TryParse(sArr1[j], out temp);
                    cSV.refresh = temp;
                }
                else if (mArr[j] == "minGrade")
                {
                    int temp;
                    int.TryParse(sArr1[j], out temp);
                    cSV.minGrade = temp;
                }
                else if (mArr[j] == "maxGrade")
                {
                    int temp;
                    int.TryParse(sArr1[j], out temp);
                    cSV.maxGrade = temp;
                }
                

            }
            // A duplicated shop id keeps the later row.
            csvDataDic1[cSV.id] = cSV;
       }
    }
    
    /// <summary>
    /// The keys are shop ids.
    /// </summary>
    public  static  CSVShOP  ShopTableDataByID(int id)
    {
        // Returns null for an unknown id or before the shop file has loaded; the returned object
        // may have been replaced by a later Traversal1 call.
        CSVShOP shopTable = null;
        csvDataDic1.TryGetValue(id, out shopTable);
        return shopTable;
    }
    /// <summary>
    /// Reads csvDataDic, which Path fills at load time and every Traversal call refills; the result
    /// is null for an unknown item id.
    /// </summary>
    public  static  CSV  ItemTableDataByID(int id)
    {
        CSV shopTable = null;
        csvDataDic.TryGetValue(id, out shopTable);
        return shopTable;
    }

    /// <summary>
    /// Public and static, so code outside this class can pass it constant-table text as well. It
    /// stores each row in constTable by id, and only after the loop does it call
    /// CustomerController.Instance.Init.
    /// </summary>
    public static void  InitConstTable(string dat)
    {
        string[] dArr = dat.Split('\n');

        string[] mArr = dArr[0].Split(',');
        for (int i = 2; i < dArr.Length; i++)
        {
            string[] sArr1 = dArr[i].Split(',');
            ConstTable cSV=new ConstTable();
            for (int j = 0; j < sArr1.Length; j++)
            {
                if (mArr[j] == "id")
                {
                    cSV.id = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "key")
                {
                    cSV.key = sArr1[j];
                }
                else if (mArr[j] == "value")
                {
                    // A blank or malformed value becomes 0. float parsing follows the current
                    // culture's decimal separator.
                    float temValue = 0f;
                    float.TryParse( sArr1[j], out temValue);
                    cSV.value = temValue;
                }
                else if (mArr[j] == "msg")
                {
                    cSV.msg = sArr1[j];
                }
            }
            // Indexer assignment, so a repeated id keeps the later constant.
            constTable[cSV.id] = cSV;
        }
            // Reached only after every row has parsed. If an id cell fails int.Parse, the
            // exception skips this call.
            CustomerController.Instance.Init();
    }
    
    /// <summary>
    /// Returns null for an unknown id or before the constant file has loaded.
    /// </summary>
    public  static  ConstTable  GetConstTableByID(int id)
    {
        ConstTable data = null;
        if (constTable.TryGetValue(id, out data))
        {
            return data;
        }
        else
            return null;
    }
    
    private  IEnumerator PathConstTable()
    {
        WWW www = new WWW(filePath4);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            InitConstTable(www.text); //这是通过www获取csv文件并解析
        }
    }
  /// <summary>
  /// Loads the animal base table and passes the text straight to InitAnimalBase.
  /// </summary>
  private  IEnumerator PathAnimalBase()
  {
      WWW www = new WWW(filePath6);
      yield return www;
      if (www.isDone && string.IsNullOrEmpty(www.error))
      {
          InitAnimalBase(www.text); //这是通过www获取csv文件并解析
      }
  }
    /// <summary>
    ///初始化动物基础属性表
    /// </summary>
    /// <param name="dat"></param>
    private void InitAnimalBase(string dat)
    {
        // One AnimalBaseData per row, keyed by id. The base and growth stats use float.Parse, so
        // they must be present and numeric. The type and skill columns are '|'-separated lists.
        string[] dArr = dat.Split('\n');

        string[] mArr = dArr[0].Split(',');
        for (int i = 2; i < dArr.Length; i++)
        {
            string[] sArr1 = dArr[i].Split(',');

            AnimalBaseData animalBaseData = new AnimalBaseData();
            for (int j = 0; j < sArr1.Length; j++)
            {
                // Same header cleanup as the other tables, needed for the "skill3 " comparison
                // below.
                mArr[j] = mArr[j].Replace('\r',' ');
                if (mArr[j] == "id")
                {
                    animalBaseData.id = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "name")
                {
                    animalBaseData.name = sArr1[j];
                }
                else if (mArr[j] == "icon")
                {
                    animalBaseData.icon = sArr1[j];
                }
                else if (mArr[j] == "type")
                {
                    // Example: "3||5" becomes [3, 0, 5], because the empty piece is skipped and
                    // its slot stays 0. An empty cell becomes [0], since Split always returns at
                    // least one piece.
                    string[] sArr2 = sArr1[j].Split('|');
                    int tempNum = sArr2.Length;
                    if (tempNum > 0)
                    {
                        animalBaseData.type = new int[tempNum];
                        for (int k = 0; k < tempNum; k++)
                        {
                            // Empty pieces are skipped rather than parsed, which avoids a
                            // FormatException from int.Parse on blank text.
                            if (sArr2[k] != "")
                            {
                                animalBaseData.type[k] = int.Parse(sArr2[k]);
                            }
                        }
                    }
                }
                else if (mArr[j] == "occupation")
                {
                    animalBaseData.occupation = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "model")
                {
                    animalBaseData.model = sArr1[j];
                }
                else if (mArr[j] == "atk")
                {
                    // float.Parse throws on a blank cell and follows the current culture's decimal
                    // separator.
                    animalBaseData.atk = float.Parse(sArr1[j]);
                }
                else if (mArr[j] == "spAtk")
                {
                    animalBaseData.spAtk = float.Parse(sArr1[j]);
                }
                else if (mArr[j] == "hp")
                {
                    animalBaseData.hp = float.Parse(sArr1[j]);
                }
                else if (mArr[j] == "def")
                {
                    animalBaseData.def = float.Parse(sArr1[j]);
                }
                else if (mArr[j] == "magicDef")
                {
                    animalBaseData.magicDef = float.Parse(sArr1[j]);
                }
                else if (mArr[j] == "speed")
                {
                    animalBaseData.speed = float.Parse(sArr1[j]);
                }
                else if (mArr[j] == "addAtk")
                {
                    animalBaseData.addAtk = float.Parse(sArr1[j]);
                }
                else if (mArr[j] == "addSpAtk")
                {
                    animalBaseData.addSpAtk = float.Parse(sArr1[j]);
                }
                else if (mArr[j] == "addHp")
                {
                    animalBaseData.addHp = float.Parse(sArr1[j]);
                }
                else if (mArr[j] == "addDef")
                {
                    animalBaseData.addDef = float.Parse(sArr1[j]);
                }
                else if (mArr[j] == "addMagicDef")
                {
                    animalBaseData.addMagicDef = float.Parse(sArr1[j]);
                }
                else if (mArr[j] == "skill1")
                {
                    // Same list format as type. A 0 left for an empty piece makes GetSkillDataByID
                    // return null without a lookup.
                    string[] sArr2 = sArr1[j].Split('|');
                    int tempNum = sArr2.Length;
                    if (tempNum > 0)
                    {
                        animalBaseData.skill1 = new int[tempNum];
                        for (int k = 0; k < tempNum; k++)
                        {
                            if (sArr2[k] != "")
                            {
                                animalBaseData.skill1[k] = int.Parse(sArr2[k]);
                            }
                        }
                    }
                }
                else if (mArr[j] == "skill2")
                {
                    string[] sArr2 = sArr1[j].Split('|');
                    int tempNum = sArr2.Length;
                    if (tempNum > 0)
                    {
                        animalBaseData.skill2 = new int[tempNum];
                        for (int k = 0; k < tempNum; k++)
                        {
                            if (sArr2[k] != "")
                            {
                                animalBaseData.skill2[k] = int.Parse(sArr2[k]);
                            }
                        }
                    }
                }
                else if (mArr[j] == "skill3 ")
                {
                    // Matches only when skill3 is the last column, whose header name ends in the
                    // space made from '\r'.
                    string[] sArr2 = sArr1[j].Split('|');
                    int tempNum = sArr2.Length;
                    if (tempNum > 0)
                    {
                        animalBaseData.skill3 = new int[tempNum];
                        for (int k = 0; k < tempNum; k++)
                        {
                            if (sArr2[k] != "")
                            {
                                // TryParse here tolerates the '\r' left on the last data cell and
                                // stores 0 for junk, unlike skill1 and skill2, which throw on
                                // non-numeric text.
                                int.TryParse(sArr2[k], out  animalBaseData.skill3[k] );
                            }
                        }
                    }
                }
            }
            // A repeated animal id keeps the later row.
            animalBaseDataTables[animalBaseData.id] = animalBaseData;
        }
    }
    /// <summary>
    /// Returns the default value of AnimalBaseData when the id is unknown or the table has not
    /// loaded.
    /// </summary>
    public  static  AnimalBaseData  GetAnimalBaseByID(int id)
    {
        AnimalBaseData data;
        animalBaseDataTables.TryGetValue(id, out data);
        return data;
    }
    private  IEnumerator PathSkillTable()
    {
        WWW www = new WWW(filePath7);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            InitSkillTable(www.text); //这是通过www获取csv文件并解析
        }
    }
    /// <summary>
    /// Builds skillDatatables by id from all but each row's last cell. id and effectId use
    /// int.Parse and must be numeric. Every other numeric column falls back to 0 through TryParse.
    /// </summary>
    private void InitSkillTable(string dat)
    {
        string[] dArr = dat.Split('\n');

        string[] mArr = dArr[0].Split(',');
        for (int i = 2; i < dArr.Length; i++)
        {
            string[] sArr1 = dArr[i].Split(',');

            skillData skillData = new skillData();
            // Leaves out the last cell of each row, so the column placed last in the file is never
            // read.
            for (int j = 0; j < sArr1.Length - 1; j++)
            {
                if (mArr[j] == "id")
                {
                    skillData.id = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "name")
                {
                    skillData.name = sArr1[j];
                }
                else if (mArr[j] == "race")
                {
                    int.TryParse(sArr1[j], out skillData.race);
                }
                else if (mArr[j] == "desc")
                {
                    skillData.desc = sArr1[j];
                }
                else if (mArr[j] == "icon")
                {
                    skillData.icon = sArr1[j];
                }
                else if (mArr[j] == "mType")
                {
                    int.TryParse(sArr1[j], out skillData.mType);
                }
                else if (mArr[j] == "sType")
                {
                    int.TryParse(sArr1[j], out skillData.sType);
                }
                else if (mArr[j] == "learnLimit")
                {
                    int.TryParse(sArr1[j], out skillData.learnLimit);
                }
                else if (mArr[j] == "learnType")
                {
                    int.TryParse(sArr1[j], out skillData.learnType);
                }
                else if (mArr[j] == "damagRate1")
                {
                    float.TryParse(sArr1[j], out skillData.damagRate1);
                }
                else if (mArr[j] == "damagRate2")
                {
                    float.TryParse(sArr1[j], out skillData.damagRate2);
                }
                else if (mArr[j] == "damagRate3")
                {
                    float.TryParse(sArr1[j], out skillData.damagRate3);
                }
                else if (mArr[j] == "cost")
                {
                    int.TryParse(sArr1[j], out skillData.cost);
                }
                else if (mArr[j] == "cd")
                {
                    int.TryParse(sArr1[j], out skillData.cd);
                }
                else if (mArr[j] == "effectType")
                {
                    int.TryParse(sArr1[j], out skillData.effectType);
                }
                else if (mArr[j] == "effectValue")
                {
                    int.TryParse(sArr1[j], out skillData.effectValue);
                }
                else if (mArr[j] == "buffID")
                {
                    int.TryParse(sArr1[j], out skillData.buffID);
                }else if (mArr[j] == "effectId")
                {
                    // int.Parse, so a blank effectId cell throws and stops the skill load.
                    skillData.effectId = int.Parse(sArr1[j]);
                }
            }

            // A repeated skill id keeps the later row.
            skillDatatables[skillData.id] = skillData;
        }
    }
    
    public static skillData GetSkillDataByID(int id)
    {
        // Zero returns null before the lookup, which covers the 0 that InitAnimalBase leaves for
        // empty skill entries.
        if (id == 0)
            return null;
        skillData skillData;
        if (skillDatatables.TryGetValue(id, out skillData))
        {
            return skillData;
        }
        else
            return null;
    }

    private  IEnumerator PathBuffTable()
    {
        WWW www = new WWW(filePath8);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            InitBuffTable(www.text); //这是通过www获取csv文件并解析
        }
    }
    /// <summary>
    /// Builds bufflDatatables by id from all but each row's last cell. Only id uses int.Parse.
    /// triggerConValue is the one float column, and the rest fall back to 0 on bad input.
    /// </summary>
    private void InitBuffTable(string dat)
    {
        string[] dArr = dat.Split('\n');

        string[] mArr = dArr[0].Split(',');
        for (int i = 2; i < dArr.Length; i++)
        {
            string[] sArr1 = dArr[i].Split(',');

            BuffData skillData = new BuffData();
            for (int j = 0; j < sArr1.Length - 1; j++)
            {
                if (mArr[j] == "id")
                {
                    skillData.id = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "name")
                {
                    skillData.name = sArr1[j];
                }
                else if (mArr[j] == "mType")
                {
                    int.TryParse(sArr1[j], out skillData.mType);
                }
                else if (mArr[j] == "sType")
                {
                    int.TryParse(sArr1[j], out skillData.sType);
                }
                else if (mArr[j] == "triggerEff")
                {
                    skillData.triggerEff = sArr1[j];
                }
                else if (mArr[j] == "isAbnormal")
                {
                    int.TryParse(sArr1[j], out skillData.isAbnormal);
                }
                else if (mArr[j] == "triggerTime")
                {
                    int.TryParse(sArr1[j], out skillData.triggerTime);
                }
                else if (mArr[j] == "triggerCon")
                {
                    int.TryParse(sArr1[j], out skillData.triggerCon);
                }
                else if (mArr[j] == "effectType")
                {
                    int.TryParse(sArr1[j], out skillData.effectType);
                }
                else if (mArr[j] == "triggerConValue")
                {
                    // float.TryParse, so a blank condition value becomes 0.
                    float.TryParse(sArr1[j], out skillData.triggerConValue);
                }
                else if (mArr[j] == "periodValue")
                {
                    int.TryParse(sArr1[j], out skillData.periodValue);
                }
                else if (mArr[j] == "IndexAttrid")
                {
                    int.TryParse(sArr1[j], out skillData.IndexAttrid);
                }
                else if (mArr[j] == "pileType")
                {
                    int.TryParse(sArr1[j], out skillData.pileType);
                }
                else if (mArr[j] == "overlayLimit")
                {
                    int.TryParse(sArr1[j], out skillData.overlayLimit);
                }
                else if (mArr[j] == "destroy")
                {
                    int.TryParse(sArr1[j], out skillData.destroy);
                }
                else if (mArr[j] == "linkedTrigger")
                {
                    int.TryParse(sArr1[j], out skillData.linkedTrigger);
                }
                else if (mArr[j] == "responseTrigger")
                {
                    int.TryParse(sArr1[j], out skillData.responseTrigger);
                }
                else if (mArr[j] == "desc")
                {
                    skillData.desc = sArr1[j];
                }
                else if (mArr[j] == "icon")
                {
                    skillData.icon = sArr1[j];
                }
            }

            bufflDatatables[skillData.id] = skillData;
        }
    }

    /// <summary>
    /// Returns the default value of BuffData when the id is unknown.
    /// </summary>
    public static BuffData GetBuffDataByID(int id)
    {
        BuffData skillData;
        bufflDatatables.TryGetValue(id, out skillData);
        return skillData;
    }

    private  IEnumerator PathPropertyTable()
    {
        WWW www = new WWW(filePath9);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            InitPropertyTable(www.text); //这是通过www获取csv文件并解析
        }
    }
    /// <summary>
    /// Reads id, desc and value for each row, again leaving out the last cell. value uses
    /// float.Parse and throws on a blank cell.
    /// </summary>
    private void InitPropertyTable(string dat)
    {
        string[] dArr = dat.Split('\n');

        string[] mArr = dArr[0].Split(',');
        for (int i = 2; i < dArr.Length; i++)
        {
            string[] sArr1 = dArr[i].Split(',');

            PropertyTable propertyTable = new PropertyTable();
            for (int j = 0; j < sArr1.Length - 1; j++)
            {
                if (mArr[j] == "id")
                {
                    propertyTable.id = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "desc")
                {
                    propertyTable.desc = sArr1[j];
                }
                else if (mArr[j] == "value")
                {
                    // Parsed with the current culture, so "1.5" needs a '.' decimal separator in
                    // that culture.
                    propertyTable.value = float.Parse(sArr1[j]);
                }
                
            }

            propertyTables[propertyTable.id] = propertyTable;
        }
    }
    /// <summary>
    /// Returns the default value of PropertyTable for an unknown id.
    /// </summary>
    public static PropertyTable GetPropertyDataByID(int id)
    {
        PropertyTable propertyTable;
        propertyTables.TryGetValue(id, out propertyTable);
        return propertyTable;
    }
    
    private IEnumerator PathSceneTable()
    {
        WWW www = new WWW(filePath10);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            InitSceneTable(www.text); //这是通过www获取csv文件并解析
        }
    }
    /// <summary>
    /// One SceneTable per row keyed by sceneId. Every numeric column uses int.Parse, so a blank
    /// cell throws and halts the load.
    /// </summary>
    private void InitSceneTable(string dat)
    {
        string[] dArr = dat.Split('\n');

        string[] mArr = dArr[0].Split(',');
        for (int i = 2; i < dArr.Length; i++)
        {
            string[] sArr1 = dArr[i].Split(',');

            SceneTable sceneTable = new SceneTable();
            for (int j = 0; j < sArr1.Length; j++)
            {
                // Cleans the final header name, so the last column must be matched with a trailing
                // space, as "grade " is.
                mArr[j] = mArr[j].Replace('\r',' ');
                if (mArr[j] == "sceneId")
                {
                    sceneTable.sceneId = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "type")
                {
                    sceneTable.type = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "serverType")
                {
                    sceneTable.serverType = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "name")
                {
                    sceneTable.name = sArr1[j];
                }
                else if (mArr[j] == "enterType")
                {
                    sceneTable.enterType = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "enterValue")
                {
                    sceneTable.enterValue = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "admTicket")
                {
                    sceneTable.admTicket = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "number")
                {
                    sceneTable.number = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "firstPreview")
                {
                    sceneTable.firstPreview = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "preview")
                {
                    sceneTable.preview = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "firstDropId")
                {
                    sceneTable.firstDropId = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "dropId")
                {
                    sceneTable.dropId = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "grade ")
                {
                    // Read only when grade is the last column of the scene file.
                    sceneTable.grade = int.Parse(sArr1[j]);
                }
            }

            // A repeated sceneId keeps the later row.
            sceneTables[sceneTable.sceneId] = sceneTable;
        }
    }
    public static SceneTable GetSceneTableByID(int id)
    {
        SceneTable sceneTable;
        sceneTables.TryGetValue(id, out sceneTable);
        return sceneTable;
    }
    
    private IEnumerator PathSceneNodeTable()
    {
        WWW www = new WWW(filePath11);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            InitSceneNodeTable(www.text); //这是通过www获取csv文件并解析
        }
    }
    /// <summary>
    /// Groups node rows under their sceneId in file order, so GetSceneNodesByID returns every node
    /// of one scene.
    /// </summary>
    private void InitSceneNodeTable(string dat)
    {
        string[] dArr = dat.Split('\n');

        string[] mArr = dArr[0].Split(',');
        for (int i = 2; i < dArr.Length; i++)
        {
            string[] sArr1 = dArr[i].Split(',');

            SceneNodeTable sceneNodeTable = new SceneNodeTable();
            for (int j = 0; j < sArr1.Length; j++)
            {
                mArr[j] = mArr[j].Replace('\r',' ');
                if (mArr[j] == "sceneNodeid")
                {
                    sceneNodeTable.sceneNodeid = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "sceneId")
                {
                    sceneNodeTable.sceneId = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "orderId")
                {
                    sceneNodeTable.orderId = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "ResTime ")
                {
                    // ResTime is matched only as the last column, and uses TryParse, so a blank
                    // gives 0.
                    int.TryParse(sArr1[j], out sceneNodeTable.ResTime);
                }
            }

            // The first row of a scene creates its list, and later rows with the same sceneId
            // append to it.
            if (!sceneNodeTables.ContainsKey(sceneNodeTable.sceneId))
            {
                List<SceneNodeTable> temList = new List<SceneNodeTable>();
                temList.Add(sceneNodeTable);
                sceneNodeTables.Add(sceneNodeTable.sceneId, temList);
            }
            else
            {
                sceneNodeTables[sceneNodeTable.sceneId].Add(sceneNodeTable);
            }
        }
    }
    /// <summary>
    /// Returns the shared list itself, or null when no row had that sceneId.
    /// </summary>
    public static List<SceneNodeTable> GetSceneNodesByID(int id)
    {
        List<SceneNodeTable> sceneNodeTable;
        sceneNodeTables.TryGetValue(id, out sceneNodeTable);
        return sceneNodeTable;
    }
    
    private IEnumerator PathSceneModel()
    {
        WWW www = new WWW(filePath12);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            InitSceneModel(www.text); //这是通过www获取csv文件并解析
        }
    }
    /// <summary>
    /// Groups scene-monster rows under scenenodeid in file order. The rate columns use float.Parse,
    /// and the integer columns use int.Parse, so blanks in any of them throw.
    /// </summary>
    private void InitSceneModel(string dat)
    {
        string[] dArr = dat.Split('\n');

        string[] mArr = dArr[0].Split(',');
        for (int i = 2; i < dArr.Length; i++)
        {
            string[] sArr1 = dArr[i].Split(',');

            SceneModel sceneModel = new SceneModel();
            for (int j = 0; j < sArr1.Length; j++)
            {
                mArr[j] = mArr[j].Replace('\r',' ');
                if (mArr[j] == "id")
                {
                    sceneModel.id = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "scenenodeid")
                {
                    sceneModel.scenenodeid = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "monsterId")
                {
                    sceneModel.monsterId = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "name ")
                {
                    // name is read only when it is the last column, and the header name then
                    // carries the converted space.
                    sceneModel.name = sArr1[j];
                }
                else if (mArr[j] == "level")
                {
                    sceneModel.level = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "monsterType")
                {
                    sceneModel.monsterType = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "monsterLocation")
                {
                    sceneModel.monsterLocation = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "atkRate")
                {
                    // float.Parse follows the current culture's decimal separator.
                    sceneModel.atkRate = float.Parse(sArr1[j]);
                }
                else if (mArr[j] == "spAtkRate")
                {
                    sceneModel.spAtkRate = float.Parse(sArr1[j]);
                }
                else if (mArr[j] == "bloodRate")
                {
                    sceneModel.bloodRate = float.Parse(sArr1[j]);
                }
                else if (mArr[j] == "defRate")
                {
                    sceneModel.defRate = float.Parse(sArr1[j]);
                }
            }
            // Appends to the list for this scenenodeid, creating it on first sight.
            if (!sceneModels.ContainsKey(sceneModel.scenenodeid))
            {
                List<SceneModel> temList = new List<SceneModel>();
                temList.Add(sceneModel);
                sceneModels.Add(sceneModel.scenenodeid, temList);
            }
            else
            {
                sceneModels[sceneModel.scenenodeid].Add(sceneModel);
            }
        }
    }
    /// <summary>
    /// Returns the shared list, or null when no row used that scenenodeid.
    /// </summary>
    public static List<SceneModel> GetSceneModelByID(int id)
    {
        List<SceneModel> sceneModel;
        sceneModels.TryGetValue(id, out sceneModel);
        return sceneModel;
    }
    
    private IEnumerator PathBaseMonster()
    {
        WWW www = new WWW(filePath13);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            InitBaseMonster(www.text); //这是通过www获取csv文件并解析
        }
    }
    /// <summary>
    /// Keys monsters by the column headed "ID" in upper case. BaseMonsters.Add throws
    /// ArgumentException on a repeated ID, which stops the load there.
    /// </summary>
    private void InitBaseMonster(string dat)
    {
        string[] dArr = dat.Split('\n');

        string[] mArr = dArr[0].Split(',');
        for (int i = 2; i < dArr.Length; i++)
        {
            string[] sArr1 = dArr[i].Split(',');

            BaseMonster monster = new BaseMonster();
            for (int j = 0; j < sArr1.Length; j++)
            {
                mArr[j] = mArr[j].Replace('\r',' ');
                if (mArr[j] == "ID")
                {
                    monster.ID = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "name")
                {
                    monster.name = sArr1[j];
                }
                else if (mArr[j] == "type")
                {
                    // Example: "2|7" becomes [2, 7]. Blank pieces and junk become 0 through
                    // TryParse, and an empty cell becomes [0].
                    string[] tempData = sArr1[j].Split('|');
                    int tempNum = tempData.Length;
                    int[] tempType = new int[tempNum];
                    for (int k = 0; k < tempNum; k++)
                    {
                        int.TryParse(tempData[k], out tempType[k]);
                    }
                    monster.type = tempType;
                }
                else if (mArr[j] == "head")
                {
                    monster.head = sArr1[j];
                }
                else if (mArr[j] == "avatar")
                {
                    monster.avatar = sArr1[j];
                }
            }
            // Add rather than the indexer, so duplicates surface as an exception.
            BaseMonsters.Add(monster.ID, monster);
        }
    }
    public static BaseMonster GetBaseMonsterByID(int id)
    {
        BaseMonster monster;
        BaseMonsters.TryGetValue(id, out monster);
        return monster;
    }

    private IEnumerator PathScenePreviewTable()
    {
        WWW www = new WWW(filePath14);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            InitScenePreviewTable(www.text); //这是通过www获取csv文件并解析
        }
    }
    /// <summary>
    /// Groups preview rows under previewId in file order, so one preview id can list several items
    /// with their numbers.
    /// </summary>
    private void InitScenePreviewTable(string dat)
    {
        string[] dArr = dat.Split('\n');

        string[] mArr = dArr[0].Split(',');
        for (int i = 2; i < dArr.Length; i++)
        {
            string[] sArr1 = dArr[i].Split(',');
            ScenePreviewTable previewTable = new ScenePreviewTable();
            for (int j = 0; j < sArr1.Length; j++)
            {
                mArr[j] = mArr[j].Replace('\r',' ');
                if (mArr[j] == "id")
                {
                    previewTable.id = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "previewId")
                {
                    previewTable.previewId = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "itemId")
                {
                    previewTable.itemId = int.Parse(sArr1[j]);
                }
                else if (mArr[j].Trim() == "number")
                {
                    // Trim is used alongside the header cleanup, so "number" matches whether or
                    // not a trailing space remains.
                    previewTable.number = int.Parse(sArr1[j]);
                }
            }

            // The first row for a previewId creates its list, and later ones append.
            if (!scenePreviewTables.ContainsKey(previewTable.previewId))
            {
                List<ScenePreviewTable> temList = new List<ScenePreviewTable>();
                temList.Add(previewTable);
                scenePreviewTables.Add(previewTable.previewId, temList);
            }
            else
            {
                scenePreviewTables[previewTable.previewId].Add(previewTable);
            }
        }
    }
    /// <summary>
    /// Returns the shared list, or null for an unknown previewId.
    /// </summary>
    public static List<ScenePreviewTable> GetScenePreviewByID(int id)
    {
        List<ScenePreviewTable> sceneTable =null;
        scenePreviewTables.TryGetValue(id, out sceneTable);
        return sceneTable;
    }
    
    private IEnumerator PathAnimalStarTable()
    {
        WWW www = new WWW(filePath15);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            InitAnimalStarTable(www.text); //这是通过www获取csv文件并解析
        }
    }
    /// <summary>
    /// One AnimalStar per row keyed by id. Every numeric column uses int.Parse, so blank cells
    /// throw.
    /// </summary>
    private void InitAnimalStarTable(string dat)
    {
        string[] dArr = dat.Split('\n');

        string[] mArr = dArr[0].Split(',');
        for (int i = 2; i < dArr.Length; i++)
        {
            string[] sArr1 = dArr[i].Split(',');
            AnimalStar animalStar = new AnimalStar();
            for (int j = 0; j < sArr1.Length; j++)
            {
                mArr[j] = mArr[j].Replace('\r',' ');
                if (mArr[j] == "id")
                {
                    animalStar.id = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "name")
                {
                    animalStar.name = sArr1[j];
                }
                else if (mArr[j] == "desc")
                {
                    animalStar.desc = sArr1[j];
                }
                else if (mArr[j] == "maxStar")
                {
                    animalStar.maxStar = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "cost")
                {
                    animalStar.cost = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "count")
                {
                    animalStar.count = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "materialAddition")
                {
                    animalStar.materialAddition = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "attrId ")
                {
                    // attrId is matched only when it is the last column, whose cleaned header name
                    // ends in a space.
                    animalStar.attrId = int.Parse(sArr1[j]);
                }
            }

            // A repeated id keeps the later row.
            AnimalStars[animalStar.id] = animalStar;
        }
    }
    
    public  static  AnimalStar  GetAnimalStarByID(int id)
    {
        AnimalStar data = null;
        AnimalStars.TryGetValue(id, out data);
        return data;
    }
    
    private  IEnumerator PathSigninTable()
    {
        WWW www = new WWW(filePath16);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            InitSigninTable(www.text); //这是通过www获取csv文件并解析
        }
    }
    
    /// <summary>
    /// Groups sign-in rows under currentStage. reward must be an a=b pair: "2001=50" becomes [2001,
    /// 50]. A cell without '=' throws IndexOutOfRangeException at temp[1].
    /// </summary>
    private void InitSigninTable(string dat)
    {
        string[] dArr = dat.Split('\n');
        string[] mArr = dArr[0].Split(',');
        for (int i = 2; i < dArr.Length; i++)
        {
            string[] sArr1 = dArr[i].Split(',');
            SigninTable signinTable = new SigninTable();
            for (int j = 0; j < sArr1.Length; j++)
            {
                if (mArr[j] == "id")
                {
                    signinTable.id = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "currentStage")
                {
                    signinTable.currentStage = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "nextStage")
                {
                    signinTable.nextStage = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "signIn")
                {
                    signinTable.signIn = int.Parse(sArr1[j]);
                }
                else if (mArr[j].Trim() == "reward")
                {
                    // The header is not cleaned here, so Trim is what lets a final "reward" column
                    // match. int.Parse still accepts the '\r' on temp[1].
                    string[] temp = sArr1[j].Split('=');
                    signinTable.reward = new int[2];
                    signinTable.reward[0] = int.Parse(temp[0]);
                    signinTable.reward[1] = int.Parse(temp[1]);
                }
            }

            // The local variable shadows the static map of the same name, so the map is reached
            // through the class name.
            if (!ResolvingCSV.signinTable.ContainsKey(signinTable.currentStage))
            {
                ResolvingCSV.signinTable[signinTable.currentStage] = new List<SigninTable>();
                ResolvingCSV.signinTable[signinTable.currentStage].Add(signinTable);
            }
            else
            {
                ResolvingCSV.signinTable[signinTable.currentStage].Add(signinTable);
            }
        }
    }
    
    //获取签到表 根据类别获取
    public  static List<SigninTable> GetAnimalStarByStage(int stage)
    {
        // stage is a currentStage value. The rows grouped under it come back as the shared list,
        // or null when none exist.
        List<SigninTable> data = null;
        signinTable.TryGetValue(stage, out data);
        return data;
    }

    
    private  IEnumerator PathKitchenTable()
    {
        WWW www = new WWW(filePath17);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            InitKitchenTable(www.text); //这是通过www获取csv文件并解析
        }
    }
/// <summary>
/// Groups kitchen rows under itemId in file order; every numeric column uses int.Parse, so blank
/// cells throw.
/// </summary>
private void InitKitchenTable(string dat)
    {
        string[] dArr = dat.Split('\n');
        string[] mArr = dArr[0].Split(',');
        for (int i = 2; i < dArr.Length; i++)
        {
            string[] sArr1 = dArr[i].Split(',');
            KitchenTable kitchenTable = new KitchenTable();
            for (int j = 0; j < sArr1.Length; j++)
            {
                if (mArr[j] == "id")
                {
                    kitchenTable.id = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "itemId")
                {
                    kitchenTable.itemId = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "seat")
                {
                    kitchenTable.seat = int.Parse(sArr1[j]);
                }
                else if (mArr[j] == "cost")
                {
                    kitchenTable.cost = int.Parse(sArr1[j]);
                }
                else if (mArr[j].Trim() == "count")
                {
                    // Trim lets a final "count" column match even though its header name still
                    // ends in '\r'.
                    kitchenTable.count = int.Parse(sArr1[j]);
                }
            }

            // The local again shadows the static map, hence the class-qualified name.
            if (!ResolvingCSV.kitchenTable.ContainsKey(kitchenTable.itemId))
            {
                ResolvingCSV.kitchenTable[kitchenTable.itemId] = new List<KitchenTable>();
                ResolvingCSV.kitchenTable[kitchenTable.itemId].Add(kitchenTable);
            }
            else
            {
                ResolvingCSV.kitchenTable[kitchenTable.itemId].Add(kitchenTable);
            }
        }
    }
    
    //获取厨具开通表
    public  static List<KitchenTable> GetAnimalKitchenTable(int itemId)
    {
        // itemId is the grouping key. The shared list is returned, or null when no row carried
        // that item.
        List<KitchenTable> data = null;
        kitchenTable.TryGetValue(itemId, out data);
        return data;
    }
    
    
    
    private  IEnumerator PathTaskTable()
    {
        WWW www = new WWW(filePath18);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            InitPathTaskTable(www.text); //这是通过www获取csv文件并解析
        }
    }
/// <summary>
/// Every numeric column uses TryParse, so blank cells become 0. taskTables.Add throws on a repeated
/// taskId, including two rows whose taskId both failed to parse and became 0.
/// </summary>
private void InitPathTaskTable(string dat)
    {
        string[] dArr = dat.Split('\n');
        string[] mArr = dArr[0].Split(',');
        for (int i = 2; i < dArr.Length; i++)
        {
            string[] sArr1 = dArr[i].Split(',');
            TaskTable taskTable = new TaskTable();
            for (int j = 0; j < sArr1.Length; j++)
            {
                mArr[j] = mArr[j].Replace('\r',' ');
                if (mArr[j] == "taskId")
                {
                    // TryParse writes directly into the record, so an unparsable value is stored
                    // as 0.
                    int.TryParse(sArr1[j], out taskTable.taskId);
                }
                else if (mArr[j] == "taskMainType")
                {
                    int.TryParse(sArr1[j], out taskTable.taskMainType);
                }
                else if (mArr[j] == "title")
                {
                    taskTable.title = sArr1[j];
                }
                else if (mArr[j] == "desc")
                {
                    taskTable.desc = sArr1[j];
                }
                else if (mArr[j] == "PreTaskId")
                {
                    int.TryParse(sArr1[j], out taskTable.PreTaskId);
                }
                else if (mArr[j] == "taskSubtype")
                {
                    int.TryParse(sArr1[j], out taskTable.taskSubtype);
                }
                else if (mArr[j] == "conParameter")
                {
                    int.TryParse(sArr1[j], out taskTable.conParameter);
                }
                else if (mArr[j] == "conValue")
                {
                    int.TryParse(sArr1[j], out taskTable.conValue);
                }
                else if (mArr[j] == "calType")
                {
                    int.TryParse(sArr1[j], out taskTable.calType);
                }
                else if (mArr[j] == "previewId")
                {
                    int.TryParse(sArr1[j], out taskTable.previewId);
                }
                else if (mArr[j] == "dropId")
                {
                    int.TryParse(sArr1[j], out taskTable.dropId);
                }
                else if (mArr[j] == "skipId")
                {
                    int.TryParse(sArr1[j], out taskTable.skipId);
                }
                else if (mArr[j] == "resetType")
                {
                    int.TryParse(sArr1[j], out taskTable.resetType);
                }
                else if (mArr[j] == "guide ")
                {
                    // guide is read only as the last column, where the header name ends in the
                    // converted space.
                    int.TryParse(sArr1[j], out taskTable.guide);
                }
            }
            // Add stops the load at the first duplicate taskId.
            taskTables.Add(taskTable.taskId, taskTable);
        }
    }
/// <summary>
/// taskId is looked up directly; null when unknown or not yet loaded.
/// </summary>
public static TaskTable GetPathTaskTable(int taskId)
{
    TaskTable path = null;
    taskTables.TryGetValue(taskId, out path);
    return path;
}
     private  IEnumerator PathCapacityTable()
    {
        WWW www = new WWW(filePath19);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            InitPathCapacityTable(www.text); //这是通过www获取csv文件并解析
        }
    }
/// <summary>
/// Builds capacityTables by id. Integer columns use TryParse. meterials, read only as the last
/// column, is a '|'-separated list of a=b pairs stored as a jagged array.
/// </summary>
private void InitPathCapacityTable(string dat)
    {
        string[] dArr = dat.Split('\n');
        string[] mArr = dArr[0].Split(',');
        for (int i = 2; i < dArr.Length; i++)
        {
            string[] sArr1 = dArr[i].Split(',');
           
           
            CapacityTable capacityTable= new CapacityTable();
            for (int j = 0; j < sArr1.Length; j++)
            {
                mArr[j] = mArr[j].Replace('\r',' ');
                if (mArr[j] == "id")
                {
                    int.TryParse(sArr1[j], out capacityTable.id);
                }
                else if (mArr[j] == "itemId")
                {
                    int.TryParse(sArr1[j], out capacityTable.itemId);
                }
                else if (mArr[j] == "name")
                {
                    capacityTable.name = sArr1[j];
                }
                else if (mArr[j] == "level")
                {
                    int.TryParse(sArr1[j], out capacityTable.level);
                }
                else if (mArr[j] == "volume")
                {
                    int.TryParse(sArr1[j], out capacityTable.volume);
                }
                else if (mArr[j] == "meterials ")
                {  
                   
                    // Drops the cell's final character, which in a CRLF file is the '\r' left on
                    // the last column. A zero-length cell makes Remove throw
                    // ArgumentOutOfRangeException.
                    sArr1[j] = sArr1[j].Remove(sArr1[j].Length - 1, 1);
                    // Example: "301=2|302=4" becomes [[301, 2], [302, 4]]. The array has one slot
                    // per '|' piece, filled or not.
                    string[] ch = sArr1[j].Split('|');
                    capacityTable.meterials = new int[ch.Length][];
                    for (int k = 0; k < ch.Length; k++)
                    {
                        string[] chch = ch[k].Split('=');
                        // A piece that does not split into exactly two parts leaves its slot null,
                        // so readers must check each entry.
                        if (chch.Length == 2)
                        {
                            capacityTable.meterials[k] = new int[2];
                            capacityTable.meterials[k][0] = int.Parse(chch[0]);
                            capacityTable.meterials[k][1] = int.Parse(chch[1]);
                        }
                    }
                }
                 
            }
            // Add throws on a repeated id, including two ids that both fell back to 0.
            capacityTables.Add(capacityTable.id, capacityTable);
        }
    }
/// <summary>
/// The argument is the capacity row id; null when unknown.
/// </summary>
public static CapacityTable GetPathCapacityTable(int taskId)
{
    CapacityTable path = null;
    capacityTables.TryGetValue(taskId, out path);
    return path;
}
//20
     private  IEnumerator PathEggTypeTable()
    {
        WWW www = new WWW(filePath20);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            InitPathEggTypeTable(www.text); //这是通过www获取csv文件并解析
        }
    }
/// <summary>
/// Builds eggTypeTables by ID. Integer columns use TryParse. The two draw columns become jagged
/// arrays of a=b pairs, and limitedOpening, cumulativeRewards and totalPreId stay as raw text.
/// </summary>
private void InitPathEggTypeTable(string dat)
{
            string[] dArr = dat.Split('\n');
string[] mArr = dArr[0].Split(',');
for (int i = 2; i < dArr.Length; i++)
{
    string[] sArr1 = dArr[i].Split(',');
   
   
    EggTypeTable eggTypeTable= new EggTypeTable();
    for (int j = 0; j < sArr1.Length; j++)
    {
        // Cleans the final header name, so totalPreId is matched only when it is last, as
        // "totalPreId ".
        mArr[j] = mArr[j].Replace('\r',' ');
        
        
        if (mArr[j] == "ID")
        {
            int.TryParse(sArr1[j], out eggTypeTable.ID);
        }
        else if (mArr[j] == "PrizePoolType")
        {
            int.TryParse(sArr1[j], out eggTypeTable.PrizePoolType);
        }
        else if (mArr[j] == "subtype")
        {
            int.TryParse(sArr1[j], out eggTypeTable.subtype);
        }
        else if (mArr[j] == "oneLuckyDraw")
        {
            // Pairs are separated by a double bar, and empty pieces are dropped. "1=10||2=20||"
            // becomes [[1, 10], [2, 20]], and an empty cell becomes an empty array. A piece that
            // is not exactly one a=b pair leaves a null slot.
            string[] chch = sArr1[j].Split(new string[] {"||"}, StringSplitOptions.RemoveEmptyEntries);
            eggTypeTable.oneLuckyDraw = new int[chch.Length][];
            for (int k = 0; k < chch.Length; k++)
            {
                string[] chch1 = chch[k].Split('=');
                if (chch1.Length == 2)
                {
                    eggTypeTable.oneLuckyDraw[k] = new int[2];
                    eggTypeTable.oneLuckyDraw[k][0] = int.Parse(chch1[0]);
                    eggTypeTable.oneLuckyDraw[k][1] = int.Parse(chch1[1]);
                }
            }
        }
        else if (mArr[j] == "multipleLotteryDraw")
        {
            // Same double-bar pair format as oneLuckyDraw, stored in its own array.
            string[] chch = sArr1[j].Split(new string[] {"||"}, StringSplitOptions.RemoveEmptyEntries);
            eggTypeTable.multipleLotteryDraw = new int[chch.Length][];
            for (int k = 0; k < chch.Length; k++)
            {
                string[] chch1 = chch[k].Split('=');
                if (chch1.Length == 2)
                {
                    eggTypeTable.multipleLotteryDraw[k] = new int[2];
                    eggTypeTable.multipleLotteryDraw[k][0] = int.Parse(chch1[0]);
                    eggTypeTable.multipleLotteryDraw[k][1] = int.Parse(chch1[1]);
                }
            }
        }
        else if (mArr[j] == "freeDraw")
        {
            int.TryParse(sArr1[j], out eggTypeTable.freeDraw);
        }
        else if (mArr[j] == "replace")
        {
            int.TryParse(sArr1[j], out eggTypeTable.replace);
        }
        else if (mArr[j] == "newSerTime")
        {
            int.TryParse(sArr1[j], out eggTypeTable.newSerTime);
        }
        else if (mArr[j] == "limitedOpening")
        {
            // Kept as the raw cell text; no splitting is done here.
            eggTypeTable.limitedOpening = sArr1[j];
        }
        else if (mArr[j] == "cycle")
        {
            int.TryParse(sArr1[j], out eggTypeTable.cycle);
        }
        else if (mArr[j] == "previewId")
        {
            int.TryParse(sArr1[j], out eggTypeTable.previewId);
        }
        else if (mArr[j] == "cumulativeRewards")
        {
            eggTypeTable.cumulativeRewards = sArr1[j];
        }
        else if (mArr[j] == "cumulativeUpperLimit")
        {
            int.TryParse(sArr1[j], out eggTypeTable.cumulativeUpperLimit);
        }
        else if (mArr[j] == "totalPreId ")
        {
            eggTypeTable.totalPreId = sArr1[j];
        }
                 
    }
    // Add throws on a repeated ID, including two rows whose ID both fell back to 0.
    eggTypeTables.Add(eggTypeTable.ID, eggTypeTable);
}
}
/// <summary>
/// The argument is an egg type ID; null when unknown.
/// </summary>
public static EggTypeTable GetPathEggTypeTable(int taskId)
{
    EggTypeTable path = null;
    eggTypeTables.TryGetValue(taskId, out path);
    return path;
}
//21
     private  IEnumerator PathHangTable()
    {
        WWW www = new WWW(filePath21);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            InitHangTable(www.text); //这是通过www获取csv文件并解析
        }
    }
/// <summary>
/// Builds hangTables by id, with every value going through TryParse. previewID is matched only as
/// the last column, where the header name ends in the converted space.
/// </summary>
private void InitHangTable(string dat)
{
    string[] dArr = dat.Split('\n');
    string[] mArr = dArr[0].Split(',');
    for (int i = 2; i < dArr.Length; i++)
    {
        string[] sArr1 = dArr[i].Split(',');
        HangTable hangTable= new HangTable();
        for (int j = 0; j < sArr1.Length; j++)
        {
            mArr[j] = mArr[j].Replace('\r',' ');
           
            if (mArr[j] == "id")
            {
                int.TryParse(sArr1[j], out hangTable.id);
            }
            else if (mArr[j] == "mapLevel")
            {
                int.TryParse(sArr1[j], out hangTable.mapLevel);
            }
            else if (mArr[j] == "previewID ")
            {
                // The value is parsed with TryParse, so a blank or junk cell gives 0.
                int.TryParse(sArr1[j], out hangTable.previewID);
            }
        }
        // Add throws on a repeated id, so duplicated rows stop the load.
        hangTables.Add(hangTable.id, hangTable);
    }
}
/// <summary>
/// Subtracts 1000 from level, then returns the first entry in enumeration order whose mapLevel is
/// at least the result. Example: 1005 becomes 5, and with entries enumerated at mapLevel 3, 6 and 9
/// the one at 6 is returned. When nothing reaches 5, or the table has not loaded, the result is
/// null.
/// </summary>
public static HangTable GetPathHangTable(int level)
{
    level -= 1000;
    HangTable path = null;
    // The result depends on the map's enumeration order, not on which qualifying mapLevel is
    // smallest.
    foreach (var item in hangTables)
    {
        if (item.Value.mapLevel >= level)
        {
            path = item.Value;
            break;
        }
    }
    return path;
}
}
