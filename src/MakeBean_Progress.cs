/*
 * A singleton bar for bean-paste progress, drawn by cropping the sprite's texture to a width
 * proportional to curTime/maxTime. AddProgress adds the frame's time until maxTime is reached,
 * then marks finished, stops the blender sound and posts GAME_FINISHED. Explode sets a target two
 * seconds lower, which Update reaches by draining at twice real time. Both calls are ignored once
 * finished.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MakeBean_Progress : Singleton<MakeBean_Progress> {
	public SpriteRenderer sr;
	public float maxTime = 20;
	private float curTime;
	private float destTime;
	private bool finished;
	private bool explode;
	private Sprite createdSprite;
	// Use this for initialization
	void Start () {
		SetValue(0,1);
		Singleton<SushiMakeTimer>.Instance.StartTimer();
		//打开延迟显示
		Singleton<SceneLoader>.Instance.ShowScene();
	}
	
	// Update is called once per frame
	void Update () {
		if(explode){
			// Example: at curTime 7, an explosion sets destTime 5, which is reached after 1 s of
			// draining at two per second.
			curTime -= Time.deltaTime * 2;
			curTime = curTime < destTime ? destTime : curTime;
			SetValue(curTime,maxTime);
			if(curTime <= destTime){
				explode = false;
			}
		}
	}

	public void AddProgress(){
		if(finished){
			return;
		}
		curTime += Time.deltaTime;	
		curTime = curTime > maxTime ? maxTime : curTime;
		SetValue(curTime,maxTime);
		if(curTime>=maxTime){
			Debug.Log("完成");
			finished = true;
			Singleton<AudioManager>.Instance.StopEffect("搅拌器工作2");
			MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("GAME_FINISHED",this.gameObject));
		}
	}

	private void SetValue(float curVal,float maxVal){
		Texture2D tex = sr.sprite.texture;
		//根据精灵原始大小计算变动Rect的宽度
		float width = tex.width * (curVal/maxVal);
		float height = tex.height;
		
		// Width is clamped between 1 and the texture width, so a zero value still makes a valid
		// one-pixel rect.
		width = width <=0 ? 1 : width;
		width = width > tex.width ? tex.width : width;
		
		//创建新的精灵
		Sprite newSprite = Sprite.Create(tex,new Rect(0,0,width,height),new Vector2(0,0.5f));
		// The sprite made last time is destroyed; the first one, from the scene, is kept.
		Destroy(createdSprite);
		createdSprite = newSprite;
		sr.sprite = newSprite;
	}

	public void Explode(){
		if(finished){
			return;
		}
		explode = true;
		destTime = curTime - 2;
		destTime = destTime < 0 ? 0 : destTime;
		SetValue(curTime,maxTime);
	}
}
