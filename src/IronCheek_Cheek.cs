/*
 * A fixed item that does not follow the pointer, because FollowMouse is emptied. On release it
 * raycasts under the pointer against mask and spawns a prefIron copy at that point, unless the
 * collider hit is tagged 禁区. A GAME_FINISHED notification moves it to disable, where UpdateState
 * does nothing.
 */
using UnityEngine;

public class IronCheek_Cheek: Common_Item {

	public GameObject prefIron;
	void Awake(){
		MyNotificationCenter.GetInstance().RegisterObserver("GAME_FINISHED",Disable);
	}
	void OnDestroy(){
		MyNotificationCenter.GetInstance().RemoveObserver("GAME_FINISHED",Disable);
	}
	void Start () {
		originPos = transform.position;
		state = State.idle;
		Singleton<Tips_Touch>.Instance.ShowFinger(objTouch.transform.position);   
	}
	public override void FollowMouse (){
	}

	private void Disable(NotifyEvent evt){
		state = State.disable; 
	}
	
	public override void TouchUp (){
		Singleton<Tips_Touch>.Instance.Close();
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit2D hit = Physics2D.Raycast(ray.origin,ray.direction,1,mask);
		if(hit&&hit.collider.tag!="禁区"){
			Debug.Log(hit.collider.gameObject);
			//生成铁板
			Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			GameObject obj = Instantiate(prefIron);
			obj.transform.position = mousePos;
			//播放音效
			Debug.Log("这里播放");
			Singleton<AudioManager>.Instance.PlayEffect("摆1");
		}

		// The item goes straight to idle and skips the base back state, since it never moved.
		state = State.idle;
	}
}
