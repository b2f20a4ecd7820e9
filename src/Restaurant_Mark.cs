/*
 * Scores the finished dish and pays out coins. On Food_Mark it rates makeTime against allTime and
 * sets how many coins to give; on Give_Gold it spawns those coins in a row; each Get_Gold counts
 * one coin off, and the last one plays the dish animation on the scene's GameEnd object. Food_Mark
 * has to come before Give_Gold, since goldCount starts at zero.
 */
using UnityEngine;

public class Restaurant_Mark : MonoBehaviour
{
    public GameObject prefGold;
    public Vector2 goldPos;

    private GameEnd _gameEnd;
    int goldCount;

    // Use this for initialization
    void Awake()
    {
        MyNotificationCenter.GetInstance().RegisterObserver("Food_Mark", new EventListenerDelegate(Mark));
        MyNotificationCenter.GetInstance().RegisterObserver("Give_Gold", new EventListenerDelegate(GiveGold));
        MyNotificationCenter.GetInstance().RegisterObserver("Get_Gold", new EventListenerDelegate(GetGold));
    }

    void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver("Food_Mark", new EventListenerDelegate(Mark));
        MyNotificationCenter.GetInstance().RemoveObserver("Give_Gold", new EventListenerDelegate(GiveGold));
        MyNotificationCenter.GetInstance().RemoveObserver("Get_Gold", new EventListenerDelegate(GetGold));
    }

    // Use this for initialization
    void Start()
    {
        // Found by the name GameEnd, so the scene needs an active object with that name and a
        // GameEnd component.
        _gameEnd = GameObject.Find("GameEnd").GetComponent<GameEnd>();
    }

    void GiveGold(NotifyEvent evt)
    {
        Singleton<AudioManager>.Instance.PlayEffect("金币出现", false);
        for (int i = 0; i < goldCount; i++)
        {
            GameObject objGold = Instantiate(prefGold);
            // Coins sit one world unit apart to the right of goldPos, e.g. three coins at x, x + 1
            // and x + 2.
            objGold.transform.position = goldPos + new Vector2(i, 0);
        }
    }

    void GetGold(NotifyEvent evt)
    {
        // goldCount also serves as the number of coins not yet collected.
        goldCount--;
        if (goldCount <= 0)
        {
            Debug.Log("播放笑声音效");
            GameData curData = Singleton<DataManager>.Instance.GetGameData();
            
            Debug.Log("当前的菜式======" + curData.selectDishName);
            _gameEnd.PlayDishAnim(curData.selectDishName);
        }
    }

    void Mark(NotifyEvent evt)
    {
        var curData = Singleton<DataManager>.Instance.GetGameData();
        // Lower is better: 30 of 50 gives 0.6, three coins and Mark_Nice; 45 of 50 gives 0.9 and
        // two coins; 50 or more gives one coin and Mark_Bad.
        float score = curData.makeTime / curData.allTime;
        if (score < 0.8f)
        {
            goldCount = 3;
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Mark_Nice", gameObject));
        }
        else if (score < 1f)
        {
            goldCount = 2;
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Mark_Nice", gameObject));
        }
        else
        {
            goldCount = 1;
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Mark_Bad", gameObject));
        }
    }
}
