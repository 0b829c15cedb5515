namespace OBTAVEL.ADS
{
	/// <summary>
	/// Where a banner stands. Auto (also None, Undefined and CUSTOM) gives no position: the current
	/// one is kept. The names the networks and the panels use for one spot are aliases of one value.
	/// </summary>
	public enum AdPosition
	{
		Auto, None = Auto, Undefined = Auto, CUSTOM = Auto,
		BOTTOM_CENTER, BOTTOM = BOTTOM_CENTER, BottomCenter = BOTTOM_CENTER, B_CM = BOTTOM_CENTER,
		BOTTOM_LEFT, BottomLeft = BOTTOM_LEFT, B_LM = BOTTOM_LEFT,
		BOTTOM_RIGHT, BottomRight = BOTTOM_RIGHT, B_RM = BOTTOM_RIGHT,
		TOP, Top = TOP, TopCenter = TOP, M_LT = TOP,
		TOP_LEFT, TopLeft = TOP_LEFT, M_Row = TOP_LEFT,
		TOP_RIGHT, TopRight = TOP_RIGHT, M_RB = TOP_RIGHT,
		BottomStart,
		BottomEnd,
		TopStart,
		TopEnd,
		HIDE,
	}
}
