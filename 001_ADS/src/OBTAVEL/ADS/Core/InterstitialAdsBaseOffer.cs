/*
 * Scene offer that shows an interstitial through ManagerGoogle when leaving a scene not listed in
 * ScenesList, and stops the offer chain once an ad is shown.
 */
using System;
using System.Collections.Generic;

namespace OBTAVEL.ADS.Core
{
	public abstract class InterstitialAdsBaseOffer : ISceneOffer
	{
		public int          priority { get { return -300; } }
		
		public OBTAVEL.OfferReply TryShow(string current_scene, string target_scene)
		{
			if (!CanBeShown(current_scene))
				return OfferReply.Continue;
			
			// ShowInterstitial also returns true when an interstitial is already on screen, so
			// that case also calls OnShow and breaks the chain.
			if (ManagerGoogle.ShowInterstitial(IsShowHomeAds(current_scene), IsForceShow(current_scene)))
			{
				OnShow(current_scene);
				
				#pragma warning disable 618
				OnShowDialog(current_scene, target_scene);
				#pragma warning restore 618
				return OfferReply.Break;
			}

			// Without an ad shown, the later offers are asked.
			return OfferReply.Continue;
		}

		public virtual bool CanBeShown(string current_scene)
		{
			var list = ScenesList();
			// A null list excludes no scene.
			return list == null || !list.Contains(current_scene);
		}
		
		public virtual bool IsShowHomeAds(string current_scene)
		{
			return false;
		}
		
		public virtual bool IsForceShow(string current_scene)
		{
			return false;
		}

		protected virtual void OnShow(string current_scene)
		{
			
		}
		
		[Obsolete("Renamed to OnShow", false)]
		protected virtual void OnShowDialog(string current_scene, string target_scene)
		{
			
		}

		string ISceneOffer.OfferScene()
		{
			return null;
		}

		bool ISceneOffer.IsEmpty()
		{
			// Empty when no scenes are excluded, even though CanBeShown then allows every scene.
			var list = ScenesList();
			return list == null || list.Count == 0;
		}

		bool ISceneOffer.IsValid()
		{
			return true;
		}
		
		ICollection<string> ISceneOffer.ScenesList() { return ScenesList(); }
		public abstract HashSet<string> ScenesList();
	}
}
