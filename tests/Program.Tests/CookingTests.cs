/*
 * Exercises the rice cooker's CookingWindow in the canteen: dragging dish cards onto the cooker,
 * refusals for short ingredients or diamonds, harvesting into the refrigerator with the ad
 * doubling the dish, unlocking slots, and speeding up by card, by purchase and by ad. The helpers
 * work on HGUIHost.Tree(), whose lines begin with a node path. Paths takes those first words,
 * Slots and SpeedRow filter them, and Drag turns two node positions into a drag offset. Each test
 * first calls OpenEmptyCooker, so the cooker holds nothing cooking and no pending harvest before a
 * dish is dragged on.
 */
using System.Linq;
using huqiang;
using UnityEngine;
using Xunit;

/// <summary>Cooking on the canteen's rice cooker (cookware_1): CookingWindow, its SpeedUpWindow and GetItemWindow.</summary>
[Collection("game")]
public class CookingTests
{
    /// <summary>
    /// "00:00:00" is the value the tests take as nothing cooking.
    /// </summary>
    static string Countdown => Game.Text("CookingWindow/countdownText");
    static bool Shows(string text) => HGUIHost.Tree().Contains(text);
    static int Diamonds => UserInfo.Instance.userData.data.accountData.diamond;
    /// <summary>
    /// Counts the slot nodes directly under cookingScrollY: a slot path such as
    /// "CanteenPage/CookingWindow/cookingScrollY/ItemView#1" has exactly three slashes, while the
    /// nodes inside a slot have more and are left out.
    /// </summary>
    static int Slots => Paths.Count(p => p.StartsWith("CanteenPage/CookingWindow/cookingScrollY/ItemView") && p.Count(c => c == '/') == 3);
    /// <summary>
    /// Each tree line's path is its first space-separated word.
    /// </summary>
    static string[] Paths => HGUIHost.Tree().Split('\n').Select(l => l.Split(' ')[0]).ToArray();

    /// <summary>Taps the cooker (GET_FOOD_FACTORY 2016 shows the window), then finishes (free speed-up) and harvests what it holds.</summary>
    static void OpenEmptyCooker()
    {
        Game.InCanteen();
        Game.Tap("cookware_1");
        Assert.True(Game.Until(() => Game.Pop is CookingWindow && Game.Pop.Main.activeSelf, 5), "GET_FOOD_FACTORY (2016) shows CookingWindow");
        // Up to four free speed-ups, each reopening the list through SpeedRow and giving it a
        // second, stopping as soon as the countdown reads zero.
        for (int i = 0; i < 4 && Countdown != "00:00:00"; i++) { Game.Click(SpeedRow("免费加速") + "/button"); Game.Wait(1); }
        Game.Click("CookingWindow/harvest");
        // GetItemWindow only appears when there was something to harvest, so it is closed only if
        // it shows up within a second.
        if (Game.Until(() => HGUIHost.Find("GetItemWindow/Mask") != null, 1)) Game.Click("GetItemWindow/Mask");
    }

    /// <summary>Opens the speed-up list (SHOP_LIST 2006) and returns the path of the named row.</summary>
    static string SpeedRow(string name)
    {
        Game.Click("CookingWindow/speedUp");
        // Waits for a "/name" node under speedUpY whose text is the row's name.
        Assert.True(Game.Until(() => Paths.Any(p => p.EndsWith("/name") && p.Contains("speedUpY") && Game.Text(p) == name), 3), "SpeedUpWindow lists " + name);
        // The last match in tree order is taken, and "/name" is stripped to give the row path;
        // callers append "/button" or "/data".
        return Paths.Last(p => p.EndsWith("/name") && p.Contains("speedUpY") && Game.Text(p) == name).Replace("/name", "");
    }

    /// <summary>Drags the dish's card from the strip onto the cooker's trigger, by the offset between their positions, as the typed `drag` does.</summary>
    static void Drag(string dish)
    {
        // The card is found by its itemName text, and its itembg sibling is dragged.
        string card = Paths.First(p => p.EndsWith("/itemName") && Game.Text(p) == dish).Replace("/itemName", "/itembg");
        // The target is the current pop's child named "trigger"; both positions are global.
        Vector3 from = HGUIHost.Find(card).GlobalPosition, to = Game.Pop.Main.child.First(c => c.name == "trigger").GlobalPosition;
        Assert.True(HGUIHost.Drag(card, to.x - from.x, to.y - from.y), "drag " + dish);
        Game.Wait(0.5f);
    }

    /// <summary>The count of 鸡肉饭 (icon dish_1) the refrigerator window shows.</summary>
    static int FridgeChickenRice()
    {
        Game.InCanteen();
        Game.Tap("fridge");
        Game.Wait(0.5f);
        Assert.True(Game.Until(() => Game.Pop is RefrigeratorWindow, 3), "the refrigerator opens");
        string icon = Paths.FirstOrDefault(p => p.Contains("RefrigeratorWindow/BagScrollY") && (HGUIHost.Find(p) as huqiang.Core.HGUI.HImage)?.Sprite?.name == "dish_1");
        // The count node is the icon path with "/icon" changed to "/Bag" plus "Text", for example
        // ".../ItemView#2/icon" becomes ".../ItemView#2/BagText". Its "x7" reads as 7, and a
        // missing icon gives 0.
        int n = icon == null ? 0 : int.Parse(Game.Text(icon.Replace("/icon", "/Bag") + "Text").TrimStart('x'));
        Game.Click("RefrigeratorWindow/Mask");
        return n;
    }

