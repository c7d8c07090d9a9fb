// Stand-in for the game engine (Unity): audio. Plays nothing; keeps the settings it is given.

namespace UnityEngine {

	public enum AudioRolloffMode { Logarithmic }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public AudioRolloffMode rolloffMode { get; set; } = AudioRolloffMode.Logarithmic;
		public float minDistance { get; set; } = 1;
		public float maxDistance { get; set; } = 500;
		public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

		/// <summary>Nothing is heard.</summary>
		public void Play() { }
	}
}

namespace UnityEngine.Audio {

	public class AudioMixerGroup : Object { }

	/// <summary>Nothing is heard, so the exposed parameters are not kept.</summary>
	public class AudioMixer : Object {
		public bool SetFloat(string name, float value) { return true; }
	}
}
