using OBTAVEL.IAP;

namespace OBTAVEL
{
    public class OBTAVELSettingsData
    {
        /// <summary>
        /// An ad network setting for one platform; param names the ad kind (HIGHGAD, MIDGAD,
        /// REWARDED, INTERSTITIAL, BANNER) and value its ad unit.
        /// </summary>
        public class ProviderSettings
        {
            public string param;
            public string value;
        }

        public string analytics_id = "";
        public int popul_notify_style;
        public string popul_notify_background_res = "";

        public float ads_interstitial_delay = 60f;
        public float ads_rewarded_vidoe_delay;
        public bool advanced_ads_children_tagged = true;
        public bool advanced_ads_for_families = true;
        public bool advanced_ads_single_ad_mode;
        public ProviderSettings[] android_provider_settings = new ProviderSettings[0];
        /// <summary>
        /// The app's iOS ad units (placeholders): AdMob High, then AdMob Low, for banners and
        /// interstitials; AdMobRewarded for rewarded videos.
        /// </summary>
        public ProviderSettings[] ios_provider_settings =
        {
            new ProviderSettings { param = "HIGHGAD_BANNER", value = "high-banner" },
            new ProviderSettings { param = "HIGHGAD_INTERSTITIAL", value = "high-interstitial" },
            new ProviderSettings { param = "BANNER", value = "banner" },
            new ProviderSettings { param = "INTERSTITIAL", value = "interstitial" },
            new ProviderSettings { param = "REWARDED", value = "rewarded" },
        };

        /// <summary>
        /// The in-app products: no ads, under a placeholder store id.
        /// </summary>
        public ProductProperties[] products_SKU =
        {
            new ProductProperties { product = "SKU_ADMOB", sku = "no_ads", type = ProductType.NonConsumable, ads_related = true },
        };

        public bool ads_manager_debug;
        public bool manager_google_debug;
        public bool billing_manager_debug;
    }
}
