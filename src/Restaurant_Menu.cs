/*
 * Handles menu button clicks: a first-page dish is saved and ends the game, while a second-page
 * choice only opens a dialog.
 */
using UnityEngine;

public class Restaurant_Menu : Singleton<Restaurant_Menu> 
{
    [SerializeField]
    GameObject _goPageTwo;
    // Use this for initialization
    void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// 点击菜单按钮时
    /// </summary>
    /// <param name="dishName"></param>
    public void SelectDish(string dishName)
    {
        Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
        // The choice is saved before GAME_FINISHED is posted, so handlers of that event can
        // already find it in DataManager.
        Singleton<DataManager>.Instance.SaveSelectDish(dishName);
        MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("GAME_FINISHED", gameObject));
    }

    public void Page2SelectDish(string dishName)
    {
        Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
        Debug.Log("选择了第二页的" + dishName);
        // The dish name is only logged; nothing is saved or posted.
        _goPageTwo.SetActive(true);
    }

    public void ClosePageTwoDialog()
    {
        _goPageTwo.SetActive(false);
    }
}
