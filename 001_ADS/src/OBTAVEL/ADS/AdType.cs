namespace OBTAVEL.ADS
{
	/// <summary>
	/// The kinds of ad the mediation serves; each has its own order of networks.
	/// </summary>
	public enum AdType
	{
		Banner,
		Interstitial,
		Rewarded,
		Native,
	}
}
