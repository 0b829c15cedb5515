// Stands in for Unity's engine: AudioClip (length read from its WAV header) and an AudioSource that "plays" for the clip's length.
using System;
using System.Text;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		int samples, frequency;
		public float length => frequency == 0 ? 0f : (float)samples / frequency;

		internal static AudioClip FromWav(string name, byte[] b)
		{
			if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF") return null;
			int rate = 0, ch = 0, bits = 0, data = -1;
			for (int i = 12; i + 8 <= b.Length; )
			{
				string id = Encoding.ASCII.GetString(b, i, 4);
				int size = BitConverter.ToInt32(b, i + 4);
				if (id == "fmt ") { ch = BitConverter.ToInt16(b, i + 10); rate = BitConverter.ToInt32(b, i + 12); bits = BitConverter.ToInt16(b, i + 22); }
				else if (id == "data") data = size;
				if (size < 0) break;
				i += 8 + size + (size & 1);
			}
			if (data < 0 || ch * bits == 0) return null;
			return new AudioClip { name = name, frequency = rate, samples = data / (ch * bits / 8) };
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		/// <summary>
		/// playOnAwake starts nothing in this stub, whereas in Unity a source with it set plays its
		/// clip when enabled.
		/// </summary>
		public bool loop, mute, playOnAwake = true;
		float start = -1f;

		float Elapsed => Time.unscaledTime - start;
		public bool isPlaying => isActiveAndEnabled && start >= 0 && clip != null && (loop || Elapsed < clip.length);
		public void Play() => start = Time.unscaledTime;
		public void Stop() => start = -1f;
	}
}
