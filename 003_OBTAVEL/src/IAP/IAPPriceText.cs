/*
 * Each time it is enabled, the component sets its sibling Text to the chosen product's localized
 * price, or to a fallback when no price comes back.
 */
using OBTAVEL;
using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL.IAP
{
	[RequireComponent(typeof(Text))]
	[DisallowMultipleComponent]
	[AddComponentMenu("UI/OBTAVEL/Product Price Text")]
	public class IAPPriceText : MonoBehaviour
	{
		[PurchaseProduct]
		public string product;

		public string defaultValue;


		public void OnEnable(){

			var t=GetComponent<Text>();
			// Only the first enable copies the scene-authored text into the fallback, so later
			// enables reuse it rather than a price shown earlier.
			if (string.IsNullOrEmpty(defaultValue)) defaultValue=t.text;
			var text=BillingManagerBase.GetLocalizedPrice(product);
			if (string.IsNullOrEmpty(text)) text=defaultValue;
			t.text=text;
		}
	}
}
