/*
 * Kidoz provider driven by static SDK events. The constructor subscribes provider methods to the
 * SDK's init, banner, interstitial and rewarded events, and creates the SDK instance if none
 * exists. Init hands the app id and token to Kidoz.init. The init outcome and each later ready,
 * failure, open, close and reward event arrive through those handlers. They route each event to
 * whichever agent is stored, and skip it when none is set. The agents only start loads, show and
 * hide through static SDK calls, and ask the SDK whether content is loaded.
 */
using OBTAVEL.ADS.Core.Mediation.Agents;
using KidozSDK;

namespace OBTAVEL.ADS.Core.Mediation {
	[AdsProviderNet(network, true)]
	public sealed class KidozProvider : Common.AdProviderBase {
		[System.Serializable]
		public class KidozParams {
			public string AppID;
			public string Token;

			public KidozParams() { }

			public KidozParams(string AppID, string Token) {
				this.AppID = AppID;
				this.Token = Token;
			}

			public bool IsValid() {
				// Both the app id and the token must be non-empty.
				return !string.IsNullOrEmpty(AppID) && !string.IsNullOrEmpty(Token);
			}
		}

		private const string demo_publisher_id = "5";
		private const string demo_security_token = "i0tnrdwdtq0dm36cqcpg6uyuwupkj76s";

		private const string network = "Kidoz";

		private KidozProvider() : base() {
			// Subscribes on every construction; the SDK instance is created only when
			// Kidoz.Instance is still null.
			SetListeners();
			Kidoz.SetiOSAppPauseOnBackground(true);
			//Create instance
			if(Kidoz.Instance == null) Kidoz.Create();
		}

		public static KidozProvider Create() { return new KidozProvider(); }

		public override string ToString() { return network; }

		public override void Init(MediationInfo info, IAdProviderListener listener, bool children_tagged, bool for_families) {
			base.Init(info, listener,children_tagged,for_families);
			// Text equal to demo_id selects the demo publisher id and token; any other text is
			// parsed as JSON.
			var settings = info.settings.Equals(demo_id) ? new KidozParams(demo_publisher_id, demo_security_token) : UnityEngine.JsonUtility.FromJson<KidozParams>(info.settings);

			if(settings != null && settings.IsValid()) {
				// Success is not reported here. It arrives later through onKidozInitSuccess or
				// onKidozInitError, and only missing or invalid params fail at once.
				Kidoz.init(settings.AppID, settings.Token);
			} else OnInitialized(false, "Empty params");
		}

		public override void SetNativeDebug(bool debug) { }
		protected override void OnConsentUpdated() { }

		/// <summary>
		/// Returns the same fixed string for every ad type.
		/// </summary>
		public override string GetMediationName(AdType type) { return "0.8.8.0"; }

		private void SetListeners() {
			//initial
			Kidoz.initSuccess += onKidozInitSuccess;
			Kidoz.initError += onKidozInitError;

			// Listen for banners events
			Kidoz.bannerReady += bannerReady;
			Kidoz.bannerError += bannerError;
			// No-offer events go to the same handler as errors, so the agent sees them as a failed
			// load; interstitial and rewarded below do the same.
			Kidoz.bannerNoOffers += bannerError;
			Kidoz.bannerContentLoaded += bannerContentLoaded;
			Kidoz.bannerContentLoadFailed += bannerContentLoadFailed;


			// Listen for interstitial events.
			Kidoz.interstitialOpen += interstitialOpen;
			Kidoz.interstitialClose += interstitialClose;
			Kidoz.interstitialReady += interstitialReady;
			Kidoz.interstitialOnLoadFail += interstitialOnLoadFail;
			Kidoz.interstitialOnNoOffers += interstitialOnLoadFail;

			// Listen for Rewarded Offer events
			Kidoz.onRewardedDone += rewardedDone;
			Kidoz.rewardedOpen += rewardedOpen;
			Kidoz.rewardedClose += rewardedClose;
			Kidoz.rewardedReady += rewardedReady;
			Kidoz.rewardedOnLoadFail += rewardedOnLoadFail;
			Kidoz.rewardedOnNoOffers += rewardedOnLoadFail;
		}

