/*
 * Native banner lifecycle: the first instance registers itself with ManagerGoogle and the fade
 * service, and its show, hide and refresh go to AdsInterop's native ad calls.
 */
using UnityEngine;

namespace OBTAVEL.ADS.Core
{
	public class NativeBannerAdLifecycle : BaseBannerLifecycle
	{
		public NativeBannerAdLifecycle()
		{
			if (ManagerGoogle.native_banner_lifecycle != null)
				return;
			
			ManagerGoogle.native_banner_lifecycle = this;
			ServiceFade.AddReceiver(this);
		}

		protected override bool IsVisibleOnScene(string scene_name)
		{
			// Never shown by scene rule, so only an OverrideSettings(true) before a scene refresh,
			// or a direct Show, displays it.
			return false;
		}

		protected override AdSize GetSizeOnScene(string scene_name)
		{
			return AdSize.Native_banner_minimal_320x80;
		}

		public sealed override bool Refresh(AdPosition ad_pos, AdSize ad_size)
		{
			if (!base.Refresh(ad_pos, ad_size))
				return false;
			
			ManagerGoogle.LogMessage("Native banner internal refresh");
			AdsInterop.RefreshNativeAd(ad_pos, ad_size);
			return true;
		}

		public override int GetVisibleOrder()
		{
			// In single-ad mode its order is one above the small banner's int.MinValue.
			return OBTAVELSettings.settings.advanced_ads_single_ad_mode ? base.GetVisibleOrder()+1 : base.GetVisibleOrder();
		}
		
		internal sealed override void InternalShow()
		{
			ManagerGoogle.LogMessage("Native banner internal shown");
			AdsInterop.ShowNativeAd(false);
		}

		internal sealed override void InternalHide()
		{
			ManagerGoogle.LogMessage("Native banner internal hided");
			AdsInterop.HideNativeAd();
		}
	}
}
