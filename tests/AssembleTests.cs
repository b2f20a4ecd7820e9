/*
 * Plays the assembly steps of several dishes through scripted taps, drags and clicks, and checks
 * where objects end up, which hints show and how many GAME_FINISHED events arrive. Each test loads
 * a scene with Play.Scene and takes a counter from Play.Count before any input. Input is
 * interleaved with Play.Wait so that timed moves and animations settle before an assertion.
 * Positions are compared as Vector2, so only x and y count.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using Xunit;

public class AssembleTests
{
    [Fact]
    public void FillingsMakeThePieWhoseBrushingLightsTheIconThatFinishes()
    {
        Play.Scene("苹果派", "苹果派");
        var finished = Play.Count("GAME_FINISHED");
        Assert.True(Host.Find("提示图").activeSelf);
        Assert.Equal(new Vector2(-5, -3), (Vector2)Host.Find("点击提示").transform.position);
        // The first hint is at (-5,-3). Taps at (5,-3) and then twice at (-5,-3) leave one
        // MakePie_Item. A further tap at (5,-3) leaves none and hides 提示图.
        Play.Tap(new Vector2(5, -3));
        Play.Tap(new Vector2(-5, -3));
        Play.Tap(new Vector2(-5, -3));
        Play.Wait(1);
        Assert.Single(Host.All<MakePie_Item>());
        Play.Tap(new Vector2(5, -3));
        Play.Wait(1);
        Assert.Empty(Host.All<MakePie_Item>());
        Assert.False(Host.Find("提示图").activeSelf);

        // A tap alone does not show the brush; it appears only after the 5-step drag over the same
        // point.
        Play.Tap(new Vector2(0, -1));
        Assert.False(Host.Find("刷子").activeSelf);
        Play.Drag(new Vector2(0, -1), new Vector2(0, -2), 5);
        Assert.True(Host.Find("刷子").activeSelf);
        var shine = Host.Find("光泽").GetComponent<MeshRenderer>().material;
        Play.Tap(new Vector2(0, -1));
        Assert.Equal("刷1", Host.Find("刷子").GetComponent<UnityArmatureComponent>().animation.lastAnimationState.name);
        // Each brushing tap raises the shine alpha, to 0.5 after the first and 1 after the second.
        // 完成 appears about a second later.
        Play.Wait(0.6f);
        Assert.Equal(0.5f, shine.color.a);
        Play.Tap(new Vector2(0, -1));
        Play.Wait(0.6f);
        Assert.Equal(1, shine.color.a);
        Assert.False(Host.Find("完成").activeSelf);
        Play.Wait(1);
        Assert.True(Host.Find("完成").activeSelf);
        // 苹果派(Clone) is already gone when 完成 shows, and clicking 完成 posts GAME_FINISHED once and
        // hides it.
        Assert.Null(Host.Find("苹果派(Clone)"));
        Host.Click("完成");
        Assert.Equal(1, finished());
        Assert.False(Host.Find("完成").activeSelf);
    }

    [Fact]
    public void BurgerLayersGoOnInTheirOrderOnlyOntoTheirSlot()
    {
        Play.Scene("汉堡", "汉堡");
        var finished = Play.Count("GAME_FINISHED");
        var layers = new[] { "底面包", "肉饼", "顶面包" }.Select(n => Host.Find(n).transform).ToArray();
        Assert.Equal(3, layers.Select(l => l.position.y).Distinct().Count());
        Vector2 At(int i) => layers[i].position;
        Assert.Equal(At(0), (Vector2)Host.Find("点击提示").transform.position);

        // 肉饼 dragged while 底面包 is still unplaced goes back to its start.
        var start = At(1);
        Play.Drag(start, new Vector2(4, -1));
        Play.Wait(2.5f);
        Assert.Equal(start, At(1));
        start = At(0);
        Play.Drag(start, new Vector2(4, -0.8f));
        Play.Wait(2.5f);
        Assert.Equal(start, At(0));
        // Both strokes pass near the slot at (4,-2), but only the one that ends on it places the
        // layer. Ending at (4,-0.8) sends the layer back even after it passed (4,-1.6).
        Play.Stroke(10, start, new Vector2(4, -1.6f), new Vector2(4, -0.8f));
        Play.Wait(2.5f);
        Assert.Equal(start, At(0));
        Play.Stroke(10, start, new Vector2(4, -1), new Vector2(4, -2));
        Play.Wait(0.5f);
        Assert.Equal(new Vector2(4, -2), At(0));

        // Each later layer is released 0.2 below its slot and snaps to it: layer 1 at (4,-1.2)
        // ends at (4,-1), and layer 2 at (4,-0.2) ends at (4,0). Its collider is then off.
        for (int i = 1; i < 3; i++)
        {
            Play.Drag(At(i), new Vector2(4, i - 2.2f));
            Play.Wait(0.5f);
            Assert.Equal(new Vector2(4, i - 2), At(i));
            Assert.False(layers[i].GetComponent<BoxCollider2D>().enabled);
        }
        Assert.Equal(1, finished());
    }

    [Fact]
    public void TappingTheIronPlateStampsASealThatLightsTheIcon()
    {
        Play.Scene("铁板", "汉堡");
        var finished = Play.Count("GAME_FINISHED");
        // A tap at (-2.5,0) makes no seal, while a tap at (1,0.5) stamps 铁印(Clone) exactly at the
        // tap point.
        Play.Tap(new Vector2(-2.5f, 0));
        Assert.Null(Host.Find("铁印(Clone)"));
        Assert.False(Host.Find("完成").activeSelf);

        Play.Tap(new Vector2(1, 0.5f));
        var seal = Host.Find("铁印(Clone)");
        Assert.Equal(new Vector2(1, 0.5f), (Vector2)seal.transform.position);
        Play.Wait(1.1f);
        Assert.True(Host.Find("完成").activeSelf);
        Assert.False(seal.GetComponent<SpriteRenderer>().enabled);
        Assert.True(Host.Find("铁板").GetComponent<UnityEngine.Animation>().isPlaying);
        Host.Click("完成");
        Assert.Equal(1, finished());
        // After the finish, a further tap adds no second IronCheek_Seal, and 铁板 is gone 1.5 s
        // later.
        Play.Tap(new Vector2(2, 0));
        Assert.Single(Host.All<IronCheek_Seal>());
        Play.Wait(1.5f);
        Assert.Null(Host.Find("铁板"));
    }

    [Fact]
    public void OrnamentsDroppedOnTheirSlotsArePlacedUntilTheDishsCountIsDone()
    {
        Play.Scene("摆盘", "饺子");
        var finished = Play.Count("GAME_FINISHED");
        Assert.Equal("饺子盘", Host.Find("盘子").GetComponent<SpriteRenderer>().sprite.name);
        // Two hints start tinted, with green below 0.5. 参考线 shows only while a piece is held.
        Assert.Equal(2, Host.All<SpriteRenderer>().Count(r => r.name == "点击提示(Clone)" && r.color.g < 0.5f));
        Assert.False(Host.Find("参考线").activeSelf);

        Host.Press(new Vector2(-6, 2));
        Host.Frame();
        Assert.True(Host.Find("参考线").activeSelf);
        Assert.Equal(4, Host.Find("装饰1").GetComponent<SpriteRenderer>().sortingOrder);
        // Released at (-2,3), away from any slot, 装饰1 is back at (-6,2) within 2 s.
        Host.Move(new Vector2(-2, 3));
        Host.Frame();
        Host.Release();
        Play.Wait(2);
        Assert.Equal(new Vector2(-6, 2), (Vector2)Host.Find("装饰1").transform.position);

        // Released 0.2 off on each axis, the piece snaps to (1,0), its marker 位置1 is removed and
        // one hint is left. A later drag does not move it.
        Play.Drag(new Vector2(-6, 2), new Vector2(1.2f, 0.2f));
        Play.Wait(0.5f);
        Assert.Equal(new Vector2(1, 0), (Vector2)Host.Find("装饰1").transform.position);
        Assert.Null(Host.Find("位置1"));
        Assert.False(Host.Find("参考线").activeSelf);
        Assert.True(Host.Find("装饰1").GetComponent<UnityEngine.Animation>().isPlaying);
        Assert.Single(Host.All<SpriteRenderer>(), r => r.name == "点击提示(Clone)");
        Assert.Equal(0, finished());
        Play.Drag(new Vector2(1, 0), new Vector2(-3, -3));
        Assert.Equal(new Vector2(1, 0), (Vector2)Host.Find("装饰1").transform.position);

        Play.Drag(new Vector2(-6, -1), new Vector2(3, 0));
        Play.Wait(0.5f);
        Assert.Equal(1, finished());
    }
}
