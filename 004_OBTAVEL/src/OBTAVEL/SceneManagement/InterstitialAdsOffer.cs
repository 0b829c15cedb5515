using OBTAVEL.ADS.Core;
using OBTAVEL.SceneManagement;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace OBTAVEL.SceneManagement
{
	[InitializeSceneOffer]
	public class InterstitialAdsOffer : InterstitialAdsBaseOffer
    {
		private readonly HashSet<string> not_allowed_interstitial;

        public InterstitialAdsOffer ()
        {
			// The set ScenesList returns: None, the menu, and the rate, purchase and home-ads
			// scenes.
			var set = new HashSet<string>();
			set.Add(Scenes.None.ToString());
			set.Add(Scenes.MainMenu.ToString());
			set.Add (Scenes.RateMeScene.ToString());
			set.Add (Scenes.PurchaseMeNew.ToString());
			set.Add (Scenes.HomeADSBox.ToString());
			not_allowed_interstitial = set;
        }

		public override HashSet<string> ScenesList ()
		{
			return not_allowed_interstitial;
		}
 }
}
