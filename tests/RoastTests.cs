/*
 * Plays the roasting step for the 烤菠萝 dish with world-space drags: the dish is pushed up into
 * place, the hand is swiped to close the box, and the switch runs the roast. Event counters from
 * Play.Count are registered before each action, so they count only what that action posts.
 */
using UnityEngine;
using Xunit;

public class RoastTests
{
    static Transform Dish => Host.Find("烤盘").transform;

    [Fact]
    public void DraggingTheDishUpPutsItInAndTheHandAppears()
    {
        Play.Scene("烤", "烤菠萝");
        var setup = Play.Count("SETUP_PINEAPPLE");
        Play.Drag(new Vector2(0, -3), new Vector2(0, -2));
        Assert.Equal(-2, Dish.position.y, 3);
        // The dish follows the pointer upward but not back down: dragging toward -4 leaves it at
        // -2 and posts nothing.
        Play.Drag(new Vector2(0, -2), new Vector2(0, -4));
        Assert.Equal(-2, Dish.position.y, 3);
        Assert.Equal(0, setup());

        // Dragging past the stop clamps the dish at y 0 and posts SETUP_PINEAPPLE once. Its
        // collider is then off, so the next drag cannot move it.
        Play.Drag(new Vector2(0, -2), new Vector2(0, 3));
        Assert.Equal(0, Dish.position.y, 3);
        Assert.Equal(1, setup());
        Assert.False(Host.Find("烤盘").GetComponent<BoxCollider2D>().enabled);
        Assert.True(Host.Find("手").activeSelf);
        Play.Drag(new Vector2(0, 0), new Vector2(0, 2));
        Assert.Equal(0, Dish.position.y, 3);
    }

    static void DishIn()
    {
        Play.Scene("烤", "烤菠萝");
        Play.Drag(new Vector2(0, -3), new Vector2(0, 1));
        Host.Frame();
    }

    [Fact]
    public void SwipingTheHandThroughItsPhasesClosesTheBox()
    {
        DishIn();
        var push = Play.Count("PUSH_DOOR");
        var closed = Play.Count("CLOSE_ROAST_BOX");
        Assert.Equal(new Vector2(3, 2), (Vector2)Host.Find("箭头提示").transform.position);
        // A downward swipe that starts above the arrow at (3, 2) posts PUSH_DOOR once and hides
        // the arrow, which comes back within 1.1 s (33 frames).
        Play.Drag(new Vector2(3, 2.5f), new Vector2(3, 0));
        Assert.Equal(1, push());
        Assert.False(Host.Find("箭头提示").activeSelf);
        Play.Wait(1.1f);
        Assert.True(Host.Find("箭头提示").activeSelf);

        // Move and release happen in the same frame, so the hand sees a quick upward flick before
        // the tap.
        Host.Press(new Vector2(3, 1.5f));
        Host.Frame();
        Host.Move(new Vector2(3, 4));
        Host.Release();
        Host.Frame();
        Play.Tap(new Vector2(3, 2));
        Assert.Equal(Common_Item.State.wait, Host.Find("手").GetComponent<Roast_Touch>().state);
        // The box closes between 21 and 33 frames after the tap: nothing has been posted at 0.7 s,
        // and one post has arrived by 1.1 s.
        Play.Wait(0.7f);
        Assert.Equal(0, closed());
        Play.Wait(0.4f);
        Assert.Equal(1, closed());
        var box = Host.Find("烤箱").GetComponent<SpriteRenderer>();
        Assert.Equal("烤箱关", box.sprite.name);
        Assert.Equal(10, box.sortingOrder);
        Assert.False(Host.Find("手").activeSelf);
        Assert.Equal(new Vector2(6, -2), (Vector2)Host.Find("点击提示").transform.position);
    }

    [Fact]
    public void TheSwitchRoastsAClosedBoxForTenSecondsOnce()
    {
        DishIn();
        var finished = Play.Count("GAME_FINISHED");
        Host.Click("开关");
        // With the box still open, the switch starts nothing: 11 s pass without GAME_FINISHED.
        Play.Wait(11);
        Assert.Equal(0, finished());

        Play.Post("CLOSE_ROAST_BOX");
        Host.Click("开关");
        Play.Wait(5);
        Assert.Equal(270, Host.Find("指针").transform.localEulerAngles.z, 0);
        // A second click mid-roast neither stops nor restarts the roast: it finishes 10 s after
        // the first click, and the last 5 s bring no second post.
        Host.Click("开关");
        Play.Wait(5.1f);
        Assert.Equal(1, finished());
        Assert.Equal("烤菠萝", Host.Find("菠萝").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("烤箱开", Host.Find("烤箱").GetComponent<SpriteRenderer>().sprite.name);
        Play.Wait(5);
        Assert.Equal(1, finished());
    }
}
