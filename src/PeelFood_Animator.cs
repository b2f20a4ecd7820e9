/*
 * Appear shows a finger hint at this object's position, and Disappear asks the parent's PeelFood
 * to destroy itself.
 */
using UnityEngine;

public class PeelFood_Animator : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}

    private void Appear()
    {
        Singleton<Tips_Touch>.Instance.ShowFinger(transform.position);
    }
    private void Disappear()
    {
        transform.parent.GetComponent<PeelFood>().FinishedCut();
    }
}
