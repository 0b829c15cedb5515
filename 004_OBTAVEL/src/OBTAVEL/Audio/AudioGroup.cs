using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL.Audio
{
	/// <summary>
	/// The sources of one stream group; a source is reused once its sound has ended.
	/// </summary>
	public class AudioGroup
	{
		readonly GameObject host;
		readonly List<AudioSource> sources = new List<AudioSource>();
		bool muted;

		public AudioGroup(GameObject host)
		{
			this.host = host;
		}

		public void Play(AudioClip clip, float volume, bool loop)
		{
			AudioSource source = sources.Find(s => !s.isPlaying);
			if (source == null)
			{
				source = host.AddComponent<AudioSource>();
				sources.Add(source);
			}
			source.clip = clip;
			source.volume = volume;
			source.loop = loop;
			source.mute = muted;
			source.Play();
		}

		/// <summary>
		/// Sounds are known by their clip's name, which is the name they were played by, without regard to case as Resources finds them.
		/// </summary>
		public bool IsPlaying(string name)
		{
			return sources.Exists(s => s.isPlaying && string.Equals(s.clip.name, name, System.StringComparison.OrdinalIgnoreCase));
		}

		public void Stop(string name)
		{
			foreach (var source in sources)
				if (source.clip != null && string.Equals(source.clip.name, name, System.StringComparison.OrdinalIgnoreCase))
					source.Stop();
		}

		public void Release()
		{
			foreach (var source in sources)
				source.Stop();
		}

		public bool IsMuted()
		{
			return muted;
		}

		public void Mute(bool mute)
		{
			muted = mute;
			foreach (var source in sources)
				source.mute = mute;
		}
	}
}
