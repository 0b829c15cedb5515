namespace OBTAVEL.ADS.Core
{
	/// <summary>
	/// This extends IBannerListener, so an interstitial listener can be held where a banner
	/// listener is expected.
	/// </summary>
	public interface IInterstitialListener : IBannerListener
	{
		void OnShown();
		void OnClosed();
	}
}
