using UnityEngine;

namespace OBTAVEL.ADS
{
	/// <summary>
	/// A banner's size in density-independent points. The default (0x0) gives no size: the current
	/// one is kept.
	/// </summary>
	public struct AdSize
	{
		public static readonly AdSize Standard_banner_320x50 = new AdSize(320, 50);
		public static readonly AdSize Native_banner_minimal_320x80 = new AdSize(320, 80);
		public static readonly AdSize Smart_banner = new AdSize(-1, -1);

		public readonly int w, h;

		public AdSize(int w, int h)
		{
			this.w = w;
			this.h = h;
		}

		public static Vector2 ConvertToPixels(AdSize size)
		{
			return AdUtils.GetAdSizeForCurrentScreen(size);
		}

		public static bool operator ==(AdSize a, AdSize b) { return a.w == b.w && a.h == b.h; }
		public static bool operator !=(AdSize a, AdSize b) { return !(a == b); }
		public override bool Equals(object obj) { return obj is AdSize && this == (AdSize)obj; }
		public override int GetHashCode() { return w * 397 ^ h; }
		public override string ToString() { return "(" + w + "x" + h + ")"; }
	}
}
