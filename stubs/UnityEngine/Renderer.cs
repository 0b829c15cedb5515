// Stands in for Unity's engine: renderers as state (sprite, color, order, bounds); one leaving the main camera's view gets OnBecameInvisible.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }
	}

	public class Renderer : Component
	{
		static readonly List<Renderer> all = new List<Renderer>();
		bool visible;
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public Material material;
		public Material sharedMaterial { get => material; set => material = value; }
		public bool isVisible => visible;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

		public Renderer() { lock (all) all.Add(this); }

		internal static void CheckVisibility()
		{
			Camera cam = Camera.main;
			Renderer[] list;
			lock (all) { all.RemoveAll(r => r == null); list = all.ToArray(); }
			foreach (var r in list)
			{
				if (r == null) continue;
				bool was = r.visible;
				r.visible = cam != null && r.enabled && r.gameObject.activeInHierarchy && InView(cam, r.bounds);
				if (was && !r.visible) r.gameObject.SendMessage("OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
			}
		}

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
		public bool flipX;
		public bool flipY;
		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return base.bounds;
				Bounds s = sprite.bounds;
				Vector3 lo = s.min, hi = s.max;
				if (flipX) { float t = -lo.x; lo.x = -hi.x; hi.x = t; }
				if (flipY) { float t = -lo.y; lo.y = -hi.y; hi.y = t; }
				float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
				for (int i = 0; i < 4; i++)
				{
					Vector3 p = transform.TransformPoint(new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, 0));
					x0 = Mathf.Min(x0, p.x); y0 = Mathf.Min(y0, p.y); x1 = Mathf.Max(x1, p.x); y1 = Mathf.Max(y1, p.y);
				}
				float z = transform.position.z;
				return new Bounds(new Vector3((x0 + x1) / 2, (y0 + y1) / 2, z), new Vector3(x1 - x0, y1 - y0, 0));
			}
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public sealed class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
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
			if (!children) { playing = on; return; }
			foreach (var p in GetComponentsInChildren<ParticleSystem>()) p.playing = on;
		}
	}
}
