// Stands in for the house-ad service (a server of the maker's catalogue of promoted apps): a frame after a request it
// hands over each app of its catalogue, with a name, a store address and the paths of its icon, picture and video,
// blank placeholders in Promo/ beside the program. Nothing is downloaded.
using System;
using System.IO;
using UnityEngine;

namespace TargetAdService
{
	public sealed class PromotedApp
	{
		public readonly string name, store, icon, image, video;

		internal PromotedApp(string name, string store, string icon, string image, string video)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Promo");
			this.name = name; this.store = store;
			this.icon = Path.Combine(dir, icon); this.image = Path.Combine(dir, image); this.video = Path.Combine(dir, video);
		}
	}

	public static class PromoCatalogue
	{
		static readonly PromotedApp[] apps = { new PromotedApp("Promoted App", "https://apps.example/promoted-app", "icon.png", "picture.png", "video.mp4") };

		public static void Load(Action<PromotedApp[]> done) => Host.AdNextFrame(() => done((PromotedApp[])apps.Clone()));
	}
}
