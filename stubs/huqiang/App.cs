// Stand-in for the HGUI UI framework (huqiang): App (start-up, and the queue of work that other threads
// hand to the frame thread) and the audio managers (channels of AudioSources; volumes kept on the sources).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using huqiang.Core.HGUI;
using huqiang.Data;
using huqiang.UIModel;
using UnityEngine;

namespace huqiang
{
    public static class App
    {
        static readonly ConcurrentQueue<Action> mainThread = new ConcurrentQueue<Action>();
        public static UIElement UIRoot;
        /// <summary>Makes the canvas the root of the pages.</summary>
        public static void Initial(UIElement canvas)
        {
            UIRoot = canvas;
            UIPage.Root = canvas;
        }
        /// <summary>Runs an action on the frame thread at the next HGUIRender update.</summary>
        public static void Post(Action a) => mainThread.Enqueue(a);
        /// <summary>Frame work: queued thread callbacks, then finished asset loads.</summary>
        public static void Update()
        {
            while (mainThread.TryDequeue(out var a))
            {
                try { a(); } catch (Exception e) { Debug.LogError(e.ToString()); }
            }
            ElementAsset.Update();
        }
        public static void Dispose()
        {
            AnimationManage.list.Clear();
            TcpSocket.CloseAll();
        }
    }

    public static class AudioManager
    {
        static readonly Dictionary<int, List<AudioSource>> channels = new Dictionary<int, List<AudioSource>>();
        public static void AddAudioSource(int channel, AudioSource source)
        {
            if (!channels.TryGetValue(channel, out var l)) channels[channel] = l = new List<AudioSource>();
            l.Add(source);
        }
        public static List<AudioSource> Sources(int channel) => channels.TryGetValue(channel, out var l) ? l : new List<AudioSource>();
        /// <summary>Plays the clip on a free source of the channel (or the first one).</summary>
        public static void Play(int channel, AudioClip clip, bool loop)
        {
            if (clip == null) return;
            var l = Sources(channel);
            l.RemoveAll(s => !s);
            if (l.Count == 0) return;
            var src = l.Find(s => !s.isPlaying) ?? l[0];
            src.clip = clip;
            src.loop = loop;
            src.Play();
        }
        public static void Stop(int channel)
        {
            foreach (var s in Sources(channel)) if (s) s.Stop();
        }
        public static void ChangeVolume(int channel, float volume)
        {
            foreach (var s in Sources(channel)) if (s) s.volume = volume;
        }
    }

    /// <summary>Background music on one looping source.</summary>
    public static class BGMAudioManager
    {
        public const int Channel = 1;
        public static float Volume = 1;
        public static void Initial(Transform root)
        {
            var go = new GameObject("BGMAudio");
            go.transform.SetParent(root);
            var s = go.AddComponent<AudioSource>();
            s.loop = true;
            s.volume = Volume;
            AudioManager.AddAudioSource(Channel, s);
        }
        public static void Play(string bundle, string asset) => Play(ElementAsset.FindResource<AudioClip>(bundle, asset));
        public static void Play(AudioClip clip)
        {
            if (clip == null) return;
            AudioManager.Stop(Channel);
            AudioManager.Play(Channel, clip, true);
        }
        public static void Stop() => AudioManager.Stop(Channel);
        public static void ChangeVolume(float v) { Volume = v; AudioManager.ChangeVolume(Channel, v); }
    }

    /// <summary>UI sounds: onClick plays when an event is clicked.</summary>
    public static class UIAudioManager
    {
        public const int Channel = 2;
        public static float Volume = 1;
        public static AudioClip onClick;
        public static void Initial(Transform root)
        {
            var go = new GameObject("UIAudio");
            go.transform.SetParent(root);
            for (int i = 0; i < 2; i++)
            {
                var s = go.AddComponent<AudioSource>();
                s.volume = Volume;
                AudioManager.AddAudioSource(Channel, s);
            }
        }
        public static void ChangeVolume(float v) { Volume = v; AudioManager.ChangeVolume(Channel, v); }
        public static void PlayClick() => AudioManager.Play(Channel, onClick, false);
    }
}
