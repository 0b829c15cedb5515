// Stand-in for DOTween (DG.Tweening): the static control API and the settings, callback and control extensions.
using System.Collections.Generic;

namespace DG.Tweening
{
	public interface IDOTweenInit
	{
		IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
	}

	public static class DOTween
	{
		sealed class Settings : IDOTweenInit
		{
			// Tweens are not pooled here, so there is no capacity to set.
			public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity) => this;
		}

		/// <summary>
		/// The recycling, safe mode and log settings are ignored, unlike DOTween, which applies
		/// them as its defaults.
		/// </summary>
		public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) => new Settings();
		public static Sequence Sequence() => new Sequence();
		public static int Kill(object targetOrId, bool complete = false) =>
			TweenManager.Each(t => Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId), t => t.Kill(complete));
		public static int KillAll(bool complete = false) => TweenManager.Each(t => true, t => t.Kill(complete));
		public static int PauseAll() => TweenManager.Each(t => t.playing, t => t.playing = false);

		public static List<Tween> PlayingTweens() => Tweens(true);
		public static List<Tween> PausedTweens() => Tweens(false);

		static List<Tween> Tweens(bool playing)
		{
			List<Tween> found = TweenManager.tweens.FindAll(t => t.active && t.playing == playing);
			return found.Count > 0 ? found : null;
		}
	}

	public static class DOVirtual
	{
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
			DOTween.Sequence().AppendInterval(delay).AppendCallback(callback).SetUpdate(ignoreTimeScale);
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t;
		}
		public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
		public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween { t.speedBased = isSpeedBased; return t; }
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

		public static Sequence Append(this Sequence s, Tween t) => s.Add(-1, s.duration, t, null);
		public static Sequence AppendInterval(this Sequence s, float interval) { s.duration += interval; return s; }
		public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s.Add(-1, s.duration, null, callback);
		public static Sequence PrependCallback(this Sequence s, TweenCallback callback) => s.Add(0, 0, null, callback);
	}

	public static class TweenExtensions
	{
		public static void Kill(this Tween t, bool complete = false) => t.Kill(complete);
		public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
		public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
		public static bool IsActive(this Tween t) => t != null && t.active;
		public static bool IsPlaying(this Tween t) => t.active && t.playing;
	}
}
