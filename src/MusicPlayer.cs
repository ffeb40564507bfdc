/*
 * Keeps one music player alive across level loads (a second one destroys itself) and plays a
 * random track from Resources/Music when asked, while sound is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class MusicPlayer : MonoBehaviour
{
    public static MusicPlayer Instance;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void PlayRandomTrack()
    {
        List<AudioClip> tracks = new List<AudioClip>();
        foreach (Object track in Resources.LoadAll("Music"))
        {
            if (track as AudioClip)
            {
                tracks.Add(track as AudioClip);
            }
        }
        if (SoundPlayer.Enabled && tracks.Count > 0)
        {
            audio.clip = tracks.Rnd();
            audio.Play();
        }
    }
}
