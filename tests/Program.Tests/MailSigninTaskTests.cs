/*
 * Drives the running game through its UI to check mail, the daily sign-in and the first two guides
 * end to end. Each test starts in the canteen, clicks or taps nodes by path, then polls with
 * Game.Until until the server's reply shows in the HGUI tree or in the account held by UserInfo.
 * All tests share one game and server through the "game" collection. Read mail, today's sign-in
 * and the current task ID therefore carry over from test to test.
 */
using System.Linq;
using huqiang;
using huqiang.Core.HGUI;
using Xunit;

/// <summary>Mail (MailManagger, MailWindow), daily sign-in (SigninWindow), main-line tasks (TaskWindow) and the first guide.</summary>
[Collection("game")]
public class MailSigninTaskTests
{
    /// <summary>
    /// Matches any substring of the dumped tree, so a tip text, a node name or a quoted label all
    /// count.
    /// </summary>
    static bool Shows(string text) => HGUIHost.Tree().Contains(text);
    /// <summary>
    /// A path that is not found counts as not visible, the same as an inactive node.
    /// </summary>
    static bool Visible(string path) => HGUIHost.Find(path)?.activeSelf == true;
    /// <summary>
    /// Read fresh on each use, so tests copy the value first and compare after the push arrives.
    /// </summary>
    static int Gold => UserInfo.Instance.userData.data.accountData.gold;
    static int Diamonds => UserInfo.Instance.userData.data.accountData.diamond;
    /// <summary>Runs a button's own click handler although it is hidden (a second tap on a stale button).</summary>
    static void Fire(string name) { var e = Game.Pop.Main.FindInChildren(name).userEvent; e.Click(e, null); Game.Wait(1); }

    /// <summary>
    /// The order matters: deleting before claiming must fail, then the claim pays, then the delete
    /// succeeds and the reopened list is empty.
    /// </summary>
    [Fact]
    public void TheWelcomeMailIsReadItsAttachmentClaimedThenDeleted()
    {
        Game.InCanteen();
        // The mark must already be set before the box is opened, so the next check can prove that
        // opening clears it.
        Assert.True(MailManagger.Inistance.haveNew, "push 3009 marked new mail");
        Game.Tap("mailBox");
        Assert.True(Game.Until(() => Game.Pop is MailWindow && Game.Text("ItemView/Name") == "欢迎来到神奇生物餐厅", 5), "GETMAILLIST 2056 opens MailWindow");
        Assert.False(MailManagger.Inistance.haveNew, "the opened list clears the mark");
        Game.Click("ItemView/bg");
        Assert.True(Game.Until(() => Shows("邮件已读"), 3), "MAILREAD 2057");
        Assert.True(Visible("MailWindow/mail") && Game.Text("mail/head") == "欢迎来到神奇生物餐厅");
        // The first delete comes while the attachment is still unclaimed and must bring the
        // error-code tip.
        Game.Click("mail/deletemail");
        Assert.True(Game.Until(() => Shows("错误码为HAVE_ITEM_MAIL"), 3), "a mail with its attachment unclaimed is not deleted");
        // Taken before the claim so the check measures only this attachment: 50 diamonds must
        // become 150.
        int diamonds = Diamonds;
        Game.Click("ItemView/bg");
        Game.Click("mail/getaward");
        Assert.True(Game.Until(() => Shows("\"钻石\"") && Diamonds == diamonds + 100, 3), "GETMAILATTACHMENT 2059 shows GetItemWindow and adds the diamonds");
        // Dismisses the award popup before the list is used again.
        Game.Click("GetItemWindow/Mask");
        Game.Click("ItemView/bg");
        Game.Click("mail/deletemail");
        Assert.True(Game.Until(() => Shows("删除邮件成功"), 3), "DELETEMAILLIST 2058");
        // Reopening the box fetches the list again after the delete.
        Game.Tap("mailBox");
        Assert.True(Game.Until(() => !Visible("MailWindow/maillist/ScrollY/ItemView") && !Visible("MailWindow/mail"), 3), "the list is empty");
        // With no mail, getall must send nothing; one second passes with no GetItemWindow.
        Game.Click("maillist/getall");
        Game.Wait(1);
        Assert.False(Visible("GetItemWindow"), "claiming with no mail sends nothing");
        // Closes MailWindow so the next test does not start under it.
        Game.Click("maillist/listmask");
    }

    /// <summary>
    /// Needs today's sign-in still open at the start, because the second half depends on it being
    /// used here.
    /// </summary>
    [Fact]
    public void SigningInThroughTheAdDoublesTodaysRewardAndASecondSignInIsRefused()
    {
        Game.InCanteen();
        Game.Click("CanteenPage/signin");
        // TowBtn is only offered while today is unsigned.
        Assert.True(Game.Until(() => Game.Pop is SigninWindow && Visible("SigninWindow/TowBtn"), 3), "GET_SIGN_IN_DATA 2047 opens SigninWindow, signing open");
        Assert.Equal("第1天", Game.Text("SigninWindow/dayCount"));
        int gold = Gold; // 每日签到表 day 1: 1001001=100
        // TowBtn is the ad route: day 1's 100 gold is doubled, so the popup count reads 200 and
        // gold rises by 200.
        Game.Click("SigninWindow/TowBtn");
        Assert.True(Game.Until(() => Game.Text("SigninWindow/GetItemWindow/ScrollY/ItemView/count") == "200" && Gold == gold + 200, 5), "the ad (1067 type 1) doubles day 1's 100 gold");
        Assert.True(Visible("SigninWindow/unSigninBtn") && !Visible("SigninWindow/signinBtn"));
        Game.Click("SigninWindow/mask");
        Game.Click("CanteenPage/signin");
        // Reopening asks the server again, and the signed state must hold.
        Assert.True(Game.Until(() => Game.Pop is SigninWindow && Visible("SigninWindow/unSigninBtn") && !Visible("SigninWindow/signinBtn"), 3), "signed today");
        // The hidden button's handler still sends SIGN_IN, so the server's refusal is what gets
        // tested.
        Fire("signinBtn");
        Assert.True(Game.Until(() => Shows("今天已经签到"), 3), "SIGN_IN twice a day is refused");
        // The refusal pays nothing, so gold is still the doubled result.
        Assert.Equal(gold + 200, Gold);
        Game.Click("SigninWindow/mask");
    }

