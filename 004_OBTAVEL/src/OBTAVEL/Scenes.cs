namespace OBTAVEL
{
	/// <summary>
	/// The game's scenes; each name is the scene's name.
	/// </summary>
	public enum Scenes
	{
		None,
		InitScene,
		MainMenu,
		Map,
		MapSkip,
		SC0_INTRO_LIST,
		Level_Harvrester,
		Level_Porters,
		Level_Excavators,
		Level_Sawmill,
		Level_shipment_parting,
		Level_Sorter,
		Level_Shipment,
		SC9_PARK_SKULPTURE,
		SC2_LV1_STORAGE_ROWS,
		SC1_LV2_STORAGE_LOADER,
		SC3_FINISH_LIST,
		Level_ExcavatorsPartTwo,
		Level_Welding,
		Level_Painting,
		Level_Road,
		Workshop,
		PurchaseScene,
		PurchaseMeNew,
		RateMeScene,
		HomeADSBox,
		Garage,
	}
}
