/*
 * Takes all behavior from NativeBannerAdLifecycle unchanged and adds no members.
 */
using OBTAVEL.ADS.Core;

namespace OBTAVEL.ADS
{
    public class NativeBannerLifecycle : NativeBannerAdLifecycle
    {
    }
}
