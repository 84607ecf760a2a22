/*
 * Turns touch and mouse input into kitchen-scene actions. A one-finger drag pans this transform,
 * and a two-finger pinch changes the main camera's orthographic size. A tap or click on an
 * appliance collider opens the food panel plus that appliance's detail panel, and holding on a
 * layer 8 object for two seconds selects it for placement. Coordination runs through public static
 * flags shared with Socket1, Fitments and ResolvingCSV: Socket1.vabool gates panning, interaction
 * and thisType record that a panel was opened, and detection with timea form the long-press timer.
 * Update advances that timer, handles mouse releases on layer 8 objects and then calls Monuse each
 * frame.
 */
using UnityEngine;
using huqiang.UIModel;
using System;
using huqiang;

public class FingerInput : MonoBehaviour {
    public GameObject Foodss;
    public GameObject CookDFB;
    public GameObject CookZG;
    public GameObject CookZhaGuo;
    public GameObject CookTG;
    public GameObject CookCG;//炊具菜谱细节界面
    public GameObject CookBX;
    Vector3 oldPosition1;
    Vector3 oldPosition2;
    /// <summary>
    /// Pinch direction from the last two-finger frame: -1 when the fingers spread and 1 otherwise;
    /// it is also the sign applied to the camera size step.
    /// </summary>
    int isforward = 0;
    /// <summary>
    /// Two-finger positions from the previous frame, compared with the current ones by isEnlarge
    /// and then overwritten.
    /// </summary>
    Vector2 oposition1;
    Vector2 oposition2;
    public GameObject MainCamera;
    Vector3 m_CameraOffset;
    Vector2 m_screenPos;
    float times = 0;//时间
    /// <summary>
    /// Set to 1 when InputRayDetection opens a panel; Moves only times a hold while it is 0.
    /// </summary>
    public static int interaction = 0;
    /// <summary>
    /// Code of the appliance whose panel was opened last; the fridge branches leave it unchanged.
    /// </summary>
    public static int Typemachine = 0;
    /// <summary>
    /// Set when the finger moves during a touch, so lifting it is not treated as a tap; it is
    /// cleared on every lift.
    /// </summary>
    public static int num=0;//点击检测
    /// <summary>
    /// Monuse picks only while this is 0 and sets it to 1 once a panel opens, so further clicks do
    /// nothing until it is set back to 0.
    /// </summary>
    public static int thisType;
    /// <summary>
    /// Move flag like num, used by Monusefurniture and cleared on every lift.
    /// </summary>
    public static int FFF=0;
    /// <summary>
    /// Seconds of the current hold: Update adds frame time while detection is 1, and Moves resets
    /// it to 0 when the finger moves or lifts.
    /// </summary>
    public static float timea = 0;
    /// <summary>
    /// 1 while a hold on a layer 8 object is being timed, and 2 after Moves has stopped it.
    /// </summary>
    public static int detection=0;
    public GameObject shadow;
    int cc = 0;
    Transform thistras;
    /// <summary>
    /// Compares the distance between the old pair of points with the new pair. Old (0,0),(3,4) is 5
    /// apart and new (0,0),(6,8) is 10, so the result is true; equal distances count as shrinking.
    /// </summary>
    bool isEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
    {
        //函数传入上一次触摸两点的位置，与本次触摸两点的位置计算出用户的手势
        float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));//两点间距
        float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
        if (leng1 < leng2)
        {
            //放大手势
            return true;
        }
        else
        {
            //缩小手势
            return false;
        }
    }
    float distance = 18f;
    private float scaleFactor = 1f;//缩放因子
    private float minDistance = 10f;//能缩放的最小距离
    private float maxDistance = 35f;//能缩放的最大距离
    /// <summary>
    /// With one touch, a move drags this transform opposite to the finger, but only while
    /// Socket1.vabool is true; a 20 pixel delta at 0.02 s per frame moves it by -0.2 units. With
    /// two or more touches, only the first two are read.
    /// </summary>
    void Fingerslide()
    {
        if (Input.touchCount > 0)
        {
            if (Input.touchCount == 1)
            {
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    // 鼠标在世界坐标系中的位置（只取xz面上的值） 返回（x，y）
                    m_screenPos = Input.touches[0].position;
                }
                if (Input.touches[0].phase == TouchPhase.Moved&&Socket1.vabool==true)
                {

                    // 判断触摸阶段是移动
                    this.transform.Translate(new Vector3(-Input.touches[0].deltaPosition.x * Time.deltaTime * 0.5f, -Input.touches[0].deltaPosition.y * Time.deltaTime * 0.5f, 0));
                }
            }
            else if (Input.touchCount > 1)
            {
                Vector2 tempPosition1 = Input.touches[0].position;
                Vector2 tempPosition2 = Input.touches[1].position;
                // A finger that did not move keeps its current position with a zero delta, so only
                // moving fingers add to the zoom step.
                Vector2 tempdeltaPosition1 = Vector2.zero;
                Vector2 tempdeltaPosition2 = Vector2.zero;

                for (int i = 0; i < 2; i++)
                {
                    Touch touch = Input.touches[i];

                    // An ended touch breaks before the i == 1 step, so the frame a finger lifts
                    // changes neither the zoom nor the stored positions.
                    if (touch.phase == TouchPhase.Ended)
                    {
                        break;
                    }
                    if (touch.phase == TouchPhase.Moved)
                    {
                        if (i == 0)
                        {

                            tempPosition1 = touch.position;
                            tempdeltaPosition1 = touch.deltaPosition;
                        }
                        else
                        {
                            tempPosition2 = touch.position;
                            tempdeltaPosition2 = touch.deltaPosition;
                        }
                    }
                    if (i == 1)
                    {
                        if (isEnlarge(oposition1, oposition2, tempPosition1, tempPosition2))
                        {
                            //放大
                            isforward = -1;

                        }
                        else
                        {
                            //缩小
                            isforward = 1;
                        }
                        //记录下本次触摸信息
                        oposition1 = tempPosition1;
                        oposition2 = tempPosition2;

                    }
                    // The step is frame time times |dx1+dx2| + |dy1+dy2|. The limit is checked
                    // before adding, so one frame can pass 10 or 35, and the next frame in the
                    // same direction snaps the size to the limit and returns.
                    if (i == 1 && isforward == -1)
                    {
                        if (MainCamera.GetComponent<Camera>().orthographicSize <= minDistance)
                        {
                            MainCamera.GetComponent<Camera>().orthographicSize = minDistance;
                            return;
                        }
                        MainCamera.GetComponent<Camera>().orthographicSize += isforward * Time.deltaTime * (Mathf.Abs(tempdeltaPosition2.x + tempdeltaPosition1.x) + Mathf.Abs(tempdeltaPosition1.y + tempdeltaPosition2.y));
                    }
                    else if (i == 1 && isforward == 1)
                    {
                        if (MainCamera.GetComponent<Camera>().orthographicSize >= maxDistance)
                        {
                            MainCamera.GetComponent<Camera>().orthographicSize = maxDistance;
                            return;
                        }
                        MainCamera.GetComponent<Camera>().orthographicSize += isforward * Time.deltaTime * (Mathf.Abs(tempdeltaPosition2.x + tempdeltaPosition1.x) + Mathf.Abs(tempdeltaPosition1.y + tempdeltaPosition2.y));
                    }

                }
            }
        }
    }
    //射线拿到点击对象
    //电饭煲
    //炸锅  
    //汤锅
    //蒸锅
    //炒锅
    //冰箱
    void InputRayDetection()
    {

        // Needs at least one active touch, because Input.GetTouch(0) throws otherwise.
        if (Input.GetTouch(0).phase == TouchPhase.Moved)//在手指移动时触发
        {

            print(1111);
            num = 1;
        }
        //作为抬起屏幕的判断条件
        if (Input.GetTouch(0).phase == TouchPhase.Ended)//在手指离开屏幕时触发
        {
            print(2222);
            //接下来就是做好容错处理
            if (num == 0)
            {
                print(3333);
                // Reached only when the finger never moved during this touch; picking also needs
                // SwitchLoginInterface.switchobj to be 0.
                if (SwitchLoginInterface.switchobj == 0)//其次判断目前处于那个视窗   因为会有拖动操作，在其他视窗我们不保留这个功能
                {
                    print(44444);
                    // The ray starts at Input.mousePosition, not the touch position, and has zero
                    // direction, so it tests the collider under that point.
                    RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                    if (hit.collider != null)
                    {
                        // Each branch turns off panning, shows Foodss and only the matching cook
                        // panel, and sets interaction so long presses are ignored; only the fridge
                        // branch touches CookBX.
                        if (hit.transform.name == "电饭煲")
                        {
                            Typemachine = 10002001;
                            Socket1.vabool = false;
                            Foodss.SetActive(true);
                            CookDFB.SetActive(true);
                          
                            CookZhaGuo.SetActive(false);
                            CookTG.SetActive(false);
                            CookZG.SetActive(false);
                            CookCG.SetActive(false);
                            interaction = 1;
                            num = 1;
                        }
                        else if (hit.transform.name == "炸锅")
                        {
                            Typemachine = 10005001;
                            Socket1.vabool = false;
                            Foodss.SetActive(true);
                            CookDFB.SetActive(false);
                           
                            CookZhaGuo.SetActive(true);
                            CookTG.SetActive(false);
                            CookZG.SetActive(false);
                            CookCG.SetActive(false);   
                            interaction = 1;
                            num = 1;
                        }
                        else if (hit.transform.name == "汤锅")
                        {
                            Typemachine = 10006001;
                            Socket1.vabool = false;
                            Foodss.SetActive(true);
                            CookDFB.SetActive(false);
                          
                            CookZhaGuo.SetActive(false);
                            CookTG.SetActive(true);
                            CookZG.SetActive(false);
                            CookCG.SetActive(false);    
                            interaction = 1;
                            num = 1;
                        }
                        else if (hit.transform.name == "蒸锅")
                        {
                            Typemachine = 10003001;
                            Socket1.vabool = false;
                            Foodss.SetActive(true);
                            CookDFB.SetActive(false);
                          
                            CookZhaGuo.SetActive(false);
                            CookTG.SetActive(false);
                            CookZG.SetActive(true);
                            CookCG.SetActive(false);
                            interaction = 1;
                            num = 1;
                        }
                        else if (hit.transform.name == "炒锅")
                        {
                            Typemachine = 10004001;
                            Socket1.vabool = false;
                            Foodss.SetActive(true);
                            CookDFB.SetActive(false);
                         
                            CookZhaGuo.SetActive(false);
                            CookTG.SetActive(false);
                            CookZG.SetActive(false);
                            CookCG.SetActive(true);
                            interaction = 1;
                            num = 1;
                        }
                        else if (hit.transform.name == "冰箱")
                        {
                            Socket1.vabool = false;
                            Foodss.SetActive(true);
                            CookDFB.SetActive(false);
                          
                            CookZhaGuo.SetActive(false);
                            CookTG.SetActive(false);
                            CookZG.SetActive(false);
                            CookCG.SetActive(false);
                            CookBX.SetActive(true);
                            interaction = 1;
                            num = 1;
                        }

                    }
                }
            }
            // Runs on every lift, so each touch starts as a tap again.
            num = 0;
        }

    }
    /// <summary>
    /// Click version of the appliance pick, run from Update every frame. Unlike the touch version,
    /// it also hides CookBX for the other appliances and sets thisType instead of interaction.
    /// </summary>
    void Monuse()
    {
        //获得鼠标RayDetection
        if (Input.GetMouseButtonUp(0))
        {
            //根据鼠标位置创建一条射线
            if (thisType == 0)
            {
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                // Any exception in these branches, such as SetActive on an unassigned panel field,
                // is swallowed and the rest of that branch is skipped.
                try
                {
                    if (hit.collider != null)
                    {
                        if (hit.transform.name == "电饭煲")
                        {
                            thisType = 1;
                            Typemachine = 10002001;
                            Socket1.vabool = false;
                            Foodss.SetActive(true);
                            CookDFB.SetActive(true);
                          
                            CookZhaGuo.SetActive(false);
                            CookTG.SetActive(false);
                            CookZG.SetActive(false);
                            CookCG.SetActive(false);
                            CookBX.SetActive(false);
                        }
                        else if (hit.transform.name == "炸锅")
                        {
                            thisType = 1;
                            Typemachine = 10005001;
                            Socket1.vabool = false;
                            Foodss.SetActive(true);
                            CookDFB.SetActive(false);
                        
                            CookZhaGuo.SetActive(true);
                            CookTG.SetActive(false);
                            CookZG.SetActive(false);
                            CookBX.SetActive(false);
                            CookCG.SetActive(false);

                        }
                        else if (hit.transform.name == "汤锅")
                        {
                            thisType = 1;
                            Typemachine = 10006001;
                            Socket1.vabool = false;
                            Foodss.SetActive(true);
                            CookDFB.SetActive(false);
                         
                            CookZhaGuo.SetActive(false);
                            CookTG.SetActive(true);
                            CookZG.SetActive(false);
                            CookCG.SetActive(false);
                            CookBX.SetActive(false);
                        }
                        else if (hit.transform.name == "蒸锅")
                        {
                            thisType = 1;
                            Typemachine = 10003001;
                            Socket1.vabool = false;
                            Foodss.SetActive(true);
                            CookDFB.SetActive(false);
                         
                            CookZhaGuo.SetActive(false);
                            CookTG.SetActive(false);
                            CookZG.SetActive(true);
                            CookCG.SetActive(false);
                            CookBX.SetActive(false);
                        }
                        else if (hit.transform.name == "炒锅")
                        {
                            //用于跳转处理的变量值
                            thisType = 1;
                            Typemachine = 10004001;
                            Socket1.vabool = false;
                            Foodss.SetActive(true);
                            CookDFB.SetActive(false);
                         
                            CookZhaGuo.SetActive(false);
                            CookTG.SetActive(false);
                            CookZG.SetActive(false);
                            CookBX.SetActive(false);
                            CookCG.SetActive(true);
                        }
                        else if (hit.transform.name == "冰箱")
                        {
                            thisType = 1;
                            Socket1.vabool = false;
                            Foodss.SetActive(true);
                            CookDFB.SetActive(false);
                         
                            CookZhaGuo.SetActive(false);
                            CookTG.SetActive(false);
                            CookZG.SetActive(false);
                            CookCG.SetActive(false);
                            CookBX.SetActive(true);
                        }
                    }
                }
                catch { }
            }
        }
    }

    /// <summary>
    /// On a lift without movement, while Fitments.positionGame is 1 and the selected object is on
    /// layer 8, moves Fitments.ThisGame to the touch point in world space with z set to 0.
    /// </summary>
    void Monusefurniture()
    {
        if (Input.GetTouch(0).phase == TouchPhase.Moved)
        {
     
            FFF = 1;
        }
        if (Input.GetTouch(0).phase == TouchPhase.Ended)
        {
            if (Fitments.positionGame == 1)
            {
                if (Fitments.ThisGame.layer == 8)
                {

                    if (FFF == 0)
                    {
                        Vector3 thisStart = Camera.main.ScreenToWorldPoint(Input.touches[0].position); //世界坐标转换方式
                        Fitments.ThisGame.transform.position = new Vector3(thisStart.x, thisStart.y, 0);
                    }
                }
            }
            FFF = 0;
        }
    }
    //长按检测进入DanPick界面
    void Moves()
    {
        

        // Moving or lifting stops the hold timer. A stationary finger over a layer 8 collider,
        // while interaction is 0, sets detection to 1 so Update keeps adding to timea.
        if (Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            detection = 2;
            timea = 0;
        }
        else if (Input.GetTouch(0).phase == TouchPhase.Ended)
        {
            detection = 2;
            timea =0;
        }
        else if (Input.GetTouch(0).phase == TouchPhase.Stationary)
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null && hit.collider.gameObject.layer == 8&&interaction ==0)
            {
                detection = 1;
                // thistras is set to the first object held, and this class never clears cc.
                if (cc == 0)
                {
                    thistras = hit.collider.gameObject.transform;
                    cc = 1;
                }
                // After two seconds of holding, every later stationary frame repeats these steps:
                // placement mode is set through Socket1 and Fitments, the object becomes
                // Fitments.ThisGame and the shadow is shown.
                if (timea >= 2f)
                {
                    print(99999);
                    Socket1.Put = 0;
                    Fitments.positionGame = 1;
                    Socket1.isSue = 1;
                    Fitments.ThisGame = hit.collider.gameObject;
                    // The lookup name is the text before the first '(', so Table(Clone) gives
                    // Table; a name without '(' makes IndexOf return -1 and Substring throw.
                    ResolvingCSV.TraversalName(Fitments.ThisGame.name.Substring(0, Fitments.ThisGame.name.IndexOf('(')));
                    Fitments.ID = ResolvingCSV.WPID;
                    shadow.SetActive(true);
                }
            }
        }
    }
    void Update()
    {
        // Advances the hold timer started by Moves or by the release below.
        if (detection == 1)
        {
            timea += Time.deltaTime;
        }
        
        try
        {
            
            if (Input.GetMouseButtonUp(0))
            {

                // When nothing is hit, hit.transform is null and the exception is caught, so empty
                // clicks are ignored.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                
                // A release over a layer 8 object starts the timer above. Once timea has reached 2
                // seconds, a release over a layer 8 object enters placement mode the same way
                // Moves does.
                if (hit.transform.gameObject.layer == 8)
                {
                    detection = 1;
                    if (timea >= 2f)
                    {
                        Socket1.Put = 0;
                        Fitments.positionGame = 1;
                        Socket1.isSue = 1;
                        Fitments.ThisGame = hit.collider.gameObject;
                        ResolvingCSV.TraversalName(Fitments.ThisGame.name.Substring(0, Fitments.ThisGame.name.IndexOf('(')));
                        Fitments.ID = ResolvingCSV.WPID;
                        shadow.SetActive(true);
                    }
                    
                }
            }
        }
        catch { 
        }
        // Sits outside the try, so it still runs after a failed ray check.
        Monuse();

    }
}
