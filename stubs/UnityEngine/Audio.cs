// Stands in for Unity's engine: AudioClip (length read from its WAV header) and an AudioSource that "plays" for the clip's length.
using System;
using System.Text;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length => frequency == 0 ? 0f : (float)samples / frequency;

		internal static AudioClip FromWav(string name, byte[] b)
		{
			int rate = 0, ch = 0, bits = 0, data = -1;
			for (int i = 12; i + 8 <= b.Length; )
			{
				string id = Encoding.ASCII.GetString(b, i, 4);
				int size = BitConverter.ToInt32(b, i + 4);
				if (id == "fmt ") { ch = BitConverter.ToInt16(b, i + 10); rate = BitConverter.ToInt32(b, i + 12); bits = BitConverter.ToInt16(b, i + 22); }
				else if (id == "data") data = size;
				i += 8 + size + (size & 1);
			}
			if (Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || data < 0 || ch * bits == 0) return null;
			return new AudioClip { name = name, channels = ch, frequency = rate, samples = data / (ch * bits / 8) };
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		float start = -1f, paused = -1f, oneShotEnd = -1f;

		float Now => Time.unscaledTime;
		float Elapsed => (paused >= 0 ? paused : Now) - start;
		public bool isPlaying =>
			isActiveAndEnabled && (start >= 0 && paused < 0 && clip != null && (loop || Elapsed * Mathf.Abs(pitch) < clip.length) || Now < oneShotEnd);
		public float time
		{
			get => start < 0 || clip == null || clip.length == 0 ? 0f : Elapsed * Mathf.Abs(pitch) % clip.length;
			set { start = Now - value / Mathf.Max(Mathf.Abs(pitch), 1e-6f); if (paused >= 0) paused = Now; }
		}
		public void Play() { start = Now; paused = -1f; }
		public void Stop() { start = paused = oneShotEnd = -1f; }
		public void Pause() { if (start >= 0 && paused < 0) paused = Now; }
		public void UnPause() { if (paused >= 0) { start += Now - paused; paused = -1f; } }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null) oneShotEnd = Mathf.Max(oneShotEnd, Now + clip.length / Mathf.Max(Mathf.Abs(pitch), 1e-6f));
		}
		void OnEnable() { if (playOnAwake && clip != null) Play(); }
	}
}
