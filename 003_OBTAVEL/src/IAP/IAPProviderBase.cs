/*
 * A base class for billing providers. Subclasses handle purchase and restore requests and answer
 * price, title and description queries per SKU. They report each outcome through the static
 * helpers, which pass NextFrameCall.Add a deferred action rather than calling BillingManagerBase
 * directly.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace OBTAVEL.IAP
{
	public abstract class IAPProviderBase : IIAPProvider
	{
		public abstract byte priority { get; }

		public abstract void OnPreparationProductsRestore();


		public abstract void OnPreparationPurchase(ProductProperties prop);

		public abstract string GetLocalizedPrice(string sku);
		public abstract string GetLocalizedTitle(string sku);
		public abstract string GetLocalizedDescription(string sku);

		/// <summary>
		/// Registration goes through BillingManagerBase.TrySubscribeProvaider, and its flag is
		/// returned unchanged to the subclass.
		/// </summary>
		protected static bool TryInit(IIAPProvider new_provider)
		{
			return BillingManagerBase.TrySubscribeProvaider(new_provider);
		}

		protected static void PurchaseSucceded(string sku)
		{
			NextFrameCall.Add(()=>{
				BillingManagerBase.PurchaseSucceded(sku);
			});
		}

		protected static void PurchaseCancelled(string sku)
		{
			NextFrameCall.Add(()=>{
				BillingManagerBase.PurchaseCancelled(sku);
			});
		}



		protected static void PurchaseFailed(string sku)
		{
			NextFrameCall.Add(()=>{
				BillingManagerBase.PurchaseFailed(sku);
			});
		}

		protected static void ResultProductsRestore(bool success)
		{
			NextFrameCall.Add(()=>{
				BillingManagerBase.ResultProductsRestore(success);
			});
		}

		/// <summary>
		/// Unlike the outcome helpers, logging is forwarded at once rather than wrapped in a
		/// deferred action.
		/// </summary>
		protected static void DebugLog(string s,bool error=false){
			BillingManagerBase.DebugLog(s,error);
		}
	}
}
