using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds by clip name: Play keeps one source a clip, so that Stop and IsPlaying
/// find it, and a loop that is already sounding keeps on with the new settings; MultPlay gives each
/// call a source of its own, so the same clip can overlap.
/// </summary>
public class MgrAudio : MonoBehaviour
{
    private Dictionary<string, AudioSource> m_Sources = new Dictionary<string, AudioSource>();
    private List<AudioSource> m_MultSources = new List<AudioSource>();

    public AudioSource Play(string name, bool loop = false, float volume = 1f, float pitch = 1f)
    {
        AudioSource source;
        if (!m_Sources.TryGetValue(name, out source))
        {
            source = NewSource(name);
            m_Sources[name] = source;
        }
        if (loop && source.loop && source.isPlaying)
        {
            // A loop already sounding goes on, with the new settings.
            source.volume = volume;
            source.pitch = pitch;
            return source;
        }
        return Play(source, loop, volume, pitch);
    }

    public AudioSource MultPlay(string name, float volume = 1f, float pitch = 1f)
    {
        // A source whose sound has ended is used again rather than left to pile up.
        AudioSource source = m_MultSources.Find(s => !s.isPlaying);
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            m_MultSources.Add(source);
        }
        source.clip = Resources.Load<AudioClip>(name);
        return Play(source, false, volume, pitch);
    }

    public void Stop(string name)
    {
        AudioSource source;
        if (m_Sources.TryGetValue(name, out source))
        {
            source.Stop();
        }
    }

    public bool IsPlaying(string name)
    {
        AudioSource source;
        return m_Sources.TryGetValue(name, out source) && source.isPlaying;
    }

    AudioSource NewSource(string name)
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = Resources.Load<AudioClip>(name);
        return source;
    }

    static AudioSource Play(AudioSource source, bool loop, float volume, float pitch)
    {
        source.loop = loop;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
        return source;
    }
}
