/*
 * Empty subclass that exposes the base settings data type under the Linker namespace.
 */
namespace OBTAVEL.Linker
{
	public class EditorOBTAVELSettingsData : OBTAVEL.EditorOBTAVELSettingsData
	{
	}
}
