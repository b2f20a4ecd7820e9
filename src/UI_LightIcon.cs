using UnityEngine;

/// <summary>
/// Lights its icon on LIGHT_ICON; the icon's click finishes the game.
/// </summary>
public class UI_LightIcon : MonoBehaviour
{
    public GameObject objIcon;

    void Awake()
    {
        MyNotificationCenter.GetInstance().RegisterObserver("LIGHT_ICON", Light);
    }

    void OnDestroy()
    {
        MyNotificationCenter.GetInstance().RemoveObserver("LIGHT_ICON", Light);
    }

    private void Light(NotifyEvent evt)
    {
        objIcon.SetActive(true);
    }

    public void Finish()
    {
        objIcon.SetActive(false);
        MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("GAME_FINISHED", gameObject));
    }
}
