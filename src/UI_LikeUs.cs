using UnityEngine;

public class UI_LikeUs : MonoBehaviour {
    AndroidJavaObject ajc;
	// Use this for initialization
    void Start()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        ajc = jc.GetStatic<AndroidJavaObject>("currentActivity");//获取当前的这个游戏对象，就是打开我们写的activity
    }

    public void LikeUs()
    {
        // Calls RateMe on the activity with an empty argument, then restores normal time speed.
        ajc.Call("RateMe", "");
        Time.timeScale = 1f;
    }

    public void DontLikeUs()
    {
        Time.timeScale = 1f;
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
