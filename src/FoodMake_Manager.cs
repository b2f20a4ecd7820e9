using UnityEngine;

/// <summary>
/// Holds an event name plus the objects to close and open for it.
/// </summary>
public class FoodMake_Notify
{
    public string notifyName;
    public GameObject objClose;
    public GameObject objOpen;
}

/// <summary>
/// Has no behaviour of its own.
/// </summary>
public class FoodMake_Manager : MonoBehaviour {

    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	}
}
