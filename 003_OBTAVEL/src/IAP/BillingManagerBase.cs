/*
 * Keeps one active store provider and a catalogue of products from the shared settings. It also
 * records owned products in PlayerPrefs and relays purchase and restore events to the game. Game
 * code calls Purchase or RestoreProducts, which fire the preparation events and then hand the
 * request to the provider. The provider reports back through the protected internal callbacks,
 * which update the saved state and ad visibility before raising the public events. A product name
 * of "Empty" (or null/empty in Purchase) is treated as not found throughout.
 */
using System;
using UnityEngine;

namespace OBTAVEL.IAP
{
    public abstract class BillingManagerBase
    {
        /// <summary>
        /// Prefix for PlayerPrefs keys: a product named "coins" is stored under
        /// "BillingManager:Product:coins" as 1 (owned) or 0.
        /// </summary>
        const string product_pref = "BillingManager:Product:";

        /// <summary>
        /// The single provider chosen by TrySubscribeProvaider; while it is null, purchases fail
        /// and restores and price queries do nothing.
        /// </summary>
        private static IIAPProvider provider;

        private static SafeEvent<PurchaseCallback> preparationPurchase;
        public static event PurchaseCallback OnPreparationPurchase
        {
            add { preparationPurchase += value; }
            remove { preparationPurchase -= value; }
        }

        private static SafeEvent<PurchaseCallback> purchaseSucceded;
        public static event PurchaseCallback OnPurchaseSucceded
        {
            add { purchaseSucceded += value; }
            remove { purchaseSucceded -= value; }
        }

        private static SafeEvent<Action> purchaseFailure;
        [Obsolete("Deprecated. Use OnPurchaseFailed with ProductProperties in argument intead.")]
        public static event Action OnPurchaseFailure
        {
            add { purchaseFailure += value; }
            remove { purchaseFailure -= value; }
        }

        private static SafeEvent<PurchaseCallback> purchaseFailed;
        /// <summary>
        /// Occurs when purchase was failed.
        /// </summary>
        public static event PurchaseCallback OnPurchaseFailed
        {
            add { purchaseFailed += value; }
            remove { purchaseFailed -= value; }
        }

        private static SafeEvent<PurchaseCallback> purchaseCanceled;
        public static event PurchaseCallback OnPurchaseCanceled
        {
            add { purchaseCanceled += value; }
            remove { purchaseCanceled -= value; }
        }

        private static SafeEvent<Action> preparationProductsRestore;
        /// <summary> Occurs before restore products attempt. </summary>
        public static event Action OnPreparationProductsRestore
        {
            add { preparationProductsRestore += value; }
            remove { preparationProductsRestore -= value; }
        }

        private static SafeEvent<Action<bool>> resultProductsRestore;
        /// <summary> Attempt complete. Delegate takes bool success as a parameter. </summary>
        public static event Action<bool> OnResultProductsRestore
        {
            add { resultProductsRestore += value; }
            remove { resultProductsRestore -= value; }
        }

        /// <summary>
        /// Both obsolete ad events forward to the same AdsInterop event, so a handler added through
        /// either one is called once per ads change.
        /// </summary>
        [Obsolete("Use ManagerGoogle.OnAdsEnabled instead.")]
        public static event Action<bool> OnAdsEnabled
        {
            add { OBTAVEL.ADS.AdsInterop.OnAdsEnabled += value; }
            remove { OBTAVEL.ADS.AdsInterop.OnAdsEnabled -= value; }
        }

        [Obsolete("Use ManagerGoogle.OnAdsEnabled instead.")]
        public static event Action<bool> OnToggleADS
        {
            add { OBTAVEL.ADS.AdsInterop.OnAdsEnabled += value; }
            remove { OBTAVEL.ADS.AdsInterop.OnAdsEnabled -= value; }
        }

        #region In-app purchase products SKUs

        public static ProductProperties[] Products_SKU
        {
            get { return OBTAVELSettings.settings.products_SKU; }
        }

        /// <summary>
        /// Marked obsolete with error set to true, so any use of this property fails to compile.
        /// </summary>
        [Obsolete("Check this param in ProductProperties instead.", true)]
        public static string[] ads_related_products
        {
            get { return null; }
        }

        /// <summary>
        /// Linear search by the product field; on a miss it logs an error and returns
        /// ProductProperties.empty rather than null.
        /// </summary>
        public static ProductProperties GetPropertyByName(string product_name)
        {
            foreach (ProductProperties i_product in Products_SKU)
            {
                if (i_product.product == product_name)
                {
                    return i_product;
                }
            }
            DebugLog("Purchase " + product_name + " failed - no identifier found", true);
            return ProductProperties.empty;
        }

