/*
 * Drives the game's battle flow through its UI, the way a player would, and checks both what is
 * shown and the account data. Paths like "FightWindow/skill2" are resolved by HGUIHost.Find, which
 * takes an exact path or else a path ending in it. The static helpers chain into one route:
 * Canteen, then Team to set the formation, then Start to open a stage, then InFight, then
 * FightToTheEnd. The collection attribute keeps these facts from running in parallel with others
 * in "game". Each fact ends back in the canteen, and most also restore the team, so the next fact
 * starts from a known screen.
 */
using System.Collections.Generic;
using System.Linq;
using huqiang;
using Xunit;

/// <summary>Job I: a stage fought on the server stand-in (skills, swap, pushes), retreat, the result window, the idle reward.</summary>
[Collection("game")]
public class BattleTests
{
    static UserInfo.AccountData Account => UserInfo.Instance.userData.data.accountData;
    static bool Shown(string path) => HGUIHost.Find(path) != null;
    /// <summary>
    /// Looks for a line of HGUIHost.Tree, which is the path, the type name, then the content in
    /// quotes. This matches an HText element named tip whose text is exactly the given message.
    /// </summary>
    static bool Tip(string text) => Game.Until(() => HGUIHost.Tree().Contains("/tip HText \"" + text + "\""), 3);
    /// <summary>
    /// Checks that the current pop is a T and also that it is shown, because a hidden window can
    /// stay as Game.Pop.
    /// </summary>
    static bool Up<T>() => Game.Pop is T && Game.Pop.Main.activeSelf;
    static ArmedfWindow Formation => Game.Pop as ArmedfWindow;
    /// <summary>
    /// Walk tags the n-th same-named sibling as "#n" and leaves the first one bare. The first bag
    /// entry is the blank one, so the pet at list index 0 is "ItemView#1", and the pet at index 2
    /// is "ItemView#3".
    /// </summary>
    static string Bag(int petId) => "petBag/ItemView#" + (Formation.animals.data.list.FindIndex(a => a.id == petId) + 1) + "/icon";

    /// <summary>Back to the canteen through the windows' own buttons (ExploreWindow's RestaurantBtn brings the page's bars back).</summary>
    static void Canteen()
    {
        // The result window is closed first, since it sits over ExploreWindow.
        if (Up<FightLiquidationWindow>()) Game.Click("FightLiquidationWindow/mask");
        if (Up<ExploreWindow>()) Game.Click("ExploreWindow/RestaurantBtn");
        Game.InCanteen();
    }

    /// <summary>ExploreBtn -> ExploreWindow -> a stage of the list -> FightPreviewWindow -> StartBtn (1023).</summary>
    static void Start(int stage)
    {
        if (!Up<ExploreWindow>()) { Canteen(); Game.Click("navBar/ExploreBtn"); }
        Assert.True(Game.Until(() => Game.Pop is ExploreWindow, 5), "ExploreBtn opens ExploreWindow");
        // Stage 0 has no suffix and is the first ItemView; stage 1 is "ItemView#1", the second
        // entry.
        Game.Click("LevelList/ItemView" + (stage > 0 ? "#" + stage : "") + "/adventure");
        Assert.True(Game.Until(() => Shown("FightPreviewWindow/StartBtn"), 3), "the level opens its preview");
        Game.Click("FightPreviewWindow/StartBtn");
    }

    /// <summary>2023 opened FightWindow and a turn is the player's (the window is reused, so its labels are read after the opening).</summary>
    static bool InFight()
    {
        if (!Game.Until(() => Game.Pop is FightWindow, 5)) return false;
        // The wait lets the opening play out before the labels are read. Otherwise name2 may still
        // hold text from an earlier fight.
        Game.Wait(1.5f);
        return Game.Until(() => !Shown("FightWindow/skillMask") && !string.IsNullOrEmpty(Game.Text("FightWindow/name2")), 8);
    }

