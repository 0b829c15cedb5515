// Stands in for the app store's servers: the host's controls of the Unity IAP stand-in, whether the store takes
// payments and each product's price. The store answers a frame later, as the ad networks do (Host.AdNextFrame).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static partial class Host
	{
		/// <summary>Set by a test's own call to have the store take payments; else every purchase fails, unpaid.</summary>
		public static bool StorePays;
		/// <summary>Localized prices by store id, as a test gives them; a product without one has an empty price.</summary>
		public static readonly Dictionary<string, string> StorePrices = new Dictionary<string, string>();

#pragma warning disable CA2255 // hooks the host's reset as the stand-in assembly loads
		[ModuleInitializer]
		internal static void InitStore() => Resetting += () => { StorePays = false; StorePrices.Clear(); };
#pragma warning restore CA2255
	}
}
