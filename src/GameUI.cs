/*
 * Runs the pause menu. Pause freezes game time by setting Time.timeScale to 0 and swaps the pause
 * button for the menu panel, while Continue, Replay and Return set it back to 1. Start makes sure
 * an EventSystem exists so the buttons get input, then loads a localized sprite looked up by the
 * image object's name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameUI : Singleton<GameUI>
{
    [SerializeField]
    private Image _img;

    private void Start()
    {
        if (UnityEngine.EventSystems.EventSystem.current == null)
        {
            var eventSystem = new GameObject("EventSystem");
            eventSystem.AddComponent<UnityEngine.EventSystems.EventSystem>();
            eventSystem.AddComponent<UnityEngine.EventSystems.StandaloneInputModule>();
        }
        SetImg();
    }

    void SetImg()
    {
        _img.sprite = LanguageLocalization.GetImg(_img.gameObject.name);
        // Resizes the image to the new sprite's own pixel size.
        _img.SetNativeSize();
    }

    public GameObject objUI;
    public GameObject objPauseButton;

    public void Pause()
    {
        AudioManager.Instance.PlayEffect("按钮", false);
        Time.timeScale = 0;
        objUI.SetActive(true);
        objPauseButton.SetActive(false);
    }

    public void Continue()
    {
        AudioManager.Instance.PlayEffect("按钮", false);
        Time.timeScale = 1;
        objUI.SetActive(false);
        objPauseButton.SetActive(true);
    }

    public void Replay()
    {
        AudioManager.Instance.PlayEffect("按钮", false);
        // Time.timeScale is global and outlives scene loads, so without this reset the reloaded
        // scene would start frozen.
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        objUI.SetActive(false);
        // Stops every coroutine running on that shared component.
        WaitToDoSomething.Instance.StopAllCoroutines();
    }

    public void Return(string sceneName)
    {
        AudioManager.Instance.PlayEffect("按钮", false);
        Time.timeScale = 1;
        SceneLoader.Instance.LoadScene(sceneName);
        objUI.SetActive(false);
    }
}
