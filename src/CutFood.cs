/*
 * Drives one food item through a series of cutting or peeling phases set out in cutPhaseData, one
 * phase at a time. ReadyToCut arms a phase when the ready notification arrives or the public Init
 * is called: it swaps in that phase's tool, then Update acts on cutState. UpdateWait catches a
 * press on the tool or the food. UpdateCutting drags the tool and turns pointer travel into
 * cutLength progress, which scrubs the phase's DragonBones animation. UpdateKnife keeps the tool
 * draggable while the finishing animation plays. That animation's COMPLETE event reaches
 * FinishedAnimation, which either arms the next phase or posts postNotifyEvent and stops.
 */
using UnityEngine;
using DragonBones;
using UnityEngine.SceneManagement;

public class CutFood : MonoBehaviour {
    /// <summary>
    /// Notification names. readyNotifyEvent arms the current phase. disappearNotifyEvent switches
    /// the animator to state 1. postNotifyEvent is posted with this object once every phase is
    /// done.
    /// </summary>
    public string readyNotifyEvent;
    public string disappearNotifyEvent;
    public string postNotifyEvent;
    public Animator animator;
    public UnityArmatureComponent food;
    /// <summary>
    /// Per-phase settings, read at index curPhase. The array must be non-empty, and curPhase must
    /// be in range whenever a phase is armed or updated.
    /// </summary>
    public CutPhaseData[] cutPhaseData;
    /// <summary>
    /// When set, the object's tag is stored through DataManager.AddSkyFood after the last phase.
    /// </summary>
    public bool isSave;

    private enum CutState
    {
        wait,               //触控等待  
        cutting,            //正在切  
        cutOver,            //切完了  
        finished,           //该种切法全部完成  
        disable,
        cutOverWait
    }
    /// <summary>
    /// Starts as disable, a state Update ignores, so no input is read until ReadyToCut sets wait.
    /// </summary>
    private CutState cutState = CutState.disable;
    private int curPhase = 0;
    /// <summary>
    /// Progress of the current drag-cut in world units, compared against the phase's cutLength. It
    /// is reset to zero when a phase completes.
    /// </summary>
    private float cutLength = 0;

    /// <summary>
    /// objTouch is what the press landed on: the tool for fromTo, the food for peel. objWith is the
    /// current phase's tool, and it is the object that actually moves.
    /// </summary>
    private GameObject objTouch;
    private GameObject objWith;

    /// <summary>
    /// disToObjTouch is the pointer's offset from objTouch when it was grabbed, so the tool keeps
    /// its grip point instead of snapping to the cursor. lastCutPos is the previous frame's pointer
    /// position, with Vector2.zero meaning there is no previous sample.
    /// </summary>
    private Vector2 disToObjTouch = Vector2.zero;
    private Vector2 lastCutPos = Vector2.zero;
   

    void Awake()
    {
        // Both handlers are registered for the object's lifetime and removed again in OnDestroy.
        MyNotificationCenter.GetInstance().RegisterObserver(readyNotifyEvent, new EventListenerDelegate(Init));
        MyNotificationCenter.GetInstance().RegisterObserver(disappearNotifyEvent, new EventListenerDelegate(Disappear));
    }

