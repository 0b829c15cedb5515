namespace OBTAVEL.ADS.Core.Mediation.Common
{
	/// <summary>
	/// A network's ad unit for one ad type. LoadAd returns null when the load has started, else the
	/// error.
	/// </summary>
	public interface IAdAgent
	{
		string LoadAd(bool position_changed, bool size_changed);
		bool IsAdReady();
		void ShowAd();
		void HideAd();
		void DisposeAd();
	}
}
