/*
 * Tracks a plate of food pieces as they are eaten: Enter_Mouth hides the current piece, and
 * Eat_Over counts it off and activates the next controller in objControllers.
 */
using UnityEngine;

public class Restaurant_Food : MonoBehaviour
{
    public GameObject[] objFoods;
    public GameObject[] objControllers;

    /// <summary>
    /// Pieces not yet eaten, set from objFoods.Length in Start.
    /// </summary>
    int count;
    /// <summary>
    /// Index of the current piece in objFoods and of the current controller in objControllers.
    /// </summary>
    int controlIndex;

    // Use this for initialization
    void Awake()
    {
        MyNotificationCenter.GetInstance().RegisterObserver("Eat_Over", new EventListenerDelegate(EatOver));
        MyNotificationCenter.GetInstance().RegisterObserver("Enter_Mouth", new EventListenerDelegate(EnterMouth));
    }

    void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver("Eat_Over", new EventListenerDelegate(EatOver));
        MyNotificationCenter.GetInstance().RemoveObserver("Enter_Mouth", new EventListenerDelegate(EnterMouth));
    }

    // Use this for initialization
    void Start()
    {
        count = objFoods.Length;
    }

    void EnterMouth(NotifyEvent evt)
    {
        objFoods[controlIndex].SetActive(false);
    }

    void EatOver(NotifyEvent evt)
    {
        count--;
        controlIndex++;
        // After the last piece controlIndex passes the end of objControllers, so no controller is
        // activated.
        if (controlIndex < objControllers.Length)
        {
            objControllers[controlIndex].SetActive(true);
        }
        Debug.Log(count);
        // Once every piece is eaten, the food is marked, the coins are given and this plate removed.
        if (count <= 0)
        {
            // Restaurant_Mark sets goldCount on Food_Mark and spawns that many coins on Give_Gold,
            // so this order matters.
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Food_Mark", gameObject));
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Give_Gold", gameObject));
            DestroyObject(gameObject);
        }
    }
}
