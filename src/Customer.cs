/*
 * Runs one canteen customer in a Unity 2D scene: it walks in, reaches the gate, looks around for a
 * seat, paths to a warming station to take a dish, may sit at a dining table to eat, walks to a
 * cashier to pay, then walks off. The ps field holds the current CustomerState, and every
 * FixedUpdate maps it to a numbered state of the StateMachine and ticks that machine, whose states
 * are built with a reference to this component. Grid movement goes through PathfindMaster requests
 * whose callback fills a node list that AutoMove uses up one node at a time, branching on ps when
 * the list runs out. curpoint and nextPoint hold the grid cell the customer stands on and the cell
 * it is heading to, and most path requests start from curpoint. Purchases and payments go to the
 * server as JSON over TcpScoketControll, while Update times a typed speech bubble and a rising
 * gold label.
 */
using System.Collections;
using System.Collections.Generic;
using huqiang;
using huqiang.Data;
using huqiang.UI;
using huqiang.UIComposite;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Pathfinding;
using GridMaster;
using HQFSM;
using System;
using huqiang.UIModel;
using UnityEngine.Profiling;

/// <summary>
/// Phases of a customer; UpdateAnimation maps Idle, Default, JoinGate, FindSeat, FindWarmStage,
/// Eat, Pay and Leave to machine ids, while None, FindDiningTable and SitDown have no mapping, so
/// while ps holds one of those the machine is not switched.
/// </summary>
public enum  CustomerState
{
    /// <summary>
    /// 结构异常
    /// </summary>
    None,
    /// <summary>
    /// 初始化状态
    /// </summary>
    Idle,
    /// <summary>
    /// 默认状态
    /// </summary>
    Default,
    /// <summary>
    /// 到达大门
    /// </summary>
    JoinGate,
    /// <summary>
    /// 寻找座位
    /// </summary>
    FindSeat,
    /// <summary>
    /// 吃饭状态
    /// </summary>
    Eat,
    /// <summary>
    /// 寻找保温台
    /// </summary>
    FindWarmStage,
    /// <summary>
    /// 寻找餐桌
    /// </summary>
    FindDiningTable,
    /// <summary>
    /// 离开
    /// </summary>
    Leave,
    /// <summary>
    /// 吃饭
    /// </summary>
    SitDown,
    /// <summary>
    /// 支付
    /// </summary>
    Pay
}
/// <summary>
/// Awake looks up child objects named acc, clothes, hair, npc, pants, cuisine and the Canvas dialog
/// and gold branches, so the prefab must contain them or the lookups throw.
/// </summary>
public class Customer : MonoBehaviour
{
    /// <summary>
    /// Built in InitMachine; its state ids 1 to 8 must match the numbers UpdateAnimation passes to
    /// TranslateState.
    /// </summary>
    public StateMachine machine;
    /// <summary>
    /// 状态
    /// </summary>
    public CustomerState ps = CustomerState.Default;
    /// <summary>
    /// World units per second, shared by every Translate call in this class.
    /// </summary>
    private float speed = 2f;
    /// <summary>
    /// Lines waiting for the bubble; SetTalk appends here, and Update takes the front entry each
    /// time the bubble timer runs out.
    /// </summary>
    private List<string> talks = new List<string>();
    //寻找座位时间
    private float FindSeatTime = 3f;
    //是否需要打包
    public bool ispack;
    //寻路点
    private List<Node> pathPont = new List<Node>();
    //下一个路径点
    private Node nextNode = new Node();
    
    //菜
    public SpriteRenderer cuisine;

    #region 服装
    /// <summary>
    /// Set in OnEnable; its acc, clothes, hair and pants numbers are appended to animation names in
    /// PlayAnimation, and a negative acc means no accessory layer.
    /// </summary>
    private CustomerClothing clothing;
    
    /// <summary>
    /// One Animator per body layer, each driven with the same base animation name.
    /// </summary>
    private Animator acc;
    private Animator clothes;
    private Animator hair;
    private Animator npc;
    private Animator pants;

    /// <summary>
    /// Renderers kept so GotoPay can set every layer's sorting order back to 0.
    /// </summary>
    private SpriteRenderer accSp;
    private SpriteRenderer clothesSp;
    private SpriteRenderer hairSp;
    private SpriteRenderer npcSp;
    private SpriteRenderer pantsSp;
    #endregion

    /// <summary>
    /// Second vector from GetCustomerPos; the walking direction for Move and for the last leg of
    /// leaving, where x equal to 1 means walking right.
    /// </summary>
    private Vector3 orientation;
    
    /// <summary>
    /// 是否已驱赶
    /// </summary>
    public bool istout;
    /// <summary>
    /// 已经支付
    /// </summary>
    public bool isPay;
    
    #region 对话框
    /// <summary>
    /// The bubble root is dialogText.parent, and textbg is its background resized by
    /// ChanagerDailog.
    /// </summary>
    private Transform dialogText;
    private Text dText;
    private RectTransform textbg;
    /// <summary>
    /// Seconds the current bubble line stays up; when it crosses zero, Update shows the next queued
    /// line or hides the bubble.
    /// </summary>
    private float dialogTextTime;
    /// <summary>
    /// SetTalk queues new lines instead of showing them while this is true; Update clears it once
    /// the queue is empty.
    /// </summary>
    private bool isdialog;
    /// <summary>
    /// The gold text itself; gold.parent.parent is the popup root that is shown, moved, hidden and
    /// mirrored.
    /// </summary>
    private Transform gold;
    /// <summary>
    /// Seconds left on the gold popup, set to 0.5 by SetAddGold.
    /// </summary>
    private float goldTime;
    #endregion
    
