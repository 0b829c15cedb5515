// Stands in for Unity's engine: GameObject (components, activation, tags, layers, Find, SendMessage).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal SceneRec sceneRec;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, typeof(Transform)) { }
		public GameObject(string name, params Type[] components) : this(name, typeof(Transform))
		{
			foreach (var t in components) AddComponent(t);
		}
		internal GameObject(string name, Type transformType)
		{
			this.name = name;
			sceneRec = SceneManager.active;
			Engine.objects.Add(this);
			Engine.Create(this, transformType);
			Engine.Touch(this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		internal bool IsPrefab => transform.root.gameObject.sceneRec == null;
		// This object and all below it, parents first; an object's children are read when it has been handed on.
		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (var t in transform.children.ToArray()) foreach (var g in t.gameObject.Tree()) yield return g;
		}
		/// <summary>
		/// Any string is accepted here, and FindGameObjectsWithTag gives an empty array for an
		/// undefined tag. Unity throws in both cases.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// No range check here, while Unity accepts only layers 0 to 31 and logs an error
		/// otherwise.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.Touch(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (transform.GetType() == componentType) return transform;
				var old = transform;
				var t = (Transform)Engine.Create(this, componentType);
				components.Remove(t);
				components[0] = t;
				t.TakeOver(old);
				return t;
			}
			// Only the first type of each attribute is added here, while Unity's RequireComponent
			// can name up to three types and adds them all.
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (!GetComponent(r.m_Type0)) AddComponent(r.m_Type0);
			var c = Engine.Create(this, componentType);
			Engine.Touch(this);
			return c;
		}

		public T GetComponent<T>() { foreach (var c in components) if (c is T t && !c.destroyed) return t; return default; }
		public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in components) if (c is T t && !c.destroyed) l.Add(t); return l.ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default; }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var l = new List<T>();
			foreach (var g in Tree()) if (includeInactive || g.activeInHierarchy) l.AddRange(g.GetComponents<T>());
			return l.ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (var t = transform; t is not null; t = t.parent)
				if (t.gameObject.activeInHierarchy && t.GetComponent<T>() is T c) return c;
			return default;
		}

		public void SendMessage(string methodName, object value)
		{
			if (!Engine.SendAll(this, methodName, value)) Debug.LogError($"SendMessage {methodName} has no receiver!");
		}

		public static GameObject Find(string name)
		{
			var path = name.TrimStart('/').Split('/');
			foreach (var go in Engine.objects.ToArray())
			{
				if (go.name != path[path.Length - 1] || !go.activeInHierarchy || go.IsPrefab) continue;
				var t = go.transform; int i = path.Length - 1;
				while (i > 0 && t.parent is not null && t.parent.name == path[i - 1]) { t = t.parent; i--; }
				if (i == 0 && (!name.StartsWith("/") || t.parent is null)) return go;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		public static GameObject FindGameObjectWithTag(string tag) { var a = FindGameObjectsWithTag(tag); return a.Length > 0 ? a[0] : null; }
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Engine.objects.FindAll(g => g.tag == tag && g.activeInHierarchy && !g.IsPrefab).ToArray();
	}
}
