using huqiang;
using huqiang.Core.HGUI;
using Xunit;

/// <summary>The tutorials, walked from the canteen one after another as a new player meets them.</summary>
[Collection("guides")]
public class GuideTests
{
    static bool Visible(string path) => HGUIHost.Find(path)?.activeSelf == true;

    /// <summary>Waits for each step of a guide to show, then taps (or drags) it.</summary>
    static void Walk(string guide, params string[] steps)
    {
        foreach (var step in steps)
        {
            var s = step.Split(' ');
            string path = s[0].StartsWith("GetItemWindow") ? s[0] : guide + "/" + s[0];
            Assert.True(Game.Until(() => Visible(path.Substring(0, path.LastIndexOf('/'))), 40), guide + " shows " + s[0]);
            Game.Wait(1);
            if (s.Length == 3) Assert.True(HGUIHost.Drag(path, float.Parse(s[1]), float.Parse(s[2])), "drag " + path);
            else Game.Click(path);
        }
    }

    /// <summary>
    /// Guide 301 (buy a rice cooker) and 401 (the tutorial customer, then cook rice by dragging it onto the cooker,
    /// speed it up, harvest), each claimed with RECEIVE_REWARD; the re-sent task list opens guide 501.
    /// </summary>
    [Fact]
    public void TheCookerAndBusinessGuidesAreWalkedToTheirAwards()
    {
        Game.InCanteen();
        // the task button is off while the restaurant is closed (an earlier test may have closed it)
        if ((HGUIHost.Find("CanteenPage/business") as HImage)?.Sprite?.name != "oc_1") Game.Click("CanteenPage/business");
        new MailSigninTaskTests().TheFirstGuideLeadsToBuyingAChickenFarmAndClaimingTheTask();
        Assert.Equal(301, TaskManagger.Instance.ID);
        Walk("Guide_Cooker", "task001/click1", "task002/click2", "task003/click3", "task004/click4", "task005/click5", "task006/click6", "task007/click7",
             "GetItemWindow/Mask");
        Assert.True(Game.Until(() => TaskManagger.Instance.ID == 401 && Game.Text("CanteenPage/task/taskText").EndsWith("制作鸡肉饭"), 5), "task 10004 and guide 401 follow");
        Walk("Guide_Business", "task001/click1", "task002/click2", "task003/click3", "task004/click4 269 611", "task005/click5", "task006/click6",
             "task007/click7", "task008/click8", "GetItemWindow/Mask", "task009/click9", "task010/click10", "task011/click11", "GetItemWindow/Mask");
        Assert.True(Game.Until(() => TaskManagger.Instance.ID == 501, 5), "guide 501 follows");
    }
}