    //目标食堂点
    private List<CanteenPoint> canteenPoints = new List<CanteenPoint>();
    //大门
    
    private Vector3 gatepos;
    //是否有空位
    private bool isFindSeat;

    //自动寻路
    private bool isPathfinding;
    /// <summary>
    /// Normalized 2D direction from the customer to nextNode, computed once per node and set to
    /// zero when the path ends.
    /// </summary>
    private Vector3 dir;

    //保温台列表
    private List<WarmStageModel> warmStageModels;
    //当前保温台
    private WarmStageModel curWarmStage;
    //下一个点
    private Vector2 nextPoint;
    //当前所在点
    private Vector2 curpoint;
    /// <summary>
    /// Table chosen in SelectFood; GotoPay decrements its occupancy counters when the customer
    /// leaves it.
    /// </summary>
    private DiningTable table;  
    
    //菜品
    private CSV SelectFoodId;
    /// <summary>
    /// Seat handed out by the table in EatFood; its side decides which table counter GotoPay
    /// decrements.
    /// </summary>
    private SeatData seatData;

    /// <summary>
    /// Sent with both server requests; its id also selects the customer row that decides packing
    /// and leaving behaviour in FindSeat.
    /// </summary>
    public CustomerData customerData;

    private int wid;
    /// <summary>
    /// Purchase request built in WarmStageSelectFood; PayFun sums the prices of its foods, and
    /// while it is null the payment is 0.
    /// </summary>
    private RequestBUY_FOODData fOODData = null;

    //吃饭对象
    public GameObject game;
    /// <summary>
    /// Unity calls Awake before OnEnable, so the component lookups and the machine exist before
    /// OnEnable positions, flips and animates the customer.
    /// </summary>
    void Awake()
    {
        acc = transform.Find("acc").GetComponent<Animator>();
        accSp = acc.GetComponent<SpriteRenderer>();
        clothes = transform.Find("clothes").GetComponent<Animator>();
        clothesSp = clothes.GetComponent<SpriteRenderer>();
        hair = transform.Find("hair").GetComponent<Animator>();
        hairSp = hair.GetComponent<SpriteRenderer>();
        npc = transform.Find("npc").GetComponent<Animator>();
        npcSp = npc.GetComponent<SpriteRenderer>();
        pants = transform.Find("pants").GetComponent<Animator>();
        pantsSp = pants.GetComponent<SpriteRenderer>();
        
        //对话文本
        textbg = transform.Find("Canvas/dialog/Image") as RectTransform;
        // Text and background are found separately because the typing coroutine writes the text
        // while ChanagerDailog sizes both.
        dialogText = transform.Find("Canvas/dialog/dialogText");
        dText = dialogText.GetComponent<Text>();
        // The bubble stays hidden until SetTalk or the queue in Update shows it.
        dialogText.parent.gameObject.SetActive(false);
        
        //金币
        gold = transform.Find("Canvas/gold/gold/goldText");
        // Popup hidden until SetAddGold; the goldText lookup reaches two levels below its root.
        gold.parent.parent.gameObject.SetActive(false);
        
        // Dish held in the hand; SelectFood sets its sprite and EatFood moves it onto the table
        // plate.
        cuisine = transform.Find("cuisine").GetComponent<SpriteRenderer>();

        //初始化状态机
        InitMachine();
    }

    /// <summary>
    /// 初始化状态机
    /// </summary>
    public void InitMachine()
    {
        // The numeric ids given here are the ones UpdateAnimation passes to TranslateState, so
        // each pair must stay in step.
        DefaultState defaultState = new DefaultState(1, this);
        IdleState idleState = new IdleState(2, this);
        JoinGateState joinGateState = new JoinGateState(3, this);
        FindSeatState findSeatState = new FindSeatState(4, this);
        FindWarmStageState findWarmStageState = new FindWarmStageState(5, this);
        EatState sitDownState = new EatState(6, this);
        PayState payState = new PayState(7, this);
        LeaveState leaveState=new LeaveState(8,this);
        
        // The default state goes to the constructor rather than AddState, and ps is set to Default
        // so UpdateAnimation asks for that same id 1.
        machine = new StateMachine(defaultState);
        machine.AddState(joinGateState);
        machine.AddState(idleState);
        machine.AddState(findSeatState);
        machine.AddState(findWarmStageState);
        machine.AddState(sitDownState);
        machine.AddState(payState);
        machine.AddState(leaveState);
        ps = CustomerState.Default;
    }
    /// <summary>
    /// Syncs the machine to ps rather than playing animations; because FixedUpdate calls it every
    /// tick, assigning ps anywhere switches the machine state on the next physics step.
    /// </summary>
    private void UpdateAnimation()
    {
        switch (ps)
        {
            case CustomerState.Idle:
                machine.TranslateState(2);
                break;
            case CustomerState.Default:
                machine.TranslateState(1);
                break;
            case CustomerState.JoinGate:
                machine.TranslateState(3);
                break;
            case CustomerState.FindSeat:
                machine.TranslateState(4);
                break;
            case CustomerState.FindWarmStage:
                machine.TranslateState(5);
                break;
            case CustomerState.Eat:
                machine.TranslateState(6);
                break;
            case CustomerState.Pay:
                machine.TranslateState(7);
                break;
            case CustomerState.Leave:
                machine.TranslateState(8);
                break;
        }
    }

