/*
 * Covers the title scene: entering it resets the game's progress, roles walk in after 开始, and
 * picking one saves it and loads the table. Roles are found through Host.All<Title_Role> and
 * tapped on the line y -2 where they walk, and a picked role leaves that line for its destPos.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TitleTests
{
    [Fact]
    public void PickingAWalkingRoleSavesItAndLoadsTheTable()
    {
        Play.Scene("餐桌");
        Singleton<DataManager>.Instance.SaveSelectDish("饺子");
        Singleton<DataManager>.Instance.GetDishData("饺子").curPhase = 3;
        Singleton<DataManager>.Instance.SaveMakeTime(30, 60);
        Host.LoadScene("标题");
        Host.Frame();
        // Entering the title after progress was saved resets that progress: state onTitle, phase 0
        // and both times 0.
        Assert.Equal(GameState.onTitle, Play.Data.gameState);
        Assert.Equal(0, Singleton<DataManager>.Instance.GetDishData("饺子").curPhase);
        Assert.Equal(0, Play.Data.makeTime + Play.Data.allTime);

        Assert.True(Host.Click("开始"));
        Play.Wait(2);
        var role = Object.FindObjectOfType<Title_Role>();
        Play.Tap(new Vector2(0, -2));
        Play.Wait(1);
        // Within 1 s of the tap, the role reaches its destPos showing its walk-back bones. Two
        // seconds later the table is loaded with its name saved.
        Assert.Equal(role.destPos, (Vector2)role.transform.position);
        Assert.True(role.boneWalkBack.gameObject.activeSelf);
        Play.Wait(2);

        Assert.Equal("餐桌", SceneManager.GetActiveScene().name);
        Assert.Equal(role.roleName, Play.Data.roleName);
    }

    [Fact]
    public void RolesComeEveryThreeToSixSecondsNeverTheSameTwiceAndLeaveAtTheEdges()
    {
        Play.Scene("标题");
        Host.Click("开始");
        var seen = new List<(int frame, Title_Role role)>();
        for (int frame = 0; frame < 30 * 40; frame++)
        {
            Host.Frame();
            seen.AddRange(Host.All<Title_Role>().Where(r => seen.All(s => s.role != r)).Select(r => (frame, r)));
        }
        // Over 40 s, one role every 3 to 6 s gives 7 to 14 arrivals. The gaps are checked with a
        // 0.1 s margin for frame rounding.
        Assert.InRange(seen.Count, 7, 14);
        Assert.All(seen.Zip(seen.Skip(1)), p => Assert.InRange((p.Second.frame - p.First.frame) / 30f, 2.9f, 6.1f));
        Assert.All(seen.Zip(seen.Skip(1)), p => Assert.NotEqual(p.First.role.roleName, p.Second.role.roleName));
        // All but the last three roles seen must be destroyed by now, which Unity's == null
        // reports.
        Assert.All(seen.Take(seen.Count - 3), s => Assert.True(s.role == null));
    }

    [Fact]
    public void OnceARoleIsPickedTheOthersStopAnswering()
    {
        Play.Scene("标题");
        Host.Click("开始");
        for (int frame = 0; frame < 30 * 60 && Host.All<Title_Role>().Count < 2; frame++) Host.Frame();
        Host.Frame();
        var roles = Host.All<Title_Role>();
        Assert.Equal(2, roles.Count);
        Play.Tap(roles[0].transform.position);
        Play.Tap(roles[1].transform.position);
        Play.Wait(0.5f);

        // The first tap picks roles[0], which leaves y -2, while roles[1] ignores its tap and
        // stays on that line.
        Assert.NotEqual(-2f, roles[0].transform.position.y);
        Assert.Equal(-2f, roles[1].transform.position.y);
    }
}
