// Stands in for Unity's engine: the player's inner loop (messages, Instantiate copies, Destroy, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Timer> invokes = new List<Timer>();
		static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
		static readonly List<GameObject> held = new List<GameObject>();
		internal static int hold;
		internal class Timer { internal MonoBehaviour owner; internal string name; internal float time, rate; }

		internal static Component Create(GameObject go, Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			FillNulls(c, 0);
			c.go = go;
			go.components.Add(c);
			return c;
		}

		// Brings the messages of go's hierarchy up to date: Awake/OnEnable when active, OnDisable when not.
		internal static void Touch(GameObject go)
		{
			if (hold > 0) { held.Add(go); return; }
			Sync(go);
		}
		static void Sync(GameObject go)
		{
			foreach (var g in go.Tree()) foreach (var c in g.components.ToArray()) if (c is MonoBehaviour mb) Sync(mb);
		}
		static void Sync(MonoBehaviour mb)
		{
			if (mb.destroyed || hold > 0 || mb.go.IsPrefab) return;
			bool live = mb.go.activeInHierarchy;
			if (live && !mb.awoken)
			{
				mb.awoken = true; behaviours.Add(mb);
				Send(mb, "Awake");
				live = mb.go.activeInHierarchy && !mb.destroyed;
			}
			if (live && mb.m_Enabled && !mb.onEnabled) { mb.onEnabled = true; Send(mb, "OnEnable"); }
			else if ((!live || !mb.m_Enabled) && mb.onEnabled)
			{
				mb.onEnabled = false;
				Send(mb, "OnDisable");
				if (!mb.go.activeInHierarchy) StopCoroutines(mb, c => true);
			}
		}
		internal static void Release()
		{
			if (--hold > 0) return;
			var list = held.ToArray(); held.Clear();
			foreach (var go in list) if (!go.destroyed) Sync(go);
		}
		internal static void Unregister(GameObject go)
		{
			foreach (var g in go.Tree()) foreach (var c in g.components) if (c is MonoBehaviour mb) Forget(mb);
		}
		// The script gets no more frames, coroutines or Invoke calls.
		static void Forget(MonoBehaviour mb)
		{
			behaviours.Remove(mb); StopCoroutines(mb, x => true); invokes.RemoveAll(t => t.owner == (object)mb);
		}

		static readonly Dictionary<(Type, string), (MethodInfo, int)> methods = new Dictionary<(Type, string), (MethodInfo, int)>();
		internal static MethodInfo Method(Type type, string name) => Lookup(type, name).m;
		static (MethodInfo m, int args) Lookup(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			for (var t = type; t != null && found.Item1 == null; t = t.BaseType)
				foreach (var x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length <= 1) { found = (x, x.GetParameters().Length); break; }
			return methods[(type, name)] = found;
		}
		// Calls a message by name, as Unity does (private too); an IEnumerator result runs as a coroutine.
		internal static bool Send(MonoBehaviour mb, string name, object arg = null)
		{
			var (m, args) = Lookup(mb.GetType(), name);
			if (m == null) return false;
			try
			{
				var r = m.Invoke(mb, args == 1 ? new[] { arg } : null);
				if (r is IEnumerator e && !mb.destroyed) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}
		// Calls a message on every script of go, enabled or not, as SendMessage does; false when none has it.
		internal static bool SendAll(GameObject go, string name, object arg = null)
		{
			bool found = false;
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) found |= Send(mb, name, arg);
			return found;
		}
		internal static void Each(string message)
		{
			foreach (var mb in behaviours.ToArray())
				if (mb.started && mb.onEnabled && !mb.destroyed) Send(mb, message);
		}
		internal static void StartPending()
		{
			foreach (var mb in behaviours.ToArray())
				if (!mb.started && mb.onEnabled && !mb.destroyed) { mb.started = true; Send(mb, "Start"); }
		}

		// Instantiate: a deep copy of the hierarchy, references into it remapped, then Awake/OnEnable.
		internal static T Instantiate<T>(T original, Transform parent, (Vector3 pos, Quaternion rot)? at) where T : Object
		{
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			if (src is null)
			{
				var o = original.ShallowClone();
				map[original] = o;
				CopyFields(original, o, map);
				o.name = original.name + "(Clone)";
				return (T)o;
			}
			hold++;
			try
			{
				var root = CloneTree(src, map);
				foreach (var (a, b) in map) if (a is Component) CopyFields(a, b, map);
				root.name = src.name + "(Clone)";
				var t = root.transform;
				if (parent is not null) t.SetParent(parent, false);
				if (at is { } p) { t.position = p.pos; t.rotation = p.rot; }
				else if (parent is null) { t.position = src.transform.position; t.rotation = src.transform.rotation; }
				return (T)map[original];
			}
			finally { Release(); }
		}
		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, src.transform.GetType()) { tag = src.tag, layer = src.layer };
			go.active = src.active;
			go.transform.CopyLocal(src.transform);
			map[src] = go; map[src.transform] = go.transform;
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var n = Create(go, c.GetType());
				if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
				map[c] = n;
			}
			foreach (var ch in src.transform.children)
			{
				var cc = CloneTree(ch.gameObject, map).transform;
				cc.m_Parent = go.transform; go.transform.children.Add(cc);
			}
			return go;
		}
		static bool IsEngineBase(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(object);
		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
		// Serialized fields below the engine's base classes: public or [SerializeField], not static/const/readonly/[NonSerialized];
		// the stand-ins' own components keep all their fields. Read once a type.
		static FieldInfo[] Fields(Type type)
		{
			if (fields.TryGetValue(type, out var found)) return found;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && !IsEngineBase(t); t = t.BaseType)
			{
				bool stub = t.Assembly == typeof(Engine).Assembly;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (stub || f.IsPublic || f.IsDefined(typeof(SerializeField), false))) list.Add(f);
			}
			return fields[type] = list.ToArray();
		}
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
		{
			foreach (var f in Fields(src.GetType()))
				if (Serializable(f.FieldType)) f.SetValue(dst, Copy(f.GetValue(src), map, depth));
		}
		// As Unity's serializer does, a script's serialized strings, arrays, lists and [Serializable] objects are never null.
		static void FillNulls(object o, int depth)
		{
			foreach (var f in Fields(o.GetType()))
			{
				var ft = f.FieldType;
				if (f.DeclaringType.Assembly == typeof(Engine).Assembly || f.GetValue(o) != null || !Serializable(ft) || ft.IsValueType || typeof(Object).IsAssignableFrom(ft) || depth > 8) continue;
				var v = ft == typeof(string) ? "" : ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : New(ft);
				if (!ft.IsArray && ft != typeof(string) && !(v is IList)) FillNulls(v, depth + 1);
				f.SetValue(o, v);
			}
		}
		// A new instance by its parameterless constructor, private too, or else without one.
		internal static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
			? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		static bool Serializable(Type t)
		{
			// Any struct passes here and Instantiate copies it whole, while Unity serializes a
			// custom struct only when it is marked [Serializable].
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// Through this recursion, arrays of arrays and lists of lists pass and are copied,
			// while Unity's serializer skips jagged arrays and nested containers.
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
		}
		static object Copy(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v is null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (depth > 8) return null;
			if (v is Array a)
			{
				var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (v is IList l)
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (var x in l) n.Add(Copy(x, map, depth + 1));
				return n;
			}
			var type = v.GetType();
			var c = New(type);
			CopyFields(v, c, map, depth + 1);
			return c;
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj is null || obj.destroyed) return;
			doomed.Add((obj, Time.time + t));
		}
		internal static void DestroyDue()
		{
			foreach (var d in doomed.ToArray())
				if (d.time <= Time.time + 1e-5f) { doomed.Remove(d); DestroyNow(d.obj); }
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
			if (obj is GameObject go)
			{
				var tree = new List<GameObject>(go.Tree());
				foreach (var g in tree) foreach (var c in g.components.ToArray()) if (c is MonoBehaviour mb && mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
				foreach (var g in tree) foreach (var c in g.components.ToArray()) { if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy"); }
				Unregister(go);
				go.transform.m_Parent?.children.Remove(go.transform);
				foreach (var g in tree) { foreach (var c in g.components) c.destroyed = true; g.destroyed = true; objects.Remove(g); }
				return;
			}
			if (obj is MonoBehaviour b)
			{
				if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
				if (b.awoken) Send(b, "OnDestroy");
				Forget(b);
			}
			(obj as Component)?.go.components.Remove((Component)obj);
			obj.destroyed = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (var c in coroutines.ToArray()) if (c.owner == (object)owner && which(c)) { c.done = true; coroutines.Remove(c); }
		}
		static void Advance(Coroutine c)
		{
			c.frame = Time.frameCount; c.wait = null;
			while (!c.done)
			{
				var top = c.stack.Peek(); bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.done = true; coroutines.Remove(c); return; }
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) Finish(c);
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator e2) { c.stack.Push(e2); continue; }
				c.wait = y;
				if (y is WaitForSeconds w) c.until = Time.time + w.m_Seconds;
				return;
			}
		}
		// A finished coroutine resumes at once those that yielded it.
		static void Finish(Coroutine c)
		{
			c.done = true; coroutines.Remove(c);
			foreach (var w in coroutines.ToArray()) if (w.wait == c && !w.done) Advance(w);
		}
		internal static void RunCoroutines()
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
				bool ready = c.wait switch
				{
					_ when c.frame == Time.frameCount => false,
					WaitForSeconds => Time.time >= c.until - 1e-5f,
					Coroutine o => o.done,
					AsyncOperation op => op.isDone,
					_ => true,
				};
				if (ready) Advance(c);
			}
		}
		internal static void RunInvokes()
		{
			foreach (var t in invokes.ToArray())
			{
				if (t.time > Time.time + 1e-5f || !invokes.Contains(t)) continue;
				if (t.owner.destroyed) { invokes.Remove(t); continue; }
				if (t.rate > 0) t.time += t.rate; else invokes.Remove(t);
				if (!Send(t.owner, t.name)) Debug.LogError($"Trying to Invoke method: {t.owner.GetType().Name}.{t.name} couldn't be called.");
			}
		}

		internal static void Clear()
		{
			foreach (var go in objects.ToArray()) if (go.transform.parent is null && !go.IsPrefab) DestroyNow(go);
			foreach (var go in objects.ToArray()) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear(); held.Clear(); hold = 0;
		}
	}
}
