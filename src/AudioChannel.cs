/*
 * Holds an audio source with its volume and paused flag.
 */
using UnityEngine;

public class AudioChannel{
	public AudioSource m_source = null;
	public float m_volume = 0;
	public bool m_paused = false;
}
