// Stand-in for the Spine runtime's AnimationState: tracks that play named animations for a placeholder duration.
using System.Collections.Generic;

namespace Spine
{
	public class Animation
	{
		// Skeleton data is not loaded, so every animation lasts this long.
		internal const float PlaceholderDuration = 1f;
		public string name;
		public float duration = PlaceholderDuration;
	}

	public class TrackEntry
	{
		public Animation animation;
		public bool loop;
		public float trackTime;
	}

	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);
		public event TrackEntryDelegate Start, Complete, End;
		readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			ClearTrack(trackIndex);
			var entry = new TrackEntry { animation = new Animation { name = animationName }, loop = loop };
			tracks[trackIndex] = entry;
			Start?.Invoke(entry);
			return entry;
		}

		public void ClearTrack(int trackIndex)
		{
			if (tracks.Remove(trackIndex, out TrackEntry entry)) End?.Invoke(entry);
		}

		public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out TrackEntry entry) ? entry : null;

		// Complete comes each time a looping animation ends a cycle, and once for one that does not loop.
		internal void Update(float delta)
		{
			foreach (TrackEntry entry in new List<TrackEntry>(tracks.Values))
			{
				float before = entry.trackTime, d = entry.animation.duration;
				entry.trackTime += delta;
				if (entry.loop ? (int)(entry.trackTime / d) > (int)(before / d) : before < d && entry.trackTime >= d) Complete?.Invoke(entry);
			}
		}
	}
}
