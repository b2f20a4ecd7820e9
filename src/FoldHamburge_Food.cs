/*
 * A stacking piece that can only be dropped on the slot FoldHamburge_Manager pairs with it for the
 * current step. On each SIGN_FOOD every piece asks the manager, and only the current one sets
 * isSign and shows a tap hint. Collision callbacks keep objHit only when the collider is that
 * slot. In the wait state, UpdateWait slides the piece onto the slot and then calls NextFood,
 * which posts the next SIGN_FOOD. Sorting order goes up by 2 while the piece is held, by 1 after
 * release, and back to the original when it is idle or placed.
 */
using UnityEngine;

public class FoldHamburge_Food : Common_Item {
    private bool isSign = false;
    private int originOrder;
	void Awake() {
        MyNotificationCenter.GetInstance().RegisterObserver("SIGN_FOOD", IsMyself);
	}

    void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver("SIGN_FOOD", IsMyself);
    }

    void Start () {
        originPos = transform.position;

        state = State.idle;
        originOrder = GetComponent<SpriteRenderer>().sortingOrder;
	}

    /// <summary>
    /// 判断是否是自己该摆的汉堡
    /// </summary>
    private void IsMyself(NotifyEvent evt)
    {
        // A non-null slot means this object is the manager's current piece.
        if (Singleton<FoldHamburge_Manager>.Instance.IsRight(gameObject) != null)
        {
            isSign = true;
            Singleton<Tips_Touch>.Instance.ShowClick(transform.position);
        }
    }

    public override void OnHitEnter(Collider2D collision)
    {
        GameObject objSet = Singleton<FoldHamburge_Manager>.Instance.IsRight(gameObject);
        if (collision.gameObject == objSet) objHit = objSet;
    }

    public override void OnHitExit(Collider2D collision)
    {
        if (collision.gameObject == objHit) objHit = null;
    }

    public override void TouchDown()
    {
        base.TouchDown();
        GetComponent<SpriteRenderer>().sortingOrder = originOrder + 2;
        if (isSign)
        {
            Singleton<Tips_Touch>.Instance.Close();
            // Lets the manager show a hint at the target slot while this piece is held.
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("TOUCH_HAMBURGE_FOOD", gameObject));
        }
    }

    public override void TouchUpOnHit()
    {
        state = State.wait;
        AudioManager.Instance.PlayEffect("叠汉堡", false);
        GetComponent<SpriteRenderer>().sortingOrder = originOrder + 1;
        if (isSign)
        {
            Singleton<Tips_Touch>.Instance.Close();
        }
    }

    public override void TouchUp()
    {
        base.TouchUp();
        GetComponent<SpriteRenderer>().sortingOrder = originOrder +1;
        if (isSign)
        {
            Singleton<Tips_Touch>.Instance.ShowClick(originPos);
        }
    }

    public override void Idle()
    {
        base.Idle();
        GetComponent<SpriteRenderer>().sortingOrder = originOrder;
    }

    public override void UpdateWait()
    {
        Vector2 curPos=transform.position;
        Vector2 destPos=objHit.transform.position;
        transform.position = Vector2.MoveTowards(curPos, destPos, Time.deltaTime * 5);
        // The distance uses the position from before this frame's move, so the snap happens on the
        // frame after the piece comes within 0.01 units.
        if ((curPos - destPos).magnitude <= 0.01f)
        {
            isSign = false;
            transform.position = objHit.transform.position;
            GetComponent<SpriteRenderer>().sortingOrder = originOrder;
            Singleton<FoldHamburge_Manager>.Instance.NextFood();
            objTouch.GetComponent<Collider2D>().enabled = false;
            state = State.disable;
        }
    }

}
