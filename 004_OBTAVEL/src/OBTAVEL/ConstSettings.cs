using UnityEngine;

namespace OBTAVEL
{
	/// <summary>
	/// The application's constant settings: its id in the stores.
	/// </summary>
	public static class ConstSettings
	{
		const string application_alias = "com.obtavel.kidsfactory";

		public static string GetApplicationAlias()
		{
			return GetApplicationAlias(Utils.GetTargetPlatform());
		}

		/// <summary>
		/// The id of the application on platform's store; it is the same on every store.
		/// </summary>
		public static string GetApplicationAlias(RuntimePlatform platform)
		{
			return application_alias;
		}

		public static string GetApplicationMarketURL()
		{
			return "https://play.google.com/store/apps/details?id=" + GetApplicationAlias();
		}
	}
}
