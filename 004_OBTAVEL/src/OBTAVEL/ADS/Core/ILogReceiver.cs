namespace OBTAVEL.ADS.Core
{
	public interface ILogReceiver
	{
		void Log(string message);
		void Warning(string message);
	}
}
