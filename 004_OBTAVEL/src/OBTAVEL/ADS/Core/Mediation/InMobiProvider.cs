/*
 * InMobi provider. Init picks demo or JSON parameters and requires an account id plus at least one
 * placement. It then creates the plugin, adding child-audience targeting when children_tagged is
 * set, and reports success after a 2-second delay. Interstitial and rewarded agents are built only
 * for non-empty placements. They share a full-screen base that tracks whether an ad is on screen,
 * so the listener hears one close per show. Each load builds a fresh SDK ad object, subscribes the
 * handlers and schedules the real load one second later. Banners are refused.
 */
using OBTAVEL.ADS.Core.Mediation.Agents;
using UnityEngine;
using System;

namespace OBTAVEL.ADS.Core.Mediation {
	[AdsProviderNet(network, true)]
	public sealed class InMobiProvider : Common.AdProviderBase {
		private const string network = "InMobi";

		private const string demo_app_id = "4028cb8b2c3a0b45012c406824e800ba";

		private const string demo_banner_id = "1467162141987";
		private const string demo_interstitial_id = "1449234710847";
		private const string demo_rewarded_id = "1465237901291";

		private InMobiParams settings;
		private InMobiAds.Api.InMobiPlugin inmobiPlugin;

		[System.Serializable]
		public class InMobiParams {
			public string AccountID;
			public string banner_PlacementID = string.Empty;
			public string inter_PlacementID = string.Empty;
			public string reward_PlacementID = string.Empty;

			public InMobiParams() { }

			public InMobiParams(string AccountID, string banner_PlacementID, string inter_PlacementID, string reward_PlacementID) {
				this.AccountID = AccountID;
				this.banner_PlacementID = banner_PlacementID;
				this.inter_PlacementID = inter_PlacementID;
				this.reward_PlacementID = reward_PlacementID;
			}

			public bool IsValid() {
				// Example: an account id with only reward_PlacementID set is valid. An account id
				// with all three placements empty, or placements without an account id, is not.
				return !string.IsNullOrEmpty(AccountID) && (!string.IsNullOrEmpty(banner_PlacementID) || !string.IsNullOrEmpty(inter_PlacementID) || !string.IsNullOrEmpty(reward_PlacementID));
			}
		}

		private InMobiProvider() : base() {}

		public static InMobiProvider Create() { return new InMobiProvider(); }

		//=============================================================================================
		// INIT
		//=============================================================================================
		public override void Init(MediationInfo info, IAdProviderListener listener, bool children_tagged, bool for_families) {
			base.Init(info, listener,children_tagged,for_families);
			// Text equal to demo_id selects built-in ids for all three ad kinds; any other text is
			// parsed as JSON.
			settings = info.settings.Equals(demo_id) ? new InMobiParams(demo_app_id, demo_banner_id,demo_interstitial_id,demo_rewarded_id) : JsonUtility.FromJson<InMobiParams>(info.settings);

			if(settings != null && settings.IsValid()) {
				inmobiPlugin = new InMobiAds.Api.InMobiPlugin(settings.AccountID);
				// Applied only for child-directed apps, before initialization is reported.
				if(children_tagged) {
					inmobiPlugin.SetEducation("EDUCATION_HIGHSCHOOLORLESS");
					inmobiPlugin.SetAge(12);
				}
				// Success is not reported synchronously; OnInitializedDone runs 2 seconds later
				// through the delayed-call helper.
				OBTAVEL.DelayedCallHandler.DelayedCall(OnInitializedDone, 2f, true);
			} else OnInitialized(false, "Empty IDs");
		}

		public override void SetNativeDebug(bool debug) {
			// Can only turn debug logging on; passing false leaves the current level as it is.
			if(debug && inmobiPlugin != null) inmobiPlugin.SetLogLevel("DEBUG");
		}

		protected override void OnConsentUpdated() { }

		public override string ToString() { return network; }

		/// <summary>
		/// Returns the same fixed string for every ad type.
		/// </summary>
		public override string GetMediationName(AdType type) { return "8.0.7"; }

		public override bool TrySetBannerListener(IBannerListener listener) { return false; }

		public override bool TrySetInterListener(IInterstitialListener listener) {
			// An empty placement is refused; a non-numeric one throws, because the agent
			// constructor validates it.
			if(string.IsNullOrEmpty(settings.inter_PlacementID)) return false;
			interstitial = new InterstitialAgent(settings.inter_PlacementID, listener);
			return true;
		}

		public override bool TrySetRewardedListener(IRewardedListener listener) {
			// Same rule as for interstitials: an empty placement returns false before any agent is
			// built.
			if(string.IsNullOrEmpty(settings.reward_PlacementID)) return false;
			rewarded = new RewardedAgent(settings.reward_PlacementID, listener); 
			return true;
		}

		//=============================================================================================
		// PARENT AGENTS
		//=============================================================================================
		private abstract class InMobiAgent : AdAgent {
			protected string placementId;

			public InMobiAgent(string placement, IBannerListener listener) : base(listener) {
				// Example: "" throws ArgumentNullException, "12a" throws ArgumentException when
				// the loop reaches index 2, and "123" is accepted.
				if(string.IsNullOrEmpty(placement)) throw new ArgumentNullException("Empty placement");
				for(int a = 0; a < placement.Length; a++) {
					if(!char.IsNumber(placement, a)) throw new ArgumentException("Letters are not supported");
				}
				placementId = placement.Trim();
			}

