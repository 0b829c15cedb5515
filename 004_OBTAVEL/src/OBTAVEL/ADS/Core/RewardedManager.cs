/*
 * Runs rewarded ads through AdManagerBase, passing 40 to the base constructor where the banner and
 * interstitial managers pass 20. Each show, completion and close is handled by the base class
 * first and then reported to AdsInterop.
 */
namespace OBTAVEL.ADS.Core
{
    internal sealed class RewardedManager : AdManagerBase
    {
        public RewardedManager( int[] settings, ProviderStatus[] available_providers, RewardedManager source = null )
            : base( AdType.Rewarded, settings, available_providers, 40f, source ) { }

        protected override void OnShown(StatusListener handler )
        {
            base.OnShown( handler );
            AdsInterop.RewardedShown();
        }

        protected override void OnCompleted( StatusListener handler )
        {
            base.OnCompleted( handler );
            AdsInterop.RewardedCompleted();
        }

        protected override void OnClosed( StatusListener handler )
        {
            base.OnClosed( handler );
            AdsInterop.RewardedClosed();
        }
    }
}