    /// <summary>Turns as a player plays them (the first lit skill not cooling down, on the first enemy; a heal on seat 1) until
    /// 3003 opens FightLiquidationWindow. True if a damage number (HurtManagger) was seen.</summary>
    static bool FightToTheEnd()
    {
        bool hurt = false;
        // The cap of 150 turns keeps a stalled fight from looping forever; the assertion below
        // then reports it.
        for (int i = 0; i < 150 && !(Game.Pop is FightLiquidationWindow); i++)
        {
            // A shown skillMask means it is not the player's turn, so k stays 0. When no skill is
            // lit and ready, FirstOrDefault also gives 0. A missing skill element gives null, and
            // null == false is false, so it is skipped.
            int k = Shown("FightWindow/skillMask") ? 0 : new[] { 2, 3, 4 }.FirstOrDefault(n =>
                HGUIHost.Find("FightWindow/skill" + n)?.userEvent.forbid == false && !Shown("FightWindow/cd" + n));
            if (k > 0)
            {
                bool heal = Game.Text("FightWindow/name" + k) == "治愈";
                Game.Click("FightWindow/skill" + k);
                // Seats 1 to 3 are the player's side and 4 to 6 the enemy's. A heal targets the
                // first shown own seat; any other skill targets the first shown enemy seat.
                Game.Click("FightWindow/actionPosition" + Enumerable.Range(1, 6).First(n => (n <= 3) == heal && Shown("FightWindow/actionPosition" + n)));
            }
            // The hurt flag is set inside the poll, so a damage number seen at any poll during the
            // turn is counted.
            Game.Until(() => { hurt |= Shown("FightWindow/HurtNumber"); return !Shown("FightWindow/skillMask") || Game.Pop is FightLiquidationWindow; }, 3);
            Game.Wait(0.3f);
        }
        Assert.True(Game.Pop is FightLiquidationWindow, "push 3003 opens FightLiquidationWindow");
        return hurt;
    }

    /// <summary>Sets the team in the formation (null: as it is) and returns the pet ids; saved (1044) on the way to ExploreWindow.</summary>
    static List<int> Team(params int[] pets)
    {
        if (!Up<ArmedfWindow>()) { Canteen(); Game.Click("navBar/MagicalCreaturesBtn"); }
        Assert.True(Game.Until(() => Formation?.animals != null && Shown("petBag/ItemView#1/icon"), 10), "the formation opens");
        Game.Wait(0.5f);
        // ids has one entry per seat, five in all; 0 means the seat is empty.
        var ids = Formation.teams.data.teamList[0].ids.ToArray();
        // Team() with no arguments gets an empty array, so every seat is cleared and none is
        // filled. Team(null) skips both loops and leaves the formation as it is.
        for (int k = 1; pets != null && k <= 5; k++)   // a seat is emptied by choosing it, then the blank bag entry
            if (ids[k - 1] != 0) { Game.Click(Bag(ids[k - 1])); Game.Click("ArmedfWindow/pit" + k); Game.Click("ArmedfWindow/pit" + k); Game.Click("petBag/ItemView/icon"); }
        for (int k = 1; pets != null && k <= pets.Length; k++)
            if (pets[k - 1] != 0) { Game.Click(Bag(pets[k - 1])); Game.Click("ArmedfWindow/pit" + k); }
        // This returns the ids of every pet in the bag, not only those placed in the team.
        var all = Formation.animals.data.list.Select(a => a.id).ToList();
        Game.Click("ArmedfWindow/ExploreBtn");
        Assert.True(Game.Until(() => Game.Pop is ExploreWindow, 5), "back to ExploreWindow");
        return all;
    }

