/*
 * Plays named sounds from Resources/Sounds once through the AudioSource beside it. Enabled is the
 * game's sound switch: while it is false nothing is played, and ParentInterface disables every
 * AudioSource.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundPlayer : MonoBehaviour
{
    public static bool Enabled = true;
    private static SoundPlayer instance;

    void Awake()
    {
        instance = this;
    }

    public static void PlaySound(string name)
    {
        if (Enabled && instance != null)
        {
            AudioClip clip = Resources.Load("Sounds/" + name) as AudioClip;
            instance.audio.PlayOneShot(clip);
        }
    }
}
