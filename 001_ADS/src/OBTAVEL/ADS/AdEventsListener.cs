/*
 * Caches, per ad type and per network, the last availability reported by
 * AdsInterop.OnStatusChanged, and answers whether any network has that type ready.
 */
using System;
using System.Collections.Generic;

namespace OBTAVEL.ADS
{
	public static class AdEventsListener
	{
		private static readonly Dictionary<AdType, Dictionary<string, bool>> ad_status 	= new Dictionary<AdType, Dictionary<string, bool>>();
		public static           Action<string, AdType, bool>                 OnAdEvent;

		public static void StaticAwake()
		{
			// Each call adds one more subscription; ManagerGoogle's static constructor makes this
			// call.
			AdsInterop.OnStatusChanged += AdEvent;
		}

		private static void AdEvent(AdType type, string net, bool available)
		{
			var collection = GetAdReady(type);
			collection[net] = available;
			
			if (OnAdEvent != null) 
				OnAdEvent(net, type, available);
		}

		public static bool GetSrcReady(AdType type)
		{
			var collection = GetAdReady(type);
			
			// True if any network last reported true; a type never seen gets an empty map and
			// returns false.
			return collection.ContainsValue(true);
		}

		public static Dictionary<string, bool> GetAdReady(AdType type)
		{
			Dictionary<string, bool> result;
			
			if (ad_status.TryGetValue(type, out result))
				return result;
			
			result = new Dictionary<string, bool>();
			ad_status.Add(type, result);
			
			return result;
		}
	}
}
