/*
 * Turns its GameObject on or off on two configurable notifications. Unity runs Awake only once the
 * object has been active, so the object must start active for either notification to reach it.
 */
using UnityEngine;

public class Plating_Line : MonoBehaviour
{
    public string showEventType;
    public string closeEventType;

    void Awake()
    {
        MyNotificationCenter.GetInstance().RegisterObserver(showEventType, Show);
        MyNotificationCenter.GetInstance().RegisterObserver(closeEventType, Close);
    }

    void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver(showEventType, Show);
        MyNotificationCenter.GetInstance().RemoveObserver(closeEventType, Close);
    }

    private void Show(NotifyEvent evt)
    {
        gameObject.SetActive(true);
    }

    private void Close(NotifyEvent evt)
    {
        gameObject.SetActive(false);
    }
}
