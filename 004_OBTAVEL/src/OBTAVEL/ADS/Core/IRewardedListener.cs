namespace OBTAVEL.ADS.Core
{
	public interface IRewardedListener : IInterstitialListener
	{
		/// <summary>
		/// The video was watched through: the player earns the reward.
		/// </summary>
		void OnCompleted();
	}
}
