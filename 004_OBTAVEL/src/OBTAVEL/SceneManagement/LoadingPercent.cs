/*
 * Shows scene-load progress as text. It is cleared when enabled, then each progress event writes
 * the value in percent format with one decimal, so 0.5 shows as fifty percent in the current
 * culture's style.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL.SceneManagement
{
	[RequireComponent(typeof(Text))]
	public class LoadingPercent : MonoBehaviour
	{
		Text percent_field;

		void Awake()
		{
			percent_field = GetComponent<Text>();
		}

		void OnEnable()
		{
			percent_field.text = string.Empty;
			SceneLoaderBase.OnLoadProgressChange += UpdatePercent;
		}

		void OnDisable()
		{
			SceneLoaderBase.OnLoadProgressChange -= UpdatePercent;
		}

		void UpdatePercent(float percent)
		{
			percent_field.text = percent.ToString("P1");
		}
	}
}
