using System;

namespace OBTAVEL.IAP
{
	/// <summary>
	/// A product of the settings: its name in the game, its store id, its kind, and whether owning it
	/// turns ads off. Lookups that find nothing return empty.
	/// </summary>
	[Serializable]
	public class ProductProperties
	{
		public static readonly ProductProperties empty = new ProductProperties { product = "Empty", sku = "" };

		public string product;
		public string sku;
		public ProductType type;
		public bool ads_related;

		public override string ToString()
		{
			return product + " (" + sku + ", " + type + (ads_related ? ", ads related)" : ")");
		}
	}
}
