// Stand-in for the Spine runtime's AnimationState: the animation set on each track, by name (skeleton data is not loaded).
using System.Collections.Generic;

namespace Spine
{
	public class Animation
	{
		public string name;
	}

	public class TrackEntry
	{
		public Animation animation;
	}

	public class AnimationState
	{
		readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) =>
			tracks[trackIndex] = new TrackEntry { animation = new Animation { name = animationName } };

		public void ClearTrack(int trackIndex) => tracks.Remove(trackIndex);

		public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out TrackEntry entry) ? entry : null;
	}
}
