using System;

namespace OBTAVEL.IAP
{
	/// <summary>
	/// Marks a string field that holds a product's name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class PurchaseProductAttribute : Attribute
	{
	}
}
