/*
 * Tests in the Engine collection, which xUnit runs one at a time rather than in parallel with
 * other classes in it. Each test starts the game through Play with a chosen clock and saved player
 * data, clicks menu buttons, and checks popup page texts, saved fields and item counts. Text reads
 * a page's label, and Past gives a player who has finished the guide.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class DataTests
{
    /// <summary>
    /// Shared prefix of the main panel's button paths; the button constants below are built on it.
    /// </summary>
    const string M = "UIRoot/CMMainPanel/FuncBtns/";
    const string Award = M + "BottomLeft/Layout/BtnAward";
    const string Start = M + "RightGroup/StartContent/BtnStart";

    // The page's Text, or null while the page is hidden.
    static string Text(string page)
    {
        // Play.Find is expected to give null for a hidden page, so a hidden page gives null here
        // rather than an exception.
        GameObject go = Play.Find("UIRoot/" + page + "/Text");
        return go == null ? null : go.GetComponent<Text>().text;
    }

    /// <summary>
    /// Used as the before hook, so the player skips the guide page.
    /// NewPlayerSeesTheGuideUntilClosed shows that a new player gets that page.
    /// </summary>
    static void Past(RCPlayerData pd)
    {
        pd.pIsFinishGuide = true;
    }

    [Fact]
    public void OnlineAwardCountsDownAndIsClaimed()
    {
        Play.Start(before: Past);
        Play.Wait(0.1f);
        // Just after start, the award button shows its ready image and no countdown text.
        Assert.NotNull(Play.Find(Award + "/Image"));
        Assert.Null(Play.Find(Award + "/Text"));
        Play.Click(Award);
        // The first claim gives one of item 20005, and the counter at top left shows 1.
        Assert.Equal("20005 x 1", Text("CMGetPanel"));
        Assert.Equal("1", Play.Find(M + "TopLeft/UICostInfo").GetComponent<Text>().text);
        // 1.5 seconds after the claim, the button has switched from the image to a countdown text.
        Play.Wait(1.5f);
        Assert.Equal("00:58", Play.Find(Award + "/Text").GetComponent<Text>().text);
        Assert.Null(Play.Find(Award + "/Image"));
        Play.Click(Award);
        Assert.Equal("尚未到时，请继续等待", Text("CMTipPanel"));
        // Clearing pOnLineAward makes the next award due, and a short wait lets the button refresh
        // before the click.
        RCPlayerData.Instance.pOnLineAward = 0;
        Play.Wait(0.1f);
        Play.Click(Award);
        Assert.Equal("20005 x 2", Text("CMGetPanel"));
        // With pOnLineAwardIndex at 3, a click only gives the all-claimed tip. The item total
        // stays 3, which is 1 from the first claim plus 2 from the second.
        RCPlayerData.Instance.pOnLineAwardIndex = 3;
        Play.Click(Award);
        Assert.Equal("奖励已领取完，请明天继续", Text("CMTipPanel"));
        Assert.Equal(3, RCPlayerData.Instance.GetItemNum(20005));
    }

    [Fact]
    public void MonthlyPacksOpenOncePerMonthAcrossAYearEnd()
    {
        // At 2026-12-29 all three pack times lie in the same month. Each gift button therefore
        // gives the already-claimed tip, and BtnOk closes that tip before the next click.
        Play.Start("2026-12-29 12:00", false, pd => pd.WOPackTime = pd.EGPackTime = pd.MMPackTime = "2026-12-01 08:00:00");
        foreach (string name in new[] { "WO", "EG", "MM" })
        {
            Play.Click(M + "LeftGroup/Layout/Btn" + name + "Gift");
            Assert.Equal("这个月已领取过了,下个月再来吧!", Text("CMTipPanel"));
            Play.Click("UIRoot/CMTipPanel/BtnOk");
        }
        // Restarting with kept data on 2027-01-02 is a new month even though the year changed, so
        // the packs open again.
        Play.Start("2027-01-02 12:00", true);
        RCPlayerData pd = RCPlayerData.Instance;
        Play.Click(M + "LeftGroup/Layout/BtnWOGift");
        Assert.Equal("231", Text("CMGiftPanel"));
        Play.Click("UIRoot/CMGiftPanel/BtnClose");
        // Closing the WO page without buying still records the claim: pSpecialPacks17 becomes 4,
        // WOSilentTime copies WOPackTime, and the pack time moves into 2027.
        Assert.Equal((4, pd.WOPackTime, 2027), (pd.pSpecialPacks17, pd.WOSilentTime, DateTime.Parse(pd.WOPackTime).Year));
        Play.Click(M + "LeftGroup/Layout/BtnWOGift");
        Assert.Null(Text("CMGiftPanel"));
        Play.Click(M + "LeftGroup/Layout/BtnMMGift");
        Assert.Equal("240", Text("CMGiftPanel"));
        Play.Click(M + "LeftGroup/Layout/BtnEGGift");
        Assert.Equal("250", Text("CMGiftPanel"));
        // Without a pay result the buy does nothing: the page stays open and no items are added.
        // Setting pPayResult then lets the next buy close the page, add 6 of item 20005 and move
        // EGPackTime into 2027.
        Play.Click("UIRoot/CMGiftPanel/BtnBuy");
        Assert.Equal(("250", 0), (Text("CMGiftPanel"), pd.GetItemNum(20005)));
        SingletonNoMono<SystemCaller>.Instance.pPayResult = true;
        Play.Click("UIRoot/CMGiftPanel/BtnBuy");
        Assert.Equal((null, 6, 2027), (Text("CMGiftPanel"), pd.GetItemNum(20005), DateTime.Parse(pd.EGPackTime).Year));
        // A paid role gift unlocks the role, and the refresh shows the plain start button.
        Play.Click(M + "CommonBtn/BtnRight");
        // Releasing start on the second role opens that role's gift page. MenuTests shows the same
        // result for the role at index 1.
        Play.Up(Start);
        Play.Click("UIRoot/CMGiftPanel/BtnBuy");
        Assert.EndsWith("/ks_04", Play.Find(Start).GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void SignPageOncePerDayThenDollIntro()
    {
        Play.Start(before: Past);
        Play.Click("UIRoot/CMSignPanel/BtnSign");
        // 2026-12-13 is the sign date of the default start day.
        Assert.Equal("2026-12-13", RCPlayerData.Instance.pSignDate);
        Assert.NotNull(Play.Find("UIRoot/CMMainPanel/UIDollInfo"));
        // A later start on the same day shows neither the sign page nor the doll intro. The next
        // day the sign page returns.
        Play.Start("2026-12-13 18:00", true);
        Assert.Null(Play.Page<CMSignPanel>());
        Assert.Null(Play.Find("UIRoot/CMMainPanel/UIDollInfo"));
        Play.Start("2026-12-14 09:00", true);
        Assert.True(Play.Page<CMSignPanel>().pIsShow);
    }

    [Fact]
    public void NewPlayerSeesTheGuideUntilClosed()
    {
        Play.Start();
        // The guide holds back the sign page. Closing the guide sets pIsFinishGuide, and a later
        // start then skips the guide.
        Assert.Equal("Main", Text("CMGuidePanel"));
        Assert.Null(Play.Page<CMSignPanel>());
        Play.Click("UIRoot/CMGuidePanel/BtnClose");
        Play.Start("2026-12-13 13:00", true);
        Assert.Null(Play.Page<CMGuidePanel>());
        Assert.True(RCPlayerData.Instance.pIsFinishGuide);
    }

    // Free toys show after signing when the doll game is off.
    static string Toy(string time, bool keep = true, int ctl = 1)
    {
        // Clearing pSignDate brings up the sign page, and DollGameCtl 0 lets the free-toy page
        // follow the sign. The ctl argument feeds FreeToyADCtl, and keep defaults to true, so each
        // call runs on the data of the call before it.
        Play.Start(time, keep, pd =>
        {
            pd.pIsFinishGuide = true;
            pd.pSignDate = "";
            Play.SetSwitch("DollGameCtl", 0);
            Play.SetSwitch("FreeToyADCtl", ctl);
        });
        Play.Click("UIRoot/CMSignPanel/BtnSign");
        return Text("CMFreeToyPanel");
    }

    [Fact]
    public void FreeToysByDayAndSlot()
    {
        // Fresh data at 2026-12-13 12:00 gives toy 1.
        Assert.Equal("1 ADType True", Toy("2026-12-13 12:00", false));
        // Signed already today: the menu goes straight on to the next free toy.
        Play.Start("2026-12-13 15:00", true, pd => Play.SetSwitch("DollGameCtl", 0));
        Assert.Null(Play.Page<CMSignPanel>());
        Assert.Equal("2 ADType True", Text("CMFreeToyPanel"));
        // The sequence of results is: toy 11 on 12-14 at 11:00, none at 12:00 that day, toy 11
        // again on 12-15 at 11:00, toy 6 on 12-16 at 08:00, and none once FreeToyADCtl is 0.
        Assert.Equal("11 AwardType False", Toy("2026-12-14 11:00"));
        Assert.Null(Toy("2026-12-14 12:00"));
        Assert.Equal("11 AwardType False", Toy("2026-12-15 11:00"));
        Assert.Equal("6 ADType False", Toy("2026-12-16 08:00"));
        Assert.Null(Toy("2026-12-17 08:00", true, 0));
    }
}
