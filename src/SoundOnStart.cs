/*
 * Plays clip once at this object's position and volume on Start.
 */
using UnityEngine;

public class SoundOnStart : MonoBehaviour
{
    public AudioClip clip;
    public float volume = 1.0f;

    void Start()
    {
        SoundManager.instance.PlaySoundAt(clip, transform.position, volume);
    }
}
