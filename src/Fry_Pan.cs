/*
 * Drives the frying pan's DragonBones animation through a small state machine fed by
 * notifications. Pan_Move and Pan_Turn play a one-shot animation, then after its length destroy
 * the sending object, post Fry_NextPhase and return to the Cook loop. Pan_Press stores the sender
 * and lets Update follow the held mouse button until pressTime is reached. OPEN_FIRE and
 * CLOSE_FIRE switch between the looping Cook and Idle animations. The same five observers are
 * registered in Awake and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DragonBones;

public class Fry_Pan : MonoBehaviour 
{
    public UnityArmatureComponent bone;
    /// <summary>
    /// Seconds the mouse must be held, off UI, to finish the press phase.
    /// </summary>
    public float pressTime = 2f;

    /// <summary>
    /// Held time so far, clamped to pressTime and reset only on completion, so releasing early
    /// keeps the progress.
    /// </summary>
    float curPressTime;

    State state;
    /// <summary>
    /// The gesture object that posted Pan_Press, destroyed when the press completes.
    /// </summary>
    GameObject objSender;
    // Use this for initialization
    void Awake () 
    {
        MyNotificationCenter.GetInstance().RegisterObserver("Pan_Move",new EventListenerDelegate(Move));
        MyNotificationCenter.GetInstance().RegisterObserver("Pan_Press",new EventListenerDelegate(Press));
        MyNotificationCenter.GetInstance().RegisterObserver("Pan_Turn",new EventListenerDelegate(Turn));
        MyNotificationCenter.GetInstance().RegisterObserver("OPEN_FIRE", new EventListenerDelegate(Cook));
        MyNotificationCenter.GetInstance().RegisterObserver("CLOSE_FIRE", new EventListenerDelegate(Idle));

    }	

    void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver("Pan_Move",new EventListenerDelegate(Move));
        MyNotificationCenter.GetInstance().RemoveObserver("Pan_Press",new EventListenerDelegate(Press));
        MyNotificationCenter.GetInstance().RemoveObserver("Pan_Turn",new EventListenerDelegate(Turn));
        MyNotificationCenter.GetInstance().RemoveObserver("OPEN_FIRE", new EventListenerDelegate(Cook));
        MyNotificationCenter.GetInstance().RemoveObserver("CLOSE_FIRE", new EventListenerDelegate(Idle));

    }

    // Update is called once per frame
    void Update() 
    {
        // Only the press state needs work each frame; the others run on animations and timed
        // callbacks.
        switch (state)
        {
            case State.press:

                UpdatePress();

                break;
        }
    }

    void UpdatePress()
    {
        if (Input.GetMouseButton(0))
        {
            // A hold over a UI element is ignored and adds no time.
            if (EventSystem.current.IsPointerOverGameObject())
            {
                Debug.Log("点到ui");
                return;
            }

            curPressTime += Time.deltaTime;
            curPressTime = curPressTime > pressTime ? pressTime : curPressTime;

            // Zooms in as the hold grows: progress 0 gives scale 1, half gives (5.4 - 0.7) / 5.4 ≈
            // 0.87, full gives 4 / 5.4 ≈ 0.74.
            Singleton<CameraScale>.Instance.SetDestScale((5.4f - (curPressTime / pressTime) * 1.4f) / 5.4f, 0f);

            // Scrubs the Press animation to the hold progress instead of playing it.
            bone.animation.GotoAndStopByProgress("Press", curPressTime / pressTime);

            if (curPressTime >= pressTime)
            {
                curPressTime = 0f;

                // In DragonBones a play count of 0 loops the animation.
                bone.animation.Play("Cook", 0);

                state = State.cook;

                // Deactivated first so the gesture posts no more Pan_Press before it is gone.
                objSender.SetActive(false);
                DestroyObject(objSender);

                Singleton<CameraScale>.Instance.RecoverScale();
                Singleton<Tips_Touch>.Instance.Close();

                MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Fry_NextPhase", gameObject));
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
        }
    }

    void Idle(NotifyEvent evt)
    {
        bone.animation.Play("Idle", 0);

        state = State.idle;
    }

    void Cook(NotifyEvent evt)
    {       
        bone.animation.Play("Cook", 0);

        state = State.cook;
    }

    void Move(NotifyEvent evt)
    {
        Debug.Log("翻锅音效");
        Singleton<AudioManager>.Instance.PlayEffect("翻锅", false);
        // Played once; its totalTime sets when the callback below runs.
        var animState = bone.animation.Play("Move", 1);

        state = State.move;

        Singleton<WaitToDoSomething>.Instance.DoThis(animState.totalTime, () => 
        {
            // The sender is the gesture object that posted Pan_Move.
            DestroyObject((GameObject)evt.Sender);

            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Fry_NextPhase", gameObject));

            bone.animation.Play("Cook", 0);

            state = State.cook;
        });
    }

    void Press(NotifyEvent evt)
    {
        objSender = (GameObject)evt.Sender;

        state = State.press;
    }

    void Turn(NotifyEvent evt)
    {
        Debug.Log("翻锅音效");
        Singleton<AudioManager>.Instance.PlayEffect("翻锅", false);
        var animState = bone.animation.Play("Turn", 1);

        state = State.turn;

        // Zooms to 0.8 over the length of the turn animation; RecoverScale in the callback undoes
        // it.
        Singleton<CameraScale>.Instance.SetDestScale(0.8f, animState.totalTime);

        Singleton<WaitToDoSomething>.Instance.DoThis(animState.totalTime, () => 
        {
            DestroyObject((GameObject)evt.Sender);

            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Fry_NextPhase", gameObject));

            bone.animation.Play("Cook", 0);

            state = State.cook;

            Singleton<CameraScale>.Instance.RecoverScale();
        });
    }

    enum State
    {
        idle,
        cook,
        move,
        press,
        turn
    }
}
