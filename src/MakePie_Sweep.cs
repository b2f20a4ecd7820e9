/*
 * Brushes a layer onto the pie over stepNames.Length touches, fading in the mesh renderer's alpha
 * step by step. MAKE_PIE_PRESSED shows the brush and a finger hint. Each TouchDown plays the next
 * brush animation and sets that step's alpha target, and UpdateWait raises the alpha until it
 * reaches the target. After the last step it posts LIGHT_ICON and destroys the parent one second
 * later.
 */
using UnityEngine;
using DragonBones;

public class MakePie_Sweep : Common_Item
{
    public UnityArmatureComponent boneBrush;
    public UnityArmatureComponent bonePie;
    public MeshRenderer mr;
    public string[] stepNames;

    private float curAlpha = 0.0f;
    private float destAlpha = 0.0f;
    private float alphaSpeed = 0.0f;
    private bool showSoy = false;
    private int index = 0;

    void Awake()
    {
        MyNotificationCenter.GetInstance().RegisterObserver("MAKE_PIE_PRESSED", new EventListenerDelegate(Sweep));


    }
    void Start()
    {
        // The slot named after the renderer gets a fixed display controller name and display index
        // 0. The material starts fully transparent.
        bonePie.armature.GetSlot(mr.name).displayController = "不受控制";
        bonePie.armature.GetSlot(mr.name).displayIndex = 0;
        mr.material.color = new Color(1, 1, 1, 0);
        boneBrush.gameObject.SetActive(false);

        originPos = transform.position;

    }

    void OnDestroy()
    {

        MyNotificationCenter.GetInstance().RemoveObserver("MAKE_PIE_PRESSED", new EventListenerDelegate(Sweep));

    }

    private void Sweep(NotifyEvent evt)
    {
        boneBrush.gameObject.SetActive(true);
        Singleton<Tips_Touch>.Instance.ShowFinger(bonePie.transform.position);
        state = State.idle;

    }

    public override void UpdateWait()
    {
        Color color = mr.material.color;
        // Alpha rises by alphaSpeed per second and is capped at destAlpha.
        color.a += alphaSpeed * Time.deltaTime;

        color.a = color.a >= destAlpha ? destAlpha : color.a;
        mr.material.color = color;

        // Reaching the target ends the step. index advances and the item waits for the next touch,
        // or it is disabled after the last step.
        if (color.a >= destAlpha)
        {
            index++;
            state = State.idle;
            
            if (index >= stepNames.Length)
            {
                Singleton<AudioManager>.Instance.PlayEffect("闪亮1");
                Singleton<WaitToDoSomething>.Instance.DoThis(1.0f, () => {
                    MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("LIGHT_ICON", gameObject));
                    DestroyObject(transform.parent.gameObject);
                });
                state = State.disable;
            }
            else
            {
                Singleton<Tips_Touch>.Instance.ShowFinger(bonePie.transform.position);
            }

        }
    }

    public override void TouchDown()
    {
        base.TouchDown();
        DragonBones.AnimationState animState = boneBrush.animation.Play(stepNames[index], 1);
        
        // Each step adds 1/n of full alpha over the length of its animation. For example, with 4
        // steps and a 2-second animation, the first step targets 0.25 at 0.125 per second and gets
        // there in 2 seconds.
        destAlpha = 1.0f / stepNames.Length * (index + 1);
        alphaSpeed = 1.0f / stepNames.Length / animState.totalTime;

        state = State.wait;

        Singleton<Tips_Touch>.Instance.Close();
    }
}
