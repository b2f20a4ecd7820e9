/*
 * Runs a per-frame state machine for a touch-driven item. TouchDown puts it in touch, where
 * UpdateTouch drags it with the pointer until the left button is released. TouchUp then sets back,
 * and UpdateBack glides it to the position saved in Start before it returns to idle. Trigger
 * callbacks record the last overlapping object on a layer in mask as objHit, which TouchUpOnHit
 * can use on release. Subclasses override the virtual hooks to change each step.
 */
using UnityEngine;

public class Common_Item : MonoBehaviour,IClickable,IUpdate {

	public enum State{
		idle,//触屏等待
		touch,//触屏
		wait,//触屏结束
		back,//回归原位
		other,//用于拓展状态
		finished,
		disable
	}
	public GameObject objTouch;//触发器和拖动对象
	
	public GameObject objHit;//抬起时命中的物体
	
	public LayerMask mask;
	
	public Vector2 originPos;
	
	public State state;
	// Use this for initialization
	void Start () {
		originPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		UpdateState();
	}

	#region 输入监听事件
	//按下
	public virtual void TouchDown(){
		state = State.touch;
	}
	//拖动
	public virtual void FollowMouse(){
		transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}
	//抬起
	public virtual void TouchUp(){
		state = State.back;
	}
	//抬起时，命中物体
	public virtual void TouchUpOnHit(){
		
	}
	//触发器进入，命中mask中的物体
	public virtual void OnHitEnter(Collider2D other){
		// Tests the bit for the other object's layer. For example, layer 8 gives 1<<8 = 256, so
		// the object is recorded only when mask contains layer 8.
		if((mask & (1 << other.gameObject.layer)) != 0){
			objHit = other.gameObject;
		}
	}
	//触发器离开
	public virtual void OnHitExit(Collider2D other){
		// objHit is cleared only when the leaving object is the one recorded, so leaving some
		// other overlap keeps the current target.
		if(other.gameObject == objHit){
			objHit = null;
		}
	}
	#endregion

	#region 状态更新
	//更新状态
	public virtual void UpdateState(){
		// other, finished and disable fall to default, so no per-frame work runs in those states.
		switch(state){
			case State.idle:
				UpdateIdle();
				break;
			case State.touch:
				UpdateTouch();
				break;
			case State.back:
				UpdateBack();
				break;
			case State.wait:
				UpdateWait();
				break;
			default:
				break;
		}
	}
	//等待状态更新
	public virtual void UpdateWait(){
		
	}
	//闲置状态更新
	public virtual void UpdateIdle(){
		
	}
	//触屏状态更新
	public virtual void UpdateTouch(){
		FollowMouse();
		// TouchUp runs before TouchUpOnHit, so an override of the hit hook sees the state TouchUp
		// set and may replace it.
		if(Input.GetMouseButtonUp(0)){
			TouchUp();
			if(objHit != null){
				TouchUpOnHit();
			}
		}
	}
	//返回原位
	public virtual void UpdateBack(){
		Vector2 curPos = transform.position;
		transform.position = Vector2.MoveTowards(curPos,originPos,Time.deltaTime*5);
		// The distance is measured from the position before this frame's move, so idle is set on
		// the frame after arrival. At a step of Time.deltaTime*5 (about 0.083 per frame at 60
		// fps), one unit takes about 12 frames.
		if((curPos - originPos).magnitude<=0.01f){
			state = State.idle;
		}
	}
	//等待状态切换为闲置，跟鼠标脱离
	public virtual void Idle(){
		
	}
	#endregion
	
}
