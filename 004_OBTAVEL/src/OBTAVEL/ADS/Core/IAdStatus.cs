namespace OBTAVEL.ADS.Core
{
	/// <summary>
	/// One network's slot in an ad type's order, as the QA panel shows it.
	/// </summary>
	public interface IAdStatus
	{
		AdStatus status { get; }
		string GetIdentifier();
		string GetMediationName();
		string GetError();
		bool IsReady();
		void ToggleIgnoreMode();
	}
}
