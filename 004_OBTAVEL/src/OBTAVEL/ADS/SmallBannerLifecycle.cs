/*
 * Controls the small banner per scene. It is hidden in a fixed block list of menu, purchase, rate,
 * home-ads, loader and map scenes, moved to the top in the sawmill level, and otherwise left to
 * the base class. StaticAwake marks the type as done and registers one instance with ServiceFade.
 */
using System;
using System.Collections.Generic;
using OBTAVEL.ADS.Core;

namespace OBTAVEL.ADS
{
	public class SmallBannerLifecycle : SmallBannerAdLifecycle
    {
		private readonly HashSet<string> not_allowed_scenes;
		private readonly Dictionary<string, AdPosition> position_override_scenes;

        public SmallBannerLifecycle ()
        {
			not_allowed_scenes = new HashSet<string>();
			not_allowed_scenes.Add (Scenes.MainMenu.ToString());
			not_allowed_scenes.Add (Scenes.PurchaseMeNew.ToString());
			not_allowed_scenes.Add (Scenes.RateMeScene.ToString());
			not_allowed_scenes.Add (Scenes.HomeADSBox.ToString());
			not_allowed_scenes.Add (Scenes.SC1_LV2_STORAGE_LOADER.ToString());
			not_allowed_scenes.Add (Scenes.PurchaseScene.ToString());
			not_allowed_scenes.Add (Scenes.Map.ToString());// Map & MapSkip
			not_allowed_scenes.Add (Scenes.MapSkip.ToString());

			position_override_scenes = new Dictionary<string, AdPosition>();
			// Only the sawmill level gets an override; every other scene takes the base position.
			position_override_scenes.Add (Scenes.Level_Sawmill.ToString(), AdPosition.Top);
        }

		[AwakeStatic(false)]
		public new static void StaticAwake ()
		{
			AwakeStatic.Done (typeof(SmallBannerLifecycle));
			ServiceFade.AddReceiver (new SmallBannerLifecycle ());
		}

		protected override bool IsVisibleOnScene (string scene_name)
		{
			// The block list is checked first, so listed scenes stay hidden whatever the base
			// would say. Names must match the enum names exactly.
			if (not_allowed_scenes.Contains (scene_name))
			{
				return false;
			}

			return base.IsVisibleOnScene (scene_name);
		}

		/// <summary>
		/// Override map first; a scene not in it gets the base position. The base constructor asks
		/// before this constructor has made the map.
		/// </summary>
		protected override AdPosition GetPositionOnScene (string scene_name)
		{
			if (position_override_scenes != null && position_override_scenes.ContainsKey (scene_name))
				return position_override_scenes[scene_name];

			return base.GetPositionOnScene (scene_name);
		}
    }
}
