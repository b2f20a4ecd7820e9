/*
 * Runs the sauce steps in phaseData order. index starts at -1, so the NextSoy call in Awake lands
 * on phase 0 and spawns its sauce object with a tap hint 2 units above it. Each ADD_SOY plays the
 * phase animation once and listens for its completion. The completion handler unregisters itself
 * and calls NextSoy, which destroys the current sauce and spawns the next one. Past the last
 * phase, NextSoy instead loops Idle, posts ADD_SOY_COMPLETED and deactivates the object.
 */
using UnityEngine;
using DragonBones;

[System.Serializable]
public class AddSoyPhaseData{
    public GameObject prefSoy;
    public string animationName;
}

public class FoodMake_AddSoy : Singleton<FoodMake_AddSoy>
{
    /// <summary>
    /// 骨骼组件
    /// </summary>
    public UnityArmatureComponent bone;
    public AddSoyPhaseData[] phaseData;
    private GameObject objSoy;
    private int index = -1;

    void Awake()
    { 
        NextSoy();
        MyNotificationCenter.GetInstance().RegisterObserver("ADD_SOY", AddSoy);
    }

    void Start()
    {
        Singleton<SushiMakeTimer>.Instance.StartTimer();
        Singleton<SceneLoader>.Instance.ShowScene();
    }

    void OnDestroy()
    { 
        MyNotificationCenter.GetInstance().RemoveObserver("ADD_SOY", AddSoy);
    }

    public void AddSoy(NotifyEvent evt)
    { 
        AddSoyPhaseData curPhaseData = phaseData[index];
        // 播放动画
        bone.animation.Play(curPhaseData.animationName, 1);
        // 设置监听函数
        bone.AddEventListener(EventObject.COMPLETE, FinishedAnimation);
        // 关闭提示
        Singleton<Tips_Touch>.Instance.Close();
    }

    void NextSoy()
    {
        index++;
        if(objSoy != null)
        {
            DestroyObject(objSoy);
        }
        if (index >= phaseData.Length)
        {
            // 所有酱汁都加完了
            Debug.Log("酱料全部加完");
            bone.animation.Play("Idle", 0);
            // 通知所有酱倒完了
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("ADD_SOY_COMPLETED", gameObject));
            gameObject.SetActive(false);
        }
        else
        {
            AddSoyPhaseData curPhaseData = phaseData[index];
            objSoy= Instantiate(curPhaseData.prefSoy);
            Singleton<Tips_Touch>.Instance.ShowClick(objSoy.transform.position + new Vector3(0, 2, 0));
        }
    }

    void FinishedAnimation(string type, EventObject eventObject)
    {
        switch (type)
        {
            case EventObject.COMPLETE:
                // Removed before moving on, so the listener added by the next AddSoy is not
                // stacked on top of this one.
                bone.RemoveEventListener(EventObject.COMPLETE, FinishedAnimation);
                NextSoy();
                break;
        }
    }
}
