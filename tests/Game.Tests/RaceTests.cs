/*
 * Each test plays the game through the Play driver and checks the race HUD, the countdown, lane
 * changes, rival portraits, gift timing, pause, level end, time-scale effects and sky fog. Most
 * tests start with Race, which restarts the game with the guide done and a pass level set, goes
 * from the menu to a level and can wait out the countdown. Assertions read singletons and look up
 * scene objects by path. Calling Race or Play.Start again inside a test resets all state.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class RaceTests
{
    const string G = "UIRoot/CMGamePanel/";
    const string Btns = G + "Content/CommonBtn/";

    // From the menu through the level panel; go: wait until the countdown says Go.
    static CMGamePanel Race(int level, bool go = true, int passed = 2)
    {
        // The guide flag skips the tutorial. pPassLevel sets how many levels count as already
        // passed before the game reads player data.
        Play.Start(before: pd => { pd.pIsFinishGuide = true; pd.pPassLevel = passed; });
        Play.Up("UIRoot/CMMainPanel/FuncBtns/RightGroup/StartContent/BtnStart");
        Play.Click("UIRoot/CMLevelPanel/BtnLevel" + level);
        if (go)
        {
            // 6.1 seconds is enough for the countdown to reach Go.
            Play.Wait(6.1f);
        }
        return Play.Page<CMGamePanel>();
    }

    static SEHPlayer Player => SEHCharacterManager.Instance.pPlayer;
    static EGameBeginStatus Status => SEHGameBeginManage.Instance.pStatus;
    /// <summary>
    /// GameObject.Find returns only active objects, so On is false both for hidden and for missing
    /// objects.
    /// </summary>
    static bool On(string path) => Play.Find(G + path) != null;
    /// <summary>
    /// Throws if the object is hidden or has no Text.
    /// </summary>
    static string Text(string path) => Play.Find(G + path).GetComponent<Text>().text;
    static string Symbol => Play.Find(G + "Effect/EUI_GameP_13/Symbol").GetComponent<Image>().sprite.name;

    [Fact]
    public void StartShowsSkyCarsHudThenSkipCountdownSpeedButtonAndRewards()
    {
        // The countdown is entered by skipping the intro. Each number lasts about one second, and
        // the speed button's effect depends on which number is showing when it is pressed.
        var panel = Race(1, go: false);
        Assert.Equal(0.80784315f, RenderSettings.fogColor.r);
        Assert.Equal(18.63f, RenderSettings.fogStartDistance);
        Assert.NotNull(SEHCameraManage.Instance);
        Assert.Equal(new[] { 0, 1, 3 }, SEHCharacterManager.Instance.pAIPlayers.Select(a => a.pCurRoadPosID));
        Assert.Equal(2, Player.pCurRoadPosID);
        Assert.Equal(EGameBeginStatus.Intro, Status);
        Assert.False(On("Content"));

        Play.Click(G + "BtnSkip");
        Assert.Equal(EGameBeginStatus.Count3, Status);
        Assert.False(On("BtnSkip"));
        Assert.True(On("Nums/Num3"));
        Play.Wait(1.05f);
        Assert.True(On("Nums/Num2") && !On("Nums/Num3"));
        // A press while 2 is showing sets speed 25.
        Play.Click(G + "BtnSpeed");
        Assert.Equal(25f, Player.pSpeed);

        MonoSingleton<ActivityOnlineCtl>.Instance.pTempShield = true;
        MonoSingleton<ActivityOnlineCtl>.Instance.pTempUpMaxSpeed = true;
        Play.Wait(1f);
        Assert.True(On("Nums/Num1"));
        // A press while 1 is showing, with both temporary activity flags set, sets speed 32.5,
        // shows the perfect-start symbol and counts a great start. Reaching Go then uses up both
        // flags, turns the shield on and counts again.
        Play.Click(G + "BtnSpeed");
        Assert.Equal(32.5f, Player.pSpeed, 3);
        Assert.EndsWith("PerfactStart", Symbol);
        Assert.Equal(1, panel.pDicDayInfo[EGlobalResetDayInfo.DayCollectGreatStart]);
        Assert.False(On("BtnSpeed"));

        Play.Wait(1f);
        Assert.Equal(EGameBeginStatus.Go, Status);
        Assert.True(On("CMUIFruitInfo") && On("Content") && !On("CMUIRaceInfo") && !On("Nums/Num1"));
        Assert.True(Player.pCharacterSkill.pIsShield);
        Assert.False(MonoSingleton<ActivityOnlineCtl>.Instance.pTempShield);
        Assert.False(MonoSingleton<ActivityOnlineCtl>.Instance.pTempUpMaxSpeed);
        Assert.Equal(2, panel.pDicDayInfo[EGlobalResetDayInfo.DayCollectGreatStart]);

        // Values past the three children hide them all.
        panel.DisplayNum(4);
        Assert.False(On("Nums/Num1") || On("Nums/Num2") || On("Nums/Num3"));
    }

    [Fact]
    public void DrivingSteersJumpsAndShowsSpeedAndDistance()
    {
        var panel = Race(1);
        Assert.Equal("90", Text("Content/SpeedContent/Text"));
        float distance = panel.pDistance;
        Assert.True(distance > 0);

        // Holding left moves from lane 2 to lane 1 within half a second. The player then settles
        // at x = -5, and a 0.4-second hold on right leaves the lane unchanged.
        Play.Down(Btns + "BtnLeft");
        Play.Wait(0.5f);
        Assert.Equal(1, Player.pCurRoadPosID);
        Play.Wait(1f);
        Play.Up(Btns + "BtnLeft");
        Assert.Equal(-5f, Player.transform.position.x);
        Play.Down(Btns + "BtnRight");
        Play.Wait(0.4f);
        Play.Up(Btns + "BtnRight");
        Assert.Equal(1, Player.pCurRoadPosID);

        Play.Click(Btns + "BtnJump");
        Play.Wait(0.2f);
        Assert.True(Player.transform.position.y > 0.5f);
        Play.Wait(1f);
        Assert.Equal(0f, Player.transform.position.y);
        // About 1.7 seconds of driving adds more than 30 units of distance.
        Assert.True(panel.pDistance > distance + 30);
    }

    [Fact]
    public void OvertakePromptIsBlockedTwoSecondsAndCornerAudioPlaysOnce()
    {
        var panel = Race(1);
        Play.Wait(2.2f);
        Assert.Equal(3, Player.pCurRanking);
        Assert.EndsWith("OverTake", Symbol);
        // A FruitMaster symbol requested during the two-second block after an overtake does not
        // replace the overtake symbol.
        panel.BehaviourSymbolTip(SymbolType.FruitMaster);
        Assert.EndsWith("OverTake", Symbol);
        Play.Wait(1.5f);
        // Across 3.7 seconds of racing the corner sound is logged exactly once.
        Assert.Single(Regex.Matches(Play.Log, "Game_Corner"));
    }

    [Fact]
    public void PortraitsFollowRivalsBehindByDistanceAndSide()
    {
        var panel = Race(2);
        Assert.Equal("4", Text("CMUIRaceInfo"));
        var heads = panel.pCMUIRaceInfo.GetComponentsInChildren<CMRaceHeadItem>().Where(h => h.gameObject.activeSelf).ToArray();
        Assert.Equal(3, heads.Length);
        // Over is set before the rival is moved.
        SEHGameBeginManage.Instance.SetStatus(EGameBeginStatus.Over);
        var ai = SEHCharacterManager.Instance.pAIPlayers[0];
        var image = heads[0].GetComponent<Image>();
        var tween = heads[0].GetComponent<UGUI.UITweenPosition>();
        // Puts the first rival dz units along z from the player, then runs 3 frames and reads the
        // portrait's alpha.
        float Alpha(float dz)
        {
            ai.transform.position = Player.transform.position + new Vector3(0, 0, dz);
            Play.Wait(0.05f);
            return image.color.a;
        }
        // The checks show alpha 0 at 15 units behind, 0.5 at 30, 0.75 at 75 and 1 at 150. At 5
        // behind or anywhere ahead the alpha is 0, and the tween turns off.
        Assert.Equal(0f, Alpha(-15));
        Assert.Equal(0.5f, Alpha(-30));
        Assert.True(tween.enabled);
        Assert.Equal(0.75f, Alpha(-75), 4);
        Assert.Equal(1f, Alpha(-150));
        Assert.Equal(0f, Alpha(-5));
        Assert.False(tween.enabled);
        Assert.Equal(0f, Alpha(30));
    }

    [Fact]
    public void Gift215After20sAndEndlessEvery60sAfter80s()
    {
        Race(1, go: false);
        // On level 1 the gift page appears at the 20-second mark and sets timeScale to 0.
        Play.Wait(19.9f);
        Assert.Null(Play.Page<CMGiftPanel>());
        Play.Wait(0.2f);
        Assert.True(Play.Page<CMGiftPanel>().pIsShow);
        Assert.Equal(0f, Time.timeScale);

        Race(3, go: false);
        // With timeScale 10 each waited second counts as ten. So 8 seconds is the 80-second mark
        // and 6 seconds is the 60-second gap. Closing the gift restores the scale of 10.
        Time.timeScale = 10;
        Play.Wait(7.9f);
        Assert.Null(Play.Page<CMGiftPanel>());
        Play.Wait(0.2f);
        Assert.True(Play.Page<CMGiftPanel>().pIsShow);
        Play.Click("UIRoot/CMGiftPanel/BtnClose");
        Assert.Equal(10f, Time.timeScale);
        Play.Wait(5.9f);
        Assert.False(Play.Page<CMGiftPanel>().pIsShow);
        Play.Wait(0.2f);
        Assert.True(Play.Page<CMGiftPanel>().pIsShow);
    }

    [Fact]
    public void PauseHoldsTheRaceUntilResumeAndQuitGoesToTheMenu()
    {
        Race(1);
        Time.timeScale = 0.5f;
        Play.Click(Btns + "BtnPause");
        Assert.Contains("interrupt", Play.Log);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Player.pCharacterSkill.enabled);
        // While the pause panel is open, GameResumeSpecial leaves the game paused. Only the Resume
        // button brings back the earlier scale of 0.5.
        TimeManager.Instance.GameResumeSpecial();
        Assert.Equal(0f, Time.timeScale);

        Play.Click("UIRoot/CMPausePanel/BtnResume");
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(Player.pCharacterSkill.enabled);

        Play.Click(Btns + "BtnPause");
        Play.Click("UIRoot/CMPausePanel/BtnQuit");
        Assert.IsType<GSMain>(GameStateManager.Instance.pCurrentGS);
        // Quitting from pause also restores the earlier scale.
        Assert.Equal(0.5f, Time.timeScale);
    }

    [Fact]
    public void LevelEndSavesThePassAndReturnsToMenuButEndlessHasNoEnd()
    {
        var panel = Race(2, passed: 0);
        var heads = panel.pCMUIRaceInfo.GetComponentsInChildren<CMRaceHeadItem>().Where(h => h.gameObject.activeSelf).ToArray();
        // Moving to z 999 ends level 2. The race-info portraits are destroyed, so Unity's
        // overloaded == makes them equal null, and the pass level goes from 0 to 2.
        Player.transform.position = new Vector3(0, 0, 999);
        Play.Wait(0.2f);
        Assert.Equal(EGameBeginStatus.Over, Status);
        Assert.True(On("Effect/EUI_GameP_11") && !On("Content") && !On("CMUIRaceInfo"));
        Assert.All(heads, h => Assert.True(h == null));
        Assert.Equal(2, RCPlayerData.Instance.pPassLevel);
        Play.Wait(3f);
        Assert.IsType<GSMain>(GameStateManager.Instance.pCurrentGS);

        Race(3);
        // Level 3 has no end, so even z 5000 keeps the status at Go.
        Player.transform.position = new Vector3(0, 0, 5000);
        Play.Wait(0.2f);
        Assert.Equal(EGameBeginStatus.Go, Status);
    }

    [Fact]
    public void InfosShowFiguresAndTheTaskDoneMarkHidesAfter2s()
    {
        var panel = Race(1);
        panel.pFruit = 12;
        // A count of 29 shows no symbol, while a count of 1 shows the FruitMaster symbol.
        panel.FruitMaster(29);
        Play.Wait(0.05f);
        Assert.Equal("12", Text("CMUIFruitInfo"));
        Assert.False(On("Effect/EUI_GameP_13"));
        panel.FruitMaster(1);
        Assert.EndsWith("FruitMaster", Symbol);
        panel.PickCoinNum(-3);
        panel.PickCoinNum();
        Assert.Equal(4, panel.pCoin);

        panel = Race(3);
        // The endless info shows the distance cut to an integer.
        Assert.Equal(((int)panel.pDistance).ToString(), Text("CMUIEndlessInfo"));
        Assert.False(On("CMUIEndlessInfo/TaskDone"));
        panel.PlayEffect("EUI_GameP_15");
        Assert.True(On("CMUIEndlessInfo/TaskDone") && On("Effect/EUI_GameP_15"));
        Play.Wait(2.1f);
        Assert.False(On("CMUIEndlessInfo/TaskDone") || On("Effect/EUI_GameP_15"));
    }

    /// <summary>
    /// Unregisters itself inside the notify so the test can check that removing a listener during a
    /// broadcast skips no other listener and that removed listeners get no later calls.
    /// </summary>
    class SelfRemover : IPause
    {
        public int Calls;
        public bool _CanPause => true;
        public void OnAppGlobalPause(bool pause)
        {
            Calls++;
            TimeManager.Instance.UnregisterNotify(this);
        }
    }

    [Fact]
    public void TimeSlowSlowCrossKeysAndListenersRemovedDuringANotify()
    {
        Play.Start();
        var tm = TimeManager.Instance;
        tm.PlayTimeSlow();
        float min = 1;
        // Over 3 seconds of frames the slow-motion effect bottoms out at 0.2 and is back at 1 by
        // the end.
        for (int i = 0; i < 180; i++)
        {
            EngineLoop.RunFrame();
            min = Math.Min(min, Time.timeScale);
        }
        Assert.Equal(0.2f, min);
        Assert.Equal(1f, Time.timeScale);

        tm.SlowCrossNormal();
        Assert.Equal(0.01f, Time.timeScale);
        Play.Wait(2);
        Assert.Equal(1f, Time.timeScale);
        tm.SlowCrossNormal();
        // Cancelling the slow cross while paused still lets GameResume return the scale to 1.
        tm.GamePause();
        tm.CancelSlowCrossNormal();
        tm.GameResume();
        Assert.Equal(1f, Time.timeScale);
        tm.SlowCrossNormal();
        tm.CancelSlowCrossNormal();
        Assert.Equal(1f, Time.timeScale);
        // Each key is held for one frame. T raises the scale by 0.1 and R resets it to 1.
        Input.SetKey(KeyCode.T, true);
        EngineLoop.RunFrame();
        Input.SetKey(KeyCode.T, false);
        Assert.Equal(1.1f, Time.timeScale, 4);
        Input.SetKey(KeyCode.R, true);
        EngineLoop.RunFrame();
        Input.SetKey(KeyCode.R, false);
        Assert.Equal(1f, Time.timeScale);

        var a = new SelfRemover();
        var b = new SelfRemover();
        tm.RegisterNotify(a);
        tm.RegisterNotify(b);
        tm.GamePause();
        // Both listeners are called once even though each removes itself during the call, and
        // neither is called on resume.
        Assert.Equal((1, 1), (a.Calls, b.Calls));
        tm.GameResume();
        Assert.Equal((1, 1), (a.Calls, b.Calls));
    }

    [Fact]
    public void SkiesSubInMenuMainFollowsCameraWithFogByStyle()
    {
        Play.Start();
        var sub = Play.Find("SkyBoxSub");
        // In the menu the sub sky exists and its last child sits at the origin.
        Assert.Equal(Vector3.zero, sub.transform.GetChild(sub.transform.childCount - 1).position);

        Race(1);
        Assert.Null(Play.Find("SkyBoxSub"));
        SEHGameBeginManage.Instance.SetStatus(EGameBeginStatus.Over);
        Play.Wait(0.05f);
        Vector3 sky = SkyBoxLogic.Instance.transform.position;
        Vector3 cam = SEHCameraManage.Instance.transform.position;
        // Once the race is over, the main sky keeps the camera's x and z.
        Assert.NotEqual(0f, sky.z);
        Assert.Equal((cam.x, cam.z), (sky.x, sky.z));

        // Expected fog red for sky styles 0 to 4, in order.
        float[] red = { 0.80784315f, 0.5411765f, 0.5411765f, 0.13333334f, 0.80784315f };
        for (int i = 0; i < 5; i++)
        {
            SkyBoxLogic.Instance.SetSkyMap_Begin(i);
            Assert.Equal(red[i], RenderSettings.fogColor.r);
        }
        Assert.Equal(231.1f, RenderSettings.fogEndDistance);
    }
}
