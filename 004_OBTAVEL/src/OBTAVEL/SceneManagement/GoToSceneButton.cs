/*
 * On pointer click, calls the base loader directly with the chosen enum value's name, using its
 * default transition settings.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace OBTAVEL.SceneManagement
{
	[DisallowMultipleComponent]
	[AddComponentMenu("Miscellaneous/Go To Scene Button")]
	public class GoToSceneButton : PointerClickBase
	{
		public Scenes target;

		public override void Click(PointerEventData eventData = null)
		{
			SceneLoaderBase.SwitchToScene(target.ToString());
		}
	}
}