			/// <summary>
			/// Load failures pass the SDK's error text and -1 to the base.
			/// </summary>
			public virtual void HandleAdLoadFailed(object sender, InMobiAds.Api.AdLoadFailedEventArgs args) { OnAdReadyChanged(false, args.Error, -1); }
		}

		private abstract class FullScreenAgent : InMobiAgent {
			/// <summary>
			/// Set by ShowAd and cleared on the first close, so repeated dismiss or display-failed
			/// events call OnClosed once per show.
			/// </summary>
			private bool is_showing = false;

			public FullScreenAgent(string placement, IInterstitialListener listener) : base(placement, listener) { }

			public void OnAdClosed(object sender = null, EventArgs arg = null) {
				if(is_showing) {
					is_showing = false;
					// Clears ad_ready so the ad that was just shown is no longer counted as
					// available.
					ad_ready = false;
					((IInterstitialListener)listener).OnClosed();
				}
			}
			public void OnAdShown(object sender = null, EventArgs arg = null) { ((IInterstitialListener)listener).OnShown(); }

			/// <summary>
			/// Only raises the showing flag. Subclasses call it just before the SDK Show, so the
			/// close callback that follows is accepted.
			/// </summary>
			public override void ShowAd() { is_showing = true; }
			public override void DisposeAd() { }

			/// <summary>
			/// Only logs; readiness is reported through the load-succeeded handler instead.
			/// </summary>
			public virtual void HandleAdReceived(object sender, EventArgs args) { MonoBehaviour.print("HandleAdReceived event received"); }

			public virtual void HandleAdDisplayFailed(object sender, EventArgs args) {
				Debug.LogError("@ Ads @ Facebook HandleAdDisplayFailed event received");
				// A failed display goes through the close path, which reaches the listener only if
				// ShowAd had marked the agent as showing.
				OnAdClosed(null, null);
			}

			public sealed override void HideAd() { }
		}

		//=============================================================================================
		// INTERSTITIAL
		//=============================================================================================
		private sealed class InterstitialAgent : FullScreenAgent {
			private InMobiAds.Api.InterstitialAd interstitialAd;

			public InterstitialAgent(string placement, IInterstitialListener listener) : base(placement, listener) { }

			public override string LoadAd(bool position_changed, bool size_changed) {
				// Each call builds a new SDK ad object for the placement and subscribes every
				// handler to it.
				interstitialAd = new InMobiAds.Api.InterstitialAd(placementId);
				interstitialAd.OnAdLoadSucceeded += OnAdLoaded;
				interstitialAd.OnAdLoadFailed += HandleAdLoadFailed;
				interstitialAd.OnAdDismissed += OnAdClosed;
				interstitialAd.OnUserLeftApplication += OnAdClicked;
				interstitialAd.OnAdReceived += HandleAdReceived;
				interstitialAd.OnAdDisplayFailed += HandleAdDisplayFailed;
				interstitialAd.OnAdWillDisplay += OnAdShown;
				// The load itself starts one second later through the delayed-call helper, while
				// this method returns null at once.
				OBTAVEL.DelayedCallHandler.DelayedCall(interstitialAd.LoadAd, 1.0f, true);
				return null;
			}

			/// <summary>
			/// Asks the current SDK object, so it is false before the first LoadAd.
			/// </summary>
			public override bool IsAdReady() { return interstitialAd != null && interstitialAd.isReady(); }
			public override void ShowAd() {
				// Does nothing when not ready. base.ShowAd runs first so the dismiss handler sees
				// the showing flag.
				if(IsAdReady()) {
					base.ShowAd();
					interstitialAd.Show();
				}
			}
		}

		//=============================================================================================
		// REWARD
		//=============================================================================================
		private sealed class RewardedAgent : FullScreenAgent {
			private InMobiAds.Api.RewardedVideoAd rewardedVideoAd;

			public RewardedAgent(string placement, IRewardedListener listener) : base(placement, listener) { }

			public void OnAdCompleted(object sender, InMobiAds.Api.AdRewardActionCompletedEventArgs args) { ((IRewardedListener)listener).OnCompleted(); }

			public override string LoadAd(bool position_changed, bool size_changed) {
				rewardedVideoAd = new InMobiAds.Api.RewardedVideoAd(placementId);
				rewardedVideoAd.OnAdLoadSucceeded += OnAdLoaded;
				rewardedVideoAd.OnAdLoadFailed += HandleAdLoadFailed;
				rewardedVideoAd.OnAdDismissed += OnAdClosed;
				rewardedVideoAd.OnUserLeftApplication += OnAdClicked;
				rewardedVideoAd.OnAdReceived += HandleAdReceived;
				rewardedVideoAd.OnAdDisplayFailed += HandleAdDisplayFailed;
				rewardedVideoAd.OnAdWillDisplay += OnAdShown;

				// Besides the shared handlers, the rewarded object reports reward completion,
				// which reaches the listener as OnCompleted.
				rewardedVideoAd.OnAdRewardActionCompleted += OnAdCompleted;
				OBTAVEL.DelayedCallHandler.DelayedCall(rewardedVideoAd.LoadAd, 1.0f, true);
				return null;
			}

			public override bool IsAdReady() { return rewardedVideoAd != null && rewardedVideoAd.isReady(); }
			public override void ShowAd() {
				// Same order as for interstitials: the showing flag is set before the SDK Show,
				// and only when an ad is ready.
				if(IsAdReady()) {
					base.ShowAd();
					rewardedVideoAd.Show();
				}
			}
		}
	}
}
