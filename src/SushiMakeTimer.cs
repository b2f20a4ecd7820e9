using UnityEngine;

/// <summary>
/// Times one cooking step in scaled time; RecordTime adds it and the step's allowed time to GameData.
/// </summary>
public class SushiMakeTimer : Singleton<SushiMakeTimer>
{
    /// <summary>
    /// Seconds this step should take.
    /// </summary>
    public float allTime = 20;

    private float _curTime;
    private bool _isRunning;

    void Update()
    {
        if (_isRunning)
        {
            _curTime += Time.deltaTime;
        }
    }

    public void StartTimer()
    {
        _curTime = 0;
        _isRunning = true;
    }

    public void StopTimer()
    {
        _isRunning = false;
    }

    public void RecordTime()
    {
        GameData gameData = Singleton<DataManager>.Instance.GetGameData();
        Singleton<DataManager>.Instance.SaveMakeTime(gameData.makeTime + _curTime, gameData.allTime + allTime);
    }
}
