// Stand-in for DOTween (DG.Tweening): the sprite, UI and light shortcuts.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static partial class ShortcutExtensions
	{
		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
			To(target, duration, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue);
		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration) =>
			new Tweener(target, duration, () => { Vector4 a = target.color, b = endValue; return (t => target.color = a + (b - a) * t, 0); });
		public static Tweener DOFillAmount(this Image target, float endValue, float duration) =>
			To(target, duration, () => target.fillAmount, v => target.fillAmount = v, Mathf.Clamp01(endValue));
		public static Tweener DOIntensity(this Light target, float endValue, float duration) =>
			To(target, duration, () => target.intensity, v => target.intensity = v, endValue);
		/// <summary>
		/// The snapping argument is ignored in this stub, whereas DOTween rounds the anchored
		/// position to whole values when it is set.
		/// </summary>
		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
			To(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue);
	}
}
