/*
 * Drives the farm page: the first production line's run from tap to harvest, speed-ups by card, by
 * purchase and by ad, the line upgrade through a long press, and the warehouse and refrigerator
 * capacity upgrades. Line reads the CountDown component under product_0. The tests treat its
 * working field as 0 idle, 1 running or ripe, and 2 upgrading, and GetTime as the seconds left.
 * InCultivation returns the line to idle before each test by waiting out any run or upgrade and
 * harvesting a ripe run. Afford waits for the material count's green colour tag before an upgrade
 * is confirmed.
 */
using System.Linq;
using huqiang;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The farm's production line (product_0, the first line of a new player) and the warehouse and refrigerator.</summary>
[Collection("game")]
public class CultivationTests
{
    /// <summary>
    /// Null while product_0 is not in the scene, for example on another page, which the wait on
    /// entering the farm relies on.
    /// </summary>
    static CountDown Line => GameObject.Find("product_0")?.transform.Find("Countdown/Canvas/countdownText").GetComponent<CountDown>();
    /// <summary>
    /// The line level is read from the Data child's local z position, truncated to int.
    /// </summary>
    static int LineLevel => (int)GameObject.Find("product_0").transform.Find("Data").localPosition.z;
    /// <summary>
    /// True only when the node exists and is active; a missing node reads as false.
    /// </summary>
    static bool Shown(string name) => HGUIHost.Find(name)?.activeSelf == true;

    /// <summary>In the farm with no window open and the line idle (a run or an upgrade let finish, a ripe run harvested).</summary>
    static void InCultivation()
    {
        // Travels to the farm only when it is not already the current page, then gives it a second
        // to settle.
        if (!(Game.Page is CultivationPage))
        {
            Game.InCanteen();
            Game.Click("CultivationBtn");
            Assert.True(Game.Until(() => Game.Page is CultivationPage && Line != null, 15), "in the farm");
            Game.Wait(1);
        }
        Game.Pop?.Hide();
        // Waits up to 60 s; if working is still 1 after that, the run has ripened and must be
        // harvested to leave the line idle.
        Assert.True(Game.Until(() => Line.working == 0 || Line.GetTime() <= 0, 60), "the line finishes what it runs");
        if (Line.working == 1) Harvest();
    }

    /// <summary>Taps the ripe line; the harvest clip's end opens GetItemWindow, which is read and closed.</summary>
    static (string name, string count) Harvest()
    {
        Game.Tap("product_0");
        Assert.True(Game.Until(() => Shown("GetItemWindow"), 5), "GetItemWindow shows the harvest");
        // Name and count are read before the window is closed.
        var got = (Game.Text("GetItemWindow/ScrollY/ItemView/name"), Game.Text("GetItemWindow/ScrollY/ItemView/count"));
        Game.Click("GetItemWindow/Mask");
        // A harvested line goes back to idle.
        Assert.Equal(0, Line.working);
        return got;
    }

    /// <summary>
    /// A tap on an idle line must set it running with time left within 5 s.
    /// </summary>
    static void Start() { Game.Tap("product_0"); Assert.True(Game.Until(() => Line.working == 1 && Line.GetTime() > 0, 5), "FEED_FARM (2012) starts the run"); }

    /// <summary>The countdown text is a uGUI Button on the line's world-space canvas: a click on it, as the EventSystem sends it.</summary>
    static void ClickCountdown() => Line.GetComponent<UnityEngine.UI.Button>().OnPointerClick(new PointerEventData(EventSystem.current));

    /// <summary>
    /// Looks only at rows "speedUpY/ItemView" and "ItemView#1" to "#5", returning the first whose
    /// name matches, or null.
    /// </summary>
    static string SpeedRow(string name) => Enumerable.Range(0, 6).Select(i => "speedUpY/ItemView" + (i == 0 ? "" : "#" + i)).FirstOrDefault(r => Game.Text(r + "/name") == name);

    /// <summary>Opens the warehouse (GET_WAREHOUSE, depotType 3) and reads its first slot, the chicken (the lowest ingredient id).</summary>
    static string WarehouseChicken()
    {
        Game.Tap("warehouse");
        Assert.True(Game.Until(() => Game.Pop is WarehouseWindow && Shown("WarehouseWindow"), 5), "WarehouseWindow opens");
        // Returns the slot's text as shown, such as "x12"; callers trim the "x".
        return Game.Text("WarehouseWindow/BagScrollY/ItemView/Bag1Text");
    }
    /// <summary>
    /// Waits up to 3 s for the first material count to begin with the green colour tag; a missing
    /// text counts as false.
    /// </summary>
    static bool Afford(string window) => Game.Until(() => Game.Text(window + "/MaterialsScrollX/ItemView/MaterialCount")?.StartsWith("<color=#206A20FF>") == true, 3);

