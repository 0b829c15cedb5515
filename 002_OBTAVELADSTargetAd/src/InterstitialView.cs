/*
 * Builds and runs a full-screen interstitial ad on the shared UI canvas in two phases: a video
 * phase with a close-button countdown, mute toggle, progress bar and an info panel that is shown
 * or hidden by tapping, then a static promo phase with the app's image, an install panel and an
 * optional restart button. The caller constructs it, calls CreateVideoView to prepare the clip and
 * then Play once it is ready, or calls ShowStaticOnly for image-only content, and adds the panel
 * with CreateInstallPanel. The staticMode flag switches between the phases. The view is its own
 * IEnumerator, whose MoveNext steps the countdown and the progress bar. Fades and panel resizes
 * run as coroutines on closeButton, so a close button must exist before any promo animation
 * starts.
 */
using System;
using System.Collections;
using OBTAVEL;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace OBTAVEL.ADS.TargetAd {
	/// <summary>
	/// Acts as its own countdown enumerator: Play and ShowStaticOnly start it through
	/// CoroutineHandler, and each MoveNext step reads and updates secondsLeft.
	/// </summary>
	public sealed class InterstitialView : IEnumerator {
		/// <summary>
		/// Length in seconds of every panel, install-button and promo-alpha tween. Speeds are
		/// derived from it, so every tween takes this long whatever its distance.
		/// </summary>
		private const float                 openInterDuration               = .7f;
		/// <summary>
		/// Side of the install button in landscape, and the right-hand gap kept free for it beside
		/// the name and market text.
		/// </summary>
		private const float                 btnSizeinstal                   = 130f;
		/// <summary>
		/// These four are fractions of the canvas height. The first pair of each orientation sizes
		/// the invisible hit area and the second sizes the visible icon. For example, on a
		/// 1920-high portrait canvas the hit area is 157.8 and the icon is 93.3.
		/// </summary>
		private const float                 btnSizeYScalePortrait           = 0.0822f;
		private const float                 btnVisibleSizeYScalePortrait    = 0.0486f;
		private const float                 btnSizeYScaleHorizontal         = 0.11f;
		private const float                 btnVisibleSizeYScaleHorizontal  = 0.065f;
		/// <summary>
		/// Set only by CreateVideoView. Static-only views never have one, so code that reaches it
		/// must not run in static mode.
		/// </summary>
		public        VideoPlayer           handler;
		/// <summary>
		/// Besides closing the ad, this component hosts the tween coroutines, so StopAllCoroutines
		/// on it cancels every running fade and resize at once.
		/// </summary>
		public        PointerClickHandler   closeButton;
		private readonly CachedApp          cachedApp;
		private readonly Action             closedAction;
		private readonly Action             clickAction;
		private          Action             onRewarded;
		private          Action             onRestart;
		private          VideoPlayer.EventHandler     onShownCallback;
		/// <summary>
		/// Countdown state: a positive value is still counting, 0 means the next tick shows "X" and
		/// enables closing, and -1 means the countdown has finished and PressClose may act.
		/// </summary>
		private          int                secondsLeft;
		/// <summary>
		/// Holds the sleep timeout captured before playback forced NeverSleep; RestoreSleepTimeout
		/// puts it back.
		/// </summary>
		private          int                screenSleepDelay;
		/// <summary>
		/// True whenever no video is playing: for static-only content, after the clip ends or is
		/// skipped, and after a video error.
		/// </summary>
		private          bool               staticMode;
		private          Coroutine          mainAction;
		private          Coroutine          visibleInfoGroupAction;
		private          Coroutine          bottomPanelDelay;
		private          CanvasGroup        infoGroup;
		private          Text               closeTimer;
		private          RawImage           rawView;
		private          RawImage           rawBgView;
		private          Image              promoImage;
		private          GridLayoutGroup    panelGridLayout;
		private          GameObject         muteButtonObj;
		private          GameObject         muteButtonIndicatorObj;
		private          GameObject         videoContainerObj;
		private          RectTransform      rootRect;
		private          RectTransform      progressRect;
		private          RectTransform      promoRect;
		private          RectTransform      installButtonRect;
		private          RectTransform      bottomPanelRect;
		private          RectTransform      nameRect;
		private          RectTransform      marketInfoRect;
		private          RectTransform      restartButtonRect;
		public           bool               disposed;

		/// <summary>
		/// Fixed at construction, so a later canvas rotation does not rebuild the layout.
		/// </summary>
		private readonly bool               isPortrait;

		/// <summary>
		/// Builds only the grey full-screen root and the promo holder. Video, buttons and panel are
		/// added by later calls.
		/// </summary>
		public InterstitialView(CachedApp cachedApp, Action closed, Action click, int delaySeconds, AdContent content) {
			this.cachedApp     = cachedApp;
			closedAction    = closed;
			clickAction     = click;
			if (content == AdContent.StaticOnly) {
				staticMode = true;
			}

			// Compares canvas width and height, so a square canvas counts as landscape.
			isPortrait = ServiceContainer.canvas.sizeDelta.x < ServiceContainer.canvas.sizeDelta.y;

			secondsLeft = delaySeconds;
			// Captures the current timeout early so that Destroy restores a sane value even if
			// Play never ran.
			screenSleepDelay = Screen.sleepTimeout;

			GameObject bg = CanvasConstructor.AddObject("HomeVideo", ServiceContainer.canvas, out rootRect, new Vector4(0f, 0f, 1f, 1f), Rect.zero, 0.5f, 0.5f);
			bg.AddComponent<RawImage>().color = new Color(0.4f, 0.4f, 0.4f);

			CanvasConstructor.AddObject("Promo", rootRect, out promoRect, new Vector4(0f, 0f, 1f, 1f), Rect.zero, 0.5f, 1f);
			// In static mode the whole background acts as the ad click, since no video overlay
			// covers it.
			if (staticMode) {
				bg.AddComponent<PointerClickHandler>().OnClick(click);
			}
		}

		/// <summary>
		/// Leaves the promo phase and replays the clip from a fresh Prepare.
		/// OnVideoRestartCompleted does the rest once the player is ready.
		/// </summary>
		private void RestartVideo() {
			restartButtonRect.gameObject.SetActive(false);
			staticMode = false;
			// This one-shot handler removes itself when it fires, so repeated restarts do not
			// stack handlers.
			handler.prepareCompleted += OnVideoRestartCompleted;
			// Gives a one-second close countdown: MoveNext shows "1", then "X" a second later.
			secondsLeft              = 1;
			bottomPanelDelay         = DelayedCallHandler.Invoke(this, HideInfoGroup, 5f, true, true);
			float panelSize = CalculateBottomPanelHeight();
			// Stops any panel or promo animation still running on the close button before starting
			// the collapse, so two resize coroutines never fight over the panel height. The sleep
			// timeout restore that this cancels is done now.
			closeButton.StopAllCoroutines();
			RestoreSleepTimeout();
			closeButton.StartCoroutine(DOSizeBottomPanel(false, panelSize));
			if (promoImage) {
				closeButton.StartCoroutine(DOAlpha(promoImage, 0f, openInterDuration));
				promoImage.raycastTarget = false;
			}
			// The restart button lives under promoRect, which is hidden here, so the player's
			// prepareCompleted event is what brings the video back.
			handler.Prepare();
		}

		/// <summary>
		/// Sets up the player and its layers but does not play. Preparation is deferred one frame,
		/// and the onShown callback receives prepareCompleted so the caller can then call Play.
		/// </summary>
		public void CreateVideoView(VideoPlayer.EventHandler onShown, Action onRewarded, Action onRestart) {
			if (disposed) {
				return;
			}
			handler = rootRect.gameObject.AddComponent<VideoPlayer>();
			handler.playOnAwake  = false;
			handler.source       = VideoSource.Url;
			// APIOnly rendering means frames are only reached through handler.texture, which is
			// why Play and the restart copy it into both RawImages.
			handler.renderMode   = VideoRenderMode.APIOnly;
			handler.errorReceived += OnVideoError;
			handler.url          = cachedApp.GetVideoPathOrNull();
			handler.loopPointReached += OnVideoCompleted;

			this.onRewarded = onRewarded;
			this.onRestart = onRestart;
			onShownCallback = onShown;
			// Play unsubscribes this callback, so a later Prepare for a restart does not report
			// the ad as shown a second time.
			handler.prepareCompleted += onShownCallback;

			RectTransform videoContainerRect;
			videoContainerObj = CanvasConstructor.AddObject("VideoContainer", rootRect, out videoContainerRect, new Vector4(0f, 0f, 1f, 1f), Rect.zero, 0.5f, 0.5f);
			// Moved to the first child so the video draws beneath the promo, panel and buttons
			// added later to the same root.
			videoContainerRect.SetAsFirstSibling();
			GameObject bgVideoObj = CanvasConstructor.AddObject("Video bg", videoContainerRect, new Vector4(0f, 0f, 1f, 1f), Rect.zero, 0.5f, 0.5f);
			rawBgView = bgVideoObj.AddComponent<RawImage>();

			GameObject videoBlurObj = CanvasConstructor.AddObject("Video blur", videoContainerRect, new Vector4(0f, 0f, 1f, 1f), Rect.zero, 0.5f, 0.5f);
			RawImage videoBlur = videoBlurObj.AddComponent<RawImage>();
			videoBlur.color = new Color(0f, 0f, 0f, 0.588f);

			// Only this dark overlay takes taps on the video. The video image itself has raycasts
			// off so taps reach the overlay.
			videoBlurObj.AddComponent<PointerClickHandler>().OnClick(TapOnVideo);

			RectTransform videoRawRect;
			GameObject rawObj = CanvasConstructor.AddObject("Video view", videoContainerRect, out videoRawRect);
			rawView = rawObj.AddComponent<RawImage>();
			rawView.raycastTarget = false;

			// Kept hidden until Play or a restart has a texture to show.
			videoContainerObj.SetActive(false);

			// A 7-high bar pinned to the bottom. MoveNext widens it as playback advances and
			// OnVideoCompleted collapses it.
			GameObject progressObj = CanvasConstructor.AddObject("progress", rootRect, out progressRect, Vector4.zero, new Rect(0f, 0f, 0f, 7f), 0.5f, 0f);
			RawImage progressImage = progressObj.AddComponent<RawImage>();
			progressImage.color = new Color(0f, 0.9f, 1f, 1f);
			Sprite restartBtnSprite = ViewResources.LoadRestartIcon();
			if (restartBtnSprite) {
				GameObject restartButtonObj = CanvasConstructor.AddObject("RestartBtn", promoRect, out restartButtonRect);
				Image restartButtonImage = restartButtonObj.AddComponent<Image>();
				restartButtonImage.sprite = restartBtnSprite;
				restartButtonObj.AddComponent<PointerClickHandler>().OnClick(RestartVideo);
				restartButtonObj.AddComponent<Outline>();
				restartButtonObj.SetActive(false);
			}

			// Runs after the current frame, once the caller has finished any set-up on the view.
			NextFrameCall.Add(handler.Prepare);
		}

		/// <summary>
		/// Switches to the promo phase exactly once per playback; the staticMode check makes
		/// repeated calls from the loop event or PressClose do nothing.
		/// </summary>
		private void OnVideoCompleted(VideoPlayer source = null) {
			if (staticMode) {
				return;
			}
			staticMode = true;
			if (muteButtonObj) {
				muteButtonObj.SetActive(false);
			}

			videoContainerObj.SetActive(false);
			handler.Stop();
			// Zeroing the maximum anchor collapses the progress bar to nothing.
			progressRect.anchorMax = Vector2.zero;
			ShowInfoGroup();
			ShowPromoAnimation();
			// Sleep stays disabled for another 15 seconds of promo display before the saved
			// timeout is passed back through RestoreSleepTimeout.
			closeButton.StartCoroutine(new CoroutineHandler.Wait(15f, RestoreSleepTimeout, false, true));

			if (onRewarded != null) {
				onRewarded();
			}

			// Cleared after use so the reward fires at most once, even if the clip is later
			// restarted and finished again.
			onRewarded = null;
		}

		/// <summary>
		/// Falls back to image-only display with a one-second close countdown.
		/// </summary>
		private void OnVideoError(VideoPlayer source, string error) {
			restartButtonRect = null;
			secondsLeft       = 1;
			ShowStaticOnly();
			if (onShownCallback != null) {
				// The caller is still told the ad was shown, but with a null player.
				onShownCallback(null);
			}
		}

		/// <summary>
		/// Runs once per restart, after Prepare completes, and mirrors Play without rebuilding any
		/// buttons.
		/// </summary>
		private void OnVideoRestartCompleted(VideoPlayer video) {
			// Removed first so that a later Prepare does not call this again.
			handler.prepareCompleted -= OnVideoRestartCompleted;
			screenSleepDelay         =  Screen.sleepTimeout;
			Screen.sleepTimeout    =  SleepTimeout.NeverSleep;
			if (muteButtonObj) {
				muteButtonObj.SetActive(true);
				muteButtonIndicatorObj.SetActive(true);
				handler.SetDirectAudioMute(0, false);
			}

			videoContainerObj.SetActive(true);
			handler.Play();
			rawView.texture   = handler.texture;
			rawBgView.texture = handler.texture;
			if (onRestart != null) {
				onRestart();
			}
			UpdateTimer();
		}

		/// <summary>
		/// Starts playback after preparation and builds the overlay controls. It does nothing in
		/// static mode or after Destroy.
		/// </summary>
		public void Play() {
			if (disposed || staticMode) {
				return;
			}
			screenSleepDelay       = Screen.sleepTimeout;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			ServiceFade.HideLoadingUI();
			// From here on, prepareCompleted only serves restarts.
			handler.prepareCompleted -= onShownCallback;
			handler.Play();
			Sprite btnBgSprite = Resources.Load<Sprite>("HomeAds/btnBg");
			Sprite soundGroundSprite = Resources.Load<Sprite>("HomeAds/btnMuteGround");
			Sprite soundBtnSprite    = Resources.Load<Sprite>("HomeAds/btnMuteOn");

			// The mute button is built only when both sprites load. Other code checks
			// muteButtonObj before touching it.
			if (soundGroundSprite && soundBtnSprite) {
				float btnSize = ServiceContainer.canvas.sizeDelta.y * (isPortrait ? btnSizeYScalePortrait : btnSizeYScaleHorizontal);
				float offset  = btnSize * 0.5f;
				RectTransform muteRect;
				muteButtonObj = CanvasConstructor.AddObject("MuteVideo", rootRect, out muteRect, new Vector4(0f, 1f, 0f, 1f), new Rect(offset, -offset, btnSize, btnSize), .5f, .5f);
				muteButtonObj.AddComponent<RawImage>().color = Color.clear;
				muteButtonObj.AddComponent<PointerClickHandler>().OnClick(MuteToggle);

				float visibleBtnSize = ServiceContainer.canvas.sizeDelta.y * (isPortrait ? btnVisibleSizeYScalePortrait : btnVisibleSizeYScaleHorizontal);
				float visibleOffset  = visibleBtnSize * 0.6f;
				RectTransform muteVisibleRect;
				GameObject muteButtonImageObj = CanvasConstructor.AddObject("MuteVisible", muteRect, out muteVisibleRect, new Vector4(0f, 1f, 0f, 1f), new Rect(visibleOffset, -visibleOffset, visibleBtnSize, visibleBtnSize), .5f, .5f);
				Image muteButtonMain = muteButtonImageObj.AddComponent<Image>();
				muteButtonMain.sprite = btnBgSprite;

				Transform muteGround = CanvasConstructor.AddObject("MuteGround", muteVisibleRect, new Vector4(0f, 0f, 1f, 1f), Rect.zero, .5f, .5f).transform;
				Image muteButtonGround = muteGround.gameObject.AddComponent<Image>();
				muteButtonGround.sprite = soundGroundSprite;

				muteButtonIndicatorObj = CanvasConstructor.AddObject("MuteIndicator", muteVisibleRect, new Vector4(0f, 0f, 1f, 1f), Rect.zero, .5f, .5f);
				Image muteIndicatorImage = muteButtonIndicatorObj.AddComponent<Image>();
				muteIndicatorImage.sprite = soundBtnSprite;
			}

			CreateCloseButton(btnBgSprite);
			videoContainerObj.SetActive(true);

			Texture             texture    = handler.texture;
			AspectRatioFitter   fitter     = rawView.gameObject.AddComponent<AspectRatioFitter>();
			fitter.aspectMode  = AspectRatioFitter.AspectMode.HeightControlsWidth;
			fitter.aspectRatio = (float)texture.width / (float)texture.height;
			AspectRatioFitter bgFitter = rawBgView.gameObject.AddComponent<AspectRatioFitter>();
			bgFitter.aspectMode  = AspectRatioFitter.AspectMode.FitInParent;
			bgFitter.aspectRatio = fitter.aspectRatio;
			rawView.texture   = texture;
			rawBgView.texture = texture;

			// Caps the close delay at the clip length. For example, with 300 frames at 30 fps the
			// clip lasts 10 s, so a 15-second delay becomes 10.
			secondsLeft = Math.Min(secondsLeft, Mathf.RoundToInt((float)handler.frameCount / handler.frameRate));

			UpdateTimer();
			// Starts the countdown enumerator and keeps the handle so Destroy can stop it.
			mainAction = CoroutineHandler.Start(this, false);
		}

		/// <summary>
		/// Builds the top-right close button as a transparent hit area sized like the mute button,
		/// with a smaller visible icon and a countdown label inside it.
		/// </summary>
		public void CreateCloseButton(Sprite btnGroundSprite) {
			float btnSize = ServiceContainer.canvas.sizeDelta.y * (isPortrait ? btnSizeYScalePortrait : btnSizeYScaleHorizontal);
			float offset  = btnSize * 0.5f;
			RectTransform buttonRect;
			GameObject closeObj = CanvasConstructor.AddObject("CloseBtn", rootRect, out buttonRect, Vector4.one, new Rect(-offset, -offset, btnSize, btnSize), .5f, .5f);
			closeObj.AddComponent<RawImage>().color = Color.clear;
			closeButton                             = closeObj.AddComponent<PointerClickHandler>();
			closeButton.OnClick(PressClose);
			// Disabled until MoveNext reaches the end of the countdown.
			closeButton.enabled = false;

			float visibleBtnSize = ServiceContainer.canvas.sizeDelta.y * (isPortrait ? btnVisibleSizeYScalePortrait : btnVisibleSizeYScaleHorizontal);
			float visibleOffset  = visibleBtnSize * 0.6f;
			RectTransform closeVisibleRect;
			GameObject closeVisibleObj = CanvasConstructor.AddObject("CloseVisible", buttonRect, out closeVisibleRect, Vector4.one, new Rect(-visibleOffset, -visibleOffset, visibleBtnSize, visibleBtnSize), .5f, .5f);
			Image closeVisibleImage = closeVisibleObj.AddComponent<Image>();
			closeVisibleImage.sprite = btnGroundSprite;

			closeTimer = CanvasConstructor.AddText(closeVisibleRect, new Vector2(.05f, .05f), new Vector2(.95f, .95f), 0f);
			closeTimer.color                = Color.white;
			closeTimer.resizeTextMaxSize = 60;
		}

		/// <summary>
		/// Used for image-only content and after a video error. Only the close button and the
		/// countdown are made, and the promo itself comes from CreateInstallPanel.
		/// </summary>
		public void ShowStaticOnly() {
			Sprite btnBgSprite = ViewResources.LoadBgButtonIcon();
			CreateCloseButton(btnBgSprite);

			UpdateTimer();
			staticMode = true;
			mainAction = CoroutineHandler.Start(this, false);
		}

		private void RestoreSleepTimeout() {
			Screen.sleepTimeout = screenSleepDelay;
		}

		/// <summary>
		/// Can be called more than once. Destroying the root also removes the player, buttons and
		/// panel, and the sleep timeout is put back. HideInfoGroup checks disposed, which also
		/// stops a pending delayed hide from acting.
		/// </summary>
		public void Destroy() {
			if (disposed) {
				return;
			}

			if (closeButton) {
				closeButton.StopAllCoroutines();
			}
			CoroutineHandler.Stop(mainAction);
			CoroutineHandler.Stop(visibleInfoGroupAction);
			UnityEngine.Object.Destroy(rootRect.gameObject);
			RestoreSleepTimeout();
			disposed = true;
		}

		/// <summary>
		/// Has no effect before CreateInstallPanel has built the panel.
		/// </summary>
		private void TapOnVideo() {
			if (bottomPanelRect) {
				// Only a fully opaque group counts as shown, so a tap during a fade in either
				// direction starts showing the group.
				if (infoGroup.alpha == 1f) {
					HideInfoGroup();
				}
				else {
					ShowInfoGroup();
				}
			}
		}

		/// <summary>
		/// Takes the larger of half the negated video height delta and 17% of the canvas height.
		/// For example, a delta of -800 on a 1920-high canvas gives max(400, 326.4) = 400. Without
		/// a video view only the 17% applies.
		/// </summary>
		private float CalculateBottomPanelHeight() {
			if (rawView) {
				return Mathf.Max(rawView.rectTransform.sizeDelta.y * -0.5f, ServiceContainer.canvas.sizeDelta.y*0.17f);
			}
			return ServiceContainer.canvas.sizeDelta.y*0.17f;
		}

		/// <summary>
		/// Builds the bottom panel with icon, name, install button and store line, laid out by
		/// orientation. It then either starts the promo animation or schedules the panel to hide.
		/// </summary>
		public void CreateInstallPanel() {
			if (disposed) {
				return;
			}
			float panelSize = CalculateBottomPanelHeight();
			GameObject installPanel = CanvasConstructor.AddObject("InstallPanel", rootRect, out bottomPanelRect, new Vector4(0f, 0f, 1f, 0f), new Rect(0f, 0f, 0f, panelSize), 0.5f, 0f);
			// During video the whole panel counts as an ad click; in the promo phase only the
			// install button does.
			if (!staticMode) {
				installPanel.AddComponent<PointerClickHandler>().OnClick(clickAction);
			}
			infoGroup = installPanel.AddComponent<CanvasGroup>();
			
			if (isPortrait) {
				Vector2 canvas = ServiceContainer.canvas.sizeDelta;
				panelGridLayout                = installPanel.AddComponent<GridLayoutGroup>();
				panelGridLayout.childAlignment = TextAnchor.UpperCenter;
				panelGridLayout.cellSize       = new Vector2(canvas.x * 0.49f, panelSize - 75f);
				panelGridLayout.padding        = new RectOffset(0, 0, 65, 0);
				panelGridLayout.spacing        = new Vector2(0f, canvas.y * 0.018f);
			}
			RawImage panelColor = installPanel.AddComponent<RawImage>();
			panelColor.color = new Color32 (0,0,0,100);
			// Running left offset for the landscape text, grown past the icon and a gap.
			float width = 10f;
			if (cachedApp.icon) {
				GameObject icon = CanvasConstructor.AddObject("Icon", bottomPanelRect, new Vector4(0f, 0f, 0.5f, 1f), new Rect(width, 5f, 0f, -30f), isPortrait ? 0.5f : 0f, 0.5f);
				float iconSize = Math.Min(bottomPanelRect.sizeDelta.y - 30f, ServiceContainer.canvas.sizeDelta.x * .5f);
				width += iconSize;
				Image iconImage = icon.AddComponent<Image>();
				iconImage.preserveAspect = true;
				iconImage.sprite         = cachedApp.icon;
			}


			GameObject group = CanvasConstructor.AddObject("info", bottomPanelRect, out RectTransform infoRect, new Vector4(0f, 0f, 1f, 1f), Rect.zero, 0.5f, 0f);
			if (isPortrait) {
				VerticalLayoutGroup verticalLayout = group.AddComponent<VerticalLayoutGroup>();
				verticalLayout.padding = new RectOffset(0, 0, 0, 40);
			}
			if (!String.IsNullOrEmpty(cachedApp.name)) {
				width += 20f;
				Rect nameRectValue;
				if (isPortrait) {
					nameRectValue = new Rect(0f, 0f, 0f, 60f);
				}
				else {
					// For example, with a 183.6 panel on a 1080-high landscape canvas the icon is
					// min(153.6, canvas.x*0.5) = 153.6 wide, so width = 10+153.6+20 = 183.6 and
					// the name gets a size delta of -183.6-130-5 = -318.6.
					nameRectValue = new Rect(width, -10f, -width - btnSizeinstal - 5f, 60f);
				}

				Text name = CanvasConstructor.AddText(isPortrait ? bottomPanelRect : infoRect, new Vector4(0f, 1f, 1f, 1f), nameRectValue, 0f, 1f);
				nameRect = name.GetComponent<RectTransform>();
				if (isPortrait) {
					nameRect.gameObject.AddComponent<LayoutElement>().ignoreLayout = true;
					name.alignment                                                 = TextAnchor.MiddleCenter;
				}
				else {
					name.alignment = TextAnchor.UpperCenter;
				}
				
				name.color     = Color.white;
				name.text      = cachedApp.name;
				nameRect.gameObject.AddComponent<Outline>();
			}

			// In portrait the button scales with the panel, for example 400*0.43 = 172; in
			// landscape it is a fixed 130.
			float btnSize = isPortrait ? panelSize * .43f : btnSizeinstal;
			GameObject installObj = CanvasConstructor.AddObject("InstallBtn", isPortrait ? infoRect : bottomPanelRect, out installButtonRect, Vector4.one, new Rect(-btnSize * .5f - 5f, -20f, btnSize, btnSize), 0.5f, 0.5f);
			Image installButtonImage = installObj.AddComponent<Image>();
			installButtonImage.preserveAspect = true;
			installButtonImage.sprite = ViewResources.LoadInstallIcon();
			installObj.AddComponent<PointerClickHandler>().OnClick(clickAction);

			Rect marketInfoRectValue;
			if (isPortrait) {
				marketInfoRectValue = new Rect(0f, 10f, 0f, 30f);
			}
			else {
				marketInfoRectValue = new Rect(width, 10f, -width - btnSizeinstal - 5f, 30f);
			}
			
			GameObject marketInfo = CanvasConstructor.AddObject("MarketInfo", infoRect, out marketInfoRect, new Vector4(0f, 0f, 1f, 0f), marketInfoRectValue, 0f, 0f);
			if (isPortrait) {
				marketInfo.AddComponent<LayoutElement>().ignoreLayout = true;
			}
			HorizontalLayoutGroup marketInfoLayoutGroup = marketInfo.AddComponent<HorizontalLayoutGroup>();
			marketInfoLayoutGroup.childControlWidth     = false;
			marketInfoLayoutGroup.childForceExpandWidth = false;
			marketInfoLayoutGroup.childAlignment = TextAnchor.LowerCenter;
			
			Text priceText = CanvasConstructor.AddText(marketInfoRect,
			                                           new Vector4(0f, 0f, 0f, .4f),
			                                           new Rect(0f, 0f, 140f, 0f),
			                                           .5f,
			                                           .5f
			                                          );
			priceText.color     = Color.white;
			priceText.text      = "FREE";
			priceText.alignment = TextAnchor.LowerRight;

			string iconPath = string.Empty;
			switch (Utils.GetTargetPlatform()) {
				case RuntimePlatform.IPhonePlayer:
					iconPath = "HomeAds/appStore";
					break;
				case RuntimePlatform.Android:
					iconPath = "HomeAds/googleMarket";
					break;
				default: break;
			}
			if (!string.IsNullOrEmpty(iconPath)) {
				Sprite platformSprite = Resources.Load<Sprite>(iconPath);
				if (platformSprite) {
					GameObject marketIcon = CanvasConstructor.AddObject("MarketIcon", marketInfoRect, new Vector4(0f, 0f, 1f, 1f), new Rect(0f, 0f, 40f, 0f), 0.5f, 0.5f);
					Image      iconImage  = marketIcon.AddComponent<Image>();
					iconImage.preserveAspect = true;
					iconImage.sprite         = platformSprite;
					string      targetPlatformString = null;
					switch (Utils.GetTargetPlatform()) {
						case RuntimePlatform.IPhonePlayer:
							targetPlatformString = "App Store";
							break;
						case RuntimePlatform.Android:
							targetPlatformString = "Google Play";
							break;
						default: break;
					}
					if (!string.IsNullOrEmpty(targetPlatformString)) {
						Text storeName = CanvasConstructor.AddText(marketInfoRect, Vector4.zero, new Rect(0f, 0f, 150, 0f), 0.5f, 0.5f);
						storeName.color                = Color.white;
						storeName.text                 = targetPlatformString;
						storeName.resizeTextMaxSize = 23;
						storeName.alignment         = TextAnchor.LowerLeft;
					}
				}
			}

			// Moves the portrait install button to its centred spot at once. Landscape moves it
			// during the resize tweens.
			if (isPortrait) {
				installButtonRect.anchoredPosition = GetTargetInstallPos(true, panelSize);
			}
			
			// Static content goes straight to the promo. Video mode hides the panel after 3 s, and
			// a tap can bring it back.
			if (staticMode) {
				ShowPromoAnimation();
			}
			else {
				bottomPanelDelay = DelayedCallHandler.Invoke(this, HideInfoGroup, 3f, true, true);
			}
		}

		/// <summary>
		/// A zero countdown shows "X" rather than "0".
		/// </summary>
		private void UpdateTimer() {
			if (secondsLeft == 0) {
				closeTimer.text = "X";
			}
			else {
				closeTimer.text = secondsLeft.ToString();
			}
		}

		/// <summary>
		/// Flips the mute state of audio track 0 and shows the indicator only while sound is on.
		/// </summary>
		private void MuteToggle() {
			bool mute  = !handler.GetDirectAudioMute(0);
			handler.SetDirectAudioMute(0, mute);
			muteButtonIndicatorObj.SetActive(!mute);
		}


		/// <summary>
		/// Ignored until the countdown reaches -1. In the promo phase it closes the ad; during
		/// video it skips to the promo with no reward and restarts a one-second countdown, so a
		/// second press is needed to close.
		/// </summary>
		private void PressClose() {
			if ((secondsLeft > -1) || disposed) {
				return;
			}
			if (staticMode) {
				if (closedAction != null) {
					closedAction();
				}
			}
			else {
				// Cleared before OnVideoCompleted so skipping never fires the reward callback.
				onRewarded = null;
				OnVideoCompleted();
				secondsLeft = 1;
			}
		}

		/// <summary>
		/// Fades the promo image in, loading it from the cache the first time, then grows the panel
		/// on the next frame.
		/// </summary>
		public void ShowPromoAnimation() {
			// Cancels running fades and resizes so they do not fight this animation.
			closeButton.StopAllCoroutines();
			if (promoImage) {
				closeButton.StartCoroutine(DOAlpha(promoImage, 1f, openInterDuration));
				promoImage.raycastTarget = true;
			}
			else if (cachedApp.imageStatus == 200 && Texture2DUtils.TryLoad(cachedApp.GetImagePathOrNull(), out Texture2D texture, TextureFormat.RGBA32)) {
				GameObject targetPromoImage = promoRect.gameObject;
				promoImage        = targetPromoImage.AddComponent<Image>();
				promoImage.preserveAspect = true;
				// Created fully transparent so the fade starts from nothing.
				promoImage.color  = new Color(1f, 1f, 1f, 0f);
				int texWidth      = texture.width;
				int texHeight     = texture.height;
				promoImage.sprite = Sprite.Create(texture, new Rect(0f, 0f, texWidth, texHeight), new Vector2(0.5f, 0.5f));
				AspectRatioFitter fitter = targetPromoImage.AddComponent<AspectRatioFitter>();
				fitter.aspectRatio = (float)texWidth / (float)texHeight;
				fitter.aspectMode  = AspectRatioFitter.AspectMode.HeightControlsWidth;
				closeButton.StartCoroutine(DOAlpha(promoImage, 1f, openInterDuration));
			}
			// Deferred so a newly added fitter has a frame to size promoRect before
			// OpenInterAnimation reads its height.
			NextFrameCall.Add(OpenInterAnimation);
		}

		/// <summary>
		/// Picks the expanded panel height and the landscape restart-button spot, then animates the
		/// panel open.
		/// </summary>
		private void OpenInterAnimation() {
			bool   hasPromo    = promoImage && promoRect;
			Vector2 canvas      = ServiceContainer.canvas.sizeDelta;
			// The portrait panel fills what the promo leaves, using its negated height delta;
			// otherwise it takes 40% of the canvas height, for example 1080*0.4 = 432.
			float  installBtnY = isPortrait & hasPromo ? -promoRect.sizeDelta.y : canvas.y * 0.4f;
			if (!isPortrait && restartButtonRect) {
				// Centres the restart button between the promo and 30% of the canvas height. For
				// example, with no promo on a 1080-high canvas y = 324*0.5 = 162.
				float playBtnY = ((canvas.y * 0.3f) + (hasPromo ? promoRect.sizeDelta.y : 0f)) * .5f;
				restartButtonRect.anchoredPosition = new Vector2(0, playBtnY);
			}
			closeButton.StartCoroutine(DOSizeBottomPanel(true, installBtnY));
		}

		private IEnumerator DOSizeBottomPanel(bool visible, float height) {
			if (isPortrait) {
				return DOSizeBottomPanelPortrait(visible, height);
			}
			return DOSizeBottomPanelHorizontal(visible, height);
		}

		/// <summary>
		/// Resizes the portrait panel to the target height, first switching the name height and
		/// grid cells between their expanded and collapsed layouts.
		/// </summary>
		private IEnumerator DOSizeBottomPanelPortrait(bool visible, float height) {
			if (!bottomPanelRect) {
				yield break;
			}
			const float duration = openInterDuration;
			float       currSizePanel      = bottomPanelRect.sizeDelta.y;
			// Speed is distance over duration, so each resize lasts 0.7 s. For example, 326.4 to
			// 768 moves at 441.6/0.7 ≈ 630.9 per second.
			float multiplierPanelHeigh = (1f / duration) * Mathf.Abs(currSizePanel - height);
			Vector2 canvas = ServiceContainer.canvas.sizeDelta;


			if (visible) {
				float nameHeight = height * .16f;
				if (nameRect) {
					nameRect.sizeDelta = new Vector2(0f, nameHeight);
				}

				if (panelGridLayout) {
					panelGridLayout.padding = new RectOffset (0, 0, (int)nameHeight + 5, 0);
					panelGridLayout.cellSize     = new Vector2 (canvas.x - 10f, height*.42f - canvas.y*0.018f - 15f);
				}
			}
			else {
				
				if (nameRect) {
					nameRect.sizeDelta = new Vector2(0f, 60f);
				}

				// These values match the ones CreateInstallPanel first set, so collapsing restores
				// the starting layout.
				if (panelGridLayout) {
					panelGridLayout.cellSize = new Vector2(canvas.x*.49f, height-75f);
					panelGridLayout.padding = new RectOffset (0, 0, 65, 0);
				}
			}
			// One frame lets the layout changes apply before the height starts moving.
			yield return null;
			if (marketInfoRect) {
				marketInfoRect.sizeDelta = new Vector2(0f, marketInfoRect.sizeDelta.y);
			}
			// MoveTowards lands exactly on the target, so the exact comparison ends the loop.
			while (bottomPanelRect.sizeDelta.y != height) {
				float dt = Time.unscaledDeltaTime;

				currSizePanel              = Mathf.MoveTowards(currSizePanel, height, dt * multiplierPanelHeigh);
				bottomPanelRect.sizeDelta = new Vector2(0f, currSizePanel);
				
				yield return null;
			}
			// The restart button appears only after an expansion has finished.
			if (visible && restartButtonRect) {
				restartButtonRect.gameObject.SetActive(visible);
			}
		}

		/// <summary>
		/// Resizes the landscape panel while sliding the name and store text. Their left edge
		/// follows the panel height, capped at 55% of the canvas width, and their right gap moves
		/// between 130 and 10.
		/// </summary>
		private IEnumerator DOSizeBottomPanelHorizontal(bool visible, float height) {
			if (!bottomPanelRect) {
				yield break;
			}

			// The gap kept on the right moves from the 130 reserved for the install button to 10
			// when opening, and back when closing.
			float rightOffset = visible ? btnSizeinstal : 10f;
			float targetRightOffset = visible ? 10f : btnSizeinstal;
			float maxLeftOffset = ServiceContainer.canvas.sizeDelta.x * 0.55f;
			const float duration = openInterDuration;
			float       multiplierPanelHeigh = (1f / duration) * Mathf.Abs(bottomPanelRect.sizeDelta.y - height);
			float currPanelSize = bottomPanelRect.sizeDelta.y;
			// The install button moves alongside the panel, toward its shown or hidden spot.
			closeButton.StartCoroutine(DOMoveInstallButton(visible, height));
			while (bottomPanelRect.sizeDelta.y != height) {
				float dt = Time.unscaledDeltaTime;

				currPanelSize       = Mathf.MoveTowards(currPanelSize, height, dt * multiplierPanelHeigh);
				bottomPanelRect.sizeDelta = new Vector2(0f, currPanelSize);

				// The left edge follows the growing icon, which scales with the panel height,
				// minus a 10 margin.
				float leftOffset = Mathf.Min(maxLeftOffset, currPanelSize);
				rightOffset              = Mathf.MoveTowards(rightOffset, targetRightOffset, dt * multiplierPanelHeigh);
				leftOffset -= 10f;
				if(marketInfoRect) {
					marketInfoRect.anchoredPosition = new Vector2(leftOffset, 10f);
					marketInfoRect.sizeDelta       = new Vector2(-leftOffset - rightOffset, marketInfoRect.sizeDelta.y);
				}

				if(nameRect) {
					nameRect.anchoredPosition      = new Vector2(leftOffset, -10f);
					nameRect.sizeDelta             = new Vector2(-leftOffset - rightOffset, nameRect.sizeDelta.y);
				}

				yield return null;
			}
			if (visible && restartButtonRect) {
				restartButtonRect.gameObject.SetActive(visible);
			}
		}

		/// <summary>
		/// Returns the install button's target position. Portrait and opening place it right of
		/// centre; landscape closing puts it back top-right.
		/// </summary>
		private Vector2 GetTargetInstallPos(bool enable, float panelHeight) {
			float offset = Math.Min(panelHeight-10f, ServiceContainer.canvas.sizeDelta.x * 0.55f);
			Vector2 installButtonPos;
			// The world position is saved and restored around the anchor change, so the button
			// does not jump and its anchored position becomes the start of the tween.
			Vector3 currInstallPos = installButtonRect.position;
			if (enable || isPortrait) {
				installButtonRect.anchorMin = new Vector2(.5f, .5f);
				installButtonRect.anchorMax = new Vector2(.5f, .5f);
				installButtonPos            = new Vector2(offset * .5f, -15f);
			}
			else {
				installButtonRect.anchorMin = Vector2.one;
				installButtonRect.anchorMax = Vector2.one;
				installButtonPos           = new Vector2(-70f, -20f);
			}
			installButtonRect.position = currInstallPos;
			return installButtonPos;
				
		}

		/// <summary>
		/// Moves the install button to its target over 0.7 s.
		/// </summary>
		private IEnumerator DOMoveInstallButton(bool enable, float panelHeight) {
			Vector2 targetBtnPos = GetTargetInstallPos(enable, panelHeight);
			// Waits a frame so the re-anchored position has been applied before the tween reads
			// it.
			yield return null;
			Vector2 tempPos  = installButtonRect.anchoredPosition;
			float   multiplierPositionBtn = (1f / openInterDuration) * Vector2.Distance(tempPos, targetBtnPos);
			while (tempPos != targetBtnPos) {
				float dt = Time.unscaledDeltaTime;

				tempPos = Vector2.MoveTowards(tempPos, targetBtnPos, dt * multiplierPositionBtn);
				installButtonRect.anchoredPosition = tempPos;
				yield return null;
			}
		}

		/// <summary>
		/// Linearly moves the image alpha to the target over the duration. If the alpha is already
		/// there, it finishes at once.
		/// </summary>
		private IEnumerator DOAlpha(Image target, float alpha, float duration) {
			Color currColor         = target.color;
			float multiplier        = (1f / duration) * Math.Abs(currColor.a - alpha);
			while (currColor.a != alpha) {
				currColor.a     = Mathf.MoveTowards(currColor.a, alpha, Time.unscaledDeltaTime * multiplier);
				target.color = currColor;
				yield return null;
			}
		}

		/// <summary>
		/// While counting down, each step waits one real second. Once secondsLeft is below zero it
		/// steps every frame so the progress bar moves smoothly.
		/// </summary>
		object IEnumerator.Current {
			get {
				if(secondsLeft < 0)
					return null;
				return new WaitForSecondsRealtime(1f);
			}
		}

		/// <summary>
		/// Never ends by itself; it keeps running until Destroy sets disposed.
		/// </summary>
		bool IEnumerator.MoveNext() {
			if (disposed) {
				return false;
			}
			if (!staticMode) {
				// Fraction of the clip played. For example, 5 s into a 300-frame 30 fps clip gives
				// 150/300 = 0.5, half the width.
				float timePercent = (float)handler.time * handler.frameRate / (float)handler.frameCount;
				progressRect.anchorMax = new Vector2(timePercent, 0f);
			}
			// Zero is shown as "X", enables the close button and drops to -1, which leaves both
			// branches for good.
			if (secondsLeft == 0) {
				UpdateTimer();
				closeButton.enabled = true;
				secondsLeft--;
			}
			else if (secondsLeft > 0) {
				UpdateTimer();
				closeButton.enabled = false;
				secondsLeft--;
			}
			return true;
		}

		/// <summary>
		/// Cancels any running fade and pending hide, then fades the panel in and re-enables its
		/// taps. During video it re-arms a 5-second auto-hide.
		/// </summary>
		public void ShowInfoGroup() {
			CoroutineHandler.Stop(visibleInfoGroupAction);
			CoroutineHandler.Stop(bottomPanelDelay);
			if (infoGroup) {
				infoGroup.blocksRaycasts = true;
				visibleInfoGroupAction = CoroutineHandler.Start(Utils.FadeAction(infoGroup, 1f, 0.5f, null, false), false);
				if (!staticMode) {
					bottomPanelDelay = DelayedCallHandler.Invoke(this, HideInfoGroup, 5f, true, true);
				}
			}
		}

		/// <summary>
		/// Does nothing in the promo phase, so the panel stays visible there.
		/// </summary>
		public void HideInfoGroup() {
			if (disposed || staticMode) {
				return;
			}
			CoroutineHandler.Stop(visibleInfoGroupAction);
			CoroutineHandler.Stop(bottomPanelDelay);
			// Taps stop at once so a fading panel does not catch install clicks.
			infoGroup.blocksRaycasts = false;
			visibleInfoGroupAction = CoroutineHandler.Start(Utils.FadeAction(infoGroup, 0f, 1f, null, false), false);
		}

		public void Reset() {
		}
	}
}
