/*
 * A bowl the player drags to the blender to pour it. In idle, a press whose 2D raycast hits this
 * object's collider starts move, where the bowl follows the cursor and returns to originPos on
 * release. Touching a collider tagged 搅拌机 while moving starts Pour and the pour state, which
 * glides the bowl to pourPos at 10 units per second. When the Pour animation completes, the
 * COMPLETE listener added in Start destroys the bowl.
 */
using UnityEngine;
using DragonBones;

public class MincerBow : MonoBehaviour {
    public UnityArmatureComponent bowBone;
    public Vector2 pourPos = Vector2.zero;
    Vector2 originPos = Vector2.zero;
    private enum BowState
    {
        idle,
        move,
        pour,
        finished,
    }
    BowState bowState = BowState.idle;
    void Start () {
        originPos = transform.position;
        bowBone.AddEventListener(EventObject.COMPLETE, FinishedAnimation);
        Idle();
    }
	
	// Update is called once per frame
	void Update () {
        switch (bowState)
        {
            case BowState.idle:
                UpdateIdle();
                break;
            case BowState.move:
                UpdateMove();
                break;
            case BowState.pour:
                UpdatePour();
                break;
        }
    }

    void UpdateIdle()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray2d = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(ray2d.origin, ray2d.direction);
            if (hit)
            {
                // Only the first collider the ray reports counts, so a collider in front of the
                // bowl blocks the pick.
                if (hit.collider.gameObject == gameObject)
                {
                    Debug.Log("点中" + gameObject.name);
                    bowState = BowState.move;
                }
            }
        }
    }

    void UpdateMove()
    {
        transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (Input.GetMouseButtonUp(0))
        {
            transform.position = originPos;
            Idle();
        }
    }

    void UpdatePour()
    {
        Vector2 curPos = transform.position;
        Vector2 destPos = Vector2.MoveTowards(curPos, pourPos, Time.deltaTime * 10);
        transform.position = destPos;
    }

    void Idle()
    {
        bowBone.animation.Play("Idle", 1);
        bowState = BowState.idle;
    }

    void Pour()
    {
        bowBone.animation.Play("Pour", 1);
        bowState = BowState.pour;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Ignored outside move, so another trigger during pour does not restart the animation.
        if (bowState != BowState.move) return;
        switch (collision.tag){
            case "搅拌机":
                Pour();
                break;
        }
    }

    void FinishedAnimation(string type, EventObject eventObj)
    {
        switch (type)
        {
            case EventObject.COMPLETE:
                // Idle's completion reaches this handler too and is ignored by the name check.
                switch (eventObj.animationState.name)
                {
                    case "Pour":
                        DestroyObject(gameObject);
                        break;
                }
                break;
        }
    }
}