    [Fact]
    public void StageFightWithSkillsAndASwapRunsToAWinWithDrops()
    {
        // Four pets are needed, because the swap below trades seat 1 with the fourth, benched pet.
        if (Team(null).Count < 4)
        {   // a fourth pet for the bench, from one egg draw
            Game.Click("ExploreWindow/YokaBtn"); Game.Click("SinglePumping");
            Assert.True(Game.Until(() => Shown("YokaWindow/skip"), 5));
            Game.Click("YokaWindow/skip"); Game.Wait(2);
            Game.Click("TenEvenWindow/mask"); Game.Wait(1); Game.Click("TenEvenWindow/mask");
        }
        var pets = Team(null);
        // The first three pets fight and the fourth waits on the bench.
        Team(pets[0], pets[1], pets[2], pets[3]);
        int spirit = Account.spirit;
        Start(0);
        Assert.True(InFight(), "2023 opens FightWindow, 1024 starts it and 3007 gives the first turn");
        // Starting the stage takes 5 spirit, and the first of two waves is shown.
        Assert.Equal(("1/2", spirit - 5), (Game.Text("FightWindow/wave"), Account.spirit));
        Game.Click("FightWindow/replace");                     // FightReplaceWindow: seat 1 <-> bench (1028 type 2 -> 3006)
        string first = Game.Text("FightReplaceWindow/animalName1"), bench = Game.Text("FightReplaceWindow/animalName4");
        Game.Click("FightReplaceWindow/animal1"); Game.Click("FightReplaceWindow/animal4"); Game.Click("FightReplaceWindow/confirm");
        Assert.True(Game.Until(() => !Shown("FightWindow/skillMask"), 5), "the next turn comes after the swap");
        Game.Click("FightWindow/replace");
        // Opening the window again shows the two names swapped, which proves the swap took effect.
        Assert.Equal((bench, first), (Game.Text("FightReplaceWindow/animalName1"), Game.Text("FightReplaceWindow/animalName4")));
        Game.Click("FightReplaceWindow/close");
        Assert.True(FightToTheEnd(), "hits show damage numbers");
        Assert.True(Shown("FightLiquidationWindow/win") && Shown("FightLiquidationWindow/award1/awardText1"), "a win lists the drops");
        Assert.True(Account.plotLevel >= 1001, "the stage counts as cleared");
        Game.Click("FightLiquidationWindow/mask");
        Assert.True(Game.Until(() => Up<ExploreWindow>() && Shown("LevelList/ItemView#1"), 3), "the next stage is listed");
        Canteen();
    }

    [Fact]
    public void ASkillStillCoolingDownIsRefusedThenRetreatGoesBackToExplore()
    {
        Team(1);
        Start(0);
        Assert.True(InFight());
        // Seat 4 is the first enemy. Using skill 2 puts it on cooldown before the lone pet's next
        // turn.
        Game.Click("FightWindow/skill2"); Game.Click("FightWindow/actionPosition4");
        Assert.True(Game.Until(() => !Shown("FightWindow/skillMask") && Shown("FightWindow/cd2"), 8), "the lone pet's next turn shows skill 2 cooling down");
        Game.Click("FightWindow/skill2"); Game.Click("FightWindow/actionPosition4");
        Assert.True(Tip("技能CD中"), "USE_SKILL on cooldown is refused");
        Assert.True(Game.Until(() => !Shown("FightWindow/skillMask"), 5), "the same pet may choose again");
        Game.Click("FightWindow/pause");
        Game.Click("FightPauseWindow/BackBtn");                 // RETREAT 1029
        Assert.True(Game.Until(() => Up<ExploreWindow>() && Shown("ExploreWindow/LevelList") && !Shown("FightWindow/pause"), 3), "back to the stage list");
        Team(1, 2, 3);
        Canteen();
    }

