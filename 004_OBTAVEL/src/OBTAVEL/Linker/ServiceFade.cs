/*
 * Empty subclass that places the base fade component in the UI component menu.
 */
using UnityEngine;

namespace OBTAVEL.Linker
{
	[AddComponentMenu("UI/OBTAVEL/Service Fade")]
	public class ServiceFade : OBTAVEL.ServiceFade
	{ }
}
