using UnityEngine;

/// <summary>
/// Receives Animator events from a child object and forwards them to the CutFood on its parent.
/// </summary>
public class CutFoodAnimatorControl : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void Appear()
    {
        transform.parent.GetComponent<CutFood>().Init();
    }

    private void Disappear()
    {
        transform.parent.GetComponent<CutFood>().FinishedCut();
    }

}
