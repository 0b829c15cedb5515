namespace OBTAVEL.ADS.Core
{
	/// <summary>
	/// Makes a network's agent for one ad type with the slot's listener; false if the network does
	/// not serve that type.
	/// </summary>
	public interface IAdAgentFactory
	{
		bool TrySetBannerListener(IBannerListener listener);
		bool TrySetInterListener(IInterstitialListener listener);
		bool TrySetRewardedListener(IRewardedListener listener);
	}
}
