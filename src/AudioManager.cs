using UnityEngine;

/// <summary>
/// Plays the scene's sounds by the name of their clip.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public AudioSource[] sounds;

    public void Play(string name)
    {
        foreach (AudioSource sound in sounds)
        {
            if (sound.clip.name == name)
            {
                sound.Play();
            }
        }
    }
}
