/*
 * This is the contract for a billing provider: preparing purchases and restores, and supplying
 * localized store text per SKU.
 */
namespace OBTAVEL.IAP
{
	public interface IIAPProvider
	{
		byte priority { get; }

		void OnPreparationPurchase(ProductProperties prop);
		void OnPreparationProductsRestore();

		string GetLocalizedPrice(string sku);
		string GetLocalizedTitle(string sku);
		string GetLocalizedDescription(string sku);
	}
}
