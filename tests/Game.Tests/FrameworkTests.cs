/*
 * Checks that a start at a set time shows the main panel and scene. The online clock begins at
 * that minute and moves in whole seconds, so 3.5 seconds of frames add 3.
 */
using Xunit;

[Collection("Engine")]
public class FrameworkTests
{
    static string OnlineTime()
    {
        return TimeManager.Instance.pNewDate.ToString("yyyy-MM-dd HH:mm:ss");
    }

    [Fact]
    public void StartShowsMenuWithOnlineTimeTickingBySeconds()
    {
        Play.Start("2026-03-04 08:30");
        Assert.True(Play.Page<CMMainPanel>().pIsShow);
        Assert.True(Play.Page<CMMainScene>().pIsShow);
        Assert.NotNull(Play.Find("UIRoot/CMMainPanel"));
        Assert.Equal("2026-03-04 08:30:00", OnlineTime());
        Play.Wait(3.5f);
        Assert.Equal("2026-03-04 08:30:03", OnlineTime());
    }
}
