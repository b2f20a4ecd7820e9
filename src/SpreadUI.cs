/*
 * Settings panel that slides sub-panels in and out with DOTween behind a mask, and keeps the BGM,
 * effect and voice toggles in step with AudioManager's mute flags.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SpreadUI : MonoBehaviour 
{
    public Toggle togBGM;
    public Toggle togEffect;
    public Toggle togVoice;

    [SerializeField]
    GameObject _goMask;
	// Use this for initialization
	void Start () 
    {
        InitTog();
    }

    void InitTog()
    {
        // When a toggle's isOn equals the mute flag, the flag is flipped once and the toggle
        // forced off; e.g. the toggle on with BGM muted unmutes BGM and clears the toggle.
        // Otherwise both are left as they are.
        if (togBGM.isOn == Singleton<AudioManager>.Instance.IsMuteBGM())
        {
            Singleton<AudioManager>.Instance.OnClickBGM();
            togBGM.isOn = false;
        }
        if (togEffect.isOn == Singleton<AudioManager>.Instance.IsMuteEffect())
        {
            Singleton<AudioManager>.Instance.OnClickEffect();
            togEffect.isOn = false;
        }
        if (togVoice.isOn == Singleton<AudioManager>.Instance.IsMuteVoice())
        {
            Singleton<AudioManager>.Instance.OnClickVoice();
            togVoice.isOn = false;
        }
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void Show(GameObject obj)
    {
        Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
        obj.SetActive(true);
        // Tweens to local y 0 in 0.5 s; OutBack overshoots slightly before settling.
        obj.GetComponent<RectTransform>().DOLocalMoveY( 0f, 0.5f).SetEase(Ease.OutBack);

        _goMask.SetActive(true);
    }

    public void Close(GameObject obj)
    {
        Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
        // Slides up to local y 1300 over the same 0.5 s.
        obj.GetComponent<RectTransform>().DOLocalMoveY( 1300f, 0.5f);

        // Deactivation waits for the tween's length, so the panel is seen leaving before it and
        // the mask are hidden.
        Singleton<WaitToDoSomething>.Instance.DoThis(0.5f, () => 
        {
            obj.SetActive(false);
            _goMask.SetActive(false);
        });
    }

    public void OnClickBGM()
    {
        Singleton<AudioManager>.Instance.OnClickBGM();
        Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
    }

    public void OnClickEffect()
    {
        Singleton<AudioManager>.Instance.OnClickEffect();
        Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
    }

    public void OnClickVoice()
    {
        Singleton<AudioManager>.Instance.OnClickVoice();
        Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
    }
}
