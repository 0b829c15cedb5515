namespace OBTAVEL.IAP
{
	public static class ProductPropertiesExtensions
	{
		/// <summary>
		/// The products one to a line, for the log.
		/// </summary>
		public static string ConvertToString(this ProductProperties[] products)
		{
			return string.Join<ProductProperties>("\n", products);
		}
	}
}
