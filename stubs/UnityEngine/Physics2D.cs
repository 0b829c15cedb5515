// Stands in for Unity's 2D physics: point and ray queries, bodies moved by velocity and gravity, trigger and collision messages; a falling body stops on the ground.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public bool isKinematic;
		Vector2 force;

		// ForceMode2D.Force with a mass of 1: the force acts over the next step.
		public void AddForce(Vector2 force) => this.force += force;

		internal void Move(float dt)
		{
			if (!isKinematic) velocity += (force + Physics2D.gravity * gravityScale) * dt;
			force = Vector2.zero;
			transform.position += (Vector3)(velocity * dt);
		}
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
	}

	public struct RaycastHit2D
	{
		/// <summary>
		/// Unity's RaycastHit2D also holds the point, normal, distance and fraction, and converts
		/// to bool to tell a hit.
		/// </summary>
		public Collider2D collider { get; internal set; }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -5;
		internal static readonly Vector2 gravity = new Vector2(0f, -9.81f);
		static HashSet<(Collider2D, Collider2D, bool)> touching = new HashSet<(Collider2D, Collider2D, bool)>();

		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) => OverlapPointAll(point, layerMask).FirstOrDefault();

		// Nearest the camera (lowest z) first.
		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers) =>
			Live(layerMask).Where(c => Contains(c, point)).OrderBy(c => c.transform.position.z).ToArray();

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			Vector2 d = direction.normalized * Math.Min(distance, 1e6f);
			Collider2D best = null;
			float bestT = float.MaxValue;
			foreach (Collider2D c in Live(layerMask))
			{
				float t = Hit(c, origin, d);
				if (t < bestT) { bestT = t; best = c; }
			}
			return new RaycastHit2D { collider = best };
		}

		// The enabled components of active objects in the scenes.
		static List<T> Live<T>() where T : Component => Object.FindObjectsOfType<T>().Where(c => !(c is Behaviour b) || b.enabled).ToList();

		static List<Collider2D> Live(int layerMask) => Live<Collider2D>().FindAll(c => (layerMask & 1 << c.gameObject.layer) != 0);

		// One fixed step: bodies move, then every pair touching (one with a body; collisions need a dynamic one) gets its messages.
		internal static void Step(float dt)
		{
			foreach (Rigidbody2D body in Live<Rigidbody2D>()) if (body != null) body.Move(dt);
			List<Collider2D> live = Live(-1);
			Rigidbody2D[] bodies = live.Select(c => c.attachedRigidbody).ToArray();
			Bounds[] boxes = live.Select(c => c.bounds).ToArray();
			var now = new HashSet<(Collider2D, Collider2D, bool)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider2D a = live[i], b = live[j];
					Rigidbody2D ra = bodies[i], rb = bodies[j];
					bool trigger = a.isTrigger || b.isTrigger;
					if (ra == rb || !trigger && !(ra != null && !ra.isKinematic || rb != null && !rb.isKinematic)) continue;
					if (boxes[i].Intersects(boxes[j]) && Overlap(a, b)) now.Add((a, b, trigger));
				}
			// Only a dynamic body against a solid collider with no body is pushed back, by Rest.
			// Two dynamic bodies, or a dynamic and a kinematic one, pass through each other and
			// only get the messages. Unity's solver separates them.
			foreach (var (a, b, trigger) in now) if (!trigger) { Rest(a, b, dt); Rest(b, a, dt); }
			foreach (var p in now) Send(p, touching.Contains(p) ? "Stay2D" : "Enter2D");
			foreach (var p in touching) if (!now.Contains(p)) Send(p, "Exit2D");
			touching = now;
		}

		internal static void Clear() => touching.Clear();

		// A dynamic body whose solid collider reaches a solid one with no body (the ground) steps back and stops.
		static void Rest(Collider2D self, Collider2D other, float dt)
		{
			if (self.attachedRigidbody is Rigidbody2D r && !r.isKinematic && other.attachedRigidbody == null)
			{
				r.transform.position -= (Vector3)(r.velocity * dt);
				r.velocity = Vector2.zero;
			}
		}

		static void Send((Collider2D a, Collider2D b, bool trigger) p, string when)
		{
			Send(p.a, p.b, p.trigger, when);
			Send(p.b, p.a, p.trigger, when);
		}

		// To the collider's object and to its body's object if that is another one.
		static void Send(Collider2D self, Collider2D other, bool trigger, string when)
		{
			if (self == null) return;
			object arg = trigger ? other : new Collision2D { collider = other };
			string name = (trigger ? "OnTrigger" : "OnCollision") + when;
			Rigidbody2D body = self.attachedRigidbody;
			Host.Message(self.gameObject, name, arg);
			if (body != null && body.gameObject != self.gameObject) Host.Message(body.gameObject, name, arg);
		}

		static bool Contains(Collider2D c, Vector2 q)
		{
			if (c.Points() is Vector2[] p) return Inside(p, q);
			c.Circle(out Vector2 center, out float r);
			return (q - center).sqrMagnitude <= r * r;
		}

		static bool Inside(Vector2[] p, Vector2 q)
		{
			bool inside = false;
			for (int i = 0, j = p.Length - 1; i < p.Length; j = i++)
				if ((p[i].y > q.y) != (p[j].y > q.y) && q.x < (p[j].x - p[i].x) * (q.y - p[i].y) / (p[j].y - p[i].y) + p[i].x) inside = !inside;
			return inside;
		}

		static bool Overlap(Collider2D a, Collider2D b)
		{
			Vector2[] p = a.Points(), q = b.Points();
			if (p == null && q != null) return Overlap(b, a);
			b.Circle(out Vector2 c, out float r);
			if (p == null)
			{
				a.Circle(out Vector2 ca, out float ra);
				return (c - ca).magnitude <= r + ra;
			}
			if (q == null) return Inside(p, c) || Edges(p).Any(e => Distance(e.Item1, e.Item2, c) <= r);
			return p.Any(v => Inside(q, v)) || q.Any(v => Inside(p, v)) || Edges(p).Any(e => Edges(q).Any(f => Cross(e, f)));
		}

		static IEnumerable<(Vector2, Vector2)> Edges(Vector2[] p) => p.Select((v, i) => (v, p[(i + 1) % p.Length]));

		static float Det(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

		static bool Cross((Vector2 a, Vector2 b) e, (Vector2 a, Vector2 b) f) =>
			Det(e.b - e.a, f.a - e.a) * Det(e.b - e.a, f.b - e.a) < 0 && Det(f.b - f.a, e.a - f.a) * Det(f.b - f.a, e.b - f.a) < 0;

		static float Distance(Vector2 a, Vector2 b, Vector2 q)
		{
			Vector2 ab = b - a;
			float t = Math.Clamp(Vector2.Dot(q - a, ab) / Math.Max(ab.sqrMagnitude, 1e-12f), 0f, 1f);
			return (a + ab * t - q).magnitude;
		}

		// The fraction along o..o+d where the ray enters c (0 when o is inside), or MaxValue.
		static float Hit(Collider2D c, Vector2 o, Vector2 d)
		{
			if (Contains(c, o)) return 0f;
			float best = float.MaxValue;
			if (c.Points() is Vector2[] p)
				foreach (var (a, b) in Edges(p))
				{
					float den = Det(d, b - a), t = Det(a - o, b - a) / den, u = Det(a - o, d) / den;
					if (den != 0 && t >= 0 && t <= 1 && u >= 0 && u <= 1) best = Math.Min(best, t);
				}
			else
			{
				c.Circle(out Vector2 center, out float r);
				Vector2 f = o - center;
				float A = d.sqrMagnitude, B = 2 * Vector2.Dot(f, d), disc = B * B - 4 * A * (f.sqrMagnitude - r * r);
				float t = disc < 0 ? -1 : (-B - (float)Math.Sqrt(disc)) / (2 * A);
				if (t >= 0 && t <= 1) best = t;
			}
			return best;
		}
	}
}
