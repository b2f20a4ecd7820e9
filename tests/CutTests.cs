/*
 * Checks the knife, rubbing, apple and chopping steps. Drags move a knife along y and advance a
 * DragonBones cutting animation on 食材. Finished pieces are added to Play.Data.skyFoods and
 * removed, and the next piece appears after a delay. Food() re-reads the last animation state, so
 * each assertion sees the current one.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using Xunit;

public class CutTests
{
    static AnimationState Food() => Host.Find("食材").GetComponent<UnityArmatureComponent>().animation.lastAnimationState;

    [Fact]
    public void CuttingEveryPhaseOfEveryPieceFinishesTheStep()
    {
        Play.Scene("切菜", "饺子");
        var finished = Play.Count("GAME_FINISHED");
        Play.Wait(0.6f);
        Assert.Equal(new Vector2(0, 2), (Vector2)Host.Find("刀").transform.position);
        Assert.True(Host.Find("箭头提示").activeSelf);

        // A drag from 2.5 down to -0.5 plays 切完0 at once. 0.6 s later the knife is hidden, and a
        // sideways drag saves 白菜.
        Play.Drag(new Vector2(0, 2.5f), new Vector2(0, -0.5f));
        Assert.Equal("切完0", Food().name);
        Play.Wait(0.6f);
        Assert.False(Host.Find("刀").activeSelf);
        Play.Drag(new Vector2(0, 0), new Vector2(3, 0));
        Play.Wait(0.6f);
        Assert.Equal(new[] { "白菜" }, Play.Data.skyFoods);
        Play.Wait(0.5f);
        Assert.Null(Host.Find("白菜(Clone)"));

        Play.Wait(1.1f);
        Assert.NotNull(Host.Find("葱(Clone)"));
        // The second piece, 葱(Clone), is cut by drags between y 3.3 and 0.7 in both directions.
        // 0.6 s after the last drag, GAME_FINISHED has fired once.
        Play.Drag(new Vector2(0, 2.5f), new Vector2(0, 3.3f), 5);
        Play.Drag(new Vector2(0, 3.3f), new Vector2(0, 0.7f));
        Play.Drag(new Vector2(0, 0.7f), new Vector2(0, 3.3f));
        Play.Drag(new Vector2(0, 3.3f), new Vector2(0, 0.7f));
        Play.Wait(0.6f);
        Assert.Equal(1, finished());
    }

    [Fact]
    public void TheWrongWayOrOffTheKnifeEndsTheDragAndAReleaseKeepsTheLength()
    {
        Play.Scene("切菜", "饺子");
        Play.Wait(0.6f);
        Play.Drag(new Vector2(0, 2.5f), new Vector2(0, 5f), 5);
        Assert.Equal(new Vector2(0, 2), (Vector2)Host.Find("刀").transform.position);

        Host.Press(new Vector2(0, 2.5f));
        Play.Wait(0.1f);
        // Moving one unit down, from 2.5 to 1.5, takes the knife from y 2 to 1 and the animation
        // to half its length. The moves to 6 and -3 and the release leave both as they are, and a
        // drag of 1.2 further down then finishes the cut.
        Host.Move(new Vector2(0, 1.5f));
        Play.Wait(0.1f);
        Host.Move(new Vector2(0, 6));
        Play.Wait(0.1f);
        Host.Move(new Vector2(0, -3));
        Play.Wait(0.1f);
        Host.Release();
        Play.Wait(0.1f);
        Assert.Equal(1, Host.Find("刀").transform.position.y, 3);
        Assert.Equal(0.5f, Food().currentTime / Food().totalTime, 3);

        Play.Drag(new Vector2(0, 1.5f), new Vector2(0, 0.3f));
        Assert.Equal("切完0", Food().name);
    }

    [Fact]
    public void GoingBackOffTheKnifeWhileTheCutFinishesAndPressingAgainLetsItFinish()
    {
        Play.Scene("切菜", "饺子");
        Play.Wait(0.6f);
        // The stroke passes the cut and moves off the knife to (3,3), yet a following tap still
        // lets 切完0 play and the knife hide.
        Play.Stroke(3, new Vector2(0, 2.5f), new Vector2(0, -0.5f), new Vector2(3, 3));
        Play.Tap(new Vector2(0, -1));
        Assert.Equal("切完0", Food().name);
        Play.Wait(0.6f);
        Assert.False(Host.Find("刀").activeSelf);
    }

    [Fact]
    public void PastTheCutRangeTheKnifeAddsNoLength()
    {
        Play.Scene("切菜", "饺子");
        Play.Wait(0.6f);
        Play.Drag(new Vector2(0, 2.5f), new Vector2(0, -0.5f));
        Play.Wait(0.6f);
        Play.Drag(new Vector2(0, 0), new Vector2(3, 0));
        Play.Wait(2.2f);

        // On the second piece, a drag from 2.5 up to 6.5 leaves 切0 between 0.3 and 0.45 of its
        // length.
        Play.Drag(new Vector2(0, 2.5f), new Vector2(0, 6.5f), 20);
        Assert.Equal("切0", Food().name);
        Assert.InRange(Food().currentTime / Food().totalTime, 0.3f, 0.45f);
    }

    [Fact]
    public void RubbingTheFogOffEachPieceSavesItAndFinishesTheStep()
    {
        Play.Scene("剥皮", "苹果派");
        var finished = Play.Count("GAME_FINISHED");
        Play.Wait(0.6f);
        Assert.True(Host.Find("手指提示").activeSelf);

        Play.Drag(new Vector2(0, 1), new Vector2(0, -2.5f));
        Assert.Equal(new[] { "苹果" }, Play.Data.skyFoods);
        Play.Wait(0.6f);
        Assert.Null(Host.Find("苹果(Clone)"));
        Play.Wait(1.1f);
        // The second rub is counted as finished right away, with no wait.
        Play.Drag(new Vector2(0, 1), new Vector2(0, -2.5f));
        Assert.Equal(new[] { "苹果", "梨" }, Play.Data.skyFoods);
        Assert.Equal(1, finished());
    }

    [Fact]
    public void TheAppleBecomesOneOfItsApplesAndCuttingItFinishes()
    {
        Play.Scene("切苹果", "烤菠萝");
        var finished = Play.Count("GAME_FINISHED");
        Play.Wait(0.6f);
        Assert.Null(Host.Find("苹果"));
        // Either apple clone passes, so the test holds whichever one the scene picks, as long as
        // exactly one exists and 苹果 is gone.
        Assert.Single(Host.All<CutFood>(), c => c.name == "红苹果(Clone)" || c.name == "青苹果(Clone)");

        Play.Drag(new Vector2(0, 2.5f), new Vector2(0, -0.5f));
        Play.Wait(0.6f);
        Assert.Equal(1, finished());
    }

    [Fact]
    public void EachTapChopsOnceAndTheLastStepFinishesOnce()
    {
        Play.Scene("剁碎", "苹果派");
        var finished = Play.Count("GAME_FINISHED");
        var food = Host.Find("肉馅").GetComponent<UnityArmatureComponent>().animation;
        var knife = Host.Find("菜刀").transform;
        var angles = new float[6];
        // Each tap turns the knife to the next multiple of 5 degrees, from 5 to 30. It plays 剁1
        // for the first three taps and 剁2 for the last three, and the 碎屑 particle system named
        // after that animation is playing.
        for (int i = 0; i < 6; i++)
        {
            Play.Tap(new Vector2(0, -1));
            angles[i] = knife.eulerAngles.z;
            Assert.Equal(i < 3 ? "剁1" : "剁2", food.lastAnimationState.name);
            Assert.True(Host.Find("碎屑" + food.lastAnimationState.name).GetComponent<ParticleSystem>().isPlaying);
        }
        Assert.Equal(new float[] { 5, 10, 15, 20, 25, 30 }, angles);
        Assert.Equal(1, finished());

        // A seventh tap leaves the angle at 30 and adds no second GAME_FINISHED.
        Play.Tap(new Vector2(0, -1));
        Assert.Equal(30, knife.eulerAngles.z, 3);
        Assert.Equal(1, finished());
    }
}