    [Fact]
    public void TappingAnIdleLineStartsItsCountdownAndATapMidRunHarvestsNothing()
    {
        InCultivation();
        Start();
        Game.Wait(1.5f);
        // A running line shows hh:mm:ss, two digits each.
        Assert.Matches(@"^\d\d:\d\d:\d\d$", Line.GetTimeString());
        Game.Tap("product_0");
        Game.Wait(1);
        // A tap mid-run must not open GetItemWindow.
        Assert.False(Shown("GetItemWindow"), "an unfinished line harvests nothing");
    }

    [Fact]
    public void HarvestingARipeLineShowsTheGoodsAndPutsThemInTheWarehouse()
    {
        InCultivation();
        int before = int.Parse(WarehouseChicken().TrimStart('x'));
        Game.Click("WarehouseWindow/Mask");
        Start();
        // Waits up to 60 s for the time text to turn into the ripe label instead of a time.
        Assert.True(Game.Until(() => Line.GetTimeString() == "可收获", 60), "the run ripens");
        var (name, count) = Harvest();
        Assert.Equal("鸡肉", name);
        // The warehouse slot must rise by exactly the harvested count, for example x5 plus 3 gives
        // "x8".
        Assert.Equal("x" + (before + int.Parse(count)), WarehouseChicken());
        Game.Click("WarehouseWindow/Mask");
    }

    [Fact]
    public void TheCountdownOpensSpeedUpWhereACardFinishesTheRunAndAnotherIsBought()
    {
        InCultivation();
        Start();
        ClickCountdown();
        Assert.True(Game.Until(() => Game.Pop is SpeedUpWindow, 3), "the countdown opens SpeedUpWindow");
        Game.Wait(1);
        string card = SpeedRow("5分钟加速卡");
        Assert.NotNull(card);
        int diamonds = UserInfo.Instance.userData.data.accountData.diamond;
        // Same pattern as on the cooker: with no card owned, buy one first and lower the expected
        // diamonds by 10.
        if (Game.Text(card + "/data") == "已拥有 0") { Game.Click(card + "/button"); diamonds -= 10; Game.Wait(1); }
        Game.Click(card + "/button");
        Assert.True(Game.Until(() => Line.GetTimeString() == "可收获", 3), "SPEED_UP's reply (2033) ends the countdown");
        // Using the card leaves none owned, so the next click buys one.
        Assert.Equal("已拥有 0", Game.Text(card + "/data"));
        Game.Click(card + "/button");
        Assert.True(Game.Until(() => UserInfo.Instance.userData.data.accountData.diamond == diamonds - 10, 3), "BUY (2008) takes the card's 10 diamonds");
        Assert.Equal("已拥有 1", Game.Text(card + "/data"));
        Game.Click("SpeedUpWindow/close");
    }

    [Fact]
    public void TheAdSpeedUpTakesFiveMinutesOffTheRunOnTheServer()
    {
        InCultivation();
        Start();
        ClickCountdown();
        Game.Wait(1);
        if (TaskManagger.Instance.ID == 201 || TaskManagger.Instance.ID == 401)
        {   // during the production and business guides SpeedUpWindow offers no free or ad boost
            Assert.Null(SpeedRow("广告加速"));
            Game.Click("SpeedUpWindow/close");
            return;
        }
        // Seconds left and the real time are noted here; the last check requires the line to ripen
        // sooner than those seconds, for example 4 s after the ad with 300 s left.
        float left = Line.GetTime(), at = Time.time;
        Game.Click(SpeedRow("广告加速") + "/button");
        // The client shows the ad as ending the countdown almost at once, at or below one second.
        Assert.True(Game.Until(() => Line.GetTime() <= 1, 2), "2065 ends the line's countdown at once");
        Game.Click("SpeedUpWindow/close");
        // Leaving and re-entering the farm reloads the line, so the ripe state seen afterwards
        // comes from the server.
        Game.InCanteen();
        Game.Click("CultivationBtn");
        Assert.True(Game.Until(() => Game.Page is CultivationPage && Line != null && Line.working == 1, 10), "back in the farm");
        Game.Wait(0.2f);
        Assert.Equal("可收获", Line.GetTimeString());
        Assert.True(Time.time - at < left, "ripe before its own time was over");
    }

