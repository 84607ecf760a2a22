/*
 * Drives the canteen through its own UI on the shared game: opening and closing the restaurant,
 * the leaflet ad bringing customers who take a dish and pay, the warm stage stocked from the
 * refrigerator, the double-earnings ad, and the trip to the farm and back. The helpers read state
 * straight from the scene and the user data: IsOpen from the business button's sprite, Inside from
 * the customers' states, Stocked from the warm-stage models. InCanteen(open) sets the restaurant
 * to a known open or closed state before a test acts on it. Results come back from the server over
 * later frames, so each check waits with Game.Until instead of reading at once.
 */
using System.Linq;
using huqiang;
using huqiang.Core.HGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Tests in the "game" collection share the one GameFixture, and xUnit does not run them in
/// parallel with each other.
/// </summary>
[Collection("game")]
public class CanteenTests
{
    /// <summary>
    /// Open only when the business button's image shows the sprite named "oc_1"; another sprite, a
    /// missing node or a null sprite all read as closed.
    /// </summary>
    static bool IsOpen => (HGUIHost.Find("CanteenPage/business") as HImage)?.Sprite?.name == "oc_1";

    /// <summary>In the canteen with the restaurant open or closed, through its business button.</summary>
    static void InCanteen(bool open)
    {
        Game.InCanteen();
        // A click toggles the state, so it is clicked only when the state differs. The test then
        // waits up to 5 s for the account status (1 open, 0 closed) before checking that the
        // sprite agrees.
        if (IsOpen != open)
        {
            Game.Click("CanteenPage/business");
            Assert.True(Game.Until(() => UserInfo.Instance.userData.data.accountData.status == (open ? 1 : 0), 5), "the account (3008) brings the new status");
        }
        Assert.Equal(open, IsOpen);
    }

    /// <summary>
    /// Customers counted as inside are those in neither Default nor Leave state; the leaflet test
    /// taps Default customers as passers-by who have not yet walked in.
    /// </summary>
    static Customer[] Inside => Object.FindObjectsOfType<Customer>().Where(c => c.ps != CustomerState.Default && c.ps != CustomerState.Leave).ToArray();

    static WarmStageWindow OpenWarmStage()
    {
        Game.Tap("table_2");
        // The window counts as ready only once it is the active pop and its countText node exists.
        Assert.True(Game.Until(() => Game.Pop is WarmStageWindow && Game.Pop.Main.activeSelf && HGUIHost.Find("countText") != null, 5), "WarmStageWindow on tapping the warm stage");
        // Either a dish row or the empty-refrigerator text must show, so callers can branch on
        // which one appeared; the failure message dumps the whole tree.
        Assert.True(Game.Until(() => HGUIHost.Find("FridgeItem/dish") != null || HGUIHost.Tree().Contains("冰箱里没有菜品"), 5), "the refrigerator's dishes (2009)\n" + HGUIHost.Tree());
        return (WarmStageWindow)Game.Pop;
    }

    /// <summary>
    /// Counts every seat whose propId is not -1 across all warm-stage models; for example [3,-1,-1]
    /// and [5,6,-1] give 3.
    /// </summary>
    static int Stocked => Object.FindObjectsOfType<WarmStageModel>().Sum(m => m.propIds.Count(p => p != -1));

    [Fact]
    public void CultivationButtonLoadsTheFarmWithItsFurnitureAndRestaurantButtonComesBack()
    {
        Game.InCanteen();
        Game.Click("CultivationBtn");
        Assert.True(Game.Until(() => Game.Page is CultivationPage && SceneManager.GetActiveScene().name == "Cultivation", 15), "CultivationPage in the Cultivation scene");
        // The warehouse object appearing is taken as the sign that the farm's furniture has been
        // placed.
        Assert.True(Game.Until(() => GameObject.Find("warehouse") != null, 5), "the farm's layout (2004 map_type 2) is placed");
        Game.Click("RestaurantBtn");
        // Coming back needs the page, the scene and the table_2 furniture all in place within 15
        // s.
        Assert.True(Game.Until(() => Game.Page is CanteenPage && SceneManager.GetActiveScene().name == "Canteen" && GameObject.Find("table_2") != null, 15), "back in the canteen with its furniture");
    }

    [Fact]
    public void LeafletAdBringsCustomersWhoTakeADishEatAndPayGold()
    {
        // The stage is stocked while the restaurant is closed, as in the warm-stage test, and the
        // step is skipped when any seat already holds a dish.
        InCanteen(false);
        if (Stocked == 0)
        {
            OpenWarmStage();
            Game.Click("FridgeItem/dish");
            Game.Click("WarmStageWindow/confirmBtn");
            Assert.True(Game.Until(() => Stocked > 0, 5), "a dish on the warm stage");
        }
        InCanteen(true);
        // Gold is read after opening, so the later check only counts rises from here on.
        int gold = UserInfo.Instance.userData.data.accountData.gold;
        Game.Tap("FCCat");
        Assert.True(Game.Until(() => Game.Pop is Leaflet, 3), "Leaflet on tapping the lucky cat");
        Game.Click("Leaflet/adBt");
        Assert.True(Game.Until(() => Object.FindObjectsOfType<Customer>().Any(c => c.ps == CustomerState.Default), 10), "the ad's 2065 CUSTOMER brings customers (1035 -> 2035)");
        // tapping a passer-by canvasses it: it walks in at once
        int canvassed = CustomerController.Instance.clickcustomer;
        // The first passer-by is tapped by its GameObject name; the counter and state are checked
        // straight after the tap, with no waiting.
        Customer passer = Object.FindObjectsOfType<Customer>().First(c => c.ps == CustomerState.Default);
        Game.Tap(passer.name);
        Assert.Equal(canvassed + 1, CustomerController.Instance.clickcustomer);
        Assert.Equal(CustomerState.JoinGate, passer.ps);
        // Customers get up to 45 s to walk in, eat and pay; goldText must then show the same gold
        // as the account.
        Assert.True(Game.Until(() => UserInfo.Instance.userData.data.accountData.gold > gold, 45), "a customer bought a dish and paid (1036, 1038 -> 3008)");
        Assert.Equal(UserInfo.Instance.userData.data.accountData.gold.ToString(), Game.Text("goldText"));
    }

