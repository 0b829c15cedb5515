/*
 * A please-wait panel is shown while a purchase or restore is being prepared and hidden when an
 * outcome event arrives. It is driven by BillingManagerBase events, and one panel at a time is
 * tracked in a static field.
 */
using UnityEngine;

namespace OBTAVEL.IAP
{
	public static class PurchaseProgressIndicator
	{
		static WarningPanel panel;

		public static void StaticAwake()
		{
			AwakeStatic.Done(typeof(PurchaseProgressIndicator));
			// Events are subscribed only in the editor or on mobile platforms; elsewhere Show and
			// Hide act only when called directly.
			if (Application.isEditor || Application.isMobilePlatform)
			{
				BillingManagerBase.OnPreparationProductsRestore+=Show;
				BillingManagerBase.OnPreparationPurchase+=OnPreparationPurchase;
				// A failed purchase reuses the success handler, since both just hide the panel.
				BillingManagerBase.OnPurchaseFailed+=OnPurchaseSucceded;
				BillingManagerBase.OnPurchaseSucceded+=OnPurchaseSucceded;
				BillingManagerBase.OnResultProductsRestore+=OnResultProductsRestore;
			}
		}

		public static void Show(){
			// A panel is created only when none is tracked, so repeated Show calls don't stack
			// panels.
			if (panel==null) panel=WarningPanel.ShowPleaseWait(true,true).HideMessage(20);
		}

		public static void Hide(){
			// Clearing the field lets the next Show create a fresh panel.
			if (panel!=null) {panel.HideMessage();panel=null;}
		}

		private static void OnResultProductsRestore(bool succses){ Hide(); }
		private static void OnPurchaseSucceded(ProductProperties prop){ Hide(); }
		private static void OnPreparationPurchase(ProductProperties prop){ Show(); }
	}
}
