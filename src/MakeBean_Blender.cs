/*
 * A blender charged by holding it. While held, FollowMouse raises curCharge by elapsed time up to
 * maxCharge, updates the charge bar and adds to MakeBean_Progress. In idle the charge drains at
 * three times that rate, and progress still grows while any charge is left. UpdateBlenderAnimation
 * picks a shake level from the charge fraction. A full charge plays the explosion, costs progress
 * and enters wait; after the animation a prefCover copy is spawned, and dropping that cover on the
 * blender calls Idle. GAME_FINISHED stops the armature and disables the blender.
 */
using UnityEngine;
using DragonBones;

public class MakeBean_Blender: Common_Item {
	public float maxCharge = 5;
	public GameObject prefCover;
	public UnityArmatureComponent bone;
	private float curCharge;
	private string curAnimationName;
	
	[SerializeField]
	private UnityArmatureComponent _tipBone;
	void Awake(){
		MyNotificationCenter.GetInstance().RegisterObserver("GAME_FINISHED",Disable);
	}
	// Use this for initialization
	void Start () {
		originPos = transform.position;
		Idle();
		Singleton<Tips_Touch>.Instance.ShowHoldPressFinger(objTouch.transform.position);   
	}
	void OnDestroy(){
		MyNotificationCenter.GetInstance().RemoveObserver("GAME_FINISHED",Disable);
	}

	private void Disable(NotifyEvent evt){
		bone.animation.Stop();
		state = State.disable;
	}

	public override void TouchDown (){
		base.TouchDown();
		Singleton<Tips_Touch>.Instance.Close();
		Singleton<AudioManager>.Instance.PlayEffect("按钮");
		Debug.Log("搅拌器音效");
		Singleton<AudioManager>.Instance.PlayEffect("搅拌器工作2",true);
	}

	public override void TouchUp (){
		base.TouchUp();
		Singleton<AudioManager>.Instance.StopEffect("搅拌器工作2");
	}

	public override void Idle(){
		state = State.idle;
		bone.animation.Play("Idle1",0);
	}

	public override void FollowMouse (){
		// Example: with maxCharge 5, holding for 5 s reaches a full charge, and a charge of 3
		// drains to 0 in 1 s at the idle rate.
		curCharge += Time.deltaTime;
		curCharge = curCharge > maxCharge ? maxCharge : curCharge;
		Singleton<UI_Charge>.Instance.SetValue(curCharge,maxCharge);
		UpdateBlenderAnimation();
		//做豆沙进度
		Singleton<MakeBean_Progress>.Instance.AddProgress();
	}

	/// <summary>
	/// Wait is reached only through the explosion. Here the charge drains without animation
	/// updates, so the explosion clip is not replaced, and the looped working sound is stopped
	/// every frame.
	/// </summary>
	public override void UpdateWait (){
		curCharge -= Time.deltaTime*3;
		curCharge = curCharge < 0 ? 0 : curCharge;
		Singleton<UI_Charge>.Instance.SetValue(curCharge,maxCharge);
		Singleton<AudioManager>.Instance.StopEffect("搅拌器工作2");
	}

	public override void UpdateIdle (){
		base.UpdateIdle();
		//充电值慢慢降低为0
		curCharge -= Time.deltaTime*3;
		curCharge = curCharge < 0 ? 0 : curCharge;
		Singleton<UI_Charge>.Instance.SetValue(curCharge,maxCharge);
		UpdateBlenderAnimation();
		//做豆沙进度
		if(curCharge >0){
			Singleton<MakeBean_Progress>.Instance.AddProgress();
		}
	}

	private void UpdateBlenderAnimation(){
		// Bands of curCharge/maxCharge are: (0,0.2) Shake1, [0.2,0.6) Shake2, [0.6,1) Shake3, 1
		// explode, and 0 Idle1. For example, a charge of 2 out of 5 is 0.4 and plays Shake2.
		float value = curCharge/maxCharge;
		// Each branch also checks curAnimationName, so a clip starts only on the frame the band
		// changes instead of restarting every frame.
		if(value > 0 && value< 0.2f && curAnimationName != "Shake1"){
			curAnimationName = "Shake1";
			bone.animation.Play("Shake1",0);
			_tipBone.animation.Play("Press");
		}else if(value >=0.2f && value <0.6f && curAnimationName != "Shake2"){
			curAnimationName = "Shake2";
			bone.animation.Play("Shake2",0);
			_tipBone.animation.Play("Press");
		}else if(value >=0.6f && value <1f && curAnimationName != "Shake3"){
			curAnimationName = "Shake3";
			bone.animation.Play("Shake3",0);
			_tipBone.animation.Play("Release");
		}else if(value >=1f && curAnimationName != "explode"){
			curAnimationName = "explode";
			// The second argument 1 plays the clip once, and its totalTime times when the cover is
			// spawned.
			DragonBones.AnimationState animState = bone.animation.Play("explode",1);
			// From the next frame UpdateState runs UpdateWait instead of UpdateTouch, so the
			// charge can no longer rise after the explosion.
			state = State.wait;
			_tipBone.animation.Play("Static");
			Singleton<AudioManager>.Instance.PlayEffect("搅拌机爆炸");
			//爆炸进度
			Singleton<MakeBean_Progress>.Instance.Explode();
			Singleton<WaitToDoSomething>.Instance.DoThis(animState.totalTime,()=>{
				Instantiate(prefCover);
			});
		}else if(value <=0 && curAnimationName != "Idle1"){
			curAnimationName = "Idle1";
			bone.animation.Play("Idle1",0);
		}
	}
}