    /// <summary>
    /// Unity's Destroy is deferred to the end of the frame, so when another page is open the rest
    /// of OnEnable still runs before the object goes away.
    /// </summary>
    private void OnEnable()
    {
        
        if (UIPage.CurrentPage!= null && UIPage.CurrentPage.GetType() != typeof(CanteenPage))
        {
            Destroy(this.gameObject);
        }
        
        cuisine.sprite = null;
        Vector3 camerapos = Camera.main.transform.position;
        // Element 0 is the spawn position and element 1 the walking direction, so the array must
        // hold at least two vectors.
        Vector3[] npcs = CustomerController.Instance.GetCustomerPos();
        transform.position = npcs[0];
        orientation = npcs[1];
        // An x of exactly 1 means walking right, so the sprite is mirrored with scale -1; any
        // other value keeps scale 1. The bubble and gold popup are children, and giving them the
        // same local scale cancels the mirror (-1 times -1), so their text reads the right way
        // round.
        if (orientation.x == 1.0f)
        {
            transform.localScale = new Vector3(-1, 1, 1);
            dialogText.localScale = transform.localScale;
            gold.parent.parent.localScale = transform.localScale;
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
            dialogText.localScale = transform.localScale;
            gold.parent.parent.localScale = transform.localScale;
        }

        // A new outfit is rolled each time the object is enabled, and the accessory layer is shown
        // only when the outfit has one.
        clothing = CustomerController.Instance.RandomClothing();
        if (clothing.acc >= 0)
        {
            acc.gameObject.SetActive(true);
        }
        else
        {
            acc.gameObject.SetActive(false);
        }
        
        PlayAnimation("walk");
        //驱赶完成
        istout = false;
    }
    /// <summary>
    /// 到达大门状态
    /// </summary>
    public void JoinGateState()
    {
        // Moves along one axis per tick, x first and then y, each within a 0.001 tolerance, while
        // turning to face the walking direction. Example: gate x 5, position x 4.99, speed 2 and a
        // 0.02 s step move it 0.04 to 5.03; the gap is now below 0.001, so x is snapped to 5.
        if (gatepos.x - transform.position.x >= 0.001f)
        {
            transform.Translate(Vector3.right * Time.deltaTime * speed);
            transform.localScale = new Vector3(-1, 1, 1);
            dialogText.localScale = transform.localScale;
            gold.parent.parent.localScale = transform.localScale;
            
            // Overshoot check: a step that crosses the target snaps x onto it so the next tick
            // moves on to the y axis.
            if (gatepos.x - transform.position.x < 0.001f)
            {
                Vector3 pos = transform.position;
                pos.x = gatepos.x;
                transform.position = pos;
            }
        }
        else if (transform.position.x - gatepos.x >= 0.001f)
        {
            transform.Translate(Vector3.left * Time.deltaTime * speed);
            transform.localScale = new Vector3(1, 1, 1);
            dialogText.localScale = transform.localScale;
            gold.parent.parent.localScale = transform.localScale;
            if (transform.position.x - gatepos.x < 0.001f)
            {
                Vector3 pos = transform.position;
                pos.x = gatepos.x;
                transform.position = pos;
            }
        }
        else if (gatepos.y - transform.position.y >= 0.001f)
        {
            transform.Translate(Vector3.up * Time.deltaTime * speed);
            
            // Arriving at gate height from below ends the walk: the look-around timer restarts at
            // 3 s, curpoint becomes grid cell (20, 2), the gate node JoinCanteen aimed at, and ps
            // switches to FindSeat.
            if (gatepos.y - transform.position.y < 0.001f)
            {
                Vector3 pos = transform.position;
                pos.x = gatepos.x;
                transform.position = pos;
                isFindSeat = true;
                FindSeatTime = 3f;
                curpoint.x = 20;
                curpoint.y = 2;
                ps = CustomerState.FindSeat;
            }
        }
        else if (transform.position.y - gatepos.y >= 0.001f)
        {
            // Coming from above only snaps the position; the hand-over to FindSeat happens solely
            // in the upward branch.
            transform.Translate(Vector3.down * Time.deltaTime * speed);
            if (transform.position.y - gatepos.y < 0.001f)
            {
                Vector3 pos = transform.position;
                pos.x = gatepos.x;
                transform.position = pos;
            }
        }
    }
    
