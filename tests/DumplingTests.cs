/*
 * Checks the sauce and folding steps of the dumpling dish. Bottles are dragged from Bottle onto
 * Pan, and fold points are held while a DragonBones animation and the camera's orthographic size
 * follow the hold. Folding skips the bottles by posting ADD_SOY_COMPLETED itself and running one
 * frame before reading 饺子.
 */
using DragonBones;
using UnityEngine;
using Xunit;

public class DumplingTests
{
    static readonly Vector2 Bottle = new Vector2(5, -2), Pan = new Vector2(0, -1.5f);

    [Fact]
    public void EachBottleDroppedOnThePanPoursItsSauceUntilAllAreIn()
    {
        Play.Scene("包饺子", "饺子");
        var sauce = Host.Find("酱料").GetComponent<UnityArmatureComponent>();
        Assert.Equal(new Vector2(5, 0), (Vector2)Host.Find("点击提示").transform.position);

        Play.Drag(Bottle, Pan);
        // A dropped bottle sits one unit above the drop point while 倒酱油 plays. 1.1 s later the soy
        // clone is gone and 醋(Clone) is there.
        Assert.Equal(new Vector2(0, -0.5f), (Vector2)Host.Find("酱油(Clone)").transform.position);
        Assert.Equal("倒酱油", sauce.animation.lastAnimationState.name);
        Play.Wait(1.1f);
        Assert.Null(Host.Find("酱油(Clone)"));
        Assert.NotNull(Host.Find("醋(Clone)"));

        // The counter is taken only now, so the single ADD_SOY_COMPLETED expected comes with the
        // second bottle.
        var completed = Play.Count("ADD_SOY_COMPLETED");
        Play.Drag(Bottle, Pan);
        Play.Wait(1.1f);
        Assert.Equal(1, completed());
        Assert.Equal("Idle", sauce.animation.lastAnimationState.name);
        Assert.False(sauce.gameObject.activeSelf);
        Assert.True(Host.Find("捏点").activeSelf);
    }

    [Fact]
    public void ABottleDroppedOffThePanGoesBack()
    {
        Play.Scene("包饺子", "饺子");
        Play.Drag(Bottle, new Vector2(2, 2));
        Play.Wait(1.5f);
        Assert.Equal(Bottle, (Vector2)Host.Find("酱油(Clone)").transform.position);
        Assert.Equal(Common_Item.State.idle, Host.Find("酱油(Clone)").GetComponent<Soy_Item>().state);
    }

    static UnityArmatureComponent Folding()
    {
        Play.Scene("包饺子", "饺子");
        Play.Post("ADD_SOY_COMPLETED");
        Host.Frame();
        return Host.Find("饺子").GetComponent<UnityArmatureComponent>();
    }

    [Fact]
    public void HoldingEachFoldPointFoldsTheDumplingAndTheLastFinishes()
    {
        var dumpling = Folding();
        var finished = Play.Count("GAME_FINISHED");
        Assert.Equal(new Vector2(-1.5f, 2), (Vector2)Host.Find("点击提示").transform.position);

        // Each press is one unit below its hint. After 1 s the fold is at about 0.5 and the camera
        // has narrowed to between 4.6 and 4.9. A 2.1 s hold completes the fold and moves the hint
        // on.
        Host.Press(new Vector2(-1.5f, 1));
        Play.Wait(1);
        Assert.Equal(0.5f, dumpling.animation.lastAnimationState.currentTime, 1);
        Assert.InRange(Camera.main.orthographicSize, 4.6f, 4.9f);
        Play.Wait(1.1f);
        Host.Release();
        Host.Frame();
        Assert.Equal(new Vector2(1.5f, 2), (Vector2)Host.Find("点击提示").transform.position);

        Host.Press(new Vector2(1.5f, 1));
        Play.Wait(2.1f);
        Host.Release();
        Host.Frame();
        Assert.False(Host.Find("捏点").activeSelf);
        Assert.False(Host.Find("点击提示").activeSelf);
        Assert.Equal(5, Camera.main.orthographicSize);
        Play.Wait(1.1f);
        Assert.Equal(1, finished());
        Assert.Null(Host.Find("饺子"));
    }

    [Fact]
    public void ReleasingEarlyDropsTheChargeAndRecoversTheCamera()
    {
        var dumpling = Folding();
        Host.Press(new Vector2(-1.5f, 1));
        Play.Wait(1.5f);
        Host.Release();
        Host.Frame();
        Assert.Equal(0, dumpling.animation.lastAnimationState.currentTime);
        Assert.Equal(5, Camera.main.orthographicSize);

        // Releasing after 1.5 s resets the time to 0 and the camera to 5. A new 1.5 s hold reaches
        // 0.7 to 0.8, which is consistent with the 0.5 per second seen above.
        Host.Press(new Vector2(-1.5f, 1));
        Play.Wait(1.5f);
        Assert.Equal("捏1", dumpling.animation.lastAnimationState.name);
        Assert.InRange(dumpling.animation.lastAnimationState.currentTime, 0.7f, 0.8f);
    }
}
