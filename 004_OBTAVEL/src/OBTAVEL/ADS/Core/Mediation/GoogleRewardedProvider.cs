/*
 * AdMob provider for rewarded ads only. Init reports at once whether a rewarded unit is
 * configured, and TrySetRewardedListener builds the agent that wraps the SDK's rewarded video
 * object. The agent forwards the SDK's loaded, failed, opening, closed, rewarded and leaving-app
 * events to the listener. Banner and interstitial requests are refused.
 */
using GoogleMobileAds.Api;
using OBTAVEL.ADS.Core.Mediation.Common;

namespace OBTAVEL.ADS.Core.Mediation {
	/// <summary> Admob Rewarded Provider component </summary>
	[AdsProviderNetAttribute(network)]
	public class GoogleRewardedProvider : GoogleBaseProvider {
		public const string network = "AdMobRewarded";

		protected const string demo_rewarded_ad_unit = "ca-app-pub-3940256099942544/5224354917";

		private static GoogleRewardedProvider instance = null;

		private GoogleRewardedProvider() : base() { }

		public static GoogleRewardedProvider Create() {
			// One-time factory: the first call stores and returns a new provider, and every later
			// call returns null.
			if(instance == null) return instance = new GoogleRewardedProvider();
			else return null;
		}

		public override void Init(MediationInfo info, IAdProviderListener listener, bool children_tagged, bool for_families) {
			base.Init(info, listener, children_tagged, for_families);
			// Demo params fill only the rewarded unit with a non-empty constant, so demo mode
			// passes this check.
			if(!string.IsNullOrEmpty(settings.reward_AdUnit)) OnInitialized(true, string.Empty);
			else OnInitialized(false, "Empty ad units");
		}

		protected override GoogleAdsParams GetDemoParams() {
			return new GoogleAdsParams(string.Empty, string.Empty, string.Empty, demo_rewarded_ad_unit);
		}


		public override string ToString() { return network; }

		public override bool TrySetRewardedListener(IRewardedListener listener) {
			// The agent constructor throws ArgumentException when the rewarded unit is empty.
			rewarded = new RewardedAgent(listener, settings.reward_AdUnit, ad_content_settings);
			return true;
		}

		public override bool TrySetBannerListener(IBannerListener listener) { return false; }
		public override bool TrySetInterListener(IInterstitialListener listener) { return false; }

		//======================================================================================================
		//REWARD
		//======================================================================================================
		protected class RewardedAgent : GoogleAdAgent {
			private RewardBasedVideoAd rewarded;

			public RewardedAgent(IRewardedListener listener, string ad_unit, AdContentSettings settings) : base(listener, ad_unit, settings) {
				// Takes the SDK's Instance object rather than creating one. When it is null, no
				// handlers are attached and the load, show and mediation calls do nothing.
				rewarded = RewardBasedVideoAd.Instance;
				if(rewarded != null) {
					rewarded.OnAdClosed += OnAdClosed;
					rewarded.OnAdFailedToLoad += OnAdFailedToLoad;
					rewarded.OnAdLeavingApplication += OnAdClicked;
					rewarded.OnAdLoaded += OnAdLoaded;
					rewarded.OnAdRewarded += OnAdCompleted;
					rewarded.OnAdOpening += OnAdShown;
				}
			}

			public void OnAdClosed(object sender, System.EventArgs e) {
				// Marks the shown ad as used before telling the listener it closed.
				ad_ready = false;
				((IInterstitialListener)listener).OnClosed();
			}

			public void OnAdShown(object sender, System.EventArgs e) { ((IInterstitialListener)listener).OnShown(); }
			public void OnAdCompleted(object sender, System.EventArgs e) { ((IRewardedListener)listener).OnCompleted(); }

			/// <summary>
			/// Readiness comes from the SDK object's IsLoaded, not from the base's ad_ready flag.
			/// </summary>
			public override bool IsAdReady() { return rewarded != null && rewarded.IsLoaded(); }

			public override string LoadAd(bool position_changed, bool size_changed) {
				// A call while a load is pending is refused and only logged, so at most one
				// request from this agent is in flight.
				if(rewarded != null && !ad_loading) {
					base.LoadAd(position_changed, size_changed);
					// The request carries this agent's content settings and the consent flag last
					// pushed by the provider.
					AdRequest request = GoogleAdsRequest.Build(ad_content_settings, consent);
					rewarded.LoadAd(request, ad_unit);
				} else {
					UnityEngine.Debug.LogError("Can't load rewardedAd: " + (ad_loading ? " another load is in  progress" : "rewarded is Null"));
				}
				// Every path returns null; the outcome arrives later through OnAdLoaded or
				// OnAdFailedToLoad.
				return null;
			}

			public override void ShowAd() {
				if(rewarded != null) rewarded.Show();
			}

			public override void DisposeAd() { }
			public override string GetMediation() { return rewarded != null ? rewarded.MediationAdapterClassName() : string.Empty; }
			/// <summary>
			/// Reports not-ready, passing the SDK's message and -1 to the base.
			/// </summary>
			private void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e) { OnAdReadyChanged(false, e.Message, -1); }
			public override void HideAd() { }
		}
	}
}
