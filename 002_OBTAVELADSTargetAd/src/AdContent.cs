namespace OBTAVEL.ADS.TargetAd {
	/// <summary>
	/// What an InterstitialView shows: the video, then the picture; or the picture alone.
	/// </summary>
	public enum AdContent {
		Video,
		StaticOnly
	}
}
