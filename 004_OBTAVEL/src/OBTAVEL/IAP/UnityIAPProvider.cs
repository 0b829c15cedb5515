using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

namespace OBTAVEL.IAP
{
	/// <summary>
	/// Store provider backed by Unity IAP. Controller and extensions are static, so every instance
	/// shares one initialized store.
	/// </summary>
	public class UnityIAPProvider : IAPProviderBase, IStoreListener
	{
		public override byte priority { get { return 10; } }

		// Unity IAP objects
		private static IStoreController m_StoreController; // The Unity Purchasing system.
		private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

		[AwakeStatic(false)]
		public static void InitProvider()
		{
			AwakeStatic.Done(typeof(UnityIAPProvider));

			UnityIAPProvider provider = new UnityIAPProvider();

			// If we haven't set up the Unity Purchasing reference
			if (!IsInitialized() && TryInit(provider))
			{
				// Create a builder, first passing in a suite of Unity provided stores.
				var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

				// Products to use
				var products = BillingManagerBase.Products_SKU;
				DebugLog("Products enqueued: " + products.ConvertToString(), false);

				for (int i = 0; i < products.Length; i++)
				{
					var sku = products[i].sku;
					var type = products[i].type;
					DebugLog("Adding product " + sku + " as " + type, false);

					// Only products added here become known to the store, each with its converted
					// type.
					builder.AddProduct(sku, ConvertType(type));
				}

				// The provider passed to TryInit also receives the store callbacks. Initialization
				// finishes later, in OnInitialized or OnInitializeFailed.
				UnityPurchasing.Initialize(provider, builder);
			}
		}

		/// <summary>
		/// Both references are set together only in OnInitialized, so this stays false until the
		/// store reports success and after a failed init.
		/// </summary>
		public static bool IsInitialized()
		{
			return m_StoreController != null && m_StoreExtensionProvider != null;
		}

		/// <summary>
		/// Plain numeric cast: the project ProductType values must match Unity's ProductType member
		/// for member.
		/// </summary>
		private static UnityEngine.Purchasing.ProductType ConvertType(ProductType type)
		{
			return (UnityEngine.Purchasing.ProductType)type;
		}

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			// Purchasing has succeeded initializing.
			DebugLog("OnInitialized: PASS", false);

			// Overall Purchasing system, configured with products for this application.
			m_StoreController = controller;
			// Store specific subsystem, for accessing device-specific store features.
			m_StoreExtensionProvider = extensions;
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			// Purchasing set-up has not succeeded.
			DebugLog("OnInitializeFailed InitializationFailureReason:" + error.ToString(), true);
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
		{
			// A product has been purchased by this user.
			PurchaseSucceded(args.purchasedProduct.definition.id);

			// Complete marks the purchase finished right after PurchaseSucceded returns, with no
			// pending state kept for later confirmation.
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
			// A product purchase attempt did not succeed. Check failureReason for more detail
			DebugLog(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
				product.definition.storeSpecificId, failureReason), true);

			// Reports the general product id, the same id ProcessPurchase uses, while the log
			// above shows the store-specific id.
			PurchaseFailed(product.definition.id);
		}

