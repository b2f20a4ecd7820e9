/*
 * Shows blender progress as a bar made by cropping a texture to part of its width. Update picks a
 * step from state: work raises curTime toward maxTime and posts GAME_FINISHED when it gets there,
 * reduce lowers curTime to destTime, and wait changes nothing. Other objects drive the bar through
 * AddProgress, Stop and Explode on the singleton instance.
 */
using UnityEngine;

/// <summary>
/// 搅拌机的分阶段数据
/// </summary>
[System.Serializable]
public class BlenderForceData{
    /// <summary>
    /// 该阶段最小速度
    /// </summary>
    public float minSpeed;
    /// <summary>
    /// 该阶段最大速度
    /// </summary>
    public float maxSpeed;
    /// <summary>
    /// 该阶段动画
    /// </summary>
    public string animationName;
}

/// <summary>
/// 搅拌机的进度条
/// </summary>
public class Blender_Progress : Singleton<Blender_Progress> {
    private float curTime=0;
    public float maxTime=20;
    private float destTime=0;
    private State state=State.wait;
    public SpriteRenderer sr;
    private Sprite createdSprite;
    private enum State{
        wait,
        work,
        reduce,
    }

	void Awake () {
        
    }

    void Start()
    {
        // The bar starts collapsed: curTime is 0, so the computed width is 0 and is raised to the
        // 1-pixel minimum.
        SetTexture(0, 1, sr);
    }

    void OnDestroy()
    {
    }

	void Update () {
	    switch(state)
        {
            case State.work:
                UpdateWork();
                break;
            case State.reduce:
                UpdateReduce();
                break;
        }
	}

    void UpdateWork(){
        curTime += Time.deltaTime;
        curTime = curTime > maxTime ? maxTime : curTime;
        SetTexture(curTime, maxTime, sr);
        // GAME_FINISHED is posted once per run because state drops to wait. Calling AddProgress
        // again while curTime is already at maxTime posts it again on the next frame.
        if (curTime >= maxTime)
        {
            state = State.wait;
            // 通知进度条完成
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("GAME_FINISHED", gameObject));
        }
    }

    void UpdateReduce()
    {
        curTime -= Time.deltaTime;
        curTime = curTime <= destTime ? destTime : curTime;
        SetTexture(curTime, maxTime, sr);
        if(curTime <= destTime)
        {
            state = State.wait;
        }
    }

    /// <summary>
    /// 设置进度条图片
    /// </summary>
    private void SetTexture(float curVal, float maxVal,SpriteRenderer spriteRenderer)
    {
        Texture2D tex = spriteRenderer.sprite.texture;
        // Width comes from the curTime field over maxVal, not from curVal. For example, a
        // 200-pixel texture with curTime 5 and maxVal 20 gives 50 pixels.
        float newWidth = tex.width * curTime / maxVal;
        float newHeight = tex.height;
        newWidth = newWidth < 1 ? 1 : newWidth;
        newWidth = newWidth > tex.width ? tex.width : newWidth;
        // The rect starts at the texture's left edge and the pivot sits at the left middle, so the
        // bar grows rightward from a fixed left end.
        Sprite newSprite = Sprite.Create(tex, new Rect(0, 0, newWidth, newHeight), new Vector2(0f, 0.5f));
        // The sprite made last time is destroyed; the first one, from the scene, is kept.
        Destroy(createdSprite);
        createdSprite = newSprite;
        spriteRenderer.sprite = newSprite;
    }

    /// <summary>
    /// 加进度条
    /// </summary>
    public void AddProgress()
    {
        state = State.work;
    }
    /// <summary>
    /// 停止加进度条
    /// </summary>
    public void Stop()
    {
        state = State.wait;
    }
    /// <summary>
    /// 搅拌机崩溃
    /// </summary>
    public void Explode()
    {
        // Takes two seconds off the progress, floored at 0: curTime 7.5 gives destTime 5.5, and
        // curTime 1 gives 0. When reduce finishes, state is wait, so progress resumes only after
        // another AddProgress.
        destTime = curTime - 2;
        destTime = destTime < 0 ? 0 : destTime;
        state = State.reduce;
    }
}
