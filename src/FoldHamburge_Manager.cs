/*
 * Keeps an ordered list of piece-and-slot pairs and an index for the step being played. Awake
 * scatters the pieces over listPoses, and Start posts the first SIGN_FOOD. IsRight checks a piece
 * against the current pair only. NextFood advances the index, then posts SIGN_FOOD for the next
 * step or GAME_FINISHED after the last one.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class FoldHamburgeData
{
    public GameObject objMain;
    public GameObject objSet;
}

public class FoldHamburge_Manager : Singleton<FoldHamburge_Manager> {
    public FoldHamburgeData[] objFoods;
    public List<Vector2> listPoses;
    private int index = 0;

	/// <summary>
	/// Each chosen position is removed, so no two pieces share one, and listPoses needs at least as
	/// many entries as objFoods. With three of each, the picks come from 3, then 2, then 1
	/// remaining positions.
	/// </summary>
	void Awake () {
        MyNotificationCenter.GetInstance().RegisterObserver("TOUCH_HAMBURGE_FOOD", IsSign);
        
        // 随机摆放汉堡
        for (int i = 0; i < objFoods.Length; i++)
        {
            // 取出随机位置
            int rand = Random.Range(0, listPoses.Count);
            // 设置汉堡位置
            objFoods[i].objMain.transform.position = listPoses[rand];
            // 删除取出位置
            listPoses.RemoveAt(rand);
        }
    }

    void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver("TOUCH_HAMBURGE_FOOD", IsSign);
    }
    
    void Start () {
        MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("SIGN_FOOD", gameObject));
    }
	
	void Update () {
	}

    private void IsSign(NotifyEvent evt)
    {
        if ((GameObject)evt.Sender == objFoods[index].objMain)
        {
            Singleton<Tips_Touch>.Instance.ShowClick(objFoods[index].objSet.transform.position);
        }
    }

    /// <summary>
    /// 判断要摆的汉堡对不对
    /// </summary>
    public GameObject IsRight(GameObject obj)
    {
        if (obj == objFoods[index].objMain)
        {
            return objFoods[index].objSet;
        }
        return null;
    }

    public void NextFood()
    {
        index++;
        if (index >= objFoods.Length)
        {
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("GAME_FINISHED", gameObject));
        }
        else
        {
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("SIGN_FOOD", gameObject));
        }
    }

}
