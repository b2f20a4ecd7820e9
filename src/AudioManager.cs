/*
 * Effect sources are made on the first play of a name and reused after that, so a replay restarts
 * that name's source and StopEffect reaches only names already played. The effect flag is read on
 * every PlayEffect, while the music flag is applied at Awake and after each OnClickBGM. Each
 * OnClick method flips its key between 0 and 1, and an unset key reads 0, so all sound starts
 * unmuted.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays effects from Resources/Audio, one AudioSource per effect name, and the background music on a
/// looping source. The mute flags are kept in PlayerPrefs.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    /// <summary>
    /// Entries are never removed, so each source lives as long as this object.
    /// </summary>
    private readonly Dictionary<string, AudioSource> _effects = new Dictionary<string, AudioSource>();
    private AudioSource _bgm;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        _bgm = gameObject.AddComponent<AudioSource>();
        _bgm.loop = true;
        _bgm.mute = IsMuteBGM();
    }

    public void PlayEffect(string effectName, bool loop = false)
    {
        // Muting only blocks new plays; a loop already running keeps going until StopEffect.
        if (IsMuteEffect())
        {
            return;
        }
        AudioSource source;
        if (!_effects.TryGetValue(effectName, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>("Audio/" + effectName);
            _effects.Add(effectName, source);
        }
        source.loop = loop;
        source.Play();
    }

    public void StopEffect(string effectName)
    {
        AudioSource source;
        if (_effects.TryGetValue(effectName, out source))
        {
            source.Stop();
        }
    }

    public void PlayBGM(string bgmName)
    {
        _bgm.clip = Resources.Load<AudioClip>("Audio/" + bgmName);
        _bgm.Play();
    }

    public bool IsMuteBGM()
    {
        return PlayerPrefs.GetInt("MuteBGM") == 1;
    }

    public bool IsMuteEffect()
    {
        return PlayerPrefs.GetInt("MuteEffect") == 1;
    }

    public bool IsMuteVoice()
    {
        return PlayerPrefs.GetInt("MuteVoice") == 1;
    }

    public void OnClickBGM()
    {
        PlayerPrefs.SetInt("MuteBGM", IsMuteBGM() ? 0 : 1);
        _bgm.mute = IsMuteBGM();
    }

    public void OnClickEffect()
    {
        // Only later PlayEffect calls see this; sources already playing are left as they are.
        PlayerPrefs.SetInt("MuteEffect", IsMuteEffect() ? 0 : 1);
    }

    public void OnClickVoice()
    {
        PlayerPrefs.SetInt("MuteVoice", IsMuteVoice() ? 0 : 1);
    }
}
