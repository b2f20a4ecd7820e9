/*
 * The customer role, switched by notifications between taking an order and waiting to eat.
 * Wait_Order shows objIcon so that a touch opens the menu; Wait_Eat shows an ad, hides the icon
 * and disables the touch collider.
 */
using UnityEngine;

public class Restaurant_Role : Common_Item
{
    /// <summary>
    /// True from Wait_Eat until the next Wait_Order; decides whether TouchDown opens the menu.
    /// </summary>
    bool waitToEat;
    public GameObject objIcon;
    // Use this for initialization
    void Awake()
    {
        MyNotificationCenter.GetInstance().RegisterObserver("Wait_Order", new EventListenerDelegate(Wait_Order));
        MyNotificationCenter.GetInstance().RegisterObserver("Wait_Eat", new EventListenerDelegate(Wait_Eat));
    }

    void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver("Wait_Order", new EventListenerDelegate(Wait_Order));
        MyNotificationCenter.GetInstance().RemoveObserver("Wait_Eat", new EventListenerDelegate(Wait_Eat));
    }

    // Use this for initialization
    void Start()
    {

    }

    void Wait_Order(NotifyEvent evt)
    {
        waitToEat = false;
        originPos = transform.position;
        state = State.idle;
        objIcon.SetActive(true);
    }

    void Wait_Eat(NotifyEvent evt)
    {
        Singleton<UI_ShowAd>.Instance.LoadNShow(false);

        waitToEat = true;
        originPos = transform.position;
        state = State.idle;
        objIcon.SetActive(false);
        objTouch.GetComponent<Collider2D>().enabled = false;
    }

    public override void TouchDown()
    {
        // The state becomes wait even while waiting to eat, where the touch does nothing else.
        state = State.wait;
        if (!waitToEat)
        {
            objIcon.SetActive(false);
            Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Show_Menu", gameObject));

            Singleton<AudioManager>.Instance.PlayEffect("菜单", false);
            // Disabling the collider keeps further taps from posting Show_Menu again.
            objTouch.GetComponent<Collider2D>().enabled = false;
        }
    }
}
