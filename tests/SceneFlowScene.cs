using OBTAVEL;
using OBTAVEL.SceneManagement;
using UnityEngine;
using UnityEngine.SceneManagement;

// Builds the scene-flow objects as a scene holds them: a UI canvas with a button that goes to a scene.
static class SceneFlowScene
{
	// Loads scene_name (empty, as the stand-in loads it) and builds a canvas there with a GoToSceneButton to target.
	public static GameObject GoToSceneButton(string scene_name, Scenes target)
	{
		SceneManager.LoadScene(scene_name);
		Host.Step();
		GameObject button = null;
		Host.Build(() =>
		{
			CanvasConstructor.CreateCanvas("Canvas", RenderMode.ScreenSpaceOverlay, out RectTransform canvas);
			button = CanvasConstructor.AddObject("Play", canvas, out RectTransform rect);
			button.AddComponent<UnityEngine.UI.Image>();
			button.AddComponent<GoToSceneButton>().target = target;
		});
		return button;
	}

	// Loads scene_name and builds there the object that goes back to target on the Back key.
	public static void BackKey(string scene_name, Scenes target)
	{
		SceneManager.LoadScene(scene_name);
		Host.Step();
		Host.Build(() => new GameObject("Back").AddComponent<SwitchBackToScene>().target_scene = target);
	}
}
