using OBTAVEL.ADS.Core;
using OBTAVEL.ADS.Core.Mediation;
using OBTAVEL.ADS.Core.Mediation.Agents;
using OBTAVEL.ADS.Core.Mediation.Common;
using TargetAdService;
using UnityEngine;
using UnityEngine.Video;

namespace OBTAVEL.ADS.TargetAd {
	/// <summary>
	/// The house ad: an interstitial that promotes one of the maker's apps from the promo service's
	/// catalogue in an InterstitialView. It serves no banner or rewarded ads.
	/// </summary>
	[AdsProviderNet(AdNetwork.OBTAVELTarget, true)]
	public sealed class OBTAVELTargetProvider : AdProviderBase {
		private const int closeDelaySeconds = 5;

		private OBTAVELTargetProvider() : base() { }

		public static OBTAVELTargetProvider Create() { return new OBTAVELTargetProvider(); }

		public override void Init(MediationInfo info, IAdProviderListener listener, bool children_tagged, bool for_families) {
			base.Init(info, listener, children_tagged, for_families);
			OnInitializedDone();
		}

		protected override void OnConsentUpdated() { }
		public override void SetNativeDebug(bool debug) { }
		public override string GetMediationName(AdType type) { return AdNetwork.OBTAVELTarget; }

		public override bool TrySetBannerListener(IBannerListener listener) { return false; }
		public override bool TrySetRewardedListener(IRewardedListener listener) { return false; }

		public override bool TrySetInterListener(IInterstitialListener listener) {
			interstitial = new InterstitialAgent(listener);
			return true;
		}

		/// <summary>
		/// A load picks an app of the catalogue; its show builds the view, used up by its close.
		/// </summary>
		private sealed class InterstitialAgent : InterstitialBaseAgent {
			private CachedApp app;
			private InterstitialView view;

			public InterstitialAgent(IInterstitialListener listener) : base(listener) { }

			public override string LoadAd(bool position_changed, bool size_changed) {
				base.LoadAd(position_changed, size_changed);
				PromoCatalogue.Load(OnCatalogue);
				return null;
			}

			private void OnCatalogue(PromotedApp[] apps) {
				if (apps.Length == 0) {
					OnAdReadyChanged(false, "No apps");
					return;
				}
				PromotedApp promo = apps[Random.Range(0, apps.Length)];
				Texture2D iconTexture;
				Sprite icon = Texture2DUtils.TryLoad(promo.icon, out iconTexture, TextureFormat.RGBA32)
					? Sprite.Create(iconTexture, new Rect(0f, 0f, iconTexture.width, iconTexture.height), new Vector2(0.5f, 0.5f))
					: null;
				app = new CachedApp(promo.name, icon, promo.store, promo.image, promo.video);
				OnAdLoaded();
			}

			public override bool IsAdReady() { return app != null; }

			public override void DisposeAd() { app = null; }

			public override void ShowAd() {
				if (app == null) {
					return;
				}
				CachedApp shown = app;
				app = null;
				bool hasVideo = shown.GetVideoPathOrNull() != null;
				view = new InterstitialView(shown, Close, () => Install(shown), closeDelaySeconds, hasVideo ? AdContent.Video : AdContent.StaticOnly);
				if (hasVideo) {
					view.CreateVideoView(Shown, null, null);
				}
				else {
					view.ShowStaticOnly();
					Shown(null);
				}
			}

			/// <summary>
			/// The video is prepared, or failed and the view went static: Play starts a prepared
			/// video and skips a static view.
			/// </summary>
			private void Shown(VideoPlayer player) {
				view.Play();
				view.CreateInstallPanel();
				OnAdShown();
			}

			private void Close() {
				view.Destroy();
				view = null;
				OnAdClosed();
			}

			private void Install(CachedApp shown) {
				Application.OpenURL(shown.storeUrl);
				OnAdClicked();
			}
		}
	}
}
