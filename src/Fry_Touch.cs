/*
 * A touch target on the pan that measures a swipe or twist of the pointer against touchPhaseData
 * and posts the configured notification once the movement is complete. Start shows a hint, either
 * a hold-press finger or one for the required direction. TouchDown records the start point, and
 * each UpdateTouch call adds the movement since the previous call in the required direction to
 * curLength, clamped at length. Reaching length resets the count, closes the hint and posts
 * notifyEventType with this object as sender.
 */
using UnityEngine;

/// <summary>
/// 这个类是给锅上的展示物用的
/// </summary>
public class Fry_Touch : Common_Item 
{
    public bool isTipsFinger;
    /// <summary>
    /// Direction, required amount, notification name and hint position for this touch phase.
    /// </summary>
    public FryTouchPhaseData touchPhaseData;

    /// <summary>
    /// Movement counted so far toward touchPhaseData.length: world units for up and down, radians
    /// for rotateRight.
    /// </summary>
    float curLength;

    Vector2 startPos = Vector2.zero;

	// Use this for initialization
	void Start()
    {
        originPos = transform.position;

        state = State.idle;

        if (isTipsFinger)
        {
            Singleton<Tips_Touch>.Instance.ShowHoldPressFinger(touchPhaseData.touchPos , 0f);
        }
        else
        {
           Singleton<Tips_Touch>.Instance.Show(touchPhaseData.touchPos , touchPhaseData.type);
        }
    }

    public float GetProgress()
    {
        // Fraction of the phase done, from 0 to 1 because curLength is clamped to length.
        return curLength / touchPhaseData.length;
    }

    public override void TouchDown()
    {
        // Start of the first movement step, in world space.
        startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        state = State.touch;
    }

    public override void UpdateTouch()
    {
        Vector2 nowPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        var subPos = nowPos - startPos;

        switch (touchPhaseData.type)
        {

            case MoveType.up:
                // Only movement in the required direction counts; moving back subtracts nothing.
                if (subPos.y > 0)
                {
                    curLength += Mathf.Abs(subPos.y);             
                }

                break;

            case MoveType.down:
                if (subPos.y < 0)
                {
                    curLength += Mathf.Abs(subPos.y);             
                }

                break;

            case MoveType.rotateRight:
                var startPos2Center =  startPos - (Vector2)transform.position;
                var curPos2Center = nowPos - (Vector2)transform.position;

                // Acos gives 0 to π, made negative below the centre, so angles run from -π to π
                // around this object.
                var startAngle = Mathf.Acos(startPos2Center.x / startPos2Center.magnitude);
                startAngle = startPos2Center.y < 0? -startAngle : startAngle;

                var curAngle = Mathf.Acos(curPos2Center.x / curPos2Center.magnitude);
                curAngle = curPos2Center.y < 0? -curAngle : curAngle;

                // Counts only clockwise turning, where the angle drops, and only while both points
                // are on the same side of the centre's horizontal; a step crossing it adds
                // nothing. E.g. going from 1.0 to 0.9 rad adds 0.1.
                if (startAngle > 0 && curAngle > 0 && curAngle < startAngle)
                {
                    curLength += Mathf.Abs(startAngle - curAngle);
                }
                else if (startAngle < 0 && curAngle < 0 && curAngle < startAngle)
                {
                    curLength += Mathf.Abs(startAngle - curAngle); 
                }

                break;

            case MoveType.press:
                // The press type posts its event on every touch frame instead of measuring
                // movement.
                MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(touchPhaseData.notifyEventType, gameObject));

                break;
        }


        curLength = curLength > touchPhaseData.length ? touchPhaseData.length : curLength;

        if (curLength >= touchPhaseData.length)
        {
            curLength = 0f;
            Singleton<Tips_Touch>.Instance.Close();
            MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(touchPhaseData.notifyEventType, gameObject));
        }

        // Each call therefore measures only the movement since the previous call.
        startPos = nowPos;

        if (Input.GetMouseButtonUp(0))
        {
            state = State.idle;
        }
    }
}

[System.Serializable]
public class FryTouchPhaseData
{
    public MoveType type;
    public float length; // 每个状态里涉及的一些变量
    public string notifyEventType;
    public Vector2 touchPos;
}
