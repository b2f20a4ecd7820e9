/*
 * A chopping step driven by taps. Each tap plays the current phase's food and knife animations
 * once and its particle effect, and counts toward that phase's cutTimes. Once every phase is done,
 * it enters wait and posts postNotifyEvent. UpdateTouch returns to idle when the mouse is
 * released.
 */
using UnityEngine;
using DragonBones;

/// <summary>
/// 切食物的阶段
/// </summary>
[System.Serializable]
public class CutFoodPhase{
    public string foodAnimationName;
    public string knifeAnimationName;
    public int cutTimes;
    public ParticleSystem effect;
}

public class FoodMake_CutFood : Common_Item {
    public UnityArmatureComponent boneFood;
    public UnityArmatureComponent boneKnife;
    public CutFoodPhase[] cutFoodPhases;
    /// <summary>
    /// 当前阶段
    /// </summary>
    private int curPhaseIndex = 0;
    /// <summary>
    /// 当前阶段切了多少次
    /// </summary>
    private int curPhaseCutTimes = 0;
    /// <summary>
    /// post通知名
    /// </summary>
    public string postNotifyEvent = "GAME_FINISHED";
    /// <summary>
    /// 切的方向，用于切的动画
    /// </summary>
    private int cutDirection = -1;
    void Start () {
        state = State.idle;
    }
    public override void TouchDown()
    {
        if (cutFoodPhases.Length <= 0)
        {
            Debug.Log("切食物数据为空!");
            return;
        }
        Debug.Log("播放剁碎东西声音");
        AudioManager.Instance.PlayEffect("剁碎东西声音", false);
        CutFoodPhase curPhase = cutFoodPhases[curPhaseIndex];
        boneFood.animation.Play(curPhase.foodAnimationName, 1);
        boneKnife.animation.Play(curPhase.knifeAnimationName, 1);
        curPhase.effect.Play();

        curPhaseCutTimes++;
        // A phase ends on the tap that reaches cutTimes, so a phase with cutTimes 3 takes three
        // taps, and one with 0 or less takes one.
        if (curPhaseCutTimes >= curPhase.cutTimes)
        {
            curPhaseIndex++;
            curPhaseCutTimes = 0;
        }
        // 刀切的动画,切多少次就多转多少度
        Vector3 euler=boneKnife.transform.eulerAngles;
        // eulerAngles reports z between 0 and 360, so the knife swings between 0 and 40 degrees in
        // 5-degree steps. From 0 the direction flips to +1 and climbs to 40, where it flips back
        // down.
        cutDirection *= (euler.z <= 0 || euler.z >= 40) ? -1: 1;
        euler.z += cutDirection * 5;
        boneKnife.transform.eulerAngles = euler;

        // 如果都切完了
        if (curPhaseIndex >= cutFoodPhases.Length)
        {
            Debug.Log("完成" + gameObject.name);
            state = State.wait;
            // 通知游戏完成
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(postNotifyEvent, gameObject));
        }
    }

    public override void UpdateTouch()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Idle();
        }
    }
}
