/*
 * Turns circular mouse drags into crank progress. A press fixes a rotation centre one rotateRadius
 * from the cursor, placed so the cursor sits at the angle that matches the current angleMove.
 * While the button is held, the cursor's angle around that centre is compared with the previous
 * frame's, and decreases are added to angleMove, which scrubs Rotate1 by angleMove/360. Releasing
 * the mouse stops the blender armature's animation.
 */
using UnityEngine;
using DragonBones;

/// <summary>
/// Crank the mincer by dragging around a circle; each full turn lowers roundCount, and reaching 0
/// stops it and starts the blender.
/// </summary>
public class Mincer : Singleton<Mincer> {
    public UnityArmatureComponent boneBlender;
    public UnityArmatureComponent mincerBone;
    private enum MincerState
    {
        idle,
        lidOn,
        mixing,
        blend,
    }
    private float angleMove = 0;
    private float lastAngle;
    public int roundCount = 5;
    public float rotateRadius = 1f;
    private Vector2 rotatePos = Vector2.zero;
    MincerState mincerState = MincerState.mixing;
	// Use this for initialization
	void Start () {
    }

    // Update is called once per frame
    void Update () {
        switch (mincerState)
        {
            case MincerState.mixing:
                UpdateMixing();
                break;
        }
    }

    void UpdateMixing()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 mousePos=Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // 计算出角度比率
            float rate = angleMove / 360;
            // 到达当前角度
            mincerBone.animation.GotoAndStopByProgress("Rotate1", rate);
            float angle = rate * 360;
            // Worked values: angleMove 0 gives lastAngle -90, which puts the centre one radius
            // straight above the cursor. angleMove 100 gives -190, which wraps to 170.
            lastAngle = -90 - angle;
            if (lastAngle < -180) lastAngle += 360;
            float radian = lastAngle / 180 * Mathf.PI;
            rotatePos= mousePos - new Vector2(rotateRadius * Mathf.Cos(radian), rotateRadius * Mathf.Sin(radian));
            Debug.Log("当前角度为:"+ lastAngle);
            Debug.Log("手指位置:"+ mousePos+"旋转中心为"+ rotatePos);
        }
        else if (Input.GetMouseButton(0))
        {
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 dir = mousePos- rotatePos;
            float angle = Mathf.Acos(dir.x / dir.magnitude) * 180 / Mathf.PI;
            // Acos yields 0 to 180 and the sign follows dir.y, so angles run from -180 to 180.
            angle = dir.y < 0 ? (-angle) : (angle);

            // Movement counts only when both angles share a sign and the angle fell; for example,
            // -90 to -100 adds 10. Frames that cross 0 or ±180, and counter-clockwise moves, add
            // nothing.
            if (((lastAngle > 0) && (angle > 0))|| ((lastAngle < 0) && (angle < 0)))
            {
                if (lastAngle > angle)
                {
                    float deg = lastAngle - angle;
                    angleMove += deg;
                    // 如果转满一圈
                    if (angleMove >= 360)
                    {
                        // Keeps the overshoot, so 365 becomes 5.
                        angleMove = angleMove % 360;
                        roundCount--;
                        if (roundCount <= 0)
                        {
                            mincerBone.animation.Stop(null);
                            boneBlender.animation.Play("Blend");
                            Singleton<Blender_Progress>.Instance.AddProgress();
                            mincerState = MincerState.idle;
                            return;
                        }
                    }
                    Debug.Log(deg);
                    // 计算出角度比率
                    float rate =  angleMove / 360;
                    // 到达当前角度
                    mincerBone.animation.GotoAndStopByProgress("Rotate1", rate);
                }
            }
            lastAngle = angle;
        }

        if (Input.GetMouseButtonUp(0)){
            boneBlender.animation.Stop(null);
        }
    }

}
