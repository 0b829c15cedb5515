/*
 * Fills the attached Image by scene-load progress. It is reset to empty when enabled, then updated
 * from the loader's progress event until disabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL.SceneManagement
{
	[RequireComponent(typeof(Image))]
	public class LoadingIndicator : MonoBehaviour
	{
		Image indicator;

		void Awake()
		{
			indicator = GetComponent<Image>();
		}

		void UpdateIndicator(float progress)
		{
			indicator.fillAmount = progress;
		}

		void OnEnable()
		{
			UpdateIndicator(0f);
			SceneLoaderBase.OnLoadProgressChange += UpdateIndicator;
		}

		void OnDisable()
		{
			SceneLoaderBase.OnLoadProgressChange -= UpdateIndicator;
		}
	}
}
