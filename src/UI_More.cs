using UnityEngine;

public class UI_More : MonoBehaviour
{
    AndroidJavaObject ajc;
	// Use this for initialization
	void Start()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        ajc = jc.GetStatic<AndroidJavaObject>("currentActivity");//获取当前的这个游戏对象，就是打开我们写的activity
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void GoToApp(string packageName)
    {
        // packageName goes to the activity's RateUs as the second argument. Normal time speed is
        // restored afterwards.
        ajc.Call("RateUs", "", packageName);
        Time.timeScale = 1f;
    }

    public void Back()
    {
        Time.timeScale = 1f;
    }
}
