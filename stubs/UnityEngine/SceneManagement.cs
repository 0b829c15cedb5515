// Stands in for Unity's engine: scenes (empty when loaded; the host fills them from sceneLoaded).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	internal class SceneRec { internal string name; internal bool loaded = true; }

	public struct Scene : IEquatable<Scene>
	{
		internal readonly SceneRec rec;
		internal Scene(SceneRec rec) => this.rec = rec;
		public string name => rec?.name;
		public bool isLoaded => rec != null && rec.loaded;
		public bool IsValid() => rec != null;
		public GameObject[] GetRootGameObjects() { var r = rec; return Engine.objects.FindAll(g => g.transform.parent is null && g.sceneRec == r).ToArray(); }
		public static bool operator ==(Scene a, Scene b) => a.rec == b.rec;
		public static bool operator !=(Scene a, Scene b) => a.rec != b.rec;
		public bool Equals(Scene o) => rec == o.rec;
		public override bool Equals(object o) => o is Scene s && Equals(s);
		public override int GetHashCode() => rec?.GetHashCode() ?? 0;
	}

	public static class SceneManager
	{
		internal static readonly SceneRec ddol = new SceneRec { name = "DontDestroyOnLoad" };
		internal static readonly List<SceneRec> loaded = new List<SceneRec>();
		internal static SceneRec active;
		static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();
		static SceneManager() => Reset();

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		public static Scene GetActiveScene() => new Scene(active);
		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.isLoaded || scene.rec == ddol) return false;
			var old = active; active = scene.rec;
			if (old != active) activeSceneChanged?.Invoke(new Scene(old), scene);
			return true;
		}

		public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
		/// <summary>
		/// Any name loads here, as an empty scene, unlike Unity, which logs an error and loads
		/// nothing for a scene missing from the build settings.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode) => pending.Add((sceneName, mode, null));
		public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			pending.Add((sceneName, mode, op));
			return op;
		}
		public static Scene CreateScene(string sceneName)
		{
			var s = new SceneRec { name = sceneName };
			loaded.Add(s);
			return new Scene(s);
		}
		[Obsolete("Use SceneManager.UnloadSceneAsync.")]
		public static bool UnloadScene(string sceneName)
		{
			var s = loaded.Find(x => x.name == sceneName);
			if (s == null || loaded.Count < 2) return false;
			Unload(s);
			if (active == s) SetActiveScene(new Scene(loaded[0]));
			return true;
		}

		static void Unload(SceneRec s)
		{
			foreach (var go in new Scene(s).GetRootGameObjects()) Engine.DestroyNow(go);
			s.loaded = false; loaded.Remove(s);
		}
		// Loads a scene now: a single load destroys every object outside DontDestroyOnLoad.
		internal static void Load(string name, LoadSceneMode mode, Action before = null)
		{
			var old = active;
			if (mode == LoadSceneMode.Single) foreach (var s in loaded.ToArray()) Unload(s);
			var rec = new SceneRec { name = name };
			loaded.Add(rec);
			if (mode == LoadSceneMode.Single) active = rec;
			before?.Invoke();
			sceneLoaded?.Invoke(new Scene(rec), mode);
			if (mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(new Scene(old), new Scene(rec));
		}
		internal static void LoadPending()
		{
			while (pending.Count > 0)
			{
				var (name, mode, op) = pending[0];
				pending.RemoveAt(0);
				Load(name, mode);
				op?.Done();
			}
		}
		internal static void Reset()
		{
			pending.Clear(); loaded.Clear();
			active = new SceneRec { name = "" };
			loaded.Add(active);
		}
	}
}
