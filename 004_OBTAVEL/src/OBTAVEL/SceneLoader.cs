/*
 * Wraps the string-based base scene loader with the Scenes enum. Scene names are parsed to Scenes,
 * and unknown names become None. Enum values are passed on as their names, and None is refused as
 * a switch target. It also offers a scene-change event, hooks an interstitial ad into simulated
 * transitions, and forwards banner overrides to the ad manager when those banners exist.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace OBTAVEL
{
	using ADS;
	using SceneManagement;

	public class SceneLoader : SceneLoaderBase
	{
		public delegate void OnSceneLoadedDelegate(Scenes from, Scenes to);
		static OnSceneLoadedDelegate onSceneLoaded;

		[Obsolete("Better use SceneManager.activeSceneChanged event instead")]
		public static event OnSceneLoadedDelegate OnSceneLoaded
		{
			// The engine handler is attached only when the first listener arrives, so
			// SceneLoadedReady is registered once however many subscribers there are.
			add
			{
				if (onSceneLoaded == null)
					SceneManager.activeSceneChanged += SceneLoadedReady;

				onSceneLoaded += value;
			}
			remove
			{
				onSceneLoaded -= value;
				// Once the last listener leaves, the delegate becomes null and the engine handler
				// is detached.
				if (onSceneLoaded == null)
					SceneManager.activeSceneChanged -= SceneLoadedReady;
			}
		}

		[Obsolete("Better use SceneManager.activeSceneChanged event instead")]
		static void SceneLoadedReady(Scene last, Scene next)
		{
			if (onSceneLoaded != null)
				onSceneLoaded(Utils.ToEnum(last.name, Scenes.None),
					Utils.ToEnum(next.name, Scenes.None));
		}

		public static Scenes GetCurrentScene()
		{
			return Utils.ToEnum(SceneLoaderBase.GetCurrentSceneName(), Scenes.None);
		}

		public static Scenes GetTargetScene()
		{
			return Utils.ToEnum(SceneLoaderBase.GetTargetSceneName(), Scenes.None);
		}

		public static void SetTargetScene(Scenes scene)
		{
			SceneLoaderBase.SetTargetScene(scene.ToString());
		}

		public static TransitionHandler SwitchToScene(Scenes target_scene,
			TransitionMethod transition_type = TransitionMethod.Simple, float fade_duration = -1f,
			LoadSceneMode scene_load_mode = LoadSceneMode.Single)
		{
			// Returns null instead of a handler, so callers must check the result before using it.
			if (target_scene == Scenes.None)
			{
				Debug.LogError("SceneLoader: Switch to None scene is impossible!");
				return null;
			}

			return SceneLoaderBase.SwitchToScene(target_scene.ToString(), transition_type,
				fade_duration, scene_load_mode);
		}

		public static TransitionHandler SimulateTransition(Action on_screen_obscured, bool show_ads = true, float override_duration = -1f)
		{
			// With show_ads, the interstitial call is handed to the base transition; otherwise
			// null is passed.
			return SceneLoaderBase.SimulateTransition(on_screen_obscured,
				show_ads ? new Action(ManagerGoogle.ShowInterstitial) : null, override_duration);
		}

		public static void OverrideBannerSettings(bool? visible = null, AdPosition pos = AdPosition.None, AdSize size = new AdSize())
		{
			if (ManagerGoogle.small_banner_lifecycle != null)
				ManagerGoogle.small_banner_lifecycle.OverrideSettings(visible, pos, size);
		}

		public static void OverrideNativeSettings(bool? visible = null, AdPosition pos = AdPosition.None, AdSize size = new AdSize())
		{
			if (ManagerGoogle.native_banner_lifecycle != null)
				ManagerGoogle.native_banner_lifecycle.OverrideSettings(visible, pos, size);
		}
	}
}
