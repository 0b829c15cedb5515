/*
 * Moves a RectTransform's right anchor to the load progress, so a progress of 0.25 puts that
 * anchor at a quarter of the parent's width. The anchor resets to zero when enabled.
 */
using UnityEngine;

namespace OBTAVEL.SceneManagement
{
	[RequireComponent(typeof(RectTransform))]
	public class LoadingProgressRect : MonoBehaviour
	{
		RectTransform transform;

		void Awake()
		{
			transform = GetComponent<RectTransform>();
		}

		void OnEnable()
		{
			OnLoadProgressChange(0f);
			SceneLoaderBase.OnLoadProgressChange += OnLoadProgressChange;
		}

		void OnDisable()
		{
			SceneLoaderBase.OnLoadProgressChange -= OnLoadProgressChange;
		}

		void OnLoadProgressChange(float percent)
		{
			transform.anchorMax = new Vector2(percent, 1f);
		}
	}
}
