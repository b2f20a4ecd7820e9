/*
 * Shows spNormal from Start and switches to spRoast when ROAST_FINISHED is posted. Registering in
 * Awake means the observer is in place before any Start runs.
 */
using UnityEngine;

public class Roast_PineappleBox : MonoBehaviour {
	public SpriteRenderer sr;
	public Sprite spNormal;
	public Sprite spRoast;
	// Use this for initialization
	void Awake(){
		MyNotificationCenter.GetInstance().RegisterObserver("ROAST_FINISHED",RoastFinished);
	}

	void Start() {
		sr.sprite = spNormal;
	}

	void OnDestroy(){
		MyNotificationCenter.GetInstance().RemoveObserver("ROAST_FINISHED",RoastFinished);
	}
	
	private void RoastFinished(NotifyEvent evt){
		sr.sprite = spRoast;
	}
}
