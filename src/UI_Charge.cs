using UnityEngine.UI;

/// <summary>
/// Charge bar: its image fills by the share of the charge.
/// </summary>
public class UI_Charge : Singleton<UI_Charge>
{
    public Image img;

    public void SetValue(float curValue, float maxValue)
    {
        img.fillAmount = curValue / maxValue;
    }
}
