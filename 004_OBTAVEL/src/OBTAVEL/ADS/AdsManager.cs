using System;
using System.Collections.Generic;
using OBTAVEL.ADS.Core;
using UnityEngine;

namespace OBTAVEL.ADS
{
	/// <summary>
	/// Builds the mediation from AdsSettings: a ProviderStatus for each network entry (one for all
	/// the entries of a singleton provider, kept across rebuilds) and the banner, interstitial and
	/// rewarded managers over them. The settings may come twice, local then remote: the managers are
	/// then rebuilt from the old ones.
	/// </summary>
	public class AdsManager
	{
		static readonly Dictionary<string, ProviderStatus> statuses = new Dictionary<string, ProviderStatus>();

		internal BannerManager banner;
		internal InterstitialManager interstitial;
		internal RewardedManager rewarded;
		bool started;

		/// <summary>
		/// Runs once the first scene has loaded, after the banner lifecycle has registered: the
		/// banner manager reads its size and position.
		/// </summary>
		[AwakeStatic(true)]
		public static void StaticAwake()
		{
			AwakeStatic.Done(typeof(AdsManager));
			AdsSettings.Load(new AdsManager().Build);
		}

		void Build(AdsSettingsData data)
		{
			var infos = data.providers ?? new MediationInfo[0];
			var create = new Func<IAdProvider>[infos.Length];
			var singleton = new bool[infos.Length];
			AdsSettings.FindCreateProviders(infos, create, singleton);

			var available = new ProviderStatus[infos.Length];
			for (int i = 0; i < infos.Length; i++)
			{
				string key = create[i] == null ? null : singleton[i] ? infos[i].net : infos[i].identifier;
				if (key != null && !statuses.TryGetValue(key, out available[i]))
				{
					var provider = create[i]();
					if (provider != null)
						statuses[key] = available[i] = new ProviderStatus(provider, infos[i]);
				}
			}

			banner = new BannerManager(data.Banner, available, banner);
			interstitial = new InterstitialManager(data.Interstitial, available, interstitial);
			rewarded = new RewardedManager(data.Rewarded, available, rewarded);
			AdsInterop.manager = this;

			if (started)
				Start(AdsInterop.ads_enabled);
		}

		internal void Start(bool ads_enabled)
		{
			started = true;
			rewarded.OnEnable();
			Enable(ads_enabled);
		}

		/// <summary>
		/// Ads off stops the banner and interstitial managers and takes their ads away; rewarded ads,
		/// which the player asks for, go on.
		/// </summary>
		internal void Enable(bool ads_enabled)
		{
			if (!started)
				return;
			if (ads_enabled)
			{
				banner.OnEnable();
				interstitial.OnEnable();
			}
			else
			{
				banner.OnDisable();
				interstitial.OnDisable();
			}
		}

		internal void SetConsent(bool consent)
		{
			AdsSettings.settings.askConsent = consent;
			foreach (var status in statuses.Values)
				if (status.state == AdStatus.Ready)
					status.provider.SetConsent(consent);
		}

		public void SetDebugMode(bool debug)
		{
			OBTAVELSettings.settings.ads_manager_debug = debug;
			foreach (var status in statuses.Values)
				if (status.state == AdStatus.Ready)
					status.provider.SetNativeDebug(debug);
		}

		public bool IsAdLoaded(AdType type)
		{
			var manager = GetManager(type);
			return manager != null && manager.IsReady();
		}

		public IAdStatus[] GetStatus(AdType type)
		{
			var manager = GetManager(type);
			return manager == null ? null : manager.GetStatus();
		}

		/// <summary>
		/// The network and adapter of the last ad of this type shown, as ProviderStatus saved them.
		/// </summary>
		public string GetLastInfo(AdType type)
		{
			return PlayerPrefs.GetString("lastadsinfoshowmediation" + type.ToString(), string.Empty);
		}

		AdManagerBase GetManager(AdType type)
		{
			switch (type)
			{
				case AdType.Banner: return banner;
				case AdType.Interstitial: return interstitial;
				case AdType.Rewarded: return rewarded;
				default: return null;
			}
		}

		public static void Log(string message)
		{
			if (OBTAVELSettings.settings.ads_manager_debug)
				Debug.Log("Ads\t" + message);
		}

		public static void LogWarning(string message)
		{
			Debug.LogWarning("Ads\t" + message);
		}

		public static void LogError(string message)
		{
			Debug.LogError("Ads\t" + message);
		}
	}
}
