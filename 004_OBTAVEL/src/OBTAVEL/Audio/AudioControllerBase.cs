using System;
using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL.Audio
{
	/// <summary>
	/// Plays sounds by name on one object that outlives the scenes: voice lines in the current
	/// language, effects and music from Resources/Sounds.
	/// </summary>
	public class AudioControllerBase
	{
		static GameObject host;
		static readonly Dictionary<StreamGroup, AudioGroup> groups = new Dictionary<StreamGroup, AudioGroup>();

		protected static AudioGroup Group(StreamGroup group)
		{
			if (host == null)
			{
				host = new GameObject("AudioController");
				UnityEngine.Object.DontDestroyOnLoad(host);
				groups.Clear();
			}
			AudioGroup found;
			if (!groups.TryGetValue(group, out found))
				groups[group] = found = new AudioGroup(host);
			return found;
		}

		/// <summary>
		/// Returns the clip's length in seconds, or 0 when there is no clip by that name.
		/// </summary>
		protected static float Play(string name, StreamGroup group, float volume, bool loop)
		{
			AudioClip clip = group == StreamGroup.VOICE ? LocalizationManager.GetSound(name) : Resources.Load<AudioClip>("Sounds/" + name);
			if (clip == null)
			{
				Debug.LogWarning("AudioController: no sound " + name);
				return 0f;
			}
			Group(group).Play(clip, volume, loop);
			return clip.length;
		}

		/// <summary>
		/// Stops every sound; with music false the music plays on.
		/// </summary>
		public static void Release(bool music = true)
		{
			foreach (StreamGroup group in Enum.GetValues(typeof(StreamGroup)))
				if (music || group != StreamGroup.MUSIC)
					Group(group).Release();
		}

		/// <summary>
		/// Music that is already playing plays on; any other music stops.
		/// </summary>
		public static void PlayMusic(string name, float volume = 1f, bool loop = true)
		{
			if (Group(StreamGroup.MUSIC).IsPlaying(name))
				return;
			Group(StreamGroup.MUSIC).Release();
			Play(name, StreamGroup.MUSIC, volume, loop);
		}

		public static void StopSound(string name)
		{
			foreach (StreamGroup group in Enum.GetValues(typeof(StreamGroup)))
				Group(group).Stop(name);
		}

		public static bool IsSoundPlaying(string name)
		{
			foreach (StreamGroup group in Enum.GetValues(typeof(StreamGroup)))
				if (Group(group).IsPlaying(name))
					return true;
			return false;
		}
	}
}
