// Stand-in for the game engine (Unity): audio. Plays nothing; records what it was asked to play and set.
using System.Collections.Generic;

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

	/// <summary>Keeps the exposed parameters it is given.</summary>
	public class AudioMixer : Object {
		readonly Dictionary<string, float> values = new Dictionary<string, float>();

		public bool SetFloat(string name, float value) {
			values[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
	}
}
