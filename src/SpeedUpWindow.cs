/*
 * Lists speed-up options for a running timer, described by the static downWid, and sends the
 * chosen speed-up to the server. Callers pass the timer through Initial or the "SetCountDownWid"
 * string command, then supply the card list through integer command 10010 or 2006.
 * InitCultivationY puts free and advert options ahead of those cards when little time is left.
 * ItemUpdate turns each row into a use, free, advert or buy button, and server replies arrive
 * through Cmd, which updates the timer, shows tips and closes the window. A speedType of 3 selects
 * the cooking path throughout, which opens CookingWindow on close.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using huqiang;
using huqiang.Data;
using huqiang.Core;
using huqiang.Core.HGUI;
using huqiang.UIEvent;
using huqiang.UIModel;
using huqiang.UIComposite;

public class SpeedUpWindow : PopWindow
{
    /// <summary>
    /// Current card list; commands 10010 and 2006 replace it as a whole.
    /// </summary>
    List<SpeedUpY> speedUpYs = new List<SpeedUpY>();
    /// <summary>
    /// One row. Types 9 and 10 mark the advert and free options built in InitCultivationY; other
    /// rows are cards that are bought by shopid and used by ItemId, with count as the number owned.
    /// </summary>
    public class SpeedUpY
    {
        public string name;
        public string icon;
        public int pice;
        public int ItemId;
        public int type;
        public int shopid;
        public int count;
    }
    class View
    {
        public UserEvent close;
        public ScrollX speedUpY;
    }
    class ItemView
    {
        public HImage icon;
        public HText name;
        public HText data;
        public UserEvent button;
        public HText upText;
        public HImage mony;
        public HText pice;

    }
    View view;
    public override void Initial(UIElement parent, UIBase ui, object obj = null)
    {
        base.Initial(parent, ui, obj);
        view = LoadUI<View>("baseUI", "SpeedUpWindow");
        InitSpeedUpWindow(obj);
        // On close, the current page's shop type is set by page kind: CultivationPage gets
        // PRODUCTION_LINE and any other page gets KITCHENWARE.
        view.close.Click = (o, e) =>
          {
              if (UIPage.CurrentPage.GetType() == typeof(CultivationPage))
              {
                  UIPage.CurrentPage.Cmd("SetShopType", ShopType.PRODUCTION_LINE);
              }
              else
              {
                  UIPage.CurrentPage.Cmd("SetShopType", ShopType.KITCHENWARE);
              }
              // On the cooking path, the cooking window is opened and handed the timer and the
              // last food reply, scene tips are disposed and cleared, and this window is disposed
              // unless task 401 is active; other paths only hide.
              if (downWid.speedType == 3)
              {
                  UIPage.CurrentPage.PopUpWindow<CookingWindow>();
                  UIPage.CurrentPage.currentPop.Cmd("SetTimer", downWid.timer);
                  if(foods != null)
                  {
                      UIPage.CurrentPage.currentPop.Cmd(2016, JsonMapper.ToJson(foods));
                  }
                  Hide();
                  foreach (var i in SceneInteractive.tips)
                  {
                      i.Dispose();
                  }
                  SceneInteractive.tips.Clear();

                  if (TaskManagger.Instance.ID != 401)
                  {
                      Debug.Log(TaskManagger.Instance.ID);
                      Dispose();
                  }
              }
              else
              {
                  Hide();
              }
          };
    }
    public override void Update(float time)
    {
        base.Update(time);
        // Without a CountDown object the timer is counted down here, by Time.deltaTime seconds per
        // frame rather than by the time argument.
        if (downWid != null && downWid.countDown == null)
        {
            downWid.timer -= Time.deltaTime;
        }
    }
    /// <summary>
    /// Static, so it is shared by every SpeedUpWindow and keeps its value after the window is
    /// disposed; every button handler reads it at click time.
    /// </summary>
    public static CountDownWid downWid;
    /// <summary>
    /// Production timers carry a countDown and a wid; cooking timers (speedType 3) carry timer
    /// seconds, an id and a machineType.
    /// </summary>
    public class CountDownWid
    {
        public CountDown countDown;
        public int wid;
        public int speedType;
        public int workingTime;
        public float timer;
        public int id;
        public int machineType;
    }
    /// <summary>
    /// Last food factory reply from command 2021; it is passed on to the cooking window when
    /// closing and is cleared by command 2006.
    /// </summary>
    private ReceiveGET_FOOD_FACTORY foods;
    public void InitSpeedUpWindow(object obj)
    {
        // A null argument keeps the previous downWid.
        if(obj != null)
        {
            downWid = obj as CountDownWid;
        }
    }
    public override void Cmd(int cmd, object dat)
    {
        base.Cmd(cmd, dat);
        if (cmd == 10010)
        {
            speedUpYs.Clear();
            speedUpYs.AddRange(dat as List<SpeedUpY>);
            InitCultivationY(speedUpYs);
        }
        else if (cmd == 2006)
        {
            // Same as 10010, but the stored food reply is also dropped.
            speedUpYs.Clear();
            foods = null;
            speedUpYs.AddRange(dat as List<SpeedUpY>);
            InitCultivationY(speedUpYs);
        }
        else if(cmd == 2033)
        {
            // After a production speed-up, the window closes only when the countdown is at 1
            // second or less and task 201 is not active.
            UIPage.CurrentPage.Cmd("TipWindow", "养殖区加速成功");
            if (TaskManagger.Instance.ID != 201 && downWid != null && downWid.countDown != null && downWid.countDown.GetTime() <= 1f)
            {
                Hide();
                foreach (var i in SceneInteractive.tips)
                {
                    i.Dispose();
                }
                SceneInteractive.tips.Clear();
            }
        }
        else if (cmd == 2021)
        {
            // dat is a JSON string here. The first food entry's end time minus now, divided by
            // 1000, gives the seconds left; for example, 45000 becomes 45.
            foods = JsonMapper.ToObject<ReceiveGET_FOOD_FACTORY>(dat as string);
            downWid.timer = (foods.data.list[0].overTime - TimerTools.GetTimeStamp())/1000f;
            // Forwards the refreshed food list to the page's current pop-up.
            UIPage.CurrentPage.currentPop.Cmd(2016, JsonMapper.ToJson(foods));
            UIPage.CurrentPage.Cmd("TipWindow", "菜品加速成功");
            // Closes only when downWid exists, the remaining time is 1 second or less and task 401
            // is not active.
            if (TaskManagger.Instance.ID != 401 && !(downWid == null ||  downWid.timer > 1f))
            {
                Hide();
                foreach (var i in SceneInteractive.tips)
                {
                    i.Dispose();
                }
                SceneInteractive.tips.Clear();
            }
        }
        else if (cmd == 2008)
        {
            Debug.Log("购买商品成功");
            UIPage.CurrentPage.Cmd("TipWindow", "加速卡购买成功");
            // After a purchase, the page's current pop-up is asked to handle "SpeedUp".
            UIPage.CurrentPage.currentPop.Cmd("SpeedUp", null);
        }
        else if(cmd == 2065)
        {
            ReceiveUpdataAD receiveUpdata = dat as ReceiveUpdataAD;
            // Only advert speed type 2 acts, setting the countdown to 1; type 1 changes nothing
            // here.
            switch (receiveUpdata.data.advertSpeedType)
            {
                case 1:
                    break;
                case 2:
                    downWid.countDown.SetTime(1);
                    break;
            }
        }
    }
    /// <summary>
    /// Holds the list last passed to InitCultivationY.
    /// </summary>
    private List<SpeedUpY> Redat = new List<SpeedUpY>();
    void InitCultivationY(List<SpeedUpY> dat)
    {
        Redat = dat;
        List<SpeedUpY> sp = new List<SpeedUpY>();
        sp.Clear();
        // Free and advert options are left out during tasks 201 and 401.
        if (TaskManagger.Instance.ID != 201 && TaskManagger.Instance.ID != 401)
        {
            Debug.Log("不是新手引导");
            if (downWid != null)
            {
                // Under 60 seconds left, both the free and the advert option are offered; under
                // 300, only the advert. For example, 120 seconds yields just the advert row ahead
                // of the cards.
                if (downWid.timer < 60)
                {
                    SpeedUpY y = new SpeedUpY();
                    y.name = "免费加速";
                    y.icon = "accelerate_4";
                    y.type = 10;
                    SpeedUpY ys = new SpeedUpY();
                    ys.name = "广告加速";
                    ys.icon = "accelerate_3";
                    ys.type = 9;
                    sp.Add(y);
                    sp.Add(ys);
                }
                else if (downWid.timer < 300)
                {
                    SpeedUpY ys = new SpeedUpY();
                    ys.name = "广告加速";
                    ys.icon = "accelerate_3";
                    ys.type = 9;
                    sp.Add(ys);
                }
            }
            // When a CountDown exists, its remaining time replaces the timer check, so the list
            // built above is cleared and rebuilt with the same thresholds.
            if (downWid != null && downWid.countDown != null)
            {
                sp.Clear();
                if (downWid.countDown.GetTime() < 60)
                {
                    SpeedUpY y = new SpeedUpY();
                    y.name = "免费加速";
                    y.icon = "accelerate_4";
                    y.type = 10;
                    SpeedUpY ys = new SpeedUpY();
                    ys.name = "广告加速";
                    ys.icon = "accelerate_3";
                    ys.type = 9;
                    sp.Add(y);
                    sp.Add(ys);
                }
                else if (downWid.countDown.GetTime() < 300)
                {
                    SpeedUpY ys = new SpeedUpY();
                    ys.name = "广告加速";
                    ys.icon = "accelerate_3";
                    ys.type = 9;
                    sp.Add(ys);
                }
            }
        }
        // Cards follow the built-in options, so row indices start with those options.
        sp.AddRange(dat);
        view.speedUpY.BindingData = sp;
        view.speedUpY.SetItemUpdate<ItemView, SpeedUpY>(ItemUpdate, true);
        view.speedUpY.Refresh();
    }
    void ItemUpdate(ItemView item,SpeedUpY dat,int index)
    {
        item.name.Text = dat.name;
        // The label shows the number of cards owned.
        item.data.Text = "已拥有 " + dat.count;
        item.pice.Text = dat.pice.ToString();
        if (dat.icon.Contains("分钟"))
        {
            item.icon.Sprite = ElementAsset.FindSprite("pictures.unity3d", "cookingUI", "cookingUI_0");
        }
        else if (dat.icon.Contains("小时"))
        {
            item.icon.Sprite = ElementAsset.FindSprite("pictures.unity3d", "cookingUI", "cookingUI_1");
        }
        else if (dat.icon.Contains("天"))
        {
            item.icon.Sprite = ElementAsset.FindSprite("pictures.unity3d", "cookingUI", "cookingUI_2");
        }
        item.icon.Sprite = ElementAsset.FindSprite("pictures.unity3d", FantamalAssets.GetSheetByIconName(dat.icon), dat.icon);
        // Owned cards become a use button. A click lowers the local count and refreshes at once,
        // then sends request 1021 with the cooking id and machine type for speedType 3, or 1033
        // with wid and speedType otherwise, both with type 1.
        if (dat.count > 0)
        {
            item.upText.activeSelf = true;
            item.upText.Text = "加速";
            item.pice.activeSelf = false;
            item.mony.activeSelf = false;
            item.button.AutoColor = false;
            item.button.Click = (o, e) =>
              {
                  dat.count--;
                  view.speedUpY.Refresh();
                  if (downWid.speedType == 3)
                  {
                      RequestSPEED_UP_MAKING request = new RequestSPEED_UP_MAKING();
                      request.id = 1021;
                      request.ver = "0.01";
                      request.data = new SPEED_UP_MAKING();
                      request.data.id = downWid.id;
                      request.data.machineType = downWid.machineType;
                      request.data.speedCardId = dat.ItemId;
                      request.data.type = 1;
                      TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(request));
                      return;
                  }
                  RequestSPEED_UP request1 = new RequestSPEED_UP();
                  request1.id = 1033;
                  request1.ver = "0.01";
                  request1.data = new SPEED_UP();
                  request1.data.wId = downWid.wid;
                  request1.data.speedCardId = dat.ItemId;
                  request1.data.speedType = downWid.speedType;
                  request1.data.type = 1;
                  TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(request1));
              };
            // The base colour is darkened on pointer entry and restored on leave and release.
            item.button.Context.MainColor = new Color32(255, 233, 0, 255);
            item.button.PointerEntry = (a, b) =>
              {
                  item.button.Context.MainColor = new Color32(204, 186, 0, 255);
              };
            item.button.PointerLeave = (a, b) =>
              {
                  item.button.Context.MainColor = new Color32(255, 233, 0, 255);
              };
            item.button.PointerUp = (a, b) =>
              {
                  item.button.Context.MainColor = new Color32(255, 233, 0, 255);
              };
            return;
        }

        // The free row (type 10) sends the same request pair as a card but with type 2, then hides
        // whichever request was sent. The advert row (type 9) sends a bind-advert request with
        // advert type 5 and starts the advert.
        if (dat.type == 9 || dat.type == 10)
        {
            item.upText.activeSelf = true;
            item.upText.Text = dat.name;
            item.pice.activeSelf = false;
            item.mony.activeSelf = false;
            item.button.AutoColor = false;
            if (dat.type == 10)
            {
                item.button.Click = (o, e) =>
                  {
                      if (downWid.speedType == 3)
                      {
                          RequestSPEED_UP_MAKING request = new RequestSPEED_UP_MAKING();
                          request.id = 1021;
                          request.ver = "0.01";
                          request.data = new SPEED_UP_MAKING();
                          request.data.id = downWid.id;
                          request.data.machineType = downWid.machineType;
                          request.data.speedCardId = dat.ItemId;
                          request.data.type = 2;
                          TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(request));
                      }
                      else
                      {
                          RequestSPEED_UP request2 = new RequestSPEED_UP();
                          request2.id = 1033;
                          request2.ver = "0.01";
                          request2.data = new SPEED_UP();
                          request2.data.wId = downWid.wid;
                          request2.data.speedCardId = dat.ItemId;
                          request2.data.speedType = downWid.speedType;
                          request2.data.type = 2;
                          TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(request2));
                      }
                      Hide();
                  };
            }
            else
            {
                item.button.Click = (o, e) =>
                  {
                      #region 5分钟广告加速
                      Debug.Log("五分钟广告加速");
                      RequestBindAD request = new RequestBindAD();
                      request.id = InterfaceID.BINDADVERTISING;
                      request.ver = "0.01";
                      request.data = new advertTypeData();
                      request.data.advertType = 5;
                      request.data.key = Example.Instance.key;

                      // Cooking timers are identified by machineType and id with advert speed type
                      // 1, and others by wid and speedType with advert speed type 2; command 2065
                      // acts on type 2 by setting the countdown to 1.
                      if (downWid.speedType == 3)
                      {
                          request.data.advertSpeedType = 1;
                          request.data.machineType = downWid.machineType;
                          request.data.id = downWid.id;
                      }
                      else
                      {
                          request.data.advertSpeedType = 2;
                          request.data.wId = downWid.wid;
                          request.data.speedType = downWid.speedType;
                      }
                      TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(request));
                      Example.Instance.PlayAD();
                      #endregion
                  };
            }
            
            item.button.Context.MainColor = new Color32(255, 233, 0, 255);
            item.button.PointerEntry = (a, b) =>
            {
                item.button.Context.MainColor = new Color32(204, 186, 0, 255);
            };
            item.button.PointerLeave = (a, b) =>
            {
                item.button.Context.MainColor = new Color32(255, 233, 0, 255);
            };
            item.button.PointerUp = (a, b) =>
            {
                item.button.Context.MainColor = new Color32(255, 233, 0, 255);
            };
            return;
        }
        // Any other row is a buy button: it sends request 1008 for one item of shop type 10 and
        // raises count before any reply, so the refresh turns the row into a use button.
        item.button.Click = (o, e) =>
        {
            Debug.Log("购买");
            Debug.Log(dat.shopid);
            RequestBuy request = new RequestBuy();
            request.id = 1008;
            request.ver = "0.01";
            request.data = new BUY();
            request.data.shopId = dat.shopid;
            request.data.shopType = 10;
            request.data.buyNum = 1;
            TcpScoketControll.Instance.SendStringMessage(JsonMapper.ToJson(request));
            dat.count += 1;
            view.speedUpY.Refresh();
        };
        item.upText.activeSelf = false;
        item.pice.activeSelf = true;
        item.mony.activeSelf = true;
        item.button.AutoColor = false;
        item.button.Context.MainColor = new Color32(255, 173, 100, 255);
        item.button.PointerEntry = (a, b) =>
        {
            item.button.Context.MainColor = new Color32(204, 148, 80, 255);
        };
        item.button.PointerLeave = (a, b) =>
        {
            item.button.Context.MainColor = new Color32(255, 173, 100, 255);
        };
        item.button.PointerUp = (a, b) =>
        {
            item.button.Context.MainColor = new Color32(255, 173, 100, 255);
        };
    }
    public override void Cmd(string cmd, object dat)
    {
        base.Cmd(cmd, dat);
        // "SetCountDownWid" replaces the shared timer, as Initial does.
        if (cmd == "SetCountDownWid")
        {
            InitSpeedUpWindow(dat);
        }
        else if (cmd == "CloseSpeedUp")
        {
            // "CloseSpeedUp" follows the same cooking close path as the close button, without
            // setting the shop type or clearing scene tips.
            UIPage.CurrentPage.PopUpWindow<CookingWindow>();
            UIPage.CurrentPage.currentPop.Cmd("SetTimer", downWid.timer);
            if (foods != null)
            {
                UIPage.CurrentPage.currentPop.Cmd(2016, JsonMapper.ToJson(foods));
            }
            Hide();
            if (TaskManagger.Instance.ID != 401)
            {
                Debug.Log(TaskManagger.Instance.ID);
                Dispose();
            }
        }
    }
}
