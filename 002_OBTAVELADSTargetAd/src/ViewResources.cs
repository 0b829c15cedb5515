using UnityEngine;

namespace OBTAVEL.ADS.TargetAd {
	/// <summary>
	/// The house ad's button art, under Resources/HomeAds.
	/// </summary>
	public static class ViewResources {
		public static Sprite LoadRestartIcon() {
			return Resources.Load<Sprite>("HomeAds/btnRestart");
		}

		public static Sprite LoadBgButtonIcon() {
			return Resources.Load<Sprite>("HomeAds/btnBg");
		}

		public static Sprite LoadInstallIcon() {
			return Resources.Load<Sprite>("HomeAds/btnInstall");
		}
	}
}
