/*
 * Tests the pet formation and the egg draw by clicking ArmedfWindow, PetDetailsWindow,
 * EquipmentWindow, PitLevelWindow and the draw windows by HGUIHost path. OpenFormation is where
 * most tests start: it closes a formation left open, goes to the canteen and waits until the pet
 * list and the bag are filled. Bag and Team then read that window's data to find a pet's bag entry
 * and the first team's IDs. Details opens a pet by a long press, and D finds elements inside the
 * newest details window. Every test ends in CloseFormation, directly or through CloseDetails, so
 * the shared game is left at the canteen bar.
 */
using System.Linq;
using System.Text.RegularExpressions;
using huqiang;
using Xunit;

/// <summary>Jobs G and H: the formation (team, pets, seats, gear) and the egg draw.</summary>
[Collection("game")]
public class PetTests
{
    /// <summary>
    /// Null whenever the popup on top is not ArmedfWindow, so callers use ?. or check the popup
    /// first.
    /// </summary>
    static ArmedfWindow Formation => Game.Pop as ArmedfWindow;
    /// <summary>
    /// Matches the whole tree line of a node named tip holding exactly this text, polled for up to
    /// the given seconds.
    /// </summary>
    static bool Tip(string text, float seconds = 3) => Game.Until(() => HGUIHost.Tree().Contains("/tip HText \"" + text + "\""), seconds);
    /// <summary>
    /// Joins every digit in the text, so "atk 120" gives 120 but "3/10" gives 310. Signs and
    /// decimal points are dropped, and a text with no digits makes int.Parse throw.
    /// </summary>
    static int Num(string path) => int.Parse(new string(Game.Text(path).Where(char.IsDigit).ToArray()));

    /// <summary>The element in the shown PetDetailsWindow (each long press makes a new one: PetDetailsWindow#n).</summary>
    static string D(string name) => HGUIHost.Tree().Split('\n').Select(l => l.Split(' ')[0])
        .LastOrDefault(p => Regex.IsMatch(p, @"/PetDetailsWindow(#\d+)?/" + name + "$")) ?? "PetDetailsWindow/" + name;

