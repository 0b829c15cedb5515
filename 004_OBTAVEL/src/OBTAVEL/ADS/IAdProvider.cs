using OBTAVEL.ADS.Core;

namespace OBTAVEL.ADS
{
	/// <summary>
	/// An ad network, found by its [AdsProviderNet] name and made by its public static Create().
	/// RequestAd returns null when the load has started, else the error.
	/// </summary>
	public interface IAdProvider
	{
		void Init(MediationInfo info, IAdProviderListener listener, bool children_tagged, bool for_families);
		void SetConsent(bool consent);
		void SetNativeDebug(bool debug);
		void SetLocation(string location);
		string GetMediationName(AdType type);
		string RequestAd(AdType type, bool position_changed, bool size_changed);
		void ShowAd(AdType type);
		void HideAd(AdType type);
		void DisposeAd(AdType type);
		bool IsAdReady(AdType type);
	}
}
