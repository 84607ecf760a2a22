/*
 * Runs a cooking popup for one kitchen machine. It shows a horizontal list of dishes that can be
 * dragged onto a drop zone to ask the server to cook, a countdown and fill for the dish in
 * progress, a vertical queue of waiting dishes ending in an expansion slot, and a harvest count of
 * finished dishes. Page commands arrive through the string Cmd overload and server replies through
 * the numeric one. Both feed shared state: the current dish food1, the queue foods1, timer in
 * seconds, workingTime in milliseconds and the slot count kitchen. Refush rebuilds that state from
 * a full list, reply 2010 adds one dish, and Update counts down each frame, promoting the next
 * queued dish at zero.
 */
using huqiang;
using huqiang.Core.HGUI;
using huqiang.Core.DataStruct;
using huqiang.UIComposite;
using huqiang.UIEvent;
using huqiang.UIModel;
using huqiang.Data;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Define;

public class CookingWindow : PopWindow
{
    /// <summary>
    /// Widget references for the window, returned filled by LoadUI in Initial. On the harvest
    /// button, child 0 and the HText at child 1 show the count of finished dishes and are toggled
    /// together.
    /// </summary>
    class View
    {
        public huqiang.UIComposite.ScrollX DishesScrollX;
        public ScrollY cookingScrollY;
        /// <summary>
        /// 可食用菜品图标
        /// </summary>
        public HImage tmpIcon;
        /// <summary>
        /// Drop zone whose rectangle DragEnd tests against; it is shown only while a dish is picked
        /// up.
        /// </summary>
        public UserEvent trigger;
        /// <summary>
        /// 制作图标
        /// </summary>
        public HImage makeIcon;
        /// <summary>
        /// 遮罩图标
        /// </summary>
        public HImage mask;
        public HImage FillImage;
        /// <summary>
        /// 加速按钮
        /// </summary>
        public UserEvent speedUp;
        /// <summary>
        /// 倒计时文本
        /// </summary>
        public HText countdownText;
        public UserEvent harvest;
        public UserEvent close;
        /// <summary>
        /// 出锅厨具的名称
        /// </summary>
        public HText cookName;
        /// <summary>
        /// Expansion dialog opened from the last slot of the queue list; its mask closes it, and so
        /// does reply 2022.
        /// </summary>
        public UIElement slotwindow;
        public UserEvent addbtn;
        public UserEvent slotwindowmask;
    }

    private View view;
    private HImage selectFood;
    private CSVFood selectCSVFood;
    private bool isFood;