		public override void OnPreparationProductsRestore()
		{
			if (!IsInitialized())
			{
				// Status message and fail if required
				DebugLog("RestorePurchases FAIL. Not initialized.", true);
				// A restore result is always reported, even on failure, so the caller's restore
				// flow always ends.
				ResultProductsRestore(false);

				return;
			}
			// If we are running on an Apple device ... 
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
			{
				// ... begin restoring purchases
				DebugLog("RestorePurchases started ...", false);

				// Fetch the Apple store-specific subsystem.
				var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

				// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
				// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
				apple.RestoreTransactions(ResultProductsRestore);
			}
			// Otherwise ... 
			else
			{
				// Editor runs skip the error log but still report failure.
				if (!Application.isEditor)
					DebugLog("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform, true);
				ResultProductsRestore(false);
			}
		}

		public override void OnPreparationPurchase(ProductProperties prop)
		{
			var sku = prop.sku;
			DebugLog("Trying to purchase " + sku, false);

			// If Purchasing has been initialized ...
			if (IsInitialized())
			{
				// ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
				var product = m_StoreController.products.WithID(sku);

				// If the look up found a product for this device's store and that product is ready to be sold ... 
				if (product != null && product.availableToPurchase)
				{
					DebugLog(string.Format("Purchasing product asynchronously: '{0}'", product.definition.id), false);
					// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
					m_StoreController.InitiatePurchase(product);
				}
				// Otherwise ...
				else
				{
					// ... report the product look-up failure situation  
					if (!Application.isEditor)
						DebugLog("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase", true);
					// Failure is reported synchronously with the sku as given, not the store's
					// product id.
					PurchaseFailed(sku);
				}
			}
			// Otherwise ...
			else
			{
				// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initialization.
				DebugLog("BuyProductID FAIL. Not initialized.", true);
				PurchaseFailed(sku);
			}
		}

		/// <summary>
		/// Returns an empty string when the store is not ready or the sku is unknown; the title and
		/// description getters below behave the same.
		/// </summary>
		public override string GetLocalizedPrice(string sku)
		{
			if (m_StoreController != null)
			{
				Product prod = m_StoreController.products.WithID(sku);

				if (prod != null)
					return prod.metadata.localizedPriceString;
				DebugLog("Get localized price failed for " + sku + " because Product not found", true);
			}
			else
			{
				DebugLog("Get localized price failed for " + sku + " because Store Controller not found", true);
			}

			return string.Empty;
		}

		public override string GetLocalizedTitle(string sku)
		{
			if (m_StoreController != null)
			{
				Product prod = m_StoreController.products.WithID(sku);

				if (prod != null)
					return prod.metadata.localizedTitle;
				DebugLog("Get localized title failed for " + sku + " because Product not found", true);
			}
			else
			{
				DebugLog("Get localized title failed for " + sku + " because Store Controller not found", true);
			}

			return string.Empty;
		}

		public override string GetLocalizedDescription(string sku)
		{
			if (m_StoreController != null)
			{
				Product prod = m_StoreController.products.WithID(sku);

				if (prod != null)
					return prod.metadata.localizedDescription;
				DebugLog("Get localized description failed for " + sku + " because Product not found", true);
			}
			else
			{
				DebugLog("Get localized description failed for " + sku + " because Store Controller not found", true);
			}

			return string.Empty;
		}

		#region Unused

		/// <summary>
		/// Parses a Google Play receipt in three layers: the outer JSON holds Payload, which holds
		/// json and signature, and json holds the purchase fields.
		/// </summary>
		private class GooglePurchaseData
		{
			public string inAppPurchaseData;
			public string inAppDataSignature;
			public GooglePurchaseJson json;

			[Serializable]
			public struct GooglePurchaseJson
			{
				public string autoRenewing;
				public string orderId;
				public string packageName;
				public string productId;
				public string purchaseTime;
				public string purchaseState;
				public string developerPayload;
				public string purchaseToken;
			}

			[Serializable]
			private struct GooglePurchasePayload
			{
				public string json;
				public string signature;
			}

			[Serializable]
			private struct GooglePurchaseReceipt
			{
				public string Payload;
			}

			public GooglePurchaseData(string receipt)
			{
				try
				{
					GooglePurchaseReceipt wrapper = JsonUtility.FromJson<GooglePurchaseReceipt>(receipt);
					GooglePurchasePayload payload = JsonUtility.FromJson<GooglePurchasePayload>(wrapper.Payload);
					GooglePurchaseJson json = JsonUtility.FromJson<GooglePurchaseJson>(payload.json);

					inAppPurchaseData = payload.json;
					inAppDataSignature = payload.signature;
					this.json = json;
				}
				catch
				{
					// On any parse failure both strings become empty, which makes IsPurchased
					// return false.
					Debug.LogWarning("Could not parse receipt: " + receipt);

					inAppPurchaseData = String.Empty;
					inAppDataSignature = String.Empty;
				}
			}

			public string ToString()
			{
				var str = "";
				str += "productId: " + json.productId + "\n";
				str += "purchaseState: " + json.purchaseState + "\n";
				str += "autoRenewing:  " + json.autoRenewing + "\n";
				str += "purchaseTime:  " + json.purchaseTime + "\n";
				str += "packageName:  " + json.packageName;
				return str;
			}

			public bool IsPurchased()
			{
				var isPurchased = -1;
				if (!String.IsNullOrEmpty(inAppPurchaseData) && !String.IsNullOrEmpty(inAppDataSignature))
				{
					// Counts as purchased only when purchaseState parses as the integer 0; a
					// missing or non-numeric state does not.
					return int.TryParse(json.purchaseState, out isPurchased) && isPurchased == 0;
				}
				return false;
			}
		}

		#endregion
	}
}
