/*
 * Supplies the base interstitial offer with a fixed set of five scene names: None, MainMenu,
 * RateMeScene, PurchaseMeNew and HomeADSBox. The set is built once in the constructor, and the
 * same instance is returned on every call.
 */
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
			not_allowed_interstitial = new HashSet<string>();
			not_allowed_interstitial.Add(Scenes.None.ToString());
			not_allowed_interstitial.Add(Scenes.MainMenu.ToString());
			not_allowed_interstitial.Add (Scenes.RateMeScene.ToString());
			not_allowed_interstitial.Add (Scenes.PurchaseMeNew.ToString());
			not_allowed_interstitial.Add (Scenes.HomeADSBox.ToString());
        }

		public override HashSet<string> ScenesList ()
		{
			return not_allowed_interstitial;
		}
 }
}