    /// <summary>
    /// Waits for two things: the pet list, and bag entry #1, the first real pet, since entry 0 is
    /// the blank take-off entry.
    /// </summary>
    static ArmedfWindow OpenFormation()
    {
        if (Formation?.Main.activeSelf == true) HGUIHost.Click("ArmedfWindow/RestaurantBtn"); // left open by a failed test
        Game.InCanteen();
        Game.Click("navBar/MagicalCreaturesBtn");
        Assert.True(Game.Until(() => Formation?.animals != null && HGUIHost.Find("petBag/ItemView#1/icon") != null, 10), "2043 opens the formation, 2027 fills the bag");
        Game.Wait(0.5f);
        return Formation;
    }
    /// <summary>The bag entry of a pet (entry 0 is the blank take-off entry).</summary>
    static string Bag(int petId) => "petBag/ItemView#" + (Formation.animals.data.list.FindIndex(a => a.id == petId) + 1) + "/icon";
    /// <summary>
    /// ToArray builds a new array, so a value read before a change stays as it was for later
    /// comparison.
    /// </summary>
    static int[] Team => Formation.teams.data.teamList[0].ids.ToArray();
    static void CloseFormation()
    {
        // The bar button showing again is the sign that the formation is gone.
        Game.Click("ArmedfWindow/RestaurantBtn");
        Assert.True(Game.Until(() => HGUIHost.Find("navBar/MagicalCreaturesBtn") != null, 3), "closing the formation brings the bar back");
    }
    /// <summary>
    /// The details window is closed first, then the formation under it.
    /// </summary>
    static void CloseDetails() { Game.Click(D("close")); CloseFormation(); }
    /// <summary>A long press on a pet: 1052 + 1045 -> PetDetailsWindow.</summary>
    static void Details(int petId)
    {
        // Holding for 1.5 s is what counts as a long press; Press's own result is asserted.
        Assert.True(HGUIHost.Press(Bag(petId), 1.5f));
        // The details window counts as filled once its level text is non-empty.
        Assert.True(Game.Until(() => !string.IsNullOrEmpty(Game.Text(D("levelText"))), 5), "long press opens the pet's details");
        Game.Wait(0.5f);
    }
    [Fact]
    public void FormationSwapsPetsRenamesTheTeamAndSavesOnClose()
    {
        OpenFormation();
        var before = Team;
        // Varies between runs so the rename is a real change: a tick count of 123456 gives the
        // suffix 456.
        string name = "队" + System.Environment.TickCount % 1000;
        // before[0] sits in seat 1; selecting it and then pit2 swaps it with seat 2's pet.
        Game.Click(Bag(before[0]));
        Game.Click("ArmedfWindow/pit2");                  // the two pets change seats (the team keeps the old name)
        Game.Wait(0.5f);
        Game.Input("ArmedfWindow/rename", name);          // 1042 type 2 -> 2042 -> 1027
        Game.Wait(1);
        CloseFormation();                                 // 1044 carries the old name; the team keeps the new one
        OpenFormation();
        Assert.Equal(name, Game.Text("ArmedfWindow/teamName"));
        // For a team of {5, 7, 9}, the expected order is {7, 5, 9}.
        Assert.Equal(new[] { before[1], before[0] }.Concat(before.Skip(2)), Team);
        CloseFormation();
    }
    [Fact]
    public void FormationWithAGapBeforeTheBackSeatsIsNotClosed()
    {
        OpenFormation();
        var before = Team;
        Game.Click(Bag(before[0]));
        Game.Click("ArmedfWindow/pit4");                  // seat 1 empty, seat 4 taken
        Game.Click("ArmedfWindow/RestaurantBtn");
        // Cancel keeps the formation open with its gap.
        Game.Click("TipButtonWindow/cancel");             // TipButtonWindow guards the close
        Assert.True(Formation.Main.activeSelf, "the formation stays open");
        Game.Click("ArmedfWindow/RestaurantBtn");
        Game.Click("TipButtonWindow/confirm");            // "Hide": closed as it is
        Assert.True(Game.Until(() => !Formation.Main.activeSelf && HGUIHost.Find("navBar/MagicalCreaturesBtn") != null, 3), "confirm closes the formation");
        OpenFormation();
        Assert.Equal(before, Team);                       // the formation with the gap was not sent (1044)
        // Putting the pet back into seat 1 removes the gap, so a normal close sends a team
        // identical to the start.
        Game.Click(Bag(before[0])); Game.Click("ArmedfWindow/pit1");
        CloseFormation();
        OpenFormation();
        Assert.Equal(before, Team);
        CloseFormation();
    }
    [Fact]
    public void LongPressShowsThePetRenamesItAndShowsASkill()
    {
        // Always works on the first pet in the list.
        Details(OpenFormation().animals.data.list[0].id);
        Game.Input(D("rename"), "小火");     // 1042 type 1 -> 2042 -> 1027
        Assert.True(Game.Until(() => Formation.animals.data.list[0].nickName == "小火", 3), "the server keeps the pet's new name");
        // The skill name shown in the details must match the one SkillDetailWindow opens with.
        string skill = Game.Text(D("fskill1Text"));
        Game.Click(D("fskill1"));
        Assert.Equal(skill, Game.Text("SkillDetailWindow/skillName"));
        Game.Click("SkillDetailWindow/mask");
        CloseDetails();
    }
    [Fact]
    public void StarUpSpendsFragmentsUntilTheyRunShort()
    {
        Details(OpenFormation().animals.data.list[0].id);
        // Read before any star up, so it can be compared against the value afterwards.
        int atk = Num(D("fetteratk"));
        // levelText is "have/need"; "12/10" leads to another star up, while "4/10" ends the loop.
        while (Game.Text(D("levelText")).Split('/') is var c && int.Parse(c[0]) >= int.Parse(c[1]))
        {
            string was = Game.Text(D("levelText"));
            Game.Click(D("level"));         // 1026 -> 2026
            // Waiting for the text to change means the next loop test reads the new counts; a
            // click that does nothing fails after 3 s instead of looping forever.
            Assert.True(Game.Until(() => Game.Text(D("levelText")) != was, 3), "2026 refreshes the star bar");
        }
        // Holds only if the loop ran at least once, so the first pet needs enough fragments at the
        // start.
        Assert.True(Num(D("fetteratk")) > atk, "a star up raises the stats");
        string shortText = Game.Text(D("levelText")), atkText = Game.Text(D("fetteratk"));
        Game.Click(D("level"));             // too few fragments: the button does nothing
        Game.Wait(1);
        Assert.Equal(shortText, Game.Text(D("levelText")));
        Assert.Equal(atkText, Game.Text(D("fetteratk")));
        CloseDetails();
    }
    [Fact]
    public void GearIsPutOnAndTakenOffAndTakingOffNothingIsRefused()
    {
        Details(OpenFormation().animals.data.list[0].id);
        Game.Click(D("Equipment1"));
        // The type pattern also rejects a null text.
        Assert.True(Game.Until(() => Game.Text("EquipmentWindow/selectName") is string s && s != "", 3), "the weapon list shows");
        string gear = Game.Text("EquipmentWindow/selectName");
        Game.Click("EquipmentWindow/replace");            // 1046 -> 2046 -> 1045
        Assert.True(Game.Until(() => Game.Text("EquipmentWindow/EquipName") == gear, 3), "the worn weapon shows");
        Game.Click("EquipmentWindow/disboard");           // 1051 -> 2051 -> 1045
        Assert.True(Game.Until(() => Game.Text("EquipmentWindow/EquipName") == "无", 3), "the slot is empty again");
        // A second take-off on the slot, now empty, must be refused with a tip.
        Game.Click("EquipmentWindow/disboard");
        Assert.True(Tip("没有找到对应的装备"), "taking off an empty slot is refused");
        Game.Click("EquipmentWindow/close");
        Game.Click(D("Equipment6"));                      // a second EquipmentWindow, with nothing of this kind to choose
        // The second EquipmentWindow gets the suffix #1 in the tree.
        var replace = HGUIHost.Find("EquipmentWindow#1/replace").userEvent;
        replace.Click(replace, null);                     // no gear chosen: nothing to put on, and no throw
        Game.Click("EquipmentWindow#1/close");
        CloseDetails();
    }
    [Fact]
    public void SeatLevelsUpWithIceCreamAndNotWithout()
    {
        OpenFormation();
        Game.Click("ArmedfWindow/up1");                   // 1052 -> PitLevelWindow
        Assert.True(Game.Until(() => HGUIHost.Find("PitLevelWindow/levelBtn") != null, 3), "the seat window opens");
        Game.Click("PitLevelWindow/levelBtn");
        // The tip appears while nothing has been added yet.
        Assert.True(Tip("请先添加材料！"), "no ice-cream chosen: nothing is sent");
        // Captured before any material is added, so the later change can only come from this
        // level-up.
        string exp = Game.Text("PitLevelWindow/levelUpExpText");
        Game.Click("PitLevelWindow/FRP1");                // 1009 depotType 2 -> ice box
        // The count in the ice box is written with an "x" prefix.
        Assert.True(Game.Until(() => Game.Text("RefrigeratorWindow/BagScrollY/ItemView/Bag1Text") is string t && t.StartsWith("x"), 3), "the ice box shows the ice-cream");
        Game.Click("RefrigeratorWindow/BagScrollY/ItemView/Bag1");
        // The ice-cream has to be added through the count window; otherwise levelBtn only brings
        // the tip seen above.
        Game.Click("PitLevelCountWindow/addbtn");
        Game.Click("PitLevelWindow/levelBtn");            // 1018 -> 2018
        Assert.True(Game.Until(() => Game.Text("PitLevelWindow/levelUpExpText") != exp, 3), "the seat gains experience");
        Game.Click("PitLevelWindow/close");
        CloseFormation();
    }
    [Fact]
    public void TenDrawHatchesEggsIntoPetsAndIsRefusedWithoutEggs()
    {
        // The bag size before the draw; the new pet must add to it.
        int pets = OpenFormation().animals.data.list.Count;
        CloseFormation();
        Game.Click("navBar/YokaBtn");
        Assert.True(Game.Until(() => Game.Pop is WithdrawalCardWindow && Game.Text("TenCount") == "10", 3), "2034: enough eggs for ten");
        Game.Click("TenCompanies");                       // 1025 -> 2025 -> YokaWindow
        Assert.True(Game.Until(() => Game.Pop is YokaWindow, 3), "the egg shows");
        // Taps the egg five times before the results are skipped through.
        for (int i = 0; i < 5; i++) Game.Click("YokaWindow/egg/Yoka");
        // Clicks the mask at most ten times, half a second apart, stopping as soon as the results
        // window is on top.
        for (int i = 0; i < 10 && !(Game.Pop is TenEvenWindow); i++) { Game.Wait(0.5f); Game.Click("YokaWindow/mask"); }
        Assert.True(Game.Until(() => Game.Pop is TenEvenWindow, 2), "all ten cards end in the results");
        Assert.Equal("十连结果", Game.Text("TenEvenWindow/TipText"));
        Game.Click("TenEvenWindow/mask"); Game.Click("TenEvenWindow/mask");  // skip the show, then leave
        Assert.True(Game.Until(() => Game.Pop is WithdrawalCardWindow, 2), "back to the egg machine");
        Game.Click("TenCompanies");                       // fewer than ten eggs left, and under 1800 diamonds
        Assert.True(Tip("钻石不足，无法抽卡"), "the draw is refused before it is sent");
        Assert.IsType<WithdrawalCardWindow>(Game.Pop);
        Game.Click("WithdrawalCardWindow/MagicalCreaturesBtn"); // the refusal takes no draw lock
        // The bag must now be larger than the count taken before the draw.
        Assert.True(Game.Until(() => Formation?.animals != null && Formation.animals.data.list.Count > pets, 2), "the new pet is in the bag");
        Game.Wait(0.5f);
        CloseFormation();
    }
}
