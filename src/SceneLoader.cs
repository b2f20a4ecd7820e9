using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Covers the screen with its mask while a scene loads; the loaded scene's Start calls ShowScene to
/// take the mask away.
/// </summary>
public class SceneLoader : Singleton<SceneLoader>
{
    private GameObject _objMask;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        _objMask = new GameObject("SceneMask");
        _objMask.transform.parent = transform;
        _objMask.SetActive(false);
    }

    public void LoadScene(string sceneName)
    {
        _objMask.SetActive(true);
        SceneManager.LoadScene(sceneName);
    }

    public void ShowScene()
    {
        _objMask.SetActive(false);
    }
}
