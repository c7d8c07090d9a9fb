/*
 * Plays short clips through a fixed pool of six AudioSources per queue. The sources are reused
 * round-robin, so a new sound on a busy queue cuts off the oldest one. The pool is built lazily on
 * the first Play and rebuilt once its sources are destroyed. It uses the mixer group of the last
 * component to run Awake.
 */
using UnityEngine;
using UnityEngine.Audio;

public class OneShotAudio : MonoBehaviour
{
	public enum AudioQueue
	{
		Explosions,
		Pickups,
		
		Total,
	}

	public AudioMixerGroup sfxGroup;

	/// <summary>
	/// This array is indexed by queue: Explosions take their pitch from Time.timeScale, and Pickups
	/// keep normal pitch.
	/// </summary>
	static bool[] useTimeScale = new bool[] 
	{
		true,
		false
	};

	static readonly int AUDIO_SOURCES_PER_QUEUE = 6;
	static AudioSource[][] audioSources = new AudioSource[(int)AudioQueue.Total][];
	static int[] nextAudioSource = new int[AUDIO_SOURCES_PER_QUEUE];
	static OneShotAudio instance;

	void Awake()
	{
		instance = this;
	}

	public static void Play(AudioClip audioClip, Vector3 pos, float volume, AudioQueue queue)
	{
		AudioSource audioSource = GetAudioSource(queue);
		audioSource.transform.position = pos;
		audioSource.clip = audioClip;
		if (useTimeScale[(int)queue])
		{
			audioSource.pitch = Time.timeScale;
		}
		audioSource.volume = volume;
		audioSource.Play();
	}

	static void CreateAudioSources()
	{
		for (int i = 0; i < (int)AudioQueue.Total; i++)
		{
			audioSources[i] = new AudioSource[AUDIO_SOURCES_PER_QUEUE];
			for (int j = 0; j < AUDIO_SOURCES_PER_QUEUE; j++)
			{
				GameObject oneShotAudioGO = new GameObject("OneShotAudio");
				AudioSource audioSource = oneShotAudioGO.AddComponent<AudioSource>();
				audioSource.rolloffMode = AudioRolloffMode.Logarithmic;
				audioSource.minDistance = 15;
				audioSource.maxDistance = 100;
				audioSource.outputAudioMixerGroup = instance.sfxGroup;
				audioSources[i][j] = audioSource;
			}
		}
	}

	static AudioSource GetAudioSource(AudioQueue queue)
	{
		// Unity's == reports destroyed objects as null. Sources destroyed by a scene load
		// therefore trigger a rebuild of every queue.
		if (audioSources[(int)queue] == null || audioSources[(int)queue][0] == null)
		{
			CreateAudioSources();
		}
		AudioSource audioSource = audioSources[(int)queue][nextAudioSource[(int)queue]];
		// With six sources, index 5 wraps to (5 + 1) % 6 = 0.
		nextAudioSource[(int)queue] = (nextAudioSource[(int)queue] + 1) % AUDIO_SOURCES_PER_QUEUE;
		return audioSource;
	}
}
