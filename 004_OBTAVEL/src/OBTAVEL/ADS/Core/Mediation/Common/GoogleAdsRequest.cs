using GoogleMobileAds.Api;

namespace OBTAVEL.ADS.Core.Mediation.Common
{
	public static class GoogleAdsRequest
	{
		/// <summary>
		/// A request tagged for children and families as the settings say; without consent it asks
		/// for non-personalized ads.
		/// </summary>
		public static AdRequest Build(AdContentSettings settings, bool consent)
		{
			var builder = new AdRequest.Builder().TagForChildDirectedTreatment(settings.tagged_for_children);
			if (settings.is_designed_for_families)
				builder.AddExtra("is_designed_for_families", "true");
			if (!consent)
				builder.AddExtra("npa", "1");
			return builder.Build();
		}
	}
}
