/*
 * Base for AdMob-backed providers. A static constructor starts the Google Mobile Ads SDK from the
 * app-wide settings. Init fills the shared settings, either from a subclass's demo parameters or
 * by parsing the mediation JSON. The nested agent base holds the ad unit, the content settings and
 * a consent flag, and OnConsentUpdated pushes consent changes into every Google agent.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using OBTAVEL.ADS.Core.Mediation.Agents;

namespace OBTAVEL.ADS.Core.Mediation.Common {
	/// <summary> Google Admob Provider base component </summary>
	public abstract class GoogleBaseProvider : AdProviderBase {
		protected GoogleAdsParams settings;

		protected const string demo_app_id = "ca-app-pub-3940256099942544~3347511713";

		/// <summary>
		/// Runs once, before the first instance of any subclass is built. The SDK is initialized
		/// only when an app id is configured, but the iOS pause-on-background flag is set either
		/// way.
		/// </summary>
		static GoogleBaseProvider() {
			string admob_app_id = AdsSettings.settings.admob_app_id;

			//START  GoogleAds Initialization.
			//https://developers.google.com/admob/unity/start
			if(!string.IsNullOrEmpty(admob_app_id)) MobileAds.Initialize(admob_app_id);
			MobileAds.SetiOSAppPauseOnBackground(true);
			//END GoogleAds Initialization Only ONCE
		}

		protected GoogleBaseProvider() { }

		[System.Serializable]
		public class GoogleAdsParams {
			public string AppID = string.Empty;
			public string banner_AdUnit = string.Empty;
			public string inter_AdUnit = string.Empty;
			public string reward_AdUnit = string.Empty;

			public GoogleAdsParams() { }

			public GoogleAdsParams(string AppID, string banner_AdUnit, string inter_AdUnit, string reward_AdUnit) {
				this.AppID = AppID;
				this.banner_AdUnit = banner_AdUnit;
				this.inter_AdUnit = inter_AdUnit;
				this.reward_AdUnit = reward_AdUnit;
			}
		}

		public override void Init(MediationInfo info, IAdProviderListener listener, bool children_tagged, bool for_families) {
			base.Init(info, listener, children_tagged, for_families);
			// When the settings text equals demo_id, the subclass supplies fixed test units; any
			// other text is parsed as JSON into GoogleAdsParams.
			settings = info.settings.Equals(demo_id) ? GetDemoParams() : JsonUtility.FromJson<GoogleAdsParams>(info.settings);
		}
		
		protected abstract GoogleAdsParams GetDemoParams();

		protected override void OnConsentUpdated() {
			var ads = System.Enum.GetValues(typeof(AdType));
			for(int a = 0; a < ads.Length; a++) {
				// Walks every AdType value. Only agents that derive from GoogleAdAgent get the
				// flag; ad types with no agent, or with another agent kind, are skipped.
				if(GetAdAgent((AdType)ads.GetValue(a)) is GoogleAdAgent agent) agent.SetConsent(consent);
			}
		}

		public override void SetNativeDebug(bool debug) { }

		public override string GetMediationName(AdType type) {
			string mediation = string.Empty;
			try {
				if(GetAdAgent(type) is GoogleAdAgent agent) mediation = agent.GetMediation();
			} catch(System.Exception ex) {
				// Any exception from the agent query is reported as a warning, and the method then
				// returns an empty string.
				if(listener != null) listener.Warning(ex.Message);
			}
			return mediation;
		}

		protected abstract class GoogleAdAgent : AdAgent {
			protected string ad_unit;
			protected AdContentSettings ad_content_settings;

			/// <summary>
			/// Stays false until SetConsent is called; the concrete agents pass it into the
			/// requests they build.
			/// </summary>
			protected bool consent;

			public GoogleAdAgent(IBannerListener listener, string ad_unit, AdContentSettings ad_content_settings) : base(listener) {
				// Rejects a null or empty unit up front, so an agent never exists without a unit
				// to load.
				if(string.IsNullOrEmpty(ad_unit)) throw new System.ArgumentException("Empty ad unit");
				this.ad_unit = ad_unit;
				this.ad_content_settings = ad_content_settings;
			}

			public void SetConsent(bool consent) { this.consent = consent; }

			public abstract string GetMediation();
		}
	}
}
