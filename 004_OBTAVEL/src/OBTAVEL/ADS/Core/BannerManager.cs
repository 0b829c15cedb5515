/*
 * Manages the banner slot on top of AdManagerBase. It walks the provider order to keep a limited
 * number of banners loading or loaded, and shows only the first loaded one whose load position
 * matches the current position. Position and size come from an optional SmallBannerLifecycle type
 * found by reflection, with a bottom standard banner as the default. AdsInterop's refresh event
 * can change them, which hides the current banner and rebuilds the stack. Show and new loads
 * switch banners only after the shown one has been up five seconds; Hide acts at once.
 */
using System;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace OBTAVEL.ADS.Core
{
    internal sealed class BannerManager : AdManagerBase
    {
        /// <summary>
        /// Seconds a shown banner stays before a delayed update may switch it. A banner shown at
        /// time 10 that sees a load at 12 gets its update at 15.
        /// </summary>
        const float minimum_visible_time = 5f;

        AdPosition position;
        AdSize size;
        bool visible;
        /// <summary>
        /// Time.time of the last ShowAd. Clearing it to 0 makes the next delay 5 seconds minus the
        /// time since startup, which is normally negative, so the update runs at once.
        /// </summary>
        float last_shown_timestamp;
        /// <summary>
        /// Handle of the pending delayed UpdateVisible. Null means none is pending, which
        /// DelayedUpdateVisible checks so it never schedules twice.
        /// </summary>
        Coroutine update_visible_delayed;

        /// <summary>
        /// When a source is given, position, size, visibility and the pending delayed update carry
        /// over (the update now made by this manager), and the refresh handler moves from the old
        /// manager to this one.
        /// </summary>
        public BannerManager( int[] settings, ProviderStatus[] available_providers, BannerManager source = null )
            : base( AdType.Banner, settings, available_providers, 20f, source )
        {
            if (source != null)
            {
                // The old manager is unsubscribed before the early return below, so it stops
                // getting refresh events even when this manager has no providers and never
                // subscribes.
                AdsInterop.OnRefreshBannerAd -= source.RefreshBannerAd;
            }
            if (providers.Length == 0)
            {
                return;
            }
            if (source == null)
            {
                try
                {
                    // The type is looked up by name in Assembly-CSharp with throwOnError set. A
                    // missing type or method throws and is logged only as a warning, which leaves
                    // the defaults below.
                    var type = Type.GetType(
                        "OBTAVEL.ADS.SmallBannerLifecycle, Assembly-CSharp",
                        true
                    );
                    var instance = Activator.CreateInstance(type);
                    if (instance != null)
                    {
                        size = (AdSize)type.GetMethod(
                            "GetSize",
                            BindingFlags.Public | BindingFlags.Instance,
                            null, new Type[0], null
                        ).Invoke(instance, null);
                        position = (AdPosition)type.GetMethod(
                            "GetPosition",
                            BindingFlags.Public | BindingFlags.Instance,
                            null, new Type[0], null
                        ).Invoke(instance, null);
                    }
                }
                catch (Exception e)
                {
                    AdsManager.LogWarning( "SmallBannerLifecycle not found\n" + e.Message );
                }
                // The defaults apply whenever no size came back; a lifecycle that returns a size
                // also keeps the position it returned.
                if (size == default(AdSize))
                {
                    position = AdPosition.BOTTOM;
                    size = AdSize.Standard_banner_320x50;
                }
            }
            else
            {
                position = source.position;
                size = source.size;
                visible = source.visible;
                last_shown_timestamp = source.last_shown_timestamp;
                // The old manager's pending delayed update is stopped. If one existed, it is
                // scheduled again on this manager using the carried timestamp.
                CoroutineHandler.Stop( source.update_visible_delayed );
                if (source.update_visible_delayed != null) DelayedUpdateVisible();
            }
            AdsInterop.OnRefreshBannerAd += RefreshBannerAd;
        }

        public override AdPosition GetPosition() { return position; }

        public override AdSize GetSize() { return size; }
        
        /// <summary>
        /// Walks providers in order until call_count_in_stack slots count as filled. Providers that
        /// are not yet initialized get initialized or waited on. Ready banners whose position or
        /// size no longer fit are requested again, and so are closed or loaded listeners whose ad
        /// is no longer ready. A request in flight or an unfilled stack keeps the interval handler
        /// running; otherwise it is stopped. If another UpdateStack call completes during the walk,
        /// the version check ends this one early.
        /// </summary>
        public override void UpdateStack()
        {
            int filled_count = 0;
            bool request_is_run = false;
            int skipped_count = 0;
            int version = update_stack_version;

            for (int index = 0; index < providers.Length && filled_count < call_count_in_stack; index++)
            {
                var provider_status = providers[index];
                if (provider_status == null)
                {
                    skipped_count++;
                    continue;
                }
                if (version != update_stack_version)
                {
                    return;
                }
                var status_listener = status[index];

                // Loading, loaded and closed listeners go on to the request logic below. A
                // listener still in ObtavelInit is handled by its provider's state and never
                // reaches that logic.
                switch (status_listener.type)
                {
                    case AdStatus.Loaded:
                    case AdStatus.Loading:
                    case AdStatus.ObtavelLoading:
                    case AdStatus.Closed:
                        break;

                    case AdStatus.ObtavelInit:
                        switch (provider_status.state)
                        {
                            case AdStatus.ObtavelInit:
                                provider_status.SubscribeOnInit(this);
                                provider_status.Init();
                                filled_count++;
                                continue;

                            case AdStatus.Loading:
                                provider_status.SubscribeOnInit(this);
                                filled_count++;
                                request_is_run = true;
                                continue;

                            // The walk ends here after CreateListener, so later providers are not
                            // looked at in this pass.
                            case AdStatus.Loaded:
                                CreateListener(index);
                                return;

                            case AdStatus.Failed:
                                status_listener.message = provider_status.error_message;
                                status_listener.type = AdStatus.Failed;
                                skipped_count++;
                                continue;

                            default:
                                skipped_count++;
                                continue;
                        }
                    default:
                        skipped_count++;
                        continue;
                }

                try
                {
                    bool closed = status_listener.type == AdStatus.Closed;
                    if ( status_listener.type == AdStatus.Loading || status_listener.type == AdStatus.ObtavelLoading
                        || provider_status.provider.IsAdReady( type ))
                    {
                        // A ready or loading banner needs a new request only when it was loaded at
                        // another position or a size change was flagged while a non-default size
                        // is set.
                        bool position_changed = provider_status.banner_loaded_position != position;
                        bool size_changed = provider_status.banner_size_changed && size != default(AdSize);

                        if (position_changed || size_changed)
                        {
                            StringBuilder req = new StringBuilder( "Request Refresh" );
                            if (position_changed)
                            {
                                req.Append( " Position(" ).Append( position.ToString() ).Append( ")" );
                            }
                            if (size_changed)
                            {
                                req.Append( " Size" ).Append( size.ToString() );
                            }
                            Log( req.ToString(), index );

                            request_is_run = true;
                            status_listener.SetLoadingState();
                            var error = provider_status.Request( type, position );
                            if (string.IsNullOrEmpty( error ))
                            {
                                if (closed || status_listener.type == AdStatus.Loaded)
                                {
                                    // When the request succeeds and the slot was closed or is
                                    // reported loaded, the stack counts as full and no more
                                    // providers are requested.
                                    filled_count = call_count_in_stack;
                                    continue;
                                }
                            }
                            else
                            {
                                Log( "Load canceled with error: " + error, index );
                                status_listener.CancelLoadingState( error );
                                skipped_count++;
                                continue;
                            }
                        }
                        else
                        {
                            // Nothing changed for a ready banner, so it is marked loaded and fills
                            // the whole stack, ending the walk.
                            status_listener.type = AdStatus.Loaded;
                            filled_count = call_count_in_stack;
                            break;
                        }
                        // ObtavelLoading and reloads of closed slots don't take a slot, so one
                        // more provider may load.
                        if (!closed && status_listener.type != AdStatus.ObtavelLoading)
                        {
                            filled_count++;
                        }
                    }
                    else if (closed || status_listener.type == AdStatus.Loaded)
                    {
                        // A closed or loaded listener whose ad is no longer ready is requested
                        // again. Its slot is counted first and given back if the request returns
                        // an error.
                        Log( "Request Position(" + position.ToString() + ") Size" + size.ToString(), index );

                        request_is_run = true;
                        filled_count++;
                        status_listener.SetLoadingState();
                        var error = provider_status.Request( type, position );
                        if (string.IsNullOrEmpty( error ))
                        {
                            if (closed || status_listener.type == AdStatus.Loaded)
                            {
                                filled_count = call_count_in_stack;
                            }
                        }
                        else
                        {
                            Log( "Load canceled with error: " + error, index );
                            filled_count--;
                            status_listener.CancelLoadingState( error );
                            skipped_count++;
                        }
                    }
                }
                catch (Exception e)
                {
                    Exception( e, index );
                    // A listener counted as loading gives its slot back. It is then put in the
                    // error state with argument 120, and its message keeps the exception text.
                    if (status_listener.type == AdStatus.Loading)
                    {
                        filled_count--;
                    }
                    status_listener.SetErrorState( 120f );
                    status_listener.message = e.Message;
                }
            }
            // Skipped providers do not count toward the target. With 5 providers, 2 skipped and
            // call_count_in_stack 2, the target is min(2, 3) = 2.
            int stack_size = Math.Min( call_count_in_stack, providers.Length - skipped_count );
            Log( "Update Stack status. Is filled: " + filled_count + "/" + stack_size, -1 );

            if (request_is_run || filled_count < stack_size)
            {
                StartHandlerIntervals();
            }
            else
            {
                TryStopHandlerIntervals();
            }
            // The version wraps at 1000, so it cannot overflow.
            update_stack_version = (update_stack_version + 1) % 1000;
        }

        /// <summary>
        /// The argument is ignored.
        /// </summary>
        public void Show( bool ignored )
        {
            Show();
        }

        /// <summary>
        /// Only marks the banner visible and schedules the update, so it returns true whether or
        /// not any banner is ready.
        /// </summary>
        public override bool Show()
        {
            if (!visible)
            {
                visible = true;
                DelayedUpdateVisible();
            }
            return true;
        }

        /// <summary>
        /// Hides at once, without waiting for the minimum visible time.
        /// </summary>
        public override bool Hide()
        {
            if (visible)
            {
                visible = false;
                UpdateVisible();
            }
            return true;
        }

        /// <summary>
        /// Picks the first loaded provider whose banner was loaded at the current position and
        /// reports ready. The previously active provider is hidden if another one wins or if
        /// visible is false, and the winner is shown only when it changed. If ShowAd throws, that
        /// listener is put in the error state and the selection runs again.
        /// </summary>
        void UpdateVisible()
        {
            CancelDelayedUpdateVisible();

            // current keeps the previous index, so a banner that is already showing is not shown
            // again and the one it replaces is hidden only once.
            int current = active_index;
            active_index = -1;
            for (int i = 0; i < status.Length; i++)
            {
                try
                {
                    var provider_status = providers[i];
                    if (provider_status != null)
                    {
                        if (visible && active_index < 0 && status[i].type == AdStatus.Loaded
                            && provider_status.banner_loaded_position == position && provider_status.provider.IsAdReady( type ))
                        {
                            active_index = i;
                        }
                        else if (current == i)
                        {
                            provider_status.provider.HideAd( type );
                        }
                    }
                }
                catch (Exception e)
                {
                    Exception( e, i );
                    if (active_index == i)
                    {
                        active_index = -1;
                    }
                }
            }
            if (active_index > -1 && current != active_index)
            {
                try
                {
                    last_mediation_name = providers[active_index].ShowAd( type );
                    last_shown_timestamp = Time.time;
                }
                catch (Exception e)
                {
                    Exception( e, active_index );
                    status[active_index].message = e.Message;
                    status[active_index].SetErrorState( -1 );
                    UpdateVisible();
                    return;
                }
            }
            Log( "Update Visible = " + visible, active_index );
        }

        /// <summary>
        /// Handler for AdsInterop.OnRefreshBannerAd, where a CUSTOM position or a default size
        /// means "keep the current one". A size change flags every provider for reload. Any change
        /// hides the shown banner, drops the pending delayed update and rebuilds the stack, so
        /// visibility is decided again when the loads report back.
        /// </summary>
        void RefreshBannerAd( AdPosition ad_pos, AdSize ad_size )
        {
            bool changed = false;
            if (ad_pos != AdPosition.CUSTOM && position != ad_pos)
            {
                position = ad_pos;
                changed = true;
            }
            if (ad_size != default(AdSize) && size != ad_size)
            {
                size = ad_size;
                for (int i = 0; i < providers.Length; i++)
                {
                    var provider = providers[i];
                    if (provider != null)
                    {
                        provider.banner_size_changed = true;
                    }
                }
                changed = true;
            }
            if (changed)
            {
                try
                {
                    if (active_index > -1)
                    {
                        providers[active_index].provider.HideAd( type );
                    }
                }
                catch (Exception e)
                {
                    Exception( e, active_index );
                }
                active_index = -1;
                CancelDelayedUpdateVisible();
                UpdateStack();
            }
        }

        /// <summary>
        /// A load counts when no banner is active or when it comes from a provider earlier in the
        /// order than the active one; either case schedules a delayed visibility update.
        /// </summary>
        protected override void OnLoaded( StatusListener handler )
        {
            base.OnLoaded( handler );
            if (active_index < 0 || active_index > handler.index)
            {
                DelayedUpdateVisible();
            }
        }

        /// <summary>
        /// Only a failure of the banner now shown forces an immediate reselection.
        /// </summary>
        protected override void OnFailedToLoad( StatusListener handler )
        {
            base.OnFailedToLoad( handler );
            if (active_index == handler.index)
            {
                UpdateVisible();
            }
        }

        /// <summary>
        /// Clearing the timestamp also drops the minimum visible time for the next switch.
        /// </summary>
        void CancelDelayedUpdateVisible()
        {
            CoroutineHandler.Stop( update_visible_delayed );
            update_visible_delayed = null;
            last_shown_timestamp = 0;
        }

        /// <summary>
        /// Example: a banner shown at Time.time 100 and Show called at 102 give a delay of 3, so
        /// UpdateVisible runs at 105; at 106 the delay is negative and it runs at once. A call
        /// already scheduled is kept and not moved.
        /// </summary>
        void DelayedUpdateVisible()
        {
            if (update_visible_delayed == null)
            {
                float delay = last_shown_timestamp - Time.time + minimum_visible_time;
                if ( delay > 0)
                {
                    update_visible_delayed = DelayedCallHandler.Invoke( this, UpdateVisible, delay, false, true );
                }
                else
                {
                    UpdateVisible();
                }
            }
        }
    }
}
