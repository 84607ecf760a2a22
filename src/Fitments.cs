/*
 * Runs a furnishing panel with six tabs, where each tab button highlights itself and shows only
 * its own scroll view of item buttons. Once the panel first becomes active, Update wires every
 * item button to a handler. Clicking an item reads the item's child labels and then either
 * instantiates a prefab from Resources at the camera position or swaps the sprite of the frame,
 * wallpaper or door object in place, keeping the earlier sprite so it can be put back. The preview
 * lives in the static ThisGame and the kind of change in Open, which Close, Save, AcceptObj and
 * Rotate read later. Much of the flow is coordinated through static flags on Socket1, FingerInput
 * and Foods, and count lets only one OpenConfirm preview open until a close path resets it.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Fitments : MonoBehaviour
{
    /// <summary>
    /// Grey tint for unselected tab buttons; col is the plain white tint for the selected one.
    /// </summary>
    Color32 nocol = new Color32(179, 179, 179, 255);
    Color32 col = new Color32(255, 255, 255, 255);

    /// <summary>
    /// Local X positions for tab buttons: unselected tabs sit at x and the selected tab at X, 50
    /// units further along (136.8 − 86.8 = 50).
    /// </summary>
    float x = 86.8f;
    float X = 136.8f;

    /// <summary>
    /// The six tab buttons. Each Display method tints and positions all six and shows the scroll
    /// view paired with the chosen tab.
    /// </summary>
    [SerializeField] GameObject kitchen;
    [SerializeField] GameObject furniture;
    [SerializeField] GameObject alreadybe;
    [SerializeField] GameObject floor;
    [SerializeField] GameObject wallpaper;
    [SerializeField] GameObject doormat;


    [SerializeField] GameObject MainCamera;

    /// <summary>
    /// Item containers are resolved by path in Start. Their children are the item buttons that
    /// GetObjcet collects and wires, so Start must run before GetObjcet.
    /// </summary>
    GameObject GameDisplay;
    GameObject AlReadyBeContent;
    GameObject KitchenContent;
    GameObject FurnitureContent;
    GameObject WallpaperContent;
    GameObject FloorContent;
    GameObject DoormatContent;
    /// <summary>
    /// During a preview, shadow is shown and the Fitment panel is hidden. Close, AcceptObj and both
    /// resolved branches of DisplayAlreadyOwnedFurniture reverse that.
    /// </summary>
    public GameObject shadow;
    public GameObject Fitment;
    public Image Spriteobj;
    /// <summary>
    /// The object currently being previewed: either a fresh prefab instance or one of frameobj,
    /// wallpaperobj or Doorobj. It is static, so every instance shares it.
    /// </summary>
    public static GameObject ThisGame;
    public Text pricetext;
    /// <summary>
    /// Read from the selected item's "rotate" label, or forced to 1 for Types 6 to 8. RotateObj
    /// hides Rotateobj while it is 1.
    /// </summary>
    public int rotate;
    /// <summary>
    /// ID and Type are static and keep the values of the last item whose labels were read. Type
    /// picks the branch in Openalready and the revert path in DisplayAlreadyOwnedFurniture.
    /// </summary>
    public static int ID;
    public static int Type;
    /// <summary>
    /// Sprite sequences that Rotate steps through, indexed by the per-name counters declared above
    /// Rotate.
    /// </summary>
    public Sprite[] Rotategame;
    public Sprite[] Rotategame1;
    public Sprite[] Rotategame2;
    public Sprite[] Rotategame3;
    public GameObject Rotateobj;
    private string Prictext;
    public GameObject GameObjectlist;
    /// <summary>
    /// Set to 1 when OpenConfirm opens a preview and back to 0 when DisplayAlreadyOwnedFurniture
    /// resolves it.
    /// </summary>
    public static int positionGame;
    /// <summary>
    /// Scroll view roots. The Display methods pair AlSV with alreadybe, FTSV with furniture, KTSV
    /// with kitchen, WPSV with wallpaper, FRSV with floor and DMSV with doormat.
    /// </summary>
    public GameObject AlSV;
    public GameObject FTSV;
    public GameObject KTSV;
    public GameObject WPSV;
    public GameObject FRSV;
    public GameObject DMSV;

    /// <summary>
    /// Saved sprites that Close restores: sprederer for frameobj (Open 3), sprederer1 for
    /// wallpaperobj (Open 2) and sprederer2 for Doorobj (Open 1).
    /// </summary>
    private Sprite sprederer;
    private Sprite sprederer1;
    private Sprite sprederer2;
    private Image a;
    [SerializeField] private Scrollbar kitchenBar;
    [SerializeField] private Scrollbar FurnitureBar;
    [SerializeField] private Scrollbar AlreadyBeBar;
    /// <summary>
    /// GetObjcet fills these with the item buttons of each container: arr furniture, crr kitchen,
    /// frr doormat, krr floor, lrr wallpaper and wrr alreadybe.
    /// </summary>
    [SerializeField] private GameObject[] arr;
    [SerializeField] private GameObject[] crr;
    [SerializeField] private GameObject[] frr;
    [SerializeField] private GameObject[] krr;
    [SerializeField] private GameObject[] lrr;
    [SerializeField] private GameObject[] wrr;
    public static string Name;
    public static int Fitmentsing;
    public static int typevalue;
    /// <summary>
    /// OpenConfirm proceeds only while this is 1 and sets it to 2 after opening, so further
    /// furniture or kitchen clicks are ignored until Close, AcceptObj or Save sets it back to 1.
    /// </summary>
    int count;
    public GameObject Doorobj;
    public GameObject wallpaperobj;
    public GameObject frameobj;
    public Transform Positicon;
    /// <summary>
    /// Records what the current preview changed, for Close to undo.
    /// </summary>
    public static int Open;
    public GameObject accept;
    /// <summary>
    /// The sprite on the edited scene object just before the latest swap.
    /// DisplayAlreadyOwnedFurniture puts it back when Socket1.Yes is 0.
    /// </summary>
    private Sprite sprobj;

    void Start()
    {
        // GameObject.Find returns null if no active object has this name, and transform.Find
        // returns null for a missing path. Either case makes the .gameObject access throw, so the
        // hierarchy paths below must match the scene exactly.
        GameDisplay = GameObject.Find("GameDisplay");
        AlReadyBeContent = GameDisplay.transform.Find("Fitment/label page/alreadybeScroll View/Viewport/Content").gameObject;
        KitchenContent = GameDisplay.transform.Find("Fitment/label page/kitchenScroll View/Viewport/Content").gameObject;
        FurnitureContent = GameDisplay.transform.Find("Fitment/label page/functionScroll View/Viewport/Content").gameObject;
        WallpaperContent = GameDisplay.transform.Find("Fitment/label page/wallpaperScroll View/Viewport/Content").gameObject;
        FloorContent = GameDisplay.transform.Find("Fitment/label page/floorScroll View/Viewport/Content").gameObject;
        DoormatContent = GameDisplay.transform.Find("Fitment/label page/door mat Scroll View/Viewport/Content").gameObject;
    }

    /// <summary>
    /// Each tab method follows the same pattern: white tint and X for the chosen tab, grey tint and
    /// x for the other five, then only the paired scroll view active. This one selects kitchen and
    /// KTSV.
    /// </summary>
    public void kitchenDisplay()
    {
        kitchen.GetComponent<Image>().color = col;
        kitchen.transform.localPosition = new Vector3(X, kitchen.transform.localPosition.y, kitchen.transform.localPosition.z);

        alreadybe.GetComponent<Image>().color = nocol;
        alreadybe.transform.localPosition = new Vector3(x, alreadybe.transform.localPosition.y, alreadybe.transform.localPosition.z);

        furniture.GetComponent<Image>().color = nocol;
        furniture.transform.localPosition = new Vector3(x, furniture.transform.localPosition.y, furniture.transform.localPosition.z);

        floor.GetComponent<Image>().color = nocol;
        floor.transform.localPosition = new Vector3(x, floor.transform.localPosition.y, floor.transform.localPosition.z);

        wallpaper.GetComponent<Image>().color = nocol;
        wallpaper.transform.localPosition = new Vector3(x, wallpaper.transform.localPosition.y, wallpaper.transform.localPosition.z);

        doormat.GetComponent<Image>().color = nocol;
        doormat.transform.localPosition = new Vector3(x, doormat.transform.localPosition.y, doormat.transform.localPosition.z);

        AlSV.SetActive(false);
        FTSV.SetActive(false);
        KTSV.SetActive(true);
        WPSV.SetActive(false);
        FRSV.SetActive(false);
        DMSV.SetActive(false);
    }




    /// <summary>
    /// Selects the furniture tab and shows FTSV.
    /// </summary>
    public void FurnitureDisplay()
    {
        kitchen.GetComponent<Image>().color = nocol;
        kitchen.transform.localPosition = new Vector3(x, kitchen.transform.localPosition.y, kitchen.transform.localPosition.z);

        alreadybe.GetComponent<Image>().color = nocol;
        alreadybe.transform.localPosition = new Vector3(x, alreadybe.transform.localPosition.y, alreadybe.transform.localPosition.z);

        furniture.GetComponent<Image>().color = col;
        furniture.transform.localPosition = new Vector3(X, furniture.transform.localPosition.y, furniture.transform.localPosition.z);

        floor.GetComponent<Image>().color = nocol;
        floor.transform.localPosition = new Vector3(x, floor.transform.localPosition.y, floor.transform.localPosition.z);

        wallpaper.GetComponent<Image>().color = nocol;
        wallpaper.transform.localPosition = new Vector3(x, wallpaper.transform.localPosition.y, wallpaper.transform.localPosition.z);

        doormat.GetComponent<Image>().color = nocol;
        doormat.transform.localPosition = new Vector3(x, doormat.transform.localPosition.y, doormat.transform.localPosition.z);

        AlSV.SetActive(false);
        FTSV.SetActive(true);
        KTSV.SetActive(false);
        WPSV.SetActive(false);
        FRSV.SetActive(false);
        DMSV.SetActive(false);
    }



    /// <summary>
    /// Selects the alreadybe tab and shows AlSV.
    /// </summary>
    public void AlreadyBe()
    {
        kitchen.GetComponent<Image>().color = nocol;
        kitchen.transform.localPosition = new Vector3(x, kitchen.transform.localPosition.y, kitchen.transform.localPosition.z);

        alreadybe.GetComponent<Image>().color = col;
        alreadybe.transform.localPosition = new Vector3(X, alreadybe.transform.localPosition.y, alreadybe.transform.localPosition.z);

        furniture.GetComponent<Image>().color = nocol;
        furniture.transform.localPosition = new Vector3(x, furniture.transform.localPosition.y, furniture.transform.localPosition.z);

        floor.GetComponent<Image>().color = nocol;
        floor.transform.localPosition = new Vector3(x, floor.transform.localPosition.y, floor.transform.localPosition.z);

        wallpaper.GetComponent<Image>().color = nocol;
        wallpaper.transform.localPosition = new Vector3(x, wallpaper.transform.localPosition.y, wallpaper.transform.localPosition.z);

        doormat.GetComponent<Image>().color = nocol;
        doormat.transform.localPosition = new Vector3(x, doormat.transform.localPosition.y, doormat.transform.localPosition.z);

        AlSV.SetActive(true);
        FTSV.SetActive(false);
        KTSV.SetActive(false);
        WPSV.SetActive(false);
        FRSV.SetActive(false);
        DMSV.SetActive(false);
    }



    /// <summary>
    /// Selects the wallpaper tab and shows WPSV.
    /// </summary>
    public void WallpaperDisPlay()
    {
        kitchen.GetComponent<Image>().color = nocol;
        kitchen.transform.localPosition = new Vector3(x, kitchen.transform.localPosition.y, kitchen.transform.localPosition.z);

        alreadybe.GetComponent<Image>().color = nocol;
        alreadybe.transform.localPosition = new Vector3(x, alreadybe.transform.localPosition.y, alreadybe.transform.localPosition.z);

        furniture.GetComponent<Image>().color = nocol;
        furniture.transform.localPosition = new Vector3(x, furniture.transform.localPosition.y, furniture.transform.localPosition.z);

        floor.GetComponent<Image>().color = nocol;
        floor.transform.localPosition = new Vector3(x, floor.transform.localPosition.y, floor.transform.localPosition.z);

        wallpaper.GetComponent<Image>().color = col;
        wallpaper.transform.localPosition = new Vector3(X, wallpaper.transform.localPosition.y, wallpaper.transform.localPosition.z);

        doormat.GetComponent<Image>().color = nocol;
        doormat.transform.localPosition = new Vector3(x, doormat.transform.localPosition.y, doormat.transform.localPosition.z);

        AlSV.SetActive(false);
        FTSV.SetActive(false);
        KTSV.SetActive(false);
        WPSV.SetActive(true);
        FRSV.SetActive(false);
        DMSV.SetActive(false);
    }


    /// <summary>
    /// Selects the floor tab and shows FRSV.
    /// </summary>
    public void FloorDisplay()
    {
        kitchen.GetComponent<Image>().color = nocol;
        kitchen.transform.localPosition = new Vector3(x, kitchen.transform.localPosition.y, kitchen.transform.localPosition.z);

        alreadybe.GetComponent<Image>().color = nocol;
        alreadybe.transform.localPosition = new Vector3(x, alreadybe.transform.localPosition.y, alreadybe.transform.localPosition.z);

        furniture.GetComponent<Image>().color = nocol;
        furniture.transform.localPosition = new Vector3(x, furniture.transform.localPosition.y, furniture.transform.localPosition.z);

        floor.GetComponent<Image>().color = col;
        floor.transform.localPosition = new Vector3(X, floor.transform.localPosition.y, floor.transform.localPosition.z);

        wallpaper.GetComponent<Image>().color = nocol;
        wallpaper.transform.localPosition = new Vector3(x, wallpaper.transform.localPosition.y, wallpaper.transform.localPosition.z);

        doormat.GetComponent<Image>().color = nocol;
        doormat.transform.localPosition = new Vector3(x, doormat.transform.localPosition.y, doormat.transform.localPosition.z);

        AlSV.SetActive(false);
        FTSV.SetActive(false);
        KTSV.SetActive(false);
        WPSV.SetActive(false);
        FRSV.SetActive(true);
        DMSV.SetActive(false);
    }

    /// <summary>
    /// Selects the doormat tab and shows DMSV.
    /// </summary>
    public void DoorMatDisPlay()
    {
        kitchen.GetComponent<Image>().color = nocol;
        kitchen.transform.localPosition = new Vector3(x, kitchen.transform.localPosition.y, kitchen.transform.localPosition.z);

        alreadybe.GetComponent<Image>().color = nocol;
        alreadybe.transform.localPosition = new Vector3(x, alreadybe.transform.localPosition.y, alreadybe.transform.localPosition.z);

        furniture.GetComponent<Image>().color = nocol;
        furniture.transform.localPosition = new Vector3(x, furniture.transform.localPosition.y, furniture.transform.localPosition.z);

        floor.GetComponent<Image>().color = nocol;
        floor.transform.localPosition = new Vector3(x, floor.transform.localPosition.y, floor.transform.localPosition.z);

        wallpaper.GetComponent<Image>().color = nocol;
        wallpaper.transform.localPosition = new Vector3(x, wallpaper.transform.localPosition.y, wallpaper.transform.localPosition.z);

        doormat.GetComponent<Image>().color = col;
        doormat.transform.localPosition = new Vector3(X, doormat.transform.localPosition.y, doormat.transform.localPosition.z);

        AlSV.SetActive(false);
        FTSV.SetActive(false);
        KTSV.SetActive(false);
        WPSV.SetActive(false);
        FRSV.SetActive(false);
        DMSV.SetActive(true);
    }


    void ResetScrollbar()
    {
    }
    int Accept;
    /// <summary>
    /// Static three-step state used by Update: 0 waits for the panel to be active, 1 wires the
    /// buttons, 2 is done.
    /// </summary>
    public static int num;
    /// <summary>
    /// Set to 1 by AcceptObj.
    /// </summary>
    public static int putfurniture;
    /// <summary>
    /// Collects each container's children into its array and adds that container's click handler to
    /// every child. Each child must carry a Button, or GetComponent returns null and the
    /// AddListener call throws.
    /// </summary>
    public void GetObjcet()
    {
        List<GameObject> list = new List<GameObject>();
     
        for (int i = 0; i < AlReadyBeContent.transform.childCount; i++)
        {
            list.Add(AlReadyBeContent.transform.GetChild(i).gameObject);
            // AddListener does not skip an existing entry, so each further call of GetObjcet would
            // add another copy and one click would run the handler several times. Update limits
            // the call to once per num cycle.
            AlReadyBeContent.transform.GetChild(i).GetComponent<Button>().onClick.AddListener(Openalready);
        }
        wrr = list.ToArray();




        List<GameObject> list2 = new List<GameObject>();
        for (int i = 0; i < FurnitureContent.transform.childCount; i++)
        {
            list2.Add(FurnitureContent.transform.GetChild(i).gameObject);
            FurnitureContent.transform.GetChild(i).GetComponent<Button>().onClick.AddListener(OpenConfirm);
            // count becomes 1 only if furniture has at least one child. With an empty furniture
            // container it keeps its default 0 until a close path sets it, so kitchen items, which
            // share OpenConfirm, also do nothing until then.
            count = 1;
        }
        arr = list2.ToArray();

        List<GameObject> list1 = new List<GameObject>();
        for (int i = 0; i < KitchenContent.transform.childCount; i++)
        {
            list1.Add(KitchenContent.transform.GetChild(i).gameObject);
            // Kitchen items share OpenConfirm and therefore its count gate.
            KitchenContent.transform.GetChild(i).GetComponent<Button>().onClick.AddListener(OpenConfirm);
        }
        crr = list1.ToArray();
      
        List<GameObject> list3 = new List<GameObject>();
        for (int i = 0; i < DoormatContent.transform.childCount; i++)
        {
            list3.Add(DoormatContent.transform.GetChild(i).gameObject);
            DoormatContent.transform.GetChild(i).GetComponent<Button>().onClick.AddListener(Opendoormat);
        }
        frr = list3.ToArray();

        List<GameObject> list4 = new List<GameObject>();
        for (int i = 0; i < FloorContent.transform.childCount; i++)
        {
            list4.Add(FloorContent.transform.GetChild(i).gameObject);
            FloorContent.transform.GetChild(i).GetComponent<Button>().onClick.AddListener(OpenFloor);
        }
        krr = list4.ToArray();

        List<GameObject> list5 = new List<GameObject>();
        for (int i = 0; i < WallpaperContent.transform.childCount; i++)
        {
            list5.Add(WallpaperContent.transform.GetChild(i).gameObject);
            WallpaperContent.transform.GetChild(i).GetComponent<Button>().onClick.AddListener(OpenWall);
        }
        lrr = list5.ToArray();
    }

    /// <summary>
    /// Handles a click on an item in the alreadybe list. Types 6, 7 and 8 swap the sprite on the
    /// frame, wallpaper or door object. Any other Type instantiates a prefab.
    /// </summary>
    public void Openalready()
    {
        Open = 0;
        // Relies on the clicked button being the EventSystem's current selection.
        GameObject ge = EventSystem.current.currentSelectedGameObject;
        // Children are matched by exact name, and others are ignored. A missing child leaves the
        // previous value in place, which matters most for the static Type. int.Parse throws
        // FormatException on non-numeric label text.
        for (int i = 0; i < ge.transform.childCount; i++)
        {
            if (ge.transform.GetChild(i).name == "Image")
            {
                Spriteobj = ge.transform.GetChild(i).gameObject.GetComponent<Image>();
            }
            else if (ge.transform.GetChild(i).name == "price")
            {
                Prictext = ge.transform.GetChild(i).gameObject.GetComponent<Text>().text;
            }
            else if (ge.transform.GetChild(i).name == "rotate")
            {
                rotate = int.Parse(ge.transform.GetChild(i).gameObject.GetComponent<Text>().text);
            }
            else if (ge.transform.GetChild(i).name == "ID")
            {
                ID = int.Parse(ge.transform.GetChild(i).gameObject.GetComponent<Text>().text);
            }
            else if (ge.transform.GetChild(i).name == "Type")
            {
                Type = int.Parse(ge.transform.GetChild(i).gameObject.GetComponent<Text>().text);
            }
        }
        // Type 6 edits frameobj and records Open 3, so Close restores sprederer.
        if (Type == 6)
        {
            Socket1.Put = 0;
            typevalue = 1;
            accept.SetActive(false);
            rotate = 1;
            Open = 3;
            MainCamera.transform.position = Positicon.position;
            // Strips the name from the first "(" on: for example, a sprite named "Sofa(Clone)"
            // gives "Sofa". A name with no "(" makes IndexOf return -1, and Substring then throws
            // ArgumentOutOfRangeException.
            Name = Spriteobj.sprite.name.Substring(0, Spriteobj.sprite.name.IndexOf("("));
            // Resources.Load returns null when no Sprite exists at this path, and Instantiate then
            // throws.
            Object sprite = Resources.Load("ARTRes/精灵/设备/" + Name, typeof(Sprite));
            // Captures the current sprite before overwriting it. sprobj serves
            // DisplayAlreadyOwnedFurniture and sprederer serves Close.
            sprobj = frameobj.transform.GetComponent<SpriteRenderer>().sprite;
            sprederer = sprobj;
            frameobj.transform.GetComponent<SpriteRenderer>().sprite = Instantiate(sprite) as Sprite;
            ThisGame = frameobj;
            ThisGame.transform.position = frameobj.transform.position;
            shadow.SetActive(true);
            Fitment.SetActive(false);

        }
        else if (Type == 7)
        {
            Socket1.Put = 0;
            typevalue = 1;
            accept.SetActive(false);
            rotate = 1;
            Open = 2;
            MainCamera.transform.position = Positicon.position;
            Name = Spriteobj.sprite.name.Substring(0, Spriteobj.sprite.name.IndexOf("("));
            Object sprite = Resources.Load("ARTRes/精灵/设备/" + Name, typeof(Sprite));
            sprobj = wallpaperobj.transform.GetComponent<SpriteRenderer>().sprite;
            sprederer1 = sprobj;
            wallpaperobj.transform.GetComponent<SpriteRenderer>().sprite = Instantiate(sprite) as Sprite;
            ThisGame = wallpaperobj;
            ThisGame.transform.position = wallpaperobj.transform.position;
            shadow.SetActive(true);
            Fitment.SetActive(false);
        }
        else if (Type == 8)
        {
            Socket1.Put = 0;
            typevalue = 1;
            accept.SetActive(false);
            rotate = 1;
            Open = 1;
            MainCamera.transform.position = Positicon.position;
            Name = Spriteobj.sprite.name.Substring(0, Spriteobj.sprite.name.IndexOf("("));
            Object sprite = Resources.Load("ARTRes/精灵/设备/" + Name, typeof(Sprite));
            sprobj = Doorobj.transform.GetComponent<SpriteRenderer>().sprite;
            sprederer2 = sprobj;
            Doorobj.transform.GetComponent<SpriteRenderer>().sprite = Instantiate(sprite) as Sprite;
            ThisGame = Doorobj;
            ThisGame.transform.position = Doorobj.transform.position;
            shadow.SetActive(true);
            Fitment.SetActive(false);
        }
        else
        {
            // Any other Type leaves Open at 0, so Close destroys the new instance rather than
            // restoring a sprite.
            Socket1.Put = 0;
            Name = Spriteobj.sprite.name.Substring(0, Spriteobj.sprite.name.IndexOf("("));
            // The prefab is looked up under "GameObj/" plus the stripped sprite name and parented
            // to GameObjectlist.
            var door = GameObject.Instantiate((GameObject)Resources.Load("GameObj/" + Name, typeof(GameObject)), GameObjectlist.transform);
            door.transform.parent = GameObjectlist.transform;
            shadow.SetActive(true);
            Fitment.SetActive(false);
            ThisGame = door;
            ThisGame.transform.position = MainCamera.transform.position;
            // Keeps the camera's x and y but puts the object on the z = 0 plane rather than at the
            // camera's depth.
            ThisGame.transform.position = new Vector3(ThisGame.transform.position.x, ThisGame.transform.position.y, 0);
            typevalue = 1;
        }
    }
    /// <summary>
    /// Handles furniture and kitchen item clicks: opens a prefab preview, shows the accept control
    /// and fills pricetext with the item's price label.
    /// </summary>
    public void OpenConfirm()
    {

        Socket1.Put = 1;
        // Socket1.Put is set to 1 whether or not the gate lets the click through.
        if (count==1)
        {
             Socket1.Put = 1;
             Open = 0;
             accept.SetActive(true);
             GameObject ge = EventSystem.current.currentSelectedGameObject;
             for (int i = 0; i < ge.transform.childCount; i++)
             {
                 if (ge.transform.GetChild(i).name == "Image")
                 {
                     Spriteobj = ge.transform.GetChild(i).gameObject.GetComponent<Image>();
                 }
                 else if (ge.transform.GetChild(i).name == "price")
                 {
                     Prictext = ge.transform.GetChild(i).gameObject.GetComponent<Text>().text;
                 }
                 else if (ge.transform.GetChild(i).name == "rotate")
                 {
                     rotate = int.Parse(ge.transform.GetChild(i).gameObject.GetComponent<Text>().text);
                 }
                 else if (ge.transform.GetChild(i).name == "ID")
                 {
                     ID = int.Parse(ge.transform.GetChild(i).gameObject.GetComponent<Text>().text);
                 }
                 else if (ge.transform.GetChild(i).name == "Type")
                 {
                     Type = int.Parse(ge.transform.GetChild(i).gameObject.GetComponent<Text>().text);
                 }
             }
             // Same name rule as Openalready: the text before the first "(", and an exception if
             // there is none.
             Name = Spriteobj.sprite.name.Substring(0, Spriteobj.sprite.name.IndexOf("("));
             var door = GameObject.Instantiate((GameObject)Resources.Load("GameObj/" + Name, typeof(GameObject)), GameObjectlist.transform);
             door.transform.parent = GameObjectlist.transform;
             pricetext.text = Prictext;
             shadow.SetActive(true);
             Fitment.SetActive(false);
             ThisGame = door;
             ThisGame.transform.position = MainCamera.transform.position;
             ThisGame.transform.position = new Vector3(ThisGame.transform.position.x, ThisGame.transform.position.y, 0);
             // Flags read by Socket1, FingerInput and Foods to mark that a placement preview is
             // active.
             Fitmentsing = 1;
             Socket1.vabool = false;
             FingerInput.num = 1;
             Foods.DFGNum = 1;
             positionGame = 1;
             // Blocks further OpenConfirm clicks until a close path resets count to 1.
             count = 2;
        }
       
    }

    /// <summary>
    /// Previews a door mat by swapping Doorobj's sprite. Open 1 tells Close to restore sprederer2,
    /// captured on the next line before any change.
    /// </summary>
    public void Opendoormat()
    {
        Socket1.Put = 1;
        accept.SetActive(false);
        Open = 1;
        sprederer2 = Doorobj.transform.GetComponent<SpriteRenderer>().sprite;
        GameObject gObject = EventSystem.current.currentSelectedGameObject;
        // Moves the camera to Positicon so the edited object is in view.
        MainCamera.transform.position = Positicon.position;
        for (int i = 0; i < gObject.transform.childCount; i++)
        {
            if (gObject.transform.GetChild(i).name == "Image")
            {
                Spriteobj = gObject.transform.GetChild(i).gameObject.GetComponent<Image>();
            }
            else if (gObject.transform.GetChild(i).name == "price")
            {
                Prictext = gObject.transform.GetChild(i).gameObject.GetComponent<Text>().text;
            }
            else if (gObject.transform.GetChild(i).name == "rotate")
            {
                rotate = int.Parse(gObject.transform.GetChild(i).gameObject.GetComponent<Text>().text);
            }
            else if (gObject.transform.GetChild(i).name == "ID")
            {
                ID = int.Parse(gObject.transform.GetChild(i).gameObject.GetComponent<Text>().text);
            }
            else if (gObject.transform.GetChild(i).name == "Type")
            {
                Type = int.Parse(gObject.transform.GetChild(i).gameObject.GetComponent<Text>().text);
            }
        }
        // Text before the first "("; the sprite is then loaded from Resources and swapped in as in
        // Openalready.
        Name = Spriteobj.sprite.name.Substring(0, Spriteobj.sprite.name.IndexOf("("));
        Object sprite;
        sprite = Resources.Load("ARTRes/精灵/设备/" + Name, typeof(Sprite));
        sprobj = Doorobj.transform.GetComponent<SpriteRenderer>().sprite;
        Doorobj.transform.GetComponent<SpriteRenderer>().sprite = Instantiate(sprite) as Sprite;
        ThisGame = Doorobj;
        ThisGame.transform.position = Doorobj.transform.position;
        shadow.SetActive(true);
        Fitment.SetActive(false);

        FingerInput.num = 1;
        Foods.DFGNum = 1;
    }

    /// <summary>
    /// Previews a floor item on wallpaperobj. Open 2 makes Close restore sprederer1, captured
    /// before the swap.
    /// </summary>
    public void OpenFloor()
    {
        Socket1.Put = 1;
        accept.SetActive(false);
        Open = 2;
        sprederer1 = wallpaperobj.transform.GetComponent<SpriteRenderer>().sprite;
        GameObject gObject = EventSystem.current.currentSelectedGameObject;
        MainCamera.transform.position = Positicon.position;
        for (int i = 0; i < gObject.transform.childCount; i++)
        {
            if (gObject.transform.GetChild(i).name == "Image")
            {
                Spriteobj = gObject.transform.GetChild(i).gameObject.GetComponent<Image>();
            }
            else if (gObject.transform.GetChild(i).name == "price")
            {
                Prictext = gObject.transform.GetChild(i).gameObject.GetComponent<Text>().text;
            }
            else if (gObject.transform.GetChild(i).name == "rotate")
            {
                rotate = int.Parse(gObject.transform.GetChild(i).gameObject.GetComponent<Text>().text);
            }
            else if (gObject.transform.GetChild(i).name == "ID")
            {
                ID = int.Parse(gObject.transform.GetChild(i).gameObject.GetComponent<Text>().text);
            }
            else if (gObject.transform.GetChild(i).name == "Type")
            {
                Type = int.Parse(gObject.transform.GetChild(i).gameObject.GetComponent<Text>().text);
            }
        }
        // Loads the sprite named by the text before the first "(" and puts it on wallpaperobj.
        Name = Spriteobj.sprite.name.Substring(0, Spriteobj.sprite.name.IndexOf("("));
        Object sprite = Resources.Load("ARTRes/精灵/设备/" + Name, typeof(Sprite));
        sprobj = wallpaperobj.transform.GetComponent<SpriteRenderer>().sprite;
        wallpaperobj.transform.GetComponent<SpriteRenderer>().sprite = Instantiate(sprite) as Sprite;
        ThisGame = wallpaperobj;
        ThisGame.transform.position = wallpaperobj.transform.position;
        shadow.SetActive(true);
        Fitment.SetActive(false);
        FingerInput.num = 1;
        Foods.DFGNum = 1;
    }

    /// <summary>
    /// Previews a wallpaper item on frameobj. Open 3 makes Close restore sprederer, captured before
    /// the swap.
    /// </summary>
    public void OpenWall()
    {
        Socket1.Put = 1;
        Open = 3;
        accept.SetActive(false);
        sprederer = frameobj.transform.GetComponent<SpriteRenderer>().sprite;
        GameObject gObject = EventSystem.current.currentSelectedGameObject;
        MainCamera.transform.position = Positicon.position;
        for (int i = 0; i < gObject.transform.childCount; i++)
        {
            if (gObject.transform.GetChild(i).name == "Image")
            {
                Spriteobj = gObject.transform.GetChild(i).gameObject.GetComponent<Image>();
            }
            else if (gObject.transform.GetChild(i).name == "price")
            {
                Prictext = gObject.transform.GetChild(i).gameObject.GetComponent<Text>().text;
            }
            else if (gObject.transform.GetChild(i).name == "rotate")
            {
                rotate = int.Parse(gObject.transform.GetChild(i).gameObject.GetComponent<Text>().text);
            }
            else if (gObject.transform.GetChild(i).name == "ID")
            {
                ID = int.Parse(gObject.transform.GetChild(i).gameObject.GetComponent<Text>().text);
            }
            else if (gObject.transform.GetChild(i).name == "Type")
            {
                Type = int.Parse(gObject.transform.GetChild(i).gameObject.GetComponent<Text>().text);
            }
        }
        // Loads the sprite named by the text before the first "(" and puts it on frameobj.
        Name = Spriteobj.sprite.name.Substring(0, Spriteobj.sprite.name.IndexOf("("));
        Object sprite;
        sprite = Resources.Load("ARTRes/精灵/设备/" + Name, typeof(Sprite));
        sprobj = frameobj.transform.GetComponent<SpriteRenderer>().sprite;
        frameobj.transform.GetComponent<SpriteRenderer>().sprite = Instantiate(sprite) as Sprite;
        ThisGame = frameobj;
        ThisGame.transform.position = frameobj.transform.position;
        shadow.SetActive(true);
        Fitment.SetActive(false);

        FingerInput.num = 1;
        Foods.DFGNum = 1;
    }

    /// <summary>
    /// Per-name counters holding the index shown by the next Rotate call. They belong to this
    /// component, not to a preview, so a sequence resumes where it left off the next time an item
    /// with the same name is previewed.
    /// </summary>
    private int Uxsyt = 1;
    private int Dhdcq = 1;
    private int Zzct = 1;
    private int Stbwt = 1;
    /// <summary>
    /// Shows the next sprite for the previewed item's Name and advances its counter with
    /// wrap-around. For the first case the indices shown run 1, 2, 3, 0, 1, so Rotategame needs at
    /// least four sprites. The other three alternate 1, 0, 1, so their arrays need at least two.
    /// Other names only set FingerInput.FFF.
    /// </summary>
    public void Rotate()
    {
        FingerInput.FFF = 1;
        switch (Name)
        {
            case "U型收银台":
                ThisGame.GetComponent<SpriteRenderer>().sprite = Rotategame[Uxsyt];
                Uxsyt++;
                if (Uxsyt > 3)
                {
                    Uxsyt = 0;
                }
                break;

            case "淡黄的长裙":
                ThisGame.GetComponent<SpriteRenderer>().sprite = Rotategame1[Dhdcq];
                Dhdcq++;
                if (Dhdcq > 1)
                {
                    Dhdcq = 0;
                }
                break;

            case "自助餐台":
                ThisGame.GetComponent<SpriteRenderer>().sprite = Rotategame2[Zzct];
                Zzct++;
                if (Zzct > 1)
                {
                    Zzct = 0;
                }
                break;

            case "食堂保温台":
                ThisGame.GetComponent<SpriteRenderer>().sprite = Rotategame3[Stbwt];
                Stbwt++;
                if (Stbwt > 1)
                {
                    Stbwt = 0;
                }
                break;
        }
    }

    public void Close()
    {
        // Re-opens the OpenConfirm gate.
        count = 1;
        FingerInput.detection = 0;
        FingerInput.timea = 0;
        Socket1.vabool = false;
        // Open records what the current preview changed: 0 is an instantiated prefab to destroy, 1
        // the door sprite, 2 the wallpaperobj sprite and 3 the frame sprite. Cases 1 to 3 restore
        // the sprederer fields, which Update, Openalready and the Opendoormat, OpenFloor and
        // OpenWall handlers fill.
        switch (Open)
        {
            // Open 0 means ThisGame is an instance created for the preview, so it is destroyed
            // outright.
            case 0:
                FingerInput.FFF = 1;
                Destroy(ThisGame);
                shadow.SetActive(false);
                Fitment.SetActive(true);
                Foods.DFGNum = 0;
                break;

            case 3:
                shadow.SetActive(false);
                Fitment.SetActive(true);
                Foods.DFGNum = 0;
                frameobj.transform.GetComponent<SpriteRenderer>().sprite = sprederer;
                break;

            case 2:
                shadow.SetActive(false);
                Fitment.SetActive(true);
                Foods.DFGNum = 0;
                wallpaperobj.transform.GetComponent<SpriteRenderer>().sprite = sprederer1;
                break;

            case 1:
                shadow.SetActive(false);
                Fitment.SetActive(true);
                Foods.DFGNum = 0;
                Doorobj.transform.GetComponent<SpriteRenderer>().sprite = sprederer2;
                break;
        }



    }

    /// <summary>
    /// Ends the preview by destroying ThisGame and clears every entry in the alreadybe container.
    /// Because it destroys ThisGame unconditionally, calling it after a sprite-swap preview would
    /// destroy frameobj, wallpaperobj or Doorobj itself.
    /// </summary>
    public void AcceptObj()
    {
        count = 1;
        FingerInput.detection = 0;
        FingerInput.timea = 0;
        FingerInput.FFF = 1;
        Destroy(ThisGame);
        shadow.SetActive(false);
        Fitment.SetActive(true);
        Socket1.isSue = 0;
        putfurniture = 1;
        // Destroy takes effect at the end of the frame, so childCount stays fixed while this loop
        // runs and every child is reached.
        for (int i = 0; i < AlReadyBeContent.transform.childCount; i++)
        {
            Destroy(AlReadyBeContent.transform.GetChild(i).gameObject);
        }

    }

    /// <summary>
    /// Resets the input gates and then resolves the preview according to Socket1.Yes.
    /// </summary>
    public void Save()
    {
        count = 1;
        FingerInput.detection = 0;
        FingerInput.timea = 0;
        DisplayAlreadyOwnedFurniture();

    }

    /// <summary>
    /// Runs every frame from Update: the rotate control is hidden exactly when rotate is 1.
    /// </summary>
    public void RotateObj()
    {
        if (rotate == 1)
        {
            Rotateobj.SetActive(false);
        }
        else
        { 
            Rotateobj.SetActive(true); 
        }
    }

    /// <summary>
    /// Socket1.Yes decides the outcome. At 200 the placement is kept and Socket1.isSue becomes 1.
    /// At 0 the preview is reverted. Both set Yes to 1 so the result is handled once. Any other
    /// value leaves everything unchanged.
    /// </summary>
    public void DisplayAlreadyOwnedFurniture()
    {
        if (Socket1.Yes == 200)
        {
            Socket1.isSue = 1;
            FingerInput.FFF = 1;
            shadow.SetActive(false);
            Fitment.SetActive(true);
            Foods.DFGNum = 0;
            positionGame = 0;
            Socket1.Yes = 1;
            print(200);
        }
        else if (Socket1.Yes == 0)
        {
            FingerInput.FFF = 1;

            // Types 6 to 8 edited a scene object in place, so its sprite is set back to sprobj.
            // Other types created an instance, which is destroyed.
            if (Type == 6 || Type == 7 || Type == 8)
            {
                ThisGame.GetComponent<SpriteRenderer>().sprite = sprobj;
            }
            else
            {
                Destroy(ThisGame);
            }

            shadow.SetActive(false);
            Fitment.SetActive(true);
            Foods.DFGNum = 0;
            positionGame = 0;
            Socket1.Yes = 1;

        }
    }
    /// <summary>
    /// Per frame: updates the rotate control, advances the one-time button wiring and snapshots the
    /// editable sprites when Socket1 asks.
    /// </summary>
    void Update()
    {
        RotateObj();
        // Wiring waits one frame after the panel is first seen active: num goes 0 → 1 on that
        // frame and GetObjcet runs on the next, then num stays 2.
        if (num == 0)
        {
            if (Fitment.activeSelf == true)
            {
                num = 1;
            }
        }
        else if (num == 1)
        {
            GetObjcet();
            num = 2;
        }
        // When Socket1 raises this flag, the current frame, wallpaper and door sprites become the
        // ones Close restores. The flag is cleared so the snapshot happens once per request.
        if (Socket1.GetTheInitialItem ==1)
        {
            sprederer = frameobj.transform.GetComponent<SpriteRenderer>().sprite;
            sprederer1 = wallpaperobj.transform.GetComponent<SpriteRenderer>().sprite;
            sprederer2 = Doorobj.transform.GetComponent<SpriteRenderer>().sprite;
            Socket1.GetTheInitialItem = 0;
        }
    }
}
