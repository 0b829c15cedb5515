// Stands in for Unity's engine: the host API that drives the stand-in player (for the example and the tests; the game never calls it).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static partial class Host
	{
		public static readonly List<string> Log = new List<string>();
		public static bool PrintLog;
		public static event Action Resetting, BeforeUpdate, PhysicsStep, AfterUpdate;

		internal static void Write(string line)
		{
			Log.Add(line);
			if (PrintLog) Console.WriteLine(line);
		}

		// Destroys every object and scene, resets time, clears (or, with keepPrefs, reloads from their file) PlayerPrefs.
		public static void Reset(bool keepPrefs = false)
		{
			Engine.Clear();
			SceneManager.Reset();
			Time.Reset();
			Screen.Reset();
			PlayerPrefs.Load(keepPrefs);
			Log.Clear();
			Raise(Resetting);
		}

		// Runs the [RuntimeInitializeOnLoadMethod] methods around the load of the first scene, InitScene.
		public static void StartPlayer()
		{
			try { Assembly.Load("Assembly-CSharp"); } catch (System.IO.IOException) { }
			var found = new List<(MethodInfo m, RuntimeInitializeLoadType when)>();
			var stubs = typeof(Host).Assembly;
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a != stubs && !Array.Exists(a.GetReferencedAssemblies(), n => n.Name == stubs.GetName().Name)) continue;
				foreach (var t in a.GetTypes())
					foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() is { } r) found.Add((m, r.loadType));
			}
			void Run(RuntimeInitializeLoadType type)
			{
				foreach (var (m, when) in found)
					if (when == type)
						try { m.Invoke(null, null); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			}
			SceneManager.Load("InitScene", LoadSceneMode.Single, () => Run(RuntimeInitializeLoadType.BeforeSceneLoad));
			Run(RuntimeInitializeLoadType.AfterSceneLoad);
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
			{
				Time.Advance();
				Raise(BeforeUpdate);
				Engine.StartPending();
				while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-6)
				{
					Time.fixedNow += Time.fixedDeltaTime;
					Time.inFixedStep = true;
					try
					{
						Engine.Each("FixedUpdate");
						Raise(PhysicsStep);
					}
					finally { Time.inFixedStep = false; }
				}
				Engine.Each("Update");
				Engine.RunCoroutines();
				Engine.RunInvokes();
				Raise(AfterUpdate);
				Engine.Each("LateUpdate");
				Engine.DestroyDue();
				SceneManager.LoadPending();
			}
		}
		public static void StepSeconds(float seconds) => Step((int)Math.Ceiling(seconds / Time.frame - 1e-3));
		public static bool StepUntil(Func<bool> done, float maxSeconds)
		{
			for (int i = 0; i < maxSeconds / Time.frame && !done(); i++) Step();
			return done();
		}

		// Builds objects with messages held; then each gets Awake/OnEnable as a loading scene's objects do.
		public static void Build(Action build)
		{
			Engine.hold++;
			try { build(); }
			finally { Engine.Release(); }
		}

		// Marks go and its children as a prefab asset: outside every scene, never messaged, copied by Instantiate.
		public static void MakePrefab(GameObject go)
		{
			go.transform.SetParent(null, false);
			go.sceneRec = null;
			Engine.Unregister(go);
		}

		// Calls method on the object's scripts, as an Animator's animation event does.
		public static void AnimationEvent(GameObject go, string method, object arg = null)
		{
			if (!Engine.SendAll(go, method, arg)) Debug.LogError($"AnimationEvent '{method}' on '{go.name}' has no receiver!");
		}

		static void Raise(Action hook)
		{
			if (hook == null) return;
			foreach (Action a in hook.GetInvocationList())
				try { a(); } catch (Exception e) { Debug.LogException(e); }
		}
	}
}
