using System;
using UnityEngine;
using ChartboostSDK;
using OBTAVEL.ADS.Core.Mediation.Agents;
using OBTAVEL.ADS.Core.Mediation.Common;

namespace OBTAVEL.ADS.Core.Mediation {
    using CBLocation = ChartboostSDK.CBLocation;

    /// <summary>
    /// The second attribute argument is passed to the mediation registry for Chartboost.
    /// </summary>
    [AdsProviderNet(AdNetwork.Chartboost, true)]
    public class ChartboostProvider : AdProviderBase {

        [Serializable]
        public class ChartboostParams {
            public string AppID;
            public string AppSignature;

            public ChartboostParams() { }

            public ChartboostParams(string AppID, string AppSignature) {
                this.AppID = AppID;
                this.AppSignature = AppSignature;
            }

            public bool IsValid() { return !string.IsNullOrEmpty(AppID) && !string.IsNullOrEmpty(AppSignature); }
        }

        /// <summary>
        /// Chartboost events are static, so only one provider subscribes. Create returns null after
        /// the first call.
        /// </summary>
        private static ChartboostProvider instance;
        private const string network = "Chartboost";

        private const bool REQUEST_ON_FIRST_SESSION = false;
        private const bool AUTO_CHACHE = false;

        private const string demo_app_id = "YOUR_CHARTBOOST_DEMO_APP_ID";
        private const string demo_app_signature = "YOUR_CHARTBOOST_DEMO_APP_SIGNATURE";

        /// <summary>
        /// Both fullscreen agents use the default location, so callbacks are not told apart by
        /// location.
        /// </summary>
        private CBLocation location = CBLocation.Default; 

        /// <summary>
        /// Private, so that the SDK event handlers are attached exactly once through Create.
        /// </summary>
        private ChartboostProvider() {
            // Fired after the Chartboost SDK has successfully initialized
            Chartboost.didInitialize += didInitialize;

            // Fired when an interstitial fails to load
            Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;        
            
            // Fired after an interstitial has been dismissed
            Chartboost.didDismissInterstitial += didDismissInterstitial;
            
            // Fired after an interstitial has been clicked
            Chartboost.didClickInterstitial += didClickInterstitial;

            // Fired when an interstitial has been successfully cached
            Chartboost.didCacheInterstitial += didCacheInterstitial;
            
            // Fired before a Chartboost interstitial is presented, 
            // return false in the event that you do not want Chartboost
            // to autonomously present the interstitial view controller.
            Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
            
            // Fired after an attempt to record a click has failed for Default location
            Chartboost.didFailToRecordClick += didFailToRecordClick;
            
            // Fired when a rewarded video failed to load
            Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;        
            
            // Fired after the rewarded video has been dismissed
            Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
            
            // Fired after the user clicked the rewarded video
            Chartboost.didClickRewardedVideo += didClickRewardedVideo;

            // Fired when the rewarded video has been successfully cached
            Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
            
            // Fired before a Chartboost rewarded video is presented,
            // return false in the event that you do not want Chartboost
            // to autonomously present the rewarded video.
            Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;

            // Fired when the rewarded video has successfully finished playing
            Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;

            Chartboost.willDisplayVideo += willDisplayVideo;
        }

        /// <summary>
        /// Returns the instance only on the first call. Later calls get null, so a second provider
        /// is never created.
        /// </summary>
        public static ChartboostProvider Create() { return instance == null ? instance = new ChartboostProvider() : null; }

        public override string ToString() { return network; }

        public override void Init(MediationInfo info, IAdProviderListener listener, bool children_tagged, bool for_families) {
            base.Init(info, listener, children_tagged, for_families);

            bool demo = info.settings.Equals(demo_id);

            ChartboostParams settings = demo ?
                new ChartboostParams(demo_app_id, demo_app_signature) :
                JsonUtility.FromJson<ChartboostParams>(info.settings);

            // Initialization finishes asynchronously in didInitialize. Only invalid params fail
            // right away.
            if (settings != null && settings.IsValid())
                Chartboost.CreateWithAppId(settings.AppID, settings.AppSignature);
            else
                OnInitialized(false, "Empty params");
        }

