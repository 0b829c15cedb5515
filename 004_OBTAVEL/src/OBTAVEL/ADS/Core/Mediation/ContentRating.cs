namespace OBTAVEL.ADS.Core.Mediation
{
	/// <summary>
	/// The highest content rating asked of the networks; None asks for none.
	/// </summary>
	public enum ContentRating
	{
		None,
	}
}
