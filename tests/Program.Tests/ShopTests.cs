/*
 * Tests the shop and decoration flow: buying and placing furniture, floors and wallpaper, and
 * moving, rotating and storing placed objects. It also checks that the server keeps the layout
 * through a trip to the farm and back. OpenShop closes the restaurant so long-press editing is on,
 * then Tool opens CultivationWindow. Pick clicks a row to hold its prefab, Drag moves it by
 * feeding pointer events to the SceneInteractive node, and Confirm sends it and waits until it is
 * let go. Hold picks a placed object up again, SwitchScenes rebuilds the canteen, and At finds an
 * object by name and world position.
 */
using System.Linq;
using huqiang;
using UnityEngine;
using Xunit;

/// <summary>The shop (CultivationWindow), DecorationWindow, and the canteen layout the server keeps (seen again after a scene switch).</summary>
[Collection("game")]
public class ShopTests
{
    static int Gold => UserInfo.Instance.userData.data.accountData.gold;
    /// <summary>
    /// Checks both the popup's type and that its Main is active, since a hidden popup can still be
    /// Game.Pop.
    /// </summary>
    static bool Open<T>() => Game.Pop is T && Game.Pop.Main.activeSelf;
    /// <summary>
    /// Scans the shop list for a Name node whose text equals the row name and returns its sibling's
    /// path: ".../ItemView#2/Name" becomes ".../ItemView#2/ItemEvent". Returns null while the row
    /// is not listed.
    /// </summary>
    static string Row(string name) => HGUIHost.Tree().Split('\n').Select(l => l.Split(' ')[0])
        .FirstOrDefault(p => p.Contains("CultivationY") && p.EndsWith("/Name") && Game.Text(p) == name)?.Replace("/Name", "/ItemEvent");
    /// <summary>
    /// Converts world to screen through the main camera, then screen to HGUI canvas coordinates,
    /// which is what the pointer events expect.
    /// </summary>
    static Vector3 Canvas(Vector3 world) => HguiCoordinateToUgui.ToHgui(Camera.main.WorldToScreenPoint(world));
    /// <summary>
    /// Searches every Transform in the scene and needs both the name and a position within 0.01
    /// units; returns null when nothing matches.
    /// </summary>
    static GameObject At(string name, Vector3 pos) =>
        Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name && (g.transform.position - pos).magnitude < 0.01f);

    /// <summary>In the canteen, the restaurant closed (long-press editing on), the shop open.</summary>
    static void OpenShop()
    {
        Game.InCanteen();
        // Clicks business only when editing is off, since a second click would toggle it back.
        if (!SceneInteractive.IsLongPress) { Game.Click("business"); Assert.True(Game.Until(() => SceneInteractive.IsLongPress, 3), "the restaurant closes"); }
        Tool();
    }

    /// <summary>toolBtn: SHOP_LIST 1006 -> 2006 -> the page's RefreshShopList (a second click if the page thought the shop open).</summary>
    static void Tool()
    {
        // Clicks the current page's toolBtn at most twice, for example "CanteenPage/toolBtn", with
        // up to 3 s of waiting after each click.
        for (int i = 0; i < 2 && !Open<CultivationWindow>(); i++) { Game.Click(Game.Page.GetType().Name + "/toolBtn"); Game.Until(Open<CultivationWindow>, 3); }
        Assert.True(Open<CultivationWindow>(), "toolBtn opens the shop");
    }

    static void Tabs(params (string tab, string row)[] tabs)
    {
        // Each tab counts as loaded once the expected row appears in its list.
        foreach (var (tab, row) in tabs) { Game.Click("CultivationWindow/Leftbtn/" + tab); Assert.True(Game.Until(() => Row(row) != null, 3), tab + " lists " + row); }
    }

    /// <summary>Picks a row: its prefab is held at the camera centre (DecorationWindow).</summary>
    static GameObject Pick(string tab, string name)
    {
        Tabs((tab, name));
        Game.Click(Row(name));
        // The window alone is not enough; SceneInteractive must also hold an object.
        Assert.True(Game.Until(() => Open<DecorationWindow>() && SceneInteractive.SelectObject != null, 2), "picking " + name + " holds it");
        return SceneInteractive.SelectObject.gameObject;
    }

    /// <summary>Picks a row, drags it to a spot and confirms (PUT_FURNITURE 1007).</summary>
    static GameObject Place(string tab, string name, Vector3 spot) { var go = Pick(tab, name); Drag(go, spot); Confirm(); return go; }

    /// <summary>A finger drag on the scene from the held object to a world point.</summary>
    static void Drag(GameObject go, Vector3 to)
    {
        var ev = HGUIHost.Find("SceneInteractive").userEvent;
        Vector2 p = Canvas(go.transform.position), q = Canvas(to);
        // Down, drag, drag end and up must come in this order, each with the delta q - p.
        ev.OnPointerDown(p); ev.OnDrag(q, q - p); ev.OnDragEnd(q, q - p); ev.OnPointerUp(q, false);
        Game.Wait(0.3f);
        // Vector3 equality here is exact, so the drop must land on the given whole-number point.
        Assert.Equal(to, SceneInteractive.SelectObject.position);
    }

    static void Confirm(string button = "confirmBtn")
    {
        Game.Click("DecorationWindow/" + button);
        Assert.True(Game.Until(() => SceneInteractive.SelectObject == null, 3), "2007 lets go of the held object");
        // Hides any popup the confirm left on the page.
        Game.Wait(0.5f); Game.Page.currentPop?.Hide();
    }

    /// <summary>A long press on a scene object: the ring (RingProcessingBarWindow), then DecorationWindow holding it.</summary>
    static void Hold(GameObject go)
    {
        Vector3 p = Canvas(go.transform.position);
        HGUIHost.PointerDown("SceneInteractive", p);
        // The ring must show within 1 s of the press starting.
        Assert.True(Game.Until(Open<RingProcessingBarWindow>, 1), "the ring shows during the press");
        // Staying down another 0.6 s completes the long press before the release.
        Game.Wait(0.6f);
        HGUIHost.PointerUp("SceneInteractive", p, false);
        Assert.True(Game.Until(() => Open<DecorationWindow>() && SceneInteractive.SelectObject == go.transform, 1), "a long press picks the object up");
    }

    /// <summary>
    /// Scene loading gets up to 15 s.
    /// </summary>
    static void ToFarm() { Game.Click("CanteenPage/navBar/CultivationBtn"); Assert.True(Game.Until(() => Game.Page is CultivationPage, 15), "the farm loads"); Game.Wait(1); }
    /// <summary>To the farm and back: the canteen is rebuilt from the server's layout (2004).</summary>
    static void SwitchScenes() { Game.InCanteen(); ToFarm(); Game.InCanteen(); }

    [Fact]
    public void EveryTabOfTheCanteenAndFarmShopsListsItsShop()
    {
        OpenShop();
        Tabs(("btn2", "餐桌"), ("btn3", "电饭锅"), ("btn4", "盆栽"), ("btn5", "木地板"), ("btn6", "白墙纸"));
        Game.Click("CultivationWindow/Leftbtn/btn1");
        // The storage tab switches shopType to NONE while the shop stays open.
        Assert.True(Game.Until(() => CultivationWindow.shopType == ShopType.NONE && Open<CultivationWindow>(), 2), "the storage tab asks WAREHOUSE_FURNITURE (2005)");
        Game.Pop.Hide();
        ToFarm();
        Tool();
        Tabs(("btn2", "草地"), ("btn3", "木墙"), ("btn1", "养鸡场"));
        Assert.Null(HGUIHost.Find("CultivationWindow/Leftbtn/btn4"));   // the farm's shop has three tabs
        Game.Pop.Hide();
    }

    [Fact]
    public void ABoughtPlantStaysWhereItWasDraggedAndCostsItsPrice()
    {
        OpenShop();
        int gold = Gold;
        Place("btn4", "盆栽", new Vector3(4, -4, 0));
        // For example, 1000 gold must show as "940".
        Assert.True(Game.Until(() => Game.Text("goldText") == (gold - 60).ToString(), 2), "PUT_FURNITURE with buyReq takes 60 gold (3008)");
        SwitchScenes();
        // The plant must be found at the dragged spot in the rebuilt canteen.
        Assert.NotNull(At("plant_1", new Vector3(4, -4, 0)));
    }

    [Fact]
    public void AShortWalletIsRefusedAndTheAdPaysTheDifference()
    {
        OpenShop();
        // Takes the server's first live session that has a player and is not attached; its gold is
        // set on the server side.
        var session = GameServer.Server.Sessions.First(s => s.Alive && s.P != null && !s.Attached);
        int gold = Gold;
        // Changed under the server lock, then pushed so the client's account shows 400.
        lock (GameServer.Server.Lock) { session.P.Gold = 400; session.PushAccount(); }
        try
        {
            Assert.True(Game.Until(() => Gold == 400, 2));
            Drag(Pick("btn2", "大暖食台"), new Vector3(-4, -4, 0));
            Game.Click("DecorationWindow/confirmBtn");
            // The table costs 500 and the wallet holds 400, so the purchase is refused.
            Assert.True(Game.Until(() => HGUIHost.Tree().Contains("金币不足"), 2), "500 gold asked of 400: refused (4016)");
            Assert.True(Open<DecorationWindow>() && SceneInteractive.SelectObject != null && Game.Text("goldText") == "400", "still held, nothing paid");
            // 400 is 80% of 500, which is above the 70% needed to offer the ad.
            Assert.True(HGUIHost.Find("DecorationWindow/adBtn").activeSelf, "gold above 70% of the price offers the ad");
            Confirm("adBtn");
            // Through the ad, the whole 400 is spent and the wallet ends at 0.
            Assert.True(Game.Until(() => Game.Text("goldText") == "0", 3), "the ad (1067 type 3) buys it with what the wallet holds");
            SwitchScenes();
            Assert.NotNull(At("table_3", new Vector3(-4, -4, 0)));
        }
        finally { lock (GameServer.Server.Lock) { session.P.Gold = gold; session.PushAccount(); } Game.Wait(0.5f); }
    }

    /// <summary>Clicks a floor row: an owned one is laid at once (1007), another is previewed (BUYFLOOR) and bought on confirm.</summary>
    static void Floor(string name, int id, int gold)
    {
        OpenShop();
        Tabs(("btn5", name));
        Game.Click(Row(name));
        // Only an unowned floor opens DecorationWindow within 1 s; an owned one skips the confirm.
        if (Game.Until(Open<DecorationWindow>, 1)) Game.Click("DecorationWindow/confirmBtn");
        Assert.True(Game.Until(() => Gold == gold, 3), "gold after laying " + name);
        SwitchScenes();
        // The laid floor's ID is read from the x of TheFloor/Data's local position.
        Assert.Equal(id, (int)GameObject.Find("TheFloor/Data").transform.localPosition.x);
    }

    [Fact]
    public void AnOwnedFloorIsLaidAtOnceAndAnotherIsBoughtFirst()
    {
        Game.InCanteen();
        int gold = Gold;
        // The tile floor costs 80, so 1000 gold becomes 920.
        Floor("瓷砖地板", 15001002, gold - 80);
        // The wooden floor is already owned, so gold stays at 920.
        Floor("木地板", 15001001, gold - 80);
    }

    [Fact]
    public void ACancelledWallpaperIsNotBoughtByTheNextConfirm()
    {
        OpenShop();
        int gold = Gold;
        Tabs(("btn6", "花墙纸"));
        Game.Click(Row("花墙纸"));
        Assert.True(Game.Until(Open<DecorationWindow>, 1), "an unowned wallpaper is previewed");
        // Cancelling returns to the shop without buying anything.
        Game.Click("DecorationWindow/cancelBtn");
        Assert.True(Game.Until(Open<CultivationWindow>, 2), "cancel goes back to the shop");
        Place("btn4", "盆栽", new Vector3(-4, 4, 0));
        // Only the plant's 60 is spent; a confirm that also bought the wallpaper would take more.
        Assert.True(Game.Until(() => Gold == gold - 60, 2), "the plant is paid for, not the wallpaper");
    }

    [Fact]
    public void ALongPressedTableIsRotatedMovedAndStored()
    {
        OpenShop();
        // The table placed at (4, 4) is picked up again at once.
        Hold(Place("btn2", "餐桌", new Vector3(4, 4, 0)));
        Game.Click("DecorationWindow/rotateBtn");
        // After rotating, the held object's name carries the suffix _1.
        Assert.Equal("table_1_1", SceneInteractive.SelectObject.name);
        var spot = new Vector3(5, 4, 0);
        Drag(SceneInteractive.SelectObject.gameObject, spot);
        Confirm();
        SwitchScenes();
        Assert.NotNull(At("table_1_1", spot));
        Hold(At("table_1_1", spot));
        // acceptBtn stores the held table instead of placing it, so it is gone after the rebuild.
        Confirm("acceptBtn");
        SwitchScenes();
        Assert.Null(At("table_1_1", spot));
    }

    [Fact]
    public void AStoredPlantIsPlacedFromTheStorageTab()
    {
        OpenShop();
        Hold(Place("btn4", "盆栽", new Vector3(-4, 4, 0)));
        // Stores the plant, so it now appears in the storage tab (btn1).
        Confirm("acceptBtn");
        OpenShop();
        // Placed from storage at a different spot, so finding it there proves this placement is
        // the one kept.
        Place("btn1", "盆栽", new Vector3(-5, 4, 0));
        SwitchScenes();
        Assert.NotNull(At("plant_1", new Vector3(-5, 4, 0)));
    }
}
