/*
 * Places a furniture item in the scene by name. Start caches four scene objects by name, and
 * ArrangeFurniture needs those static fields set before it runs. If an object with the given name
 * already exists, it is moved to (a, f, 0) and its z scale is set to wid. Otherwise ResolvingCSV
 * classifies the ID. Types 6, 7 and 8 swap the sprite on frameobj, wallpaperobj or Doorobj instead
 * of spawning anything, and any other type instantiates the "GameObj/" prefab under
 * GameObjectlist.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using HGUIDemo;

public class FurnitureIsDecorated : MonoBehaviour
{
    /// <summary>
    /// The parameters of ArrangeFurniture shadow a, id and wid, so that method reads its arguments
    /// rather than these statics.
    /// </summary>
    public static double a, b,dir,id;
    public static float wid;
    public static GameObject Doorobj,frameobj,wallpaperobj,GameObjectlist;
    void Start()
    {
        // These lookups run once, and GameObject.Find only finds active objects, so each field
        // holds whatever matched at Start.
        GameObjectlist = GameObject.Find("GameObjectlist");
        Doorobj = GameObject.Find("ladder");
        frameobj = GameObject.Find("floorTile");
        wallpaperobj = GameObject.Find("wallpaper");
        
    }

    public static void ArrangeFurniture(string id,double a,double f,int ID,int wid)
    {
         // Reusing an existing object with this name moves it instead of spawning a duplicate.
         if (GameObject.Find(id))
         {
            GameObject s = GameObject.Find(id).gameObject;
            s.transform.position = new Vector3((float)a, (float)f,0);
            s.transform.localScale = new Vector3(1, 1, (float)wid);
        
         }
         else
         {
             //遍历放置物的类型
             ResolvingCSV.Traversal11(ID);
            // Types is a static that Traversal11 sets, so that call has to come first.
            if (ResolvingCSV.Types == 6)
            {
                UnityEngine.Object q = Resources.Load("ARTRes/精灵/设备/" + id, typeof(Sprite));
                SpriteRenderer component10 = frameobj.transform.GetComponent<SpriteRenderer>();
                // The sprite is copied with Instantiate and assigned, and the scaled object is the
                // shared scene object, not a new one.
                component10.sprite = Instantiate(q) as Sprite;

            component10.transform.localScale = new Vector3(1, 1, (float)wid);
            return;
             }
        else if (ResolvingCSV.Types == 7)
         {
           UnityEngine.Object Q = Resources.Load("ARTRes/精灵/设备/" + id, typeof(Sprite));
           SpriteRenderer component9 = wallpaperobj.transform.GetComponent<SpriteRenderer>();
           component9.sprite = Instantiate(Q) as Sprite;

           component9.transform.localScale = new Vector3(1,1, (float)wid);
            return;
         }
        else if (ResolvingCSV.Types == 8)
         {
            UnityEngine.Object Q = Resources.Load("ARTRes/精灵/设备/" + id, typeof(Sprite));
            SpriteRenderer component9 = Doorobj.transform.GetComponent<SpriteRenderer>();
            component9.sprite = Instantiate(Q) as Sprite;

            component9.transform.localScale = new Vector3(1, 1, (float)wid);
            return;
         }
            // The prefab is created under GameObjectlist, and its position is then set in world
            // space.
            GameObject Ob = Instantiate((GameObject)Resources.Load("GameObj/" + id, typeof(GameObject)), GameObjectlist.transform) as GameObject;
         Ob.transform.parent = GameObjectlist.transform;
         Ob.transform.position = new Vector3((float)a, (float)f, 0);
            Ob.transform.localScale = new Vector3(1, 1, (float)wid);

        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
