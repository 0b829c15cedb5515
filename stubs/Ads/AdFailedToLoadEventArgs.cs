// Google Mobile Ads (GoogleMobileAds.Api): the SDK's own event data, shipped with the game.
using System;

namespace GoogleMobileAds.Api {
  /// <summary>
  /// Event data carrying the failure message for an ad that did not load.
  /// </summary>
  public class AdFailedToLoadEventArgs : EventArgs {
    public string Message { get; set; }
  }
}
