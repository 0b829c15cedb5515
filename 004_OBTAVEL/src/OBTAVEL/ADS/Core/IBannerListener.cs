namespace OBTAVEL.ADS.Core
{
	/// <summary>
	/// Hears one ad slot's network. A failed load's delay is -1 for the slot's own retry interval,
	/// 0 for a retry at once, else the seconds to wait.
	/// </summary>
	public interface IBannerListener : ILogReceiver
	{
		void OnClick();
		void OnLoaded();
		void OnFailedToLoad(string message, float delay);
		AdPosition GetPosition();
		AdSize GetSize();
	}
}
