/*
 * Plays the game through Scene and checks it at set times: the intro and level setup, dragging a
 * ball so that its ring and the coupled rings turn, flicks that coast to a stop, solving a level,
 * fixed and generated levels, and progress kept across a restart. Each test starts a fresh scene
 * with SceneTest.Start, often over chosen saved values. It reads ring positions through Angles,
 * links through VisibleLines and sounds through the printed text.
 */
using System.IO;
using System.Linq;
using Xunit;

public class PlayTests : SceneTest
{
    [Fact]
    public void StartBuildsTheSavedLevelAndPlayBeginsAfterTheIntro()
    {
        Start(wait: 3.3f);
        Assert.Equal(2, Scene.Game.IsGameStart);
        Assert.False(Button("Button_Next1").interactable);
        // Between 3.3 s and 3.7 s after the start the intro ends: IsGameStart goes from 2 to 1 and
        // the level buttons unlock.
        Scene.Wait(0.4f);
        Assert.Equal(1, Scene.Game.IsGameStart);
        Assert.True(Button("Button_Next1").interactable);
        Assert.Equal("1", Scene.UI.LevelText.text);
        Assert.Equal(1, Scene.UI.LevelText.color.a, 2);
        Assert.Equal(new[] { 5, 0, 5, 0 }, Scene.Game.RandParamArr.Take(4));
        AssertAngles(180, 270, 0, 90);
        Assert.Equal(1060, Scene.Disk.SP[3].GetComponent<UnityEngine.SpriteRenderer>().bounds.size.x * 100, 1);
        Assert.NotNull(Scene.Game.MNode.transform.Find("Guid1(Clone)"));
        // Splitting on a phrase gives one more piece than it has matches, hence the minus one; so
        // PianoG at volume 0.5 must be heard exactly four times by 3.7 s.
        Assert.Equal(4, Printed.Split("[sound] PianoG volume 0.5").Length - 1);
    }

    [Fact]
    public void DraggingABallTurnsItsRingAndTheCoupledRingsThenShowsTheLinks()
    {
        Start();
        Scene.Drag(0, 30, 20);
        // Level 1 has the values 5, 0, 5, 0, so turning ring 0 by 30 also turns ring 2, which has
        // the same sign, by 30. The zero rings stay at 270 and 90.
        AssertAngles(210, 270, 30, 90);
        Assert.Contains("pitch 0.667", Printed);
        Scene.Wait(0.6f);
        Assert.Equal(3, VisibleLines());
        // Broken links blink: out, then in again.
        Scene.Wait(0.8f);
        Assert.Equal(0, VisibleLines());
        Scene.Wait(0.6f);
        Assert.Equal(3, VisibleLines());
        Param.isSound = false;
        // Only what is printed after this point is checked, so sounds from the earlier drag don't
        // count.
        int printed = Printed.Length;
        Scene.Drag(1, 30, 20);
        Assert.DoesNotContain("[sound]", Printed.Substring(printed));
    }

    [Fact]
    public void CouplingFollowsTheSignsOfTheRingValues()
    {
        Start("curSelect=4 bestLevel=4");
        float[] before = Angles();
        Scene.Drag(1, 10, 5);
        // Values 0, 2, -5, 10: zero never moves, opposite signs turn back, same signs forward.
        float[] expected = { 0, 10, -7, 2 };
        // DeltaAngle wraps the difference into one turn, so a ring that crossed 0 or 360 degrees
        // still matches its expected change within 0.05 degrees.
        for (int i = 0; i < 4; i++) Assert.InRange(UnityEngine.Mathf.DeltaAngle(before[i] + expected[i], Angles()[i]), -0.05f, 0.05f);
    }

    [Fact]
    public void AFlickKeepsTheDiscTurningUntilItSlowsToAStop()
    {
        Start();
        Scene.Drag(1, 60, 4);
        float released = Angles()[1];
        Scene.Frame();
        // With precision 1 both sides are rounded to a tenth, so the first coasting frame must
        // turn ring 1 by about 6.45 to 6.55 degrees.
        Assert.Equal(6.5f, Angles()[1] - released, 1);
        // Slowing by 0.75 a second, 6.5 a frame stops in under 9 s, and the links are judged then.
        Scene.Wait(9.5f);
        Assert.True(VisibleLines() > 0);
        float stopped = Angles()[1];
        Scene.Wait(0.5f);
        Assert.Equal(stopped, Angles()[1]);
    }

