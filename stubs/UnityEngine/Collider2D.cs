// Stands in for Unity's 2D colliders: world shapes from the transform (position, rotation, lossyScale) for Physics2D's queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		public bool isTrigger;

		/// <summary>
		/// Internal here, so game scripts cannot read it, while in Unity attachedRigidbody is a
		/// public property of every Collider2D.
		/// </summary>
		internal Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

		public Bounds bounds
		{
			get
			{
				if (Points() is Vector2[] p)
				{
					float x0 = p[0].x, x1 = x0, y0 = p[0].y, y1 = y0;
					foreach (Vector2 v in p) { x0 = Math.Min(x0, v.x); x1 = Math.Max(x1, v.x); y0 = Math.Min(y0, v.y); y1 = Math.Max(y1, v.y); }
					return new Bounds(new Vector3((x0 + x1) / 2f, (y0 + y1) / 2f), new Vector3(x1 - x0, y1 - y0));
				}
				Circle(out Vector2 c, out float r);
				return new Bounds(c, new Vector3(r * 2f, r * 2f));
			}
		}

		// World outline of a box or polygon; null for a circle (see Circle).
		internal virtual Vector2[] Points() => null;
		internal virtual void Circle(out Vector2 center, out float radius) { center = World(offset); radius = 0f; }

		internal Vector2 World(Vector2 local) => transform.TransformPoint(local);
		internal Vector2[] World(IList<Vector2> local) => local.Select(v => World(v + offset)).ToArray();
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override Vector2[] Points()
		{
			float x = size.x / 2f, y = size.y / 2f;
			return World(new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) });
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override void Circle(out Vector2 center, out float r)
		{
			Vector3 s = transform.lossyScale;
			center = World(offset);
			r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

		internal override Vector2[] Points() => World(points);
	}
}