		/// <summary>
		/// Disposing any ad type only hides it.
		/// </summary>
		public override void DisposeAd(AdType type) { HideAd(type); }

		public override bool TrySetBannerListener(IBannerListener listener) {
			// Agents take no ids; the SDK's banner, interstitial and rewarded content is driven
			// through static calls.
			banner = new BannerAgent(listener);
			return true;
		}

		public override bool TrySetInterListener(IInterstitialListener listener) {
			interstitial = new InterstitialAgent(listener);
			return true;
		}

		public override bool TrySetRewardedListener(IRewardedListener listener) {
			rewarded = new RewardedAgent(listener);
			return true;
		}

		//========================================================================================
		// kidoz children safe ads network
		// https://github.com/kidoz/kidoz-unity
		//========================================================================================
		//========================================================================================
		// BANNER
		//========================================================================================
		public sealed class BannerAgent : AdAgent
		{
			/// <summary>
			/// Smallest accepted banner; a requested size smaller in either width or height is
			/// refused.
			/// </summary>
			static AdSize supported_size = AdSize.Standard_banner_320x50;

			/// <summary>
			/// Result of the last size check. IsAdReady stays false until a supported size has been
			/// requested.
			/// </summary>
			bool size_ok;
			/// <summary>
			/// True between ShowAd and HideAd, so DisposeAd hides only a banner that is visible.
			/// </summary>
			bool banner_visible;

			public BannerAgent(IBannerListener listener) : base(listener) { }

			public override bool IsAdReady() { return size_ok && ad_ready; }

			public override string LoadAd(bool position_changed, bool size_changed)
			{
				var size = listener.GetSize();
				// Smart banners are refused outright. Otherwise each dimension must reach the
				// supported size; for example, a request narrower than the standard banner fails
				// even when its height matches.
				if(size.Equals(AdSize.Smart_banner) || size.h < supported_size.h || size.w < supported_size.w) {
					size_ok = false;
					DisposeAd();
					// Returns the error text instead of loading; DisposeAd has already hidden any
					// visible banner.
					return "NotSupportedSize";
				} else {
					size_ok = true;
					var og_pos = listener.GetPosition();
					// Starts as BOTTOM, so positions the switch does not list fall back to bottom.
					var position = Kidoz.BANNER_POSITION.BOTTOM;
					switch(og_pos)
					{
						case AdPosition.BottomCenter: position = Kidoz.BANNER_POSITION.BOTTOM; break;
						case AdPosition.BottomLeft: case AdPosition.BottomStart: position = Kidoz.BANNER_POSITION.BOTTOM_LEFT; break;
						case AdPosition.BottomRight: case AdPosition.BottomEnd: position = Kidoz.BANNER_POSITION.BOTTOM_RIGHT; break;
						case AdPosition.TopCenter: position = Kidoz.BANNER_POSITION.TOP; break;
						case AdPosition.TopRight: case AdPosition.TopEnd: position = Kidoz.BANNER_POSITION.TOP_RIGHT; break;
						case AdPosition.TopLeft: case AdPosition.TopStart: position = Kidoz.BANNER_POSITION.TOP_LEFT; break;
					}

					// A new load starts only when nothing is ready and no load is running.
					if(!IsAdReady() && !ad_loading) {
						base.LoadAd(position_changed, size_changed);
						Kidoz.loadBanner(false, position);
					} else {
						// Otherwise the existing banner is moved. If it is loaded and idle,
						// readiness is reported again so the caller can show it at the new
						// position.
						Kidoz.setBannerPosition(position);
						if(IsAdReady() && !ad_loading) OnAdReadyChanged(true, string.Empty);
					}
					return null;
				}
			}

			public override void ShowAd()
			{
				Kidoz.showBanner();
				banner_visible = true;
			}

			public override void HideAd()
			{
				banner_visible = false;
				Kidoz.hideBanner();
			}

			public override void DisposeAd()
			{
				if(banner_visible) HideAd();
			}
		}

		//========================================================================================
		// INTERSTITIAL
		//========================================================================================
		public sealed class InterstitialAgent : InterstitialBaseAgent {
			public InterstitialAgent(IInterstitialListener listener) : base(listener) { }

