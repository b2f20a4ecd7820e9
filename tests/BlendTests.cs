/*
 * Drives the blender and mincer steps by holding, releasing, dragging and circular strokes.
 * Progress is read from an Image fill, a sprite's rect width and DragonBones animation names.
 * Charge, BeanBar and Shake look their objects up again on each read, so they follow whatever the
 * scene holds at that moment. Circle builds the point lists for crank strokes.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BlendTests
{
    static readonly Vector2 Blender = new Vector2(0, -1);
    static float Charge => Host.Find("充电条").GetComponent<Image>().fillAmount;
    static float BeanBar => Host.Find("豆沙进度").GetComponent<SpriteRenderer>().sprite.rect.width;
    static string Shake => Host.Find("搅拌器").GetComponent<DragonBones.UnityArmatureComponent>().animation.lastAnimationState.name;

    [Fact]
    public void HoldingTheBlenderChargesShakesAndFillsTheBeanPasteUntilItIsDone()
    {
        Play.Scene("豆沙", "苹果派");
        var finished = Play.Count("GAME_FINISHED");
        Host.Press(Blender);
        Play.Wait(0.5f);
        Assert.Equal("Shake1", Shake);
        Play.Wait(1);
        // After 1.5 s held, the charge is about 0.3, compared to one decimal place. Half a second
        // after release it reads about 0.4.
        Assert.Equal(0.3f, Charge, 1);
        Assert.Equal("Shake2", Shake);
        Play.Wait(2);
        Assert.Equal("Shake3", Shake);
        // After 3.5 s held, the bar is 3.5/20 of its full 300 width, which is 52.5, compared after
        // rounding to a whole number.
        Assert.Equal(300 * 3.5f / 20, BeanBar, 0);
        Host.Release();
        Play.Wait(0.5f);
        Assert.Equal(0.4f, Charge, 1);

        // Four more rounds of a 1.5 s pause and a 3.5 s hold bring the bar to 300 and one
        // GAME_FINISHED.
        for (int i = 0; i < 4; i++)
        {
            Play.Wait(1.5f);
            Host.Press(Blender);
            Play.Wait(3.5f);
            Host.Release();
        }
        Assert.Equal(300, BeanBar);
        Assert.Equal(1, finished());
    }

    [Fact]
    public void AFullChargeExplodesSetsTheBeanPasteBackAndBringsTheCover()
    {
        Play.Scene("豆沙", "苹果派");
        Host.Press(Blender);
        // A 5.1 s hold ends in explode, and a tap 0.3 s later does not change it. After 0.8 s
        // more, the bar is set back to 3/20 of 300, which is 45, and 盖子(Clone) exists.
        Play.Wait(5.1f);
        Host.Release();
        Assert.Equal("explode", Shake);
        Play.Wait(0.3f);
        Play.Tap(Blender);
        Assert.Equal("explode", Shake);
        Assert.Null(Host.Find("盖子(Clone)"));
        Play.Wait(0.8f);
        Assert.Equal(300 * 3f / 20, BeanBar, 0);
        Assert.NotNull(Host.Find("盖子(Clone)"));
    }

    [Fact]
    public void TheCoverPutBackOnTheBlenderMakesItIdle()
    {
        Play.Scene("豆沙", "苹果派");
        Host.Press(Blender);
        Play.Wait(5.1f);
        Host.Release();
        Play.Wait(1.2f);
        // A cover dropped at (2,2) returns to (4,-2). Dropped on the blender, it is removed within
        // a frame and the blender idles, and a 1.2 s hold reaches Shake2 again.
        Play.Drag(new Vector2(4, -2), new Vector2(2, 2));
        Play.Wait(1);
        Assert.Equal(new Vector2(4, -2), (Vector2)Host.Find("盖子(Clone)").transform.position);

        Play.Drag(new Vector2(4, -2), Blender);
        Host.Frame();
        Assert.Null(Host.Find("盖子(Clone)"));
        Assert.Equal("Idle1", Shake);
        Host.Press(Blender);
        Play.Wait(1.2f);
        Assert.Equal("Shake2", Shake);
    }

    [Fact]
    public void TheBowlDraggedOntoTheBlenderPoursAndGoes()
    {
        Play.Scene("绞肉", "汉堡");
        // The bowl dropped at (-1,3) returns. Dropped at (2,0), it pours, sits at (1,1) after 0.5
        // s and is gone 0.5 s later.
        Play.Drag(new Vector2(-5, -2), new Vector2(-1, 3));
        Play.Wait(0.5f);
        Assert.Equal(new Vector2(-5, -2), (Vector2)Host.Find("碗").transform.position);

        Play.Drag(new Vector2(-5, -2), new Vector2(2, 0));
        var bowl = Host.Find("碗");
        Assert.Equal("Pour", bowl.GetComponent<DragonBones.UnityArmatureComponent>().animation.lastAnimationState.name);
        Play.Wait(0.5f);
        Assert.Equal(new Vector2(1, 1), (Vector2)bowl.transform.position);
        Play.Wait(0.5f);
        Assert.Null(Host.Find("碗"));
    }

    /// <summary>
    /// Returns turns * 36 + 1 points, 10 degrees apart, starting and ending at the bottom point
    /// center - (0, radius); clockwise flips the angle's sign. For example, center (0,2), radius 1
    /// and one turn give 37 points from (0,1) back to (0,1).
    /// </summary>
    static Vector2[] Circle(Vector2 center, float radius, int turns, bool clockwise)
    {
        var points = new Vector2[turns * 36 + 1];
        for (int i = 0; i < points.Length; i++)
        {
            float a = -Mathf.PI / 2 + (clockwise ? -1 : 1) * i * 2 * Mathf.PI / 36;
            points[i] = center + new Vector2(Mathf.Cos(a), Mathf.Sin(a)) * radius;
        }
        return points;
    }

    [Fact]
    public void CrankingClockwiseTurnsTheMincerUntilItsRoundsAreDone()
    {
        Play.Scene("绞肉", "汉堡");
        var mincer = Host.Find("绞肉机").GetComponent<Mincer>();
        var handle = Host.Find("摇柄").GetComponent<DragonBones.UnityArmatureComponent>().animation;
        // A counter-clockwise turn leaves roundCount at 2 and the handle at time 0. Each two-turn
        // clockwise stroke then lowers it by one. At 0, a further turn leaves it there with the
        // handle stopped.
        Play.Stroke(1, Circle(new Vector2(0, 2), 1, 1, false));
        Assert.Equal(2, mincer.roundCount);
        Assert.Equal(0, handle.lastAnimationState.currentTime);

        Play.Stroke(1, Circle(new Vector2(0, 2), 1, 2, true));
        Assert.Equal(1, mincer.roundCount);
        Play.Stroke(1, Circle(new Vector2(0, 2), 1, 2, true));
        Assert.Equal(0, mincer.roundCount);
        Assert.False(handle.lastAnimationState.isPlaying);
        Play.Stroke(1, Circle(new Vector2(0, 2), 1, 1, true));
        Assert.Equal(0, mincer.roundCount);
    }

    [Fact]
    public void TheLastRoundOfTheCrankBlendsFillsTheBarAndLoadsTheIronPlate()
    {
        Play.Scene("绞肉", "汉堡");
        var finished = Play.Count("GAME_FINISHED");
        var bar = Host.Find("搅拌进度").GetComponent<SpriteRenderer>();
        var blend = Host.Find("搅拌机").GetComponent<DragonBones.UnityArmatureComponent>().animation;
        Play.Drag(new Vector2(-5, -2), new Vector2(2, 0));
        Play.Wait(1);
        // After the pour, the first two-turn stroke leaves the bar at width 1 and Blend unplayed.
        // The second starts Blend, which fills the bar to between 150 and 200 in 10 s and to 300
        // in 20 s.
        Play.Stroke(1, Circle(new Vector2(0, 2), 1, 2, true));
        Play.Wait(5);
        Assert.Equal(1, bar.sprite.rect.width);
        Assert.Null(blend.lastAnimationState);

        Play.Stroke(1, Circle(new Vector2(0, 2), 1, 2, true));
        Assert.True(blend.lastAnimationState.isPlaying);
        Assert.Equal("Blend", blend.lastAnimationState.name);
        Play.Wait(10);
        Assert.InRange(bar.sprite.rect.width, 150, 200);
        Play.Wait(10);
        Assert.Equal(300, bar.sprite.rect.width);
        Assert.Equal(1, finished());
        // Six seconds after the finish, the active scene is 铁板.
        Play.Wait(6);
        Assert.Equal("铁板", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
