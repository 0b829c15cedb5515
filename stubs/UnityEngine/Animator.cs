// Stands in for Unity's engine: an Animator holding parameters; a trigger or a true bool names the current clip of its controller (at first its first clip).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}

	public struct AnimatorClipInfo
	{
		internal AnimationClip c;
		public AnimationClip clip => c;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		[SerializeField] RuntimeAnimatorController controller;
		AnimationClip current;
		public RuntimeAnimatorController runtimeAnimatorController
		{
			get => controller;
			set { controller = value; current = null; }
		}
		void Enter(string state)
		{
			var c = controller == null ? null : Array.Find(controller.animationClips, a => a != null && a.name == state);
			if (c != null) current = c;
		}
		/// <summary>
		/// A parameter that was never set gives the type's default here, without the warning Unity
		/// logs for a name the controller does not have.
		/// </summary>
		T Get<T>(string name) => values.TryGetValue(name, out object v) && v is T t ? t : default;
		public void SetTrigger(string name) { values[name] = true; Enter(name); }
		public void ResetTrigger(string name) => values[name] = false;
		public void SetBool(string name, bool value) { values[name] = value; if (value) Enter(name); }
		public bool GetBool(string name) => Get<bool>(name);
		public void SetInteger(string name, int value) => values[name] = value;
		public void SetFloat(string name, float value) => values[name] = value;
		public float GetFloat(string name) => Get<float>(name);
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
			(current ?? (controller != null && controller.animationClips.Length > 0 ? controller.animationClips[0] : null)) is AnimationClip c
				? new[] { new AnimatorClipInfo { c = c } } : new AnimatorClipInfo[0];
	}
}