    [Fact]
    public void ClosingSendsTheCustomersOutAndLocksTaskSigninAndAdButtons()
    {
        InCanteen(true);
        Game.Tap("FCCat");
        Assert.True(Game.Until(() => Game.Pop is Leaflet, 3));
        Game.Click("Leaflet/adBt");
        Assert.True(Game.Until(() => Object.FindObjectsOfType<Customer>().Any(c => c.ps == CustomerState.Default), 10), "customers come");
        Game.Tap(Object.FindObjectsOfType<Customer>().First(c => c.ps == CustomerState.Default).name);
        // The customer tapped in is expected to leave Default state within 10 s.
        Assert.True(Game.Until(() => Inside.Length > 0, 10), "a customer inside");
        Game.Click("CanteenPage/business");
        Assert.False(IsOpen);
        // All() is true for an empty array, so this also passes if every customer has already
        // left.
        Assert.True(Game.Until(() => Inside.All(c => c.ps == CustomerState.Pay), 2), "everyone inside is sent out (one eating pays first)");
        // Each button is clicked in turn and given a second of frames; no pop may be open, or at
        // least not active, afterwards.
        foreach (var button in new[] { "CanteenPage/task", "CanteenPage/signin", "CanteenPage/adbt" })
        {
            Game.Click(button);
            Game.Wait(1);
            Assert.True(Game.Pop == null || !Game.Pop.Main.activeSelf, button + " is off while closed");
        }
        // closed: long-pressing furniture decorates it
        Game.Tap("table_1", 2);
        Assert.True(Game.Until(() => Game.Pop is DecorationWindow && Game.Pop.Main.activeSelf, 3), "decorating while closed");
        Game.Click("DecorationWindow/cancelBtn");
    }

    [Fact]
    public void WarmStageTakesDishesFromTheRefrigeratorAndTipsWhenItIsEmptyOrTheStageFull()
    {
        InCanteen(false);
        OpenWarmStage();
        // countText reads "stage/12"; the part before the slash is the current count.
        int before = int.Parse(Game.Text("countText").Split('/')[0]);   // the stage as the server has it (customers may have eaten from it)
        // every dish of the refrigerator onto the stage, till it is empty (the starting stock fits on its 12 seats)
        int put = 0;
        // Stops when the refrigerator has no dish row left or the stage shows 12. For example,
        // with 9 on the stage and 5 dishes in the refrigerator, 3 clicks fill it to "12/12", and
        // the else branch below runs.
        while (HGUIHost.Find("FridgeItem/dish") != null && !Game.Text("countText").StartsWith("12/"))
        {
            Game.Click("FridgeItem/dish");
            put++;
        }
        // Confirming is only needed when something was added. After that Stocked must reach before
        // + put, and the window is reopened to check what is left.
        if (put > 0)
        {
            Assert.Equal($"{before + put}/12", Game.Text("countText"));
            Game.Click("WarmStageWindow/confirmBtn");
            Assert.True(Game.Until(() => Stocked == before + put, 5), "1019 -> 2019 -> 1020 -> 2020 -> WarmStageController shows them");
            OpenWarmStage();
        }
        // No dish row means the refrigerator is empty, so its empty text must show; otherwise the
        // stage is full and one more click must show the refusal text.
        if (HGUIHost.Find("FridgeItem/dish") == null) Assert.Contains("冰箱里没有菜品", HGUIHost.Tree());
        else
        {
            // the stage filled up first (other jobs cooked more dishes): one more is refused
            Assert.Equal("12/12", Game.Text("countText"));
            Game.Click("FridgeItem/dish");
            Assert.Contains("保温台已经放满了", HGUIHost.Tree());
        }
        Game.Click("WarmStageWindow/Mask");
    }

    [Fact]
    public void DoubleEarningsAdDoublesEarningsForFiveMinutesRestoredOnReentry()
    {
        InCanteen(true);
        Game.Click("CanteenPage/adbt");
        Assert.True(Game.Until(() => Game.Pop is DoubleEarnings && Game.Pop.Main.activeSelf, 3), "DoubleEarnings");
        Game.Click("DoubleEarnings/adBt");
        Assert.True(Game.Until(() => CanteenPage.earnings == 2 && HGUIHost.Find("adbtOn") != null, 5), "2065 MONEY_DOUBLE: earnings x2");
        Assert.StartsWith("0", Game.Text("adText"));
        // The "mm:ss" text has fixed two-digit fields, so an ordinal string comparison orders it
        // as time: "04:31" sorts after "04:30". StartsWith("0") keeps the time under ten minutes.
        Assert.True(string.CompareOrdinal(Game.Text("adText"), "04:30") > 0, "about five minutes left: " + Game.Text("adText"));
        // leaving and coming back: 1068 -> 2068 restores the remaining time
        Game.Click("CultivationBtn");
        Assert.True(Game.Until(() => Game.Page is CultivationPage, 15));
        Game.InCanteen();
        // After the round trip to the farm, the restored timer must show the ad state again with
        // more than four minutes left.
        Assert.True(Game.Until(() => HGUIHost.Find("adbtOn") != null && string.CompareOrdinal(Game.Text("adText"), "04:00") > 0, 5), "the timer restored on entry: " + Game.Text("adText"));
    }
}
