/*
 * Runs the frying step. Four dumplings are clicked into the pan, and OpenFire lights the flame.
 * The phases in CookToThePress then wait for a fire setting via 加火 or 减火, or for a drag, stroke or
 * press on the pan. Fire, Flame, Flames and Pan look objects up on each use, and Flames counts
 * which of 火苗1 to 火苗5 are active.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using Xunit;

public class FryTests
{
    static Fry_FireProgress Fire => Host.Find("火力").GetComponent<Fry_FireProgress>();
    static ParticleSystem Flame => Host.Find("火").GetComponent<ParticleSystem>();
    static int Flames => Enumerable.Range(1, 5).Count(i => Host.Find("火苗" + i).activeSelf);

    static void PutDumplingsIn()
    {
        Play.Scene("煎", "饺子");
        for (int i = 1; i <= 4; i++) Host.Click("生饺子" + i);
        Play.Wait(1);
    }

    [Fact]
    public void ClickedDumplingsSlideIntoThePanAndTheFingerPointsAtOpenFire()
    {
        Play.Scene("煎", "饺子");
        var over = Play.Count("Set_FryFood_Over");
        // A second click on the same dumpling returns false. Set_FryFood_Over fires once, after
        // about 1 s, not within 0.2 s.
        Assert.True(Host.Click("生饺子1"));
        Assert.False(Host.Click("生饺子1"));
        for (int i = 2; i <= 4; i++) Host.Click("生饺子" + i);
        Play.Wait(0.2f);
        Assert.Equal(0, over());
        Play.Wait(0.8f);
        Assert.Equal(new Vector2(0, -1), (Vector2)Host.Find("生饺子4").transform.position);
        Assert.Equal(1, over());
        Assert.Equal(new Vector2(-6, -2), (Vector2)Host.Find("手指提示").transform.position);
    }

    [Fact]
    public void OpenFireBeforeTheDumplingsAreInLightsNothing()
    {
        Play.Scene("煎", "饺子");
        Host.Click("OpenFire");
        Play.Wait(1);
        Assert.False(Flame.isPlaying);
        Assert.Equal(0, Fry_Progress.Instance.GetProgress());
    }

    static DragonBones.Animation Pan => Host.Find("平底锅").GetComponent<UnityArmatureComponent>().animation;

    /// <summary>Cooks through the first three phases, up to where the press gesture waits.</summary>
    static void CookToThePress()
    {
        PutDumplingsIn();
        var pan = Pan;
        Host.Click("OpenFire");
        Assert.True(Flame.isPlaying);
        Assert.Equal("Cook", pan.lastAnimationState.name);
        Play.Wait(1);
        Assert.Equal(0.1f, Host.Find("煎饺").GetComponent<MeshRenderer>().material.color.a, 1);

        Play.Wait(1.1f);
        Assert.True(Host.Find("提示框").activeSelf);
        Assert.Equal(new Vector2(5.1f, -0.2f), (Vector2)Host.Find("手指提示").transform.position);
        // The first phase shows 提示框 and points the finger at (5.1,-0.2). One 减火 click hides the
        // box.
        Host.Click("减火");
        Assert.False(Host.Find("提示框").activeSelf);

        Play.Wait(2.1f);
        Play.Drag(new Vector2(0, -1), new Vector2(0, 1.5f));
        Assert.Equal("Move", pan.lastAnimationState.name);
        Play.Wait(3.2f);
        Play.Stroke(8, new Vector2(0, -0.2f), new Vector2(0.8f, -1), new Vector2(0, -1.8f));
        Assert.Equal("Turn", pan.lastAnimationState.name);
        Play.Wait(3.2f);
        Assert.Single(Host.All<Fry_Touch>());
    }

    [Fact]
    public void CookingThroughEveryPhaseClosesTheFireAndFinishes()
    {
        CookToThePress();
        var finished = Play.Count("GAME_FINISHED");
        var pan = Pan;
        // With 加火 clicked first, a 2.1 s press removes 压(Clone), and GAME_FINISHED follows 2.1 s
        // later with the flame, pan and 煎 audio stopped. Single fails unless exactly one source
        // has that clip.
        Host.Click("加火");
        Host.Press(new Vector2(0, -1));
        Play.Wait(2.1f);
        Host.Release();
        Assert.Null(Host.Find("压(Clone)"));
        Assert.Equal(0, finished());

        Play.Wait(2.1f);
        Assert.Equal(1, finished());
        Assert.False(Flame.isPlaying);
        Assert.Equal("Idle", pan.lastAnimationState.name);
        Assert.False(Host.All<AudioSource>().Single(s => s.clip?.name == "煎").isPlaying);
    }

    [Fact]
    public void APressDoneBeforeTheFireIsRightIsNotMadeAgainAndTheFireFinishesThePhase()
    {
        CookToThePress();
        var finished = Play.Count("GAME_FINISHED");
        // Without 加火, the press still ends and no new Fry_Touch is made. The later 加火 alone
        // finishes the step.
        Host.Press(new Vector2(0, -1));
        Play.Wait(2.1f);
        Host.Release();
        Play.Wait(1);
        Assert.Empty(Host.All<Fry_Touch>());
        Assert.Equal(0, finished());
        Host.Click("加火");
        Play.Wait(2.1f);
        Assert.Equal(1, finished());
    }

    [Fact]
    public void APressHeldPastItsEndLeavesThePanCookingAndMovesOnOnce()
    {
        CookToThePress();
        var next = Play.Count("Fry_NextPhase");
        float size = Camera.main.orthographicSize;
        // A 3.5 s hold keeps Cook playing and the camera unchanged, and Fry_NextPhase fires once
        // within the next second.
        Host.Press(new Vector2(0, -1));
        Play.Wait(3.5f);
        Assert.Equal("Cook", Pan.lastAnimationState.name);
        Assert.Equal(size, Camera.main.orthographicSize);
        Play.Wait(1);
        Assert.Equal(1, next());
        Host.Release();
    }

    [Fact]
    public void APhaseReachedWithItsFireAlreadyRightFinishesAndCookingGoesOn()
    {
        PutDumplingsIn();
        // With phase 0's fireSize set to 3 and no fire clicks, that phase finishes within 2.1 s of
        // OpenFire, and the next spawns 翻动(Clone).
        Fry_Progress.Instance.phaseData[0].fireSize = 3;
        var done = Play.Count("Fry_PhaseFinished");
        Host.Click("OpenFire");
        Play.Wait(2.1f);
        Assert.Equal(1, done());
        Play.Wait(2.1f);
        Assert.NotNull(Host.Find("翻动(Clone)"));
    }

    [Fact]
    public void FireChangesOnlyWhileAPhaseWaitsForItAndStaysWithinItsRange()
    {
        PutDumplingsIn();
        Host.Click("加火");
        Assert.Equal(3, Fire.GetFireSize());
        Host.Click("OpenFire");
        Play.Wait(2.1f);

        // Three 加火 clicks from 3 reach 5, not 6, with five flames and radius 2. Three 减火 clicks
        // then give 2, two flames and radius 0.5.
        for (int i = 0; i < 3; i++) Host.Click("加火");
        Assert.Equal(5, Fire.GetFireSize());
        Assert.Equal(5, Flames);
        Assert.Equal(2, Flame.shape.radius);
        for (int i = 0; i < 3; i++) Host.Click("减火");
        Assert.Equal(2, Fire.GetFireSize());
        Assert.Equal(2, Flames);
        Assert.Equal(0.5f, Flame.shape.radius);

        // After one more 减火, a 2.1 s wait and another click, the size still reads 2.
        Host.Click("减火");
        Play.Wait(2.1f);
        Host.Click("减火");
        Assert.Equal(2, Fire.GetFireSize());
    }
}
