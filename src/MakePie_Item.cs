/*
 * Moves a spawned pie ingredient to the target given by MoveTo and reports its arrival once.
 * Update moves it toward the target at 15 world units per second. On arrival it snaps into place,
 * plays a sound and posts MAKE_PIE_ADD_FOOD. MAKE_PIE_START destroys it.
 */
using UnityEngine;

public class MakePie_Item : MonoBehaviour {

    private GameObject objDest;
    private bool onDest;

    void Awake()
    {
        MyNotificationCenter.GetInstance().RegisterObserver("MAKE_PIE_START", new EventListenerDelegate(Destroy));
    }

    void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver("MAKE_PIE_START", new EventListenerDelegate(Destroy));
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (!onDest)
        {
            if (objDest != null)
            {
                
                Vector2 curPos = transform.position;
                Vector2 destPos = objDest.transform.position;
                transform.position = Vector2.MoveTowards(curPos, destPos, Time.deltaTime * 15);
                // The distance is measured from the position before this frame's move, so arrival
                // registers one frame after the item reaches the target. onDest then blocks
                // further posts until MoveTo is called again.
                if((curPos - destPos).magnitude <= 0.01f)
                {
                    transform.position = destPos;
                    onDest = true;
                    Singleton<AudioManager>.Instance.PlayEffect("摆1");
                    MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("MAKE_PIE_ADD_FOOD", gameObject));
                }
                
            }
        }
        
	}

    private void Destroy(NotifyEvent evt)
    {
        DestroyObject(gameObject);
    }

    public void MoveTo(GameObject obj)
    {
        objDest = obj;
        onDest = false;
    }
}
