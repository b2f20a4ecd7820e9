/*
 * Ends a peel when a FOG_REMOVE notification arrives: it saves the object's tag through
 * DataManager if isSave is set, then posts postNotifyEvent with this object. disappearNotifyEvent
 * sets the animator's state to 1. FinishedCut, called by PeelFood_Animator on the child, destroys
 * the object.
 */
using UnityEngine;
using DragonBones;
using UnityEngine.SceneManagement;

public class PeelFood : MonoBehaviour {
    public string disappearNotifyEvent;
    public string postNotifyEvent;
    public Animator animator;

    public bool isSave;

    void Awake()
    {
        MyNotificationCenter.GetInstance().RegisterObserver(disappearNotifyEvent, new EventListenerDelegate(Disappear));
        MyNotificationCenter.GetInstance().RegisterObserver("FOG_REMOVE", new EventListenerDelegate(PeelOff));
    }

    void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver(disappearNotifyEvent, new EventListenerDelegate(Disappear));
        MyNotificationCenter.GetInstance().RemoveObserver("FOG_REMOVE", new EventListenerDelegate(PeelOff));
    }
    // Use this for initialization
    void Start () {
        animator.SetInteger("state", 0);
    }

    private void Disappear(NotifyEvent evt)
    {
        animator.SetInteger("state", 1);
    }

    /// <summary>
    /// Every FOG_REMOVE received while this object exists repeats both the save and the post.
    /// </summary>
    private void PeelOff(NotifyEvent evt)
    {
        if (isSave)
        {
            Singleton<DataManager>.Instance.AddSkyFood(tag);
        }
        MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent(postNotifyEvent, gameObject));
    }

    public void FinishedCut()
    {
        DestroyObject(gameObject);
    }
}
