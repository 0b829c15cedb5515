/*
 * Base classes for ad agents, which hold an ad's ready and loading flags and pass SDK events to a
 * listener. Every load result goes through OnAdReadyChanged, which sets ad_ready, clears
 * ad_loading and calls OnLoaded or OnFailedToLoad. The interstitial and rewarded bases cast the
 * stored listener to the narrower interface their constructors required, so those casts hold for
 * agents built through them.
 */
using System;
using OBTAVEL.ADS.Core.Mediation.Common;

namespace OBTAVEL.ADS.Core.Mediation.Agents {

    public abstract class AdAgent : IAdAgent {
        protected bool ad_ready;
        protected bool ad_loading;
        protected IBannerListener listener;

        public abstract void ShowAd();

        public abstract void HideAd();

        public abstract void DisposeAd();

        public AdAgent(IBannerListener listener) {
            // A null listener is rejected here, so the listener calls below need no null checks.
            if (listener == null) throw new ArgumentNullException("Listener is null");
            this.listener = listener;
        }

        public virtual void OnAdReadyChanged(bool ready, string message = "", float delay = -1) {
            ad_ready = ready;
            ad_loading = false;
            if (ready) listener.OnLoaded();
            else listener.OnFailedToLoad(message, delay);
        }

        /// <summary>
        /// The overloads taking sender and args fit EventHandler-style SDK events, and the
        /// parameterless ones suit direct calls.
        /// </summary>
        public void OnAdLoaded(object sender = null, EventArgs args = null) { OnAdReadyChanged(true); }

        public void OnAdLoaded() { OnAdReadyChanged(true); }

        public void OnAdClicked(object sender, EventArgs args) { listener.OnClick(); }

        public void OnAdClicked() { listener.OnClick(); }

        /// <summary>
        /// Subclasses call this to set ad_loading. A null return means the load started, and a
        /// subclass returns a string to give the reason a load could not start.
        /// </summary>
        public virtual string LoadAd(bool position_changed, bool size_changed) {
            ad_loading = true;
            return null;
        }

        public virtual bool IsAdReady() { return ad_ready; }
    }

    [ObsoleteAttribute("Use AdAgent")]
    public abstract class BannerBaseAgent : AdAgent {
        public BannerBaseAgent(IBannerListener listener) : base(listener) { }
    }


    public abstract class InterstitialBaseAgent : AdAgent
    {
        public InterstitialBaseAgent(IInterstitialListener listener) : base(listener) { }

        public virtual void OnAdClosed(object sender, EventArgs args) {
            // ad_ready is recomputed through IsAdReady on close, because subclasses may answer
            // that from the SDK rather than from the flag.
            ad_ready = IsAdReady();
            ((IInterstitialListener)this.listener).OnClosed();
        }

        public virtual void OnAdShown(object sender, EventArgs args) { ((IInterstitialListener)this.listener).OnShown(); }

        public virtual void OnAdClosed() {
            ad_ready = IsAdReady();
            ((IInterstitialListener)this.listener).OnClosed();
        }

        public virtual void OnAdShown() {
            ((IInterstitialListener)this.listener).OnShown();
        }

        /// <summary>
        /// Fullscreen ads have no hide step, and sealing the empty override stops subclasses from
        /// adding one.
        /// </summary>
        public sealed override void HideAd() { }
    }

    public abstract class RewardedBaseAgent : InterstitialBaseAgent {
        public RewardedBaseAgent(IRewardedListener listener) : base(listener) { }

        public void OnAdCompleted() { ((IRewardedListener)this.listener).OnCompleted(); }
    }
}
