/*
 * Plays background music on one persistent audio source and sound effects on the sounding object's
 * own audio source. The static instance property creates a host object that survives scene loads
 * on first use, and the bg property adds its AudioSource lazily, so no setup call is needed.
 * Effect clips loaded from asset bundles are cached under "bundle/clipName" in a static
 * dictionary. Sources that have played an effect are remembered, so PauseEffectAllSound can reach
 * them, and destroyed ones are pruned before use. The static effect-silence flag is checked before
 * loading or playing, while the background mute flag is reapplied on every play.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 背景音乐 (一个常驻的音源) 和音效 (放在发声对象自己的音源上, 从资源包加载的音效按包名和名字缓存)
/// </summary>
public class BackGroundMusic : MonoBehaviour
{
    static BackGroundMusic s_instance;
    /// <summary>
    /// Keys are bundle + "/" + clipName, e.g. "ui/click" for bundle "ui" and clip "click". An entry
    /// may hold null if a load returned nothing, which LoadEffectSound treats as a miss.
    /// </summary>
    static readonly Dictionary<string, AudioClip> s_effectSoundDic = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Holds each distinct source that PlayEffectSound has used. Entries compare equal to null once
    /// their objects are destroyed, so callers run RemoveAll before iterating.
    /// </summary>
    static readonly List<AudioSource> s_effectSources = new List<AudioSource>();

    /// <summary>
    /// 关掉音效
    /// </summary>
    public static bool silenceEffectSound;

    AudioSource _bg;
    bool _silenceBGsound;

    public static BackGroundMusic instance
    {
        get
        {
            // Unity's overloaded == also treats a destroyed instance as null, so a new host is
            // built after the old one is destroyed.
            if (s_instance == null)
            {
                GameObject go = new GameObject("BackGroundMusic");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<BackGroundMusic>();
            }
            return s_instance;
        }
    }

    AudioSource bg
    {
        get
        {
            if (_bg == null)
            {
                _bg = UGUItools.addCompTo<AudioSource>(gameObject);
            }
            return _bg;
        }
    }

    /// <summary>
    /// 关掉背景音乐
    /// </summary>
    public bool silenceBGsound
    {
        get { return _silenceBGsound; }
        set
        {
            _silenceBGsound = value;
            // Mute applies at once, so the current track goes silent without stopping. PlayBgSound
            // reapplies the flag for each new track.
            bg.mute = value;
        }
    }

    /// <summary>
    /// A null clip leaves the current track as it is. Volume is set on every call, so
    /// SettingBgMusic resets it to 1.
    /// </summary>
    public void PlayBgSound(AudioClip clip, bool loop, float vol = 1f)
    {
        if (clip == null)
        {
            return;
        }
        bg.clip = clip;
        bg.loop = loop;
        bg.volume = vol;
        bg.mute = _silenceBGsound;
        bg.Play();
    }

    public void StopBgSound()
    {
        bg.Stop();
    }

    /// <summary>
    /// Pausing keeps the playback position, so UnPause resumes from there, unlike StopBgSound.
    /// </summary>
    public void PauseBgSound(bool isPause)
    {
        if (isPause)
        {
            bg.Pause();
        }
        else
        {
            bg.UnPause();
        }
    }

    public void SetVol(float vol)
    {
        bg.volume = vol;
    }

    /// <summary>
    /// 换背景音乐并循环播放
    /// </summary>
    public static void SettingBgMusic(AudioClip clip)
    {
        instance.PlayBgSound(clip, true);
    }

    /// <summary>
    /// 在 go 上播放音效; interrupt 时先停掉它正在放的
    /// </summary>
    public static void PlayEffectSound(GameObject go, AudioClip clip, float vol = 1f, bool interrupt = false)
    {
        // Returning early here means no source is added to go and nothing is registered.
        if (silenceEffectSound || go == null || clip == null)
        {
            return;
        }
        // Reuses any AudioSource already on go, so one object shares a single source for all its
        // effects.
        AudioSource source = UGUItools.addCompTo<AudioSource>(go);
        if (!s_effectSources.Contains(source))
        {
            s_effectSources.Add(source);
        }
        // PlayOneShot sounds overlap; Stop cuts off every sound on this source before the new one
        // starts.
        if (interrupt)
        {
            source.Stop();
        }
        source.PlayOneShot(clip, vol);
    }

    /// <summary>
    /// 从资源包取音效 (缓存过的直接用) 在 go 上播放, 播放时把音效交给 onPlay
    /// </summary>
    public static void PlayEffectSoundFromBundle(GameObject go, string bundle, string clipName, float vol = 1f, Action<AudioClip> onPlay = null)
    {
        // Silence is checked now and again inside PlayEffectSound when the clip arrives, so muting
        // during a load also suppresses playback. onPlay still receives the clip even when
        // PlayEffectSound returns early.
        if (silenceEffectSound)
        {
            return;
        }
        LoadEffectSound(bundle, clipName, delegate (AudioClip clip)
        {
            PlayEffectSound(go, clip, vol);
            if (onPlay != null)
            {
                onPlay(clip);
            }
        });
    }

    /// <summary>
    /// Fills the cache without playing, so a later PlayEffectSoundFromBundle with the same names
    /// finds the clip at once.
    /// </summary>
    public static void PreLoadEffectSoundFromBundle(string bundle, string clipName)
    {
        LoadEffectSound(bundle, clipName, null);
    }

    static void LoadEffectSound(string bundle, string clipName, Action<AudioClip> callback)
    {
        string key = bundle + "/" + clipName;
        AudioClip cached;
        // A cached null counts as a miss, so a failed load is tried again next time. A hit calls
        // back straight away; a miss calls back from the bundle load.
        if (s_effectSoundDic.TryGetValue(key, out cached) && cached != null)
        {
            if (callback != null)
            {
                callback(cached);
            }
            return;
        }
        UGUItools.LoadAssetByAssetBundle<AudioClip>(bundle, clipName, delegate (AudioClip clip)
        {
            s_effectSoundDic[key] = clip;
            if (callback != null)
            {
                callback(clip);
            }
        });
    }

    /// <summary>
    /// Dropping cache entries only forces the next request to load from the bundle again.
    /// </summary>
    public static void CleanEffectSoundDic()
    {
        s_effectSoundDic.Clear();
        s_effectSources.RemoveAll(s => s == null);
    }

    public static void PauseEffectAllSound(bool isPause)
    {
        // Pruning first keeps destroyed sources out of the loop, where Pause on them would throw.
        s_effectSources.RemoveAll(s => s == null);
        foreach (AudioSource source in s_effectSources)
        {
            if (isPause)
            {
                source.Pause();
            }
            else
            {
                source.UnPause();
            }
        }
    }
}
