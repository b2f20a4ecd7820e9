/*
 * A tray pushed up by dragging. Each frame, the upward part of the pointer's movement is added to
 * curMoveDis and to the tray's height, which is capped at originPos.y + maxMoveDis. When
 * curMoveDis reaches maxMoveDis, the tray posts SETUP_PINEAPPLE, enters wait and disables its
 * collider.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Roast_Dish : Common_Item {

	public float maxMoveDis;
	private Vector2 startPos;
	private float curMoveDis;
	// Use this for initialization
	void Start () {
		originPos = transform.position;
		state = State.idle;
		Singleton<Tips_Touch>.Instance.Show(objTouch.transform.position,MoveType.up);   
	}

	public override void TouchDown (){
		base.TouchDown ();
		startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}

	public override void UpdateTouch (){
		Vector2 newPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		Vector2 moveDir = newPos -startPos;
		Vector2 curPos = transform.position;
		if(moveDir.y > 0){//往上
			// curMoveDis is not reset on release, so several short drags add up. For example, with
			// maxMoveDis 2, two drags of 1 unit each complete it.
			curMoveDis += Mathf.Abs(moveDir.y);
			curPos.y += Mathf.Abs(moveDir.y);
			curPos.y = curPos.y > originPos.y + maxMoveDis ? originPos.y + maxMoveDis : curPos.y;
			transform.position = curPos;
			if(curMoveDis >= maxMoveDis){
				Debug.Log("放好");
				Singleton<Tips_Touch>.Instance.Close();
				Singleton<AudioManager>.Instance.PlayEffect("摆1");
				//通知放好菠萝蜜
				MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("SETUP_PINEAPPLE",this.gameObject));

				state = State.wait;
				objTouch.GetComponent<Collider2D>().enabled = false;
			}
			
		}
		// Resetting startPos each frame makes moveDir the per-frame delta, not the total since
		// TouchDown.
		startPos = newPos;
		if(Input.GetMouseButtonUp(0)){
			// Release goes straight to idle, so the tray stays where it was pushed instead of
			// returning.
			state = State.idle;
		}
	}
}
