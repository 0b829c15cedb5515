using System.IO;
using UnityEngine;

namespace OBTAVEL.ADS.TargetAd {
	/// <summary>
	/// A promoted app with its files on this device: name, icon, store address, and the picture
	/// and video paths. imageStatus is the picture's fetch status, 200 when it is here.
	/// </summary>
	public sealed class CachedApp {
		public readonly string name;
		public readonly Sprite icon;
		public readonly string storeUrl;
		public readonly long   imageStatus;
		private readonly string imagePath;
		private readonly string videoPath;

		public CachedApp(string name, Sprite icon, string storeUrl, string imagePath, string videoPath) {
			this.name      = name;
			this.icon      = icon;
			this.storeUrl  = storeUrl;
			this.imagePath = imagePath;
			this.videoPath = videoPath;
			imageStatus    = File.Exists(imagePath) ? 200 : 404;
		}

		public string GetVideoPathOrNull() {
			return File.Exists(videoPath) ? videoPath : null;
		}

		public string GetImagePathOrNull() {
			return File.Exists(imagePath) ? imagePath : null;
		}
	}
}
