// Stand-in for DOTween (DG.Tweening): tweens, tweeners and sequences played on the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public enum Ease { Linear, OutQuad, InOutQuad, InCubic, OutQuint, InOutElastic }
	public enum LoopType { Restart, Yoyo }
	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Full3D, Sidescroller2D }
	public enum LogBehaviour { Default, Verbose, ErrorsOnly }

	public abstract class Tween
	{
		public object id;
		internal UnityEngine.Object target;
		internal float duration;
		internal double position;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal bool speedBased, unscaled, playing = true, active = true, started;
		internal TweenCallback onStart, onComplete;

		internal Tween() { TweenManager.tweens.Add(this); }
		internal virtual void Startup() { }
		internal abstract void Render(float local);

		// Moves the tween to the time pos (loops included), calling OnStart on the first move and OnComplete at the end.
		internal void Goto(double pos)
		{
			if (!active) return;
			if (!started) { started = true; Startup(); TweenManager.Call(onStart); if (!active) return; }
			position = pos;
			bool done = loops >= 0 && pos >= (double)duration * loops;
			if (done) playing = false; // the last callbacks see it no longer playing
			int loop = done ? Math.Max(loops - 1, 0) : duration > 0 ? (int)(pos / duration) : 0;
			float local = done ? duration : (float)(pos - (double)loop * duration);
			Render(loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - local : local);
			if (!done || !active) return;
			TweenManager.Call(onComplete);
			active = false;
		}

		internal void Kill(bool complete)
		{
			if (complete && loops >= 0) Goto(double.MaxValue);
			active = false;
		}
	}

	public class Tweener : Tween
	{
		readonly Func<(Action<float> set, float span)> setup;
		Action<float> set;

		// setup runs when the tween starts: it reads the start value and gives the setter of a 0..1 progress and the distance to cover.
		internal Tweener(UnityEngine.Object target, float duration, Func<(Action<float>, float)> setup)
		{
			this.target = target; this.duration = duration; this.setup = setup;
		}

		internal override void Startup()
		{
			(set, float span) = setup();
			if (speedBased) duration = duration > 0 ? span / duration : 0;
		}

		internal override void Render(float local) => set(duration > 0 ? Evaluate(ease, local / duration) : 1);

		static float Evaluate(Ease e, float x)
		{
			const double c5 = 2 * Math.PI / 4.5;
			switch (e)
			{
				case Ease.Linear: return x;
				case Ease.InOutQuad: return x < 0.5f ? 2 * x * x : 1 - (2 - 2 * x) * (2 - 2 * x) / 2;
				case Ease.InCubic: return x * x * x;
				case Ease.OutQuint: return 1 - (float)Math.Pow(1 - x, 5);
				case Ease.InOutElastic:
					if (x <= 0 || x >= 1) return x <= 0 ? 0 : 1;
					return x < 0.5f ? (float)(-Math.Pow(2, 20 * x - 10) * Math.Sin((20 * x - 11.125) * c5) / 2)
						: (float)(Math.Pow(2, 10 - 20 * x) * Math.Sin((20 * x - 11.125) * c5) / 2 + 1);
				default: return x * (2 - x);
			}
		}
	}

	public sealed class Sequence : Tween
	{
		readonly List<(float at, Tween tween, TweenCallback callback)> items = new List<(float, Tween, TweenCallback)>();
		float last = -1;

		internal Sequence() { ease = Ease.Linear; }

		// Places a nested tween or a callback at time at; index -1 adds it last.
		internal Sequence Add(int index, float at, Tween tween, TweenCallback callback)
		{
			if (tween != null) { TweenManager.tweens.Remove(tween); duration = Math.Max(duration, at + tween.duration * Math.Max(tween.loops, 1)); }
			items.Insert(index < 0 ? items.Count : index, (at, tween, callback));
			return this;
		}

		internal override void Render(float local)
		{
			for (int i = 0; i < items.Count; i++)
			{
				var (at, tween, callback) = items[i];
				if (tween == null) { if (at > last && at <= local) TweenManager.Call(callback); }
				else if (local >= at && !(tween.target is not null && tween.target == null)) tween.Goto(local - at);
			}
			last = local;
		}
	}

	static class TweenManager
	{
		internal static readonly List<Tween> tweens = new List<Tween>();

		static TweenManager()
		{
			Host.AfterUpdate += Update;
			Host.Resetting += tweens.Clear;
		}

		static void Update()
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (!t.active || !t.playing) continue;
				if (t.target is not null && t.target == null) t.active = false;
				else t.Goto(t.position + (t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime));
			}
			tweens.RemoveAll(t => !t.active);
		}

		// As DOTween's safe mode: an error in a callback is logged and the tweens go on.
		internal static void Call(TweenCallback callback)
		{
			try { callback?.Invoke(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static int Each(Predicate<Tween> match, Action<Tween> act)
		{
			int n = 0;
			foreach (Tween t in tweens.ToArray())
				if (t.active && match(t)) { act(t); n++; }
			return n;
		}
	}
}
