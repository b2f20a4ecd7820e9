/*
 * Keeps the selected dish's list of cutting prefabs and spawns them one after another. Start picks
 * the entry whose dishName matches the game data's selectDishName and instantiates its first
 * prefab. Each CUT_FOOD_FINISHED advances curCutPhase: it posts CUT_FOOD_DISAPPEAR and spawns the
 * next prefab one second later, or posts GAME_FINISHED after the last one.
 */
using UnityEngine;


[System.Serializable]
public class CutFoodPhaseData
{
    public string dishName;
    public GameObject[] prefObject;
}

public class CutFoodData : Singleton<CutFoodData> {

    public CutFoodPhaseData[] cutFoodPhaseData;

    private CutFoodPhaseData curFoodData;
    private int curCutPhase = 0;

    private GameObject objCurCutFood;

	// Use this for initialization
	void Awake () {

        

        MyNotificationCenter.GetInstance().RegisterObserver("CUT_FOOD_FINISHED", new EventListenerDelegate(NextCutPhase));
    }

    void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver("CUT_FOOD_FINISHED", new EventListenerDelegate(NextCutPhase));
    }

    void Start () {

        GameData gameData = Singleton<DataManager>.Instance.GetGameData();
        foreach (CutFoodPhaseData foodPD in cutFoodPhaseData)
        {
            // Only the first matching entry is used. If nothing matches, curFoodData stays null,
            // and IsTheLast and NextCutPhase both need a match.
            if(foodPD.dishName == gameData.selectDishName)
            {
                curFoodData = foodPD;
                objCurCutFood = GameObject.Instantiate(curFoodData.prefObject[curCutPhase]);
                break;
            }
        }
    }

    // Update is called once per frame
    void Update () {
		
	}

    /// <summary>
    /// True once the current index is at the last prefab or beyond. For example, with 3 prefabs,
    /// index 2 returns true.
    /// </summary>
    public bool IsTheLast()
    {
        if (curCutPhase >= curFoodData.prefObject.Length - 1)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 下一步切菜
    /// </summary>
    void NextCutPhase(NotifyEvent evt)
    {
        curCutPhase++;
        if (curCutPhase >= curFoodData.prefObject.Length)
        {
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("GAME_FINISHED", gameObject));
        }
        else
        {
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("CUT_FOOD_DISAPPEAR", gameObject));
            // The next prefab appears one second after the disappear notification has gone out.
            Singleton<WaitToDoSomething>.Instance.DoThis(1.0f, ()=> {
                objCurCutFood = GameObject.Instantiate(curFoodData.prefObject[curCutPhase]);
            });
        }
    }
}