    /// <summary>
    /// Removes the customer once another page is shown, then runs the bubble and gold timers on
    /// frame time.
    /// </summary>
    void Update()
    {
        
        if (UIPage.CurrentPage!= null && UIPage.CurrentPage.GetType() != typeof(CanteenPage))
        {
            Destroy(this.gameObject);
        }

        // Each line stays 3 s; when the timer runs out, the next queued line is shown and typed
        // from a fresh 3 s, or the bubble hides and isdialog clears.
        if (dialogTextTime > 0)
        {
            dialogTextTime -= Time.deltaTime;
            if (dialogTextTime <= 0)
            {
                if (talks.Count > 0)
                {
                    dialogTextTime = 3;
                    content = talks[0];
                    dialogText.parent.gameObject.SetActive(true);
                    talks.RemoveAt(0);
                    Debug.Log("开始打字");
                    StartCoroutine("WritingString");
                }
                else
                {
                    dialogText.parent.gameObject.SetActive(false);
                    isdialog = false;
                }
            }
        }

        // The popup climbs 1200 canvas units per second for its 0.5 s, about 600 units in total.
        // When it expires, a customer who has not paid says a line through SetTalk.
        if (goldTime > 0)
        {
            goldTime -= Time.deltaTime;
            gold.parent.parent.transform.localPosition += Vector3.up * Time.deltaTime * 1200f;
            if (goldTime <= 0)
            {
                gold.parent.parent.gameObject.SetActive(false);
                if (!isPay)
                {
                    SetTalk("我暂时不饿");
                }
            }
        }
    }

    /// <summary>
    /// ps is synced before the tick, so a change made in Update or in a path callback takes effect
    /// in this same machine update.
    /// </summary>
    private void FixedUpdate()
    {
        UpdateAnimation();
        machine.Update();
    }

    //默认状态
    public void Move()
    {
        // Translate in self space follows rotation and ignores scale, so the -1 x scale used for
        // facing does not reverse this movement.
        transform.Translate(orientation * Time.deltaTime*speed);
    }

    /// <summary>
    /// 播放对应的动画
    /// </summary>
    /// <param name="name"></param>
    public void PlayAnimation(string name)
    {
        // Nothing plays until OnEnable has rolled an outfit.
        if (clothing == null)
        {
            return;
        }
        // The pants layer stands in for all layers: if it already plays this animation, the call
        // returns, so a per-tick call does not restart the clip. Example: name "walk" with pants 3
        // checks for state "walk3".
        if (pants.GetCurrentAnimatorStateInfo(0).IsName(name + clothing.pants))
        {
            return;
        }

        if (clothing.acc>=0)
        {
            acc.Play(name + clothing.acc);
            // Update(0) evaluates the new state immediately so all layers show the same pose in
            // the same frame.
            acc.Update(0);
        }
        clothes.Play(name + clothing.clothes);
        clothes.Update(0);
        hair.Play(name + clothing.hair);
        hair.Update(0);
        // The base body clip uses the plain name with no outfit number and always starts from
        // normalized time 0.
        npc.Play(name,-1,0);
        npc.Update(0);
        pants.Play(name + clothing.pants);
        pants.Update(0);
    }

    /// <summary>
    /// Starts typing with a 3 s lifetime when no bubble is active, otherwise queues the line for
    /// Update to show later; the text is cleared first because WritingString grows it from its
    /// current length.
    /// </summary>
    public void SetTalk(string dat)
    {
        if (!isdialog )
        {
            dialogTextTime = 3f;
            dText.text = ("");
            content = dat;
            dialogText.parent.gameObject.SetActive(true);
            StartCoroutine("WritingString");
        }
        else
        {
            talks.Add(dat);
        }
    }
    /// <summary>
    /// Line being typed; WritingString reveals it and Update replaces it with queued lines.
    /// </summary>
    string content;
    /// <summary>
    /// Reveals one more character every 0.1 s until the shown text is as long as content, so a
    /// 5-character line takes 0.5 s. Each step re-anchors the text to the side the customer faces
    /// and resizes the bubble.
    /// </summary>
    IEnumerator WritingString()
    {
        textbg.sizeDelta = new Vector2(700, 400);
        Debug.Log("打字");
        while (dText.text.Length < content.Length)
        {
            yield return new WaitForSeconds(0.1f);
            Debug.Log("8888888888888");
            dText.text = (content.Substring(0, dText.text.Length + 1));
            // Every scale set in this class is exactly 1 or -1, so one of these exact comparisons
            // matches; a mirrored customer anchors the text lower-left, an unmirrored one
            // lower-right.
            if (transform.localScale.x == -1)
            {
                dText.rectTransform.pivot = new Vector2(0, 0);
                dText.alignment = TextAnchor.LowerLeft;
            }
            else if (transform.localScale.x == 1)
            {
                dText.rectTransform.pivot = new Vector2(1f, 0);
                dText.alignment = TextAnchor.LowerRight;
            }
            ChanagerDailog(dText.text);
        }
    }

    /// <summary>
    /// 改变对话框的大小
    /// </summary>
    /// <param name="str"></param>
    void ChanagerDailog(string str)
    {
        // Lays out 7 characters per row: hdNum is the row count rounded up, plus one when there is
        // more than one row. Example: 10 characters give 1, then 2 for the remainder, then 3; the
        // text box becomes 2200 by 1000 and the background 2450 by 1260. Five characters give one
        // row, a 1950 by 660 background and a 2200 by 400 text box.
        int num = str.Length;
        int hdNum = num / 7;
        if (num % 7 != 0)
        {
            hdNum += 1;
        }
        if (hdNum > 1)
        {
            hdNum += 1;
        }
        Debug.Log(hdNum);
        if (num <= 7)
        {

            textbg.sizeDelta = new Vector2(700 + 250 * num, 660);
            dText.rectTransform.sizeDelta = new Vector2(2200, 100 + hdNum * 300);
        }
        else
        {
            dText.rectTransform.sizeDelta = new Vector2(2200, 100 + hdNum * 300);
            textbg.sizeDelta = new Vector2(700+250 * 7, 360+hdNum*300);
        }
    }

