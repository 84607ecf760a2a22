/*
 * Fills the fitment and food scroll lists of the GameDisplay UI. Start finds GameDisplay by name
 * and caches each list's Content transform in static fields. Each static For*Content method then
 * instantiates a prefab from Resources under one of those containers. It walks the copy's direct
 * children and fills them by exact name: the "Image" child gets a sprite loaded from the icon
 * name, and Text children get the name, price, rotate, ID, Type and Count values. ForFoods builds
 * Num material slots into materialSlots, and ForFoods1 later fills those slots. The static methods
 * read the containers, so Start must have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using huqiang;

public class DynamicAlreadyBe : MonoBehaviour
{
    //左侧UI界面布置编辑
    public static string Name;
    /// <summary>
    /// Static Content containers for the fitment tabs, assigned in Start. They are null before
    /// then, and each For*Content method parents its copy under one of them. Being static, they are
    /// shared by every instance, and each instance's Start reassigns them.
    /// </summary>
    public static GameObject AlReadyBeContent, KitchenContent, FurnitureContent, WallpaperContent, FloorContent, DoorMatContent;
    /// <summary>
    /// Content containers of the five food scroll views, assigned in Start. ForFoods takes its
    /// parent as an argument instead of reading these.
    /// </summary>
    public static GameObject CookDinner, CookDinner1, CookDinner2, CookDinner3, CookDinner4;
    static GameObject GameDisplay;
    public static int Type = 0;
    // Start is called before the first frame update
    void Start()
    {
        // GameObject.Find only returns active objects. If none is named GameDisplay this is null
        // and the next line throws.
        GameDisplay = GameObject.Find("GameDisplay");
        // Transform.Find resolves a slash-separated path below GameDisplay. On a missing path it
        // returns null and .gameObject throws, which aborts Start and leaves every later container
        // unassigned, so the lookup order matters.
        AlReadyBeContent = GameDisplay.transform.Find("Fitment/label page/alreadybeScroll View/Viewport/Content").gameObject;
        KitchenContent = GameDisplay.transform.Find("Fitment/label page/kitchenScroll View/Viewport/Content").gameObject;
        FurnitureContent = GameDisplay.transform.Find("Fitment/label page/functionScroll View/Viewport/Content").gameObject;
        WallpaperContent = GameDisplay.transform.Find("Fitment/label page/wallpaperScroll View/Viewport/Content").gameObject;
        FloorContent = GameDisplay.transform.Find("Fitment/label page/floorScroll View/Viewport/Content").gameObject;
        DoorMatContent = GameDisplay.transform.Find("Fitment/label page/door mat Scroll View/Viewport/Content").gameObject;
        //食物UI界面
        CookDinner = GameDisplay.transform.Find("Foods/CookDinnerDFB/Scroll View/Viewport/Content").gameObject;
        // The food containers sit under the "Foods" branch of GameDisplay rather than "Fitment",
        // each in its own Scroll View.
        CookDinner1 = GameDisplay.transform.Find("Foods/CookDinnerZG/Scroll View/Viewport/Content").gameObject;
        CookDinner2 = GameDisplay.transform.Find("Foods/CookDinnerCG/Scroll View/Viewport/Content").gameObject;
        CookDinner3 = GameDisplay.transform.Find("Foods/CookDinnerZhaGuo/Scroll View/Viewport/Content").gameObject;
        CookDinner4 = GameDisplay.transform.Find("Foods/CookDinnerTG/Scroll View/Viewport/Content").gameObject;
    }

    //加载已布置
    /// <param name="icon">图标</param>
    /// <param name="name">名字</param>
    public static void ForAlReadyBeContent(string icon, string name,int type,int id)
    {
        // Resources.Load returns the prefab asset itself, not a scene instance. It returns null
        // when no Resources asset has that name.
        GameObject goBtnTplAlReadyBe = (GameObject)Resources.Load("alreadyBe"); 
        // The scale is set on the loaded asset before copying, so the copy starts at unit scale.
        goBtnTplAlReadyBe.transform.localScale = new Vector3(1f, 1f, 1f);
        // Instantiate with a parent argument already places the copy under AlReadyBeContent. The
        // prefab's local position, rotation and scale are kept.
        GameObject AlReadyBeCopy = Instantiate(goBtnTplAlReadyBe, AlReadyBeContent.transform); AlReadyBeCopy.transform.parent = AlReadyBeContent.transform;
        // Only direct children are visited, each matched by exact name. Children with other names
        // keep their prefab content, and every child sharing a matched name is filled.
        for (int i = 0; i < AlReadyBeCopy.transform.childCount; i++)
        {
            if (AlReadyBeCopy.transform.GetChild(i).name == "Image")
            {
                Image image = AlReadyBeCopy.transform.GetChild(i).gameObject.GetComponent<Image>();
                // The icon name is appended to a sprite folder path. If no Sprite exists there,
                // icons is null and Instantiate throws.
                UnityEngine.Object icons = Resources.Load("ARTRes/精灵/设备/" + icon, typeof(Sprite));
                // Each entry gets its own copy of the sprite object instead of sharing the loaded
                // asset.
                image.sprite = Instantiate(icons) as Sprite;
                // SetNativeSize resizes the Image's rect to the sprite's pixel size, replacing the
                // size set in the prefab.
                image.SetNativeSize();
            }
            else if (AlReadyBeCopy.transform.GetChild(i).name == "name")
            {
                Text text = AlReadyBeCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = name;
            }
            else if (AlReadyBeCopy.transform.GetChild(i).name == "Type")
            {
                Text text = AlReadyBeCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                // type and id are written as decimal text, so id 12 shows as "12".
                text.text = type.ToString();
            }
            else if (AlReadyBeCopy.transform.GetChild(i).name == "ID")
            {
                Text text = AlReadyBeCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = id.ToString();
            }
        }
    }
    //厨房
    public static void ForKitchenContent(int k, string icon, string name, string price, int rotate,int id,int type,int count)
    {
        ThisAttributesName thisname = new ThisAttributesName();
        // Same fill pattern as ForAlReadyBeContent, using the "kitchen" prefab under
        // KitchenContent and adding the price, rotate and Count labels.
        GameObject goBtnTplKitchen = (GameObject)Resources.Load("kitchen");
        goBtnTplKitchen.transform.localScale = new Vector3(1f, 1f, 1f);
        GameObject KitchenCopy = Instantiate(goBtnTplKitchen, KitchenContent.transform); KitchenCopy.transform.parent = KitchenContent.transform;
        for(int i = 0; i < KitchenCopy.transform.childCount; i++)
        {
            if(KitchenCopy.transform.GetChild(i).name == "Image")
            {
                Image image = KitchenCopy.transform.GetChild(i).gameObject.GetComponent<Image>();
                UnityEngine.Object icons = Resources.Load("ARTRes/精灵/设备/" + icon, typeof(Sprite));
                image.sprite = Instantiate(icons) as Sprite;
                image.SetNativeSize();
            }
            else if(KitchenCopy.transform.GetChild(i).name == "name")
            {
                Text text = KitchenCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = name;
            }
            else if(KitchenCopy.transform.GetChild(i).name == "price")
            {
                Text text = KitchenCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                // price arrives already formatted as a string and is shown as given. rotate, id,
                // type and count go through ToString.
                text.text = price;
            }
            else if (KitchenCopy.transform.GetChild(i).name == "rotate")
            {
                Text text = KitchenCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = rotate.ToString();
            }
            else if (KitchenCopy.transform.GetChild(i).name == "ID")
            {
                Text text = KitchenCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = id.ToString();
            }
            else if (KitchenCopy.transform.GetChild(i).name == "Type")
            {
                Text text = KitchenCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = type.ToString();
            }
            else if (KitchenCopy.transform.GetChild(i).name == "Count")
            {
                Text text = KitchenCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = count.ToString();
            }
        }
    }
    //家具
    public static void ForFurnitureContent(int k, string icon, string name, string price, int rotate, int id, int type, int count)
    {
        // Same fill pattern as ForKitchenContent, using the "furnitur" prefab under
        // FurnitureContent.
        GameObject goBtnTplFurniture = (GameObject)Resources.Load("furnitur");
        goBtnTplFurniture.transform.localScale = new Vector3(1f, 1f, 1f);
        // This throws if Start has not yet assigned FurnitureContent.
        GameObject FurnitureCopy = Instantiate(goBtnTplFurniture, FurnitureContent.transform); FurnitureCopy.transform.parent = FurnitureContent.transform;
        for (int i = 0; i < FurnitureCopy.transform.childCount; i++)
        {
            if (FurnitureCopy.transform.GetChild(i).name == "Image")
            {
                Image image = FurnitureCopy.transform.GetChild(i).gameObject.GetComponent<Image>();
                UnityEngine.Object icons = Resources.Load("ARTRes/精灵/设备/" + icon, typeof(Sprite));
                image.sprite = Instantiate(icons) as Sprite;
                image.SetNativeSize();
            }
            else if (FurnitureCopy.transform.GetChild(i).name == "name")
            {
                Text text = FurnitureCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = name;
            }
            else if (FurnitureCopy.transform.GetChild(i).name == "price")
            {
                Text text = FurnitureCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = price;
            }
            else if (FurnitureCopy.transform.GetChild(i).name == "rotate")
            {
                Text text = FurnitureCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = rotate.ToString();
            }
            else if (FurnitureCopy.transform.GetChild(i).name == "ID")
            {
                Text text = FurnitureCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = id.ToString();
            }
            else if (FurnitureCopy.transform.GetChild(i).name == "Type")
            {
                Text text = FurnitureCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = type.ToString();
            }
            else if (FurnitureCopy.transform.GetChild(i).name == "Count")
            {
                Text text = FurnitureCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = count.ToString();
            }
        }
    }
    //墙纸
    public static void ForWallpaperContent(int k, string icon, string name, string price, int rotate, int id, int type, int count)
    {
        // Same fill pattern as ForKitchenContent, using the "wallpaper" prefab under
        // WallpaperContent.
        GameObject goBtnTplWallpaper = (GameObject)Resources.Load("wallpaper");
        goBtnTplWallpaper.transform.localScale = new Vector3(1f, 1f, 1f);
        GameObject WallpaperCopy = Instantiate(goBtnTplWallpaper, WallpaperContent.transform); WallpaperCopy.transform.parent = WallpaperContent.transform;
        for (int i = 0; i < WallpaperCopy.transform.childCount; i++)
        {
            if (WallpaperCopy.transform.GetChild(i).name == "Image")
            {
                Image image = WallpaperCopy.transform.GetChild(i).gameObject.GetComponent<Image>();
                UnityEngine.Object icons = Resources.Load("ARTRes/精灵/设备/" + icon, typeof(Sprite));
                image.sprite = Instantiate(icons) as Sprite;
                image.SetNativeSize();
            }
            else if (WallpaperCopy.transform.GetChild(i).name == "name")
            {
                Text text = WallpaperCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = name;
            }
            else if (WallpaperCopy.transform.GetChild(i).name == "price")
            {
                Text text = WallpaperCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = price;
            }
            else if (WallpaperCopy.transform.GetChild(i).name == "rotate")
            {
                Text text = WallpaperCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = rotate.ToString();
            }
            else if (WallpaperCopy.transform.GetChild(i).name == "ID")
            {
                Text text = WallpaperCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = id.ToString();
            }
            else if (WallpaperCopy.transform.GetChild(i).name == "Type")
            {
                Text text = WallpaperCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = type.ToString();
            }
            else if (WallpaperCopy.transform.GetChild(i).name == "Count")
            {
                Text text = WallpaperCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = count.ToString();
            }
        }
    }
    //地板
    public static void ForFloorContent(int k, string icon, string name, string price, int rotate, int id, int type, int count)
    {
        // Same fill pattern as ForKitchenContent, using the "floor" prefab under FloorContent.
        GameObject goBtnTplFloor = (GameObject)Resources.Load("floor");
        goBtnTplFloor.transform.localScale = new Vector3(1f, 1f, 1f);
        GameObject FloorCopy = Instantiate(goBtnTplFloor, FloorContent.transform); FloorCopy.transform.parent = FloorContent.transform;
        for (int i = 0; i < FloorCopy.transform.childCount; i++)
        {
            if (FloorCopy.transform.GetChild(i).name == "Image")
            {
                Image image = FloorCopy.transform.GetChild(i).gameObject.GetComponent<Image>();
                UnityEngine.Object icons = Resources.Load("ARTRes/精灵/设备/" + icon, typeof(Sprite));
                image.sprite = Instantiate(icons) as Sprite;
                image.SetNativeSize();
            }
            else if (FloorCopy.transform.GetChild(i).name == "name")
            {
                Text text = FloorCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = name;
            }
            else if (FloorCopy.transform.GetChild(i).name == "price")
            {
                Text text = FloorCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = price;
            }
            else if (FloorCopy.transform.GetChild(i).name == "rotate")
            {
                Text text = FloorCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = rotate.ToString();
            }
            else if (FloorCopy.transform.GetChild(i).name == "ID")
            {
                Text text = FloorCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = id.ToString();
            }
            else if (FloorCopy.transform.GetChild(i).name == "Type")
            {
                Text text = FloorCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = type.ToString();
            }
            else if (FloorCopy.transform.GetChild(i).name == "Count")
            {
                Text text = FloorCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = count.ToString();
            }
        }
    }
    //门垫
    public static void ForDoormatContent(int k, string icon, string name, string price, int rotate, int id, int type, int count)
    {
        // Same fill pattern as ForKitchenContent, using the "door mat" prefab under
        // DoorMatContent. The prefab name contains a space, which Resources.Load accepts as part
        // of the path.
        GameObject goBtnTplDoormat = (GameObject)Resources.Load("door mat");
        goBtnTplDoormat.transform.localScale = new Vector3(1f, 1f, 1f);
        GameObject DoormatCopy = Instantiate(goBtnTplDoormat, DoorMatContent.transform); DoormatCopy.transform.parent = DoorMatContent.transform;
        for (int i = 0; i < DoormatCopy.transform.childCount; i++)
        {
            if (DoormatCopy.transform.GetChild(i).name == "Image")
            {
                Image image = DoormatCopy.transform.GetChild(i).gameObject.GetComponent<Image>();
                UnityEngine.Object icons = Resources.Load("ARTRes/精灵/设备/" + icon, typeof(Sprite));
                image.sprite = Instantiate(icons) as Sprite;
                image.SetNativeSize();
            }
            else if (DoormatCopy.transform.GetChild(i).name == "name")
            {
                Text text = DoormatCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = name;
            }
            else if (DoormatCopy.transform.GetChild(i).name == "price")
            {
                Text text = DoormatCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = price;
            }
            else if (DoormatCopy.transform.GetChild(i).name == "rotate")
            {
                Text text = DoormatCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = rotate.ToString();
            }
            else if (DoormatCopy.transform.GetChild(i).name == "ID")
            {
                Text text = DoormatCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = id.ToString();
            }
            else if (DoormatCopy.transform.GetChild(i).name == "Type")
            {
                Text text = DoormatCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = type.ToString();
            }
            else if (DoormatCopy.transform.GetChild(i).name == "Count")
            {
                Text text = DoormatCopy.transform.GetChild(i).gameObject.GetComponent<Text>();
                text.text = count.ToString();
            }
        }
    }
    /// <summary>
    /// The slot copies made by the most recent ForFoods call that found a "GameObject" child.
    /// ForFoods1 fills them in list order.
    /// </summary>
    public static List<GameObject> materialSlots;
   

    //食物UI
    public static void ForFoods(Transform i,string icon,string name,int Num,int Times)
    {
        // Unlike the fitment methods, the parent comes from the caller's Transform i, not from a
        // cached container.
        GameObject goBtnTplFoodsS = (GameObject)Resources.Load("DishesFigure");
        goBtnTplFoodsS.transform.localScale = new Vector3(1f, 1f, 1f);
        GameObject FurnitureCopy = Instantiate(goBtnTplFoodsS, i); FurnitureCopy.transform.parent = i.transform;
        for (int ii = 0; ii < FurnitureCopy.transform.childCount; ii++)
        {
            if (FurnitureCopy.transform.GetChild(ii).name == "Image")
            {
                Image image = FurnitureCopy.transform.GetChild(ii).gameObject.GetComponent<Image>();
                // Food icons load from a different sprite folder than the fitment icons, with the
                // same null-load behavior.
                UnityEngine.Object icons = Resources.Load("ARTRes/精灵/食物/" + icon, typeof(Sprite));
                image.sprite = Instantiate(icons) as Sprite;
                image.SetNativeSize();
            }
            else if (FurnitureCopy.transform.GetChild(ii).name == "name")
            {
                Text text = FurnitureCopy.transform.GetChild(ii).gameObject.GetComponent<Text>();
                text.text = name;
            }
            else if (FurnitureCopy.transform.GetChild(ii).name == "Times")
            {
                Text text = FurnitureCopy.transform.GetChild(ii).gameObject.GetComponent<Text>();
                string Timer =null;
                int hour, minute, second;
                //毫秒转小时分秒
                hour = (Times / 1000) / 3600;
                minute = ((Times / 1000) / 60) % 60;
                second = (Times / 1000) % 60;
                // Hours are not wrapped at 24. D2 pads to at least two digits, so 90,000,000 ms
                // shows "25:00:00".
                Timer  = string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);
                text.text = Timer;
            }
            else if(FurnitureCopy.transform.GetChild(ii).name == "GameObject")
            {
                // This replaces the list on each call whose prefab has a "GameObject" child. Slots
                // from earlier dishes stay in the hierarchy but are no longer reachable here. If
                // no such child exists, the previous list is kept.
                materialSlots = new List<GameObject>();
                // Num slots are created. Num of zero or less leaves the new list empty.
                for (int ui = 0; ui < Num; ui++)
                {
                    GameObject goBtnTplFoodsS1 = (GameObject)Resources.Load("materials");
                    goBtnTplFoodsS1.transform.localScale = new Vector3(1f, 1f, 1f);
                    // Slots are parented to the "GameObject" child of this dish copy, in creation
                    // order, which matches their list order.
                    GameObject FurnitureCopy1 = Instantiate(goBtnTplFoodsS1, FurnitureCopy.transform.GetChild(ii)); FurnitureCopy1.transform.parent = FurnitureCopy.transform.GetChild(ii).transform;
                    materialSlots.Add(FurnitureCopy1);
                }
            }

        }
    }
    public static void ForFoods1(string name1,int count)
    {
        // Call only after ForFoods, since materialSlots stays null until then. drr and hrr are read at each
        // slot's index, so both need at least materialSlots.Count entries.
        for (int i = 0; i < materialSlots.Count; i++)
        {
            Image image = materialSlots[i].gameObject.GetComponent<Image>();
            // Slot i takes its material sprite name from drr[i] under the material sprite folder.
            // A missing sprite makes Instantiate throw on the next line.
            UnityEngine.Object icons = Resources.Load("ARTRes/精灵/材料/" +ResolvingCSV.drr[i], typeof(Sprite));
            image.sprite = Instantiate(icons) as Sprite;
            image.SetNativeSize();
            // Only the slot's first child is checked, so a label placed anywhere else is not
            // filled. GetChild(0) throws when the slot prefab has no children.
            if (materialSlots[i].transform.GetChild(0).name == "Text")
            {
                Text text = materialSlots[i].transform.GetChild(0).gameObject.GetComponent<Text>();
                // The count is shown with an "x" prefix, so hrr[i] = 3 gives "x3".
                text.text = "x" + ResolvingCSV.hrr[i].ToString();
            }
        }
    }
    void Update()
    {
        
    }
}