    /// <summary>
    /// Number of slots in the queue list; it sizes the bound array and its last index shows the
    /// expansion button.
    /// </summary>
    private long kitchen;
    /// <summary>
    /// Goes into the expansion request and selects the 4-bit field read from reply 2022; set by
    /// "SetMachineTypes".
    /// </summary>
    private MachineTypes machineTypes = MachineTypes.FRYING_PAN;
    /// <summary>
    /// Dishes waiting behind food1, in order; Refush and reply 2010 never put food1 itself here.
    /// </summary>
    List<FoodFactory> foods1 = new List<FoodFactory>();
    /// <summary>
    /// Full cook time of the current dish in milliseconds, taken from the food table.
    /// </summary>
    int workingTime;
    /// <summary>
    /// Remaining seconds of the current dish; Update lowers it by frame time.
    /// </summary>
    float timer;
    bool isCountdown;
    /// <summary>
    /// Sent with make, harvest and speed-up data, and used to look up the kitchen table.
    /// </summary>
    int machineID;
    GameObject Machine;
    /// <summary>
    /// The dish currently counting down, or null when nothing is cooking.
    /// </summary>
    FoodFactory food1;
    SpeedUpWindow speedUpWindow;
    GetItemWindow getItem;
    /// <summary>
    /// Loads the layout into view, then wires handlers through InitCook, which Show also calls;
    /// handlers are assigned rather than added, so repeat calls replace them instead of stacking.
    /// </summary>
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "CookingWindow");

        InitCook(obj);
    }
    public void InitCook(object obj)
    {
        (view.harvest.Context.GetChild(1) as HText).Text = "";
        view.tmpIcon.activeSelf = false;
        view.trigger.Context.activeSelf = false;
        view.slotwindow.activeSelf = false;
        // The expansion request carries the machine type rather than the machine id; reply 2022
        // then updates the slot count.
        view.addbtn.Click = (o, e) =>
        {
            Debug.Log("请求扩容");
            RequestHARVEST_FOOD data = new RequestHARVEST_FOOD();
            data.id = 1022;
            data.ver = "0.01";
            data.data = new MachineType();
            data.data.machineType = (int)machineTypes;
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(data));
        };
        view.slotwindowmask.Click = (o, e) =>
        {
            view.slotwindow.activeSelf = false;
        };
        // obj is expected to be a CSV whose name titles the window; a non-null object of another
        // type makes the cast null.
        if (obj != null)
        {
            CSV cSV = obj as CSV;
            view.cookName.Text = cSV.name;
        }

        view.tmpIcon.activeSelf = false;

        view.trigger.PointerLeave = (o, e) =>
        {
            if (selectFood != null)
            {
                UnityEngine.Debug.Log("可以做菜");
            }
        };

        // Hides first; while task 401 is active the page is also sent "BusinessClick".
        view.close.Click = (o, e) =>
        {
            Hide();
            if (TaskManagger.Instance.ID == 401)
            {
                UIPage.CurrentPage.Cmd("BusinessClick");
            }
        };

        // Asks the server to harvest this machine's finished dishes; reply 2015 then clears the
        // count.
        view.harvest.Click = (o, e) =>
        {
            RequestHARVEST_FOOD data = new RequestHARVEST_FOOD();
            data.id = 1015;
            data.ver = "0.01";
            data.data = new MachineType();
            data.data.machineType = machineID;
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(data));

        };

        view.speedUp.Click = (o, e) =>
        {
            SpeedUp();
        };
    }

    /// <summary>
    /// Shows a tip and stops when nothing is cooking; otherwise it requests the speed-up shop list
    /// (page 1, up to 999 entries) and tells the page which shop type to expect.
    /// </summary>
    private void SpeedUp()
    {
        if (food1 == null)
        {
            UIPage.CurrentPage.Cmd("TipWindow", "当前无法加速");
            return;
        }
        RequestaskShopList data = new RequestaskShopList();
        data.id = 1006;
        data.ver = "0.01";
        data.data = new ShopData();
        data.data.page_num = 1;
        data.data.page_size = 999;
        data.data.shopType = (int)ShopType.SPEED_UP;

        UIPage.CurrentPage.Cmd("SetShopType", ShopType.SPEED_UP);
        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(data));
    }
    public override void Show(object obj = null)
    {
        base.Show(obj);
        InitCook(obj);
    }
    /// <summary>
    /// Counts down with Time.deltaTime, not the time argument. While timer is positive it redraws
    /// text and fills; e.g. workingTime 60000 and timer 12 give ns = 1 - 12/60 = 0.8, so FillImage
    /// shows 0.8 and the mask 0.2.
    /// </summary>
    public override void Update(float time)
    {
        base.Update(time);
        if (!isCountdown) return;
        if (timer > 0)
        {
            timer -= Time.deltaTime;
            view.countdownText.Text = TimerTools.ToTiem((int)timer);
            float ns = 1 - timer / (workingTime / 1000f);
            view.FillImage.FillAmount = ns;
            view.mask.FillAmount = 1 - ns;
        }
        else
        {
            // At zero, task 401 gets command 407, the finished dish is dropped, and either branch
            // below adds one to the harvest count.
            if (TaskManagger.Instance.ID == 401)
            {
                TaskManagger.Instance.Cmd(407);
            }
            foods1.Remove(food1);
            food1 = null;
            // Promotes the head of the queue. Its remaining time comes from the server's overTime,
            // so a dish already past its end gets a timer at or below zero and finishes on the
            // next frame.
            if (foods1.Count > 0)
            {
                UnityEngine.Debug.Log("当前菜品制作完成，制作下一个菜品");
                view.harvest.Context.GetChild(0).activeSelf = true;
                (view.harvest.Context.GetChild(1) as HText).activeSelf = true;
                int.TryParse((view.harvest.Context.GetChild(1) as HText).Text, out int n);
                (view.harvest.Context.GetChild(1) as HText).Text = (n + 1).ToString();
                var foods = foods1[0];
                foods1.RemoveAt(0);
                CSV csv = ResolvingCSV.ItemTableDataByID(foods.itemId);
                UnityEngine.Debug.Log("食物id  " + foods.itemId);
                CSVFood food = ResolvingCSV.GetFoodByID(foods.itemId);
                workingTime = food.time;
                long now = TimerTools.GetTimeStamp();
                // The millisecond difference is divided as a long, so fractions are dropped: 12500
                // ms gives 12.
                timer = (foods.overTime - now) / 1000;
                UnityEngine.Debug.Log("剩余时间  " + timer);
                view.countdownText.Text = TimerTools.ToTiem((int)timer);
                float ns = 1 - timer / (workingTime / 1000f);
                view.FillImage.FillAmount = ns;
                view.mask.Sprite = view.makeIcon.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(csv.icon), csv.icon);
                view.mask.FillAmount = 1 - ns;
                food1 = foods;
                // Passes a copy, so RefreshCookingScrollY can clear foods1 and refill it from the
                // array.
                RefreshCookingScrollY(foods1.ToArray());
            }
            else
            {
                // Queue empty: stops the countdown, empties both fills, shows the fixed idle
                // sprite and returns the machine's animation to state 0.
                isCountdown = false;
                view.FillImage.FillAmount = 0;
                view.mask.FillAmount = 0;
                view.mask.Sprite = view.makeIcon.Sprite = ElementAsset.FindSprite("pictures.unity3d", "保温台UI", "保温台UI_2");

                view.harvest.Context.GetChild(0).activeSelf = true;
                (view.harvest.Context.GetChild(1) as HText).activeSelf = true;
                int.TryParse((view.harvest.Context.GetChild(1) as HText).Text, out int n);
                (view.harvest.Context.GetChild(1) as HText).Text = (n + 1).ToString();
                if (Machine != null)
                {
                    Machine.GetComponent<FC_Kitchen>().SetAniState(0);
                }
            }
        }

    }
    /// <summary>
    /// Binds n empty slots to the queue list. Every slot draws as empty except the last, which
    /// ItemUpdate turns into the expansion button; it also sets the list's eventCall.forbid.
    /// </summary>
    void cookingScrollY(long n)
    {
        FoodFactory[] data = new FoodFactory[n];
        view.cookingScrollY.eventCall.forbid = true;
        view.cookingScrollY.BindingData = data;
        view.cookingScrollY.SetItemUpdate<ItemView, FoodFactory>(ItemUpdate);
        view.cookingScrollY.Refresh();
    }
    /// <summary>
    /// Replaces foods1 with the given dishes and binds an array of kitchen slots, with those dishes
    /// first and null after. Example: kitchen 4 with two queued dishes binds [d1, d2, null, null],
    /// and slot 3 becomes the expansion button.
    /// </summary>
    void RefreshCookingScrollY(FoodFactory[] foodFactories)
    {
        foods1.Clear();
        foods1.AddRange(foodFactories);
        FoodFactory[] data = new FoodFactory[kitchen];
        for (int i = 0; i < foods1.Count; i++)
        {
            data[i] = new FoodFactory();
            data[i] = foodFactories[i];
        }
        view.cookingScrollY.BindingData = data;
        view.cookingScrollY.SetItemUpdate<ItemView, FoodFactory>(ItemUpdate);
        view.cookingScrollY.Refresh();
    }
    public class test1
    {
        public int a = 1;
    }
    public class test2
    {
        public int a = 1;
    }
    /// <summary>
    /// Per-slot widgets of the queue list, supplied to ItemUpdate by the scroll list.
    /// </summary>
    public class ItemView
    {
        public UserEvent cookingIcon;//未开启
        public UserEvent cuisineIcon;//已制作
        public UserEvent dilatationIcon;//扩容
    }
    /// <summary>
    /// Index kitchen-1 always shows only the expansion button, whatever data it holds. Other slots
    /// show the base icon, plus the dish icon when the slot has a dish.
    /// </summary>
    private void ItemUpdate(ItemView item, FoodFactory dat, int index)
    {
        Debug.Log("刷新");
        if (kitchen - 1 == index)
        {
            item.dilatationIcon.Context.activeSelf = true;
            item.cookingIcon.Context.activeSelf = false;
            item.cuisineIcon.Context.activeSelf = false;
            // Opening the dialog shows the count field of the kitchen-table entry at index kitchen
            // for this machine id.
            item.dilatationIcon.Click = (o, e) =>
            {
                view.slotwindow.activeSelf = true;
                var data = ResolvingCSV.GetAnimalKitchenTable(machineID);
                Debug.Log((int)kitchen);
                (view.addbtn.Context.GetChild(0).GetChild(0) as HText).Text = data[(int)kitchen].count.ToString();
            };
        }
        else
        {
            if (dat != null)
            {
                Debug.Log("替换图片");
                CSV csv = ResolvingCSV.ItemTableDataByID(dat.itemId);
                (item.cuisineIcon.Context as HImage).Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(csv.icon), csv.icon);
                item.cuisineIcon.Context.activeSelf = true;
            }
            else
            {
                item.cuisineIcon.Context.activeSelf = false;
            }
            Debug.Log(item);
            Debug.Log(item.dilatationIcon);
            item.dilatationIcon.Context.activeSelf = false;
            item.cookingIcon.Context.activeSelf = true;

        }
    }
    /// <summary>
    /// Page-side commands that set machine state or open and close sub-windows.
    /// </summary>
    public override void Cmd(string cmd, object dat)
    {
        base.Cmd(cmd, dat);
        switch (cmd)
        {
            case "foodList":
                List<CSVFood> foodList = dat as List<CSVFood>;
                // Exchange sort by unlock_level ascending, done in place on the caller's list;
                // levels 3, 1, 2 end as 1, 2, 3.
                for (int i = 0; i < foodList.Count - 1; i++)
                {
                    for (int j = i + 1; j < foodList.Count; j++)
                    {
                        if (foodList[i].unlock_level > foodList[j].unlock_level)
                        {
                            CSVFood foodTemp = new CSVFood();
                            foodTemp = foodList[i];
                            foodList[i] = foodList[j];
                            foodList[j] = foodTemp;
                        }
                    }
                }
                RefreshDishesScrollX(foodList);
                break;
            case "foodkitchen":
                // dat must be a boxed long, since unboxing needs the exact type; a boxed int would
                // throw.
                kitchen = (long)dat;
                cookingScrollY(kitchen);
                break;
            case "SetMachineTypes":
                machineTypes = (MachineTypes)dat;
                break;
            // Fills the speed-up data with the current countdown, total time, dish id and machine
            // id, then opens a new SpeedUpWindow. food1 is dereferenced here, so a dish must be
            // cooking.
            case "OpenSpeedUp":
                SpeedUpWindow.CountDownWid ints = dat as SpeedUpWindow.CountDownWid;
                ints.timer = timer;
                speedUpWindow = new SpeedUpWindow();
                ints.workingTime = workingTime;
                ints.id = food1.id;
                ints.machineType = machineID;
                speedUpWindow.Initial(Main, this, ints);
                speedUpWindow.Cmd("SetCountDownWid", ints);
                break;
            case "SetTimer":
                timer = (float)dat;
                break;
            case "SetMachine":
                Machine = (GameObject)dat;
                break;
            case "SetMachineID":
                machineID = (int)dat;
                break;
            case "MAKE_FOOD_RICE":
                MAKE_FOOD_RICE();
                break;
            case "SpeedUp":
                SpeedUp();
                break;
            // Forwards to the last opened speed-up window, which must already exist.
            case "CloseSpeedUp":
                speedUpWindow.Cmd("CloseSpeedUp");
                break;
        }
    }
    /// <summary>
    /// Server replies by message id. dat is a raw JSON string for 2016 and 2010, and an already
    /// parsed object for 2015, 2022 and 2065.
    /// </summary>
    public override void Cmd(int cmd, object dat)
    {
        base.Cmd(cmd, dat);
        switch (cmd)
        {
            // Full factory list: Refush rebuilds the current dish, queue and count, then the
            // current popup is made visible.
            case 2016:
                string Foods = dat as string;
                List<FoodFactory> foods = JsonMapper.ToObject<ReceiveGET_FOOD_FACTORY>(Foods).data.list;
                Refush(foods);
                UIPage.CurrentPage.currentPop.Main.activeSelf = true;
                break;
            case 2010:
                // One newly started dish: the machine animation starts with the dish's end time.
                // If nothing was cooking the dish becomes food1 and its countdown is drawn;
                // otherwise it joins the end of the queue. Either way the countdown runs.
                ReceiveGET_FOOD_FACTORY_Single sigle = JsonMapper.ToObject<ReceiveGET_FOOD_FACTORY_Single>(dat as string);
                BGMAudioManagerEx.PlayOther("做菜.mp3");
                if (Machine != null)
                {
                    FC_Kitchen fC_Kitchen = Machine.GetComponent<FC_Kitchen>();
                    fC_Kitchen.SetAniState(1);
                    fC_Kitchen.SetOverTime(sigle.data.overTime);
                }
                if (food1 == null)
                {
                    FoodFactory food = sigle.data;
                    CSV csv = ResolvingCSV.ItemTableDataByID(food.itemId);
                    UnityEngine.Debug.Log("食物id  " + food.itemId);
                    CSVFood cSVFood = ResolvingCSV.GetFoodByID(food.itemId);
                    workingTime = cSVFood.time;
                    long now = TimerTools.GetTimeStamp();
                    timer = (food.overTime - now) / 1000;
                    UnityEngine.Debug.Log("剩余时间  " + timer);
                    view.countdownText.Text = TimerTools.ToTiem((int)timer);
                    float ns = 1 - timer / (workingTime / 1000f);
                    view.FillImage.FillAmount = ns;
                    view.makeIcon.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(csv.icon), csv.icon);
                    view.mask.Sprite = view.makeIcon.Sprite;
                    view.mask.FillAmount = ns;
                    food1 = food;

                }
                else
                {
                    foods1.Add(sigle.data);
                    RefreshCookingScrollY(foods1.ToArray());
                }
                isCountdown = true;
                break;
            // Harvest done: clears the finished count, opens a GetItemWindow and passes the reply
            // to it; when the reply's advert flag is set, that window also gets 2067.
            case 2015:
                view.harvest.Context.GetChild(0).activeSelf = false;
                (view.harvest.Context.GetChild(1) as HText).activeSelf = false;
                (view.harvest.Context.GetChild(1) as HText).Text = "";
                getItem = new GetItemWindow();
                getItem.Initial(Main, this);
                getItem.Cmd(2015, dat);
                if (getItem != null)
                {
                    ReceiveHARVEST_FOOD RH = dat as ReceiveHARVEST_FOOD;
                    if (RH.data.advert)
                    {
                        getItem.Cmd(2067);
                    }
                }
                break;
            case 2022:
                // The kitchen field packs one 4-bit slot count per machine type, lowest bits for
                // type value 1. Example: "82" (0x52) gives (82 >> 4) & 15 = 5 slots for type value
                // 2, and 2 slots for type value 1.
                long n = long.Parse((dat as ReceiveOPEN_KITCHEN).data.kitchen);
                kitchen = (n >> 4 * ((int)machineTypes - 1)) & 15;
                // Redraws the queue with the new slot count and closes the expansion dialog.
                RefreshCookingScrollY(foods1.ToArray());
                view.slotwindow.activeSelf = false;
                break;
            case 2006:
                // Both 2006 and 2021 are passed on only when a speed-up window has been opened by
                // this instance.
                Debug.Log("555555");
                if (speedUpWindow != null)
                {
                    speedUpWindow.Cmd(2006, dat);
                }
                break;
            case 2021:
                if (speedUpWindow != null)
                {
                    speedUpWindow.Cmd(2021, dat);
                }
                break;
            //更新当前烹饪按钮的数据
            case 2065:
                // Advert update: passed to the reward window if one exists. When advertSpeedType
                // is 1 the reply carries a new factory list that rebuilds state as 2016 does.
                ReceiveUpdataAD ad = dat as ReceiveUpdataAD;
                if (getItem != null)
                {
                    getItem.Cmd(2065, dat);
                }
                if (ad.data.advertSpeedType == 1)
                {
                    Refush(ad.data.speedUpMakingRsp.list);
                }
                break;
        }
    }

    /// <summary>
    /// list becomes the index of the first dish whose overTime is still ahead, or Count when none
    /// is; entries before it are treated as finished. Example: three dishes with only the first
    /// past its end give list 1, a count of "1", the second dish as food1 and the third in the
    /// queue.
    /// </summary>
    private void Refush(List<FoodFactory> foods)
    {
        Debug.Log(foods.Count + "------------------");
        int list = foods.Count;
        if (list != 0)
        {
            for (int i = 0; i < foods.Count; i++)
            {
                if (TimerTools.GetTimeStamp() < foods[i].overTime)
                {
                    list = i;
                    break;
                }
            }
            // With more than one dish the count is set outright; with exactly one, list is added
            // to the count already shown.
            if (foods.Count != 1)
            {
                if (list == 0)
                {
                    view.harvest.Context.GetChild(0).activeSelf = false;
                    (view.harvest.Context.GetChild(1) as HText).activeSelf = false;
                    (view.harvest.Context.GetChild(1) as HText).Text = "";
                }
                else
                {
                    TaskManagger.Instance.Cmd(408);
                    view.harvest.Context.GetChild(0).activeSelf = true;
                    (view.harvest.Context.GetChild(1) as HText).activeSelf = true;
                    (view.harvest.Context.GetChild(1) as HText).Text = list.ToString();
                }
            }
            else
            {
                int.TryParse((view.harvest.Context.GetChild(1) as HText).Text, out int n);
                (view.harvest.Context.GetChild(1) as HText).Text = (n + list).ToString();
            }
        }
        else
        {
            view.harvest.Context.GetChild(0).activeSelf = false;
            (view.harvest.Context.GetChild(1) as HText).activeSelf = false;
        }
        Debug.Log(list);
        List<FoodFactory> s = new List<FoodFactory>();
        // A dish is still cooking: it becomes food1, the mask is shown, and every later entry goes
        // to the queue list.
        if (list < foods.Count)
        {

            view.mask.activeSelf = true;
            isCountdown = true;
            FoodFactory food = foods[list];
            CSV csv = ResolvingCSV.ItemTableDataByID(food.itemId);
            UnityEngine.Debug.Log("食物id  " + food.itemId);
            CSVFood cSVFood = ResolvingCSV.GetFoodByID(food.itemId);
            workingTime = cSVFood.time;
            long now = TimerTools.GetTimeStamp();
            timer = (food.overTime - now) / 1000;
            UnityEngine.Debug.Log("剩余时间  " + timer);
            view.countdownText.Text = TimerTools.ToTiem((int)timer);
            float ns = 1 - timer / (workingTime / 1000f);
            view.FillImage.FillAmount = ns;
            view.mask.Sprite = view.makeIcon.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(csv.icon), csv.icon);
            view.mask.FillAmount = 1 - ns;
            food1 = food;
            for (int i = list + 1; i < foods.Count; i++)
            {
                s.Add(foods[i]);
            }
            RefreshCookingScrollY(s.ToArray());

        }
        else
        {
            // Every dish finished: idle sprite, mask hidden, countdown zeroed, food1 cleared and
            // queue emptied.
            view.makeIcon.Sprite = ElementAsset.FindSprite("pictures.unity3d", "保温台UI", "保温台UI_2");
            view.mask.activeSelf = false;
            isCountdown = false;
            view.countdownText.Text = "00:00:00";
            view.FillImage.FillAmount = 0;
            food1 = null;
            RefreshCookingScrollY(s.ToArray());
        }
    }

    /* 
     *  刷新食物单元滑动滚动条
     */
    public void RefreshDishesScrollX(List<CSVFood> cSVFoods)
    {
        // Keeps every unlocked dish plus the first locked one, then stops. On a list sorted by
        // unlock level, account level 5 with levels 1, 3, 6, 8 keeps 1, 3, 6.
        List<CSVFood> a = new List<CSVFood>();
        foreach (var item in cSVFoods)
        {
            if (item.unlock_level <= UserInfo.Instance.userData.data.accountData.level)
            {
                a.Add(item);
            }
            else
            {
                a.Add(item);
                break;
            }
        }
        // More than three entries switch the list to looping scroll; three or fewer bounce back.
        if (a.Count > 3)
        {
            view.DishesScrollX.scrollType = huqiang.UIComposite.ScrollType.Loop;
        }
        else
        {
            view.DishesScrollX.scrollType = huqiang.UIComposite.ScrollType.BounceBack;
        }
        view.DishesScrollX.BindingData = a;
        view.DishesScrollX.SetItemUpdate<DishesScrollXItemView, CSVFood>(DishesScrollXItemUpdate);
        view.DishesScrollX.Refresh();
    }

    /// <summary>
    /// Per-item widgets of the dish list, supplied to DishesScrollXItemUpdate by the scroll list.
    /// </summary>
    public class DishesScrollXItemView
    {
        public huqiang.UIEvent.UserEvent itembg;//食物单元背景
        public huqiang.Core.HGUI.HImage itemIcon;//食物单元图标
        public huqiang.Core.HGUI.HText itemName;//食物单元名称
        public huqiang.Core.HGUI.HText timeText;//食物单元时间
        public huqiang.Core.HGUI.HImage materials1;//食物单元制作材料
        public huqiang.Core.HGUI.HImage materials2;//食物单元制作材料
        public huqiang.Core.HGUI.HImage materials3;//食物单元制作材料
        public huqiang.Core.HGUI.HText materials1Text;//食物单元制作材料文本
        public huqiang.Core.HGUI.HText materials2Text;//食物单元制作材料文本
        public huqiang.Core.HGUI.HText materials3Text;//食物单元制作材料文本
        public huqiang.UIEvent.UserEvent lockItem;//食物单元锁定描述
    }

    /// <summary>
    /// Draws one dish and wires its drag-to-cook gestures.
    /// </summary>
    public void DishesScrollXItemUpdate(DishesScrollXItemView item, CSVFood food, int index)
    {

        // Locked dishes show the overlay with the required level and have AutoColor turned off.
        if (food.unlock_level <= UserInfo.Instance.userData.data.accountData.level)
        {
            item.lockItem.AutoColor = true;
            item.lockItem.Context.activeSelf = false;
        }
        else
        {
            ((item.lockItem.Context.GetChild(0)) as HText).Text = $"{food.unlock_level}级解锁";
            item.lockItem.AutoColor = false;
            item.lockItem.Context.activeSelf = true;
        }
        CSV cSV = ResolvingCSV.ItemTableDataByID(food.itemId);
        item.itemIcon.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(cSV.icon), cSV.icon);
        item.itemName.Text = cSV.name;
        int n = 0;
        // Materials fill up to three icon slots in enumeration order; entries past the third are
        // skipped.
        foreach (var it in food.materials)
        {
            CSV cSV1 = ResolvingCSV.ItemTableDataByID(it.Key);
            if (n == 0)
            {
                item.materials1.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(cSV1.icon), cSV1.icon);
                item.materials1Text.Text = "x" + it.Value.ToString();
            }
            else if (n == 1)
            {
                item.materials2.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(cSV1.icon), cSV1.icon);
                item.materials2Text.Text = "x" + it.Value.ToString();
            }
            else if (n == 2)
            {
                item.materials3.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(cSV1.icon), cSV1.icon);
                item.materials3Text.Text = "x" + it.Value.ToString();
            }
            n++;
        }
        // Spaces the shown icons 100 apart around 0: one at 0, two at -50 and 50, three at -100, 0
        // and 100. Any other count leaves visibility and positions as they were.
        if (food.materials.Count == 1)
        {
            item.materials1.activeSelf = true;
            item.materials1.localPosition.x = 0;
            item.materials2.activeSelf = false;
            item.materials3.activeSelf = false;
        }
        else if (food.materials.Count == 2)
        {
            item.materials1.activeSelf = true;
            item.materials1.localPosition.x = -50;
            item.materials2.activeSelf = true;
            item.materials2.localPosition.x = 50;
            item.materials3.activeSelf = false;
        }
        else if (food.materials.Count == 3)
        {
            item.materials1.activeSelf = true;
            item.materials1.localPosition.x = -100;
            item.materials2.activeSelf = true;
            item.materials2.localPosition.x = 0;
            item.materials3.activeSelf = true;
            item.materials3.localPosition.x = 100;
        }
        // food.time is in milliseconds; 90000 shows as 90 seconds.
        item.timeText.Text = TimerTools.ToTiem((int)food.time / 1000);

        item.itembg.AutoColor = false;
        // isc is local to this call, so each item's closures share their own flag. Drag sets it,
        // which lets PointerLeave tell that the pointer left mid-drag.
        bool isc = false;
        item.itembg.PointerEntry = (o, e) =>
        {

            view.DishesScrollX.eventCall.forbid = false;
        };
        // Leaving the item mid-drag with nothing picked up and the pointer's y above -265 picks
        // the dish up. tmpIcon takes its sprite and pointer position, and the drop zone appears.
        item.itembg.PointerLeave = (o, e) =>
        {
            view.DishesScrollX.eventCall.forbid = true;
            if (selectFood == null & isc)
            {

                var v = e.CanPosition;
                Debug.Log(v);
                Debug.Log(item.itembg.GlobalPosition.y);
                Debug.Log(item.itembg.GlobalPosition.y + item.itembg.Context.SizeDelta.y / 2);
                if (v.y > -265)
                {
                    selectFood = view.tmpIcon;
                    selectCSVFood = food;
                    selectFood.activeSelf = true;
                    selectFood.Sprite = item.itemIcon.Sprite;
                    selectFood.localPosition = v;
                    view.trigger.Context.activeSelf = true;

                }

            }
        };
        item.itembg.Drag = (o, e, v) =>
        {
            isc = true;
            if (selectFood != null)
            {
                var v1 = e.CanPosition;
                selectFood.localPosition = v1;
            }
        };
        // On release the picked icon is tested against the drop zone's rectangle: centred on its
        // local position raised by its parent's y, extending half its size each way. Inside,
        // request 1010 is sent for the dish and machine. Example: zone at (0,100), parent y 50 and
        // size (200,100) accept x -100..100 and y 100..200.
        item.itembg.DragEnd = (o, e, v) =>
        {
            if (selectFood != null)
            {
                view.DishesScrollX.eventCall.forbid = false;
                isc = false;
                Vector2 p2 = (Vector2)selectFood.localPosition;
                Vector2 p1 = (Vector2)view.trigger.Context.localPosition;
                p1.y += view.trigger.Context.parent.localPosition.y;
                Vector2 p = view.trigger.Context.SizeDelta;
                if (p2.x >= p1.x - p.x / 2 && p2.x <= p1.x + p.x / 2 && p2.y >= p1.y - p.y / 2 && p2.y <= p1.y + p.y / 2)
                {
                    UnityEngine.Debug.Log("可以做菜");
                    RequestMAKE_FOOD data = new RequestMAKE_FOOD();
                    data.id = 1010;
                    data.ver = "0.01";
                    data.data = new FoodID();
                    data.data.itemId = selectCSVFood.itemId;
                    data.data.machineId = machineID;
                    TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(data));
                }
                // Whatever the outcome, the drag icon is hidden and moved back, and the selection
                // is cleared, so the next drag starts fresh.
                view.trigger.Context.activeSelf = false;
                selectFood.activeSelf = false;
                selectFood.localPosition = item.itemIcon.localPosition;
                selectFood = null;
                selectCSVFood = null;
            }
            view.DishesScrollX.eventCall.forbid = false;
            isc = false;
            isFood = false;
        };
    }

    //制作大米
    private void MAKE_FOOD_RICE()
    {
        // Sends the same make request as a drop, but with a fixed item id, no selection, and the
        // current machine id.
        RequestMAKE_FOOD item = new RequestMAKE_FOOD();//做菜
        item.id = 1010;
        item.ver = "0.01";
        item.data = new FoodID();
        item.data.itemId = 8001001;
        item.data.machineId = machineID;
        TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(item));
    }
}
