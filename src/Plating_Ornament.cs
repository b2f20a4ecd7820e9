/*
 * A dish ornament with a random sprite that the player drags onto a slot. Pressing raises its
 * sorting order and posts touchDownEventType; releasing posts touchUpEventType. Released over
 * objHit, it enters wait and moves toward that object. On arrival it posts setupEventType, plays
 * the setup animation, destroys the slot object, disables its own collider and restores its order.
 * Released elsewhere, or if objHit is lost, it returns to its origin.
 */
using UnityEngine;

public class Plating_Ornament: Common_Item {
	public string touchDownEventType;
	public string touchUpEventType;
	public string setupEventType;
	
	public SpriteRenderer sr;
	public Animation animationSetup;
	public Sprite[] spOrnaments;
	private int originOrder;
	void Start () {
		originPos = transform.position;
		// With int bounds Random.Range excludes the upper one, so index lies in 0..Length-1.
		int index = Random.Range(0,spOrnaments.Length);
		sr.sprite = spOrnaments[index];
		originOrder = sr.sortingOrder;//用于复位
		//提示
		TouchUp();
		Singleton<Tips_Touch>.Instance.ShowClicksOnPos(new Vector2[]{transform.position},new Color(1f,0.45490196f,0.5921569f),gameObject.name);
	}

	public override void TouchDown (){
		base.TouchDown ();
		sr.sortingOrder = originOrder+2;
		//抛出摆碟子事件
		MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(touchDownEventType,this.gameObject));
		Singleton<AudioManager>.Instance.PlayEffect("按钮");
	}

	public override void TouchUp (){
		base.TouchUp ();
		//抛出碟子复位事件
		MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(touchUpEventType,this.gameObject));
	}

	public override void TouchUpOnHit (){
		sr.sortingOrder = originOrder;
		// Replaces the back state that TouchUp just set, so the item heads to objHit instead of
		// home.
		state = State.wait;
	}

	public override void UpdateWait (){
		// If OnHitExit has cleared objHit while the item was moving, it returns home instead.
		if(objHit ==null){
			state = State.back;
		}else{
			Vector2 curPos = transform.position;
			Vector2 destPos = objHit.transform.position;
			transform.position = Vector2.MoveTowards(curPos,destPos,Time.deltaTime * 5);
			//到达位置后播放放下碟子动画
			if((curPos - destPos).magnitude <= 0.01f){
				Singleton<Tips_Touch>.Instance.CloseOneTip(this.gameObject.name);
				Debug.Log("摆好"+this.gameObject.name);
				//通知菜池盘子摆好
				MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(setupEventType,this.gameObject));
				// UpdateState ignores other, so the item stays put after setup.
				state = State.other;
				animationSetup.Play();
				DestroyObject(objHit);
				MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(touchUpEventType,this.gameObject));
				objTouch.GetComponent<Collider2D>().enabled = false;

				//恢复order
				sr.sortingOrder = originOrder;
				Singleton<AudioManager>.Instance.PlayEffect("摆1");
			}
		}
	}
}
