/*
 * Holds the nested Vars enum, whose only value is Age.
 */
namespace OBTAVEL
{
	public static class BufferManagerData
	{
		public enum Vars
		{
			Age,
		}
	}
}