    [Fact]
    public void DraggingADishOntoTheCookerStartsTheWindowsAndTheCookersCountdown()
    {
        OpenEmptyCooker();
        Drag("鸡肉饭");
        Assert.True(Game.Until(() => Countdown != "00:00:00", 2), "MAKE_FOOD (2010) starts the countdown");
        // The cooker's own over-time must also be set, within 1 to 10000.
        Assert.InRange(GameObject.Find("cookware_1").GetComponent<FC_Kitchen>().GetOverTime(), 1, 10000);
        string shown = Countdown;
        // The text has to change within 2 s, which shows the countdown is actually ticking.
        Assert.True(Game.Until(() => Countdown != shown, 2), "the countdown runs");
    }

    [Fact]
    public void ADishWithMoreIngredientsThanTheWarehouseHoldsIsRefused()
    {
        OpenEmptyCooker();
        Drag("卤肉饭");
        Assert.True(Game.Until(() => Shows("没有足够的材料"), 2), "MAKE_FOOD is refused (4070)");
        // The refused dish leaves the cooker with nothing counting down.
        Assert.Equal("00:00:00", Countdown);
    }

    [Fact]
    public void AFinishedDishIsHarvestedIntoTheRefrigeratorAndTheAdDoublesIt()
    {
        // Read before cooking, so the end check expects exactly two more: the harvested dish and
        // the ad's copy.
        int before = FridgeChickenRice();
        OpenEmptyCooker();
        Drag("鸡肉饭");
        Assert.True(Game.Until(() => Game.Text("CookingWindow/harvest/harvestCount") == "1", 13), "the countdown ends and the harvest shows 1");
        Game.Wait(1); // the window drops the countdown's part second (integer ms / 1000), the server does not
        Game.Click("CookingWindow/harvest");
        Assert.True(Game.Until(() => Game.Text("GetItemWindow/ScrollY/ItemView/name") == "鸡肉饭", 2), "HARVEST_FOOD (2015) shows the dish");
        Game.Click("GetItemWindow/ADwindow/adBt");
        Assert.True(Game.Until(() => Game.Text("GetItemWindow/ADwindow/adItem/adcount") == "1", 3), "the ad (2065) gives the dish again");
        Game.Click("GetItemWindow/Mask");
        // FridgeChickenRice reopens the canteen and the refrigerator, so it is called only after
        // GetItemWindow is closed.
        Assert.Equal(before + 2, FridgeChickenRice());
    }

    [Fact]
    public void UnlockingASlotPaysTheTablesPriceAndShortDiamondsAreRefused()
    {
        OpenEmptyCooker();
        int slots = Slots, gold = UserInfo.Instance.userData.data.accountData.gold;
        Game.Click("dilatationIcon");
        // The first locked slot is priced at 100, and the click must take exactly that much gold.
        Assert.Equal("100", Game.Text("addbtnCount"));
        Game.Click("addbtn");
        Assert.True(Game.Until(() => UserInfo.Instance.userData.data.accountData.gold == gold - 100, 3), "OPEN_KITCHEN (2022) takes 100 gold");
        Assert.Equal(slots + 1, Slots);
        Game.Click("dilatationIcon");
        // The next slot shows 300, which the test expects to be refused for lack of diamonds,
        // leaving the slot count as it was.
        Assert.Equal("300", Game.Text("addbtnCount"));
        Game.Click("addbtn");
        Assert.True(Game.Until(() => Shows("没有钻石"), 2), "the 300-diamond slot is refused (4046)");
        Assert.Equal(slots + 1, Slots);
    }

    [Fact]
    public void ACardFinishesTheDishAnotherIsBoughtAndTheAdSpeedsUpOnTheServer()
    {
        OpenEmptyCooker();
        Game.Click("CookingWindow/speedUp");
        // With nothing cooking, the speed-up button only shows a notice and opens no list.
        Assert.True(Game.Until(() => Shows("当前无法加速"), 1), "nothing cooking: nothing to speed up");
        Drag("鸡肉饭");
        string card = SpeedRow("5分钟加速卡");
        int diamonds = Diamonds;
        // When no card is owned, the first click buys one for 10 diamonds and the expected balance
        // is lowered to match; the next click uses the card.
        if (Game.Text(card + "/data") == "已拥有 0") { Game.Click(card + "/button"); diamonds -= 10; Game.Wait(1); }
        Game.Click(card + "/button");
        Assert.True(Game.Until(() => Countdown == "00:00:00" && HGUIHost.Find("speedUpY") == null, 3), "SPEED_UP_MAKING (2021) ends the countdown and closes the list");
        Drag("鸡肉饭");
        card = SpeedRow("5分钟加速卡");
        // The card was used up, so the same button now buys a card and shows one owned.
        Assert.Equal("已拥有 0", Game.Text(card + "/data"));
        Game.Click(card + "/button");
        Assert.True(Game.Until(() => Diamonds == diamonds - 10, 3), "BUY (2008) takes the card's 10 diamonds");
        Assert.Equal("已拥有 1", Game.Text(card + "/data"));
        Game.Click(SpeedRow("广告加速") + "/button");
        Game.Wait(1);
        Assert.Equal("00:00:00", Countdown);              // 2065 rebuilds the cooking list: the dish is done at once
        // Closes the most recently listed SpeedUpWindow.
        Game.Click(Paths.Last(p => p.Contains("/SpeedUpWindow") && p.EndsWith("/close")));
        Drag("鸡肉饭");
        Assert.True(Game.Until(() => Countdown != "00:00:00", 2), "the next dish counts down its own time");
        Game.Click("CookingWindow/harvest");
        // Harvesting the earlier dish shows that the ad also finished it on the server.
        Assert.True(Game.Until(() => Game.Text("GetItemWindow/ScrollY/ItemView/name") == "鸡肉饭", 2), "the ad (1067 type 5) finished the dish on the server");
        Game.Click("GetItemWindow/Mask");
    }
}