    /// <summary>
    /// 实例化金币文本的同时获取金币数量
    /// </summary>
    /// <param name="num"></param>
    public void SetAddGold(int num)
    {
        // Shows the amount with a plus sign and starts the 0.5 s rise that Update animates and
        // then hides.
        gold.GetComponent<Text>().text = ("+" + num);
        goldTime = 0.5f;
        gold.parent.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// 顾客走向食堂
    /// </summary>
    public void JoinCanteen()
    {
        // The gate is grid cell (20, 2); its world position becomes the walk target, and setting
        // ps makes the next FixedUpdate move the machine to id 3.
        Node node = GridBase.GetInstance().grid[20, 2, 0];
        gatepos = node.worldObject.transform.position;
        ps = CustomerState.JoinGate;
        Debug.Log(CustomerController.Instance.SceneFurnitures.Count);
    }
    /// <summary>
    /// 寻找座位状态
    /// </summary>
    public void FindSeat()
    {
        // The value before the decrement is kept so each threshold (2 s, 1 s, 0) fires on exactly
        // one tick, the one where the timer crosses it. Example: starting at 3, the customer faces
        // the other way at 2 s, turns back at 1 s, and decides at 0; after that no branch fires
        // again.
        float time = FindSeatTime;
        FindSeatTime -= Time.deltaTime;
        if (FindSeatTime <= 0 && time > 0)
        {
            //是否有空位
            if (CustomerController.Instance.GetVacancy())
            {
                Debug.Log("有空位");
                CustomerTable customerTable = ResolvingCSV.GetCustomerTableByID(customerData.id);

                if (customerTable != null)
                {
                    if (customerTable.pack == 0)
                    {
                        FindWarmStage();
                    }
                    else
                    {
                        Debug.Log("顾客需要打包");
                        ispack = true;
                        FindWarmStage();
                    }
                }
                else
                {
                    Debug.Log("顾客属性为空");
                }
            }
            else
            {
                Debug.Log("没空位");
                CustomerTable customerTable = ResolvingCSV.GetCustomerTableByID(customerData.id);
                if (customerTable != null)
                {
                    //如果顾客是立即离开的
                    if (customerTable.type == 0)
                    {
                        ps = CustomerState.Leave;
                    }
                    else
                    {
                        ispack = true;
                        FindWarmStage();
                    }
                }
            }
        }
        else if (FindSeatTime <= 2 && time > 2)
        {
            // Turning around at 2 s and again at 1 s makes the customer look both ways before
            // deciding.
            transform.localScale = new Vector3(-transform.localScale.x, 1, 1);
            dialogText.localScale = transform.localScale;
            gold.parent.parent.localScale = transform.localScale;
        }
        else if (FindSeatTime <= 1 && time > 1)
        {
            transform.localScale = new Vector3(-transform.localScale.x, 1, 1);
            dialogText.localScale = transform.localScale;
            gold.parent.parent.localScale = transform.localScale;
        }
    }
    
    /// <summary>
    /// 寻找保温台
    /// </summary>
    private void FindWarmStage()
    {
        // Gathers every warming station in the scene; the chosen one is removed from the list so
        // WarmStageSelectFood can try the rest if it holds no dish. With none present the customer
        // only logs and stays in FindSeat.
        warmStageModels = new List<WarmStageModel>();
        warmStageModels.AddRange(FindObjectsOfType<WarmStageModel>());
        //场景内是否有保温台
        if (warmStageModels.Count > 0)
        {
            Debug.Log("寻路到最近保温台");
            
            WarmStageModel stage = warmStageModels[0];
            
            float dis = float.MaxValue;
            // 判断那个保温台离自己近
            for (int i =0;i<warmStageModels.Count;i++)
            {
                foreach (WarmStageModel warmStageModel in warmStageModels)
                {
                    if (Vector2.Distance(warmStageModels[i].transform.position, transform.position) < dis)
                    {
                        dis = Vector2.Distance(warmStageModels[i].transform.position, transform.position);
                        stage = warmStageModels[i];
                    }
                }
            }
            warmStageModels.Remove(stage);
            curWarmStage = stage;
            // nextPoint keeps the target cell so AutoMove can set curpoint to it when the path
            // ends. The request starts at gate cell (20, 2) because FindSeat, this method's only
            // caller, runs at the gate.
            Vector2 v = curWarmStage.GetSetCoords();
            nextPoint = v;
            PathfindMaster.GetInstance().RequestPathfind(GridBase.GetInstance().grid[20, 2, 0],GridBase.GetInstance().grid[(int)v.x,(int)v.y,0],PathfindingJobCompleteBcke);
            ps = CustomerState.FindWarmStage;

        }
        else
        {
            Debug.Log("没有保温台");
        }
    }
    /// <summary>
    /// 寻路完成回调
    /// </summary>
    /// <param name="path"></param>
    public void PathfindingJobCompleteBcke(List<Node> path)
    {
        //如果是真路径就跟新path[] 为假就更新假的二维数组
        if (path.Count > 0)
        {
            //更改目标点
            pathPont = path;
            // The first node becomes the immediate target and is removed, so pathPont holds only
            // the nodes still ahead; facing and dir are then set toward that node.
            nextNode = pathPont[0];
            pathPont.RemoveAt(0);
            if (transform.position.x > nextNode.worldObject.transform.position.x)
            {
                transform.localScale = new Vector3(1, 1, 1);
                dialogText.localScale = transform.localScale;
                gold.parent.parent.localScale = transform.localScale;
            }
            else
            {
                transform.localScale = new Vector3(-1, 1, 1);
                dialogText.localScale = transform.localScale;
                gold.parent.parent.localScale = transform.localScale;
            }
            dir= ((Vector2)nextNode.worldObject.transform.position - (Vector2)transform.position).normalized;
            isPathfinding = true;
        }
        else
        {
            // An empty path is replaced by a two-step route: first to the target column on the
            // current row, then to the target cell. Example: curpoint (20, 2) and nextPoint (12,
            // 6) give (12, 2) then (12, 6).
            List<Node> error = new List<Node>();
            error.Add(GridBase.GetInstance().grid[(int) nextPoint.x, (int) curpoint.y, 0]);
            error.Add(GridBase.GetInstance().grid[(int) nextPoint.x, (int) nextPoint.y, 0]);
            nextNode = error[0];
            pathPont = error;
            pathPont.RemoveAt(0);
            if (transform.position.x > nextNode.worldObject.transform.position.x)
            {
                transform.localScale = new Vector3(1, 1, 1);
                dialogText.localScale = transform.localScale;
                gold.parent.parent.localScale = transform.localScale;
            }
            else
            {
                transform.localScale = new Vector3(-1, 1, 1);
                dialogText.localScale = transform.localScale;
                gold.parent.parent.localScale = transform.localScale;
            }
            dir = ((Vector2)nextNode.worldObject.transform.position - (Vector2)transform.position).normalized;
            
            isPathfinding = false;
            // When seat cells from SelectFood remain, the last one is popped and a new path is
            // requested from curpoint, while the two-step route stays loaded until the callback
            // runs again.
            if (canteenPoints.Count > 0)
            {
                Vector2 vector2 = canteenPoints[canteenPoints.Count - 1].pos;
                canteenPoints.RemoveAt(canteenPoints.Count - 1);
                Debug.Log("目标点" +vector2);
                nextPoint = vector2;
                Debug.Log("桌子名字"+table.name);
                PathfindMaster.GetInstance().RequestPathfind(GridBase.GetInstance().grid[(int)curpoint.x, (int)curpoint.y, 0],GridBase.GetInstance().grid[(int)vector2.x, (int)vector2.y, 0], PathfindingJobCompleteBcke);
            }
            else
            {
                isPathfinding = true;
            }
            Debug.Log("无法到达");
        }
    }
    /// <summary>
    /// 自动寻路到场景内物体
    /// </summary>
    public void AutoMove()
    {
        // Needs a target node with a world object, and treats it as reached within 0.1 units.
        // Facing is updated every tick from the target's x position.
        if (nextNode !=null&&nextNode.worldObject != null )
        {
            transform.Translate(dir * Time.deltaTime*speed);
            if (nextNode.worldObject.transform.position.x > transform.position.x )
            {
                transform.localScale = new Vector3(-1, 1, 1);
                dialogText.localScale = transform.localScale;
                gold.parent.parent.localScale = transform.localScale;
            }
            else
            {
                transform.localScale = new Vector3(1, 1, 1);
                dialogText.localScale = transform.localScale;
                gold.parent.parent.localScale = transform.localScale;
            }
            if (Vector2.Distance(transform.position, nextNode.worldObject.transform.position) <= 0.1f)
            {
                //切换到下一个路径点
                if (pathPont.Count > 0)
                {
                    // dir is recomputed from the current position at each node so small overshoots
                    // do not add up along the path.
                    nextNode = pathPont[0];
                    dir = ((Vector2)nextNode.worldObject.transform.position -(Vector2) transform.position).normalized;
                    pathPont.RemoveAt(0);
                }
                else
                {
                    // The path is done: curpoint moves to the reached cell so later requests start
                    // there, and nextNode is cleared so this branch runs once before the ps
                    // dispatch.
                    dir = Vector3.zero;
                    curpoint = nextPoint;
                    nextNode = null;
                    Debug.Log("寻路完成");
                    switch (ps)
                    {
                        //寻找保温台
                        case CustomerState.FindWarmStage:
                            WarmStageSelectFood();
                            break;
                        //寻找餐桌
                        case CustomerState.FindDiningTable:
                            // EatFood returns early when ps is already Eat, so it must run before
                            // ps is changed here.
                            EatFood();
                            ps = CustomerState.Eat;
                            break;
                        case CustomerState.Pay:
                            PayFun();
                            break;
                        case CustomerState.Leave:
                            // Unregisters from the controller and takes one step. Setting
                            // orientation.x to minus the x scale turns it into the facing
                            // direction, because scale -1 means facing right; later ticks with no
                            // target node use the fallback below.
                            CustomerController.Instance.RemoveCustomers(this);
                            if (transform.position.y >= -3.5f)
                            {
                                transform.Translate(Vector3.down * Time.deltaTime * speed);
                                orientation.x = -transform.localScale.x;
                            }
                            else
                            {
                                transform.Translate(orientation * Time.deltaTime * speed);
                            }
                            break;
                    }
                }
            }
        }else 
        if(ps == CustomerState.Leave)
        {
            // Leaving walks down until y drops below -3.5, then along orientation.
            if (transform.position.y >= -3.5f)
            {
                transform.Translate(Vector3.down * Time.deltaTime * speed);
            }
            else
            {
                transform.Translate(orientation * Time.deltaTime * speed);
            }
        }
    }

    /// <summary>
    /// 吃饭
    /// </summary>
    public void EatFood()
    {
        //返回到达餐桌，吃饭
        if (ps == CustomerState.Eat)
        {
            // Guards against a second seating of the same customer.
            return;
        }
        Debug.Log("抵达餐桌，坐下");
        SeatData data = table.GetSeatTra();
        seatData = data;
        // An empty object is created under the seat anchor; GotoPay detaches it again.
        game = new GameObject();
        game.transform.SetParent(data.prent);
        if (data.seatLeft)
        {
            transform.localScale = new Vector3(-1, 1, 1);
            dialogText.localScale = transform.localScale;
            gold.parent.parent.localScale = transform.localScale;
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
            dialogText.localScale = transform.localScale;
            gold.parent.parent.localScale = transform.localScale;
        }
        // The world position assignment after it is what places the customer on the seat anchor.
        transform.localPosition = Vector3.zero;
        transform.position = data.prent.position;
     
        // The dish moves from the hand onto the table plate, and the hand sprite is cleared.
        data.food.gameObject.SetActive(true);
        data.food.sprite = cuisine.sprite;
        cuisine.sprite = null;
        Debug.Log(CustomerController.Instance.eatTime);
        // Paying is delayed by the controller's eat time; Expel cancels this timer to pay at once.
        Invoke("GotoPay",CustomerController.Instance.eatTime);
    }
    
    /// <summary>
    /// 客户驱赶
    /// </summary>
    public void Expel()
    {
        // Customers who have not started eating leave through LeaveCanteen, an eating customer
        // skips the rest of the meal and goes to pay, and customers already paying or leaving are
        // not affected.
        switch (ps)
        {
            case CustomerState.JoinGate:
                LeaveCanteen();
                break;
            //寻找座位
            case CustomerState.FindSeat:
                LeaveCanteen();
                break;
            //寻找保温台
            case CustomerState.FindWarmStage:
                LeaveCanteen();
                break;
            //寻找餐桌
            case CustomerState.FindDiningTable:
                LeaveCanteen();
                break;
            //手里拿着食物的
            case CustomerState.Eat:
                CancelInvoke("GotoPay");
                GotoPay();
                break;
        }
        
    }
    
    /// <summary>
    /// 选择食物
    /// </summary>
    public  void WarmStageSelectFood()
    {
        // Takes only the first slot that holds a dish, so each visit buys at most one item, and
        // marks that slot -1 so it is not taken again. Example: [-1, 7, 9] takes item 7 from slot
        // 1 and leaves [-1, -1, 9].
        fOODData = new RequestBUY_FOODData();
        fOODData.customerData = customerData;
        fOODData.foods = new List<FoodData>();
        for (int i = 0; i < curWarmStage.propIds.Length;i++)
        {
            
            if (curWarmStage.propIds[i] != -1)
            {
                FoodData food = new FoodData(); 
                food.seat = i;
                food.itemId =curWarmStage.propIds[i];
                food.wid=curWarmStage.wId;
                fOODData.foods.Add(food);
                curWarmStage.propIds[i] = -1;
                break;
            }
        }
        if (fOODData.foods.Count > 0)
        {
            Debug.Log("这里有我喜欢的菜品");
            CSV cSV = ResolvingCSV.ItemTableDataByID(fOODData.foods[0].itemId);
            SelectFoodId = cSV;
            wid = curWarmStage.wId;
            // The dish shows after a 1 s delay, and the purchase is sent now as JSON with the
            // customer data, chosen food and controller size value.
            Invoke("SelectFood", 1.0f);
            curWarmStage.RefreshPropIds();
            fOODData.size = CustomerController.Instance.clickcustomer;
            RequestBUY_FOOD requestBUY_FOOD = new RequestBUY_FOOD();
            requestBUY_FOOD.id = 1036;
            requestBUY_FOOD.ver = "0.01";
            
            requestBUY_FOOD.data = fOODData;
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(requestBUY_FOOD));
        }
        else
        {
            // No dish here: another remaining station is taken out of the list and a path
            // requested from the current cell. With none left the customer leaves after 1 s,
            // unless it is already leaving.
            if (warmStageModels.Count > 0)
            {
                curWarmStage = warmStageModels[0];
                float dis = float.MaxValue;
                // 判断那个保温台离自己近
                for (int i = 0; i < warmStageModels.Count; i++)
                {
                    if (Vector2.Distance(warmStageModels[i].transform.position, transform.position) < dis)
                    {
                        curWarmStage = warmStageModels[i];
                    }
                }
                warmStageModels.Remove(curWarmStage);
                Vector2 v = curWarmStage.GetSetCoords();
                nextPoint = v;
                PathfindMaster.GetInstance().RequestPathfind(GridBase.GetInstance().grid[(int)curpoint.x, (int)curpoint.y, 0],
                    GridBase.GetInstance().grid[(int)v.x, (int)v.y, 0], PathfindingJobCompleteBcke);
            }
            else
            {
                if (ps != CustomerState.Leave)
                {
                    Debug.Log("没有我喜欢的菜品");
                    Invoke("LeaveCanteen", 1.0f);
                }   
            }
        }
    }