    void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver(readyNotifyEvent, new EventListenerDelegate(Init));
        MyNotificationCenter.GetInstance().RemoveObserver(disappearNotifyEvent, new EventListenerDelegate(Disappear));
    }

    void Start()
    {
        // Sets the animator's state parameter to 0. Disappear later sets it to 1.
        animator.SetInteger("state", 0);
    }
	
    /// <summary>
    /// Public entry called by CutFoodAnimatorControl.Appear. Like the notification overload below,
    /// it only arms the current phase.
    /// </summary>
    public void Init()
    {
        ReadyToCut();
    }
    private void Init(NotifyEvent evt)
    {
        ReadyToCut();
    }
    /// <summary>
    /// cutOverWait reuses UpdateWait, so a new press resumes dragging the tool without reopening
    /// the cut. finished and disable do nothing.
    /// </summary>
    void Update () {
        switch (cutState)
        {
            case CutState.wait:
            case CutState.cutOverWait:
                UpdateWait();
                break;
            case CutState.cutting:
                UpdateCutting();
                break;
            case CutState.cutOver:
                UpdateKnife();
                break;
            case CutState.finished:
                break;
        }
    }

    void UpdateWait()
    {
        // Only a press made in this frame counts. Holding the button down from an earlier state
        // grabs nothing.
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // The first 2D collider along the ray decides the target. For fromTo it must be the
            // tool; for peel it must be the food, whose collider ReadyToCut enables only for that
            // cut type.
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);
            if (hit)
            {
                CutPhaseData curCutPhaseData = cutPhaseData[curPhase];
                switch (curCutPhaseData.cutType)
                {
                    case CutType.fromTo:
                        if (hit.collider.gameObject == objWith.gameObject)
                        {
                            Debug.Log("点中" + objWith.gameObject.name);
                            objTouch = objWith;

                            // The Vector3 difference is stored in a Vector2, so only the x and y
                            // of the grip offset are kept.
                            disToObjTouch = Camera.main.ScreenToWorldPoint(Input.mousePosition) - objTouch.transform.position;
                            // A press made during cutOverWait returns to cutOver rather than
                            // cutting, so a completed phase cannot gain progress again while its
                            // finishing animation runs.
                            cutState = cutState == CutState.cutOverWait ? CutState.cutOver : CutState.cutting;
                        }
                        break;
                    case CutType.peel:
                        if (hit.collider.gameObject == food.gameObject)
                        {
                            Debug.Log("点中" + food.gameObject.name);
                            objTouch = food.gameObject;

                            disToObjTouch = Camera.main.ScreenToWorldPoint(Input.mousePosition) - objTouch.transform.position;
                            cutState = cutState == CutState.cutOverWait ? CutState.cutOver : CutState.cutting;
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 切的状态
    /// </summary>
    void UpdateCutting()
    {
        CutPhaseData curCutPhaseData = cutPhaseData[curPhase];
        Vector2 curCutPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // A zero lastCutPos marks the first frame of a drag, so that frame's offset is zero
        // instead of a jump from an old position. A pointer exactly at the world origin is read
        // the same way.
        if (lastCutPos == Vector2.zero)
        {
            lastCutPos = curCutPos;
        }
        Vector2 offset = curCutPos - lastCutPos;
        lastCutPos = curCutPos;

        // Each direction moves the tool along one axis, to the pointer position minus the grip
        // offset, and turns pointer travel along that axis into progress.
        switch (curCutPhaseData.cutDirection)
        {
            case CutDirection.leftRight:
                Vector2 pos = objTouch.transform.position;
                pos.x = curCutPos.x - disToObjTouch.x;
                objWith.transform.position = pos;

                Vector2 posKnife = curCutPhaseData.knifePos + (Vector2)transform.position;

                // Progress counts only while the tool stays within cutRange of the knife point,
                // which is knifePos added to this object's position. For example, with cutRange 1,
                // a tool 1.2 units to the right adds nothing, and the grip offset is taken again
                // instead.
                if (Mathf.Abs((pos - posKnife).x) >= curCutPhaseData.cutRange)
                {
                    disToObjTouch = Camera.main.ScreenToWorldPoint(Input.mousePosition) - objTouch.transform.position;
                }
                else
                {
                    cutLength += Mathf.Abs(offset.x);
                }

                break;
            case CutDirection.upDown:
                // Unlike the other cases, this starts from the tool's own position rather than
                // from objTouch's.
                Vector2 pos1 = objWith.transform.position;
                pos1.y = curCutPos.y - disToObjTouch.y;
                objWith.transform.position = pos1;

                Vector2 posKnife1 = curCutPhaseData.knifePos + (Vector2)transform.position;

                if (Mathf.Abs((pos1 - posKnife1).y) >= curCutPhaseData.cutRange)
                {
                    disToObjTouch = Camera.main.ScreenToWorldPoint(Input.mousePosition) - objTouch.transform.position;
                }
                else
                {
                    cutLength += Mathf.Abs(offset.y);
                }

                break;
            case CutDirection.up:
                Vector2 upPos = objTouch.transform.position;
                // In one-way directions only movement with the required sign moves the tool and
                // adds progress. A frame moving the wrong way or not at all goes to
                // IsOutControlArea, which may end the drag.
                if (offset.y > 0)
                {
                    upPos.y = curCutPos.y - disToObjTouch.y;
                    objWith.transform.position = upPos;
                    cutLength += Mathf.Abs(offset.y);
                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.down:
                Vector2 downPos = objTouch.transform.position;
                if (offset.y < 0)
                {
                    downPos.y = curCutPos.y - disToObjTouch.y;
                    objWith.transform.position = downPos;
                    cutLength += Mathf.Abs(offset.y);
                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.left:
                Vector2 leftPos = objTouch.transform.position;
                if (offset.x < 0)
                {
                    leftPos.x = curCutPos.x - disToObjTouch.x;
                    objWith.transform.position = leftPos;
                    cutLength += Mathf.Abs(offset.x);
                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.right:
                Vector2 rightPos = objTouch.transform.position;
                if (offset.x > 0)
                {
                    rightPos.x = curCutPos.x - disToObjTouch.x;
                    objWith.transform.position = rightPos;
                    cutLength += Mathf.Abs(offset.x);
                }
                else
                {
                    IsOutControlArea();
                }
                break;
            // Nothing moves here. Unlimited phases are handled by angle after the switch.
            case CutDirection.unlimited:

                break;
        }


        // Caps progress at the phase length, so the scrub time computed below never passes the
        // animation's totalTime.
        cutLength = cutLength >= curCutPhaseData.cutLength ? curCutPhaseData.cutLength : cutLength;

        if (curCutPhaseData.cutDirection != CutDirection.unlimited)
        {
            // Scrubs the cut animation to the fraction of progress made. For example, cutLength 3
            // of 6 on a 2-second animation stops it at 1 second.
            DragonBones.AnimationState state = food.animation.Play(curCutPhaseData.cutAnimationName, 1);
            float curTime = cutLength / curCutPhaseData.cutLength * state.totalTime;
            food.animation.GotoAndStopByTime(curCutPhaseData.cutAnimationName, curTime);
        }
        else
        {
            // For unlimited phases the animation follows the pointer's angle around the knife
            // point, and only while the pointer is to the left of it.
            Vector2 vecRot = curCutPos - (curCutPhaseData.knifePos + (Vector2)transform.position);
            if (vecRot.x < 0)
            {
                // The angle is clamped to -45..45 degrees and shifted to -90..0, so percent runs
                // from 0 to 1. A direction of (-1, 0) gives 0.5, (-1, 1) gives 1, and (-1, -1)
                // gives 0.
                float fAngle = Mathf.Atan(vecRot.y / vecRot.x) * 180 / Mathf.PI;
                fAngle = fAngle < -45 ? -45 : fAngle;
                fAngle = fAngle > 45 ? 45 : fAngle;
                fAngle -= 45;
                float percent = Mathf.Abs(fAngle / 90);
                DragonBones.AnimationState state = food.animation.Play(curCutPhaseData.cutAnimationName, 1);
                float curTime = percent * state.totalTime;
                food.animation.GotoAndStopByTime(curCutPhaseData.cutAnimationName, curTime);
               
                // This progress is added after the cap above, so the completion check below sees
                // the uncapped sum.
                cutLength += Mathf.Abs(offset.y);

            }
            else
            {
                IsOutControlArea();
            }
        }

        // Releasing the button returns to wait and clears the previous sample. This runs before
        // the completion check, so a release on the finishing frame still ends in cutOver.
        if (Input.GetMouseButtonUp(0))
        {
            lastCutPos = Vector2.zero;
            cutState = CutState.wait;
        }

        // On completion the touch hint closes, the sound for the cut type plays, and the finishing
        // animation starts once.
        if (cutLength >= curCutPhaseData.cutLength)
        {
            Debug.Log("切完");
            Singleton<Tips_Touch>.Instance.Close();

            switch (curCutPhaseData.cutType)
            {
                case CutType.fromTo:
                    Singleton<AudioManager>.Instance.PlayEffect("切");
                    break;
                case CutType.peel:
                    Singleton<AudioManager>.Instance.PlayEffect("剥");
                    break;
            }

            cutLength = 0;
            // FinishedAnimation removes this listener again, so it is attached once per completed
            // phase.
            food.AddEventListener(EventObject.COMPLETE, FinishedAnimation);
            food.animation.Play(curCutPhaseData.cutOverAnimationName, 1);
            
            cutState = CutState.cutOver;
        }
    }

    /// <summary>
    /// Runs during cutOver. It repeats UpdateCutting's tool movement but adds no progress and
    /// leaves the animation alone, so the tool can still be dragged while the finishing animation
    /// plays.
    /// </summary>
    public void UpdateKnife()
    {
        CutPhaseData curCutPhaseData = cutPhaseData[curPhase];
        Vector2 curCutPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (lastCutPos == Vector2.zero)
        {
            lastCutPos = curCutPos;
        }
        Vector2 offset = curCutPos - lastCutPos;
        lastCutPos = curCutPos;

        switch (curCutPhaseData.cutDirection)
        {
            case CutDirection.leftRight:
                Vector2 pos = objTouch.transform.position;
                pos.x = curCutPos.x - disToObjTouch.x;
                objWith.transform.position = pos;

                Vector2 posKnife = curCutPhaseData.knifePos + (Vector2)transform.position;

                if (Mathf.Abs((pos - posKnife).x) >= curCutPhaseData.cutRange)
                {
                    disToObjTouch = Camera.main.ScreenToWorldPoint(Input.mousePosition) - objTouch.transform.position;
                }

                break;
            case CutDirection.upDown:
                Vector2 pos1 = objWith.transform.position;
                pos1.y = curCutPos.y - disToObjTouch.y;
                objWith.transform.position = pos1;

                Vector2 posKnife1 = curCutPhaseData.knifePos + (Vector2)transform.position;

                if (Mathf.Abs((pos1 - posKnife1).y) >= curCutPhaseData.cutRange)
                {
                    disToObjTouch = Camera.main.ScreenToWorldPoint(Input.mousePosition) - objTouch.transform.position;
                }

                break;
            case CutDirection.up:
                Vector2 upPos = objTouch.transform.position;
                if (offset.y > 0)
                {
                    upPos.y = curCutPos.y - disToObjTouch.y;
                    objWith.transform.position = upPos;

                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.down:
                Vector2 downPos = objTouch.transform.position;
                if (offset.y < 0)
                {
                    downPos.y = curCutPos.y - disToObjTouch.y;
                    objWith.transform.position = downPos;
                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.left:
                Vector2 leftPos = objTouch.transform.position;
                if (offset.x < 0)
                {
                    leftPos.x = curCutPos.x - disToObjTouch.x;
                    objWith.transform.position = leftPos;
                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.right:
                Vector2 rightPos = objTouch.transform.position;
                if (offset.x > 0)
                {
                    rightPos.x = curCutPos.x - disToObjTouch.x;
                    objWith.transform.position = rightPos;
                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.unlimited:

                break;
        }
        

        // Releasing here goes to cutOverWait, where the next press returns to cutOver rather than
        // to cutting.
        if (Input.GetMouseButtonUp(0))
        {
            lastCutPos = Vector2.zero;
            cutState = CutState.cutOverWait;
        }

    }

    /// <summary>
    /// Re-bases the grab offset so the next move has no jump; if the pointer is no longer over the
    /// touched object, the drag ends and a new press is needed (during the finishing animation,
    /// cutOverWait, so the press does not restart cutting).
    /// </summary>
    public void IsOutControlArea()
    {
        disToObjTouch = Camera.main.ScreenToWorldPoint(Input.mousePosition) - objTouch.transform.position;

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);
        if (hit)
        {
            // Landing on another collider and landing on none both end the drag.
            if (hit.collider.gameObject != objTouch)
            {
                lastCutPos = Vector2.zero;
                cutState = cutState == CutState.cutOver ? CutState.cutOverWait : CutState.wait;
            }
        }
        else
        {
            lastCutPos = Vector2.zero;
            cutState = cutState == CutState.cutOver ? CutState.cutOverWait : CutState.wait;
        }

    }

    /// <summary>
    /// Arms the current phase. The previous tool is hidden, the phase's tool is shown at the
    /// phase's local knife position and angle, the food's collider is set by cut type, the matching
    /// hint is shown, and the state becomes wait. The phase's objWith must be non-null.
    /// </summary>
    public void ReadyToCut()
    {
        CutPhaseData curCutPhaseData = cutPhaseData[curPhase];
        Vector2 pos;
        // objWith is null only before the first phase is armed.
        if (objWith != null)
        {
            objWith.SetActive(false);
        }
        objWith = curCutPhaseData.objWith;

        objWith.SetActive(true);
        
        objWith.transform.localRotation = Quaternion.Euler(curCutPhaseData.knifeAngle);

        objWith.transform.localPosition = curCutPhaseData.knifePos;
        switch (curCutPhaseData.cutType)
        {
            case CutType.fromTo:
                // The food's collider is on only for peel, where the press must land on the food.
                // For fromTo the press must land on the tool.
                food.transform.GetComponent<BoxCollider2D>().enabled = false;
                break;
            case CutType.peel:
                food.transform.GetComponent<BoxCollider2D>().enabled = true;
                break;
        }

        // Two-way directions show no hint. One-way directions call Tips_Touch.Show with the
        // matching MoveType at the knife point.
        switch (curCutPhaseData.cutDirection)
        {
            case CutDirection.upDown:
                break;
            case CutDirection.leftRight:
                break;
            case CutDirection.up:
                pos = curCutPhaseData.knifePos + (Vector2)transform.position;
                Singleton<Tips_Touch>.Instance.Show(pos, MoveType.up);
                break;
            case CutDirection.down:
                pos = curCutPhaseData.knifePos + (Vector2)transform.position;
                Singleton<Tips_Touch>.Instance.Show(pos, MoveType.down);
                break;
            case CutDirection.left:
                pos = curCutPhaseData.knifePos + (Vector2)transform.position;
                Singleton<Tips_Touch>.Instance.Show(pos, MoveType.left);
                break;
            case CutDirection.right:
                pos = curCutPhaseData.knifePos + (Vector2)transform.position;
                Singleton<Tips_Touch>.Instance.Show(pos, MoveType.right);
                break;
            case CutDirection.unlimited:
                // Unlimited phases show a click hint two units to the left of the knife point, the
                // side where the angle control responds.
                pos = curCutPhaseData.knifePos + (Vector2)transform.position + Vector2.left * 2;
                Singleton<Tips_Touch>.Instance.ShowClick(pos);
                break;
        }
        // Clearing the last sample makes the new phase's first drag frame start from a zero
        // offset.
        lastCutPos = Vector2.zero;
        cutState = CutState.wait;
        
    }
	
    /// <summary>
    /// Destroys the whole object. CutFoodAnimatorControl.Disappear on the child calls it.
    /// </summary>
    public void FinishedCut()
    {
        DestroyObject(gameObject);
    }
    /// <summary>
    /// Only changes the animator parameter. Destruction waits for FinishedCut.
    /// </summary>
    private void Disappear(NotifyEvent evt)
    {
        animator.SetInteger("state", 1);
    }
    private void FinishedAnimation(string type, EventObject eventObj)
    {
        switch (type)
        {
            case EventObject.COMPLETE:
                Debug.Log("完成");
                food.RemoveEventListener(EventObject.COMPLETE, FinishedAnimation);
                // After the last phase, the tag is saved if isSave is set and postNotifyEvent is
                // posted. The state then stays at finished, with curPhase held at the array
                // length, so Update does nothing more.
                curPhase++;
                if (curPhase >= cutPhaseData.Length)
                {
                    if (isSave)
                    {
                        Singleton<DataManager>.Instance.AddSkyFood(tag);
                    }
                    MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(postNotifyEvent, gameObject));
                    curPhase = cutPhaseData.Length;
                    cutState = CutState.finished;
                }
                else
                {
                    // Otherwise the next phase is armed, which sets the state back to wait.
                    ReadyToCut();
                }

                break;
        }

    }

}
