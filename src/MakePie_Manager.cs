/*
 * Counts ingredients arriving at the pie and turns every second one into a pie. Start posts
 * MAKE_PIE_COMPLETED, which this same object handles by showing objCheek. AddFood posts
 * MAKE_PIE_ADD_MINCE on odd counts. On even counts it hides objCheek, spawns prefApplePie and
 * posts MAKE_PIE_START.
 */
using UnityEngine;

public class MakePie_Manager : MonoBehaviour {
    public GameObject objCheek;
    public GameObject prefApplePie;


    private int foodCount;
	void Awake () {
        MyNotificationCenter.GetInstance().RegisterObserver("MAKE_PIE_ADD_FOOD", new EventListenerDelegate(AddFood));
        MyNotificationCenter.GetInstance().RegisterObserver("MAKE_PIE_COMPLETED", new EventListenerDelegate(ShowCheek));
    }

    void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver("MAKE_PIE_ADD_FOOD", new EventListenerDelegate(AddFood));
        MyNotificationCenter.GetInstance().RemoveObserver("MAKE_PIE_COMPLETED", new EventListenerDelegate(ShowCheek));
    }

    // Use this for initialization
    void Start () {
        // This reaches ShowCheek because Awake registered it before Start runs.
        MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("MAKE_PIE_COMPLETED", gameObject));
	}

    private void ShowCheek(NotifyEvent evt)
    {
        objCheek.SetActive(true);
    }
    private void AddFood(NotifyEvent evt)
    {
        foodCount++;
        // For example, the first arrival posts MAKE_PIE_ADD_MINCE and the second spawns the pie.
        // The count is never reset, so a third and fourth arrival repeat the pattern.
        if (foodCount % 2 == 0)
        {
            objCheek.SetActive(false);
            GameObject.Instantiate(prefApplePie);
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("MAKE_PIE_START", gameObject));
        }
        else
        {
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("MAKE_PIE_ADD_MINCE", gameObject));
        }
    }
}
