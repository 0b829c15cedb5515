/*
 * Runs interstitial ads through AdManagerBase, passing 20 to the base constructor. After the base
 * class handles each show or close, it reports the event to AdsInterop.
 */
namespace OBTAVEL.ADS.Core
{
    internal sealed class InterstitialManager : AdManagerBase
    {
        public InterstitialManager( int[] settings, ProviderStatus[] available_providers, InterstitialManager source = null )
            : base( AdType.Interstitial, settings, available_providers, 20f, source ) { }

        protected override void OnShown(StatusListener handler )
        {
            base.OnShown( handler );
            AdsInterop.InterstitialShown();
        }

        protected override void OnClosed( StatusListener handler )
        {
            base.OnClosed( handler );
            AdsInterop.InterstitialClosed();
        }
    }
}
