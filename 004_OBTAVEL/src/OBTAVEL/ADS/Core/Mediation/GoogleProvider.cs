using GoogleMobileAds.Api;
using OBTAVEL.ADS.Core.Mediation.Common;

namespace OBTAVEL.ADS.Core.Mediation {
	/// <summary> Admob banner and interstitial provider; each entry (High, Mid, Low) has its own ad units </summary>
	[AdsProviderNet(AdNetwork.Admob)]
	public class GoogleProvider : GoogleBaseProvider {
		protected const string demo_banner_ad_unit = "ca-app-pub-3940256099942544/6300978111";
		protected const string demo_inter_ad_unit = "ca-app-pub-3940256099942544/1033173712";

		/// <summary>
		/// The constructor is private so that instances come only from Create.
		/// </summary>
		private GoogleProvider() : base() { }

		public static GoogleProvider Create() { return new GoogleProvider(); }

		public override void Init(MediationInfo info, IAdProviderListener listener, bool children_tagged, bool for_families) {
			base.Init(info, listener, children_tagged, for_families);
			// Init succeeds if either ad unit is set. The slot whose ad unit is empty fails when
			// its agent is made.
			if(!string.IsNullOrEmpty(settings.banner_AdUnit) || !string.IsNullOrEmpty(settings.inter_AdUnit)) OnInitialized(true, string.Empty);
			else OnInitialized(false, "Empty ad units");
		}

		protected override GoogleAdsParams GetDemoParams() {
			return new GoogleAdsParams(demo_app_id, demo_banner_ad_unit, demo_inter_ad_unit, string.Empty);
		}

		public override string ToString() { return AdNetwork.Admob; }

		// The agents throw ArgumentException for an empty ad unit: the slot is then disabled.
		public override bool TrySetBannerListener(IBannerListener listener) {
			banner = new BannerAgent(listener, settings.banner_AdUnit, ad_content_settings);
			return true;
		}

		public override bool TrySetInterListener(IInterstitialListener listener) {
			interstitial = new InterstitialAgent(listener, settings.inter_AdUnit, ad_content_settings);
			return true;
		}

		/// <summary>
		/// Rewarded ads are not offered, so the rewarded agent stays null.
		/// </summary>
		public override bool TrySetRewardedListener(IRewardedListener listener) { return false; }

		//======================================================================================================
		//BANNER: each load makes a new view at the slot's position and size, hidden until shown
		//======================================================================================================
		protected class BannerAgent : GoogleAdAgent {
			private BannerView view;

			public BannerAgent(IBannerListener listener, string ad_unit, AdContentSettings settings) : base(listener, ad_unit, settings) { }

			public override string LoadAd(bool position_changed, bool size_changed) {
				// The old view is destroyed first, so a reload never leaves two views on screen.
				DisposeAd();
				var size = listener.GetSize();
				view = new BannerView(ad_unit, new GoogleMobileAds.Api.AdSize(size.w, size.h), GetPosition(listener.GetPosition()));
				view.OnAdLoaded += OnAdLoaded;
				view.OnAdFailedToLoad += (sender, e) => OnAdReadyChanged(false, e.Message);
				view.OnAdLeavingApplication += OnAdClicked;
				// The view stays hidden until ShowAd, even after it loads.
				view.Hide();
				base.LoadAd(position_changed, size_changed);
				// The handlers are attached before the request, so a fast load or failure is not
				// missed.
				view.LoadAd(GoogleAdsRequest.Build(ad_content_settings, consent));
				// Null means the request was sent. Failures arrive through OnAdFailedToLoad.
				return null;
			}

			private static GoogleMobileAds.Api.AdPosition GetPosition(AdPosition position) {
				switch(position) {
					case AdPosition.TOP: return GoogleMobileAds.Api.AdPosition.Top;
					// Both names for each corner map to the same position.
					case AdPosition.TOP_LEFT: case AdPosition.TopStart: return GoogleMobileAds.Api.AdPosition.TopLeft;
					case AdPosition.TOP_RIGHT: case AdPosition.TopEnd: return GoogleMobileAds.Api.AdPosition.TopRight;
					case AdPosition.BOTTOM_LEFT: case AdPosition.BottomStart: return GoogleMobileAds.Api.AdPosition.BottomLeft;
					case AdPosition.BOTTOM_RIGHT: case AdPosition.BottomEnd: return GoogleMobileAds.Api.AdPosition.BottomRight;
					// Any other value falls back to the bottom centre.
					default: return GoogleMobileAds.Api.AdPosition.Bottom;
				}
			}

			public override void ShowAd() { if(view != null) view.Show(); }
			public override void HideAd() { if(view != null) view.Hide(); }

			public override void DisposeAd() {
				if(view != null) view.Destroy();
				view = null;
				// The readiness flag is cleared because the view is gone.
				ad_ready = false;
			}

			/// <summary>
			/// This is empty before the first load and after DisposeAd.
			/// </summary>
			public override string GetMediation() { return view != null ? view.MediationAdapterClassName() : string.Empty; }
		}

		//======================================================================================================
		//INTERSTITIAL: each load makes a new ad, used up by its show
		//======================================================================================================
		protected class InterstitialAgent : GoogleAdAgent {
			private InterstitialAd ad;

			public InterstitialAgent(IInterstitialListener listener, string ad_unit, AdContentSettings settings) : base(listener, ad_unit, settings) { }

			public override string LoadAd(bool position_changed, bool size_changed) {
				DisposeAd();
				ad = new InterstitialAd(ad_unit);
				ad.OnAdLoaded += OnAdLoaded;
				ad.OnAdFailedToLoad += (sender, e) => OnAdReadyChanged(false, e.Message);
				// The cast holds because the constructor only takes an IInterstitialListener.
				ad.OnAdOpening += (sender, e) => ((IInterstitialListener)listener).OnShown();
				ad.OnAdClosed += (sender, e) => ((IInterstitialListener)listener).OnClosed();
				ad.OnAdLeavingApplication += OnAdClicked;
				base.LoadAd(position_changed, size_changed);
				ad.LoadAd(GoogleAdsRequest.Build(ad_content_settings, consent));
				return null;
			}

			/// <summary>
			/// Readiness comes from the ad itself, not from ad_ready.
			/// </summary>
			public override bool IsAdReady() { return ad != null && ad.IsLoaded(); }
			public override void ShowAd() { if(IsAdReady()) ad.Show(); }
			/// <summary>
			/// An interstitial has nothing to hide. OnClosed reports its end.
			/// </summary>
			public override void HideAd() { }

			public override void DisposeAd() {
				if(ad != null) ad.Destroy();
				ad = null;
			}

			public override string GetMediation() { return ad != null ? ad.MediationAdapterClassName() : string.Empty; }
		}
	}
}
