// Stands in for Unity's engine: UnityEngine.Object (a destroyed object equals null), Instantiate, Destroy and Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		internal bool destroyed;
		string m_Name = "";

		public string name { get => GetName(); set => SetName(value); }
		internal virtual string GetName() => m_Name;
		internal virtual void SetName(string value) => m_Name = value ?? "";
		internal Object ShallowClone() { var o = (Object)MemberwiseClone(); o.id = ++nextId; return o; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public override bool Equals(object o) => o is Object x ? this == x : o is null && destroyed;
		public override int GetHashCode() => id;
		public override string ToString() => destroyed ? "null" : $"{name} ({GetType().FullName})";

		public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Instantiate(original, parent, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
			Engine.Instantiate(original, null, (position, rotation));

		public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
		/// <summary>
		/// allowDestroyingAssets is ignored here, so assets are destroyed as well. Unity refuses to
		/// destroy an asset unless the flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) => Engine.DestroyNow(obj);
		[Obsolete("use Object.Destroy instead.")]
		public static void DestroyObject(Object obj, float t = 0f) => Engine.Destroy(obj, t);

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			// A child object, or a component on one, moves its whole root here. Unity's
			// DontDestroyOnLoad only works on root objects and warns for others.
			if (go) go.transform.root.gameObject.sceneRec = SceneManagement.SceneManager.ddol;
		}

		public static T FindObjectOfType<T>() where T : Object { foreach (var o in Found(typeof(T))) return (T)o; return null; }
		public static T[] FindObjectsOfType<T>() where T : Object { var l = new List<T>(); foreach (var o in Found(typeof(T))) l.Add((T)o); return l.ToArray(); }
		static IEnumerable<Object> Found(Type type)
		{
			foreach (var go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy || go.IsPrefab) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (var c in go.components.ToArray()) if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
			}
		}
	}
}