        /// <summary>
        /// Consent is ignored until the SDK is initialized. didInitialize applies it afterwards
        /// through SetUpSDKSettings.
        /// </summary>
        protected override void OnConsentUpdated() {
            if (Chartboost.isInitialized()) Chartboost.setPIDataUseConsent(consent ? CBPIDataUseConsent.YesBehavioral : CBPIDataUseConsent.NoBehavioral);
        }

        /// <summary>
        /// Runs after initialization, so that consent and cache settings reach a live SDK.
        /// </summary>
        private void SetUpSDKSettings() {
            OnConsentUpdated();
            // Disables requests in the first session and turns off auto-caching, so ads are cached
            // only when LoadAd asks.
            Chartboost.setShouldRequestInterstitialsInFirstSession(REQUEST_ON_FIRST_SESSION);
            Chartboost.setAutoCacheAds(AUTO_CHACHE);
        }

        public override string GetMediationName(AdType type) { return "7.3.0"; }

        public override bool TrySetBannerListener(IBannerListener listener) { return false; }

        public override void SetNativeDebug(bool debug) { CBSettings.enableLogging(debug); }

        #region Interstitial Implementation
        public override bool TrySetInterListener(IInterstitialListener listener) {
            interstitial = new InterstitialAgent(listener, location);
            return interstitial != null;
        }

        #region Interstitial Callbacks

        /// <summary>
        /// A failed start is reported with the message "Internal Error".
        /// </summary>
        void didInitialize(bool status) {
            SetUpSDKSettings();
            OnInitialized(status, status ? string.Empty : "Internal Error");
        }

        // this is the master delegate for all interstitial callbacks
        void didFailToLoadInterstitial(CBLocation location, CBImpressionError error) {
            if (listener != null) listener.Warning(string.Format("didFailToLoadInterstitial: {0} at location {1}", error, location));
            InterstitialAgent agent = (InterstitialAgent)interstitial;
            if (agent != null) {
                // A display error comes through the load-failure callback, so the showing state is
                // closed first, then the ad is marked not ready.
                if (error == CBImpressionError.ErrorDisplayingView) agent.OnAdClosed();
                agent.OnAdReadyChanged(false, error.ToString());
            }
        }

        // this is the master delegate for all interstitial callbacks
        void didDismissInterstitial(CBLocation location) {
            InterstitialAgent agent = (InterstitialAgent)interstitial;
            if (agent != null) agent.OnAdClosed();
        }

        // this is the master delegate for all interstitial callbacks
        void didClickInterstitial(CBLocation location) {
            InterstitialAgent agent = (InterstitialAgent)interstitial;
            if (agent != null) agent.OnAdClicked();
        }

        // this is the master delegate for all interstitial callbacks
        void didCacheInterstitial(CBLocation location) {
            InterstitialAgent agent = (InterstitialAgent)interstitial;
            if (agent != null) agent.OnAdReadyChanged(true);
        }

        // this is the master delegate for all interstitial callbacks
        bool shouldDisplayInterstitial(CBLocation location) {
            InterstitialAgent agent = (InterstitialAgent)interstitial;
            bool res = agent != null && agent.IsShowing();
            if (res) agent.OnAdShown();
            return res;
        }
        #endregion

        #endregion

        #region Rewarded Implementation
        public override bool TrySetRewardedListener(IRewardedListener listener) {
            rewarded = new RewardedAgent(listener, location);
            return rewarded != null;
        }

        #region Rewarded Callbacks
        // this is the master delegate for all rewarded callbacks
        void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error) {
            RewardedAgent agent = (RewardedAgent)rewarded;
            if (agent != null) {
                if (error == CBImpressionError.ErrorDisplayingView) agent.OnAdClosed();
                agent.OnAdReadyChanged(false, error.ToString());
            }
        }