    [Fact]
    public void LosingOffersTheWaysToGrowAndLevelLeadsToTheFormation()
    {
        Canteen();
        // Stage 1002 needs 1001 cleared first, so a run with the usual three pets clears 1001 if
        // it isn't yet.
        if (Account.plotLevel < 1001) { Team(1, 2, 3); Start(0); Assert.True(InFight()); FightToTheEnd(); }
        // A single pet is expected to lose here, which brings up the losing result screen.
        Team(2);                                                // one pet against stage 1002's goblins and wolf
        Start(1);
        Assert.True(InFight());
        FightToTheEnd();
        Assert.True(Shown("FightLiquidationWindow/lose") && !Shown("FightLiquidationWindow/award1"), "a loss has no drops");
        Assert.Equal("变强途径", Game.Text("FightLiquidationWindow/awardText"));
        Game.Click("FightLiquidationWindow/levelBtn");          // FightLevelBtn -> 1043 + 1027 -> ArmedfWindow
        Assert.True(Game.Until(() => Formation?.animals != null && Shown("PitLevelWindow/close"), 5), "levelBtn opens the formation at a seat");
        // The check passes only if this tip never appears within the poll time.
        Assert.False(Tip("找不到对应的神奇生物"), "1052 asks for the MVP (not pet 0)");
        Game.Click("PitLevelWindow/close");
        Team(1, 2, 3);
        Canteen();
    }

    [Fact]
    public void ClearingStage1002ListsTheTablesLastStageLocked()
    {
        Canteen();
        // This clears 1001 first, as in the losing test.
        if (Account.plotLevel < 1001) { Team(1, 2, 3); Start(0); Assert.True(InFight()); FightToTheEnd(); Canteen(); }
        Team(1, 2, 3);
        Start(1);
        Assert.True(InFight());
        FightToTheEnd();
        Assert.True(Shown("FightLiquidationWindow/win"), "three pets beat stage 1002");
        Game.Click("FightLiquidationWindow/mask");              // the list is built again: 1001 to 1003
        // ItemView#2 is the third listed stage, the last one of the table.
        Assert.True(Game.Until(() => Up<ExploreWindow>() && Game.Text("LevelList/ItemView#2/level") == "森林尽头", 3), "the last stage of 场景.csv is listed");
        Start(2);
        // The stage is listed but still refused, so no fight opens and the preview stays up.
        Assert.True(Tip("错误码为UNLOCK_LEVEL"), "the table's last stage stays locked (4111)");
        Assert.False(Game.Pop is FightWindow);
        Game.Click("FightPreviewWindow/BackBtn");
        Canteen();
    }

    [Fact]
    public void StartingWithAnEmptyTeamWarnsAndTakesNoStamina()
    {
        // This empties every seat, so the stage starts with no team.
        Team();
        int spirit = Account.spirit;
        Start(0);
        Assert.True(Game.Until(() => Game.Text("hyposthenia/hyposthenia_text") == "没有编队", 3), "2023 without a team keeps the preview with a warning");
        Assert.False(Game.Pop is FightWindow);
        // Spirit is unchanged, because no fight began.
        Assert.Equal(spirit, Account.spirit);
        Game.Click("FightPreviewWindow/BackBtn");
        Team(1, 2, 3);
        Canteen();
    }

    [Fact]
    public void IdleRewardIsClaimedOnceThenRefused()
    {
        Canteen();
        Game.Click("navBar/ExploreBtn");
        Game.Click("ExploreWindow/HangBtn");
        Assert.True(Game.Until(() => Shown("HangWindow/GetBtn"), 3), "HangBtn opens HangWindow");
        string gold = Game.Text("HangWindow/GoldTextCount");
        int before = Account.gold;
        Game.Click("HangWindow/GetBtn");                         // 1040 -> 2040 -> GetItemWindow
        Assert.True(Game.Until(() => Game.Text("GetItemWindow/ScrollY/ItemView/name") == "金币", 3), "the reward is listed");
        Assert.Equal(gold, Game.Text("GetItemWindow/ScrollY/ItemView/count"));
        // The gold grows by the amount shown in HangWindow. For example, "120" shown and 500
        // before should give 620.
        Assert.True(Game.Until(() => Account.gold == before + int.Parse(gold), 3), "the gold reaches the wallet");
        Game.Click("GetItemWindow/Mask");
        Game.Click("HangWindow/GetBtn");
        // A second claim right after the first is refused with a tip.
        Assert.True(Tip("没有可领取的挂机奖励"), "nothing is due right after a claim");
        Game.Click("HangWindow/BackBtn");
        Canteen();
    }
}
