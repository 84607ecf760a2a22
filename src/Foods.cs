/*
 * Drives five cooking stations, DFG, ZG, CG, ZhaGuo and TG. Each has its own slot images, Socket1
 * queue dictionary, harvested dictionary and flag fields. Click handlers pick a food by sprite
 * name. When Socket1 raises a station's Foodsids flag, Update calls that station's TTTTT method to
 * place the food. A one-time load at the end of Update fills the slots from Socket1.arr and starts
 * the timers. Each frame, a station whose time flag is 1 counts down to its head entry's overTime
 * and drains a fill bar. On expiry it files the entry as harvested and shifts its queue or resets.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;





public class Foods : MonoBehaviour
{
    /// <summary>
    /// Panel roots that CloseCooks hides; foods.activeSelf also gates DFGNum and the one-time
    /// GetObjcet call in Update.
    /// </summary>
    [SerializeField] GameObject dfg;
    [SerializeField] GameObject zg;
    [SerializeField] GameObject cg;
    [SerializeField] GameObject zhaguo;
    [SerializeField] GameObject tg;
    [SerializeField] GameObject foods;
    [SerializeField] GameObject socks;


    /// <summary>
    /// Looked up by name once in Start; if no object named GameDisplay exists, Find returns null
    /// and the Content lookups that follow it throw.
    /// </summary>
    private static GameObject GameDisplay;
    /// <summary>
    /// Scroll-view Content objects for the five stations' food lists, resolved in Start by fixed
    /// child paths and read by GetObjcet; being static, they are shared by every Foods instance and
    /// hold whatever was assigned last.
    /// </summary>
    public static GameObject CookDinnerDFBContent;
    public static GameObject CookDinnerZGContent;
    public static GameObject CookDinnerCGContent;
    public static GameObject CookDinnerZhaGuoContent;
    public static GameObject CookDinnerTGContent;

    /// <summary>
    /// Filled by GetObjcet with the children under each Content, in child order; whatever the
    /// Inspector held is replaced at that point.
    /// </summary>
    [SerializeField] private GameObject[] DFBrr;
    [SerializeField] private GameObject[] ZGrr;
    [SerializeField] private GameObject[] CGrr;
    [SerializeField] private GameObject[] ZhaGuorr;
    [SerializeField] private GameObject[] TGrr;

    /// <summary>
    /// Last Image found under a clicked button; its sprite name, cut at the first '(', becomes
    /// Name. It keeps its previous value if the clicked button has no child named Image.
    /// </summary>
    public Image Spriteobj;

    /// <summary>
    /// Food name from the latest pick on any list; the TTTTT methods use it for the sprite path and
    /// the ResolvingCSV.ids lookup, so a pick has to happen before the matching Foodsids flag is
    /// raised.
    /// </summary>
    private string Name;



    /// <summary>
    /// Key from ResolvingCSV.cprr whose value equals Name; with no match it keeps the earlier
    /// value, and with several matches the last one enumerated wins.
    /// </summary>
    public static int foodID;
    public static long Times;

    /// <summary>
    /// Per-station slot images: indexes 0 and 1 both show the food being cooked, index 1 is the bar
    /// whose fillAmount drains, and indexes 2 and up show queued foods. image belongs to DFG; the
    /// others belong to the station in their names.
    /// </summary>
    public UnityEngine.UI.Image[] image;
    public Image[] imageZG;
    public Image[] imageCG;
    public Image[] imageZhaGuo;
    public Image[] imageTG;


    /// <summary>
    /// Speed-up buttons, shown once a station has a food cooking and hidden when it goes back to
    /// the 闲置 sprite.
    /// </summary>
    public GameObject speedUpDFG;
    public GameObject speedUpZG;
    public GameObject speedUpCG;
    public GameObject speedUpZhaGuo;
    public GameObject speedUpTG;


    /// <summary>
    /// Slot cursor per station: 0 means empty, 1 selects the removal path in the TTTTT methods, and
    /// 2 or more is the next free slot index. After the initial load it equals the queue length
    /// plus one.
    /// </summary>
    public static int foodslocationDFG;
    public static int foodslocationZG;
    public static int foodslocationCG;
    public static int foodslocationZhaGuo;
    public static int foodslocationTG;
    private int foodslocationSK;

    System.DateTime dt1;

    /// <summary>
    /// Timer switch per station: Update runs the station's countdown block only while this is 1;
    /// the TTTTT removal path sets 2 and the reset methods set 0, and both values stop the block.
    /// </summary>
    public static int timeDFG;
    public static int timeCG;
    public static int timeZG;
    public static int timeZhaGuo;
    public static int timeTG;

    /// <summary>
    /// Set to 1 on each frame the foods panel is active and cleared only by CloseCooks.
    /// </summary>
    public static int DFGNum;
    /// <summary>
    /// Key from ResolvingCSV.ids matching Name, set when a food is placed into an empty station.
    /// </summary>
    public static int FoodsID;

    /// <summary>
    /// The Unix epoch converted to local time; adding overTime/1000 seconds to it gives a deadline
    /// on the local clock, which is then compared with DateTime.Now.
    /// </summary>
    private System.DateTime startTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));

    /// <summary>
    /// Countdown labels per station; on each frame they show the remaining TimeSpan computed on an
    /// earlier frame.
    /// </summary>
    public UnityEngine.UI.Text TimesZG;
    public UnityEngine.UI.Text TimesDFG;
    public UnityEngine.UI.Text TimesCG;
    public UnityEngine.UI.Text TimesZhaGuo;
    public UnityEngine.UI.Text TimesTG;


    /// <summary>
    /// Occupied-slot count plus one per station (NUM is ZG's, the others are named for their
    /// station), so the highest queued slot index is NUM minus 1. A value of 1 means only the food
    /// now cooking remains.
    /// </summary>
    public static int NUM;
    public static int NUMDFG;
    public static int NUMCG;
    public static int NUMZhaGuo;
    public static int NUMTG;


    /// <summary>
    /// Zero until the foods panel is first seen active; Update then calls GetObjcet and sets it to
    /// 1, so the button listeners are added once.
    /// </summary>
    private int num;

    System.DateTime dt;


    /// <summary>
    /// Remaining time per station, never negative because Duration takes the absolute value: ts1 is
    /// ZG, ts0 DFG, ts3 CG, ts4 ZhaGuo and ts5 TG.
    /// </summary>
    System.TimeSpan ts1;
    System.TimeSpan ts0;
    System.TimeSpan ts3;
    System.TimeSpan ts4;
    System.TimeSpan ts5;



    System.DateTime time;

    /// <summary>
    /// Share of the fill bar that one tick moves, 1 divided by the remaining seconds at the moment
    /// the rate is fixed; 50 seconds left gives 0.02, so about 50 ticks empty the bar.
    /// </summary>
    private float timefloata;
    private float timefloataDFG;
    private float timefloataCG;
    private float timefloataZhaGuo;
    private float timefloataTG;

    /// <summary>
    /// Speed bars that gain exactly what index 1 of the station's image array loses, so the two
    /// bars move in step.
    /// </summary>
    public Image speeddisplayDFG;
    public Image speeddisplayZG;
    public Image speeddisplayCG;
    public Image speeddisplayZhaGuo;
    public Image speeddisplayTG;

    /// <summary>
    /// Seconds collected from Time.deltaTime since the last bar tick; once one passes 1, the bar
    /// moves one step and it restarts at 0.
    /// </summary>
    float abbDFG;
    float abbZG;
    float abbCG;
    float abbZhaGuo;
    float abbTG;

    /// <summary>
    /// Harvested entries per station, keyed by a running count starting at 0; crr is ZG's and is
    /// the only one Analysis reads.
    /// </summary>
    private Dictionary<int, ListItemItem> crr = new Dictionary<int, ListItemItem>();

    private Dictionary<int, ListItemItem> dfgrr = new Dictionary<int, ListItemItem>();
    private Dictionary<int, ListItemItem> zhaguorr = new Dictionary<int, ListItemItem>();
    private Dictionary<int, ListItemItem> cgrr = new Dictionary<int, ListItemItem>();
    private Dictionary<int, ListItemItem> tgrr = new Dictionary<int, ListItemItem>();


    public GameObject FoodsSpeedOBJ;


    /// <summary>
    /// Id chosen by the SpeedFoodsUp handlers; this file only stores it, and SpeedFoodsUp5 stores
    /// 0.
    /// </summary>
    public static int SpeedID;

    /// <summary>
    /// Rate-lock flags per station (TT is DFG, TT1 ZG, TT2 CG, TT3 ZhaGuo, TT4 TG): 0 lets the rate
    /// be recomputed, 1 keeps the rate and allows one speed-up, 3 marks that speed-up as applied.
    /// </summary>
    public static int TT;
    public static int TT1;
    public static int TT2;
    public static int TT3;
    public static int TT4;

    int countType;
    int count;
    int speed;

    /// <summary>
    /// Queue key of the entry whose deadline is polled; value is ZG's. It steps up with each
    /// finished food and becomes -1 when the queue empties.
    /// </summary>
    int value;
    int valueDFG;
    int valueCG;
    int valueZhaGuo;
    int valueTG;
    int TG;


    public static int GGG;

    /// <summary>
    /// Polling switches: while 1, the station's deadline is recomputed and compared with now on
    /// every frame; expiry sets 0, and a new head entry or a speed-up sets 1 again.
    /// </summary>
    public static int ts;
    public static int ts1DFG;
    public static int ts1CG;
    public static int ts1ZhaGuo;
    public static int ts1TG;


    public static int tsDFG;
    public static int tsCG;
    public static int tsZhaGuo;
    public static int tsTG;
    /// <summary>
    /// NUM minus 1, captured on expiry and used as the slot index to clear when queued icons shift
    /// down.
    /// </summary>
    int counts;
    int countsDFG;
    int countsCG;
    int countsZhaGuo;
    int countsTG;
    /// <summary>
    /// While 0, the station's bar drains once per tick; the last finished food sets 1, and the
    /// reset method called right after sets 0 again.
    /// </summary>
    int timets;
    int timets1;
    int timets11;
    int timets111;
    int timets1111;


    /// <summary>
    /// Queue key removed when the polled deadline passes; c is ZG's, and it moves in step with
    /// value.
    /// </summary>
    int c;
    int dfG;
    int tG;
    int cG;
    int ZhaGuo;
    /// <summary>
    /// Deadline source per station: 0 reads the head entry's overTime, 1 reads Socket1.ffff. Moving
    /// on to the next entry sets it back to 0.
    /// </summary>
    public static int mm;
    public static int mmDFG;
    public static int mmCG;
    public static int mmZhaGuo;
    public static int mmTG;

    /// <summary>
    /// Result of DateTime.Compare(deadline, now): positive while time remains, 0 or negative once
    /// the deadline has passed.
    /// </summary>
    int compNum1;
    int compNum11;
    int compNum111;
    int compNum1111;
    int compNum11111;
    /// <summary>
    /// Next key for the station's harvested dictionary; the reset method zeroes it together with
    /// clearing the dictionary, so new keys restart at 0.
    /// </summary>
    int times;
    int timesDFG;
    int timezhaguo;
    int timetg;
    int timecg;


    public GameObject ZGDisplay;

    public Text textZG;
    /// <summary>
    /// Copy-once flags: the initial load sets 2, the station's countdown block then copies the list
    /// from Socket1.arr into its queue and sets 3; the reset methods do not change it.
    /// </summary>
    public static int iisbool;
    public static int iisboolDFG;
    public static int iisboolCG;
    public static int iisboolZhaGuo;
    public static int iisboolTG;



    // Start is called before the first frame update
    void Start()
    {
        // Resolves the panel roots once; GetObjcet and the TTTTT methods read these statics, so
        // Start must have run before the foods panel is first active.
        GameDisplay = GameObject.Find("GameDisplay");

        // Each path walks Foods/station/Scroll View/Viewport/Content; Transform.Find returns null
        // for a missing step, and reading gameObject from it then throws, skipping the lookups
        // after it.
        CookDinnerDFBContent = GameDisplay.transform.Find("Foods/CookDinnerDFB/Scroll View/Viewport/Content").gameObject;
        CookDinnerZGContent = GameDisplay.transform.Find("Foods/CookDinnerZG/Scroll View/Viewport/Content").gameObject;
        CookDinnerCGContent = GameDisplay.transform.Find("Foods/CookDinnerCG/Scroll View/Viewport/Content").gameObject;
        CookDinnerZhaGuoContent = GameDisplay.transform.Find("Foods/CookDinnerZhaGuo/Scroll View/Viewport/Content").gameObject;
        CookDinnerTGContent = GameDisplay.transform.Find("Foods/CookDinnerTG/Scroll View/Viewport/Content").gameObject;
    }


    //关闭当前
    public void CloseCooks()//关闭整个模块
    {
        // Closes the module: zeroes DFGNum and FingerInput's fields, hides every panel and sets
        // Socket1.vabool. Station queues, timers and slot images are not touched here.
        DFGNum = 0;
        FingerInput.num = 0;
        foods.SetActive(false);
        dfg.SetActive(false);
        zg.SetActive(false);
        cg.SetActive(false);
        zhaguo.SetActive(false);
        socks.SetActive(false);
        tg.SetActive(false);
        FingerInput.interaction = 0;
        Socket1.vabool = true;

        FingerInput.thisType = 0;
    }



    public void GetObjcet()
    {
        // Builds the five button arrays from the Content children and wires each child's Button to
        // its station's pick handler; a child with no Button makes GetComponent return null and
        // AddListener throw.
        List<GameObject> list = new List<GameObject>();
        List<GameObject> list1 = new List<GameObject>();
        List<GameObject> list2 = new List<GameObject>();
        List<GameObject> list3 = new List<GameObject>();
        List<GameObject> list4 = new List<GameObject>();




        // Example: three children under the DFG Content give a DFBrr of length 3, each one calling
        // DisPlayIDDFG when clicked.
        for (int i = 0; i < CookDinnerDFBContent.transform.childCount; i++)
        {
            list.Add(CookDinnerDFBContent.transform.GetChild(i).gameObject);
            // AddListener adds to any listeners already present, so a second GetObjcet call would
            // make every click run its handler twice; Update's num gate keeps it to one call.
            CookDinnerDFBContent.transform.GetChild(i).GetComponent<Button>().onClick.AddListener(DisPlayIDDFG);
        }
        DFBrr = list.ToArray();
        for (int j = 0; j < CookDinnerZGContent.transform.childCount; j++)
        {
            list1.Add(CookDinnerZGContent.transform.GetChild(j).gameObject);
            CookDinnerZGContent.transform.GetChild(j).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(DisPlayIDZG);
        }
        ZGrr = list1.ToArray();
        for (int j = 0; j < CookDinnerCGContent.transform.childCount; j++)
        {
            list2.Add(CookDinnerCGContent.transform.GetChild(j).gameObject);
            CookDinnerCGContent.transform.GetChild(j).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(DisPlayIDCG);
        }
        CGrr = list2.ToArray();

        for (int j = 0; j < CookDinnerZhaGuoContent.transform.childCount; j++)
        {
            list3.Add(CookDinnerZhaGuoContent.transform.GetChild(j).gameObject);
            CookDinnerZhaGuoContent.transform.GetChild(j).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(DisPlayIDZhaGuo);
        }
        ZhaGuorr = list3.ToArray();
        for (int j = 0; j < CookDinnerTGContent.transform.childCount; j++)
        {
            list4.Add(CookDinnerTGContent.transform.GetChild(j).gameObject);
            CookDinnerTGContent.transform.GetChild(j).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(DisPlayIDTG);
        }
        TGrr = list4.ToArray();
    }





    //第一个位置
    public void DisPlayIDDFG()
    {
        // Reads the clicked button from the EventSystem, finds its Image child, derives Name and
        // looks up foodID; Socket1.food is set only after all of that succeeds.
        GameObject search = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        for (int j = 0; j < search.transform.childCount; j++)
        {
            // Every child is scanned and the last one named Image wins; if none matches, Spriteobj
            // still points at the image from the previous click.
            if (search.transform.GetChild(j).name == "Image")//Image贴图初始值
            {
                Spriteobj = search.transform.GetChild(j).gameObject.GetComponent<Image>();//获取贴图
            }
        }
        // Cuts the sprite name at the first '(', so Soup(Clone) yields Soup; a name with no '('
        // makes IndexOf return -1 and Substring throw.
        Name = Spriteobj.sprite.name.Substring(0, Spriteobj.sprite.name.IndexOf("("));
        // Linear scan with no break, so the last matching key in enumeration order becomes foodID.
        foreach (var item in ResolvingCSV.cprr)
        {
            if (item.Value.Equals(Name))
            {
                foodID = item.Key;
            }

        }

        Socket1.food = 1;
    }

    /// <summary>
    /// Places or removes a DFG food while Socket1.Foodsids1 is 1; Update calls it on each such
    /// frame, and the flag is cleared at the end unless the slot limit returns early.
    /// foodslocationDFG chooses the branch.
    /// </summary>
    public void TTTTT()
    {
        if (Socket1.Foodsids1 == 1)
        {

            // Empty station: the picked food becomes the current food on slots 0 and 1, the timer
            // switch turns on, the speed-up shows and the next free slot becomes 2.
            if (foodslocationDFG == 0)
            {
                timeDFG = 1;
                // Resources.Load returns null when no sprite matches Name, and Object.Instantiate
                // then throws on null, which leaves Foodsids1 at 1 so the same request runs again
                // next frame.
                Object DFGimageObj = Resources.Load("ARTRes/精灵/食物/" + Name, typeof(Sprite));
                foreach (var item in ResolvingCSV.ids)
                {
                    if (item.Value.Equals(Name))
                    {
                        FoodsID = item.Key;
                    }
                }
                image[0].sprite = Object.Instantiate(DFGimageObj) as Sprite;

                image[1].sprite = Object.Instantiate(DFGimageObj) as Sprite;
                image[0].SetNativeSize();
                image[1].SetNativeSize();
                speedUpDFG.SetActive(true);
                foodslocationDFG = 2;
            }
            else if (foodslocationDFG == 1)
            {
                // Removal path: with one slot left the station goes back to the 闲置 sprite, both
                // bars reset and the cursor returns to 0; with more, the last queued slot is
                // blanked instead.
                if (NUMDFG == 1)
                {
                    Object DFGimageObj = Resources.Load("ARTRes/UI/主界面/闲置", typeof(Sprite));
                    speedUpDFG.SetActive(false);
                    image[1].fillAmount = 1;
                    speeddisplayDFG.fillAmount = 0;
                    image[0].sprite = Object.Instantiate(DFGimageObj) as Sprite;
                    image[1].sprite = Object.Instantiate(DFGimageObj) as Sprite;

                    image[0].SetNativeSize();
                    image[1].SetNativeSize();
                    foodslocationDFG = 0;
                }
                else if (NUMDFG > 1)
                {
                    // Example: NUMDFG 3 puts the 透明 sprite on image[3] and leaves NUMDFG at 2;
                    // timeDFG 2 stops the DFG countdown block in Update.
                    Object DFGimageObj = Resources.Load("ARTRes/UI/主界面/烹饪/透明", typeof(Sprite));
                    image[NUMDFG].sprite = Object.Instantiate(DFGimageObj) as Sprite;
                    image[NUMDFG].SetNativeSize();
                    NUMDFG--;
                    timeDFG = 2;
                }

            }
            else
            {
                // Slot limit: a cursor above cook.DFG + 1 is refused. Example: with cook.DFG 1,
                // cursor 2 fills image[2] and becomes 3, and the next request is refused. The
                // early return skips the flag reset, so Update retries on each frame while
                // Foodsids1 stays 1.
                if (foodslocationDFG > cook.DFG + 1)
                {
                    print("请解锁新的厨位");
                    return;
                }
                else
                {
                    // Appends the picked food to the next free slot and advances the cursor by
                    // one.
                    Object DFGimageObj = Resources.Load("ARTRes/精灵/食物/" + Name, typeof(Sprite));
                    image[foodslocationDFG].sprite = Object.Instantiate(DFGimageObj) as Sprite;
                    image[foodslocationDFG].SetNativeSize();
                    foodslocationDFG++;
                }
            }

        }
        // Clearing the flag ends the request, so Update stops calling this method until Socket1
        // raises it again.
        Socket1.Foodsids1 = 0;


    }

    //第二个位置
    public void DisPlayIDZG()
    {
        // Same pick steps as DisPlayIDDFG for ZG buttons, but Socket1.food is set first, so it is
        // set even when the name parsing throws.
        Socket1.food = 1;
        GameObject search = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        for (int j = 0; j < search.transform.childCount; j++)
        {
            if (search.transform.GetChild(j).name == "Image")//Image贴图初始值
            {
                Spriteobj = search.transform.GetChild(j).gameObject.GetComponent<Image>();//获取贴图
            }
        }
        Name = Spriteobj.sprite.name.Substring(0, Spriteobj.sprite.name.IndexOf("("));


        foreach (var item in ResolvingCSV.cprr)
        {
            if (item.Value.Equals(Name))
            {
                foodID = item.Key;
            }

        }
    }
    /// <summary>
    /// ZG placement driven by Socket1.Foodsids, using NUM, imageZG and cook.ZG; the cursor branches
    /// follow the same rules as TTTTT.
    /// </summary>
    public void TTTTT1()
    {
        if (Socket1.Foodsids == 1)
        {
            if (foodslocationZG == 0)
            {
                timeZG = 1;
                Object ZGimageObj = Resources.Load("ARTRes/精灵/食物/" + Name, typeof(Sprite));
                foreach (var item in ResolvingCSV.ids)
                {
                    if (item.Value.Equals(Name))
                    {
                        FoodsID = item.Key;
                    }
                }
                imageZG[0].sprite = Object.Instantiate(ZGimageObj) as Sprite;

                imageZG[1].sprite = Object.Instantiate(ZGimageObj) as Sprite;
                imageZG[0].SetNativeSize();
                imageZG[1].SetNativeSize();
                speedUpZG.SetActive(true);
                foodslocationZG = 2;
            }
            else if (foodslocationZG == 1)
            {

                // NUM is ZG's slot count: 1 empties the station, a larger value blanks
                // imageZG[NUM] and shrinks NUM by one.
                if (NUM == 1)
                {
                    Object ZGimageObj = Resources.Load("ARTRes/UI/主界面/闲置", typeof(Sprite));
                    speedUpZG.SetActive(false);
                    imageZG[1].fillAmount = 1;
                    speeddisplayZG.fillAmount = 0;
                    imageZG[0].sprite = Object.Instantiate(ZGimageObj) as Sprite;
                    imageZG[1].sprite = Object.Instantiate(ZGimageObj) as Sprite;

                    imageZG[0].SetNativeSize();
                    imageZG[1].SetNativeSize();
                    foodslocationZG = 0;
                }
                else if (NUM > 1)
                {

                    Object ZGimageObj = Resources.Load("ARTRes/UI/主界面/烹饪/透明", typeof(Sprite));
                    imageZG[NUM].sprite = Object.Instantiate(ZGimageObj) as Sprite;
                    imageZG[NUM].SetNativeSize();
                    NUM--;
                    timeZG = 2;
                }

            }
            else
            {
                // Same limit check as DFG against cook.ZG; the early return leaves
                // Socket1.Foodsids at 1.
                if (foodslocationZG > cook.ZG + 1)
                {
                    print("请解锁新的厨位");
                    return;
                }
                else
                {
                    Object ZGimageObj = Resources.Load("ARTRes/精灵/食物/" + Name, typeof(Sprite));
                    imageZG[foodslocationZG].sprite = Object.Instantiate(ZGimageObj) as Sprite;
                    imageZG[foodslocationZG].SetNativeSize();
                    foodslocationZG++;
                }
            }

        }
        Socket1.Foodsids = 0;


    }

    //第三个位置
    public void DisPlayIDCG()
    {
        // Name and foodID are shared by every station, so the latest click on any list decides
        // what the next placement on any station uses.
        Socket1.food = 1;
        GameObject search = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        for (int j = 0; j < search.transform.childCount; j++)
        {
            if (search.transform.GetChild(j).name == "Image")//Image贴图初始值
            {
                Spriteobj = search.transform.GetChild(j).gameObject.GetComponent<Image>();//获取贴图
            }
        }
        Name = Spriteobj.sprite.name.Substring(0, Spriteobj.sprite.name.IndexOf("("));
        foreach (var item in ResolvingCSV.cprr)
        {
            if (item.Value.Equals(Name))
            {
                foodID = item.Key;
            }

        }
    }
    /// <summary>
    /// CG placement driven by Socket1.Foodsids2, using NUMCG, imageCG and cook.CG with the same
    /// cursor rules.
    /// </summary>
    public void TTTTT2()
    {
        if (Socket1.Foodsids2 == 1)
        {
            if (foodslocationCG == 0)
            {
                timeCG = 1;
                Object DFGimageObj = Resources.Load("ARTRes/精灵/食物/" + Name, typeof(Sprite));
                foreach (var item in ResolvingCSV.ids)
                {
                    if (item.Value.Equals(Name))
                    {
                        FoodsID = item.Key;
                    }
                }
                imageCG[0].sprite = Object.Instantiate(DFGimageObj) as Sprite;

                imageCG[1].sprite = Object.Instantiate(DFGimageObj) as Sprite;
                imageCG[0].SetNativeSize();
                imageCG[1].SetNativeSize();
                speedUpCG.SetActive(true);
                foodslocationCG = 2;
            }
            else if (foodslocationCG == 1)
            {
                // With NUMCG 1, both current slots take the sprite loaded from ARTRes/主界面/烹饪/透明,
                // the bars reset and the cursor returns to 0.
                if (NUMCG == 1)
                {
                    Object DFGimageObj = Resources.Load("ARTRes/主界面/烹饪/透明", typeof(Sprite));
                    speedUpCG.SetActive(false);
                    imageCG[1].fillAmount = 1;
                    speeddisplayCG.fillAmount = 0;
                    imageCG[0].sprite = Object.Instantiate(DFGimageObj) as Sprite;
                    imageCG[1].sprite = Object.Instantiate(DFGimageObj) as Sprite;
                    imageCG[0].SetNativeSize();
                    imageCG[1].SetNativeSize();
                    foodslocationCG = 0;
                }
                else if (NUMCG > 1)
                {
                    Object DFGimageObj = Resources.Load("ARTRes/UI/主界面/烹饪/透明", typeof(Sprite));
                    imageCG[NUMCG].sprite = Object.Instantiate(DFGimageObj) as Sprite;
                    imageCG[NUMCG].SetNativeSize();
                    NUMCG--;
                    timeCG = 2;
                }

            }
            else
            {
                if (foodslocationCG > cook.CG + 1)
                {
                    print("请解锁新的厨位");
                    return;
                }
                else
                {
                    Object DFGimageObj = Resources.Load("ARTRes/精灵/食物/" + Name, typeof(Sprite));
                    imageCG[foodslocationCG].sprite = Object.Instantiate(DFGimageObj) as Sprite;
                    imageCG[foodslocationCG].SetNativeSize();
                    foodslocationCG++;
                }
            }

        }
        Socket1.Foodsids2 = 0;


    }

    //第四个位置
    public void DisPlayIDZhaGuo()
    {
        // ZhaGuo pick handler with the same steps as DisPlayIDZG.
        Socket1.food = 1;
        GameObject search = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        for (int j = 0; j < search.transform.childCount; j++)
        {
            if (search.transform.GetChild(j).name == "Image")//Image贴图初始值
            {
                Spriteobj = search.transform.GetChild(j).gameObject.GetComponent<Image>();//获取贴图
            }
        }
        Name = Spriteobj.sprite.name.Substring(0, Spriteobj.sprite.name.IndexOf("("));
        foreach (var item in ResolvingCSV.cprr)
        {
            if (item.Value.Equals(Name))
            {
                foodID = item.Key;
            }

        }
    }
    /// <summary>
    /// ZhaGuo placement driven by Socket1.Foodsids3, using imageZhaGuo and cook.ZhaGuo.
    /// </summary>
    public void TTTTT3()
    {
        if (Socket1.Foodsids3 == 1)
        {
            if (foodslocationZhaGuo == 0)
            {
                timeZhaGuo = 1;
                Object DFGimageObj = Resources.Load("ARTRes/精灵/食物/" + Name, typeof(Sprite));
                foreach (var item in ResolvingCSV.ids)
                {
                    if (item.Value.Equals(Name))
                    {
                        FoodsID = item.Key;
                    }
                }
                imageZhaGuo[0].sprite = Object.Instantiate(DFGimageObj) as Sprite;

                imageZhaGuo[1].sprite = Object.Instantiate(DFGimageObj) as Sprite;
                imageZhaGuo[0].SetNativeSize();
                imageZhaGuo[1].SetNativeSize();
                speedUpZhaGuo.SetActive(true);
                foodslocationZhaGuo = 2;
            }
            else if (foodslocationZhaGuo == 1)
            {
                // Cursor 1: hides the speed-up, resets both bars and puts the sprite from
                // ARTRes/主界面/烹饪/透明 into slots 0 and 1.
                Object DFGimageObj = Resources.Load("ARTRes/主界面/烹饪/透明", typeof(Sprite));
                speedUpZhaGuo.SetActive(false);
                imageZhaGuo[1].fillAmount = 1;
                speeddisplayZhaGuo.fillAmount = 0;
                imageZhaGuo[0].sprite = Object.Instantiate(DFGimageObj) as Sprite;
                imageZhaGuo[1].sprite = Object.Instantiate(DFGimageObj) as Sprite;
                imageZhaGuo[0].SetNativeSize();
                imageZhaGuo[1].SetNativeSize();
            }
            else
            {
                if (foodslocationZhaGuo > cook.ZhaGuo + 1)
                {
                    print("请解锁新的厨位");
                    return;
                }
                else
                {
                    Object DFGimageObj = Resources.Load("ARTRes/精灵/食物/" + Name, typeof(Sprite));
                    imageZhaGuo[foodslocationZhaGuo].sprite = Object.Instantiate(DFGimageObj) as Sprite;
                    imageZhaGuo[foodslocationZhaGuo].SetNativeSize();
                    foodslocationZhaGuo++;
                }
            }

        }
        Socket1.Foodsids3 = 0;


    }

    //第五个位置
    public void DisPlayIDTG()
    {
        // TG pick handler with the same steps as DisPlayIDZG.
        Socket1.food = 1;
        GameObject search = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        for (int j = 0; j < search.transform.childCount; j++)
        {
            if (search.transform.GetChild(j).name == "Image")//Image贴图初始值
            {
                Spriteobj = search.transform.GetChild(j).gameObject.GetComponent<Image>();//获取贴图
            }
        }
        Name = Spriteobj.sprite.name.Substring(0, Spriteobj.sprite.name.IndexOf("("));
        foreach (var item in ResolvingCSV.cprr)
        {
            if (item.Value.Equals(Name))
            {
                foodID = item.Key;
            }

        }
    }
    /// <summary>
    /// TG placement driven by Socket1.Foodsids4, using NUMTG, imageTG and cook.TG; each FoodsID
    /// match is also printed.
    /// </summary>
    public void TTTTT4()
    {
        if (Socket1.Foodsids4 == 1)
        {
            if (foodslocationTG == 0)
            {
                timeTG = 1;
                Object DFGimageObj = Resources.Load("ARTRes/精灵/食物/" + Name, typeof(Sprite));
                foreach (var item in ResolvingCSV.ids)
                {
                    if (item.Value.Equals(Name))
                    {
                        FoodsID = item.Key;
                        print(FoodsID);
                    }
                }
                imageTG[0].sprite = Object.Instantiate(DFGimageObj) as Sprite;

                imageTG[1].sprite = Object.Instantiate(DFGimageObj) as Sprite;
                imageTG[0].SetNativeSize();
                imageTG[1].SetNativeSize();
                speedUpTG.SetActive(true);
                foodslocationTG = 2;
            }
            else if (foodslocationTG == 1)
            {
                // Only NUMTG 1 is handled on this path, returning the station to the 闲置 sprite;
                // other values leave the slots as they are.
                if (NUMTG == 1)
                {
                    Object DFGimageObj = Resources.Load("ARTRes/UI/主界面/闲置", typeof(Sprite));
                    speedUpTG.SetActive(false);
                    imageTG[1].fillAmount = 1;
                    speeddisplayTG.fillAmount = 0;
                    imageTG[0].sprite = Object.Instantiate(DFGimageObj) as Sprite;
                    imageTG[1].sprite = Object.Instantiate(DFGimageObj) as Sprite;
                    imageTG[0].SetNativeSize();
                    imageTG[1].SetNativeSize();
                    foodslocationTG = 0;
                }
            }
            else
            {
                // Same limit check against cook.TG; the early return leaves Socket1.Foodsids4 at
                // 1.
                if (foodslocationTG > cook.TG + 1)
                {
                    print("请解锁新的厨位");
                    return;
                }
                else
                {
                    Object DFGimageObj = Resources.Load("ARTRes/精灵/食物/" + Name, typeof(Sprite));
                    imageTG[foodslocationTG].sprite = Object.Instantiate(DFGimageObj) as Sprite;
                    imageTG[foodslocationTG].SetNativeSize();
                    foodslocationTG++;
                }
            }

        }
        Socket1.Foodsids4 = 0;


    }

    //公示栏
    public void DisPlaySK()
    {
        // Picks and places in one step: derives Name and foodID like the other handlers, then
        // places the food at once without a Socket1 flag. It uses foodslocationTG as its cursor
        // and cook.TG as its limit while drawing into the image array.
        GameObject search = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        for (int j = 0; j < search.transform.childCount; j++)
        {
            if (search.transform.GetChild(j).name == "Image")//Image贴图初始值
            {
                Spriteobj = search.transform.GetChild(j).gameObject.GetComponent<Image>();//获取贴图
            }
        }
        Name = Spriteobj.sprite.name.Substring(0, Spriteobj.sprite.name.IndexOf("("));
        foreach (var item in ResolvingCSV.cprr)
        {
            if (item.Value.Equals(Name))
            {
                foodID = item.Key;
            }

        }
        // Socket1.food is set only on the two paths that place a food, not on the cursor-1 path or
        // when the limit refuses.
        if (foodslocationTG == 0)
        {
            Socket1.food = 1;
            Object DFGimageObj = Resources.Load("ARTRes/精灵/食物/" + Name, typeof(Sprite));
            image[0].sprite = Object.Instantiate(DFGimageObj) as Sprite;

            image[1].sprite = Object.Instantiate(DFGimageObj) as Sprite;
            image[0].SetNativeSize();
            image[1].SetNativeSize();
            foodslocationTG = 2;
        }
        else if (foodslocationTG == 1)
        {
            Object DFGimageObj = Resources.Load("ARTRes/主界面/烹饪/透明", typeof(Sprite));
            image[0].sprite = Object.Instantiate(DFGimageObj) as Sprite;
            image[1].sprite = Object.Instantiate(DFGimageObj) as Sprite;
            image[0].SetNativeSize();
            image[1].SetNativeSize();
        }
        else
        {
            if (foodslocationTG > cook.TG + 1)
            {
                print("请解锁新的厨位");
                return;
            }
            else
            {
                Socket1.food = 1;
                Object DFGimageObj = Resources.Load("ARTRes/精灵/食物/" + Name, typeof(Sprite));
                image[foodslocationTG].sprite = Object.Instantiate(DFGimageObj) as Sprite;
                image[foodslocationTG].SetNativeSize();
                foodslocationTG++;
            }
        }
    }

    public void FoodsSpeedUp()
    {
        FoodsSpeedOBJ.SetActive(true);
    }
    public void NoFoodsSpeedUp()
    {
        FoodsSpeedOBJ.SetActive(false);
    }

    /// <summary>
    /// Each handler stores one fixed id in SpeedID; SpeedFoodsUp5 stores 0. The countdown blocks in
    /// Update apply speed-ups from Socket1's Timecount values, not from SpeedID.
    /// </summary>
    public void SpeedFoodsUp1()
    {
        SpeedID = 13001001;
    }
    public void SpeedFoodsUp2()
    {
        SpeedID = 13001002;
    }
    public void SpeedFoodsUp3()
    {
        SpeedID = 13001003;
    }

    public void SpeedFoodsUp4()
    {
        SpeedID = 13001004;
    }
    public void SpeedFoodsUp5()
    {
        SpeedID = 0;
    }

    public void DisPlay()
    {
        ZGDisplay.SetActive(true);
    }

    /// <summary>
    /// Lists the ZG harvest: an empty crr shows the 当前无可收获食物 text; otherwise each entry's name is
    /// appended. Text is added to whatever textZG already holds, so repeated calls repeat names, in
    /// dictionary enumeration order.
    /// </summary>
    public void Analysis()
    {
        if (crr.Count == 0)
        {
            textZG.text = "当前无可收获食物";
            return;
        }
        foreach (var item in crr)
        {
            // Traversal sets ResolvingCSV.Name for the itemId as a side effect, so it has to run
            // before Name is read.
            ResolvingCSV.Traversal(item.Value.itemId);
            textZG.text += ResolvingCSV.Name;
        }
    }

    public void ResetOpenZG()
    {

        // Returns ZG to idle: zeroes its counters, flags and cursor, clears crr and Socket1.arrZG,
        // and sets timeZG 0 so the countdown block stops. iisbool stays at its value.
        ts = 0;
        mm = 0;
        compNum1 = 0;
        crr.Clear();
        times = 0;
        NUM = 0;

        // Socket1.value and Socket1.text are ZG's head-read and rate flags; zeroing them drops any
        // pending request.
        Socket1.value = 0;
        Socket1.text = 0;

        Socket1.arrZG.Clear();

        Socket1.arrZGi = 0;

        Socket1.tt = 0;
        timeZG = 0;
        value = 0;
        c = 0;
        TT1 = 0;
        foodslocationZG = 0;
        abbZG = 0;

        timets = 0;
    }
    public void ResetOpenDFG()
    {

        // DFG counterpart of ResetOpenZG: clears dfgrr and Socket1.arrDFG and zeroes the DFG
        // counters, flags and cursor; iisboolDFG is not changed.
        ts1DFG = 0;
        mmDFG = 0;
        compNum11 = 0;
        dfgrr.Clear();

        timesDFG = 0;
        NUMDFG = 0;

        Socket1.arrDFG.Clear();
        Socket1.value1 = 0;
        Socket1.text1 = 0;

        Socket1.ttdfg = 0;
        Socket1.arrDFGi = 0;
        dfG = 0;
        TT = 0;
        timeDFG = 0;
        timets1 = 0;

        foodslocationDFG = 0;
        abbDFG = 0;

        valueDFG = 0;
    }
    public void ResetOpenTG()
    {

        // TG counterpart of ResetOpenZG, clearing tgrr and Socket1.arrTG; iisboolTG is not
        // changed.
        ts1TG = 0;
        mmTG = 0;
        compNum11111 = 0;
        tgrr.Clear();

        timetg = 0;
        NUMTG = 0;

        Socket1.arrTG.Clear();
        Socket1.value1111 = 0;
        Socket1.text1111 = 0;

        Socket1.ttTG = 0;
        Socket1.arrTGi = 0;
        tG = 0;
        TT4 = 0;
        timeTG = 0;
        timets1111 = 0;

        foodslocationTG = 0;
        abbTG = 0;

        valueTG = 0;
    }
    public void ResetOpenZhaGuo()
    {

        // ZhaGuo counterpart of ResetOpenZG, clearing zhaguorr and Socket1.arrZhaGuo and zeroing
        // valueZhaGuo.
        ts1ZhaGuo = 0;
        mmZhaGuo = 0;
        compNum1111 = 0;
        zhaguorr.Clear();

        timezhaguo = 0;
        NUMZhaGuo = 0;

        Socket1.arrZhaGuo.Clear();
        Socket1.value111 = 0;
        Socket1.text111 = 0;

        Socket1.ttZhaGuo = 0;
        Socket1.arrZhaGuoi = 0;
        ZhaGuo = 0;
        TT3 = 0;
        timeZhaGuo = 0;
        timets111 = 0;

        foodslocationZhaGuo = 0;
        abbZhaGuo = 0;

        valueZhaGuo = 0;
    }
    public void ResetOpenCG()
    {

        // CG counterpart of ResetOpenZG, clearing cgrr and Socket1.arrCG; Socket1.ttCg is the CG
        // step counter.
        ts1CG = 0;
        mmCG = 0;
        compNum111 = 0;
        cgrr.Clear();

        timecg = 0;
        NUMCG = 0;

        Socket1.arrCG.Clear();
        Socket1.value11 = 0;
        Socket1.text11 = 0;

        Socket1.ttCg = 0;
        Socket1.arrCGi = 0;
        cG = 0;
        TT2 = 0;
        timeCG = 0;
        timets11 = 0;

        foodslocationCG = 0;
        abbCG = 0;

        valueCG = 0;
    }
    // Update is called once per frame
    void Update()
    {

        // Placement requests run first, one call per raised flag; each TTTTT method clears its own
        // flag unless it returns early.
        if (Socket1.Foodsids == 1)
        {
            TTTTT1();
        }

        if (Socket1.Foodsids1 == 1)
        {
            TTTTT();
        }

        if (Socket1.Foodsids2 == 1)
        {
            TTTTT2();
        }

        if (Socket1.Foodsids3 == 1)
        {
            TTTTT3();
        }

        if (Socket1.Foodsids4 == 1)
        {
            TTTTT4();
        }


        if (foods.activeSelf)
        {
            DFGNum = 1;
        }

        // Button wiring is deferred until the foods panel is first active, then done once.
        if (num == 0)
        {
            if (foods.activeSelf)
            {
                
                GetObjcet();
                
                num = 1;
            }
        }


        // ZG countdown, active while timeZG is 1. Per frame: show the last remaining time, read a
        // new head if Socket1.value is 1, fix the rate if Socket1.text is 1, poll the deadline,
        // apply a speed-up, then tick the bar.
        if (timeZG == 1)
        {

            // Shows ts1 from an earlier frame in TimeSpan's hh:mm:ss form, with a day prefix past
            // 24 hours.
            TimesZG.text = ts1.ToString();
            if (Socket1.value == 1)
            {
                // First pass after the initial load: copies Socket1.arr[10003001] into arrZG under
                // keys 0, 1, 2 and onward, and sets NUM and the cursor to the count plus one.
                // Example: 3 entries give keys 0 to 2 and NUM 4. iisbool 3 keeps the copy from
                // running twice.
                if (iisbool == 2)
                {
                    for (int j = 0; j < Socket1.arr[10003001].Count; j++)
                    {
                        Socket1.arrZG.Add(j, Socket1.arr[10003001][j]);//把信息插进去
                    }
                    Socket1.arrZGi = Socket1.arr[10003001].Count;
                    NUM = Socket1.arrZGi + 1;
                    foodslocationZG = NUM;
                    iisbool = 3;
                }

                // Reads the head entry: ts1 becomes the time left to its deadline, foodid2 takes
                // its id, and ts 1 starts polling; clearing Socket1.value makes this run once per
                // new head.
                time = System.DateTime.Now;
                // overTime is divided by 1000 before the cast, so integer division drops the
                // milliseconds: 90500 becomes 90 seconds after startTime. Passing now through
                // ToString and Parse drops its fraction of a second as well.
                ts1 = (startTime.AddSeconds((double)(Socket1.arrZG[value].overTime / 1000)).Subtract(System.DateTime.Parse(time.ToString()))).Duration();
                int compNum = System.DateTime.Compare(startTime.AddSeconds((double)(Socket1.arrZG[value].overTime / 1000)), time);//时间大说明时间没到   0 时间相同  小时间到了   第二时间div小，时间到了
                Socket1.foodid2 = Socket1.arrZG[value].id;
                Socket1.value = 0;
                ts = 1;

            }

            // Rate fix: while TT1 is 0, timefloata becomes 1 divided by ts1's seconds; TT1 1 then
            // holds that rate until a new head sets TT1 back to 0.
            if (Socket1.text == 1)
            {
                if (TT1 == 0)
                {
                    timefloata = (float)(1 / ts1.TotalSeconds);
                }
                TT1 = 1;
            }

            // Deadline poll on every frame while ts is 1; mm decides whether the deadline comes
            // from the head entry or from Socket1.ffff.
            if (ts == 1)
            {
                time = System.DateTime.Now;
                if (mm == 0)
                {
                    ts1 = (startTime.AddSeconds((double)(Socket1.arrZG[value].overTime / 1000)).Subtract(System.DateTime.Parse(time.ToString()))).Duration();
                    compNum1 = System.DateTime.Compare(startTime.AddSeconds((double)(Socket1.arrZG[value].overTime / 1000)), time);//时间大说明时间没到   0 时间相同  小时间到了   第二时间div小，时间到了
                }
                else if (mm == 1)
                {
                    print(2222);
                    // With mm 1, both the remaining time and the comparison use Socket1.ffff,
                    // converted from milliseconds to whole seconds the same way.
                    ts1 = (startTime.AddSeconds((double)(Socket1.ffff / 1000)).Subtract(System.DateTime.Parse(time.ToString()))).Duration();
                    compNum1 = System.DateTime.Compare(startTime.AddSeconds((double)(Socket1.ffff / 1000)), time);//时间大说明时间没到   0 时间相同  小时间到了   第二时间div小，时间到了
                }

                // Deadline reached: the entry under key c is filed in crr under key times and
                // removed from the queue; ts 0 stops polling until a new head is read.
                if (compNum1 <= 0)
                {
                    ts = 0;
                    crr.Add(times, Socket1.arrZG[c]);
                    times++;
                    Socket1.arrZG.Remove(c);
                    // An emptied queue sets value to -1 and c to 0; the NUM check below then
                    // decides between resetting and advancing.
                    if (Socket1.arrZG.Count == 0)
                    {
                        value = -1;
                        Socket1.arrZGi = 0;
                        c = 0;
                    }

                    counts = NUM - 1;

                    // Last food done: both slots get the 闲置 sprite, the speed-up hides, the bars
                    // reset, and ResetOpenZG zeroes the station, which also sets timeZG 0 and ends
                    // this block.
                    if (NUM == 1)
                    {
                        Object ZGimageObj = Resources.Load("ARTRes/UI/主界面/闲置", typeof(Sprite));
                        speedUpZG.SetActive(false);
                        imageZG[1].fillAmount = 1;
                        speeddisplayZG.fillAmount = 0;
                        imageZG[0].sprite = Object.Instantiate(ZGimageObj) as Sprite;
                        imageZG[1].sprite = Object.Instantiate(ZGimageObj) as Sprite;

                        imageZG[0].SetNativeSize();
                        imageZG[1].SetNativeSize();
                        Socket1.text = 3;
                        timets = 1;
                        Socket1.tt = 0;
                        Socket1.arrZGi = 0;
                        value = 0;
                        ResetOpenZG();
                    }
                    else if (NUM > 1)
                    {
                        // More foods queued: value and c step to the next key, Socket1.value 1
                        // makes the next frame read the new head, and TT1 0 with Socket1.text 1
                        // has the rate recomputed for it.
                        value++;
                        c++;
                        Socket1.tt++;
                        foodslocationZG--;
                        imageZG[1].fillAmount = 1;
                        speeddisplayZG.fillAmount = 0;
                        Socket1.value = 1;
                        TT1 = 0;
                        Socket1.text = 1;
                        // Traversal sets ResolvingCSV.icon for the new head's itemId, which names
                        // the sprite loaded into slots 0 and 1.
                        ResolvingCSV.Traversal(Socket1.arrZG[value].itemId);
                        Object ZGimageObj = Resources.Load("ARTRes/精灵/食物/" + ResolvingCSV.icon, typeof(Sprite));
                        imageZG[0].sprite = Object.Instantiate(ZGimageObj) as Sprite;
                        imageZG[1].sprite = Object.Instantiate(ZGimageObj) as Sprite;
                        imageZG[0].SetNativeSize();
                        imageZG[1].SetNativeSize();
                        mm = 0;
                        // Shifts the queued icons with counts equal to NUM minus 1 before the
                        // decrement. Example: NUM 3 gives counts 2, so imageZG[2] takes
                        // imageZG[3]'s sprite, imageZG[3] gets the 透明 sprite and NUM becomes 2.
                        if (counts == 0)
                        {
                            imageZG[counts].sprite = imageZG[counts + 2].sprite;
                            Object ZGimageObjG = Resources.Load("ARTRes/UI/主界面/烹饪/透明", typeof(Sprite));

                            imageZG[counts + 2].sprite = Object.Instantiate(ZGimageObjG) as Sprite;

                            NUM--;
                        }
                        else
                        {
                            imageZG[counts].sprite = imageZG[counts + 1].sprite;
                            Object ZGimageObjG = Resources.Load("ARTRes/UI/主界面/烹饪/透明", typeof(Sprite));

                            imageZG[counts + 1].sprite = Object.Instantiate(ZGimageObjG) as Sprite;

                            NUM--;
                        }

                    }

                }

            }

            // Speed-up: when Socket1.text is 2 and the rate is fixed, the bar jumps
            // Socket1.Timecount ticks at once. Example: Timecount 10 at rate 0.02 takes 0.2 from
            // imageZG[1] and adds 0.2 to speeddisplayZG. TT1 3 blocks a repeat and ts 1 resumes
            // polling.
            if (Socket1.text == 2)
            {
                if (TT1 == 1)
                {
                    imageZG[1].fillAmount -= (float)Socket1.Timecount * timefloata;
                    speeddisplayZG.fillAmount += (float)Socket1.Timecount * timefloata;
                    TT1 = 3;
                    ts = 1;
                }
            }


            // Per-tick drain: abbZG collects deltaTime until it passes 1, and the next frame moves
            // the bar one rate step. Because abbZG restarts at 0 without carrying the surplus,
            // ticks fall slightly more than a second apart.
            if (timets == 0)
            {
                if (abbZG > 1)
                {
                    imageZG[1].fillAmount -= timefloata;
                    speeddisplayZG.fillAmount += timefloata;
                    abbZG = 0;
                }
                else
                {
                    abbZG += Time.deltaTime;
                }
            }

        }




        // DFG countdown, the same sequence as ZG with ts0, image, NUMDFG, valueDFG and dfG, driven
        // by Socket1's value1, text1 and TimecountDFG; the list comes from Socket1.arr[10002001].
        if (timeDFG == 1)
        {
            TimesDFG.text = ts0.ToString();
            if (Socket1.value1 == 1)
            {
                if (iisboolDFG == 2)
                {
                    for (int j = 0; j < Socket1.arr[10002001].Count; j++)
                    {
                        Socket1.arrDFG.Add(j, Socket1.arr[10002001][j]);//把信息插进去
                    }
                    Socket1.arrDFGi = Socket1.arr[10002001].Count;
                    NUMDFG = Socket1.arrDFGi + 1;
                    foodslocationDFG = NUMDFG;
                    iisboolDFG = 3;
                }

                time = System.DateTime.Now;
                // Same deadline arithmetic as ZG; the DFG head's id goes to Socket1.foodid1.
                ts0 = (startTime.AddSeconds((double)(Socket1.arrDFG[valueDFG].overTime / 1000)).Subtract(System.DateTime.Parse(time.ToString()))).Duration();
                int compNum0 = System.DateTime.Compare(startTime.AddSeconds((double)(Socket1.arrDFG[valueDFG].overTime / 1000)), time);//时间大说明时间没到   0 时间相同  小时间到了   第二时间div小，时间到了
                Socket1.foodid1 = Socket1.arrDFG[valueDFG].id;
                Socket1.value1 = 0;
                ts1DFG = 1;

            }

            if (Socket1.text1 == 1)
            {
                if (TT == 0)
                {
                    // Example: 120 seconds left fixes timefloataDFG at about 0.0083, so roughly
                    // 120 ticks empty image[1].
                    timefloataDFG = (float)(1 / ts0.TotalSeconds);
                }
                TT = 1;
            }

            if (ts1DFG == 1)
            {
                time = System.DateTime.Now;
                if (mmDFG == 0)
                {
                    ts0 = (startTime.AddSeconds((double)(Socket1.arrDFG[valueDFG].overTime / 1000)).Subtract(System.DateTime.Parse(time.ToString()))).Duration();
                    compNum11 = System.DateTime.Compare(startTime.AddSeconds((double)(Socket1.arrDFG[valueDFG].overTime / 1000)), time);//时间大说明时间没到   0 时间相同  小时间到了   第二时间div小，时间到了
                }
                else if (mmDFG == 1)
                {
                    print(8888);
                    ts0 = (startTime.AddSeconds((double)(Socket1.ffff / 1000)).Subtract(System.DateTime.Parse(time.ToString()))).Duration();
                    compNum11 = System.DateTime.Compare(startTime.AddSeconds((double)(Socket1.ffff / 1000)), time);//时间大说明时间没到   0 时间相同  小时间到了   第二时间div小，时间到了
                }

                // Expiry files the entry in dfgrr under timesDFG before removing key dfG from
                // Socket1.arrDFG.
                if (compNum11 <= 0)
                {
                    dfgrr.Add(timesDFG, Socket1.arrDFG[dfG]);
                    timesDFG++;
                    ts1DFG = 0;
                    Socket1.arrDFG.Remove(dfG);
                    if (Socket1.arrDFG.Count == 0)
                    {
                        Socket1.arrDFGi = 0;
                        valueDFG = -1;
                        dfG = 0;
                    }

                    countsDFG = NUMDFG - 1;

                    // Last DFG food done: slots return to the 闲置 sprite and ResetOpenDFG sets
                    // timeDFG 0, ending this block.
                    if (NUMDFG == 1)
                    {
                        Object DFGimageObj = Resources.Load("ARTRes/UI/主界面/闲置", typeof(Sprite));
                        speedUpDFG.SetActive(false);
                        image[1].fillAmount = 1;
                        speeddisplayDFG.fillAmount = 0;
                        image[0].sprite = Object.Instantiate(DFGimageObj) as Sprite;
                        image[1].sprite = Object.Instantiate(DFGimageObj) as Sprite;

                        image[0].SetNativeSize();
                        image[1].SetNativeSize();
                        Socket1.text1 = 3;
                        timets1 = 1;
                        Socket1.ttdfg = 0;
                        Socket1.arrDFGi = 0;
                        valueDFG = 0;

                        ResetOpenDFG();
                    }
                    else if (NUMDFG > 1)
                    {
                        // Steps to the next queued DFG food; Socket1.value1 and text1 set to 1 ask
                        // for a head read and a rate recompute on the next frame.
                        valueDFG++;
                        dfG++;
                        Socket1.ttdfg++;
                        foodslocationDFG--;

                        image[1].fillAmount = 1;
                        speeddisplayDFG.fillAmount = 0;
                        Socket1.value1 = 1;
                        TT = 0;
                        Socket1.text1 = 1;
                        ResolvingCSV.Traversal(Socket1.arrDFG[valueDFG].itemId);
                        Object DFGimageObj = Resources.Load("ARTRes/精灵/食物/" + ResolvingCSV.icon, typeof(Sprite));
                        image[0].sprite = Object.Instantiate(DFGimageObj) as Sprite;
                        image[1].sprite = Object.Instantiate(DFGimageObj) as Sprite;
                        image[0].SetNativeSize();
                        image[1].SetNativeSize();
                        mmDFG = 0;

                        // Same slot shift as ZG. Example: NUMDFG 4 gives countsDFG 3, image[3]
                        // takes image[4]'s sprite, image[4] gets the 透明 sprite and NUMDFG becomes
                        // 3.
                        if (countsDFG == 0)
                        {
                            //图片赋值
                            image[countsDFG].sprite = image[countsDFG + 2].sprite;
                            Object ZGimageObjG = Resources.Load("ARTRes/UI/主界面/烹饪/透明", typeof(Sprite));

                            image[countsDFG + 2].sprite = Object.Instantiate(ZGimageObjG) as Sprite;
                            NUMDFG--;
                        }
                        else
                        {
                            image[countsDFG].sprite = image[countsDFG + 1].sprite;
                            Object ZGimageObjG = Resources.Load("ARTRes/UI/主界面/烹饪/透明", typeof(Sprite));

                            image[countsDFG + 1].sprite = Object.Instantiate(ZGimageObjG) as Sprite;
                            NUMDFG--;
                        }

                    }

                }

            }



            // DFG speed-up scales the jump by Socket1.TimecountDFG; TT 3 blocks a second jump
            // until a new head resets TT.
            if (Socket1.text1 == 2)
            {
                if (TT == 1)
                {
                    image[1].fillAmount -= (float)Socket1.TimecountDFG * timefloataDFG;
                    speeddisplayDFG.fillAmount += (float)Socket1.TimecountDFG * timefloataDFG;
                    TT = 3;
                    ts1DFG = 1;
                }
            }

            // Same per-tick drain as ZG, using abbDFG and timefloataDFG.
            if (timets1 == 0)
            {
                if (abbDFG > 1)
                {
                    image[1].fillAmount -= timefloataDFG;
                    speeddisplayDFG.fillAmount += timefloataDFG;
                    abbDFG = 0;
                }
                else
                {
                    abbDFG += Time.deltaTime;
                }
            }

        }



        // CG countdown mirroring ZG with ts3, imageCG, NUMCG, valueCG and cG; the list comes from
        // Socket1.arr[10004001] and the head id goes to Socket1.foodid3.
        if (timeCG == 1)
        {

            TimesCG.text = ts3.ToString();
            if (Socket1.value11 == 1)
            {
                if (iisboolCG == 2)
                {
                    for (int j = 0; j < Socket1.arr[10004001].Count; j++)
                    {
                        Socket1.arrCG.Add(j, Socket1.arr[10004001][j]);//把信息插进去
                    }
                    Socket1.arrCGi = Socket1.arr[10004001].Count;
                    NUMCG = Socket1.arrCGi + 1;
                    foodslocationCG = NUMCG;
                    iisboolCG = 3;
                }

                time = System.DateTime.Now;
                ts3 = (startTime.AddSeconds((double)(Socket1.arrCG[valueCG].overTime / 1000)).Subtract(System.DateTime.Parse(time.ToString()))).Duration();
                int compNum3 = System.DateTime.Compare(startTime.AddSeconds((double)(Socket1.arrCG[valueCG].overTime / 1000)), time);//时间大说明时间没到   0 时间相同  小时间到了   第二时间div小，时间到了
                Socket1.foodid3 = Socket1.arrCG[valueCG].id;
                Socket1.value11 = 0;
                ts1CG = 1;

            }

            if (Socket1.text11 == 1)
            {
                if (TT2 == 0)
                {
                    // Example: 30 seconds left gives timefloataCG about 0.033 per tick.
                    timefloataCG = (float)(1 / ts3.TotalSeconds);
                }
                TT2 = 1;
            }

            if (ts1CG == 1)
            {
                time = System.DateTime.Now;
                if (mmCG == 0)
                {
                    ts3 = (startTime.AddSeconds((double)(Socket1.arrCG[valueCG].overTime / 1000)).Subtract(System.DateTime.Parse(time.ToString()))).Duration();
                    compNum111 = System.DateTime.Compare(startTime.AddSeconds((double)(Socket1.arrCG[valueCG].overTime / 1000)), time);//时间大说明时间没到   0 时间相同  小时间到了   第二时间div小，时间到了
                }
                else if (mmCG == 1)
                {
                    ts3 = (startTime.AddSeconds((double)(Socket1.ffff / 1000)).Subtract(System.DateTime.Parse(time.ToString()))).Duration();
                    compNum111 = System.DateTime.Compare(startTime.AddSeconds((double)(Socket1.ffff / 1000)), time);//时间大说明时间没到   0 时间相同  小时间到了   第二时间div小，时间到了
                }

                // Expiry files the entry in cgrr under timecg, removes key cG, and either resets
                // CG through ResetOpenCG or moves to the next queued food.
                if (compNum111 <= 0)
                {
                    ts1CG = 0;
                    cgrr.Add(timecg, Socket1.arrCG[cG]);
                    timecg++;
                    Socket1.arrCG.Remove(cG);
                    if (Socket1.arrCG.Count == 0)
                    {
                        valueCG = -1;
                        Socket1.arrCGi = 0;
                        cG = 0;
                    }

                    countsCG = NUMCG - 1;

                    if (NUMCG == 1)
                    {
                        Object CGimageObj = Resources.Load("ARTRes/UI/主界面/闲置", typeof(Sprite));
                        speedUpCG.SetActive(false);
                        imageCG[1].fillAmount = 1;
                        speeddisplayCG.fillAmount = 0;
                        imageCG[0].sprite = Object.Instantiate(CGimageObj) as Sprite;
                        imageCG[1].sprite = Object.Instantiate(CGimageObj) as Sprite;

                        imageCG[0].SetNativeSize();
                        imageCG[1].SetNativeSize();
                        Socket1.text11 = 3;
                        timets11 = 1;
                        Socket1.ttCg = 0;
                        Socket1.arrCGi = 0;
                        valueCG = 0;

                        ResetOpenCG();
                    }
                    else if (NUMCG > 1)
                    {
                        valueCG++;
                        cG++;
                        Socket1.ttCg++;
                        foodslocationCG--;

                        imageCG[1].fillAmount = 1;
                        speeddisplayCG.fillAmount = 0;
                        Socket1.value11 = 1;
                        TT2 = 0;
                        Socket1.text11 = 1;
                        ResolvingCSV.Traversal(Socket1.arrCG[valueCG].itemId);
                        Object CGimageObj = Resources.Load("ARTRes/精灵/食物/" + ResolvingCSV.icon, typeof(Sprite));
                        imageCG[0].sprite = Object.Instantiate(CGimageObj) as Sprite;
                        imageCG[1].sprite = Object.Instantiate(CGimageObj) as Sprite;
                        imageCG[0].SetNativeSize();
                        imageCG[1].SetNativeSize();
                        mmCG = 0;

                        // Same slot shift as ZG. Example: NUMCG 2 gives countsCG 1, imageCG[1]
                        // takes imageCG[2]'s sprite, imageCG[2] is blanked and NUMCG becomes 1.
                        if (countsCG == 0)
                        {
                            //图片赋值
                            imageCG[countsCG].sprite = imageCG[countsCG + 2].sprite;
                            Object ZGimageObjG = Resources.Load("ARTRes/UI/主界面/烹饪/透明", typeof(Sprite));

                            imageCG[countsCG + 2].sprite = Object.Instantiate(ZGimageObjG) as Sprite;
                            NUMCG--;
                        }
                        else
                        {
                            imageCG[countsCG].sprite = imageCG[countsCG + 1].sprite;
                            Object ZGimageObjG = Resources.Load("ARTRes/UI/主界面/烹饪/透明", typeof(Sprite));

                            imageCG[countsCG + 1].sprite = Object.Instantiate(ZGimageObjG) as Sprite;
                            NUMCG--;
                        }

                    }

                }

            }

            // CG speed-up scales the jump by Socket1.TimecountCG.
            if (Socket1.text11 == 2)
            {
                if (TT2 == 1)
                {
                    imageCG[1].fillAmount -= (float)Socket1.TimecountCG * timefloataCG;
                    speeddisplayCG.fillAmount += (float)Socket1.TimecountCG * timefloataCG;
                    TT2 = 3;
                    ts1CG = 1;
                }
            }


            // Same per-tick drain as ZG, using abbCG and timefloataCG.
            if (timets11 == 0)
            {
                if (abbCG > 1)
                {
                    imageCG[1].fillAmount -= timefloataCG;
                    speeddisplayCG.fillAmount += timefloataCG;
                    abbCG = 0;
                }
                else
                {
                    abbCG += Time.deltaTime;
                }
            }

        }
        // ZhaGuo countdown mirroring ZG with ts4, imageZhaGuo, NUMZhaGuo, valueZhaGuo and ZhaGuo;
        // the list comes from Socket1.arr[10005001] and the head id goes to Socket1.foodid4.
        if (timeZhaGuo == 1)
        {

            TimesZhaGuo.text = ts4.ToString();
            if (Socket1.value111 == 1)
            {
                if (iisboolZhaGuo == 2)
                {
                    for (int j = 0; j < Socket1.arr[10005001].Count; j++)
                    {
                        Socket1.arrZhaGuo.Add(j, Socket1.arr[10005001][j]);//把信息插进去
                    }
                    Socket1.arrZhaGuoi = Socket1.arr[10005001].Count;
                    NUMZhaGuo = Socket1.arrZhaGuoi + 1;
                    foodslocationZhaGuo = NUMZhaGuo;
                    iisboolZhaGuo = 3;
                }

                time = System.DateTime.Now;
                ts4 = (startTime.AddSeconds((double)(Socket1.arrZhaGuo[valueZhaGuo].overTime / 1000)).Subtract(System.DateTime.Parse(time.ToString()))).Duration();
                int compNum4 = System.DateTime.Compare(startTime.AddSeconds((double)(Socket1.arrZhaGuo[valueZhaGuo].overTime / 1000)), time);//时间大说明时间没到   0 时间相同  小时间到了   第二时间div小，时间到了
                Socket1.foodid4 = Socket1.arrZhaGuo[valueZhaGuo].id;
                Socket1.value111 = 0;
                ts1ZhaGuo = 1;

            }

            if (Socket1.text111 == 1)
            {
                if (TT3 == 0)
                {
                    timefloataZhaGuo = (float)(1 / ts4.TotalSeconds);
                }
                TT3 = 1;
            }

            if (ts1ZhaGuo == 1)
            {
                time = System.DateTime.Now;
                if (mmZhaGuo == 0)
                {
                    ts4 = (startTime.AddSeconds((double)(Socket1.arrZhaGuo[valueZhaGuo].overTime / 1000)).Subtract(System.DateTime.Parse(time.ToString()))).Duration();
                    compNum1111 = System.DateTime.Compare(startTime.AddSeconds((double)(Socket1.arrZhaGuo[valueZhaGuo].overTime / 1000)), time);//时间大说明时间没到   0 时间相同  小时间到了   第二时间div小，时间到了
                }
                else if (mmZhaGuo == 1)
                {
                    ts4 = (startTime.AddSeconds((double)(Socket1.ffff / 1000)).Subtract(System.DateTime.Parse(time.ToString()))).Duration();
                    compNum1111 = System.DateTime.Compare(startTime.AddSeconds((double)(Socket1.ffff / 1000)), time);//时间大说明时间没到   0 时间相同  小时间到了   第二时间div小，时间到了
                }

                if (compNum1111 <= 0)
                {
                    ts1ZhaGuo = 0;
                    zhaguorr.Add(timezhaguo, Socket1.arrZhaGuo[ZhaGuo]);
                    timezhaguo++;
                    Socket1.arrZhaGuo.Remove(ZhaGuo);
                    if (Socket1.arrZhaGuo.Count == 0)
                    {
                        valueZhaGuo = -1;
                        Socket1.arrZhaGuoi = 0;
                        ZhaGuo = 0;
                    }

                    countsZhaGuo = NUMZhaGuo - 1;

                    // On this station's last-food path valueZhaGuo is not set here;
                    // ResetOpenZhaGuo zeroes it.
                    if (NUMZhaGuo == 1)
                    {
                        Object ZhaGuoimageObj = Resources.Load("ARTRes/UI/主界面/闲置", typeof(Sprite));
                        speedUpZhaGuo.SetActive(false);
                        imageZhaGuo[1].fillAmount = 1;
                        speeddisplayZhaGuo.fillAmount = 0;
                        imageZhaGuo[0].sprite = Object.Instantiate(ZhaGuoimageObj) as Sprite;
                        imageZhaGuo[1].sprite = Object.Instantiate(ZhaGuoimageObj) as Sprite;

                        imageZhaGuo[0].SetNativeSize();
                        imageZhaGuo[1].SetNativeSize();
                        Socket1.text111 = 3;
                        timets111 = 1;
                        Socket1.ttZhaGuo = 0;
                        Socket1.arrZhaGuoi = 0;

                        ResetOpenZhaGuo();
                    }
                    else if (NUMZhaGuo > 1)
                    {
                        // valueZhaGuo is incremented after the flags rather than first, which
                        // still points it at the next key before the icon is read.
                        ZhaGuo++;
                        Socket1.ttZhaGuo++;
                        foodslocationZhaGuo--;

                        imageZhaGuo[1].fillAmount = 1;
                        speeddisplayZhaGuo.fillAmount = 0;
                        Socket1.value111 = 1;
                        TT3 = 0;
                        Socket1.text111 = 1;
                        valueZhaGuo++;
                        print(Socket1.arrZhaGuo[valueZhaGuo].itemId);
                        ResolvingCSV.Traversal(Socket1.arrZhaGuo[valueZhaGuo].itemId);
                        Object ZhaGuoimageObj = Resources.Load("ARTRes/精灵/食物/" + ResolvingCSV.icon, typeof(Sprite));
                        imageZhaGuo[0].sprite = Object.Instantiate(ZhaGuoimageObj) as Sprite;
                        imageZhaGuo[1].sprite = Object.Instantiate(ZhaGuoimageObj) as Sprite;
                        imageZhaGuo[0].SetNativeSize();
                        imageZhaGuo[1].SetNativeSize();
                        mmZhaGuo = 0;

                        // Same slot shift as ZG, with countsZhaGuo equal to NUMZhaGuo minus 1.
                        if (countsZhaGuo == 0)
                        {
                            imageZhaGuo[countsZhaGuo].sprite = imageZhaGuo[countsZhaGuo + 2].sprite;
                            Object ZGimageObjG = Resources.Load("ARTRes/UI/主界面/烹饪/透明", typeof(Sprite));

                            imageZhaGuo[countsZhaGuo + 2].sprite = Object.Instantiate(ZGimageObjG) as Sprite;
                            NUMZhaGuo--;
                        }
                        else
                        {
                            imageZhaGuo[countsZhaGuo].sprite = imageZhaGuo[countsZhaGuo + 1].sprite;
                            Object ZGimageObjG = Resources.Load("ARTRes/UI/主界面/烹饪/透明", typeof(Sprite));

                            imageZhaGuo[countsZhaGuo + 1].sprite = Object.Instantiate(ZGimageObjG) as Sprite;
                            NUMZhaGuo--;
                        }

                    }

                }

            }

            // ZhaGuo speed-up scales the jump by Socket1.TimecountZhaGuo.
            if (Socket1.text111 == 2)
            {
                if (TT3 == 1)
                {
                    imageZhaGuo[1].fillAmount -= (float)Socket1.TimecountZhaGuo * timefloataZhaGuo;
                    speeddisplayZhaGuo.fillAmount += (float)Socket1.TimecountZhaGuo * timefloataZhaGuo;
                    TT3 = 3;
                    ts1ZhaGuo = 1;
                }
            }


            // Same per-tick drain as ZG, using abbZhaGuo and timefloataZhaGuo.
            if (timets111 == 0)
            {
                if (abbZhaGuo > 1)
                {
                    imageZhaGuo[1].fillAmount -= timefloataZhaGuo;
                    speeddisplayZhaGuo.fillAmount += timefloataZhaGuo;
                    abbZhaGuo = 0;
                }
                else
                {
                    abbZhaGuo += Time.deltaTime;
                }
            }

        }
        // TG countdown mirroring ZG with ts5, imageTG, NUMTG, valueTG and tG; the list comes from
        // Socket1.arr[10006001] and the head id goes to Socket1.foodid5.
        if (timeTG == 1)
        {

            TimesTG.text = ts5.ToString();
            if (Socket1.value1111 == 1)
            {
                if (iisboolTG == 2)
                {
                    for (int j = 0; j < Socket1.arr[10006001].Count; j++)
                    {
                        Socket1.arrTG.Add(j, Socket1.arr[10006001][j]);//把信息插进去
                    }
                    Socket1.arrTGi = Socket1.arr[10006001].Count;
                    NUMTG = Socket1.arrTGi + 1;
                    foodslocationTG = NUMTG;
                    iisboolTG = 3;
                }

                time = System.DateTime.Now;
                ts5 = (startTime.AddSeconds((double)(Socket1.arrTG[valueTG].overTime / 1000)).Subtract(System.DateTime.Parse(time.ToString()))).Duration();
                int compNum5 = System.DateTime.Compare(startTime.AddSeconds((double)(Socket1.arrTG[valueTG].overTime / 1000)), time);//时间大说明时间没到   0 时间相同  小时间到了   第二时间div小，时间到了
                Socket1.foodid5 = Socket1.arrTG[valueTG].id;
                Socket1.value1111 = 0;
                ts1TG = 1;

            }

            if (Socket1.text1111 == 1)
            {
                if (TT4 == 0)
                {
                    timefloataTG = (float)(1 / ts5.TotalSeconds);
                }
                TT4 = 1;
            }

            if (ts1TG == 1)
            {
                time = System.DateTime.Now;
                if (mmTG == 0)
                {
                    ts5 = (startTime.AddSeconds((double)(Socket1.arrTG[valueTG].overTime / 1000)).Subtract(System.DateTime.Parse(time.ToString()))).Duration();
                    compNum11111 = System.DateTime.Compare(startTime.AddSeconds((double)(Socket1.arrTG[valueTG].overTime / 1000)), time);//时间大说明时间没到   0 时间相同  小时间到了   第二时间div小，时间到了
                }
                else if (mmTG == 1)
                {
                    ts5 = (startTime.AddSeconds((double)(Socket1.ffff / 1000)).Subtract(System.DateTime.Parse(time.ToString()))).Duration();
                    compNum11111 = System.DateTime.Compare(startTime.AddSeconds((double)(Socket1.ffff / 1000)), time);//时间大说明时间没到   0 时间相同  小时间到了   第二时间div小，时间到了
                }

                // Expiry files the entry in tgrr under timetg and removes key tG before either
                // resetting TG or advancing.
                if (compNum11111 <= 0)
                {
                    ts1TG = 0;
                    tgrr.Add(timetg, Socket1.arrTG[tG]);
                    timetg++;
                    Socket1.arrTG.Remove(tG);
                    if (Socket1.arrTG.Count == 0)
                    {
                        valueTG = -1;
                        Socket1.arrTGi = 0;
                        tG = 0;
                    }

                    countsTG = NUMTG - 1;

                    if (NUMTG == 1)
                    {
                        Object TGimageObj = Resources.Load("ARTRes/UI/主界面/闲置", typeof(Sprite));
                        speedUpTG.SetActive(false);
                        imageTG[1].fillAmount = 1;
                        speeddisplayTG.fillAmount = 0;
                        imageTG[0].sprite = Object.Instantiate(TGimageObj) as Sprite;
                        imageTG[1].sprite = Object.Instantiate(TGimageObj) as Sprite;

                        imageTG[0].SetNativeSize();
                        imageTG[1].SetNativeSize();
                        Socket1.text1111 = 3;
                        timets1111 = 1;
                        Socket1.ttTG = 0;
                        Socket1.arrTGi = 0;
                        valueTG = 0;

                        ResetOpenTG();
                    }
                    else if (NUMTG > 1)
                    {
                        // As with ZhaGuo, valueTG is incremented after the flags, just before the
                        // next head's itemId is read.
                        tG++;
                        Socket1.ttTG++;
                        foodslocationTG--;

                        imageTG[1].fillAmount = 1;
                        speeddisplayTG.fillAmount = 0;
                        Socket1.value1111 = 1;
                        TT4 = 0;
                        Socket1.text1111 = 1;
                        valueTG++;
                        ResolvingCSV.Traversal(Socket1.arrTG[valueTG].itemId);
                        Object TGimageObj = Resources.Load("ARTRes/精灵/食物/" + ResolvingCSV.icon, typeof(Sprite));
                        imageTG[0].sprite = Object.Instantiate(TGimageObj) as Sprite;
                        imageTG[1].sprite = Object.Instantiate(TGimageObj) as Sprite;
                        imageTG[0].SetNativeSize();
                        imageTG[1].SetNativeSize();
                        mmTG = 0;

                        // Same slot shift as ZG. Example: NUMTG 3 gives countsTG 2, imageTG[2]
                        // takes imageTG[3]'s sprite, imageTG[3] is blanked and NUMTG becomes 2.
                        if (countsTG == 0)
                        {
                            //图片赋值
                            imageTG[countsTG].sprite = imageTG[countsTG + 2].sprite;
                            Object ZGimageObjG = Resources.Load("ARTRes/UI/主界面/烹饪/透明", typeof(Sprite));

                            imageTG[countsTG + 2].sprite = Object.Instantiate(ZGimageObjG) as Sprite;
                            NUMTG--;
                        }
                        else
                        {
                            imageTG[countsTG].sprite = imageTG[countsTG + 1].sprite;
                            Object ZGimageObjG = Resources.Load("ARTRes/UI/主界面/烹饪/透明", typeof(Sprite));

                            imageTG[countsTG + 1].sprite = Object.Instantiate(ZGimageObjG) as Sprite;
                            NUMTG--;
                        }

                    }

                }

            }

            // TG speed-up scales the jump by Socket1.TimecountTG.
            if (Socket1.text1111 == 2)
            {
                if (TT4 == 1)
                {
                    imageTG[1].fillAmount -= (float)Socket1.TimecountTG * timefloataTG;
                    speeddisplayTG.fillAmount += (float)Socket1.TimecountTG * timefloataTG;
                    TT4 = 3;
                    ts1TG = 1;
                }
            }

            // Same per-tick drain as ZG, using abbTG and timefloataTG.
            if (timets1111 == 0)
            {
                if (abbTG > 1)
                {
                    imageTG[1].fillAmount -= timefloataTG;
                    speeddisplayTG.fillAmount += timefloataTG;
                    abbTG = 0;
                }
                else
                {
                    abbTG += Time.deltaTime;
                }
            }

        }
        // One-time load of all stations from Socket1.arr while Socket1.FoodsInt is 1. An empty arr
        // returns from Update without changing FoodsInt, so the load is tried again next frame.
        if (Socket1.FoodsInt == 1)
        {
            if (Socket1.arr.Count == 0)
            {
                return;
            }

            // Each station loads in its own try block: any exception, such as a failed key lookup
            // or a slot index past the image array's end, is discarded by the empty catch, and the
            // next station still loads.
            try
            {
                for (int i = 0; i < Socket1.arr[10002001].Count; i++)
                {
                    ResolvingCSV.Traversal(Socket1.arr[10002001][i].itemId);
                    // The first entry becomes the current food: its icon fills slots 0 and 1, the
                    // speed-up shows, timeDFG 1 starts the countdown, value1 and text1 request a
                    // head read and rate fix, and iisboolDFG 2 asks for the one-time copy.
                    if (i == 0)
                    {
                        // A local startTime with the same value as the field is declared here; dt
                        // receives the first entry's deadline from it.
                        System.DateTime startTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
                        dt = startTime.AddSeconds((double)(Socket1.arr[10002001][0].overTime / 1000));

                        Object DFGik2Obj = Resources.Load("ARTRes/精灵/食物/" + ResolvingCSV.icon, typeof(Sprite));
                        image[0].sprite = Object.Instantiate(DFGik2Obj) as Sprite;
                        image[1].sprite = Object.Instantiate(DFGik2Obj) as Sprite;
                        image[0].SetNativeSize();
                        image[1].SetNativeSize();
                        speedUpDFG.SetActive(true);

                        long ssds = Socket1.arr[10002001][0].overTime;//结束时间

                        timeDFG = 1;
                        Socket1.value1 = 1;
                        Socket1.text1 = 1;
                        TT = 0;
                        iisboolDFG = 2;

                    }
                    else
                    {
                        // Later entries go to slot i + 1, so entry 1 lands in image[2] and entry 2
                        // in image[3], the layout the NUMDFG shift assumes.
                        Object DFGik1Obj = Resources.Load("ARTRes/精灵/食物/" + ResolvingCSV.icon, typeof(Sprite));
                        image[i + 1].sprite = Object.Instantiate(DFGik1Obj) as Sprite;
                        image[i + 1].SetNativeSize();
                    }
                }
            }
            catch
            {

            }

            try
            {
                // ZG load with the same steps, using imageZG, timeZG, Socket1.value and text, and
                // iisbool.
                for (int i = 0; i < Socket1.arr[10003001].Count; i++)
                {
                    ResolvingCSV.Traversal(Socket1.arr[10003001][i].itemId);
                    if (i == 0)
                    {
                        System.DateTime startTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
                        dt = startTime.AddSeconds((double)(Socket1.arr[10003001][0].overTime / 1000));

                        Object ZGik1Obj = Resources.Load("ARTRes/精灵/食物/" + ResolvingCSV.icon, typeof(Sprite));
                        imageZG[0].sprite = Object.Instantiate(ZGik1Obj) as Sprite;
                        imageZG[1].sprite = Object.Instantiate(ZGik1Obj) as Sprite;
                        imageZG[0].SetNativeSize();
                        imageZG[1].SetNativeSize();
                        speedUpZG.SetActive(true);
                        timeZG = 1;
                        Socket1.value = 1;
                        Socket1.text = 1;
                        TT1 = 0;
                        long ssds = Socket1.arr[10003001][0].overTime;//结束时间

                        iisbool = 2;

                    }
                    else
                    {
                        Object ZGik2Obj = Resources.Load("ARTRes/精灵/食物/" + ResolvingCSV.icon, typeof(Sprite));
                        imageZG[i + 1].sprite = Object.Instantiate(ZGik2Obj) as Sprite;
                        imageZG[i + 1].SetNativeSize();
                    }
                }
            }
            catch
            {

            }

            try
            {
                // CG load with the same steps; it shows speedUpZG as well as speedUpCG and does
                // not set dt.
                for (int i = 0; i < Socket1.arr[10004001].Count; i++)
                {
                    ResolvingCSV.Traversal(Socket1.arr[10004001][i].itemId);
                    if (i == 0)
                    {
                        Object CGik2Obj = Resources.Load("ARTRes/精灵/食物/" + ResolvingCSV.icon, typeof(Sprite));
                        imageCG[0].sprite = Object.Instantiate(CGik2Obj) as Sprite;
                        imageCG[1].sprite = Object.Instantiate(CGik2Obj) as Sprite;
                        imageCG[0].SetNativeSize();
                        imageCG[1].SetNativeSize();
                        speedUpCG.SetActive(true);

                        iisboolCG = 2;

                        speedUpZG.SetActive(true);

                        timeCG = 1;
                        Socket1.value11 = 1;
                        Socket1.text11 = 1;
                        TT2 = 0;

                    }
                    else
                    {
                        Object CGik1Obj = Resources.Load("ARTRes/精灵/食物/" + ResolvingCSV.icon, typeof(Sprite));
                        imageCG[i + 1].sprite = Object.Instantiate(CGik1Obj) as Sprite;
                        imageCG[i + 1].SetNativeSize();
                    }
                }
            }
            catch
            {

            }

            try
            {
                // ZhaGuo load with the same steps, using imageZhaGuo and Socket1's value111 and
                // text111.
                for (int i = 0; i < Socket1.arr[10005001].Count; i++)
                {
                    ResolvingCSV.Traversal(Socket1.arr[10005001][i].itemId);
                    if (i == 0)
                    {
                        Object ZhaGuoik2Obj = Resources.Load("ARTRes/精灵/食物/" + ResolvingCSV.icon, typeof(Sprite));
                        imageZhaGuo[0].sprite = Object.Instantiate(ZhaGuoik2Obj) as Sprite;
                        imageZhaGuo[1].sprite = Object.Instantiate(ZhaGuoik2Obj) as Sprite;
                        imageZhaGuo[0].SetNativeSize();
                        imageZhaGuo[1].SetNativeSize();
                        speedUpZhaGuo.SetActive(true);

                        iisboolZhaGuo = 2;

                        timeZhaGuo = 1;
                        Socket1.value111 = 1;
                        Socket1.text111 = 1;
                        TT3 = 0;

                    }
                    else
                    {
                        Object ZhaGuoik1Obj = Resources.Load("ARTRes/精灵/食物/" + ResolvingCSV.icon, typeof(Sprite));
                        imageZhaGuo[i + 1].sprite = Object.Instantiate(ZhaGuoik1Obj) as Sprite;
                        imageZhaGuo[i + 1].SetNativeSize();
                    }
                }
            }
            catch
            {

            }

            try
            {
                // TG load with the same steps, using imageTG and Socket1's value1111 and text1111.
                for (int i = 0; i < Socket1.arr[10006001].Count; i++)
                {
                    ResolvingCSV.Traversal(Socket1.arr[10006001][i].itemId);
                    if (i == 0)
                    {
                        Object tgik2Obj = Resources.Load("ARTRes/精灵/食物/" + ResolvingCSV.icon, typeof(Sprite));
                        imageTG[0].sprite = Object.Instantiate(tgik2Obj) as Sprite;
                        imageTG[1].sprite = Object.Instantiate(tgik2Obj) as Sprite;
                        imageTG[0].SetNativeSize();
                        imageTG[1].SetNativeSize();
                        speedUpTG.SetActive(true);

                        iisboolTG = 2;

                        timeTG = 1;
                        Socket1.value1111 = 1;
                        Socket1.text1111 = 1;
                        TT4 = 0;

                    }
                    else
                    {
                        Object TGik1Obj = Resources.Load("ARTRes/精灵/食物/" + ResolvingCSV.icon, typeof(Sprite));
                        imageTG[i + 1].sprite = Object.Instantiate(TGik1Obj) as Sprite;
                        imageTG[i + 1].SetNativeSize();
                    }
                }
            }
            catch
            {

            }


            // Marks the load done, so later frames skip this block even when some stations threw
            // during it.
            Socket1.FoodsInt = 2;
        }
    }

}
