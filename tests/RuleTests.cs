/*
 * Checks rules shared by the game code: notification dispatch, GameData persistence, scaled-time
 * delays and drag-and-drop of a hand-built item. The assembly attribute runs every test class
 * serially because they all share Time.timeScale, the singletons and the static notification
 * center. The constructor, which xUnit runs before each fact, resets the host and removes all
 * observers.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
    public RuleTests()
    {
        Host.Reset();
        MyNotificationCenter.GetInstance().RemoveAllObservers();
    }

    [Fact]
    public void PostCallsACopySoHandlersMayRemoveThemselvesOrAnother()
    {
        var center = MyNotificationCenter.GetInstance();
        var calls = new List<string>();
        EventListenerDelegate first = null, second = null;
        // During the first post, first removes both handlers, yet second still runs in that same
        // post, so dispatch must iterate a snapshot. The second post then calls no one.
        first = evt => { calls.Add("first"); center.RemoveObserver("E", first); center.RemoveObserver("E", second); };
        second = evt => calls.Add("second");
        center.RegisterObserver("E", first);
        center.RegisterObserver("E", second);
        center.RegisterObserver("", second);

        center.PostNotification(new NotifyEvent("E", null));
        center.PostNotification(new NotifyEvent("E", null));
        // second is also registered under the empty type, yet posting that type adds nothing, so
        // an empty type reaches no observer.
        center.PostNotification(new NotifyEvent("", null));

        Assert.Equal(new[] { "first", "second" }, calls);
    }

    [Fact]
    public void GameDataSurvivesANewDataManagerThroughPlayerPrefs()
    {
        Singleton<DataManager>.Instance.SaveSelectDish("饺子");
        Singleton<DataManager>.Instance.SaveGold(7);
        // Destroying the DataManager object and running a frame makes the next Instance a new
        // manager, which must reload from PlayerPrefs. It should show gold 7, the saved dish at
        // phase 0, and null for 寿司, which was never saved here.
        Object.Destroy(Singleton<DataManager>.Instance.gameObject);
        Host.Frame();

        var data = Singleton<DataManager>.Instance.GetGameData();
        Assert.Equal(7, data.gold);
        Assert.Equal(0, Singleton<DataManager>.Instance.GetDishData("饺子").curPhase);
        Assert.Null(Singleton<DataManager>.Instance.GetDishData("寿司"));
    }

    [Fact]
    public void DoThisWaitsOnScaledTime()
    {
        bool done = false;
        Singleton<WaitToDoSomething>.Instance.DoThis(0.5f, () => done = true);
        Time.timeScale = 0;
        for (int i = 0; i < 30; i++) Host.Frame();
        Assert.False(done);

        Time.timeScale = 1;
        // The 30 frames at scale 0 add no time. The 16 frames of 1/30 s then give 0.533 s, one
        // frame past the 0.5 s delay.
        for (int i = 0; i < 16; i++) Host.Frame();
        Assert.True(done);
    }

    static Soy_Item Bottle()
    {
        // Camera.main finds this camera by its MainCamera tag, and it sits at z -10 facing the
        // objects on z 0.
        var cam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, 0, -10);
        var tips = new GameObject("Tips", typeof(Tips_Touch)).GetComponent<Tips_Touch>();
        tips.objFinger = new GameObject("finger");
        tips.objClick = new GameObject("click", typeof(SpriteRenderer));
        tips.objArrow = new GameObject("arrow");
        tips.objHoldPress = new GameObject("hold");
        var pan = new GameObject("pan", typeof(BoxCollider2D)) { layer = 8 };
        pan.transform.position = new Vector3(4, 0);
        pan.GetComponent<BoxCollider2D>().isTrigger = true;
        var bottle = new GameObject("bottle", typeof(BoxCollider2D), typeof(Soy_Item), typeof(Common_Touch));
        var item = bottle.GetComponent<Soy_Item>();
        item.objTouch = bottle;
        // 1 << 8 = 256 selects layer 8 only, which is the pan's layer.
        item.mask = 1 << 8;
        item.offset = new Vector2(0, 1);
        item.touchUpOnHitNotifyEvent = "ADD_SOY";
        bottle.GetComponent<Common_Touch>().item = item;
        // One frame lets the new components run their start-up before the test presses.
        Host.Frame();
        return item;
    }

    [Fact]
    public void ItemDroppedOnATargetInItsMaskHitsIt()
    {
        var item = Bottle();
        NotifyEvent posted = null;
        MyNotificationCenter.GetInstance().RegisterObserver("ADD_SOY", evt => posted = evt);

        Host.Press(new Vector2(0, 0));
        Host.Frame();
        Assert.Equal(Common_Item.State.touch, item.state);
        Host.Move(new Vector2(4, 0.2f));
        Host.Frame();
        Host.Release();
        Host.Frame();

        Assert.Same(item.gameObject, posted.Sender);
        Assert.Equal(Common_Item.State.wait, item.state);
        // Dropped at (4, 0.2) over the pan at (4, 0), the item snaps to the pan's position plus
        // its offset: (4, 0) + (0, 1) = (4, 1).
        Assert.Equal(new Vector2(4, 1), (Vector2)item.transform.position);
    }

    [Fact]
    public void ItemDroppedOnNothingGoesBackThenIdles()
    {
        var item = Bottle();
        Host.Press(new Vector2(0, 0));
        Host.Frame();
        Host.Move(new Vector2(-3, 2));
        Host.Frame();
        Assert.Equal(new Vector2(-3, 2), (Vector2)item.transform.position);
        Host.Release();
        Host.Frame();
        Assert.Equal(Common_Item.State.back, item.state);

        // 40 frames (about 1.3 s) are allowed for the return to the origin, and objHit stays null
        // because nothing was hit.
        for (int i = 0; i < 40; i++) Host.Frame();
        Assert.Equal(Vector2.zero, (Vector2)item.transform.position);
        Assert.Equal(Common_Item.State.idle, item.state);
        Assert.Null(item.objHit);
    }
}
