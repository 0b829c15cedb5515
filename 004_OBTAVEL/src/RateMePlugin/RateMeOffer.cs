/*
 * A rate-me offer that leads to RateMeScene and lists nine scene names. It can show only when the
 * base allows it and the played-levels counter is exactly 3 or 8. Interval, show and close
 * behavior pass straight to the base.
 */
using OBTAVEL;
using OBTAVEL.SceneManagement;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace RateMePlugin
{
	[InitializeSceneOfferAttribute]
	public class RateMeOffer : RataMeBaseOffer
	{
		private readonly HashSet<string> rate_me_after_end;

		public RateMeOffer()
		{
			rate_me_after_end = new HashSet<string>();

			rate_me_after_end.Add(OBTAVEL.Scenes.Level_ExcavatorsPartTwo.ToString());
			rate_me_after_end.Add(OBTAVEL.Scenes.Level_Harvrester.ToString());
            rate_me_after_end.Add(OBTAVEL.Scenes.Level_Painting.ToString());
            rate_me_after_end.Add(OBTAVEL.Scenes.Level_Porters.ToString());
            rate_me_after_end.Add(OBTAVEL.Scenes.Level_Sawmill.ToString());
            rate_me_after_end.Add(OBTAVEL.Scenes.Level_Shipment.ToString());
            rate_me_after_end.Add(OBTAVEL.Scenes.Level_Sorter.ToString());
            rate_me_after_end.Add(OBTAVEL.Scenes.SC3_FINISH_LIST.ToString());
            rate_me_after_end.Add(OBTAVEL.Scenes.SC9_PARK_SKULPTURE.ToString());
		}

		public override HashSet<string> ScenesList()
		{
			return rate_me_after_end;
		}

		public override string OfferScene()
		{
			return OBTAVEL.Scenes.RateMeScene.ToString();
		}

		public override float Interval(string current_scene)
		{
			return base.Interval(current_scene);
		}

		public override bool CanBeShown(string current_scene)
		{
			// The && short-circuits, so the counter is read only when the base already allows
			// showing.
			return base.CanBeShown(current_scene) && ExtraRateMeConditions();
		}

		private bool ExtraRateMeConditions()
		{
			// Only exact matches count: counts of 4 to 7, or 9 and above, never qualify.
			return GameController.Instance.levelsPlayedCounter == 3 || GameController.Instance.levelsPlayedCounter == 8;
		}
		public override OfferReply OnShow(string current_scene)
		{
			return base.OnShow(current_scene);
		}

		public override OfferReply OnClose()
		{
			return base.OnClose();
		}
    }
}
