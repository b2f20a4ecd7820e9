using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 管理金币
/// </summary>
public class Gold_Manager : Singleton<Gold_Manager>
{
    public Text textGold;

    public string postNotifyEvent;

    int goldCount; // 数据可以修改

    // Start is called before the first frame update
    void Start()
    {
        RefreshGold();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void RefreshGold()
    {
        var gameData = Singleton<DataManager>.Instance.GetGameData();
        goldCount = gameData.gold;
        textGold.text = goldCount.ToString();
    }

    public void AddGold(int num)
    {
        Singleton<AudioManager>.Instance.PlayEffect("金币收到工具栏");
        goldCount += num;
        textGold.text = goldCount.ToString();

        Singleton<DataManager>.Instance.SaveGold(goldCount);

        MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(postNotifyEvent, gameObject));
    }

}
