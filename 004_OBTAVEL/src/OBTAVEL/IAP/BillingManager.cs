namespace OBTAVEL.IAP
{
	/// <summary>
	/// The game's billing manager: BillingManagerBase's calls for its Products.
	/// </summary>
	public class BillingManager : BillingManagerBase
	{
		public static bool IsProductPurchased(Products product)
		{
			return IsProductPurchased(product.ToString());
		}

		public static void Purchase(Products product)
		{
			Purchase(product.ToString());
		}
	}
}
