/*
 * An item that shows a click hint two units above itself and, when released on a hit object, snaps
 * onto it, posts touchUpOnHitNotifyEvent and, if destroyOnPost is set, destroys itself.
 */
using UnityEngine;

public class Soy_Item : Common_Item 
{
    public string touchUpOnHitNotifyEvent;
    public Vector2 offset;

    public bool destroyOnPost;

    // Use this for initialization
    void Start () 
    {
        originPos = transform.position;

        state = State.idle;

        Singleton<Tips_Touch>.Instance.ShowClick(transform.position + new Vector3(0,2,0));
    }

    public override void TouchUpOnHit()
    {
        // Placed at the hit object's position plus offset; z becomes 0.
        transform.position = (Vector2)objHit.transform.position + offset;

        Singleton<Tips_Touch>.Instance.Close();

        MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(touchUpOnHitNotifyEvent, gameObject));

        state = State.wait;

        if (destroyOnPost)
        {
            // Destroyed only after posting, so receivers still get this gameObject as the sender.
            DestroyObject(gameObject);
        }
    }
}
