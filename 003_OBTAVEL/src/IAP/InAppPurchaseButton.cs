/*
 * A clickable UI component that starts the purchase of one named product and reflects its state.
 * It hides itself once a non-consumable is owned and shows it again on cancellation. The special
 * name "SKU_ADMOB" instead follows whether ads are enabled. Handlers are attached in Start and
 * removed in OnDestroy, not on enable and disable. This lets the button react while its own
 * EnableObject has deactivated it, so a hidden button can reappear.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using OBTAVEL.ADS;
using UnityEngine.EventSystems;

namespace OBTAVEL.IAP
{
    [DisallowMultipleComponent]
    [AddComponentMenu("UI/OBTAVEL/Purchase Button")]
    public class InAppPurchaseButton : PointerClickHandler
    {
        /// <summary>
        /// Matched against ProductProperties.product, not the sku; the default "SKU_ADMOB" selects
        /// the ads-removal behaviour.
        /// </summary>
        [PurchaseProductAttribute]
        public string nameProduct = "SKU_ADMOB";

        [Tooltip("[Optional] Displays the localized price from the app store")]
        public Text priceText;

        [Tooltip("Event fired after a successful purchase of this product")]
        public UnityEvent onPurchaseComplete;

        [Tooltip("Event fired after a failed purchase of this product")]
        public UnityEvent onPurchaseFailed;

        // Use this for initialization
        protected void Start()
        {
            AdsInterop.OnAdsEnabled += OnAdsEnable;
            BillingManagerBase.OnPurchaseSucceded += PurchaseSucceded;
            BillingManagerBase.OnPurchaseCanceled += PurchaseCancelled;
            BillingManagerBase.OnPurchaseFailed += PurchaseFailed;
            EnableObject();
        }

        protected void OnDestroy()
        {
            AdsInterop.OnAdsEnabled -= OnAdsEnable;
            BillingManagerBase.OnPurchaseSucceded -= PurchaseSucceded;
            BillingManagerBase.OnPurchaseCanceled -= PurchaseCancelled;
            BillingManagerBase.OnPurchaseFailed -= PurchaseFailed;
        }

        public override void Click(PointerEventData eventData = null)
        {
            BillingManagerBase.Purchase(nameProduct);
        }

        /// <summary>
        /// The ads button is visible only in the editor or on mobile when ads are currently on;
        /// consumables and other types keep whatever active state they already have.
        /// </summary>
        private void EnableObject()
        {
            if (nameProduct == "SKU_ADMOB")
            {
                bool enabled = false;
                if (Application.isEditor || Application.isMobilePlatform)
                {
                    enabled = AdsInterop.ads_enabled;
                }
                EnableObject(enabled);
            }
            else if (BillingManagerBase.GetPropertyByName(nameProduct).type == ProductType.NonConsumable)
            {
                EnableObject(!BillingManagerBase.IsProductPurchased(nameProduct));
            }
        }

        private void EnableObject(bool enabled)
        {
            gameObject.SetActive(enabled);
            // The price is requested only when showing, and becomes an empty string if the product
            // or provider is missing.
            if (enabled && priceText)
            {
                priceText.text = BillingManagerBase.GetLocalizedPrice(nameProduct);
            }
        }

        private void PurchaseSucceded(ProductProperties prop)
        {
            // Every button hears every product's events, so each handler filters on its own
            // product name.
            if (prop.product == nameProduct)
            {
                if (prop.type == ProductType.NonConsumable)
                {
                    EnableObject(false);
                }

                if (onPurchaseComplete != null)
                {
                    onPurchaseComplete.Invoke();
                }
            }
        }

        private void PurchaseCancelled(ProductProperties prop)
        {
            if (prop.product == nameProduct && prop.type == ProductType.NonConsumable)
            {
                EnableObject(true);
            }
        }

        private void PurchaseFailed(ProductProperties prop)
        {
            if (prop.product == nameProduct)
            {
                if (onPurchaseFailed != null)
                {
                    onPurchaseFailed.Invoke();
                }
            }
        }

        private void OnAdsEnable(bool ads_enabled)
        {
            // For the ads button, an ads-on report invokes onPurchaseComplete and shows the
            // button; an ads-off report just hides it.
            if (nameProduct == "SKU_ADMOB")
            {
                if (ads_enabled)
                {
                    if (onPurchaseComplete != null)
                    {
                        onPurchaseComplete.Invoke();
                    }
                }

                EnableObject(ads_enabled);
            }
        }
    }
}
