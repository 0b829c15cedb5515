namespace OBTAVEL
{
	/// <summary>
	/// The streams that sounds play in: effects, voice lines and music, each released and muted as one.
	/// </summary>
	public enum StreamGroup
	{
		FX,
		VOICE,
		MUSIC
	}
}