    /// <summary>Guide 101 (task 10001, place a chicken farm) from the canteen: an early claim is refused, then each step to the award.</summary>
    [Fact]
    public void TheFirstGuideLeadsToBuyingAChickenFarmAndClaimingTheTask()
    {
        Game.InCanteen();
        // The guide must still be at 101, so no earlier test may advance it.
        Assert.Equal(101, TaskManagger.Instance.ID);
        Game.Click("CanteenPage/task");
        Assert.True(Game.Until(() => Game.Pop is TaskWindow && Game.Text("TaskWindow/taskName") == "建造养鸡场", 3), "GET_TASK_DATA_LIST 2049 fills TaskWindow");
        Assert.True(Visible("TaskWindow/GotoTask") && !Visible("TaskWindow/getaward"), "an unfinished task offers only GotoTask");
        int gold = Gold;
        // Forces a claim on a task that is not done, which the hidden button would never allow.
        Fire("getaward");
        Assert.True(Game.Until(() => Shows("错误码为THE_TASK_NOT_OVER"), 3), "RECEIVE_REWARD of an unfinished task is refused");
        Game.Click("TaskWindow/listmask");

        // Prefix of every guide-101 panel path.
        const string G = "Guide_Breeding_line/";
        Game.Click("CanteenPage/navBar/CultivationBtn");
        // The clicks must follow this order, since each one moves the guide on to the next panel.
        foreach (var step in new[] { "task002/toolBtn", "task003/shopBtn", "task004/confirmBtn", "task005/toolBtnClose", "task006/RestaurantBtn", "task007/taskBtn" })
        {
            // The part before the slash is the panel: "task002/toolBtn" waits for
            // "Guide_Breeding_line/task002".
            Assert.True(Game.Until(() => Visible(G + step.Split('/')[0]), 8), "the guide shows " + step); 
            Game.Wait(1); // the page's replies settle (the shop list comes twice)
            Game.Click(G + step);
        }
        Assert.True(Game.Until(() => Visible("TaskWindow/getaward") && Visible(G + "task008"), 3), "the bought farm finishes the task");
        Game.Click(G + "task008/getaward");
        // The farm costs 100 and the reward pays 100, so gold returns to its start: 500 goes to
        // 400, then back to 500.
        Assert.True(Game.Until(() => Shows("\"金币\"") && Gold == gold - 100 + 100, 3), "RECEIVE_REWARD 2050 shows GetItemWindow (farm 100 gold, reward 100 gold)");
        Game.Wait(1);
        Game.Click("GetItemWindow/Mask");
        Assert.True(Game.Until(() => Game.Text("CanteenPage/task/taskText").EndsWith("收获鸡肉") && TaskManagger.Instance.ID == 201 && Shows("Guide_Production/task"), 5),
            "the re-sent 1049 opens task 10002 and guide 201");

        // Guide 201 (harvest chicken) to its claim too, so the tests after this one meet guide 301 (which, like 101, leaves the farm's windows alone).
        // The run is sped up through the speed-up window's card row.
        const string P = "Guide_Production/";
        // "card" and "mask" are keywords for buttons outside the guide; they are mapped to real
        // paths below.
        foreach (var step in new[] { "task001/GotoTask", "task002/handclick", "task003/production", "task004/speed", "card", "task006/closespeed", "task007/harvest",
                                     "mask", "task008/RestaurantBtn", "task009/taskBtn", "task010/getaward", "mask" })
        {
            string path = step == "card" ? "SpeedUpWindow/speedUpY/ItemView/button" : step == "mask" ? "GetItemWindow/Mask" : P + step;
            // Paths longer than four characters wait on their parent panel, so "task004/speed"
            // waits for "Guide_Production/task004". "card" and "mask" have exactly four
            // characters, so they wait on the button itself.
            Assert.True(Game.Until(() => Visible(step.Length > 4 ? path.Substring(0, path.LastIndexOf('/')) : path), 12), "guide 201 shows " + step);
            Game.Wait(1);
            Game.Click(path);
        }
        Assert.True(Game.Until(() => TaskManagger.Instance.ID == 301 && Game.Text("CanteenPage/task/taskText").EndsWith("购买电饭锅"), 5), "task 10003 and guide 301 follow");
        // The claim ends guide 201, so no Guide_Production panel may be left in the tree.
        Assert.False(Shows("Guide_Production/"), "the claim ends guide 201: none of its panels is left");
    }
}
