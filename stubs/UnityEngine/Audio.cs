// Stand-in for the Unity engine (UnityEngine): audio (AudioClip, AudioSource). Sources hold their clip and settings
// and play for the clip's length in simulated time; nothing is heard.
using System;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A placeholder clip: a name and a length in seconds (1 s unless set).</summary>
	public class AudioClip : Object
	{
		public float length { get; set; } = 1;
		public AudioClip() : this("AudioClip") { }
		public AudioClip(string name, float length = 1) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		float volumeValue = 1;
		float startedAt;
		bool playing;
		int lastFrame = -1;
		public AudioClip clip { get; set; }
		public float volume { get { return volumeValue; } set { volumeValue = Mathf.Clamp01(value); } }
		public float pitch { get; set; } = 1;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;

		/// <summary>True for a looping clip, and for another until its length has passed (at its pitch).</summary>
		public bool isPlaying
		{
			get
			{
				if (!playing || clip == null) return false;
				if (!loop && Time.unscaledTime - startedAt >= clip.length / Math.Max(Math.Abs(pitch), 0.01f)) playing = false;
				return playing;
			}
		}
		public void Play() { playing = true; startedAt = Time.unscaledTime; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }

		static AudioSource() { Engine.BeforeUpdate += WakeAll; }
		/// <summary>A source that has just become active and enabled plays its clip if playOnAwake, as on OnEnable.</summary>
		static void WakeAll()
		{
			foreach (AudioSource s in Engine.FindObjects(typeof(AudioSource)).Cast<AudioSource>().Where(s => s.enabled).ToArray())
			{
				if (s.lastFrame != Time.frameCount - 1 && s.playOnAwake && s.clip != null) s.Play();
				s.lastFrame = Time.frameCount;
			}
		}
	}
}
