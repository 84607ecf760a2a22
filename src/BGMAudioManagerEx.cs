/*
 * Registers audio sources on two AudioManager channels under a root transform and plays looping
 * music and short effects through them. Initial must run first so the channels exist; PlayOther
 * loads effects from the audios.unity3d bundle.
 */
using huqiang;
using UnityEngine;
/// <summary>
/// 简易的循环背景音乐管理
/// </summary>
public class BGMAudioManagerEx
{
    public static bool open = true;  //是否开启音乐
    /// <summary>
    /// 初始化音乐播放器
    /// </summary>
    public static void Initial(Transform root)
    {
        GameObject go = new GameObject("AudioChannelEx");
        go.transform.SetParent(root);
        // Only this first source loops, so the ambient channel repeats while the effect sources do
        // not.
        var au1 = go.AddComponent<AudioSource>();
        au1.loop = true;
        AudioManager.AddAudioSource(AudioChannelEx.Ambient, au1);

        var au2 = go.AddComponent<AudioSource>();
        AudioManager.AddAudioSource(AudioChannelEx.Other, au2);

        var au3 = go.AddComponent<AudioSource>();
        AudioManager.AddAudioSource(AudioChannelEx.Other, au3);

        var au4 = go.AddComponent<AudioSource>();
        AudioManager.AddAudioSource(AudioChannelEx.Other, au4);
    }
    /// <summary>
    /// 播放背景音乐
    /// </summary>
    public static void Play(string bundleName, string assetName)
    {
        if (!open)
        {
            return;
        }
        var clip = huqiang.Data.ElementAsset.FindResource<AudioClip>(bundleName, assetName);
        if (clip == null)
        {
            return;
        }
        // The current track is stopped first, so calling Play again replaces the music instead of
        // layering it.
        AudioManager.Stop(AudioChannelEx.Ambient);
        AudioManager.Play(AudioChannelEx.Ambient, clip, true);
    }
    /// <summary>
    /// 停止音乐
    /// </summary>
    public static void Stop()
    {
        AudioManager.Stop(AudioChannelEx.Ambient);
    }

    public static void PlayOther(AudioClip clip)
    {
        AudioManager.Play(AudioChannelEx.Other, clip, false);
    }
    /// <summary>
    /// Unlike Play, effects do not check the open flag.
    /// </summary>
    public static void PlayOther(string name)
    {
        var clip = huqiang.Data.ElementAsset.FindResource<AudioClip>("audios.unity3d", name);
        PlayOther(clip);
    }
}
