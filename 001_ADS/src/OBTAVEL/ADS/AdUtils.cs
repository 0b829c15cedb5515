using UnityEngine;

namespace OBTAVEL.ADS
{
	public static class AdUtils
	{
		/// <summary>
		/// An ad's size in this screen's pixels, the screen's shorter side being 320 points, as a
		/// phone's is. Example: 320x50 on 1920x1080 gives 1080x168.75.
		/// </summary>
		public static Vector2 GetAdSizeForCurrentScreen(AdSize size)
		{
			return new Vector2(size.w, size.h) * (Mathf.Min(Screen.width, Screen.height) / 320f);
		}
	}
}