        [Obsolete("Renamed to GetPropertyBySku().")]
        public static ProductProperties GetProperty(string sku_alias)
        {
            return GetPropertyBySku(sku_alias);
        }

        /// <summary>
        /// Same search as GetPropertyByName but keyed on the store sku; callers check the returned
        /// product against "Empty" to detect a miss.
        /// </summary>
        public static ProductProperties GetPropertyBySku(string sku_alias)
        {
            foreach (ProductProperties i_product in Products_SKU)
            {
                if (i_product.sku.Equals(sku_alias))
                {
                    return i_product;
                }
            }
            DebugLog("Purchase " + sku_alias + " failed - no identifier found", true);
            return ProductProperties.empty;
        }

        public static ProductType GetProductType(string sku_alias)
        {
            return GetPropertyBySku(sku_alias).type;
        }

        #endregion

        /// <summary>
        /// Runs before the first use of any static member, so the progress indicator is set up
        /// before any purchase request.
        /// </summary>
        static BillingManagerBase()
        {
            PurchaseProgressIndicator.StaticAwake();
        }

        /// <summary> Called by developer. No provider can use it. </summary>
        public static void Purchase(string product_name)
        {
            DebugLog("Trying to purchase " + product_name, false);

            // Unknown names fall through here as the empty property, which the next check turns
            // into a failed purchase.
            ProductProperties product = GetPropertyByName(product_name);

            if (string.IsNullOrEmpty(product.product) || product.product == "Empty")
            {
                DebugLog("Attempt to buy an empty product.", true);
                PurchaseFailed(product);
                return;
            }

            // A purchase needs both a provider and at least one OnPreparationPurchase subscriber;
            // with a provider but no subscriber it still fails.
            if (preparationPurchase == null || provider == null)
            {
                DebugLog(product_name + " purchase failed because there are no purchasing providers.", true);
                PurchaseFailed(product);
                return;
            }

            DebugLog("Purchase " + product.ToString(), false);

            // Subscribers run before the provider starts the store flow.
            preparationPurchase.Invoke(product);
            provider.OnPreparationPurchase(product);
        }

        public static void RestoreProducts()
        {
            if (provider == null)
            {
                return;
            }

            // Unlike Purchase, a restore goes ahead even when nobody listens to the preparation
            // event.
            if (preparationProductsRestore != null)
            {
                preparationProductsRestore.Invoke();
            }
            provider.OnPreparationProductsRestore();
        }

        public static bool IsProductPurchased(string product_name)
        {
            string key = GetProductPref(product_name);
            // Anything other than a stored 1, including a missing key, reads as not purchased.
            var purchased = PlayerPrefs.GetInt(key, 0) == 1;
            DebugLog("IsProductPurchased: " + key + " - " + purchased, false);
            return purchased;
        }

        public static bool IsSKUPurchased(string sku)
        {
            // An unknown sku yields the empty property, so the check is made against that
            // property's product name.
            ProductProperties prop = GetPropertyBySku(sku);
            string name = prop.product;
            return IsProductPurchased(name);
        }

        /// <summary>
        /// Gets localized price by product name.
        /// </summary>
        /// <returns>Returns localized price if it possible, or empty string overwise.</returns>
        public static string GetLocalizedPrice(string product_name)
        {
            // Looks the product up twice (here and in the return), each miss logging its own
            // error.
            if (GetPropertyByName(product_name).product == "Empty")
            {
                DebugLog("GetLocalizedPrice failed. " + product_name + " not found", true);
                return string.Empty;
            }

            if (provider == null)
            {
                DebugLog("GetLocalizedPrice failed. " + product_name + " are no purchasing providers.", true);
                return string.Empty;
            }

            return provider.GetLocalizedPrice(GetPropertyByName(product_name).sku);
        }

