namespace OBTAVEL.IAP
{
	/// <summary>
	/// A product's kind, numbered as the store's own (UnityIAPProvider casts it).
	/// </summary>
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}
}
