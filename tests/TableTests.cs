/*
 * Covers the table scene: ordering a dish, finishing its last phase, eating the pieces and the
 * coin payout. AtTable sets up each case the same way. It loads the title scene, saves role, dish,
 * make times and game state through DataManager, then loads 餐桌 so the table starts from that saved
 * data.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TableTests
{
    static void AtTable(GameState state, string dish = "饺子", float makeTime = 10, float allTime = 20)
    {
        Play.Scene("标题");
        Singleton<DataManager>.Instance.SaveSelectRole("小红");
        // A null dish leaves no dish selected, which the ordering test needs.
        if (dish != null) Singleton<DataManager>.Instance.SaveSelectDish(dish);
        Singleton<DataManager>.Instance.SaveMakeTime(makeTime, allTime);
        Singleton<DataManager>.Instance.SaveGameState(state);
        Host.LoadScene("餐桌");
        Host.Frame();
    }

    [Fact]
    public void TheRoleOrdersADishAndItsFirstPhaseLoads()
    {
        AtTable(GameState.onTitle, dish: null);
        Assert.True(Host.Find("点菜图标").activeInHierarchy);
        Assert.False(Host.Find("菜单").activeSelf);

        Play.Tap(new Vector2(0, 1));
        Assert.False(Host.Find("点菜图标").activeSelf);
        Assert.True(Host.Find("菜单").activeSelf);

        Host.Click("寿司");
        // 寿司 only opens the 第二页 page and saves no selection.
        Assert.True(Host.Find("第二页").activeSelf);
        Assert.Null(Play.Data.selectDishName);
        Host.Click("关闭");
        Assert.False(Host.Find("第二页").activeSelf);

        Host.Click("饺子");
        Host.Frame();
        Assert.Equal("饺子", Play.Data.selectDishName);
        Assert.Equal(1, Singleton<DataManager>.Instance.GetDishData("饺子").curPhase);
        Assert.True(Host.Find("过场").activeSelf);
        Assert.Equal("切菜", Host.Find("过场动画").GetComponent<UnityArmatureComponent>().animation.lastAnimationState.name);
        // The transition lasts between 57 and 63 frames: the table scene is still active after
        // Play.Wait(1.9f), and 切菜 has loaded 6 frames later.
        Play.Wait(1.9f);
        Assert.Equal("餐桌", SceneManager.GetActiveScene().name);
        Play.Wait(0.2f);
        Assert.Equal("切菜", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FinishingTheLastPhaseZoomsRecordsTheTimeAndGoesBackToTheTable()
    {
        AtTable(GameState.onGame, makeTime: 10, allTime: 20);
        // With phase 4 set, GAME_FINISHED is expected to end the dish and return to the table.
        Singleton<DataManager>.Instance.GetDishData("饺子").curPhase = 4;
        Singleton<SushiMakeTimer>.Instance.StartTimer();
        Play.Wait(3);

        Play.Post("GAME_FINISHED");
        Play.Wait(1);
        // The camera zooms to 0.85 × 5 = 4.25. makeTime becomes the saved 10 plus about the 3 s
        // timed, compared at whole seconds, and allTime goes from 20 to 40.
        Assert.Equal(5 * 0.85f, Camera.main.orthographicSize, 3);
        Assert.Equal(13, Play.Data.makeTime, 0);
        Assert.Equal(40, Play.Data.allTime);
        Play.Wait(0.1f);
        Assert.True(Host.Find("闪亮").GetComponent<ParticleSystem>().isPlaying);
        Play.Wait(4.1f);

        Assert.Equal(GameState.onGameFinished, Play.Data.gameState);
        Assert.Equal("餐桌", SceneManager.GetActiveScene().name);
        Assert.NotNull(Host.Find("饺子餐(Clone)"));
    }

    [Fact]
    public void GameFinishedWithNoDishSelectedGoesNowhere()
    {
        AtTable(GameState.onTitle, dish: "没有的菜");
        // With an unknown dish and an empty dish list, GAME_FINISHED must start no transition and
        // must leave the state on the title.
        Singleton<DataManager>.Instance.GetGameData().dishes.Clear();
        Play.Post("GAME_FINISHED");
        Play.Wait(5);
        Assert.False(Host.Find("过场").activeSelf);
        Assert.Equal(GameState.onTitle, Play.Data.gameState);
    }

    [Fact]
    public void EatingEveryPieceMarksTheFoodAndTheCoinsPayOut()
    {
        AtTable(GameState.onGameFinished, makeTime: 10, allTime: 20);
        Assert.False(Host.Find("GameUI").activeSelf);
        for (int i = 0; i < 3; i++)
        {
            // Pieces sit at x -2, 0 and 2 on y -3. Each is dragged up 3 units, with 33 frames
            // between pieces.
            var piece = new Vector2(2 * i - 2, -3);
            Assert.True(Host.Find("吃" + (i + 1)).activeInHierarchy);
            Play.Drag(piece, piece + new Vector2(0, 3));
            Assert.False(Host.Find("饺子" + (i + 1)).activeSelf);
            Play.Wait(1.1f);
        }

        var coins = Host.All<Button>().Where(b => b.name == "金币(Clone)").ToList();
        // Three coins spawn at x -1, 0 and 1. Each click adds one gold to the display, for 3 in
        // all.
        Assert.Equal(new[] { -1f, 0f, 1f }, coins.Select(c => c.transform.position.x));
        for (int i = 1; i <= 3; i++)
        {
            Assert.True(Host.Click("金币(Clone)"));
            Assert.Equal(i.ToString(), Host.Find("金币数").GetComponent<Text>().text);
        }
        Assert.Equal(3, Play.Data.gold);
        Assert.All(coins, c => Assert.False(c.gameObject.activeSelf));
        var end = Host.Find("吃完动画");
        Assert.True(end.activeSelf);
        Assert.Equal("饺子", end.GetComponent<UnityArmatureComponent>().animation.lastAnimationState.name);
    }

    [Theory]
    [InlineData(15, 20, 3, "Mark_Nice")]
    [InlineData(18, 20, 2, "Mark_Nice")]
    [InlineData(20, 20, 1, "Mark_Bad")]
    [InlineData(5, 0, 1, "Mark_Bad")]
    public void TheMarkGivesCoinsByTheShareOfTimeUsed(float makeTime, float allTime, int coins, string mark)
    {
        AtTable(GameState.onTitle, makeTime: makeTime, allTime: allTime);
        string posted = null;
        MyNotificationCenter.GetInstance().RegisterObserver("Mark_Nice", e => posted = "Mark_Nice");
        MyNotificationCenter.GetInstance().RegisterObserver("Mark_Bad", e => posted = "Mark_Bad");
        // Food_Mark is posted before Give_Gold, and posted keeps only the last mark received.
        Play.Post("Food_Mark");
        Play.Post("Give_Gold");
        Assert.Equal(mark, posted);
        Assert.Equal(coins, Host.All<Button>().Count(b => b.name == "金币(Clone)"));
    }
}
