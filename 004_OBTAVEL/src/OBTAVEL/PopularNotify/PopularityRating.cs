using System;

namespace OBTAVEL.PopularNotify
{
	/// <summary>
	/// The game's place in the store's popularity rating, as the native plugin last saved it.
	/// </summary>
	public class PopularityRating : IDisposable
	{
		public static PopularityRating Builder()
		{
			return new PopularityRating();
		}

		/// <summary>
		/// The last place saved, or 0 when none was.
		/// </summary>
		public int GetLastRatingPosition()
		{
			return NativeNotifications.CallNative<int>("getLastRatingPosition");
		}

		public void Dispose()
		{
		}
	}
}
