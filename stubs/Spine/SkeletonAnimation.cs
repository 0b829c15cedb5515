// Stand-in for spine-unity's SkeletonAnimation and its Slot.SetColor extension: the component that plays a skeleton's animation state each frame.
using System;
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		[NonSerialized] public Skeleton skeleton = new Skeleton();
		[NonSerialized] public AnimationState state = new AnimationState();
		public float timeScale = 1;

		public void Initialize(bool overwrite)
		{
			if (!overwrite) return;
			skeleton = new Skeleton();
			state = new AnimationState();
		}

		void Update() => state.Update(Time.deltaTime * timeScale);
	}

	public static class SkeletonExtensions
	{
		public static void SetColor(this Slot slot, Color color)
		{
			slot.r = color.r; slot.g = color.g; slot.b = color.b; slot.a = color.a;
		}
	}
}
