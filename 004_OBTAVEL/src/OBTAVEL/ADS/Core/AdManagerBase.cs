/*
 * Keeps one ad type filled by walking a priority-ordered list of shared ProviderStatus objects,
 * each paired with a StatusListener at the same index. UpdateStack starts provider init, attaches
 * listeners once a provider is ready, and requests ads until call_count_in_stack slots are loaded
 * or loading. Native callbacks reach the manager through StatusListener, which defers them with
 * NextFrameCall and keeps a timer per slot. A two-second repeating loop (HandleIntervals) expires
 * those timers and reruns UpdateStack, and update_stack_version lets a newer pass cancel an older
 * one. Show picks the first ready slot and blocks stack updates until OnClosed.
 */
using OBTAVEL.ADS;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL.ADS.Core
{
	internal abstract class AdManagerBase
	{
		public readonly AdType type;
		protected readonly ProviderStatus[] providers;
		protected readonly StatusListener[] status;

		public int update_stack_version = 0;
		public int active_index = -1;
		public string last_mediation_name;

		protected const int call_count_in_stack = 2;

		protected const float update_stack_interval = 2f;
		private Coroutine check_intervals_loop;

		/// <summary>
		/// Builds the provider list from settings, which holds indexes into available_providers in
		/// priority order; indexes past the end and null entries are skipped, so entries 0..count-1
		/// of providers and status are non-null. When source is the manager being replaced, a
		/// provider it already had keeps its StatusListener, rebound to this manager and its new
		/// slot, and keeps its shown state. Example: settings {2, 5, 0} with three providers gives
		/// providers {p2, p0}.
		/// </summary>
		public AdManagerBase(AdType type, int[] settings, ProviderStatus[] available_providers, float request_interval, AdManagerBase source)
		{
			this.type = type;

			// Null settings or providers give empty arrays; otherwise the arrays start at
			// settings.Length and are trimmed below.
			int size = available_providers == null || settings == null ? 0 : settings.Length;

			providers = new ProviderStatus[size];
			status = new StatusListener[size];

			int count = 0;

			for (int i = 0; i < size; ++i)
			{
				int index = settings[i];

				if (index >= available_providers.Length)
				{
					continue;
				}

				ProviderStatus each = available_providers[index];

				if (each == null)
				{
					continue;
				}

				try
				{
					StatusListener handler = null;

					int find_index = source == null ? -1 : source.IndexOf(each);

					if (find_index > -1)
					{
						handler = source.status[find_index];

						if (handler != null)
						{
							handler.SetManager(this, count, request_interval);

							// If the old manager was showing an ad from this provider, the new
							// slot inherits that so UpdateStack stays blocked until it closes.
							if (source.active_index == find_index)
							{
								active_index = count;
							}
						}
					}

					if (handler == null)
					{
						handler = new StatusListener();
						handler.SetManager(this, count, request_interval);
					}

					providers[count] = each;
					status[count] = handler;

					++count;
				}
				catch (Exception e)
				{
					e.LogException("@ AdsError @ ");
				}
			}

			// Both arrays are trimmed to the filled count and always keep the same length.
			if (count == 0 && providers.Length != 0)
			{
				providers = new ProviderStatus[0];
				status = new StatusListener[0];
			}
			else if (providers.Length != count)
			{
				ProviderStatus[] new_pool = new ProviderStatus[count];
				Array.Copy(providers, 0, new_pool, 0, count);
				providers = new_pool;

				StatusListener[] new_status = new StatusListener[count];
				Array.Copy(status, 0, new_status, 0, count);
				status = new_status;
			}

			if (source != null)
			{
				last_mediation_name = source.last_mediation_name;
				// The old manager's timer loop is stopped so only this manager reacts to the
				// shared listeners.
				CoroutineHandler.Stop(source.check_intervals_loop);
			}

			Log("Init " + count + " providers");
		}

		/// <summary>
		/// Called by ProviderStatus when its init ends; providers not in this manager are ignored.
		/// </summary>
		public void CreateListener(ProviderStatus provider)
		{
			int index = IndexOf(provider);

			if (index > -1)
			{
				CreateListener(index);
			}
		}

		/// <summary>
		/// Moves a listener out of None according to the provider's init result. A listener already
		/// past None is left alone and no update is scheduled. A Canceled provider (init timeout)
		/// only copies the message and keeps None, so a later successful init is picked up again by
		/// UpdateStack; Failed is final. For Ready, the factory attaches the listener for this ad
		/// type: true gives Initialized, false or an exception gives Disabled.
		/// </summary>
		protected void CreateListener(int index)
		{
			ProviderStatus provider = providers[index];

			if (provider == null || status[index] == null)
			{
				//none
			}
			else if (status[index].type != AdStatus.None)
			{
				return;
			}
			else if (provider.state == AdStatus.Canceled)
			{
				status[index].message = provider.error_message;
			}
			else if (provider.state == AdStatus.Failed)
			{
				status[index].message = provider.error_message;
				status[index].type = AdStatus.Failed;
			}
			else if (provider.state == AdStatus.Ready)
			{
				bool success = false;
				string error_mes = string.Empty;

				try
				{
					switch (type)
					{
						case AdType.Banner:
							success = provider.factory.TrySetBannerListener(status[index]);
							break;
						case AdType.Interstitial:
							success = provider.factory.TrySetInterListener(status[index]);
							break;
						case AdType.Rewarded:
							success = provider.factory.TrySetRewardedListener(status[index]);
							break;
					}
				}
				catch (Exception e)
				{
					Exception(e, index);
					error_mes = e.Message;
				}

				if (success)
				{
					status[index].type = AdStatus.Initialized;
					status[index].message = null;
				}
				else
				{
					status[index].type = AdStatus.Disabled;
					status[index].message = error_mes;
					Log(provider.GetName() + "Set listener failed. " + error_mes, -1);
				}
			}

			// Bumping the version stops any UpdateStack pass still in its loop, and % 1000 keeps
			// the counter bounded; a fresh pass then runs through NextFrameCall.
			update_stack_version = ++update_stack_version % 1000;
			NextFrameCall.Add(UpdateStack);
		}

		public ProviderStatus this[int index]
		{
			get
			{
				return providers[index];
			}
		}

		/// <summary>
		/// Matches by reference; -1 when absent.
		/// </summary>
		public int IndexOf(ProviderStatus provider)
		{
			for (int i = 0; i < providers.Length; ++i)
			{
				if (provider == providers[i])
				{
					return i;
				}
			}

			return -1;
		}

		public void OnEnable()
		{
			// Schedules the first stack update one second later.
			DelayedCallHandler.Invoke(this, UpdateStack, 1f, true, true);
		}

		/// <summary>
		/// Disposes every loaded ad, bumps the version so a running pass stops, and stops the
		/// interval loop; listener states are kept.
		/// </summary>
		public virtual void OnDisable()
		{
			for (int i = 0; i < providers.Length; ++i)
			{
				SafeDisposeAd(i);
			}

			update_stack_version++;
			CoroutineHandler.Stop(check_intervals_loop);
			check_intervals_loop = null;
		}

		private void SafeDisposeAd(int index)
		{
			try
			{
				if (providers[index] != null)
				{
					Log("Dispose", index);
					providers[index].provider.DisposeAd(type);
				}
			}
			catch (Exception e)
			{
				Exception(e, index);
			}
		}

		/// <summary>
		/// Fills up to call_count_in_stack (2) slots in priority order; a slot counts while its
		/// provider initializes, a request runs or a load was started, and a loaded ad fills the
		/// whole stack at once. A listener in None drives provider init or listener creation,
		/// Waiting counts as in flight, Ready or Initialized checks the native ad and requests one
		/// if missing, and any other state counts as disabled. Nothing happens while an ad is on
		/// screen.
		/// </summary>
		public virtual void UpdateStack()
		{
			if (active_index > -1)
			{
				Log("Update stack are skipped. Already shown right now.", active_index);
				return;
			}

			int filled_conut = 0;
			bool request_is_run = false;
			int disable_count = 0;

			// If anything called during the loop bumps update_stack_version, this pass stops
			// instead of acting on stale state.
			int stack_version = update_stack_version;

			for (int i = 0; i < providers.Length && filled_conut < call_count_in_stack; ++i)
			{
				ProviderStatus provider_status = providers[i];

				if (provider_status == null)
				{
					//break
				}
				else if (stack_version != update_stack_version)
				{
					return;
				}
				else
				{
					StatusListener handler = status[i];

					switch (handler.type)
					{
						case AdStatus.None:
							{
								switch (provider_status.state)
								{
									case AdStatus.None:
										// Subscribing first makes sure CreateListener runs for
										// this manager when init ends.
										provider_status.SubscribeOnInit(this);
										provider_status.Init();
										++filled_conut;
										break;

									case AdStatus.Waiting:
										provider_status.SubscribeOnInit(this);
										request_is_run = true;
										++filled_conut;
										break;

									case AdStatus.Ready:
										// CreateListener schedules a new pass for the next frame,
										// so this one ends here.
										CreateListener(i);
										return;

									case AdStatus.Failed:
										handler.message = provider_status.error_message;
										handler.type = AdStatus.Failed;
										++disable_count;
										break;

									default:
										++disable_count;
										break;
								}
							}
							break;

						case AdStatus.Waiting:
							request_is_run = true;
							++filled_conut;
							break;

						case AdStatus.Ready:
						case AdStatus.Initialized:
							{
								try
								{
									if (provider_status.provider.IsAdReady(this.type))
									{
										handler.type = AdStatus.Ready;
										// A loaded ad satisfies the stack, so the loop ends.
										filled_conut = call_count_in_stack;
									}
									else
									{
										Log("Request", i);
										// Any stale ad is disposed before requesting a new one.
										SafeDisposeAd(i);
										request_is_run = true;
										++filled_conut;

										// An accepted first request from Initialized fills the
										// stack; a repeat request from Ready counts one slot, so
										// the loop moves on to the next provider.
										bool is_reserve_request = handler.type == AdStatus.Initialized;
										handler.SetLoadingState();

										// Request returns an error text; null or empty means the
										// request was accepted.
										string error_mes = provider_status.Request(type);

										if (string.IsNullOrEmpty(error_mes))
										{
											if (is_reserve_request)
											{ filled_conut = call_count_in_stack; }
										}
										else
										{
											Log("Load canceled with error: " + error_mes, i);
											// A rejected request puts the listener back to Ready
											// with the error, gives its slot back and counts it
											// disabled.
											handler.CancelLoadingState(error_mes);
											--filled_conut;
											++disable_count;
										}
									}
								}
								catch (Exception e)
								{
									Exception(e, i);

									// The slot is given back only if SetLoadingState had already
									// run; the listener then waits 120 seconds in Error before
									// CheckState makes it Ready again.
									if (handler.type == AdStatus.Waiting)
									{
										--filled_conut;
									}

									handler.SetErrorState(120f);
									handler.message = e.Message;
								}
							}
							break;

						default:
							++disable_count;
							break;
					}
				}
			}

			// Slots that can still be filled, e.g. 3 providers with 2 counted disabled gives
			// min(2, 1) = 1; only providers visited before the loop ended add to disable_count.
			int total_filled_conut = Math.Min(call_count_in_stack, providers.Length - disable_count);

			Log("Update Stack status. Is filled: " + filled_conut + "/" + total_filled_conut);

			// The interval loop keeps running while a request is pending or the stack is short;
			// otherwise it stops unless a listener timer is still set.
			if (request_is_run || filled_conut < total_filled_conut)
			{
				StartHandlerIntervals();
			}
			else
			{
				TryStopHandlerIntervals();
			}

			update_stack_version = ++update_stack_version % 1000;
		}

		/// <summary>
		/// Starts the two-second HandleIntervals loop unless one already runs.
		/// </summary>
		protected void StartHandlerIntervals()
		{
			if (check_intervals_loop == null)
			{
				check_intervals_loop = DelayedCallHandler.InvokeRepeating(this, HandleIntervals, update_stack_interval, true, true);
			}
		}

		/// <summary>
		/// A status_time_stamp of -1 means no timer and the -0.1 threshold tests for it with float
		/// tolerance. Any set timer, including the float.MaxValue of paused slots, keeps the loop
		/// running.
		/// </summary>
		protected void TryStopHandlerIntervals()
		{
			for (int i = 0; i < status.Length; ++i)
			{
				if (status[i].status_time_stamp > -0.1f)
				{
					return;
				}
			}

			CoroutineHandler.Stop(check_intervals_loop);
			check_intervals_loop = null;
		}

		/// <summary>
		/// Advances every listener's timer; a new pass runs only if some listener changed and its
		/// provider's init ended Ready or Failed. A listener still in None always reports a change,
		/// so a Ready provider without a listener keeps triggering passes until one is created.
		/// </summary>
		private void HandleIntervals()
		{
			bool change = false;

			float ts = Time.time;

			for (int i = 0; i < status.Length; ++i)
			{
				change |= status[i].CheckState(ts) && (providers[i].state == AdStatus.Ready || providers[i].state == AdStatus.Failed);
			}

			if (change)
			{
				UpdateStack();
			}
		}

		/// <summary>
		/// True if any slot's native ad is ready, whatever the listener state; a provider that
		/// throws is logged and skipped.
		/// </summary>
		public bool IsReady()
		{
			for (int i = 0; i < providers.Length; ++i)
			{
				try
				{
					if (providers[i] != null && status[i] != null && providers[i].provider.IsAdReady(this.type))
					{
						return true;
					}
				}
				catch (Exception e)
				{
					Exception(e, i);
				}
			}

			return false;
		}

		/// <summary>
		/// Fails at once without network. Otherwise shows the first slot in priority order whose
		/// listener is Ready and whose native ad is ready; active_index then blocks UpdateStack
		/// until OnClosed clears it, and last_mediation_name keeps the mediation the provider
		/// reported.
		/// </summary>
		public virtual bool Show()
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				Log("Show Failed. Network not reachable");
				return false;
			}

			for (int i = 0; i < providers.Length; ++i)
			{
				ProviderStatus provider_status = providers[i];

				try
				{
					if (provider_status != null && status[i] != null && status[i].type == AdStatus.Ready && provider_status.provider.IsAdReady(this.type))
					{
						Log("Try Show", i);
						this.AnalyticsLog("TryShow", i);
						last_mediation_name = provider_status.ShowAd(this.type);
						active_index = i;
						return true;
					}
				}
				catch (Exception e)
				{
					Exception(e, i);
				}
			}

			Log("Show Failed. No Fill");
			this.AnalyticsLog("ShowFailed", -1);
			return false;
		}

		public virtual bool Hide()
		{
			return false;
		}

		public virtual AdPosition GetPosition()
		{
			return AdPosition.Undefined;
		}

		public virtual AdSize GetSize()
		{
			return default(AdSize);
		}

		/// <summary>
		/// The loop only stops here if no listener timer is set.
		/// </summary>
		protected virtual void OnLoaded(StatusListener handler)
		{
			Log("Loaded", handler.index);
			TryStopHandlerIntervals();
		}

		protected virtual void OnFailedToLoad(StatusListener handler)
		{
			Warning("Failed to Load: " + handler.message, handler.index);
			// Rerunning the stack lets the next provider be tried.
			UpdateStack();
		}

		protected virtual void OnCompleted(StatusListener handler)
		{
			Log("Completed", handler.index);
			this.AnalyticsLog("Reward", handler.index);
		}

		protected virtual void OnShown(StatusListener handler)
		{
			Log("Shown", handler.index);
			this.AnalyticsLog("Shown", handler.index);
		}

		/// <summary>
		/// A null handler skips logging and leaves active_index as is but still reruns the stack.
		/// </summary>
		protected virtual void OnClosed(StatusListener handler)
		{
			if (handler != null)
			{
				Log("Closed", handler.index);
				this.AnalyticsLog("Closed", handler.index);
				active_index = -1;
			}

			UpdateStack();
		}

		protected virtual void OnClick(StatusListener handler)
		{
			Log("Click", handler.index);
			this.AnalyticsLog("Click", handler.index);
		}

		/// <summary>
		/// Returns the manager's own listener array, not a copy.
		/// </summary>
		public IAdStatus[] GetStatus()
		{
			return status;
		}

		/// <summary>
		/// Per-slot state machine and the native callback target for all three ad types. type holds
		/// the slot's AdStatus, status_time_stamp the Time.time at which CheckState acts (-1 for
		/// none), and request_interval the base delay for timeouts and retries, which grows to the
		/// slowest observed load. Native callbacks are deferred through NextFrameCall before they
		/// touch state or the manager.
		/// </summary>
		public sealed class StatusListener : IBannerListener, IInterstitialListener, IRewardedListener, IAdStatus, ILogReceiver
		{
			public int index;
			public string message;

			public AdStatus status
			{
				get { return type; }
			}

			/// <summary>
			/// Time.time of the last request, 0 when none is tracked.
			/// </summary>
			private float last_request_time_stamp = 0f;
			public float status_time_stamp = -1f;
			/// <summary>
			/// Retry delay passed by a native load failure; -1 when unset.
			/// </summary>
			private float native_delay = -1f;

			public float request_interval;
			private AdManagerBase manager;

			public AdStatus type = AdStatus.None;

			public void SetManager(AdManagerBase manager, int index, float request_interval)
			{
				this.index = index;
				this.manager = manager;
				this.request_interval = request_interval;
			}

			/// <summary>
			/// Called every two seconds by HandleIntervals; None always reports a change. When the
			/// timer expires, a Waiting request becomes Canceled for a full request_interval, and
			/// any other state returns to Ready with no timer. Example: request_interval 30 and a
			/// request at t=100 times out at 115, stays Canceled until about 145, then becomes
			/// Ready.
			/// </summary>
			public bool CheckState(float curr_time)
			{
				if (type == AdStatus.None)
				{
					return true;
				}

				bool change = false;

				if (status_time_stamp > -0.1f && status_time_stamp < curr_time)
				{
					switch (type)
					{
						case AdStatus.Waiting:
							type = AdStatus.Canceled;
							message = "Request timeout";
							status_time_stamp = Time.time + request_interval;
							change = true;
							break;

						default:
							type = AdStatus.Ready;
							message = null;
							status_time_stamp = -1f;
							change = true;
							break;
					}

					AdsInterop.SetStatus(manager.type, GetIdentifier(), false);
				}

				return change;
			}

			public void SetLoadingState()
			{
				last_request_time_stamp = Time.time;
				type = AdStatus.Waiting;
				message = null;
				// The request timeout is half the interval.
				status_time_stamp = last_request_time_stamp + request_interval * 0.5f;
				AdsInterop.SetStatus(manager.type, GetIdentifier(), false);
			}

			public void CancelLoadingState(string error)
			{
				type = AdStatus.Ready;
				message = error;
				status_time_stamp = -1f;
				last_request_time_stamp = 0f;
				AdsInterop.SetStatus(manager.type, GetIdentifier(), IsReady());
			}

			/// <summary>
			/// A negative delay, the default -1, means waiting request_interval before CheckState
			/// returns the slot to Ready.
			/// </summary>
			public void SetErrorState(float delay = -1f)
			{
				type = AdStatus.Error;

				if (delay < -0.1f)
				{
					delay = request_interval;
				}

				status_time_stamp = Time.time + delay;
				AdsInterop.SetStatus(manager.type, GetIdentifier(), false);
				last_request_time_stamp = 0f;
			}

			/// <summary>
			/// Pauses or resumes a slot, unless the listener is Disabled or Failed or the
			/// provider's init ended Failed, Error or Canceled. None toggles with Ignored,
			/// Suspended resumes as Ready and any other state becomes Suspended. A float.MaxValue
			/// timer never expires in CheckState, so paused slots stay paused and the interval loop
			/// stays alive. The stack is then rebuilt.
			/// </summary>
			public void ToggleIgnoreMode()
			{
				if (type == AdStatus.Disabled || type == AdStatus.Failed)
				{
					return;
				}
				else
				{
					switch (manager[index].state)
					{
						case AdStatus.Failed:	case AdStatus.Error:	case AdStatus.Canceled:
							return;
					}

					switch (type)
					{
						case AdStatus.None:
							status_time_stamp = float.MaxValue;
							type = AdStatus.Ignored;
							break;

						case AdStatus.Suspended:
							status_time_stamp = -1f;
							message = null;
							type = AdStatus.Ready;
							break;

						case AdStatus.Ignored:
							{
								status_time_stamp = -1f;
								message = null;
								type = AdStatus.None;
							}
							break;

						default:
							{
								type = AdStatus.Suspended;
								status_time_stamp = float.MaxValue;
								message = "Ignored";
							}
							break;
					}

					last_request_time_stamp = 0f;
					AdsInterop.SetStatus(manager.type, GetIdentifier(), IsReady());
					manager.UpdateStack();
				}
			}

			private void OnClickMainThread()
			{
				manager.OnClick(this);
			}

			void IBannerListener.OnClick()
			{
				NextFrameCall.Add(OnClickMainThread);
			}

			private void OnLoadedMainThread()
			{
				message = null;
				type = AdStatus.Ready;

				if (last_request_time_stamp != 0f)
				{
					// request_interval only grows: an interval of 10 and a load that took 14
					// seconds gives 14.
					request_interval = Mathf.Max(request_interval, Time.time - last_request_time_stamp);
				}

				manager.OnLoaded(this);
				status_time_stamp = -1f;
				AdsInterop.SetStatus(manager.type, GetIdentifier(), true);
				last_request_time_stamp = 0f;
			}

			void IBannerListener.OnLoaded()
			{
				NextFrameCall.Add(OnLoadedMainThread);
			}

			/// <summary>
			/// Applies the native delay: negative retries after request_interval, zero makes the
			/// slot Ready at once so the following UpdateStack can request again, positive waits
			/// that many seconds. Until then the slot stays Error and CheckState later makes it
			/// Ready.
			/// </summary>
			private void OnFailedToLoadMainThread()
			{
				if (native_delay < 0)
				{
					status_time_stamp = Time.time + request_interval;
				}
				else if (native_delay ==  0f)
				{
					type = AdStatus.Ready;
					status_time_stamp = -1f;
				}
				else
				{
					status_time_stamp = Time.time + native_delay;
				}

				native_delay = -1f;
				AdsInterop.SetStatus(manager.type, GetIdentifier(), false);
				manager.OnFailedToLoad(this);
			}

			void IBannerListener.OnFailedToLoad(string message, float delay)
			{
				NextFrameCall.Add(() =>
				{
					this.message = message;
					// The timer is held at MaxValue until the main-thread handler sets the real
					// retry time.
					status_time_stamp = float.MaxValue;
					native_delay = delay;
					type = AdStatus.Error;
					last_request_time_stamp = 0f;
					OnFailedToLoadMainThread();
				});
			}

			private void OnCompletedMainThread()
			{
				manager.OnCompleted(this);
			}

			void IRewardedListener.OnCompleted()
			{
				NextFrameCall.Add(OnCompletedMainThread);
			}

			private void OnShownMainThread()
			{
				manager.OnShown(this);
			}

			void IInterstitialListener.OnShown()
			{
				NextFrameCall.Add(OnShownMainThread);
			}

			private void OnClosedMainThread()
			{
				manager.OnClosed(this);
				AdsInterop.SetStatus(manager.type, GetIdentifier(), false);
			}

			private void OnClosedToEndFrame()
			{
				NextFrameCall.Add(OnClosedMainThread);
			}

			/// <summary>
			/// The close is deferred through NextFrameCall twice before the manager hears of it.
			/// </summary>
			void IInterstitialListener.OnClosed()
			{
				NextFrameCall.Add(OnClosedToEndFrame);
			}

			public AdPosition GetPosition()
			{
				return manager.GetPosition();
			}

			public AdSize GetSize()
			{
				return manager.GetSize();
			}

			public void Log(string message)
			{
				manager.Log(message, this.index);
			}

			public void Warning(string message)
			{
				manager.Warning(message, this.index);
			}

			public string GetMediationName()
			{
				try
				{
					return manager[index].provider.GetMediationName(manager.type);
				}
				catch (Exception e)
				{
					e.LogException("@ AdsError @ ");
					return string.Empty;
				}
			}

			public string GetError()
			{
				return message;
			}

			public string GetStatusName()
			{
				return type.ToString();
			}

			/// <summary>
			/// Identifier from the provider's MediationInfo, sent with each AdsInterop status
			/// change.
			/// </summary>
			public string GetIdentifier()
			{
				return manager[index].info.identifier;
			}

			/// <summary>
			/// Native readiness of this slot's ad; false when the provider throws.
			/// </summary>
			public bool IsReady()
			{
				try
				{
					return manager[index].provider.IsAdReady(manager.type);
				}
				catch (Exception e)
				{
					e.LogException("@ AdsError @ ");
					return false;
				}
			}
		}

		/// <summary>
		/// Written only when ads_manager_debug is on, prefixed with the ad type and, for a valid
		/// index, the provider name.
		/// </summary>
		public void Log(string message, int index = -1)
		{
			if (OBTAVELSettings.settings.ads_manager_debug)
			{
				string name;

				if (index < 0 || index > providers.Length - 1)
				{
					name = string.Empty;
				}
				else
				{
					name = providers[index].GetName();
				}

				AdsManager.Log(type.ToString() + "\t" + name + message);
			}
		}

		/// <summary>
		/// Unlike Log, always written.
		/// </summary>
		public void Warning(string message, int index = -1)
		{
			string name;

			if (index < 0 || index > providers.Length - 1)
			{
				name = string.Empty;
			}
			else
			{
				name = providers[index].GetName();
			}

			AdsManager.LogWarning(type.ToString() + "\t" + name + message);
		}

		/// <summary>
		/// Sends OBTAVEL_AdEvent with the ad type and action, plus the provider name when i is a
		/// valid index; -1 leaves it out.
		/// </summary>
		public void AnalyticsLog(string action, int i)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>(4)
			{
				{ "ad", type.ToString() },
				{ "action", action }
			};

			if (i > -1 && i < providers.Length)
			{
				 parameters.Add("adapter", providers[i].GetName());
			}

			AnalyticsManager.Log("OBTAVEL_AdEvent", parameters);
		}

		public void Exception(Exception e, int index)
		{
			string name;

			if (index < 0 || index > providers.Length - 1)
			{
				name = string.Empty;
			}
			else
			{
				name = providers[index].GetName();
			}

			e.LogException("@ Ads @ " + type.ToString() + " " + name);
		}
	}
}
