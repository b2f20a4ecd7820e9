/*
 * A hold-to-charge pinching step that stays inert until listenEventType is posted. Ready then
 * shows objMakePos, resets the counters and points objTouch at the first phase's touch target.
 * TouchDown enters the touch state, where holding fills curCharge and scrubs the phase animation.
 * A full charge finishes that phase and moves objTouch and the hint to the next one. After the
 * last phase, posting postEventType and destroying the object are handed to WaitToDoSomething.
 * Releasing early throws the charge away.
 */
using UnityEngine;
using DragonBones;

[System.Serializable]
public class MakeDumplingPhaseData{
    public GameObject objTouch;
    public string animationName;
}

public class FoodMake_MakeDumpling : Common_Item {
    /// <summary>
    /// 等待此事件发生后开始
    /// </summary>
    public string listenEventType;
    public string postEventType;
    public GameObject objMakePos;
    public UnityArmatureComponent boneFood;
    /// <summary>
    /// 已经制作了几次
    /// </summary>
    public int makeTimes = 0;
    public float maxCharge;
    public MakeDumplingPhaseData[] phaseData;
    public float curCharge = 0;
    void Awake()
    {
        MyNotificationCenter.GetInstance().RegisterObserver(listenEventType, Ready);
    }

    void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver(listenEventType, Ready);
    }

    public void Ready(NotifyEvent evt)
    {
        objMakePos.SetActive(true);
        makeTimes = 0;
        curCharge = 0;
        state = State.idle;
        objTouch = phaseData[makeTimes].objTouch;
        Singleton<Tips_Touch>.Instance.ShowClick(phaseData[makeTimes].objTouch.transform.position + Vector3.up);
    }

    public override void UpdateIdle()
    {
        base.UpdateIdle();
        // Charge left over in idle drains at one unit per second, floored at 0.
        curCharge = curCharge - Time.deltaTime;
        curCharge = curCharge < 0? 0 : curCharge;
        if (Input.GetMouseButtonUp(0))
        {
            Singleton<CameraScale>.Instance.RecoverScale();
        }
    }

    public override void TouchDown()
    {
        // Passes 0.9 and maxCharge to SetDestScale; every release path calls RecoverScale.
        Singleton<CameraScale>.Instance.SetDestScale(0.9f, this.maxCharge);
        state = State.touch;
        AudioManager.Instance.PlayEffect("按钮", false);
    }

    public override void UpdateTouch()
    {
        curCharge = curCharge + Time.deltaTime;
        curCharge = curCharge > maxCharge ? maxCharge : curCharge;
        // Animation progress is the charge fraction: with maxCharge 2, one second of holding shows
        // the animation at its halfway point.
        boneFood.animation.GotoAndStopByProgress(phaseData[makeTimes].animationName, curCharge / maxCharge);
        if (maxCharge <= curCharge)
        {
            curCharge = 0;
            boneFood.animation.GotoAndPlayByProgress(phaseData[makeTimes].animationName, 1, 1);
            makeTimes++;
            state = State.wait;
            AudioManager.Instance.PlayEffect("摆1", false);

            if (makeTimes >= phaseData.Length)
            {
                Debug.Log("制作完毕");
                objMakePos.SetActive(false);
                Singleton<CameraScale>.Instance.RecoverScale();
                Singleton<Tips_Touch>.Instance.Close();
                Singleton<WaitToDoSomething>.Instance.DoThis(1, () => {
                    MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(postEventType, gameObject));
                    DestroyObject(gameObject);
                });
                // The return is needed because makeTimes now equals phaseData.Length, so the
                // release check below would index past the end of phaseData.
                return;
            }
            else
            {
                Debug.Log("等待继续捏饺子");
                state = State.idle;
                objTouch = phaseData[makeTimes].objTouch;
                Singleton<Tips_Touch>.Instance.ShowClick(phaseData[makeTimes].objTouch.transform.position + Vector3.up);
            }
        }

        // 注意要放在上面判断的下面
        if (Input.GetMouseButtonUp(0))
        {
            // If the release comes in the same frame that finished a phase, makeTimes has already
            // advanced, so this resets the next phase's animation to its start.
            Singleton<CameraScale>.Instance.RecoverScale();
            state = State.idle;
            curCharge = 0;
            boneFood.animation.GotoAndStopByProgress(phaseData[makeTimes].animationName, curCharge / maxCharge);
        }
    }

    /// <summary>
    /// Completion handler for boneFood animations. It unregisters itself, then either plays
    /// Complete once and finishes the way UpdateTouch does, or readies the next phase.
    /// </summary>
    void MakeOnceDumpling(string type, EventObject eventObject)
    {
        switch (type)
        {
            case EventObject.COMPLETE:
                boneFood.RemoveEventListener(EventObject.COMPLETE, MakeOnceDumpling);
                if (makeTimes >= phaseData.Length)
                {
                    Debug.Log("饺子制作完毕");
                    objMakePos.SetActive(false);
                    boneFood.animation.Play("Complete", 1);
                    Singleton<Tips_Touch>.Instance.Close();
                    Singleton<WaitToDoSomething>.Instance.DoThis(1, () => {
                        // 通知捏完了
                        MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(postEventType, gameObject));
                        DestroyObject(gameObject);
                    });
                }
                else
                {
                    Debug.Log("等待继续捏饺子");
                    state = State.idle;
                    objTouch = phaseData[makeTimes].objTouch;
                    Singleton<Tips_Touch>.Instance.ShowClick(phaseData[makeTimes].objTouch.transform.position + Vector3.up);
                }
                break;
        }
    }
}
