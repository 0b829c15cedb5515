using OBTAVEL.ADS.Core.Mediation.Agents;

namespace OBTAVEL.ADS.Core.Mediation.Common
{
	/// <summary>
	/// Base of the networks: keeps the listener, consent and content settings, and sends each ad
	/// type's calls to its agent. A subclass makes the agents in its TrySet*Listener.
	/// </summary>
	public abstract class AdProviderBase : IAdProvider, IAdAgentFactory
	{
		/// <summary>
		/// A network's settings equal to this use the network's demo ids.
		/// </summary>
		protected const string demo_id = "demo";

		protected IAdProviderListener listener;
		protected bool consent;
		protected AdContentSettings ad_content_settings;
		/// <summary>
		/// These stay null until the subclass's TrySet*Listener makes them. A null agent makes the
		/// calls below do nothing or report it.
		/// </summary>
		protected AdAgent banner, interstitial, rewarded;

		protected AdProviderBase() { }

		public virtual void Init(MediationInfo info, IAdProviderListener listener, bool children_tagged, bool for_families)
		{
			this.listener = listener;
			ad_content_settings = new AdContentSettings(children_tagged, for_families);
		}

		protected void OnInitialized(bool success, string message)
		{
			// The listener is set only in Init, so this must not run before Init.
			listener.OnInitialized(success, this, message);
		}

		protected void OnInitializedDone()
		{
			OnInitialized(true, string.Empty);
		}

		public void SetConsent(bool consent)
		{
			this.consent = consent;
			// The new value is set first, so OnConsentUpdated sees it.
			OnConsentUpdated();
		}

		protected string GetConsentString()
		{
			// Consent is given as the lowercase text "true" or "false".
			return consent ? "true" : "false";
		}

		protected abstract void OnConsentUpdated();
		public abstract void SetNativeDebug(bool debug);
		public abstract string GetMediationName(AdType type);
		public abstract bool TrySetBannerListener(IBannerListener listener);
		public abstract bool TrySetInterListener(IInterstitialListener listener);
		public abstract bool TrySetRewardedListener(IRewardedListener listener);

		// The networks take no location.
		public void SetLocation(string location) { }

		protected AdAgent GetAdAgent(AdType type)
		{
			switch (type)
			{
				case AdType.Banner: return banner;
				case AdType.Interstitial: return interstitial;
				case AdType.Rewarded: return rewarded;
				default: return null;
			}
		}

		public string RequestAd(AdType type, bool position_changed, bool size_changed)
		{
			var agent = GetAdAgent(type);
			// The result is an error text when the type has no agent, or else the agent's own
			// result. The Google agents return null.
			return agent == null ? "No " + type + " agent" : agent.LoadAd(position_changed, size_changed);
		}

		public void ShowAd(AdType type)
		{
			var agent = GetAdAgent(type);
			if (agent != null)
				agent.ShowAd();
		}

		public bool IsAdReady(AdType type)
		{
			var agent = GetAdAgent(type);
			// This is false for a type that has no agent.
			return agent != null && agent.IsAdReady();
		}

		public void HideAd(AdType type)
		{
			var agent = GetAdAgent(type);
			if (agent != null)
				agent.HideAd();
		}

		public virtual void DisposeAd(AdType type)
		{
			var agent = GetAdAgent(type);
			if (agent != null)
				agent.DisposeAd();
		}
	}
}
