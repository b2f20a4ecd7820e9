/*
 * Contact panel buttons that call Java methods on the current Android activity and set
 * Time.timeScale back to 1.
 */
using UnityEngine;

public class UI_ContactUs : MonoBehaviour {
    AndroidJavaObject ajc;
	// Use this for initialization
	void Start () 
    {
        // ajc is set only here, so the send methods need Start to have run on an Android player.
        AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        ajc = jc.GetStatic<AndroidJavaObject>("currentActivity");//获取当前的这个游戏对象，就是打开我们写的activity
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SendEmail()//这个函数以后 ，event里面的直接拖，选择这个函数就行了
    {
        ajc.Call("SendEmail", new string[] 
        {
            "support@mail.example"
        });
        // Every button on this panel, Back included, restores normal time flow.
        Time.timeScale = 1f;
    }

    public void Back()
    {
        Time.timeScale = 1f;
    }

    public void SendQQ()
    {
        ajc.Call("SendQQMsg", new string[] 
        {
            "100000001"
        });
        Time.timeScale = 1f;
    }

}
