/*
 * Walks the player through a list of gesture phases, each with a direction, a required length, a
 * tip position and an event to post. While the object is touched, UpdateTouch adds this frame's
 * movement in the phase's direction to curLength. When curLength reaches the phase length, it
 * posts that phase's event, waits one second in wait, then shows the next tip and returns to idle.
 * After the last phase it posts finishedNotifyEventType a second later and stays in wait. If
 * moveEvent is set, it is posted on every touched frame.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
[System.Serializable]
public class TouchPhaseData{
	public MoveType type;
	public float length;
	public string notifyEventType;
	public Vector2 touchPos;
}
public class Roast_Touch : Common_Item {
	
	public TouchPhaseData[] touchPhaseData;
	public string moveEvent;
	public string finishedNotifyEventType;
	private int index;
	private float curLength;
	private Vector2 startPos = Vector2.zero;
	// Use this for initialization
	void Start () {
		originPos = transform.position;
		state = State.idle;
		// touchPhaseData needs at least one entry, since index 0 is read here.
		Singleton<Tips_Touch>.Instance.Show(touchPhaseData[index].touchPos,touchPhaseData[index].type);   
	}

	public float GetProgress(){
		TouchPhaseData data = touchPhaseData[index];
		// Returns the fraction of the current phase that is done; for example, 1.5 of a length of
		// 3 gives 0.5.
		return curLength/data.length;
	}
	
	/// <summary>
	/// Sets the same state as base.TouchDown would, and also records startPos for the first delta.
	/// </summary>
	public override void TouchDown (){
		startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		state = State.touch;
	}

	public override void UpdateTouch (){
		Vector2 newPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		Vector2 moveDir = newPos -startPos;
		TouchPhaseData data = touchPhaseData[index];
		switch(data.type){
			case MoveType.up:
				if(moveDir.y > 0){//往上
					curLength += Mathf.Abs(moveDir.y);
				}
				break;
			case MoveType.down:
				if(moveDir.y < 0){//往下
					curLength += Mathf.Abs(moveDir.y);
				}
				break;
			case MoveType.left:
				// left, right and rotateLeft add no length.
				break;
			case MoveType.right:
				break;
			case MoveType.rotateRight:
					// Angles around the object's position come from acos and are signed by y,
					// giving values in (-π, π]. For example, a start at 90° and a touch at 60° add
					// π/6 ≈ 0.52.
					Vector2 startDir = startPos - (Vector2)transform.position;
					Vector2 touchDir = newPos - (Vector2)transform.position;
					float startAngle = Mathf.Acos(startDir.x/startDir.magnitude);
					startAngle = startDir.y <0 ? -startAngle : startAngle;
					float touchAngle = Mathf.Acos(touchDir.x/touchDir.magnitude);
					touchAngle = touchDir.y <0 ? -touchAngle : touchAngle;
					// Only clockwise motion within one half-plane counts: in both halves the angle
					// must decrease. A frame that crosses the x axis adds nothing.
					if(startAngle>0 && touchAngle>0 && touchAngle<startAngle){
						curLength += Mathf.Abs(startAngle - touchAngle);
					}else if(startAngle<0 && touchAngle<0 && touchAngle<startAngle){
						curLength += Mathf.Abs(startAngle - touchAngle);
					}

				break;
			case MoveType.rotateLeft:
				break;
			default:
				break;
		}
		// Capping keeps GetProgress at most 1.
		curLength = curLength > data.length ? data.length : curLength;
		if(moveEvent != null && moveEvent != string.Empty){
			MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(moveEvent,this.gameObject));
		}

		if(curLength >= data.length){//完成一个动作
			// index advances now, so the delayed callback below reads the next phase's tip.
			curLength = 0;
			index++;
			Singleton<Tips_Touch>.Instance.Close();
			MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(data.notifyEventType,this.gameObject));
			if(index >= touchPhaseData.Length){
				Debug.Log("完成手势操作");
				Singleton<WaitToDoSomething>.Instance.DoThis(1,()=>{
					MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(finishedNotifyEventType,this.gameObject));
				});
	
				state = State.wait;
			}else{
				Singleton<WaitToDoSomething>.Instance.DoThis(1,()=>{
					//进入等待1秒状态，显示阶段提示
					state = State.idle;
					Singleton<Tips_Touch>.Instance.Show(touchPhaseData[index].touchPos,touchPhaseData[index].type);  
				});

				// wait stops gesture input during the one-second pause, since UpdateWait does
				// nothing here.
				state = State.wait;
			}
		}
		startPos = newPos;
		// Only a touch goes back to idle on release; a phase completed on this frame keeps its wait.
		if(state == State.touch && Input.GetMouseButtonUp(0)){
			state = State.idle;
		}
	}
}
