/*
 * A singleton dial that, while running, turns arrow once around over countdownTime seconds and
 * then pauses at the end. Stop resets the elapsed time, while Pause and Run keep it, so calling
 * Run after Pause resumes.
 */
using UnityEngine;

public class UI_Countdown : Singleton<UI_Countdown> {

	public GameObject arrow;
	public float countdownTime = 10;
	public float offsetAngle = 90;
	private float curTime;
	
	private State state = State.stop;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		switch(state){
			case State.running:
				UpdateRun();
				break;
			default:
				break;
		}
	}

	private void UpdateRun(){
		curTime += Time.deltaTime;
		curTime = curTime > countdownTime ? countdownTime : curTime;
		// With offsetAngle 90, the angle at 0 s is -90, giving a z rotation of +90. At half time
		// the angle is 90, giving -90.
		float angle = curTime/countdownTime * 360 - offsetAngle;
		arrow.transform.localRotation = Quaternion.Euler(new Vector3(0,0,-angle));
		if(curTime>=countdownTime){
			Debug.Log("时间到了");
			state = State.pause;
		}
	}

	public void Run(){
		state = State.running;
	}

	public void Stop(){
		curTime = 0;
		state = State.stop;
	}

	public void Pause(){

		state = State.pause;
	}

	private enum State{
		pause,
		running,
		stop
	}
}