			/// <summary>
			/// Readiness comes straight from the SDK, not from the agent's own flags.
			/// </summary>
			public override bool IsAdReady() { return Kidoz.getIsInterstitialLoaded(); }
			public override void DisposeAd() { }

			public override string LoadAd(bool position_changed, bool size_changed) {
				// Skips the call while a load is in progress, so repeated requests start one load.
				if(!ad_loading) {
					base.LoadAd(position_changed, size_changed);
					Kidoz.loadInterstitialAd(false);
				}
				return null;
			}

			public override void ShowAd() { Kidoz.showInterstitial(); }
		}

		//========================================================================================
		// REWARDED
		//========================================================================================
		public sealed class RewardedAgent : RewardedBaseAgent {
			public RewardedAgent(IRewardedListener listener) : base(listener) { }

			public override bool IsAdReady() { return Kidoz.getIsRewardedLoaded(); }
			public override void DisposeAd() { }

			public override string LoadAd(bool position_changed, bool size_changed) {
				if(!ad_loading) {
					base.LoadAd(position_changed, size_changed);
					Kidoz.loadRewardedAd(false);
				}
				return null;
			}

			public override void ShowAd() { Kidoz.showRewarded(); }
		}

		/// <summary>
		/// Events for an ad kind whose agent is unset are dropped by these helpers.
		/// </summary>
		private static void AdReadyChanged(AdAgent agent, bool ready, string error = "")  { if(agent != null) agent.OnAdReadyChanged(ready, error); }
		private static void AdShown(InterstitialBaseAgent agent) { if(agent != null) agent.OnAdShown(); }
		private static void AdClosed(InterstitialBaseAgent agent) { if(agent != null) agent.OnAdClosed(); }

		//========================================================================================
		// LISTENERS
		//========================================================================================
		//KidozSDKListener.Banner
		#region Banner
		private void bannerContentLoaded(string value) { if(listener != null) listener.Log("Deprecated bannerContentLoaded " + value); }
		/// <summary>
		/// Both deprecated content events are only logged or warned, and change no agent state.
		/// </summary>
		private void bannerContentLoadFailed(string error) { if(listener != null) listener.Warning("Deprecated bannerContentLoadFailed " + error); }
		private void bannerReady(string value) { AdReadyChanged(banner, true); }
		private void bannerError(string error) { AdReadyChanged(banner, false, error); }
		#endregion

		//KidozSDKListener.Interstitial
		#region Interstitial
		private void interstitialOpen(string value) { AdShown(interstitial as InterstitialBaseAgent); }
		/// <summary>
		/// The as cast gives null when the stored agent is not an InterstitialBaseAgent, and
		/// AdClosed then does nothing.
		/// </summary>
		private void interstitialClose(string value) { AdClosed(interstitial as InterstitialBaseAgent); }
		private void interstitialReady(string value) { AdReadyChanged(interstitial, true); }
		private void interstitialOnLoadFail(string error) { AdReadyChanged(interstitial, false, error); }
		#endregion

		//KidozSDKListener.Rewarded
		#region Rewarded
		private void rewardedOpen(string value) { AdShown(rewarded as InterstitialBaseAgent); }
		private void rewardedClose(string value) { AdClosed(rewarded as InterstitialBaseAgent); }
		/// <summary>
		/// Forwards reward completion only when a rewarded agent is set, casting it to this file's
		/// RewardedAgent.
		/// </summary>
		private void rewardedDone(string value) { if(rewarded != null) ((RewardedAgent)rewarded).OnAdCompleted(); }
		private void rewardedReady(string value) { AdReadyChanged(rewarded, true); }
		private void rewardedOnLoadFail(string error) { AdReadyChanged(rewarded, false, error); }
		#endregion

		/// <summary>
		/// The SDK's init outcome, with its message text, becomes the provider's initialization
		/// result.
		/// </summary>
		private void onKidozInitSuccess(string value) { OnInitialized(true, value); }
		private void onKidozInitError(string error) { OnInitialized(false, error); }
	}
}
