using UnityEngine;

/// <summary>
/// The current language, kept in PlayerPrefs (Chinese at first), and its images under
/// Resources/Language/&lt;language&gt;/.
/// </summary>
public static class LanguageLocalization
{
    private const string KEY = "Language";

    public static bool IsChinese
    {
        get { return PlayerPrefs.GetInt("IsEnglish") == 0; }
    }

    public static void SetLanguage(string language, bool isEnglish)
    {
        PlayerPrefs.SetString(KEY, language);
        PlayerPrefs.SetInt("IsEnglish", isEnglish ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static Sprite GetImg(string imgName)
    {
        return Resources.Load<Sprite>("Language/" + PlayerPrefs.GetString(KEY, "Chinese") + "/" + imgName);
    }
}
