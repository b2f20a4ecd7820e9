/*
 * Drives the pause menu, settings panel, language switch, phone buttons, gold display, message
 * center and JSON config loader through the scene host. Scene tests begin with Play.Scene, click
 * objects by name, advance 1/30-second frames with Play.Wait, and assert on Time.timeScale, active
 * objects, AudioManager mute flags, saved data and captured console lines. Callbacks scheduled
 * through WaitToDoSomething act as a probe for whether scaled time is running.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static AudioManager Audio => Singleton<AudioManager>.Instance;

    [Fact]
    public void PauseStopsScaledPlayUntilContinueAndReplayOrReturnRestart()
    {
        Play.Scene("餐桌");
        Assert.Equal(200, Host.Find("暂停标题").GetComponent<Image>().sprite.rect.width);
        bool done = false;
        // The flag probes scaled time: 0.1 s is 3 frames, yet it must still be false after
        // Play.Wait(1) runs 30 frames with the time scale at 0.
        Singleton<WaitToDoSomething>.Instance.DoThis(0.1f, () => done = true);
        Host.Click("暂停");
        Play.Wait(1);
        Assert.Equal(0, Time.timeScale);
        Assert.False(done);
        Assert.True(Host.Find("暂停菜单").activeSelf);
        Assert.False(Host.Find("暂停").activeSelf);
        Host.Click("继续");
        // Play.Wait(0.2f) runs ceil(6 - 0.001) = 6 frames, which is enough for the 3-frame delay
        // once 继续 has restored the time scale.
        Play.Wait(0.2f);
        Assert.True(done);
        Assert.True(Host.Find("暂停").activeSelf);

        done = false;
        Singleton<WaitToDoSomething>.Instance.DoThis(0.1f, () => done = true);
        Host.Click("暂停");
        Host.Click("重玩");
        // Replay must set the time scale back to 1 and also drop the callback scheduled before it,
        // because 6 frames would otherwise fire a 0.1 s delay.
        Play.Wait(0.2f);
        Assert.Equal(1, Time.timeScale);
        Assert.False(done);
        Assert.False(Host.Find("暂停菜单").activeSelf);

        Host.Click("暂停");
        Host.Click("返回");
        Host.Frame();
        Assert.Equal("标题", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SettingsSlideInAndOutAndTheirTogglesMuteAcrossScenes()
    {
        Play.Scene("标题");
        var panel = Host.Find("设置面板").transform;
        Host.Click("设置");
        // The panel slides in over 0.3 to 0.6 s. After 9 frames its local y is still below 0 and
        // the 遮罩 mask is shown, and after 9 more frames it rests at 0.
        Play.Wait(0.3f);
        Assert.True(panel.localPosition.y < 0);
        Assert.True(Host.Find("遮罩").activeSelf);
        Play.Wait(0.3f);
        Assert.Equal(0, panel.localPosition.y);

        Host.Click("音乐");
        Host.Click("音效");
        Assert.True(Audio.IsMuteBGM() && Audio.IsMuteEffect() && !Audio.IsMuteVoice());
        Assert.True(Host.All<AudioSource>().All(a => a.mute || a.clip == null || a.clip.name != "BGM"));
        Audio.PlayEffect("金币出现");
        Assert.DoesNotContain(Host.All<AudioSource>(), a => a.clip?.name == "金币出现");

        Host.Click("关闭设置");
        // Closing takes between 0.4 and 0.6 s: the panel is still active after 12 frames and
        // inactive after 6 more, and it is back at y 1300 when compared at whole units.
        Play.Wait(0.4f);
        Assert.True(panel.gameObject.activeSelf);
        Play.Wait(0.2f);
        Assert.False(panel.gameObject.activeSelf);
        Assert.False(Host.Find("遮罩").activeSelf);
        Assert.Equal(1300, panel.localPosition.y, 0);

        Host.LoadScene("餐桌");
        Host.Frame();
        Assert.True(Audio.IsMuteBGM() && Audio.IsMuteEffect() && !Audio.IsMuteVoice());
        Assert.False(Host.Find("音乐").GetComponent<Toggle>().isOn);
        Assert.True(Host.Find("语音").GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void ChoosingTheOtherLanguageReloadsTheSceneInIt()
    {
        Play.Scene("标题");
        Assert.True(Host.Find("中文").GetComponent<Toggle>().isOn);
        Host.Click("设置");
        Host.Click("中文");
        Assert.True(LanguageLocalization.IsChinese);
        var before = Host.Find("标题文字");

        Host.Click("英文");
        Host.Frame();
        Assert.False(LanguageLocalization.IsChinese);
        // Unity's overloaded == reports a destroyed object as null, which Assert.Null would not
        // see, so this checks that the reload destroyed the old scene objects.
        Assert.True(before == null);
        Assert.Equal(260, Host.Find("标题文字").GetComponent<Image>().sprite.rect.width);
        Assert.Equal(260, Host.Find("暂停标题").GetComponent<Image>().sprite.rect.width);
        Assert.True(Host.Find("英文").GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void RateLikeAndContactCallThePhoneAndResumeTime()
    {
        Play.Scene("标题");
        var output = new StringWriter();
        var console = Console.Out;
        // Phone calls can only be seen as console lines prefixed [phone], so Console.Out is
        // swapped for a StringWriter and restored in finally even if an assertion throws.
        Console.SetOut(output);
        try
        {
            foreach (var button in new[] { "更多游戏", "点赞", "发邮件", "发QQ", "返回更多", "不喜欢", "返回联系" })
            {
                Time.timeScale = 0;
                Host.Click(button);
                Assert.Equal(1, Time.timeScale);
            }
        }
        finally { Console.SetOut(console); }
        // Seven clicks yield exactly four phone lines in this order. Splitting on '\n' and calling
        // Trim also removes any '\r' left by Windows line endings.
        Assert.Equal(new[] { "[phone] RateUs(\"\", \"com.example.cooking\")", "[phone] RateMe(\"\")", "[phone] SendEmail(\"support@mail.example\")", "[phone] SendQQMsg(\"100000001\")" },
            output.ToString().Split('\n').Where(l => l.StartsWith("[phone]")).Select(l => l.Trim()));
    }

    [Fact]
    public void GoldShowsTheSavedGoldAndAddGoldSavesAndPosts()
    {
        Play.Scene("标题");
        Singleton<DataManager>.Instance.SaveGold(5);
        Host.LoadScene("餐桌");
        Host.Frame();
        Assert.Equal("5", Host.Find("金币数").GetComponent<Text>().text);
        // The counter is registered before AddGold, so it sees only the post made by that call.
        var got = Play.Count("Get_Gold");
        Gold_Manager.Instance.AddGold(2);
        Assert.Equal("7", Host.Find("金币数").GetComponent<Text>().text);
        Assert.Equal(7, Play.Data.gold);
        Assert.Equal(1, got());
        Assert.Contains(Host.All<AudioSource>(), a => a.clip?.name == "金币收到工具栏" && a.isPlaying);
    }

    [Fact]
    public void MessageCenterDispatchesToItsListenersUntilRemovedOrCleared()
    {
        MessageCenter.ClearMsgListener();
        MessageEntity got = null;
        int other = 0;
        MessageCenter.DelMessageDelivery listener = e => got = e, removed = e => other++;
        MessageCenter.AddMsgListener("A", listener);
        MessageCenter.AddMsgListener("A", removed);
        MessageCenter.RemoveMsgListener("A", removed);
        MessageCenter.DispatchMessage("A", new MessageEntity("key", 1, "two"));
        Assert.Equal("key", got.Key);
        Assert.Equal(new object[] { 1, "two" }, got.Value);
        Assert.Equal(0, other);
        Assert.Null(new MessageEntity("empty").Value);

        got = null;
        // got stays null through both dispatches: a listener under the empty type receives
        // nothing, and after ClearMsgListener type A has no listeners.
        MessageCenter.AddMsgListener("", listener);
        MessageCenter.DispatchMessage("", new MessageEntity());
        MessageCenter.ClearMsgListener();
        MessageCenter.DispatchMessage("A", new MessageEntity());
        Assert.Null(got);
    }

    [Fact]
    public void JsonConfigIsReadFromResourcesIntoItsClass()
    {
        var data = ConfigManagerByJson.AnalysisJson<SpreadUIData>("Config/SpreadUI");
        Assert.Equal("设置面板", data.SpreadUIList.Single().Name);
        Assert.Equal("设置标题", data.SpreadUIList.Single().Sprite);
        // An empty path yields null, while a path with no resource throws. Assert.Throws demands
        // exactly Exception, not a subclass.
        Assert.Null(ConfigManagerByJson.AnalysisJson<SpreadUIData>(""));
        Assert.Throws<Exception>(() => ConfigManagerByJson.AnalysisJson<SpreadUIData>("Config/None"));
    }
}
