using OBTAVEL.Audio;

namespace OBTAVEL
{
	/// <summary>
	/// The game's sounds: PlaySound returns the clip's length, which the levels wait on.
	/// </summary>
	public class AudioController : AudioControllerBase
	{
		public static float PlaySound(string name, StreamGroup group = StreamGroup.FX, float volume = 1f, bool loop = false)
		{
			return Play(name, group, volume, loop);
		}

		public static AudioGroup GetGroup(StreamGroup group)
		{
			return Group(group);
		}
	}
}
