/*
 * An oven controller driven by notifications. SETUP_PINEAPPLE shows the hand object.
 * CLOSE_ROAST_BOX swaps in the closed sprite and order, enters wait and shows a tap tip at the
 * object named 开关. StartRoast acts only in wait: it starts a ten-second delay and the countdown
 * dial, after which RoastFinished reopens the oven and posts ROAST_FINISHED and then
 * GAME_FINISHED.
 */
using UnityEngine;
using DG.Tweening;

public class RoastBox : MonoBehaviour {

	public int closeOrder;
	public int openOrder;
	public SpriteRenderer sr;
	public Sprite spOpen;
	public Sprite spClose;
	
	public GameObject objHand;
	/// <summary>
	/// The state starts as idle, the enum's default, so StartRoast does nothing until Close has
	/// run.
	/// </summary>
	private State state;
	void Awake(){
		MyNotificationCenter.GetInstance().RegisterObserver("CLOSE_ROAST_BOX",Close);
		MyNotificationCenter.GetInstance().RegisterObserver("SETUP_PINEAPPLE",StartClose);
	}

	void Start() {
		Singleton<SushiMakeTimer>.Instance.StartTimer();
		Singleton<SceneLoader>.Instance.ShowScene();
	}

	void OnDestroy(){
		MyNotificationCenter.GetInstance().RemoveObserver("CLOSE_ROAST_BOX",Close);
		MyNotificationCenter.GetInstance().RemoveObserver("SETUP_PINEAPPLE",StartClose);
	}
	
	private void Close(NotifyEvent evt){
		sr.sprite = spClose;
		sr.sortingOrder = closeOrder;
		objHand.SetActive(false);
		state = State.wait;
		GameObject switchButton = GameObject.Find("开关");
		if(switchButton != null){
			Singleton<Tips_Touch>.Instance.ShowClick(switchButton.transform.position + Vector3.up);
		}
		Singleton<AudioManager>.Instance.PlayEffect("关烤炉");
	}

	private void StartClose(NotifyEvent evt){
		objHand.SetActive(true);
	}
	
	public void StartRoast(){
		// The button sound plays on every press, even when the state check below rejects it.
		Singleton<AudioManager>.Instance.PlayEffect("按钮");
		if(state != State.wait){
			return;
		}
		Debug.Log("开始烤");
		Singleton<Tips_Touch>.Instance.Close();
		//倒计时10秒完成烧烤
		Singleton<WaitToDoSomething>.Instance.DoThis(10,()=>{
			RoastFinished();
		});

		Singleton<UI_Countdown>.Instance.Run();
		// Moving to roast makes further presses return early, so only one timer is started.
		state = State.roast;
	}

	private void RoastFinished(){
		sr.sprite = spOpen;
		sr.sortingOrder = openOrder;
		MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("ROAST_FINISHED",this.gameObject));
		state = State.finished;
		MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("GAME_FINISHED",this.gameObject));

	}
	private enum State{
		idle,
		wait,
		roast,
		finished
	}
}
