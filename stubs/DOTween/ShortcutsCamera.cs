// Stand-in for DOTween (DG.Tweening): the Camera shortcuts.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static partial class ShortcutExtensions
	{
		public static Tweener DOOrthoSize(this Camera target, float endValue, float duration) =>
			To(target, duration, () => target.orthographicSize, v => target.orthographicSize = v, endValue);

		// Shakes the camera round its position, vibrato times a second in turning directions, fading out, and puts it back at the end.
		public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
			new Tweener(target, duration, () =>
			{
				Transform tr = target.transform;
				Vector3 origin = tr.localPosition;
				return (t =>
				{
					double angle = Math.Floor(t * duration * vibrato) * (180 + randomness) * Math.PI / 180;
					float size = t >= 1 ? 0 : strength * (fadeOut ? 1 - t : 1);
					tr.localPosition = origin + new Vector3((float)Math.Cos(angle), (float)Math.Sin(angle), 0) * size;
				}, 0);
			}).SetEase(Ease.Linear);
	}
}