        /// <summary>
        /// Replaces the current provider unless it has a strictly higher priority, so ties go to
        /// the newcomer: current 5 and new 5 means the new one wins, current 6 and new 5 means the
        /// new one is skipped.
        /// </summary>
        protected internal static bool TrySubscribeProvaider(IIAPProvider new_provider)
        {
            if (new_provider == null)
            {
                return false;
            }
            if (provider != null)
            {
                if (provider.priority > new_provider.priority)
                {
                    if (OBTAVELSettings.settings.billing_manager_debug)
                    {
                        DebugLog("TrySubscribeProvaider: Skip " + new_provider.GetType().Name + " priority " + new_provider.priority, false);
                    }
                    return false;
                }
                if (OBTAVELSettings.settings.billing_manager_debug)
                {
                    DebugLog("TrySubscribeProvaider: Remove " + provider.GetType().Name + " priority " + provider.priority, false);
                }
            }
            if (OBTAVELSettings.settings.billing_manager_debug)
            {
                DebugLog("TrySubscribeProvaider: New " + new_provider.GetType().Name + " priority " + new_provider.priority, false);
            }
            provider = new_provider;
            return true;
        }

        #region Call by different purchasing providers.

        protected internal static void PurchaseSucceded(string sku)
        {
            DebugLog("purchaseSuccededEvent: '" + sku + "'", false);

            // Unknown skus are dropped after the lookup logs an error, so no event fires for them.
            ProductProperties product = GetPropertyBySku(sku);
            if (product.product == "Empty")
            {
                return;
            }

            // Saving before raising the event lets success handlers already see IsProductPurchased
            // return true.
            SavePurchaseState(product.product, true);

            if (product.ads_related)
            {
                OBTAVEL.ADS.AdsInterop.EnableAds(false);
            }

            if (purchaseSucceded != null)
            {
                purchaseSucceded.Invoke(product);
            }
        }

        protected internal static void PurchaseCancelled(string sku)
        {
            ProductProperties product = GetPropertyBySku(sku);
            if (product.product == "Empty")
            {
                return;
            }

            string product_name = product.product;

            DebugLog("purchaseCanceledEvent: '" + product_name + "'", false);

            // Cancellations of products not recorded as owned are ignored, and the cancel event
            // only fires when ownership actually changes.
            if (IsProductPurchased(product_name))
            {
                DebugLog("purchaseCancellation: '" + product_name + "' was purchased", false);

                SavePurchaseState(product_name, false);

                // Ads come back only if no other ads-related product is still owned: with A and B
                // both owned, cancelling A finds B and keeps ads off.
                if (product.ads_related && ShouldCancelAdmob(product_name))
                {
                    OBTAVEL.ADS.AdsInterop.EnableAds(true);
                }

                if (purchaseCanceled != null)
                {
                    purchaseCanceled.Invoke(product);
                }
            }
        }

        protected internal static void PurchaseFailed(string sku)
        {
            ProductProperties product = GetPropertyBySku(sku);
            if (product.product == "Empty")
            {
                return;
            }

            PurchaseFailed(product);
        }

        /// <summary>
        /// Fires the current event first and then the obsolete parameterless one, so both kinds of
        /// listener hear every failure.
        /// </summary>
        protected internal static void PurchaseFailed(ProductProperties prop)
        {
            if (purchaseFailed != null)
            {
                purchaseFailed.Invoke(prop);
            }
            if (purchaseFailure != null)
            {
                purchaseFailure.Invoke();
            }
        }

        internal static void SavePurchaseState(string product_name, bool purchased)
        {
            DebugLog("SavePurchaseState: " + product_name + " - " + purchased, false);
            // Save flushes to disk immediately so ownership survives a crash right after the
            // purchase.
            PlayerPrefs.SetInt(GetProductPref(product_name), purchased ? 1 : 0);
            PlayerPrefs.Save();
        }

        private static string GetProductPref(string product_name)
        {
            return product_pref + product_name;
        }

        protected internal static void ResultProductsRestore(bool success)
        {
            DebugLog("RestorePurchases continuing: " + success + ". If no further messages, no purchases available to restore.", false);
            if (resultProductsRestore != null)
            {
                resultProductsRestore.Invoke(success);
            }
        }

        #endregion

        /// <summary>
        /// Returns false as soon as another owned ads-related product is found; the product being
        /// cancelled is excluded by name.
        /// </summary>
        public static bool ShouldCancelAdmob(string product_name)
        {
            foreach (var property in OBTAVELSettings.settings.products_SKU)
            {
                if (property.ads_related && property.product != product_name && IsProductPurchased(property.product))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Errors are always logged; ordinary messages only when billing_manager_debug is on in the
        /// settings.
        /// </summary>
        protected internal static void DebugLog(string s, bool error = false)
        {
            string msg = (@"BillingManager: " + s);
            if (error)
            {
                Debug.LogError(msg);
                return;
            }
            if(OBTAVELSettings.settings.billing_manager_debug) Debug.Log(msg);
        }


    }
}
