using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the game's sounds from the named asset bundles: one AudioSource per SoundType, one for
/// the looping back sound and one for the scene sound. A new list on a source cuts off the one it
/// plays; a list plays its clips in order and calls back when the last one has ended.
/// </summary>
public class SoundManager : UnitySingleton<SoundManager>
{
    public delegate void AudioCallBack();

    /// <summary>
    /// Seconds the player may stay idle (see ResetTime) before the Scene list played with nextPlay
    /// is heard again.
    /// </summary>
    public float repeatTime = 10f;

    private AudioSource backSource;

    private AudioSource sceneSource;

    private Dictionary<SoundType, AudioSource> sourceDic = new Dictionary<SoundType, AudioSource>();

    private Dictionary<AudioSource, IEnumerator> playingDic = new Dictionary<AudioSource, IEnumerator>();

    private string nextNameSpace;

    private string[] nextNames;

    private float idleTime;

    public override void Awake()
    {
        base.Awake();
        backSource = gameObject.AddComponent<AudioSource>();
        backSource.loop = true;
        sceneSource = gameObject.AddComponent<AudioSource>();
        foreach (SoundType type in Enum.GetValues(typeof(SoundType)))
        {
            sourceDic[type] = gameObject.AddComponent<AudioSource>();
        }
    }

    void Update()
    {
        if (nextNames == null || sourceDic[SoundType.Scene].isPlaying || playingDic.ContainsKey(sourceDic[SoundType.Scene]))
        {
            idleTime = 0;
            return;
        }
        idleTime += Time.deltaTime;
        if (idleTime >= repeatTime)
        {
            idleTime = 0;
            Play(sourceDic[SoundType.Scene], nextNameSpace, nextNames, null);
        }
    }

    public void PlaySound(string abName, string name, AudioSource source, AudioCallBack cb = null)
    {
        Play(source, abName, new string[] { name }, cb);
    }

    public void PlaySound(string abName, string name, AudioCallBack cb = null)
    {
        Play(sourceDic[SoundType.Operate], abName, new string[] { name }, cb);
    }

    /// <summary>
    /// With nextPlay a Scene list is the prompt that is played again while the player stays idle;
    /// any other Scene list ends that.
    /// </summary>
    public void PlaySound(string nameSpace, string[] names, SoundType type = SoundType.Scene, bool nextPlay = false, AudioCallBack callback = null)
    {
        if (type == SoundType.Scene)
        {
            nextNameSpace = nameSpace;
            nextNames = nextPlay ? names : null;
        }
        Play(sourceDic[type], nameSpace, names, callback);
    }

    public void PlaySound(string nameSpace, string name, SoundType type, bool nextPlay, AudioCallBack callback)
    {
        PlaySound(nameSpace, new string[] { name }, type, nextPlay, callback);
    }

    public void PlayBackSound(string abName, string name)
    {
        Play(backSource, abName, new string[] { name }, null);
    }

    /// <summary>
    /// Without a name, abOrPath is the clip's path under Resources.
    /// </summary>
    public void PlaySceneSound(string abOrPath, string name = null, float volume = 1f, bool loop = false)
    {
        sceneSource.volume = volume;
        sceneSource.loop = loop;
        if (name == null)
        {
            Play(sceneSource, null, new string[] { abOrPath }, null);
        }
        else
        {
            Play(sceneSource, abOrPath, new string[] { name }, null);
        }
    }

    public void PlaySceneAudioClip(AudioClip clip)
    {
        Stop(sceneSource);
        sceneSource.clip = clip;
        sceneSource.Play();
    }

    /// <summary>
    /// path is the clip's path under Resources.
    /// </summary>
    public void PlayOperateSound(string path)
    {
        Play(sourceDic[SoundType.Operate], null, new string[] { path }, null);
    }

    public void StopBackSound()
    {
        Stop(backSource);
    }

    public void StopSceneSound()
    {
        nextNames = null;
        Stop(sceneSource);
        Stop(sourceDic[SoundType.Scene]);
    }

    public void StopAllSound()
    {
        nextNames = null;
        foreach (AudioSource source in sourceDic.Values)
        {
            Stop(source);
        }
    }

    /// <summary>
    /// The player has done something: the idle time starts again.
    /// </summary>
    public void ResetTime()
    {
        idleTime = 0;
    }

    private void Play(AudioSource source, string abName, string[] names, AudioCallBack callback)
    {
        Stop(source);
        IEnumerator routine = OnPlay(source, abName, names, callback);
        playingDic[source] = routine;
        StartCoroutine(routine);
    }

    private void Stop(AudioSource source)
    {
        IEnumerator routine = null;
        if (playingDic.TryGetValue(source, out routine))
        {
            playingDic.Remove(source);
            StopCoroutine(routine);
        }
        if (source != null)
        {
            source.Stop();
        }
    }

    /// <summary>
    /// Without abName the names are paths under Resources.
    /// </summary>
    IEnumerator OnPlay(AudioSource source, string abName, string[] names, AudioCallBack callback)
    {
        Object[] clips = null;
        if (abName == null)
        {
            clips = Array.ConvertAll(names, path => (Object)Resources.Load<AudioClip>(path));
        }
        else
        {
            UnitySingleton<ResourceManager>.Instance.LoadAsset<AudioClip>(abName, names, objs => clips = objs);
        }
        while (clips == null)
        {
            yield return null;
        }
        for (int i = 0; i < clips.Length; i++)
        {
            if (source == null) yield break;
            source.clip = clips[i] as AudioClip;
            source.Play();
            while (source != null && source.isPlaying)
            {
                yield return null;
            }
        }
        playingDic.Remove(source);
        if (callback != null)
        {
            callback();
        }
    }
}
