// Stands in for the InMobi SDK (InMobiAds.Api): interstitial and rewarded video ads by placement, served by the
// ad stand-ins' host (network name "InMobi", see Host.AdNoFill).
using System;
using UnityEngine;

namespace InMobiAds.Api
{
	public class InMobiPlugin
	{
		/// <summary>
		/// Every call on this class is ignored, so the account id, age, education and log level
		/// reach no SDK, unlike InMobi's plugin, which passes them on.
		/// </summary>
		public InMobiPlugin(string accountId) { }
		public void SetEducation(string education) { }
		public void SetAge(int age) { }
		public void SetLogLevel(string logLevel) { }
	}

	public class AdLoadFailedEventArgs : EventArgs
	{
		public string Error { get; set; }
	}

	public class AdRewardActionCompletedEventArgs : EventArgs { }

	public class InterstitialAd
	{
		readonly AdUnit unit;
		public event EventHandler<EventArgs> OnAdLoadSucceeded, OnAdDismissed, OnUserLeftApplication, OnAdReceived, OnAdDisplayFailed, OnAdWillDisplay;
		public event EventHandler<AdLoadFailedEventArgs> OnAdLoadFailed;

		public InterstitialAd(string placementId) { unit = new AdUnit("InMobi", placementId); }

		public void LoadAd() => unit.Load(() => { OnAdReceived?.Invoke(this, EventArgs.Empty); OnAdLoadSucceeded?.Invoke(this, EventArgs.Empty); },
			e => OnAdLoadFailed?.Invoke(this, new AdLoadFailedEventArgs { Error = e }));
		public bool isReady() => unit.loaded;
		public void Show() => unit.Show(() => OnAdWillDisplay?.Invoke(this, EventArgs.Empty), () => { Rewarded(); OnAdDismissed?.Invoke(this, EventArgs.Empty); });
		protected virtual void Rewarded() { }
	}

	// The reward comes just before the dismiss.
	public class RewardedVideoAd : InterstitialAd
	{
		public event EventHandler<AdRewardActionCompletedEventArgs> OnAdRewardActionCompleted;
		public RewardedVideoAd(string placementId) : base(placementId) { }
		protected override void Rewarded() => OnAdRewardActionCompleted?.Invoke(this, new AdRewardActionCompletedEventArgs());
	}
}
