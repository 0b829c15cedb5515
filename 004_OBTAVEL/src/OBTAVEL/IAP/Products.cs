namespace OBTAVEL.IAP
{
	/// <summary>
	/// The game's products by the names that the settings give them.
	/// </summary>
	public enum Products
	{
		SKU_ADMOB
	}
}
