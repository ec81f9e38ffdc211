/*
 * Drives the menus and system services through Scene: the level buttons and their limits, the
 * setup panel's fade and input lock, the level label, leaderboard sign-in, credits, store
 * purchases, ads, the panel stack, the back key's exit prompt in each language, camera fitting to
 * the screen ratio and the editor helpers. Most tests start the game over chosen saved values.
 * They check printed lines, button states and the saved parameters in Param.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PrefabEvolution;
using UnityEngine;
using Xunit;

public class UITests : SceneTest
{
    /// <summary>
    /// Clicks a button and checks at once that the label and curSelect show the expected level.
    /// IsGameStart must be 2 when the level reloads and 1 when the click changed nothing. The
    /// helper then waits 3.5 s before the next press.
    /// </summary>
    void Press(string button, int level, bool reloads)
    {
        Scene.Click(button);
        Assert.Equal((level.ToString(), level, reloads ? 2 : 1), (Scene.UI.LevelText.text, Param.curSelect, Scene.Game.IsGameStart));
        Scene.Wait(3.5f);
    }

    [Fact]
    public void LevelButtonsStepBetweenOneAndTheBestLevel()
    {
        Start("bestLevel=3");
        // The panel must be shown first, because while it is hidden it ignores clicks, as the next
        // test checks.
        Scene.Run("setup show");
        // With best level 3, starting at level 1: the level goes up to 2 and then 3, and a further
        // step up stays at 3 with no reload. It then goes down to 2 and 1, a further step down
        // stays at 1, and Button_Rest reloads level 1.
        Press("Button_Next1", 2, true);
        Press("Button_Next2", 3, true);
        Press("Button_Next1", 3, false);
        Press("Button_Pre1", 2, true);
        Press("Button_Pre2", 1, true);
        Press("Button_Pre1", 1, false);
        Press("Button_Rest", 1, true);
    }

    [Fact]
    public void TheSetupPanelTakesClicksOnlyWhileShownAndKeepsTheAdButtonsHidden()
    {
        Start("bestLevel=2");
        CanvasGroup panel = Scene.UI.ButtonPanel.GetComponent<CanvasGroup>();
        Scene.Click("Button_Next1");
        // The click is ignored because the panel is not shown yet.
        Assert.Equal(1, Param.curSelect);
        Scene.UI.ShowSetup();
        Scene.Wait(0.5f);
        Assert.Equal((1f, true), (panel.alpha, panel.interactable));
        Assert.False(Button("Button_AD").gameObject.activeSelf || Button("Button_RAD").gameObject.activeSelf);
        Scene.UI.HideSetup();
        // Hiding locks input at once, while the fade to zero alpha, which also takes the level
        // label, completes within 0.6 s.
        Assert.False(panel.interactable);
        Scene.Wait(0.6f);
        Assert.Equal((0f, 0f), (panel.alpha, Scene.UI.LevelText.color.a));
    }

    [Fact]
    public void TheLevelLabelHoldsThenFadesUnlessThePanelIsShown()
    {
        Start(wait: 7);
        Scene.UI.ShowLevel("7", 3);
        // With 3 as the second argument, the label is still opaque at 2.5 s and fully faded by 3
        // s. While the setup panel is shown it stays opaque past that time.
        Scene.Wait(2.5f);
        Assert.Equal(1, Scene.UI.LevelText.color.a, 2);
        Scene.Wait(0.5f);
        Assert.Equal(0, Scene.UI.LevelText.color.a, 2);
        Scene.UI.ShowSetup();
        Scene.UI.ShowLevel("8", 3);
        Scene.Wait(3.5f);
        Assert.Equal(1, Scene.UI.LevelText.color.a, 2);
    }

    [Fact]
    public void RankSignsInSubmitsTheBestLevelAndLocksTheButtonForTwoSeconds()
    {
        Start();
        Scene.Run("setup show");
        Scene.Click("Button_Rank");
        Assert.Contains("sign-in succeeded", Printed);
        Assert.Contains("timeR <- 1", Printed);
        Assert.Contains("[leaderboard] timeR: 1", Printed);
        Assert.False(Button("Button_Rank").interactable);
        Scene.Wait(2.1f);
        // Only later output is checked: the second press must open the leaderboard without signing
        // in again.
        int printed = Printed.Length;
        Scene.Click("Button_Rank");
        Assert.Contains("[leaderboard] timeR: 1", Printed.Substring(printed));
        Assert.DoesNotContain("sign-in", Printed.Substring(printed));
    }

    [Fact]
    public void AFailedSignInShowsTheConnectionMessage()
    {
        Start();
        Scene.Run("net off");
        Scene.UI.onShowRank();
        Assert.Contains("Please check your internet connection", Printed);
        // With the network off, sign-in fails, so the message is shown and the leaderboard is
        // never opened.
        Assert.DoesNotContain("[leaderboard]", Printed);
    }

    [Fact]
    public void CreditsRollAndInfoIsDisabledUntilTheyEnd()
    {
        Start();
        Scene.Run("setup show");
        Scene.Click("Button_Info");
        Assert.False(Button("Button_Info").interactable);
        // The Info lock lasts between 2 s and 3 s from the click.
        Scene.Wait(2);
        Assert.False(Button("Button_Info").interactable);
        Scene.Wait(1);
        Assert.True(Button("Button_Info").interactable);
        Assert.Contains("[credits] Title", Printed);
    }

    [Fact]
    public void TheStoreAnswersUnpaid()
    {
        Start();
        Scene.UI.onRemoveAds();
        Assert.Contains("Please wait...", Printed);
        Assert.Contains("Purchase canceled.", Printed);
        // A cancelled purchase leaves both ad buttons usable, and ads stay on.
        Assert.True(Button("Button_AD").interactable && Button("Button_RAD").interactable);
        Scene.UI.onRestore();
        Assert.Contains("You have not purchased any products", Printed);
        Assert.True(Param.isShowAds);
    }

    [Fact]
    public void WithoutTheStoreTheConnectionMessageShowsInTheGamesLanguage()
    {
        Application.systemLanguage = SystemLanguage.ChineseSimplified;
        Start();
        Scene.Run("net off");
        Scene.UI.onRemoveAds();
        Scene.UI.onRestore();
        // Both store calls print the connection message, so it must appear exactly twice.
        Assert.Equal(2, Printed.Split("無法連接到網絡").Length - 1);
    }

    [Fact]
    public void AnOwnedProductTurnsAdsOffAndIsSaved()
    {
        Start();
        BillingServerManager.Instance.ownedProducts.Add("removeads");
        Scene.UI.onRestore();
        Assert.Contains("successfully restored", Printed);
        Assert.False(Param.isShowAds);
        // Restoring writes the preferences file at once, storing false as 0.
        Assert.Contains("isShowAds=0", File.ReadAllText(Prefs));
        Scene.UI.onRemoveAds();
        Assert.Contains("Thanks! All ads have been removed.", Printed);
        Assert.False(Button("Button_AD").interactable);
    }

    [Fact]
    public void AdsShowFromLevelFiveAfterTheFirstPassAndAreCertainAfterFiveLevels()
    {
        Start("curSelect=5 bestLevel=5");
        // The first change after reaching level 5 clears isFirst and shows no ad. The six changes
        // that follow must print at least one ad.
        Scene.Game.LevelChangeFinsh();
        Assert.False(Param.isFirst);
        Assert.DoesNotContain("[ad]", Printed);
        for (int i = 0; i < 6; i++) Scene.Game.LevelChangeFinsh();
        Assert.Contains("[ad]", Printed);
    }

    [Fact]
    public void NoAdsBeforeLevelFiveOrWhileAdsAreOff()
    {
        Start("curSelect=4 bestLevel=5 isFirst=0");
        for (int i = 0; i < 7; i++) Scene.Game.LevelChangeFinsh();
        // Seven changes at level 4, with isFirst already 0, bring no ad, and neither do seven at
        // level 6 once isShowAds is false.
        Param.curSelect = 6;
        Param.isShowAds = false;
        for (int i = 0; i < 7; i++) Scene.Game.LevelChangeFinsh();
        Assert.DoesNotContain("[ad]", Printed);
    }

    [Fact]
    public void PanelsArePushedAndPoppedByName()
    {
        Start();
        CanvasGroup group = Scene.UI.GetComponent<CanvasGroup>();
        Scene.UI.OnPushPanel("MainPanel");
        Scene.UI.OnPushPanel("MainPanel");
        // Each push of a name needs its own close: after two pushes, one close leaves the group
        // shown and taking input, and the second close hides it.
        Scene.UI.OnClosePanel();
        Assert.Equal((1f, true, true), (group.alpha, group.interactable, group.blocksRaycasts));
        Scene.UI.OnClosePanel();
        Assert.Equal((0f, false, false), (group.alpha, group.interactable, group.blocksRaycasts));
        // A name that is not a known panel throws ArgumentException.
        Assert.Throws<ArgumentException>(() => Scene.UI.OnPushPanel("SettingsPanel"));
    }

    [Fact]
    public void BackTwiceWithin120FramesQuits()
    {
        Start();
        Scene.Run("key escape");
        Assert.Contains("Press again to EXIT", Printed);
        Scene.Wait(1.9f);
        // A second press 1.9 s after the first is inside the window. It cancels local
        // notifications, which prints "cancelled", and quits, so isPlaying turns false.
        Scene.Run("key escape");
        Assert.Contains("cancelled", Printed);
        Assert.False(Application.isPlaying);
    }

    [Theory]
    [InlineData(SystemLanguage.Japanese, "本当に閉じるませんか")]
    [InlineData(SystemLanguage.ChineseSimplified, "确认要退出么")]
    [InlineData(SystemLanguage.ChineseTraditional, "確認要退出嗎")]
    [InlineData(SystemLanguage.Russian, "Вы действительно хотите выйти из игры")]
    [InlineData(SystemLanguage.Portuguese, "Tem certeza de que quer sair do jogo")]
    public void BackAfter120FramesOnlyAsksAgain(SystemLanguage language, string message)
    {
        Application.systemLanguage = language;
        Start();
        Scene.Run("key escape");
        // At 2.1 s the first press has lapsed, so the second press only prompts again, and the
        // message is printed twice.
        Scene.Wait(2.1f);
        Scene.Run("key escape");
        Assert.True(Application.isPlaying);
        Assert.Equal(2, Printed.Split(message).Length - 1);
    }

    [Fact]
    public void BackDoesNothingBeforeTheGameStartsTheController()
    {
        Engine.Clear();
        // Taking Instance on an empty scene makes the controller on a new object of its own. One
        // frame with Escape released must then print nothing.
        ExitController exit = ExitController.Instance;
        Input.ReleaseKey(KeyCode.Escape);
        Engine.Step(Scene.FrameTime);
        Assert.Equal("", Printed);
    }

    [Theory]
    [InlineData(1024, 768, 1, 2, 5)]
    [InlineData(1080, 1920, 2, 4, 5)]
    [InlineData(1920, 1080, 2, 4, 5)]
    [InlineData(1125, 2436, 3, 4, 4)]
    public void TheCameraFitsTheScreenRatio(int width, int height, int type, int antiAliasing, float size)
    {
        (Screen.width, Screen.height) = (width, height);
        // There is no wait: loading alone has the controller pick ScreenType, antiAliasing and
        // orthographicSize for the ratio. For example, 1125 by 2436 gives type 3 and size 4, while
        // 1080 by 1920 gives type 2 and size 5.
        Scene = Scene.Load();
        Assert.Equal((type, antiAliasing, size), (Scene.CameraController.ScreenType, QualitySettings.antiAliasing, Scene.Camera.orthographicSize));
    }

    [Fact]
    public void WithoutAntiAliasingTheQualityIsLeftAlone()
    {
        Engine.Clear();
        QualitySettings.antiAliasing = 0;
        var camera = new GameObject("Main Camera");
        // The object stays inactive while the components are added, so isAnti is already false
        // when the controller wakes on SetActive(true).
        camera.SetActive(false);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraController>().isAnti = false;
        camera.SetActive(true);
        Assert.Equal((2, 0), (CameraController.get.ScreenType, QualitySettings.antiAliasing));
    }

    [Fact]
    public void EditorHelpersChangeOnlyWhatTheyAreGiven()
    {
        var parent = new GameObject("parent") { hideFlags = HideFlags.NotEditable };
        parent.HideFlagsSet(HideFlags.HideInHierarchy | HideFlags.DontSaveInBuild, true);
        // Setting two flags and then clearing one leaves NotEditable, which was set before, and
        // DontSaveInBuild.
        parent.HideFlagsSet(HideFlags.HideInHierarchy, false);
        Assert.Equal(HideFlags.NotEditable | HideFlags.DontSaveInBuild, parent.hideFlags);
        var child = new GameObject("child");
        child.transform.SetParent(parent.transform, false);
        parent.SetActive(false);
        var wrapper = new GameObjectWrapper(child);
        // m_IsActive follows the child's own active flag, which is still true although its parent
        // is inactive.
        Assert.True(wrapper.m_IsActive);
        wrapper.m_IsActive = false;
        Assert.False(child.activeSelf);
        Assert.NotNull(Utils.Create<List<int>>());
    }
}
