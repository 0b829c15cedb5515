/*
 * Connects the AppLovin SDK to the mediation layer through banner and interstitial agents keyed by
 * zone ID. Init parses zone IDs from JSON settings, or takes built-in demo values. On the first
 * successful call it sets the static SDK key, creates the event-receiver GameObject and starts the
 * SDK. AppLovinEventListener parses SDK event strings and calls the static callbacks here, which
 * look up the agent registered for that zone in the shared static dictionary and forward the
 * event. Init must run before any TrySet...Listener call, because those methods read the parsed
 * settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using OBTAVEL.ADS.Core.Mediation.Agents;
using OBTAVEL.ADS.Core.Mediation.Common;

namespace OBTAVEL.ADS.Core.Mediation {

    [AdsProviderNet(AdNetwork.Applovin)]
    public sealed class AppLovinProvider : AdProviderBase {
        private const string network = "AppLovin";
        /// <summary>
        /// Shared across all provider instances. It stays empty until the first valid Init, and
        /// after that every later Init must supply the same key or it fails to initialize.
        /// </summary>
        private static string SDK_KEY = string.Empty;

        private const string demo_SDK_KEY = "YOUR_APPLOVIN_DEMO_SDK_KEY";
        private const string demo_banner_zone = "YOUR_DEMO_BANNER_ZONE_ID";
        private const string demo_interstitial_zone = "YOUR_DEMO_INTERSTITIAL_ZONE_ID";
        private const string demo_rewarded_zone = "YOUR_DEMO_REWARDED_ZONE_ID";
        private const string event_listener_name = "[Applovin]EventLisntener";

        /// <summary>
        /// Maps each zone ID to the one agent created for it. Agent constructors add themselves
        /// here and throw on a zone that is already present, and the static callbacks look agents
        /// up here.
        /// </summary>
        private static Dictionary<string, AdAgent> agents = new Dictionary<string, AdAgent>();

        /// <summary>
        /// Set by Init and null until then, so TrySetBannerListener and TrySetInterListener throw
        /// if they are called first.
        /// </summary>
        private AppLovinParams settings;

        [Serializable]
        public class AppLovinParams {
            public string SDK_KEY;
            public string banner_zoneID = string.Empty;
            public string inter_zoneID = string.Empty;
            public string reward_zoneID = string.Empty;

            public AppLovinParams() { }

            public AppLovinParams(string SDK_KEY, string banner_zoneID = "", string inter_zoneID = "", string reward_zoneID = "") {
                this.SDK_KEY = SDK_KEY;
                this.banner_zoneID = banner_zoneID;
                this.inter_zoneID = inter_zoneID;
                this.reward_zoneID = reward_zoneID;
            }

            /// <summary>
            /// Settings are valid when at least one zone is given. The SDK key is not checked,
            /// because GetSDKKey falls back to the app-wide settings.
            /// </summary>
            public bool IsValid() {
                return
                    !string.IsNullOrEmpty(banner_zoneID) ||
                    !string.IsNullOrEmpty(inter_zoneID) ||
                    !string.IsNullOrEmpty(reward_zoneID);
            }

            /// <summary>
            /// An empty or missing key in the JSON falls back to applovin_app_id from AdsSettings.
            /// </summary>
            public string GetSDKKey() { return string.IsNullOrEmpty(SDK_KEY) ? AdsSettings.settings.applovin_app_id : SDK_KEY; }
        }

        public static AppLovinProvider Create() { return new AppLovinProvider(); }

        public override void Init(MediationInfo info, IAdProviderListener listener, bool children_tagged, bool for_families) {
            base.Init(info, listener, children_tagged, for_families);

            // Settings text equal to demo_id selects the built-in demo params, and below it also
            // turns on test ads.
            bool demo = info.settings.Equals(demo_id);

            // JsonUtility leaves fields that are absent from the JSON at their initial values, so
            // settings naming only inter_zoneID still parse to a valid object.
            settings = demo ?
                new AppLovinParams(demo_SDK_KEY, demo_banner_zone, demo_interstitial_zone, demo_rewarded_zone) :
                JsonUtility.FromJson<AppLovinParams>(info.settings);

            if (settings != null && settings.IsValid()) {
                // SDK setup runs only while SDK_KEY is still empty, so the listener GameObject and
                // SDK initialization happen once, however many Init calls follow.
                if (string.IsNullOrEmpty(SDK_KEY)) {
                    SDK_KEY = settings.GetSDKKey();
                    // The GameObject carries AppLovinEventListener and is kept across scene loads.
                    // Its name is what SetUnityAdListener receives, which ties the SDK's events to
                    // that component.
                    var listenerObject = new GameObject(event_listener_name, typeof(AppLovinEventListener));
                    UnityEngine.Object.DontDestroyOnLoad(listenerObject);

                    AppLovin.SetUnityAdListener(event_listener_name);

                    AppLovin.SetSdkKey(SDK_KEY);
                    AppLovin.InitializeSdk();
                    AppLovin.SetTestAdsEnabled(demo ? "true" : "false");

                } else if (!SDK_KEY.Equals(settings.GetSDKKey())) {
                    OnInitialized(false, "Current SDK key [" + SDK_KEY + "] but trying [" + settings.GetSDKKey() + "]");
                    return;
                }

                // The first Init and any repeat with the same key both end here, reporting through
                // OnInitializedDone after a 1.5 second delay.
                OBTAVEL.DelayedCallHandler.DelayedCall(OnInitializedDone, 1.5f, true);
            }
            else
                OnInitialized(false, "Empty ID zones");
        }

        public override void SetNativeDebug(bool debug) { AppLovin.SetVerboseLoggingOn(debug ? "true" : "false"); }

        public override string GetMediationName(AdType type) { return "9.6.0"; }

        #region Online Callbacks

        /// <summary>
        /// Coalesces consent updates. The first call pushes consent to the SDK, and further calls
        /// are dropped until ResetConsentFlag, queued on NextFrameCall, clears the flag.
        /// </summary>
        static bool consent_changed = false;

        protected override void OnConsentUpdated() {
            if (consent_changed) return;
            consent_changed = true;
            AppLovin.SetHasUserConsent(GetConsentString());
            NextFrameCall.Add(ResetConsentFlag);
        }

        private static void ResetConsentFlag() { consent_changed = false; }

        /// <summary>
        /// An unknown zone ID gives null, so the callers below ignore events for zones that have no
        /// agent.
        /// </summary>
        private static AdAgent GetAgent(string zoneID) {
            AdAgent agent;
            agents.TryGetValue(zoneID, out agent);
            return agent;
        }

        /// <summary>
        /// A failed load is reported as "No Fill" with the default delay. A success either reaches
        /// the listener through AdAgent.OnAdReadyChanged or, for a banner that is on air,
        /// re-renders it.
        /// </summary>
        public static void OnAdReadyChanged(string zoneID, bool ready) {
            AdAgent agent = GetAgent(zoneID);
            if (agent != null) agent.OnAdReadyChanged(ready, ready ? string.Empty : "No Fill");
        }

        public static void OnAdClicked(string zoneID) {
            AdAgent agent = GetAgent(zoneID);
            if (agent != null) agent.OnAdClicked();
        }

        /// <summary>
        /// Shown and closed events reach only agents implementing IAppLovinAgent, which are the
        /// banner and interstitial agents here, plus RewardedAgent by inheritance.
        /// </summary>
        public static void OnAdShown(string zoneID) {
            IAppLovinAgent agent = GetAgent(zoneID) as IAppLovinAgent;
            if (agent != null) agent.OnAdShown();
        }

        public static void OnAdClosed(string zoneID) {
            IAppLovinAgent agent = GetAgent(zoneID) as IAppLovinAgent;
            if (agent != null) agent.OnAdClosed();
        }

        /// <summary>
        /// Only RewardedAgent handles completion. For any other agent the cast gives null and the
        /// event is dropped.
        /// </summary>
        public static void OnAdCompleted(string zoneID) {
            RewardedAgent agent = GetAgent(zoneID) as RewardedAgent;
            if (agent != null) agent.OnAdCompleted();
        }

        #endregion

        public override string ToString() { return network; }

        public override bool TrySetBannerListener(IBannerListener listener) {
            // Must be called after Init has parsed settings. An empty banner zone then gives no
            // agent, and the listener is refused.
            if (settings == null) throw new NullReferenceException("Settings empty");
            if (string.IsNullOrEmpty(settings.banner_zoneID)) return false;
            // Constructing the agent registers it in agents, so a second call with the same banner
            // zone throws ArgumentException.
            banner = new BannerAgent(settings.banner_zoneID, listener);
            return true;
        }

        public override bool TrySetInterListener(IInterstitialListener listener) {
            // Same contract as the banner: it needs settings from Init, returns false without an
            // interstitial zone, and throws if that zone already has an agent.
            if (settings == null) throw new NullReferenceException("Settings empty");
            if (string.IsNullOrEmpty(settings.inter_zoneID)) return false;
            interstitial = new InterstitialAgent(settings.inter_zoneID, listener);
            return true;
        }

        /// <summary>
        /// Rewarded ads are refused for this network, and no RewardedAgent is created here.
        /// </summary>
        public override bool TrySetRewardedListener(IRewardedListener listener) {
            return false;
        }

        interface IAppLovinAgent {
            void OnAdShown();
            void OnAdClosed();
        }

        /// <summary>
        /// Shows one 320x50 banner per zone. on_air marks a banner that is displayed. While it is
        /// on air, a coroutine reloads the zone every 30 seconds, and the resulting ready event
        /// re-renders the banner instead of notifying the listener.
        /// </summary>
        private sealed class BannerAgent : AdAgent, IAppLovinAgent {
            public readonly string zoneID;
            private bool size_ok;
            private bool on_air = false;
            private const float banner_refresh_interval = 30f;
            private float on_air_time;
            private Coroutine refresh_timer;

            public BannerAgent(string zoneID, IBannerListener listener) : base(listener) {
                if (string.IsNullOrEmpty(zoneID))
                    throw new ArgumentNullException("Empty adZones");

                if (agents.ContainsKey(zoneID))
                    throw new ArgumentException("Zone " + zoneID + " already exist");

                agents[zoneID] = this;
                this.zoneID = zoneID;

                DeviceOrientationMonitor.OnOrientationChanged += OnOrientationChanged;
            }

            /// <summary>
            /// Hides the banner and reports a failed load with a 2 second delay, so the listener is
            /// told the banner is gone after the orientation changes.
            /// </summary>
            public void OnOrientationChanged(){
                HideAd();
                OnAdReadyChanged(false, "OrientationChanged", 2f);
            }

            /// <summary>
            /// Disposing only takes the banner off screen; the agent stays registered in agents
            /// under its zone.
            /// </summary>
            public override void DisposeAd() {
                HideAd();
            }

            /// <summary>
            /// Ready needs both a loaded ad and a supported size from the last LoadAd. A load with
            /// any size other than 320x50 makes the agent not ready, even if an ad is loaded.
            /// </summary>
            public override bool IsAdReady() { return size_ok && ad_ready; }

            public override string LoadAd(bool position_changed, bool size_changed) {
                AdSize s = listener.GetSize();

                // Any size other than 320x50 hides the banner and returns a reason string instead
                // of null.
                if (!AdSize.Standard_banner_320x50.Equals(s)) { size_ok = false; DisposeAd(); return "NotSupportedSize"; }

                size_ok = true;

                // The banner is hidden before repositioning. This also clears on_air, so a later
                // ready event notifies the listener rather than re-rendering.
                HideAd();

                // Each supported AdPosition maps to a fixed coordinate pair passed to the SDK.
                switch (listener.GetPosition()) {
                    case AdPosition.M_Row: AppLovin.SetAdPosition(-10000, -50000); break;
                    case AdPosition.M_LT: AppLovin.SetAdPosition(-20000, -50000); break;
                    case AdPosition.M_RB: AppLovin.SetAdPosition(-30000, -50000); break;

                    case AdPosition.B_LM: AppLovin.SetAdPosition(-10000, -40000); break;
                    case AdPosition.B_RM: AppLovin.SetAdPosition(-30000, -40000); break;
                    case AdPosition.B_CM: AppLovin.SetAdPosition(-20000, -40000); break;

                    // An unsupported position returns before any load is requested, leaving the
                    // banner hidden while size_ok stays true.
                    default: return "NotSupportedPosition";
                }

                // An ad loaded earlier is reused. With on_air cleared above,
                // OnAdReadyChanged(true) goes straight to the listener's OnLoaded without a new
                // SDK request.
                if (IsAdReady()) {
                    OnAdReadyChanged(true);
                } else {
                    AppLovin.LoadAd(zoneID);
                }

                return null;
            }

            /// <summary>
            /// Display events need no action for banners, because RenderAd already set on_air.
            /// </summary>
            public void OnAdShown() {
            }

            /// <summary>
            /// A hidden event while on air is reported as a failed load with a 2 second delay; the
            /// event listener also routes DISPLAYFAILED here. Hidden events after HideAd arrive
            /// with on_air false and are ignored.
            /// </summary>
            public void OnAdClosed() {
                if (on_air) {
                    SetOnAir(false);
                    OnAdReadyChanged(false, "Fail Renderer", 2f);
                }
            }

            /// <summary>
            /// While on air, a ready event is the periodic reload finishing, so the new ad is shown
            /// at once. In that case ad_ready and ad_loading are left unchanged and the listener is
            /// not called. Every other case goes through the base.
            /// </summary>
            public override void OnAdReadyChanged(bool ready, string error = "", float delay = -1) {
                if (ready && on_air) RenderAd();
                else base.OnAdReadyChanged(ready, error, delay);
            }

            /// <summary>
            /// Adds one to on_air_time each second until it reaches banner_refresh_interval (30),
            /// then resets it and asks the SDK for a new ad for the zone.
            /// </summary>
            IEnumerator DelayedRefresh() {
                WaitForSeconds waitForSecons = new WaitForSeconds(1);
                // on_air_time survives SetOnAir stopping the coroutine, so a restarted timer
                // carries on from its count, and if fewer than 10 seconds would remain it is set
                // back to 20. Example: stopped at 25 and restarted, it becomes 20 and reloads
                // after 10 ticks; stopped at 12, it reloads after 18 ticks.
                if (banner_refresh_interval - on_air_time < 10) on_air_time = 20;   // for clean old secondary delay
                do {
                    yield return waitForSecons;
                    on_air_time += 1;
                } while (on_air_time < banner_refresh_interval);

                // Resetting here gives the next on-air period a full 30 ticks once RenderAd
                // restarts the timer after this load succeeds.
                on_air_time = 0;
                listener.Log(zoneID + "\tChange content after time passed");
                AppLovin.LoadAd(zoneID);
            }

            /// <summary>
            /// Each call stops the running refresh timer first and, when going on air, starts a new
            /// one, so only one timer is kept per agent.
            /// </summary>
            private void SetOnAir(bool param) {
                listener.Log(zoneID + "\tSet onAir " + param);
                on_air = param;
                OBTAVEL.CoroutineHandler.Stop(refresh_timer);
                if (on_air) refresh_timer = OBTAVEL.CoroutineHandler.Start(DelayedRefresh(), false);
            }

            public override void ShowAd() {
                listener.Log(zoneID + "\tShowAd with onAir " + on_air);

                // Does nothing when already on air, so repeated calls neither re-show the banner
                // nor restart its timer. A banner that is not ready is also ignored.
                if (IsAdReady() && !on_air) RenderAd();
            }

            /// <summary>
            /// Marks the banner on air, which restarts the refresh timer from the current
            /// on_air_time, then displays the zone.
            /// </summary>
            private void RenderAd() {
                SetOnAir(true);
                AppLovin.ShowAd(zoneID);
            }

            /// <summary>
            /// Acts only while on air: it stops the refresh timer and calls the SDK's HideAd, which
            /// takes no zone.
            /// </summary>
            public override void HideAd() {
                if (on_air) {
                    listener.Log(zoneID + "\tHideAd");
                    SetOnAir(false);
                    AppLovin.HideAd();
                }
            }
        }

        /// <summary>
        /// Interstitial for one zone. Readiness is read from the SDK's preload state rather than
        /// from ad_ready, and InterstitialBaseAgent refreshes ad_ready from it on close.
        /// </summary>
        private class InterstitialAgent : InterstitialBaseAgent, IAppLovinAgent {
            public readonly string zoneID;

            public InterstitialAgent(string zoneID, IInterstitialListener listener) : base(listener) {

                if (string.IsNullOrEmpty(zoneID))
                    throw new ArgumentNullException("Empty adZones");

                if (agents.ContainsKey(zoneID))
                    throw new ArgumentException("Zone " + zoneID + " already exist");

                agents[zoneID] = this;
                this.zoneID = zoneID;
            }

            /// <summary>
            /// base.LoadAd sets ad_loading, which blocks duplicate preloads until the SDK's load
            /// event clears it through OnAdReadyChanged.
            /// </summary>
            public override string LoadAd(bool position_changed, bool size_changed) {
                if (!ad_loading) {
                    base.LoadAd(position_changed, size_changed);
                    AppLovin.PreloadInterstitial(zoneID);
                }
                return null;
            }

            public sealed override void DisposeAd() { }

            public override bool IsAdReady() {
                return AppLovin.HasPreloadedInterstitial(zoneID);
            }

            public override void ShowAd() {
                if (string.IsNullOrEmpty(zoneID)) AppLovin.ShowInterstitial();
                else AppLovin.ShowInterstitialForZoneId(zoneID);
            }
        }

        /// <summary>
        /// Rewarded variant that reuses InterstitialAgent's zone registration and its shown and
        /// closed handling, with the SDK's rewarded calls.
        /// </summary>
        private sealed class RewardedAgent : InterstitialAgent {

            public RewardedAgent(string zoneID, IRewardedListener listener) : base(zoneID, listener) { }

            /// <summary>
            /// Sets ad_loading itself instead of calling base.LoadAd, because the base here is
            /// InterstitialAgent.LoadAd, which would also preload an interstitial.
            /// </summary>
            public override string LoadAd(bool position_changed, bool size_changed) {
                if (!ad_loading) {
                    ad_loading = true;
                    AppLovin.LoadRewardedInterstitial(zoneID);
                }
                return null;
            }

            public void OnAdCompleted() {
                ((IRewardedListener)listener).OnCompleted();
            }

            public override bool IsAdReady() {
                return AppLovin.IsIncentInterstitialReady(zoneID);
            }

            public override void ShowAd() {
                AppLovin.ShowRewardedInterstitialForZoneId(zoneID);
            }
        }
    }
}