        // this is the master delegate for all rewarded callbacks
        void didDismissRewardedVideo(CBLocation location) {
            RewardedAgent agent = (RewardedAgent)rewarded;
            if (agent != null) agent.OnAdClosed();
        }

        // this is the master delegate for all rewarded callbacks
        void didClickRewardedVideo(CBLocation location) {
            RewardedAgent agent = (RewardedAgent)rewarded;
            if (agent != null) agent.OnAdClicked();
        }

        // this is the master delegate for all rewarded callbacks
        void didCacheRewardedVideo(CBLocation location) {
            RewardedAgent agent = (RewardedAgent)rewarded;
            if (agent != null) agent.OnAdReadyChanged(true);
        }

        // this is the master delegate for all rewarded callbacks
        bool shouldDisplayRewardedVideo(CBLocation location) {
            RewardedAgent agent = (RewardedAgent)rewarded;
            bool res = agent != null && agent.IsShowing();
            if (res) agent.OnAdShown();
            return res;
        }

        // this is the master delegate for all rewarded callbacks
        void didCompleteRewardedVideo(CBLocation location, int reward) {
            RewardedAgent agent = (RewardedAgent)rewarded;
            if (agent != null) agent.AdCompleted();
        }
        #endregion

        /// <summary>
        /// Tracks whether this agent started the current show. Closes and display approvals are
        /// ignored unless it did.
        /// </summary>
        private abstract class FullscreenAgent : InterstitialBaseAgent {
            protected CBLocation location;
            protected bool is_showing = false;

            public FullscreenAgent(IInterstitialListener listener, CBLocation location) : base(listener) { this.location = location; }

            public override void DisposeAd() { }

            /// <summary>
            /// Caches only when nothing is ready. Otherwise it reports ready at once.
            /// </summary>
            public override string LoadAd(bool position_changed, bool size_changed) {
                if (!IsAdReady()) CacheAd();
                else OnAdReadyChanged(true);
                return null;
            }

            protected abstract void CacheAd();

            /// <summary>
            /// A show counts only if an ad was ready when it was requested.
            /// </summary>
            public override void ShowAd() { is_showing = IsAdReady(); }

            public bool IsShowing() { return is_showing; }

            /// <summary>
            /// Guards against duplicate or unrequested close events, so that OnClosed fires at most
            /// once per show.
            /// </summary>
            public override void OnAdClosed() {
                if (is_showing) {
                    is_showing = false;
                    base.OnAdClosed();
                }
            }
        }

        private class InterstitialAgent : FullscreenAgent {

            public InterstitialAgent(IInterstitialListener listener, CBLocation location) : base(listener, location) { this.location = location; }

            protected override void CacheAd() {
                Chartboost.cacheInterstitial(location);
            }

            public override bool IsAdReady() {
                return Chartboost.hasInterstitial(location);
            }

            public override void ShowAd() {
                base.ShowAd();
                Chartboost.showInterstitial(location);
            }
        }

        private class RewardedAgent : FullscreenAgent {

            public RewardedAgent(IRewardedListener listener, CBLocation location) : base(listener, location) { }

            protected override void CacheAd() {
                Chartboost.cacheRewardedVideo(location);
            }

            public override bool IsAdReady() {
                return Chartboost.hasRewardedVideo(location);
            }

            public override void ShowAd() {
                base.ShowAd();
                Chartboost.showRewardedVideo(location);
            }

            public void AdCompleted() { ((IRewardedListener)listener).OnCompleted(); }
        }

        #endregion

        // this is called when recording a click has failed
        void didFailToRecordClick(CBLocation location, CBClickError error) {
            if (listener != null) listener.Warning(string.Format("didFailToRecordClick: {0} at location: {1}", error, location));
        }

        // this is called before a video is displayed
        void willDisplayVideo (CBLocation location) {
            if (listener != null) listener.Log("willDisplayVideo: " + location);
        }
    }
}
