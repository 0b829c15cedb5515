/*
 * Wraps one ad network provider with its MediationInfo, tracks its init state (None, Waiting, then
 * Ready, Failed or Canceled) and is shared by the managers that use it. Managers call
 * SubscribeOnInit and Init; when init ends by callback, five-second timeout or exception, each
 * subscriber's CreateListener runs once and the set is cleared. ShowAd and Request pass show and
 * load calls through to the provider.
 */
using OBTAVEL.ADS;
using System;
using System.Collections.Generic;

namespace OBTAVEL.ADS.Core
{
	internal sealed class ProviderStatus : IAdProviderListener, ILogReceiver
	{
		public IAdAgentFactory factory { get; private set; }
		public AdStatus state = AdStatus.None;
		public string error_message;

		public bool banner_size_changed = true;
		public AdPosition banner_loaded_position = AdPosition.None;

		public readonly IAdProvider provider;
		public readonly MediationInfo info;

		/// <summary>
		/// A set so a manager subscribing on several passes is notified once; null when no one
		/// waits.
		/// </summary>
		private HashSet<AdManagerBase> call_on_init;

		private const float init_time_cancel = 5f;

		public ProviderStatus(IAdProvider provider, MediationInfo info)
		{
			this.provider = provider;
			this.info = info;
		}

		public void SubscribeOnInit(AdManagerBase manager)
		{
			if (call_on_init == null)
			{
				call_on_init = new HashSet<AdManagerBase>();
			}
			call_on_init.Add(manager);
		}

		void ILogReceiver.Log(string message)
		{
			AdsManager.Log("Internal\t" + GetName() + message);
		}

		void ILogReceiver.Warning(string message)
		{
			AdsManager.LogWarning("Internal\t" + GetName() + message);
		}

		/// <summary>
		/// Success needs a non-null factory; errors applying consent, debug or location are logged
		/// but leave the provider Ready. Subscribers are notified on the next frame.
		/// </summary>
		void IAdProviderListener.OnInitialized(bool success, IAdAgentFactory factory, string message)
		{
			this.factory = factory;
			string mes = "Initialization\t" + GetName();

			if (message == null)
			{
				message = string.Empty;
			}

			if (success && factory != null)
			{
				state = AdStatus.Ready;
				AdsManager.Log(mes + "successed " + message);

				try
				{
					provider.SetConsent(AdsSettings.settings.askConsent);
					provider.SetNativeDebug(OBTAVELSettings.settings.ads_manager_debug);

					if (!string.IsNullOrEmpty(AdsSettings.settings.Location))
					{
						provider.SetLocation(AdsSettings.settings.Location);
					}
				}
				catch (Exception e)
				{
					e.LogException("@ AdsError @ " + GetName() + "set params");
				}
			}
			else
			{
				state = AdStatus.Failed;
				error_message = message;
				AdsManager.LogError(mes + "failed: " + message);
			}

			NextFrameCall.Add(CallManagersOnInit);
		}

		/// <summary>
		/// After a timeout the subscribers are notified and dropped; a later success still sets
		/// Ready, and UpdateStack's None-listener branch picks it up.
		/// </summary>
		private void InitCancelByTime()
		{
			if (state == AdStatus.Waiting)
			{
				this.state = AdStatus.Canceled;
				error_message = "canceld by time out";
				AdsManager.LogError("Initialization\t" + GetName() + error_message);
				CallManagersOnInit();
			}
		}

		private void CallManagersOnInit()
		{
			if (call_on_init == null)
			{
				return;
			}

			foreach (AdManagerBase manager in call_on_init)
			{
				manager.CreateListener(this);
			}

			call_on_init = null;
		}

		public void Init()
		{
			if (state == AdStatus.None)
			{
				state = AdStatus.Waiting;
				string tag = "Try init\t" + GetName();
				AdsManager.Log(tag);

				try
				{
					provider.Init(info, this, AdsSettings.settings.childrenTagged, AdsSettings.settings.forFamilies);

					// If the provider reported back during Init, no timeout is scheduled.
					if (state == AdStatus.Waiting)
					{
						DelayedCallHandler.Invoke(this, InitCancelByTime, init_time_cancel, true, true);
					}
				}
				catch (Exception e)
				{
					e.LogException("@ AdsError @ " + tag);
					state = AdStatus.Failed;
					error_message = e.Message;
					NextFrameCall.Add(CallManagersOnInit);
				}
			}
		}

		/// <summary>
		/// The trailing space lets log text follow directly.
		/// </summary>
		public string GetName()
		{
			if (provider == null)
			{
				return string.Empty;
			}
			else if (info != null)
			{
				return "[" + info.identifier + "] ";
			}
			else
			{
				return "[" + provider.GetType().Name + "] ";
			}
		}

		/// <summary>
		/// Saves the identifier and mediation name in PlayerPrefs under a key per ad type before
		/// showing. If info cannot be read, returns a fixed string without showing.
		/// </summary>
		public string ShowAd(AdType type)
		{
			string mediation;
			string lastshowadinfo;

			try
			{
				lastshowadinfo = info.identifier;
			}
			catch
			{
				return "Uncnow";
			}

			try
			{
				mediation = provider.GetMediationName(type);
			}
			catch
			{
				mediation = string.Empty;
			}

			UnityEngine.PlayerPrefs.SetString("lastadsinfoshowmediation" + type.ToString(), lastshowadinfo + " " + mediation);
			UnityEngine.PlayerPrefs.Save();
			provider.ShowAd(type);

			return mediation;
		}

		/// <summary>
		/// For banners, tells the provider whether the position differs from the last request and
		/// whether the size changed; the finally records both even if the call throws. Other ad
		/// types always pass true for both.
		/// </summary>
		public string Request(AdType type, AdPosition pos = AdPosition.Undefined)
		{
			if (type == AdType.Banner)
			{
				try
				{
					return provider.RequestAd(type, pos != banner_loaded_position, banner_size_changed);
				}
				finally
				{
					banner_size_changed = false;
					banner_loaded_position = pos;
				}
			}
			else
			{
				return provider.RequestAd(type, true, true);
			}
		}
	}
}
