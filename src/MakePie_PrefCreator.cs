/*
 * A tappable source that hands out one ingredient per ready notification. listenEventType arms it:
 * the state becomes idle and a click hint is shown. A touch spawns prefObj at its position, sends
 * it toward objDest through MakePie_Item.MoveTo, and then disables the source. MAKE_PIE_START
 * disables it as well.
 */
using UnityEngine;

public class MakePie_PrefCreator : Common_Item {
    public string listenEventType;

    public GameObject prefObj;
    public GameObject objCheek;
    public GameObject objDest;

    void Awake()
    {
        MyNotificationCenter.GetInstance().RegisterObserver("MAKE_PIE_START", new EventListenerDelegate(Disable));
        MyNotificationCenter.GetInstance().RegisterObserver(listenEventType, new EventListenerDelegate(Ready));
    }

    void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver("MAKE_PIE_START", new EventListenerDelegate(Disable));
        MyNotificationCenter.GetInstance().RemoveObserver(listenEventType, new EventListenerDelegate(Ready));

    }

    // Use this for initialization
    void Start () {
        


    }

    public override void TouchDown()
    {
        base.TouchDown();
        

        GameObject obj = GameObject.Instantiate(prefObj);
        obj.transform.position = transform.position;
        // prefObj must carry a MakePie_Item component.
        obj.GetComponent<MakePie_Item>().MoveTo(objDest);
        state = State.disable;
        Singleton<Tips_Touch>.Instance.Close();
        

    }

    private void Disable(NotifyEvent evt)
    {
        state = State.disable;
    }

    private void Ready(NotifyEvent evt)
    {
        // Stores the current position in the inherited originPos each time the source is armed.
        originPos = transform.position;
        state = State.idle;
        Singleton<Tips_Touch>.Instance.ShowClick(transform.position);
    }
}
