/*
 * This declares the callback signature that receives a product's properties.
 */
namespace OBTAVEL.IAP
{
	public delegate void PurchaseCallback(ProductProperties prop);
}
