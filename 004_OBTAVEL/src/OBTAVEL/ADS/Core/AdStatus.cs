namespace OBTAVEL.ADS.Core
{
	/// <summary>
	/// The state of a network's start or of one ad slot. The banner manager and the QA panel name
	/// some states otherwise; their names are aliases of the one value.
	/// </summary>
	public enum AdStatus
	{
		None, Waiting, Ready, Initialized, Failed, Canceled, Disabled, Error, Ignored, Suspended, ObtavelLoading,
		ObtavelInit = None, NEW = None, Loading = Waiting, Loaded = Ready, Closed = Initialized,
		DEFECT_IP = Failed, LOW_SIZE = Disabled, NO_BALANCE = Ignored, TRIAL = Suspended,
	}
}
