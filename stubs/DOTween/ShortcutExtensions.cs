// Stand-in for DOTween (DG.Tweening): the Transform shortcuts and the per-target Kill/Pause/Play.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public static partial class ShortcutExtensions
	{
		internal static Tweener To(UnityEngine.Object target, float duration, Func<float> get, Action<float> set, float end) =>
			new Tweener(target, duration, () => { float a = get(); return (t => set(a + (end - a) * t), Math.Abs(end - a)); });

		internal static Tweener To(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end) =>
			new Tweener(target, duration, () => { Vector3 a = get(); return (t => set(a + (end - a) * t), Vector3.Distance(a, end)); });

		/// <summary>
		/// The snapping flag is ignored in every shortcut here, so values are never rounded to
		/// whole numbers, unlike DOTween, where snapping rounds them.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
			To(target, duration, () => target.position, v => target.position = v, endValue);
		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
			To(target, duration, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue);
		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
			To(target, duration, () => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue);
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
			To(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
			To(target, duration, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue);
		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
			To(target, duration, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue);
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
			To(target, duration, () => target.localScale, v => target.localScale = v, endValue);
		public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(Vector3.one * endValue, duration);
		public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
			To(target, duration, () => target.localScale.y, y => { Vector3 s = target.localScale; s.y = y; target.localScale = s; }, endValue);
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) => Rotate(target, false, endValue, duration);
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration) => Rotate(target, true, endValue, duration);

		// Turns each Euler angle the shorter way round to the end angles.
		static Tweener Rotate(Transform target, bool local, Vector3 end, float duration) =>
			new Tweener(target, duration, () =>
			{
				Vector3 a = (local ? target.localRotation : target.rotation).eulerAngles;
				Vector3 d = new Vector3(Turn(end.x - a.x), Turn(end.y - a.y), Turn(end.z - a.z));
				return (t => { Quaternion q = Quaternion.Euler(a + d * t); if (local) target.localRotation = q; else target.rotation = q; }, d.magnitude);
			});

		static float Turn(float angle)
		{
			angle %= 360;
			return angle > 180 ? angle - 360 : angle < -180 ? angle + 360 : angle;
		}

		// Moves through the waypoints from the current position at an even speed, straight or on a Catmull-Rom curve.
		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D) =>
			new Tweener(target, duration, () =>
			{
				var p = new List<Vector3> { target.position };
				p.AddRange(path);
				int n = p.Count - 1;
				var length = new float[n + 1];
				for (int i = 0; i < n; i++) length[i + 1] = length[i] + Vector3.Distance(p[i], p[i + 1]);
				return (t =>
				{
					if (n == 0) return;
					float s = Math.Clamp(t, 0, 1) * length[n];
					int i = 0;
					while (i < n - 1 && length[i + 1] < s) i++;
					float f = length[i + 1] > length[i] ? (s - length[i]) / (length[i + 1] - length[i]) : 1;
					Vector3 p0 = p[Math.Max(i - 1, 0)], p1 = p[i], p2 = p[i + 1], p3 = p[Math.Min(i + 2, n)];
					target.position = pathType == PathType.Linear ? p1 + (p2 - p1) * f
						: 0.5f * (2 * p1 + (p2 - p0) * f + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (f * f) + (3 * p1 - p0 - 3 * p2 + p3) * (f * f * f));
				}, length[n]);
			});

		public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
		public static int DOPause(this Component target) => TweenManager.Each(t => ReferenceEquals(t.target, target) && t.playing, t => t.playing = false);
		public static int DOPlay(this Component target) => TweenManager.Each(t => ReferenceEquals(t.target, target) && !t.playing, t => t.playing = true);
	}
}