    [Fact]
    public void LongPressUpgradesAnIdleLineButNotARunningOne()
    {
        InCultivation();
        Start();
        // A 1.5 s press is the long press that opens DecorationWindow.
        Game.Tap("product_0", 1.5f);
        Assert.True(Game.Until(() => Game.Pop is DecorationWindow, 3), "a long press opens DecorationWindow");
        Game.Click("UpgradeBtn");
        Assert.IsType<DecorationWindow>(Game.Pop);
        // A running line stays in DecorationWindow with the idle-only notice instead of opening
        // the upgrade.
        Assert.Contains("生产线在空闲状态下才可升级", HGUIHost.Tree());
        Game.Click("cancelBtn");
        // Waits out the run and harvests it, so the second attempt finds the line idle.
        InCultivation();
        int level = LineLevel;
        Game.Tap("product_0", 1.5f);
        Game.Click("UpgradeBtn");
        Assert.True(Game.Until(() => Game.Pop is FurnitureLevelWindow, 3), "the upgrade opens FurnitureLevelWindow");
        Assert.Equal($"生产线Lv.{level}-->Lv.{level + 1}", Game.Text("FurnitureLevelWindow/headline"));
        Game.Click("FurnitureLevelWindow/levelbutton");
        // Working 2 with time left is the upgrade countdown; it must end within 60 s with the
        // level one higher.
        Assert.True(Game.Until(() => Line.working == 2 && Line.GetTime() > 0, 3), "LEVEL_UP_LINE (2039) starts the upgrade countdown");
        Assert.True(Game.Until(() => Line.working == 0, 60), "the upgrade finishes");
        Assert.Equal(level + 1, LineLevel);
    }

    [Fact]
    public void AWarehouseSlotShowsItsItemAndUplevelExpandsTheWarehouse()
    {
        InCultivation();
        WarehouseChicken();
        Game.Click("WarehouseWindow/BagScrollY/ItemView/Bag1");
        Assert.Equal("鸡肉", Game.Text("MaterialIntroduceWindow/Name"));
        Game.Click("MaterialIntroduceWindow/Mask");
        int level = UserInfo.Instance.userData.data.accountData.wLevel;
        Game.Click("uplevel");
        Assert.True(Afford("FurnitureLevelWindow"), "GET_ITEM_COUNT (2034) shows the gold held");
        Assert.Equal($"仓库Lv.{level}-->Lv.{level + 1}", Game.Text("FurnitureLevelWindow/headline"));
        Game.Click("FurnitureLevelWindow/levelbutton");
        // The expected capacity comes from the table row 100001 + level, for example wLevel 2
        // gives row 100003.
        string volume = ResolvingCSV.GetPathCapacityTable(100001 + level).volume.ToString();
        Assert.True(Game.Until(() => Game.Text("WarehouseWindow/capacityMax") == volume, 3), "UP_GRADE (2014) shows the new capacity");
        Game.Click("WarehouseWindow/Mask");
    }

    [Fact]
    public void TheFridgeOpensInTheCanteenAndAddCountExpandsIt()
    {
        Game.InCanteen();
        Game.Tap("fridge");
        Assert.True(Game.Until(() => Game.Pop is RefrigeratorWindow && Shown("RefrigeratorWindow"), 5), "RefrigeratorWindow opens (2009, depotType 2)");
        int level = UserInfo.Instance.userData.data.accountData.iceLevel;
        // CountText ends in "/" plus the account's iceVolume.
        Assert.EndsWith("/" + UserInfo.Instance.userData.data.accountData.iceVolume, Game.Text("RefrigeratorWindow/CountText"));
        Game.Click("addCountBtn");
        Assert.True(Afford("FurnitureLevelWindow"), "GET_ITEM_COUNT (2034) shows the gold held");
        Assert.Equal($"冰箱Lv.{level}-->Lv.{level + 1}", Game.Text("FurnitureLevelWindow/headline"));
        Game.Click("FurnitureLevelWindow/levelbutton");
        // Same lookup as the warehouse, with the refrigerator's rows starting at 200001 + level.
        string volume = ResolvingCSV.GetPathCapacityTable(200001 + level).volume.ToString();
        Assert.True(Game.Until(() => Game.Text("RefrigeratorWindow/CountText")?.EndsWith("/" + volume) == true, 3), "UP_GRADE (2014) shows the new capacity");
        Game.Pop?.Hide();
    }
}
