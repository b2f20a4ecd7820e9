/*
 * A cover the player drags. When it is released over an object recorded as objHit, it resets that
 * object's MakeBean_Blender to idle and destroys itself; otherwise it glides back to where it
 * started.
 */
using UnityEngine;

public class MakeBean_BlenderCover: Common_Item {
	// Use this for initialization
	void Start () {
		originPos = transform.position;
		state = State.idle;

		Singleton<Tips_Touch>.Instance.ShowClick(objTouch.transform.position + Vector3.up);   
	}
	
	public override void TouchDown (){
		base.TouchDown();
		Singleton<AudioManager>.Instance.PlayEffect("按钮");
	}

	public override void TouchUpOnHit (){
		// objHit must carry a MakeBean_Blender component, and mask decides which objects can
		// become objHit.
		objHit.GetComponent<MakeBean_Blender>().Idle();
		Singleton<Tips_Touch>.Instance.Close();
		Singleton<AudioManager>.Instance.PlayEffect("摆1");
		DestroyObject(gameObject);
	}
}
