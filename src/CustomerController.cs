using System.Collections.Generic;
using GridMaster;
using huqiang.Data;
using huqiang.UIModel;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The canteen's customers. The server names them (GET_CUSTOMER_DATA 1035 -> 2035); they arrive
/// one by one on the street below the door, walk in while the restaurant is open, and are removed
/// once they have walked off the street. While the restaurant is open and nobody is waiting,
/// more are asked for every RequestInterval seconds (the first OpenDelay seconds after opening).
/// MainScript calls Update every frame.
/// </summary>
public class CustomerController
{
    static CustomerController instance;
    public static CustomerController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CustomerController();
            }
            return instance;
        }
    }

    /// <summary>常量表 row holding the seconds a customer eats.</summary>
    public const int EatTimeConstId = 24;
    const float ArriveInterval = 2f;
    const float RequestInterval = 30f;
    const float OpenDelay = 2f;
    const int MaxCustomers = 6;
    /// <summary>Customers appear this far left or right of the door, on the street at StreetY.</summary>
    const float StreetX = 12f;
    const float StreetY = -4.5f;

    /// <summary>吃饭时间 (seconds).</summary>
    public float eatTime = 5f;
    /// <summary>Customers the player canvassed by tapping; sent with each dish bought (BUY_FOOD size).</summary>
    public int clickcustomer;
    /// <summary>The furniture CanteenPage placed; the grid keeps customers off it.</summary>
    public List<GameObject> SceneFurnitures = new List<GameObject>();

    readonly Queue<CustomerData> arrivals = new Queue<CustomerData>();
    readonly List<Customer> customers = new List<Customer>();
    readonly List<Customer> leaving = new List<Customer>();
    readonly System.Random random = new System.Random();
    float arriveTime;
    float requestTime = RequestInterval;
    bool wasOpen;
    float sinceRequest = float.MaxValue;
    int count;

    public void Init()
    {
        ConstTable row = ResolvingCSV.GetConstTableByID(EatTimeConstId);
        if (row != null && row.value > 0)
        {
            eatTime = row.value;
        }
        arrivals.Clear();
        customers.Clear();
        leaving.Clear();
        clickcustomer = 0;
    }

    /// <summary>Open for business: on the canteen page with the shop open (decorating is off then).</summary>
    public bool IsOpen
    {
        get { return UIPage.CurrentPage is CanteenPage && !SceneInteractive.IsLongPress; }
    }

    public void Update(float dt)
    {
        customers.RemoveAll(c => !c);
        leaving.RemoveAll(c => !c);
        if (!(UIPage.CurrentPage is CanteenPage))
        {
            return;
        }
        // Whoever has walked off either end of the street is gone.
        foreach (Customer c in customers.ToArray())
        {
            if (Mathf.Abs(c.transform.position.x) > StreetX + 1f)
            {
                RemoveCustomers(c);
            }
        }
        foreach (Customer c in leaving.ToArray())
        {
            if (Mathf.Abs(c.transform.position.x) > StreetX + 1f)
            {
                leaving.Remove(c);
                Object.Destroy(c.gameObject);
            }
        }
        arriveTime -= dt;
        if (arrivals.Count > 0 && arriveTime <= 0)
        {
            Spawn(arrivals.Dequeue());
            arriveTime = ArriveInterval;
        }
        // Opening the doors brings the first customers soon after, unless they were just asked for.
        sinceRequest += dt;
        if (IsOpen && !wasOpen && sinceRequest > OpenDelay * 2)
        {
            requestTime = Mathf.Min(requestTime, OpenDelay);
        }
        wasOpen = IsOpen;
        if (IsOpen && arrivals.Count == 0 && customers.Count < MaxCustomers)
        {
            requestTime -= dt;
            if (requestTime <= 0)
            {
                GetCustomer();
            }
        }
    }

    /// <summary>请求顾客: asks the server for the next customers (reply 2035).</summary>
    public void GetCustomer()
    {
        requestTime = RequestInterval;
        sinceRequest = 0;
        RequestGET_CUSTOMER_DATA customer = new RequestGET_CUSTOMER_DATA();
        customer.id = 1035;
        customer.ver = "0.01";
        customer.data = new GET_CUSTOMER_DATA();
        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(customer));
    }

    public void ReceiveCustomerDatas(ReceiveCustomerData data)
    {
        if (data == null || data.data == null || data.data.customerDataList == null)
        {
            return;
        }
        foreach (CustomerData c in data.data.customerDataList)
        {
            arrivals.Enqueue(c);
        }
        Debug.Log("顾客到来: " + data.data.customerDataList.Count);
    }

    void Spawn(CustomerData data)
    {
        // The prefab "Customer" when it has the clothing layers; otherwise one built here.
        GameObject source = ElementAsset.LoadAssets<GameObject>("prefabs.unity3d", "Customer");
        GameObject go = source != null && source.transform.Find("npc") != null ? GameObject.Instantiate(source) : BuildCustomer();
        go.name = "Customer_" + (++count);
        go.layer = 11;
        Customer customer = go.GetComponent<Customer>();
        if (customer == null)
        {
            customer = go.AddComponent<Customer>();
        }
        customer.customerData = data;
        customers.Add(customer);
    }

    /// <summary>
    /// A customer's body as Customer.Awake expects it: the five clothing layers (Animator +
    /// SpriteRenderer), the dish in hand, and a world-space canvas with the talk bubble and the
    /// rising gold. Tapping needs the BoxCollider2D on layer 11.
    /// </summary>
    GameObject BuildCustomer()
    {
        GameObject go = new GameObject("Customer");
        go.layer = 11;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
        foreach (string layer in new[] { "acc", "clothes", "hair", "npc", "pants" })
        {
            GameObject part = Child(go.transform, layer);
            part.AddComponent<SpriteRenderer>();
            part.AddComponent<Animator>();
        }
        Child(go.transform, "cuisine").AddComponent<SpriteRenderer>();
        Transform canvas = Child(go.transform, "Canvas").transform;
        Transform dialog = Child(canvas, "dialog").transform;
        GameObject image = Child(dialog, "Image");
        image.AddComponent<RectTransform>();
        image.AddComponent<Image>();
        Child(dialog, "dialogText").AddComponent<Text>();
        Transform gold = Child(Child(canvas, "gold").transform, "gold").transform;
        Child(gold, "goldText").AddComponent<Text>();
        return go;
    }

    static GameObject Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    /// <summary>
    /// [0] where a new customer appears (one end of the street), [1] the way it walks (towards the
    /// door).
    /// </summary>
    public Vector3[] GetCustomerPos()
    {
        float door = GridBase.WorldPosition(20, 0).x;
        float side = random.Next(2) == 0 ? -1f : 1f;
        return new Vector3[] { new Vector3(door + side * StreetX, StreetY, 0), new Vector3(-side, 0, 0) };
    }

    /// <summary>Is a dining table seat free? Re-reads the grid first, as the furniture may have moved.</summary>
    public bool GetVacancy()
    {
        GridBase.GetInstance().Refresh();
        foreach (DiningTable table in Object.FindObjectsOfType<DiningTable>())
        {
            if (table.GetSeat())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>打烊: nobody else comes, and every customer inside is sent out (one eating pays first).</summary>
    public void GotoOut()
    {
        arrivals.Clear();
        if (customers.Count == 0)
        {
            Debug.Log("店里没有顾客");
        }
        foreach (Customer c in customers.ToArray())
        {
            c.istout = true;
            c.Expel();
        }
    }

    public CustomerClothing RandomClothing()
    {
        CustomerClothing clothing = new CustomerClothing();
        clothing.acc = random.Next(-1, 3);
        clothing.pants = random.Next(0, 3);
        clothing.clothes = random.Next(0, 3);
        clothing.hair = random.Next(0, 3);
        return clothing;
    }

    /// <summary>The customer is out of the door: no longer in the canteen, soon off the street.</summary>
    public void RemoveCustomers(Customer customer)
    {
        customers.Remove(customer);
        if (!leaving.Contains(customer))
        {
            leaving.Add(customer);
        }
    }

    /// <summary>招揽: a passer-by who is tapped comes in at once.</summary>
    public void CanvassCustomer(Customer customer)
    {
        if (customer == null)
        {
            return;
        }
        if (customer.ps == CustomerState.Default && IsOpen)
        {
            clickcustomer++;
            customer.SetTalk("进去看看吧");
            customer.JoinCanteen();
        }
        else if (customer.ps == CustomerState.Leave)
        {
            customer.SetTalk("下次再来");
        }
        else
        {
            customer.SetTalk("我已经在店里啦");
        }
    }

    public void SetSceneFurnitures(List<GameObject> furnitures)
    {
        SceneFurnitures = furnitures;
    }
}
