/*
 * Plays the seal animation twice in a row, then hides the seal sprite and shakes the cheek, then
 * slides the cheek left and destroys its object. Each step is chained through WaitToDoSomething
 * delays. LIGHT_ICON is posted at the end of Start right away, before any delayed step runs.
 */
using UnityEngine;

public class IronCheek_Seal: MonoBehaviour {

	public SpriteRenderer sr;
	public Animation animationSeal;
	public Animation animationCheek;

	private State state;
	// Use this for initialization
	void Start () {
		animationSeal.Play(); 
		Singleton<WaitToDoSomething>.Instance.DoThis(animationSeal.clip.length,()=>{
			animationSeal.Play();
			Singleton<WaitToDoSomething>.Instance.DoThis(animationSeal.clip.length,()=>{
				//动画
				sr.enabled = false;
				animationCheek.Play("抖动");
				// This wait is timed by the seal clip's length, not the cheek clip's.
				Singleton<WaitToDoSomething>.Instance.DoThis(animationSeal.clip.length,()=>{
					animationCheek.Play("左移");
					Singleton<WaitToDoSomething>.Instance.DoThis(animationCheek.clip.length,()=>{
						DestroyObject(animationCheek.gameObject);
					});
				});
			});
		});

	MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("LIGHT_ICON",this.gameObject));	
	}
	
	void Update () {

	}

	private enum State{
		idle,
		show,
		remove
	}
}
