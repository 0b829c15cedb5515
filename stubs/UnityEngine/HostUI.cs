// Stands in for Unity's engine: the host's part for UI, renderers and assets (keyboard typing, resets).
using System.Runtime.CompilerServices;
using UnityEngine.UI;

namespace UnityEngine
{
	public static partial class Host
	{
		/// <summary>The player types text into the focused InputField (focused by a click on it) and presses Return.</summary>
		public static void TypeText(string text)
		{
			var field = InputField.focused;
			if (field == null) return;
			field.text += text;
			field.DeactivateInputField();
		}

#pragma warning disable CA2255 // the stand-in engine's own start, as Unity's player has
		[ModuleInitializer]
		internal static void InitUI()
		{
			AfterUpdate += Renderer.CheckVisibility;
			Resetting += () => { InputField.focused = null; Resources.Clear(); };
		}
	}
}
