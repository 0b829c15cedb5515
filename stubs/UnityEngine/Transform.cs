// Stands in for Unity's engine: Transform (hierarchy, local and world position, rotation and scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal List<Transform> children = new List<Transform>();
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;
		protected Transform() { }

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
		public Vector3 position { get => m_Parent is null ? lp : m_Parent.TransformPoint(lp); set => lp = m_Parent is null ? value : m_Parent.InverseTransformPoint(value); }
		public Quaternion rotation
		{
			get => m_Parent is null ? lr : m_Parent.rotation * lr;
			set => lr = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 up => rotation * Vector3.up;
		public Vector3 lossyScale => m_Parent is null ? ls : Vector3.Scale(m_Parent.lossyScale, ls);

		public Vector3 TransformPoint(Vector3 p) { var w = lp + lr * Vector3.Scale(ls, p); return m_Parent is null ? w : m_Parent.TransformPoint(w); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var l = Quaternion.Inverse(lr) * ((m_Parent is null ? p : m_Parent.InverseTransformPoint(p)) - lp);
			return new Vector3(Div(l.x, ls.x), Div(l.y, ls.y), Div(l.z, ls.z));
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;
		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		public void Translate(Vector3 translation) => position += TransformDirection(translation);
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
		public void Rotate(Vector3 eulers) => lr = lr * Quaternion.Euler(eulers);
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public Transform parent { get => m_Parent; set => SetParent(value, true); }
		public Transform root { get { var t = this; while (t.m_Parent is not null) t = t.m_Parent; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public void SetParent(Transform parent) => SetParent(parent, true);
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == m_Parent) return;
			for (var p = parent; p is not null; p = p.m_Parent) if (p == this) { Debug.LogError("Can't make a transform a child of itself"); return; }
			Vector3 wp = position, ws = lossyScale; var wr = rotation;
			var scene = root.gameObject.sceneRec;
			m_Parent?.children.Remove(this);
			m_Parent = parent;
			if (parent is null) gameObject.sceneRec = scene; else parent.children.Add(this);
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				var s = parent is null ? Vector3.one : parent.lossyScale;
				ls = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z));
			}
			Engine.Touch(gameObject);
		}
		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				var next = t.children.Find(c => c.name == part);
				if (next is null) return null;
				t = next;
			}
			return t;
		}
		/// <summary>
		/// A root transform gives 0 here, unlike Unity, which gives its place among its scene's
		/// root objects.
		/// </summary>
		public int GetSiblingIndex() => m_Parent is null ? 0 : m_Parent.children.IndexOf(this);
		public void SetSiblingIndex(int index)
		{
			// A root transform keeps its place here, unlike Unity, which reorders it among its
			// scene's root objects.
			if (m_Parent is null) return;
			m_Parent.children.Remove(this);
			m_Parent.children.Insert(System.Math.Clamp(index, 0, m_Parent.children.Count), this);
		}
		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		internal void CopyLocal(Transform from) { lp = from.lp; lr = from.lr; ls = from.ls; }
		internal void TakeOver(Transform old)
		{
			CopyLocal(old);
			m_Parent = old.m_Parent;
			if (m_Parent is not null) m_Parent.children[m_Parent.children.IndexOf(old)] = this;
			children = old.children;
			foreach (var c in children) c.m_Parent = this;
			old.destroyed = true;
		}
	}
}
