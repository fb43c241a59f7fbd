using System;
using System.Collections.Generic;
using UGUI;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class FrameworkTests
{
    const string Setting = "UIRoot/CMMainPanel/FuncBtns/TopRight/Layout/BtnSetting";

    class EmptyGS : GS
    {
    }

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

    [Fact]
    public void PageOpensFromButtonAndClosesWithBtnClose()
    {
        Play.Start();
        Play.Down(Setting);
        Assert.Equal(0.9f, Play.Find(Setting).transform.localScale.x);
        Play.Up(Setting);
        Assert.Equal(1f, Play.Find(Setting).transform.localScale.x);
        Play.Click(Setting);
        Assert.True(Play.Page<CMSettingPanel>().pIsShow);
        Play.Click("UIRoot/CMSettingPanel/BtnClose");
        Assert.False(Play.Page<CMSettingPanel>().pIsShow);
        Assert.Null(Play.Find("UIRoot/CMSettingPanel"));
    }

    // CMMainPanel's OnCreate hides UIDollInfo before the child's own Awake: its OnHide needs its OnCreate.
    [Fact]
    public void ChildHiddenByParentCreationRunsItsOnCreateFirst()
    {
        Play.Start();
        UIDollInfo doll = Play.Page<CMMainPanel>().GetElement<UIDollInfo>("UIDollInfo");
        Assert.False(doll.gameObject.activeSelf);
        Assert.True(doll.GetElement<UIImage>("TopRight/Layout/BtnComplaint").pIsShow);
    }

    [Fact]
    public void GiftListOpensNextGiftOnCloseThenCallsBack()
    {
        Play.Start();
        var results = new List<bool>();
        UIManager.Instance.GiftClickList(new List<int> { 230, 240 }, results.Add);
        CMGiftPanel gift = Play.Page<CMGiftPanel>();
        Assert.True(gift.pIsShow);
        Play.Click("UIRoot/CMGiftPanel/BtnClose");
        Assert.True(gift.pIsShow);
        Assert.NotNull(Play.Find("UIRoot/CMGiftPanel"));
        Assert.Empty(results);
        Play.Click("UIRoot/CMGiftPanel/BtnClose");
        Assert.False(gift.pIsShow);
        Assert.Equal(new List<bool> { false }, results);
    }

    [Fact]
    public void TweenFinishCallbackChainsNextMove()
    {
        Play.Start();
        GameObject go = new GameObject("Tween");
        RectTransform rect = go.AddComponent<RectTransform>();
        UITweenPosition tween = go.AddComponent<UITweenPosition>();
        int finished = 0;
        tween.to = new Vector3(100, 0, 0);
        tween.duration = 0.5f;
        tween.ResetToBeginning();
        tween.AddOnFinished(t =>
        {
            t.RemoveAllOnFinished();
            tween.from = tween.to;
            tween.to = new Vector3(100, 50, 0);
            t.AddOnFinished(u => finished++);
            t.enabled = true;
            t.ResetToBeginning();
        });
        Play.Wait(0.25f);
        Assert.Equal(50f, rect.anchoredPosition.x, 1);
        Play.Wait(0.5f);
        Assert.True(tween.enabled);
        Assert.Equal(0, finished);
        Play.Wait(0.5f);
        Assert.False(tween.enabled);
        Assert.Equal(1, finished);
        Assert.Equal(100f, rect.anchoredPosition.x);
        Assert.Equal(50f, rect.anchoredPosition.y);
    }

    [Fact]
    public void LeavingStateDestroysItsPages()
    {
        Play.Start();
        GS menu = GameStateManager.Instance.pCurrentGS;
        CMMainPanel panel = Play.Page<CMMainPanel>();
        GameStateManager.Instance.ChangeGS<EmptyGS>();
        Play.Wait(0.1f);
        Assert.True(panel == null);
        Assert.Null(menu.GetUIPage<CMMainPanel>());
        Assert.Null(Play.Find("UIRoot/CMMainPanel"));
        Assert.IsType<EmptyGS>(GameStateManager.Instance.pCurrentGS);
    }

    [Fact]
    public void DestroyedPageIsNullAndMadeAgain()
    {
        Play.Start();
        GS menu = GameStateManager.Instance.pCurrentGS;
        CMSettingPanel page = menu.CreateAndGetUIPage<CMSettingPanel>();
        UnityEngine.Object.Destroy(page.gameObject);
        Play.Wait(0.1f);
        Assert.Null(menu.GetUIPage<CMSettingPanel>());
        CMSettingPanel again = menu.CreateAndGetUIPage<CMSettingPanel>();
        Assert.True(again != null && again != page);
    }
}