    [Fact]
    public void ASlowDragLeavesNoSpin()
    {
        Start();
        Scene.Drag(1, 60, 30);
        float released = Angles()[1];
        Scene.Wait(1);
        // The same 60-degree turn as the flick, with 30 in place of 4 as the last argument, leaves
        // the ring exactly where it was let go.
        Assert.Equal(released, Angles()[1]);
    }

    [Fact]
    public void LiningUpTheBallsSolvesTheLevelAndLoadsTheNext()
    {
        Start();
        // The game server is opened first, so that the timeR line printed after the solve can be
        // checked.
        GameServerManager.Instance.OpenServer(signedIn => { });
        Scene.Drag(1, 90, 30);
        Scene.Drag(3, -90, 30);
        // IsGameStart becomes 2 as soon as the second drag solves the level, the same value it has
        // during the intro.
        Assert.Equal(2, Scene.Game.IsGameStart);
        Scene.Wait(1.5f);
        Assert.Equal(3, VisibleLines());
        Scene.Wait(5);
        Assert.Equal(1, Scene.Game.IsGameStart);
        Assert.Equal("2", Scene.UI.LevelText.text);
        Assert.Equal(2, Param.bestLevel);
        Assert.Contains("bestLevel=2", File.ReadAllText(Prefs));
        Assert.Contains("timeR <- 2", Printed);
        Assert.Equal(new[] { 0, 6, 0, 3 }, Scene.Game.RandParamArr.Take(4));
        Assert.True(Button("Button_Next1").interactable);
    }

    [Fact]
    public void OnlyAStraightChainOfShortLinksSolves()
    {
        Start();
        // All four on one line, but the chain from the outer ball begins with a long link.
        Scene.Drag(1, -90, 30);
        Scene.Drag(3, 90, 30);
        Assert.Equal(1, Scene.Game.IsGameStart);
        // One degree off bends the chain past its allowance.
        Scene.Drag(1, 180, 45);
        Scene.Drag(3, -179, 45);
        Assert.Equal(1, Scene.Game.IsGameStart);
        Scene.Drag(3, -1, 2);
        // Adding the missing degree makes the chain straight, and only then does the level count
        // as solved.
        Assert.Equal(2, Scene.Game.IsGameStart);
    }

    [Fact]
    public void FixedLevelsSpinByTheirTableEntryAndAreJudgedWhenItEnds()
    {
        Start("curSelect=2 bestLevel=2");
        float[] at4 = Angles();
        // Started over level 2 with the default four-second wait, the rings are still turning
        // between 4 s and 9 s. By 16 s they have stopped and the links are shown.
        Scene.Wait(5);
        Assert.NotEqual(at4, Angles());
        Scene.Wait(7);
        Assert.True(VisibleLines() > 0);
        float[] stopped = Angles();
        Scene.Wait(0.5f);
        Assert.Equal(stopped, Angles());
    }

    [Fact]
    public void GeneratedLevelsAreTheSameEachTimeAndSpinUntilTouched()
    {
        Start("curSelect=6 bestLevel=6");
        int[] values = Scene.Game.RandParamArr.ToArray();
        float[] angles = Angles();
        // Start without values leaves the file from the first Start as it is, so level 6 loads
        // again. It must come back with the same values and angles.
        Start();
        Assert.Equal(values, Scene.Game.RandParamArr);
        Assert.Equal(angles, Angles());
        Scene.Wait(1);
        Assert.NotEqual(angles, Angles());
        Scene.Run("tap 0");
        float[] touched = Angles();
        Scene.Wait(1);
        // After the tap the rings stop, and the angles stay fixed for the next second.
        Assert.Equal(touched, Angles());
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        Start();
        Assert.Equal(1, Param.curSelect);
        Param.curSelect = 3;
        Param.bestLevel = 4;
        Param.isShowAds = false;
        Param.isFirst = false;
        // writeData stores the four values as saved preferences. The second Start is given none of
        // its own, so it must load level 3 from them, with its values beginning 2, 0, 4, 8.
        GameDataManager.Instance.writeData();
        Start();
        Assert.Equal((3, 4, false, false), (Param.curSelect, Param.bestLevel, Param.isShowAds, Param.isFirst));
        Assert.Equal("3", Scene.UI.LevelText.text);
        Assert.Equal(new[] { 2, 0, 4, 8 }, Scene.Game.RandParamArr.Take(4));
    }
}
