/*
 * An offer pointing at the HomeADSBox scene; its scene list is empty and its interval is
 * float.MaxValue.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using OBTAVEL.SceneManagement;
using UnityEngine.SceneManagement;

namespace OBTAVEL.PopularNotify
{
	[InitializeSceneOffer]
	public class HomeAdsOffer : HomeAdsBaseOffer
	{
		private readonly HashSet<string> home_ads_after_end = new HashSet<string> ();

		public HomeAdsOffer() : base(false)
		{
		}

		public HomeAdsOffer(bool is_force_show) : base (is_force_show)
		{
		}

		public override HashSet<string> ScenesList()
		{
			return home_ads_after_end;
		}


		public override string OfferScene ()
		{
			return Scenes.HomeADSBox.ToString();
		}

		public override float Interval (string current_scene)
		{
			return float.MaxValue;
		}

		public static void ForceShowNextScene()
		{
			// Reuses a registered offer by setting its force flag, or adds a new one built with
			// forcing on, so repeated calls don't add duplicates.
			var offer = SceneLoaderBase.FindOffer<HomeAdsOffer>();
			if (offer == null)
				SceneLoaderBase.AddOffer(new HomeAdsOffer(true));
			else
				offer.is_force_show = true;
		}
	}
}
