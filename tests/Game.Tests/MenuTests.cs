/*
 * Tests of the main menu in the Engine collection: icon visibility by switch, the role carousel
 * with its start button, voice and car, page buttons, the doll intro, returning-player gifts and
 * the role manager. Begin starts a player past the guide. On, Sprite and Count read the scene and
 * Play.Log, and AssertPoint checks the carousel's page dots.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class MenuTests
{
    const string M = "UIRoot/CMMainPanel/FuncBtns/";
    const string Start = M + "RightGroup/StartContent/BtnStart";
    const string Right = M + "CommonBtn/BtnRight";

    // A player past the guide; the holiday switch keeps the sign and free-treat popups away.
    static void Begin(Action<RCPlayerData> before = null)
    {
        Play.Start(before: pd =>
        {
            pd.pIsFinishGuide = true;
            Play.SetSwitch("HolidayCtl", 1);
            before?.Invoke(pd);
        });
    }

    static bool On(string path) { return Play.Find(path) != null; }

    static string Sprite(string path) { return Play.Find(path).GetComponent<Image>().sprite.name; }

    /// <summary>
    /// Regex.Escape makes the text match literally, so the slashes and dots in asset paths are not
    /// read as patterns.
    /// </summary>
    static int Count(string text) { return Regex.Matches(Play.Log, Regex.Escape(text)).Count; }

    /// <summary>
    /// Points has six children. Children 1 to 5 each have a first child that is on only for the lit
    /// role, so lit is a zero-based role index: lit 4 checks that child 5 is on.
    /// </summary>
    static void AssertPoint(int lit)
    {
        Transform points = Play.Find(M + "CommonBtn/Points").transform;
        Assert.Equal(6, points.childCount);
        for (int i = 1; i < 6; i++)
        {
            Assert.Equal(i == lit + 1, points.GetChild(i).GetChild(0).gameObject.activeSelf);
        }
    }

    static void PressStart()
    {
        // Pressing and releasing are separate steps. StartOpensGiftTipOrLevelsAndRaces shows that
        // the press alone changes the StartContent sprite.
        Play.Down(Start);
        Play.Up(Start);
    }

    [Fact]
    public void MenuOpensWithIconsRoleCarAndLight()
    {
        Begin(pd =>
        {
            Play.SetSwitch("DollGameCtl", 0);
            Play.SetSwitch("OSneeds_Function", 0);
            Play.SetSwitch("TouShu_Ctl", 0);
        });
        Play.Wait(0.2f);
        // With those three switches at 0, the doll, complaint and WO gift buttons stay hidden. The
        // award and sign buttons are hidden too.
        Assert.False(On(M + "TopRight/Layout/BtnDoll") || On(M + "TopRight/Layout/BtnComplaint") || On(M + "LeftGroup/Layout/BtnWOGift"));
        Assert.False(On(M + "BottomLeft/Layout/BtnAward") || On(M + "BottomLeft/Layout/BtnSign"));
        Assert.True(On(M + "LeftGroup/Layout/BtnEGGift") && On(M + "LeftGroup/Layout/BtnMMGift") && On(M + "BottomLeft/Layout/BtnMore"));
        Assert.True(On(M + "BottomLeft/Layout/BtnActivity") && On(M + "BottomLeft/Layout/BtnHoliday"));
        // Role 0 is 1101. It has the ks_04 start sprite and one switch voice, its role texture is
        // shared with the shadow image, and it uses car1 with only EftCar1.
        AssertPoint(0);
        Assert.EndsWith("/ks_04", Sprite(Start));
        Assert.Equal(1, Count("Audio/Role_1101_Switch"));
        Texture tex = Play.Find("UIRoot/CMMainScene/RawImgRole").GetComponent<RawImage>().texture;
        Assert.NotNull(tex);
        Assert.Same(tex, Play.Find("UIRoot/CMMainScene/RawImgShadow").GetComponent<RawImage>().texture);
        Assert.True(On("RenderIdleUnit/Idles/1101"));
        Assert.EndsWith("/car1", Sprite("UIRoot/CMMainScene/ImgCar"));
        Assert.True(On("UIRoot/CMMainScene/CarEffect/EftCar1") && !On("UIRoot/CMMainScene/CarEffect/EftCar2"));

        // The light effect hides while the task page is open and returns after that page closes.
        // Each check comes 0.2 seconds after the click.
        string light = "UIRoot/CMMainPanel/Effect/EUI_MainP_02 1";
        Assert.True(On(light));
        Play.Click(M + "BottomLeft/Layout/BtnTask");
        Play.Wait(0.2f);
        Assert.False(On(light));
        Play.Click("UIRoot/CMTaskPanel/BtnClose");
        Play.Wait(0.2f);
        Assert.True(On(light));
    }

    [Fact]
    public void RoleButtonsWrapAndSwitchCostPointsVoiceAndCar()
    {
        Begin();
        // Right steps through five roles and wraps: index 1 shows sprite 10, index 3 shows 300
        // with no car image but EftCar4, index 4 brings back car1, and a fifth step lands on 0.
        // Left from 0 goes to 4, so the voice of 5101 has played twice.
        Play.Click(Right);
        AssertPoint(1);
        Assert.EndsWith("/10", Sprite(Start));
        Assert.Equal(1, Count("Audio/Role_2101_Switch"));
        Play.Click(Right);
        Play.Click(Right);
        Assert.EndsWith("/300", Sprite(Start));
        Assert.False(On("UIRoot/CMMainScene/ImgCar"));
        Assert.True(On("UIRoot/CMMainScene/CarEffect/EftCar4"));
        Play.Click(Right);
        Assert.EndsWith("/car1", Sprite("UIRoot/CMMainScene/ImgCar"));
        Play.Click(Right);
        AssertPoint(0);
        Assert.EndsWith("/ks_04", Sprite(Start));
        Play.Click(M + "CommonBtn/BtnLeft");
        AssertPoint(4);
        Assert.Equal(2, Count("Audio/Role_5101_Switch"));
    }

    [Fact]
    public void StartOpensGiftTipOrLevelsAndRaces()
    {
        Begin();
        // Starting from role 0, the steps reach index 1 (gift page), index 3 (tip page) and then
        // wrap to 0, where start opens the level page.
        Play.Click(Right);
        Play.Down(Start);
        Assert.EndsWith("/ks_01", Sprite(M + "RightGroup/StartContent"));
        Play.Up(Start);
        Assert.True(Play.Page<CMGiftPanel>().pIsShow);
        Play.Click(Right);
        Play.Click(Right);
        PressStart();
        Assert.True(Play.Page<CMTipPanel>().pIsShow);
        Play.Click(Right);
        Play.Click(Right);
        PressStart();
        // Level 3 stays hidden at the default progress. Level 2 enters the GSDCar state with level
        // 2 and model 1101.
        Assert.False(On("UIRoot/CMLevelPanel/BtnLevel3"));
        Play.Click("UIRoot/CMLevelPanel/BtnLevel2");
        Assert.IsType<GSDCar>(GameStateManager.Instance.pCurrentGS);
        Assert.Equal(2, RCPlayerData.Instance.pCurUniqueLevelID);
        Assert.Equal(1101, RCPlayerData.Instance.pInGameModelName);
    }

    [Fact]
    public void PageButtonsOpenPagesAndBtnCloseClosesThem()
    {
        Begin();
        // Each pair is a button and the page it opens. BtnClose on that page must hide it again.
        foreach (var (btn, page) in new[] { ("RightGroup/RankContent/BtnGarage", "CMCarPanel"),
            ("LeftGroup/BtnGarage2", "CMCarPanel"), ("BottomLeft/Layout/BtnTask", "CMTaskPanel"),
            ("BottomLeft/Layout/BtnShop", "CMShopPanel"), ("TopRight/Layout/BtnSetting", "CMSettingPanel"),
            ("BottomLeft/Layout/BtnHoliday", "HolidayPanel"), ("TopRight/Layout/BtnComplaint", "CMComplaintPanel") })
        {
            Play.Click(M + btn);
            Play.Click("UIRoot/" + page + "/BtnClose");
            Assert.False(On("UIRoot/" + page));
        }
    }

    [Fact]
    public void DollIntroOnceAfterSignAndSystemCallerButtons()
    {
        Play.Start(before: pd => pd.pIsFinishGuide = true);
        string doll = "UIRoot/CMMainPanel/UIDollInfo";
        // The doll intro waits behind the sign page and appears once the sign page hides.
        Assert.False(On(doll));
        UIDollInfo info = Play.Page<CMMainPanel>().transform.FindChild("UIDollInfo").GetComponent<UIDollInfo>();
        Assert.True(info.transform.FindChild("TopRight/Layout/BtnComplaint").gameObject.activeSelf);
        Play.Page<CMSignPanel>().Hide();
        Assert.True(On(doll));
        Play.SetSwitch("TouShu_Ctl", 0);
        Assert.Equal(0, Count("DollGameAct"));
        // After TouShu_Ctl is set to 0, the intro's click logs DollGameAct once, closes the intro
        // and opens the free-toy page. The intro's complaint button is then off.
        Play.Click(doll + "/Content/BtnClick");
        Assert.False(On(doll));
        Assert.Equal(1, Count("DollGameAct"));
        Assert.True(Play.Page<CMFreeToyPanel>().pIsShow);
        Assert.False(info.transform.FindChild("TopRight/Layout/BtnComplaint").gameObject.activeSelf);
        Play.Page<CMFreeToyPanel>().Hide();
        info.Show();
        // Closing the reopened intro with its close button opens no free-toy page.
        Play.Click(doll + "/Content/CloseContent/BtnClose");
        Assert.False(On(doll) || Play.Page<CMFreeToyPanel>().pIsShow);

        Play.Click(M + "TopRight/Layout/BtnDoll");
        Assert.Equal(2, Count("DollGameAct"));
        Play.Click(M + "BottomLeft/Layout/BtnMore");
        Play.Click(M + "BottomLeft/Layout/BtnActivity");
        Assert.Contains("MoreGameStart", Play.Log);
        Assert.Contains("GameActStart", Play.Log);
        Play.Click(M + "BottomLeft/Layout/BtnSign");
        Assert.True(Play.Page<CMSignPanel>().pIsShow);

        // Reopening the main panel and hiding the sign page again does not bring the intro back,
        // so it shows only once.
        Play.Page<CMMainPanel>().Hide();
        Play.Page<CMMainPanel>().Show();
        Play.Page<CMSignPanel>().Hide();
        Assert.False(On(doll));
    }

    [Fact]
    public void PressingTheRolePlaysTouchAndReleaseTriggers()
    {
        Begin();
        // Pressing the role starts the "Touch start" state, and releasing it sets
        // TouchOverTrigger.
        Play.Down(M + "CommonBtn/BtnHitRole");
        Animator role = Play.Find("RenderIdleUnit/Idles/1101").GetComponent<Animator>();
        Assert.True(role.GetCurrentAnimatorStateInfo(0).IsName("Touch start"));
        Play.Up(M + "CommonBtn/BtnHitRole");
        Assert.Equal("TouchOverTrigger", role.pTrigger);
    }

    [Fact]
    public void ReturningPlayerGetsGiftAndRandomUnlockedRole()
    {
        // A last login six days before the start day brings no gift. Seven days brings the gift
        // page and a random role from the unlocked ones: 1101, and 3101 added here.
        Begin(pd => pd.pLastLoginDate = "2026-12-07 12:00");
        Assert.Null(Play.Page<CMGiftPanel>());
        Begin(pd =>
        {
            pd.pLastLoginDate = "2026-12-06 12:00";
            pd.pInGameModelName = 2101;
            pd.AddAll(3101, 1);
        });
        Assert.True(Play.Page<CMGiftPanel>().pIsShow);
        Assert.Contains(RCUILogic.Instance.GetRoleManager().GetCurModelName(), new[] { "1101", "3101" });
    }

    [Fact]
    public void EndlessCuePlaysOnceAndOpensLevelThree()
    {
        Begin(pd => pd.pPassLevel = 2);
        // The mode cue plays at the first start after level 2 is passed. The count of 0 after the
        // kept-data restart shows the cue does not play again.
        Assert.Equal(1, Count("Audio/Mode"));
        Play.Start(keepData: true);
        Assert.Equal(0, Count("Audio/Mode"));
        PressStart();
        Assert.True(On("UIRoot/CMLevelPanel/BtnLevel3"));
    }

    [Fact]
    public void RoleManageMakesShadowsAndKeepsIndexOnUnknownIds()
    {
        Begin();
        // Model 4 gets a Shadow child. Looking up 5101 gives index 4, and the current index is
        // also 4 after that lookup. ActiveModel with an unknown id throws and keeps that index,
        // and GetCurID with an unknown id gives 0.
        CJRoleManage roles = RCUILogic.Instance.GetRoleManager();
        Assert.NotNull(roles.pModelList[4].pTransform.FindChild("Shadow"));
        Assert.Equal(4, roles.GetCurID("5101"));
        Assert.Throws<KeyNotFoundException>(() => roles.ActiveModel("9999"));
        Assert.Equal(4, roles.GetCurID());
        Assert.Equal(0, roles.GetCurID("9999"));
    }
}
