// Stands in for Unity's Input: one pointer (mouse button 0) and the keys that the host presses (Host.Pointer*, Host.PressKey).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		internal static bool held, down, up, pressed;
		internal static Vector2 screen;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), pendingKeys = new HashSet<KeyCode>();

		public static Vector3 mousePosition => screen;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

		// Called at the start of each frame: the host's presses since the last frame take effect.
		internal static void Advance()
		{
			down = pressed && !held;
			up = !pressed && held;
			held = pressed;
			keys.Clear();
			keys.UnionWith(pendingKeys);
			pendingKeys.Clear();
		}

		internal static void Clear()
		{
			held = down = up = pressed = false;
			screen = Vector2.zero;
			keys.Clear();
			pendingKeys.Clear();
		}
	}
}
