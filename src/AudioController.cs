using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the named clips; each sound gets a free source, so several can sound at once.
/// </summary>
public class AudioController : MonoBehaviour
{
    public static AudioController Instance;
    public AudioClip[] Clips;
    private List<AudioSource> _sources = new List<AudioSource>();

    void Awake()
    {
        Instance = this;
    }

    public void SoundPlay(string clipName, float volume, float pitch, float delay)
    {
        AudioSource source = _sources.Find(s => !s.isPlaying);
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            _sources.Add(source);
        }
        source.clip = System.Array.Find(Clips, c => c.name == clipName);
        source.volume = volume;
        source.pitch = pitch;
        source.PlayDelayed(delay);
    }
}
