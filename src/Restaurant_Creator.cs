/*
 * Sets up the restaurant scene from the saved GameData. It spawns the first role prefab whose
 * roleName matches, then either posts Wait_Order so the role takes an order or, after a finished
 * game, spawns the chosen dish and posts Wait_Eat. FoodData and RoleData each pair a name with the
 * prefab to spawn.
 */
using UnityEngine;
using System;

[System.Serializable]
public class FoodData
{
    public string dishName;
    public GameObject prefObj;
}

[System.Serializable]
public class RoleData
{
    public string roleName;
    public GameObject prefObj;
}

public class Restaurant_Creator : MonoBehaviour
{
    public FoodData[] foodData;
    public RoleData[] roleData;
    // Use this for initialization
    void Start()
    {
        GameData curGameData = Singleton<DataManager>.Instance.GetGameData();

        for (int i = 0; i < roleData.Length; i++)
        {
            if (roleData[i].roleName == curGameData.roleName)
            {
                Instantiate(roleData[i].prefObj);
                break;
            }
        }

        switch (curGameData.gameState)
        {
            // Title and in-game states both start with ordering; any other state posts nothing.
            case GameState.onTitle:
            case GameState.onGame:
                MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Wait_Order", gameObject));
                break;
            case GameState.onGameFinished:
                for (int i = 0; i < foodData.Length; i++)
                {
                    if (foodData[i].dishName == curGameData.selectDishName)
                    {
                        Instantiate(foodData[i].prefObj);
                        MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Wait_Eat", gameObject));
                        break;
                    }
                }
                // GameUI is hidden in the finished state even when no dish name matches.
                Singleton<GameUI>.Instance.gameObject.SetActive(false);
                break;
        }

        // ShowScene runs for every state, after the scene content is spawned.
        Singleton<SceneLoader>.Instance.ShowScene();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
