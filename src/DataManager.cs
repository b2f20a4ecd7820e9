/*
 * The whole GameData is written in full as one JSON string under a single PlayerPrefs key by every
 * method that changes it. GetGameData returns the live object, so fields changed through it stay
 * in memory and reach PlayerPrefs only with the next saving call. Dishes are matched by name:
 * selecting a dish adds a phase-0 record the first time, and UpdateDishData replaces or appends by
 * that name.
 */
using System.Collections.Generic;
using UnityEngine;

public enum GameState
{
    onTitle,
    onGame,
    onGameFinished
}

/// <summary>
/// Needed for JsonUtility to write the elements of the dishes list.
/// </summary>
[System.Serializable]
public class Dish
{
    public string name;
    public int curPhase;
}

[System.Serializable]
public class GameData
{
    public string roleName;
    public string selectDishName;
    public GameState gameState;
    public int gold;
    public float makeTime;
    public float allTime;
    public List<Dish> dishes = new List<Dish>();
    public List<string> skyFoods = new List<string>();
}

/// <summary>
/// Keeps the game's data across scenes; it is loaded from PlayerPrefs as JSON on Awake and saved on
/// each change.
/// </summary>
public class DataManager : Singleton<DataManager>
{
    private const string KEY = "GameData";

    private GameData _gameData;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // With no saved key, play starts at zero gold, the onTitle state and no dishes.
        _gameData = PlayerPrefs.HasKey(KEY) ? JsonUtility.FromJson<GameData>(PlayerPrefs.GetString(KEY)) : new GameData();
    }

    void Save()
    {
        PlayerPrefs.SetString(KEY, JsonUtility.ToJson(_gameData));
        PlayerPrefs.Save();
    }

    public GameData GetGameData()
    {
        return _gameData;
    }

    /// <summary>
    /// Null for a dish never selected.
    /// </summary>
    public Dish GetDishData(string dishName)
    {
        return _gameData.dishes.Find(d => d.name == dishName);
    }

    public void UpdateDishData(Dish dish)
    {
        int index = _gameData.dishes.FindIndex(d => d.name == dish.name);
        if (index < 0)
        {
            _gameData.dishes.Add(dish);
        }
        else
        {
            _gameData.dishes[index] = dish;
        }
        Save();
    }

    public void SaveGameState(GameState gameState)
    {
        _gameData.gameState = gameState;
        Save();
    }

    public void SaveGold(int gold)
    {
        _gameData.gold = gold;
        Save();
    }

    public void SaveSelectDish(string dishName)
    {
        _gameData.selectDishName = dishName;
        // Only the first selection adds a record; selecting the dish again keeps its saved phase.
        if (GetDishData(dishName) == null)
        {
            _gameData.dishes.Add(new Dish { name = dishName, curPhase = 0 });
        }
        Save();
    }

    public void SaveSelectRole(string roleName)
    {
        _gameData.roleName = roleName;
        Save();
    }

    public void AddSkyFood(string foodName)
    {
        _gameData.skyFoods.Add(foodName);
        Save();
    }

    public void InitDish()
    {
        // Keeps every dish record and the selection, and only zeroes their progress.
        foreach (Dish dish in _gameData.dishes)
        {
            dish.curPhase = 0;
        }
        Save();
    }

    public void InitMakeTimeAndAllTime()
    {
        SaveMakeTime(0, 0);
    }

    public void SaveMakeTime(float makeTime, float allTime)
    {
        _gameData.makeTime = makeTime;
        // Both are running totals: callers pass the new sums, as SushiMakeTimer.RecordTime does.
        _gameData.allTime = allTime;
        Save();
    }
}
