// Stands in for Unity's engine: renderers as state (sprite, color, order, bounds); one leaving the main camera's view gets OnBecameInvisible.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public Material material;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

		static readonly List<Renderer> all = new List<Renderer>();
		[System.NonSerialized] bool visible;
		public Renderer() => all.Add(this);
		// After each frame's updates: a renderer seen by the main camera, and now not, messages its object's scripts. Its view is
		// worked out only while a script there has OnBecameInvisible (one added as it leaves the view hears nothing).
		internal static void CheckVisibility()
		{
			all.RemoveAll(r => r.destroyed);
			Camera cam = Camera.main;
			foreach (var r in all.ToArray())
			{
				if (r.destroyed || r.go == null || r.go.IsPrefab) continue;
				bool was = r.visible;
				r.visible = cam != null && r.enabled && r.go.activeInHierarchy && Listens(r.go) && InView(cam, r.bounds);
				if (was && !r.visible) Engine.SendAll(r.go, "OnBecameInvisible");
			}
		}
		static bool Listens(GameObject go) =>
			go.components.Exists(c => c is MonoBehaviour mb && !mb.destroyed && Engine.Method(mb.GetType(), "OnBecameInvisible") != null);
		static bool InView(Camera cam, Bounds b)
		{
			Vector3 c = cam.transform.position;
			float h = cam.orthographicSize, w = h * cam.aspect;
			return b.max.x >= c.x - w && b.min.x <= c.x + w && b.max.y >= c.y - h && b.min.y <= c.y + h;
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return base.bounds;
				Bounds s = sprite.bounds;
				float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
				for (int i = 0; i < 4; i++)
				{
					Vector3 p = transform.TransformPoint(new Vector3((i & 1) == 0 ? s.min.x : s.max.x, (i & 2) == 0 ? s.min.y : s.max.y, 0));
					x0 = Mathf.Min(x0, p.x); y0 = Mathf.Min(y0, p.y); x1 = Mathf.Max(x1, p.x); y1 = Mathf.Max(y1, p.y);
				}
				return new Bounds(new Vector3((x0 + x1) / 2, (y0 + y1) / 2, transform.position.z), new Vector3(x1 - x0, y1 - y0, 0));
			}
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public sealed class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public sealed class ParticleSystem : Component
	{
		bool playing;
		public bool isPlaying => playing;
		public float startLifetime = 5f;
		public void Play(bool withChildren = true) => Set(true, withChildren);
		public void Stop(bool withChildren = true) => Set(false, withChildren);
		void Set(bool on, bool children)
		{
			if (!children) playing = on;
			else foreach (var p in GetComponentsInChildren<ParticleSystem>()) p.playing = on;
		}
	}
}
