namespace OBTAVEL.ADS.Core
{
	public interface IAdProviderListener : ILogReceiver
	{
		/// <summary>
		/// The network has started, or failed to; the factory then makes its agents.
		/// </summary>
		void OnInitialized(bool success, IAdAgentFactory factory, string message);
	}
}
