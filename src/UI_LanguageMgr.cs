/*
 * Language selector: on Start it swaps each listed image for the localized sprite named after its
 * GameObject and turns on the toggle for the current language. Switching language sets it in
 * LanguageLocalization and reloads the active scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI_LanguageMgr : MonoBehaviour 
{
    [SerializeField]
    Image[] _imgs;

    [SerializeField]
    Toggle _togCN;
    [SerializeField]
    Toggle _togENG;
	// Use this for initialization
    void Awake() 
    {
       
	}

    void OnDestroy()
    {
       
    }

	void Start () 
    {		
        SetImg();
        if (LanguageLocalization.IsChinese)
        {
            _togCN.isOn = true;
        }
        else
        {
            _togENG.isOn = true;
        }
	}

    void SetImg()
    {
        for (int i = 0; i < _imgs.Length; i++)
        {
            _imgs[i].sprite = LanguageLocalization.GetImg(_imgs[i].gameObject.name);
            // SetNativeSize resizes the image to the new sprite, whose size can differ between
            // languages.
            _imgs[i].SetNativeSize();
        }
    }

    public void SetChinese()
    {
        // Returning when the language already matches avoids a reload, e.g. if Start's toggle
        // change fires a callback wired here.
        if (LanguageLocalization.IsChinese)
	    {
            return;
	    }

        LanguageLocalization.SetLanguage("Chinese", false);
        // Reloading runs Start again, so SetImg picks up the sprites of the new language.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void SetEnglish()
    {
        if (!LanguageLocalization.IsChinese)
        {
            return;
        }

        LanguageLocalization.SetLanguage("English", true);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
