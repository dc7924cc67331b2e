/*
 * Plays sound effects by clip name through one reachable instance. Awake publishes the instance,
 * loads every clip under Resources/Audio/Sound into a name-keyed dictionary, and sets up the
 * source not to loop. Unknown names are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioController : MonoBehaviour
{
    private static AudioController instance;

    public static AudioController Instance
    {
        get
        {
            return instance;
        }
    }

    public void Mute(bool ismute)
    {
        AudioSource.mute = ismute;
    }

    public AudioClip[] audioClips;
    private AudioSource AudioSource;
    public Dictionary<string, AudioClip> _soundDic;

    private void Awake()
    {
        instance = this;
        LoadAudio();
        AudioSource = GetComponent<AudioSource>();
        AudioSource.loop = false;
        AudioSource.playOnAwake = false;
    }

    //找到沙盘中的音频资源文件
    private void LoadAudio()
    {
        _soundDic = new Dictionary<string, AudioClip>();
        audioClips = Resources.LoadAll<AudioClip>("Audio/Sound");
        foreach (var clip in audioClips)
        {
            // Dictionary.Add throws on a repeated key, so clip names in that folder must be
            // unique.
            _soundDic.Add(clip.name, clip);
        }
    }

    public void PlaySound(string clipname)
    {
        if (_soundDic.TryGetValue(clipname, out AudioClip clip))
        {
            // PlayOneShot does not replace the source's clip, so overlapping one-shots can play
            // together.
            AudioSource.PlayOneShot(clip);
        }
    }

    public void PlaySound(string clipname, float delaySecond)
    {
        if (_soundDic.TryGetValue(clipname, out AudioClip clip))
        {
            // The delayed version assigns the source's clip, so a new delayed call replaces any
            // clip still waiting or playing on that source.
            AudioSource.clip = clip;
            AudioSource.PlayDelayed(delaySecond);

        }
    }
}