    /// <summary>
    /// /显示选择好的食物
    /// </summary>
    public void SelectFood()
    {
        // The dish sprite comes from the "pictures.unity3d" bundle by the item's icon name.
        CSV itemCsv = SelectFoodId;
        //这张菜的精灵图
        cuisine.sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(itemCsv.icon), itemCsv.icon);
        // Takeaway customers and scenes without tables go straight to paying.
        if (ispack)
        {
            Debug.Log("SB打包客户");
            GotoPay();
        }
        else
        {
            //找餐桌
            var tables = FindObjectsOfType<DiningTable>();
            if (tables.Length == 0)
            {
                Debug.Log("场景内没位置");
                GotoPay();
            }
            // Takes the first table whose GetSeat returns true; its last seat cell becomes the
            // target and the others stay in canteenPoints for the empty-path callback. If no table
            // reports a seat, ps stays FindWarmStage and nothing is requested.
            for (int i = 0; i < tables.Length; i++)
            {
                if (tables[i].GetSeat()==true)
                {
                    table = tables[i];
                    var v = tables[i].GetSetCoords();
                    canteenPoints.AddRange(v);
                    Vector2 vector2 = canteenPoints[canteenPoints.Count - 1].pos;
                    canteenPoints.RemoveAt(canteenPoints.Count -1);
                    Debug.Log("目标点" + vector2);
                    nextPoint = vector2;
                    Debug.Log("桌子名字" + table.name);
                    PathfindMaster.GetInstance().RequestPathfind(GridBase.GetInstance().grid[(int)curpoint.x,(int)curpoint.y, 0],
                        GridBase.GetInstance().grid[(int)vector2.x, (int)vector2.y, 0], PathfindingJobCompleteBcke);
                    ps = CustomerState.FindDiningTable;
                    break;
                }
            }
        }
    }
    /// <summary>
    /// 离开食堂
    /// </summary>
    public void LeaveCanteen()
    {
        // The exit is grid cell (20, 0), and ps is set to Leave so AutoMove's end-of-path branch
        // walks the customer off screen.
        ps = CustomerState.Leave;
        nextPoint.x = 20;
        nextPoint.y = 0;
        PathfindMaster.GetInstance().RequestPathfind(GridBase.GetInstance().grid[(int)curpoint.x, (int)curpoint.y, 0],
            GridBase.GetInstance().grid[(int)nextPoint.x, (int)nextPoint.y, 0], PathfindingJobCompleteBcke);
    }
    
    /// <summary>
    /// 去收银台
    /// </summary>
    public void GotoPay()
    {
        // Frees the seat only when a table was chosen; the side counter to decrement comes from
        // the seat handed out in EatFood.
        if (table != null)
        {
            table.occupy--;
            if (seatData.seatLeft)
            {
                table.leftOccupy--;
            }
            else
            {
                table.rightOccupy--;
            }
        }
        Debug.Log("爷爷饱了");
        if (seatData != null)
        {
            seatData.food.sprite = null;
            if (game != null)
            {
                game.transform.SetParent(null);
            }         
            
            // Every body layer is set back to sorting order 0 after sitting.
            npcSp.sortingOrder = 0;
            pantsSp.sortingOrder = 0;
            clothesSp.sortingOrder = 0;
            hairSp.sortingOrder = 0;
            accSp.sortingOrder = 0;
            
        }
        // Paths to the first cashier desk found and switches ps to Pay; with no desk in the scene
        // ps stays unchanged.
        CashierDesk[] cashierDesks = FindObjectsOfType<CashierDesk>();
        for (int i =0;i<cashierDesks.Length;i++)
        {
            if (cashierDesks[i] != null)
            {
                var v = cashierDesks[i].GetSetCoords();
                nextPoint = v;
                PathfindMaster.GetInstance().RequestPathfind(GridBase.GetInstance().grid[(int)curpoint.x, (int)curpoint.y, 0],
                    GridBase.GetInstance().grid[(int)nextPoint.x, (int)nextPoint.y, 0], PathfindingJobCompleteBcke);
                ps = CustomerState.Pay;
                break;
            }
        }
    }
    /// <summary>
    /// 支付
    /// </summary>
    public void PayFun()
    {
        // Leaving is scheduled 1 s ahead, while the payment is processed now.
        Invoke("LeaveCanteen",1.0f);
        // Sums the price of every bought food and scales it by CanteenPage.earnings for the gold
        // label. Example: one item priced 30 with earnings 2 shows "+60".
        int num = 0;
        if (fOODData != null)
        {
            for (int i = 0; i < fOODData.foods.Count; i++)
            {
                CSVFood foodByID = ResolvingCSV.GetFoodByID(fOODData.foods[i].itemId);
                num += foodByID.pricing;
            }
        }
        // isPay stops Update from showing the unfed line when this gold popup expires.
        isPay = true;
        SetAddGold(num*CanteenPage.earnings);
        cuisine.sprite = null;
        RequestPAY_GOLD requestPAY_GOLD = new RequestPAY_GOLD();
        requestPAY_GOLD.id = 1038;
        requestPAY_GOLD.ver = "0.01";
        requestPAY_GOLD.data = new PAY_GOLD();
        requestPAY_GOLD.data.customerData = customerData;
        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(requestPAY_GOLD));
    }
}
