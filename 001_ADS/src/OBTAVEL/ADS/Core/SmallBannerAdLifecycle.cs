/*
 * Standard banner lifecycle: the first instance registers with ManagerGoogle and the fade service,
 * and passes show, hide and refresh to AdsInterop's banner calls.
 */
using UnityEngine;

namespace OBTAVEL.ADS.Core
{
	public class SmallBannerAdLifecycle : BaseBannerLifecycle
	{
		public SmallBannerAdLifecycle()
		{
			// Later instances skip registration, so ManagerGoogle keeps using the first one.
			if (ManagerGoogle.small_banner_lifecycle != null)
				return;
			
			ManagerGoogle.small_banner_lifecycle = this;
			ServiceFade.AddReceiver(this);
		}

		protected override bool IsVisibleOnScene(string scene_name)
		{
			// Shown on every scene except InitScene, unless an override hides it.
			return true;
		}

		protected override AdSize GetSizeOnScene(string scene_name)
		{
			return AdSize.Standard_banner_320x50;
		}

		public sealed override bool Refresh(AdPosition ad_pos, AdSize ad_size)
		{
			if (!base.Refresh(ad_pos, ad_size))
				return false;
			
			ManagerGoogle.LogMessage("Small banner internal refresh");
			AdsInterop.RefreshBannerAd(ad_pos, ad_size);
			return true;
		}

		internal sealed override void InternalShow()
		{
			ManagerGoogle.LogMessage("Small banner internal shown");
			AdsInterop.ShowBannerAd(false);
		}

		internal sealed override void InternalHide()
		{
			ManagerGoogle.LogMessage("Small banner internal hided");
			AdsInterop.HideBannerAd();
		}
	}
}
