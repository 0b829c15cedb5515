/*
 * Runs at startup to set up the localization manager with resource-backed storage and the language
 * enum's default value.
 */
namespace OBTAVEL
{
	namespace Localization
	{
		public static class InitLocalization
		{
			[AwakeStatic(false)]
			public static void Init()
			{
				AwakeStatic.Done(typeof(InitLocalization));

				var storage = new Localization.LocalizationResources();
				LocalizationManager.Initialize(storage, default(Languages.Language));
			}
		}
	}
}
