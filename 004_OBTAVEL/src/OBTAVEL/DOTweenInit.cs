/*
 * Starts the tween library and ties it to the pause signal. Pausing records the tweens that are
 * playing and pauses all of them. Resuming replays only the recorded ones, so tweens that were
 * already paused before stay paused.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace OBTAVEL
{
	public static class DOTweenInit
	{
		static System.Collections.Generic.List<DG.Tweening.Tween> paused_tweens;

		[AwakeStatic(false)]
		public static void InitDefault()
		{
			AwakeStatic.Done(typeof(DOTweenInit));

			DG.Tweening.DOTween.Init(false, null, DG.Tweening.LogBehaviour.Verbose).SetCapacity(200, 10);

			// Removing the handler first avoids a double subscription if init runs again.
			PauseManager.OnPause -= OnPause;
			PauseManager.OnPause += OnPause;
		}

		static void OnPause(bool paused)
		{
			if (paused)
			{
				paused_tweens = DG.Tweening.DOTween.PlayingTweens();
				DG.Tweening.DOTween.PauseAll();
			}
			else
			{
				if (paused_tweens != null)
				{
					for (int i = 0; i < paused_tweens.Count; i++)
						paused_tweens[i].Play();

					paused_tweens = null;
				}
			}
		}
	}
}
