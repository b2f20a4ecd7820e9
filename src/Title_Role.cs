/*
 * A title-screen character that walks sideways at walkSpeed from a randomly chosen side. Clicking
 * its objTouch collider, when the pointer is not over UI and no other role has been picked, turns
 * it toward destPos, posts Select_Role and walks it there at double speed. On arrival it swaps to
 * the back-walk armature and plays it once, then saves roleName and loads the 餐桌 scene.
 * Select_Role from any other role sets isAble false, so only the first pick counts. Entering a
 * trigger tagged 禁区 destroys the role.
 */
using UnityEngine;
using UnityEngine.UI;
using DragonBones;
using DG.Tweening;
using UnityEngine.EventSystems;

public class Title_Role:MonoBehaviour {
	public Vector2 destPos;
	public string roleName;
	public Vector2 baseCreatePos;
	public UnityArmatureComponent boneWalkSide;
	public UnityArmatureComponent boneWalkBack;
	public GameObject objTouch;
	
	public float walkSpeed = 5f;
	
	private int walkDir = 1;
	private State state;
	private bool isAble = true;

	void Awake(){
		MyNotificationCenter.GetInstance().RegisterObserver("Select_Role",Disable);
	}
	
	void OnDestroy(){
		MyNotificationCenter.GetInstance().RemoveObserver("Select_Role",Disable);
	}
	// Use this for initialization
	void Start () {
		
		// Example: walkDir -1 spawns at x = baseCreatePos.x with scale.x positive, so for a
		// positive baseCreatePos.x the role starts on the right and walks left.
		walkDir = Random.Range(0,2) == 0 ? -1 : 1;
		//根据方向设置角色朝向
		Vector3 scale = transform.localScale;
		scale.x = -walkDir * Mathf.Abs(scale.x);
		transform.localScale = scale;
		//根据方向设置生成位置
		Vector2 curPos = new Vector2(baseCreatePos.x * -walkDir,baseCreatePos.y);
		transform.position = curPos;
		boneWalkBack.gameObject.SetActive(false);
		
	}
	
	private void Disable(NotifyEvent evt){
		// The role ignores its own notification, so the selected role keeps isAble true.
		GameObject sender = (GameObject)evt.Sender;
		if(sender == this.gameObject){
			return;
		}
		isAble = false;
	}

	// Update is called once per frame
	void Update () {
		switch(state){
			case State.walk:
				UpdateWalk();
				break;
			case State.walkToDest:
				UpdateWalkToDest();
				break;
			default:
				break;
		}
	}

	private void UpdateWalk(){

		Vector2 curPos = transform.position;
		curPos.x += walkSpeed * walkDir * Time.deltaTime;
		transform.position = curPos;
		
		// Clicks are checked only in walk, so a role already heading to destPos ignores further
		// clicks.
		if(Input.GetMouseButtonDown(0)){
			if(EventSystem.current.IsPointerOverGameObject()){
				Debug.Log("点击UI");
				return;
			}
			if(!isAble){
				return;
			}
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit2D hit = Physics2D.Raycast(ray.origin,ray.direction);
			if(hit){
				// The first collider the ray hits must be this role's objTouch.
				if(hit.collider.gameObject == objTouch){
					Debug.Log("播放点中角色音效");
					Singleton<AudioManager>.Instance.PlayEffect("点中角色");
					//修改朝向以适应destPos
					Vector2 destDir = destPos - curPos;
					Vector3 theScale = transform.localScale;
					walkDir = destDir.x < 0 ? -1 : 1;
					theScale.x = -walkDir * Mathf.Abs(theScale.x);
					transform.localScale = theScale;
					
					state = State.walkToDest;
					
					MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Select_Role",this.gameObject));
				}
			}
			
		}
	}

	private void UpdateWalkToDest(){

		Vector2 curPos = transform.position;
		Vector2 tempPos = Vector2.MoveTowards(curPos,destPos,Time.deltaTime*walkSpeed*2);
		
		transform.position = tempPos;
		
		// Distance is taken from the position before this frame's move, so arrival is seen one
		// frame after reaching destPos.
		if((curPos - destPos).magnitude <= 0.01f){
			boneWalkSide.gameObject.SetActive(false);
			boneWalkBack.gameObject.SetActive(true);
			DragonBones.AnimationState animState = boneWalkBack.animation.Play("Walk",1);
			boneWalkBack.sortingOrder = 5;//层遮挡问题
			Singleton<WaitToDoSomething>.Instance.DoThis(animState.totalTime,()=>{
				boneWalkBack.gameObject.SetActive(false);
				//记录角色
				Singleton<DataManager>.Instance.SaveSelectRole(roleName);
				Singleton<SceneLoader>.Instance.LoadScene("餐桌");
			});
			// Update does not handle walkEnter, so the role stops moving while the delayed scene
			// load is pending.
			state = State.walkEnter;
		}
	}

	void OnTriggerEnter2D(Collider2D collision){
		if(collision.tag == "禁区"){
			DestroyObject(this.gameObject);
		}
	}

	private enum State{
		walk,
		walkToDest,
		walkEnter
	}
}
