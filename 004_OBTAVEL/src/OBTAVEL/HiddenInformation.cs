/*
 * Adds a hidden panel that opens after a burst of clicks on the object carrying HiddenInformation.
 * The click swaps the current scene for an empty one and asks for a numeric code through
 * AccessWindow, a step skipped in the editor; a match builds HiddenWindow. HiddenWindow shows
 * build, analytics, rating and notification details, and offers controls for ads, a test push,
 * music, debug flags, progress unlock and product purchase state. Its lower part holds one
 * MediationView per ad type, listing each mediation status; the arrow buttons page through them,
 * and a 5-second poll and ad events keep them current. The name of the scene that was open travels
 * from ShowAccessWindow through AccessWindow's callback into HiddenWindow, and both windows switch
 * back to it when left.
 */
using OBTAVEL.ADS;
using OBTAVEL.ADS.Core;
using OBTAVEL.IAP;
using OBTAVEL.SceneManagement;
using OBTAVEL.Audio;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace OBTAVEL
{
    [DisallowMultipleComponent, AddComponentMenu("Miscellaneous/Hidden Information", 1000)]
    public class HiddenInformation : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Used both as the name of the empty scene created before the panel opens and as the name
        /// of HiddenWindow's canvas.
        /// </summary>
        private const string sceneName = "HiddenInfo";
        private const string passValue = "1606";
        /// <summary>
        /// Compared with '&gt;' in OnPointerClick, so the panel opens on click number eight, not
        /// seven.
        /// </summary>
        private const int required_clicks = 7;
        [Header("Information will be show after 7 pointer clicks. Password: 1606")]
        public bool active = true;
        /// <summary>
        /// Clicks counted since the current 8-second window started; reset by the delayed
        /// ClearCountClicks call or when the panel opens.
        /// </summary>
        private int clicksInRow;
        /// <summary>
        /// Handle of the pending reset call, kept so it can be stopped when the panel opens.
        /// </summary>
        private Coroutine clearClicks;

        /// <summary>
        /// Unity calls OnMouseDown for clicks on a collider, so world objects feed the same counter
        /// as UI elements that receive pointer clicks through the event system.
        /// </summary>
        public void OnMouseDown()
        {
            OnPointerClick();
        }

        /// <summary>
        /// Trace: clicks one to seven only raise the count; the eighth makes it 8 &gt; 7, stops the
        /// timer, resets the count and opens the access window. If 8 seconds pass first, the count
        /// drops to 0 and the next click starts a fresh window.
        /// </summary>
        public void OnPointerClick(PointerEventData data = null)
        {
            if (!active) return;
            // Only the first click of a run starts the timer, so every click must land within 8
            // seconds of that first one.
            if (clicksInRow == 0) //Start count
                clearClicks = DelayedCallHandler.Invoke(this, ClearCountClicks, 8f);
            clicksInRow++;
            if (clicksInRow > required_clicks)
            {
                // Stopped so the pending reset cannot fire later against a counter that has
                // already been cleared.
                CoroutineHandler.Stop(clearClicks);
                clicksInRow = 0;
                ShowAccessWindow();
            }
        }

        /// <summary>
        /// Static so it can be called without a HiddenInformation instance. The order matters: the
        /// empty scene is created first, so a scene is still loaded once the current one is
        /// unloaded.
        /// </summary>
        public static void ShowAccessWindow()
        {
            SceneManager.CreateScene(sceneName);
            ServiceFade.FadeScreen(1, 0);
            ServiceFade.ShowLoadingUI();
            // The name is captured before unloading, because it is the only record of where Cancel
            // or Close should return.
            string current_name = SceneLoaderBase.GetCurrentSceneName();
            SceneManager.UnloadScene(current_name);
            // In the editor the code check is skipped and the panel is built straight away.
            if (Application.isEditor)
            {
                ShowWindow(current_name);
                return;
            }
            // ShowWindow is passed as the success callback, and it receives current_name back once
            // the right code is entered.
            new AccessWindow(passValue, ShowWindow, current_name);
            // Both banner kinds are hidden behind the code window; either lifecycle may be null
            // and is then skipped.
            SmallBannerAdLifecycle banner = global::ManagerGoogle.small_banner_lifecycle;
            banner?.OverrideSettings(false, ADS.AdPosition.HIDE, default);
            NativeBannerAdLifecycle native_banner = global::ManagerGoogle.native_banner_lifecycle;
            native_banner?.OverrideSettings(false, ADS.AdPosition.HIDE, default);
            ServiceFade.HideLoadingUI();
            ServiceFade.FadeScreen(0, 0.5f);
        }

        /// <summary>
        /// Builds the panel for the given return scene and hides both banner kinds again, this time
        /// passing null instead of false as the first setting.
        /// </summary>
        public static void ShowWindow(string backToSceneName)
        {
            new HiddenWindow(backToSceneName);
            SmallBannerAdLifecycle banner = global::ManagerGoogle.small_banner_lifecycle;
            banner?.OverrideSettings(null, ADS.AdPosition.HIDE, default);
            NativeBannerAdLifecycle native_banner = global::ManagerGoogle.native_banner_lifecycle;
            native_banner?.OverrideSettings(null, ADS.AdPosition.HIDE, default);
            ServiceFade.FadeScreen(0, 0.5f);
        }

        /// <summary>
        /// Delayed callback started on the first click of a run; it clears the count so slow clicks
        /// never add up.
        /// </summary>
        private void ClearCountClicks()
        {
            clicksInRow = 0;
        }

        /// <summary>
        /// Full-screen code prompt with an integer-only field, an Enter button and a Cancel button.
        /// It calls OnSuccses with backToSceneName when the entered text matches targetValue
        /// exactly.
        /// </summary>
        public class AccessWindow : CanvasConstructor
        {
            public readonly InputField passwordInput;
            public readonly string targetValue;
            /// <summary>
            /// When true, the prompt's canvas is removed before the success callback runs.
            /// </summary>
            public bool destroyWindowOnSuccses;
            public string backToSceneName;

            /// <summary>
            /// Receives backToSceneName; with no subscribers, no input is ever accepted.
            /// </summary>
            public event Action<string> OnSuccses;

            /// <summary>
            /// The base class gets the overlay canvas built by CreateCanvas, and then the input
            /// field and buttons are laid out vertically with 50 px padding and 10 px spacing.
            /// </summary>
            public AccessWindow(string password, Action<string> OnSuccses, string backToSceneName, bool destroyWindowOnSuccses = true) : base("AccessWindow", CreateCanvas())
            {
                this.OnSuccses = OnSuccses;
                this.backToSceneName = backToSceneName;
                targetValue = password;
                this.destroyWindowOnSuccses = destroyWindowOnSuccses;
                Image objectImage = baseObject.AddComponent<Image>();
                objectImage.color = new Color32(200, 127, 127, 255);
                VerticalLayoutGroup lay = baseTran.gameObject.AddComponent<VerticalLayoutGroup>();
                lay.padding = new RectOffset(50, 50, 50, 50);
                lay.spacing = 10;
                passwordInput = AddInputField(baseTran);
                // The content type and validation together limit input to integer characters, so
                // the code is compared as a digit string.
                passwordInput.contentType = InputField.ContentType.IntegerNumber;
                passwordInput.characterValidation = InputField.CharacterValidation.Integer;
                // The check runs when editing ends as well as from the Enter button; a wrong value
                // does nothing and leaves the prompt open.
                passwordInput.onEndEdit.AddListener(CheckValidPassword);
                AddButton(baseTran, "Enter", CheckValidPassword);
                // Cancel leaves without the code and goes back to the scene that was open before.
                AddButton(baseTran, "Cancel", LoadFirstScene);
            }

            /// <summary>
            /// Lower sortingOrder values draw beneath overlay canvases with higher values, so -500
            /// keeps this prompt under the game's other overlay canvases.
            /// </summary>
            private static RectTransform CreateCanvas()
            {
                Canvas cont = CreateCanvas("AccessWindow", RenderMode.ScreenSpaceOverlay, out RectTransform tran);
                cont.sortingOrder = -500;
                return tran;
            }

            private void CheckValidPassword()
            {
                CheckValidPassword(passwordInput.text);
            }

            /// <summary>
            /// Exact, case-sensitive string comparison; leading zeros or extra characters do not
            /// match.
            /// </summary>
            private void CheckValidPassword(string content)
            {
                if (OnSuccses != null && content == targetValue)
                {
                    // Destroying first means the callback builds its window after the prompt is
                    // gone.
                    if (destroyWindowOnSuccses)
                        DestroyWindow();
                    OnSuccses(backToSceneName);
                }
            }

            /// <summary>
            /// Destroys the GameObject of baseTran's parent, which removes baseTran and everything
            /// under it.
            /// </summary>
            public void DestroyWindow()
            {
                Destroy(baseTran.parent.gameObject);
            }

            /// <summary>
            /// Resets the interstitial timer, then switches back to the saved scene.
            /// </summary>
            public void LoadFirstScene()
            {
                global::ManagerGoogle.ResetLastInterstitialTime();
                SceneLoaderBase.SwitchToScene(backToSceneName);
            }
        }

        /// <summary>
        /// Debug panel built over several frames by CreateGUI. Sections are stacked by hand inside
        /// mainContentTran at growing negative Y offsets, and the mediation rows start at
        /// mediationPosition.
        /// </summary>
        public class HiddenWindow : CanvasConstructor
        {
            /// <summary>
            /// Content rect for all sections; its height is raised to cover the lowest mediation
            /// row.
            /// </summary>
            private RectTransform mainContentTran;
            /// <summary>
            /// Y offset where mediation rows begin, fixed once the header row is placed.
            /// </summary>
            private float mediationPosition;
            public Toggle debugToggle;
            public Toggle bannerDownToggle;
            public Text adsEnabledInfo;
            private Text lastInterstitialInfo;
            private Text lastRewardedInfo;
            public string backToSceneName;
            private Text adsHeaderType;
            /// <summary>
            /// (AdType)255 is used as "no type selected", both here and in every check against it
            /// below.
            /// </summary>
            private AdType lastAdsType = (AdType)255;
            /// <summary>
            /// One view per ad type that reported statuses; only the view for lastAdsType is active
            /// at a time.
            /// </summary>
            private Dictionary<AdType, MediationView> mediationViews = new Dictionary<AdType, MediationView>();

            /// <summary>
            /// GUI building is handed to a coroutine, so the constructor returns before the widgets
            /// exist.
            /// </summary>
            public HiddenWindow(string backToSceneName) : base("HiddenInfo", CreateCanvas())
            {
                this.backToSceneName = backToSceneName;
                CoroutineHandler.Start(CreateGUI());
            }

            /// <summary>
            /// Uses the same low sorting order as the access prompt.
            /// </summary>
            private static RectTransform CreateCanvas()
            {
                Canvas cont = CreateCanvas(sceneName, RenderMode.ScreenSpaceOverlay, out RectTransform tran);
                cont.sortingOrder = -500;
                return tran;
            }

            /// <summary>
            /// Builds the panel in stages separated by yield return null, so the work spreads over
            /// several frames. contentHeight tracks the next free Y offset.
            /// </summary>
            private IEnumerator CreateGUI()
            {
                Image background = baseObject.AddComponent<Image>();
                background.color = new Color(0, 0.208f, 0.208f);
                float contentHeight = 5;
                mainContentTran = AddRectView(baseTran, 1000, out RectTransform mainContentViewRect);
                // The view stretches from 17% of the height to the top, leaving a bottom strip for
                // the banner; MoveBannerTopBot swaps this strip to the top.
                mainContentViewRect.anchorMin = new Vector2(0, 0.17f);
                mainContentViewRect.anchorMax = Vector2.one;
                mainContentViewRect.sizeDelta = Vector2.zero;
                Text mainInfoText = AddText(mainContentTran, Vector2.up, Vector2.one);
                mainInfoText.alignment = TextAnchor.UpperCenter;
                mainInfoText.color = Color.white;
                mainInfoText.resizeTextMaxSize = 30;
                mainInfoText.rectTransform.pivot = new Vector2(0.5f, 1);
                mainInfoText.rectTransform.anchoredPosition = new Vector2(0, -contentHeight);

                mainInfoText.gameObject.AddComponent<Outline>();
                StringBuilder infoBuilder = new StringBuilder();
                infoBuilder.Append("Game v: <b>").Append(Application.version).Append("</b>");
                infoBuilder.AppendLine().Append(ConstSettings.GetApplicationAlias());
                infoBuilder.Append("\nUnity v: <b>").Append(Application.unityVersion).Append("</b>");
                infoBuilder.Append(" Prototype v: <b>").Append("5.2.8").Append("</b>");
                infoBuilder.Append("\nGoogle Analytics ID: <b>").Append(OBTAVELSettings.settings.analytics_id).Append("</b>");
                // The rating object is disposed when the block ends.
                using (PopularNotify.PopularityRating rating = PopularNotify.PopularityRating.Builder())
                {
                    int pos = rating.GetLastRatingPosition();
                    infoBuilder.Append("\nRating:<b>");
                    // Only positions 1 to 7 are printed; anything outside, including 0 or negative
                    // values, shows "Not popular".
                    if (pos < 1 || pos > 7) infoBuilder.Append("Not popular");
                    else infoBuilder.Append(pos);
                    infoBuilder.Append("</b>");
                }
                infoBuilder.AppendLine();
                // The native string may contain newlines, and those also count in the height
                // computed below.
                infoBuilder.Append(NativeNotifications.CallNative<string>("getAllSavedNotificationsString"));
                mainInfoText.text = infoBuilder.ToString();
                // Each '\n'-separated line gets 30 px; for example, 6 lines give 5 + 180 = 185.
                contentHeight += mainInfoText.text.Split('\n').Length * 30;
                mainInfoText.rectTransform.sizeDelta = new Vector2(0, contentHeight);
                yield return null;
                RectTransform secondContentTran = AddVertical(mainContentTran);
                secondContentTran.pivot = Vector2.up;
                // The button area has a fixed 400 px height, added to contentHeight after it is
                // filled.
                secondContentTran.sizeDelta = new Vector2(0, 400);
                secondContentTran.anchorMin = Vector2.up;
                secondContentTran.anchorMax = Vector2.one;
                secondContentTran.anchoredPosition = new Vector2(0, -contentHeight);
                RectTransform first_container = AddHorizontal(secondContentTran);
                AddButton(first_container, "Rate app", OnRateMe);
                AddButton(first_container, "Test Push", CallNotification);
                AddButton(first_container, "Close", CloseWindow);
                RectTransform second_container = AddHorizontal(secondContentTran);
                // Each configured product gets a toggle labelled with its SKU and set from its
                // purchase state; ToggleIAPProduct later reads that label back.
                foreach (var val in OBTAVELSettings.settings.products_SKU)
                {
                    string sku = val.product;
                    AddToggle(second_container, sku, BillingManagerBase.IsProductPurchased(sku), ToggleIAPProduct);
                }
                RectTransform third_container = AddHorizontal(secondContentTran);
                AddToggle(third_container, "Enable Music", !AudioController.GetGroup(StreamGroup.MUSIC).IsMuted(), ToggleMusic);
                debugToggle = AddToggle(third_container, "Debug Ads", OBTAVELSettings.settings.ads_manager_debug, ToggleAdsDebug);
                AddToggle(third_container, "Unlock progress", OBTAVELSettings.isUnlockedProgress, OnUnlockProgress);
                RectTransform fourth_container = AddHorizontal(secondContentTran);
                AddButton(fourth_container, "Interstitial", OnShowInterstitial);
                AddButton(fourth_container, "Rewarded", OnShowRewarded);
                AddToggle(fourth_container, "Small Banner", true, OnToggledBanner);
                RectTransform fifth_container = AddHorizontal(secondContentTran);
                // On means the banner is at the bottom; the Left, Center and Right buttons read
                // this toggle to pick top or bottom positions.
                bannerDownToggle = AddToggle(fifth_container, "Bot|Top", true, MoveBannerTopBot);
                AddButton(fifth_container, "Left", MoveBannerLeft);
                AddButton(fifth_container, "Center", MoveBannerCenter);
                AddButton(fifth_container, "Right", MoveBannerRight);
                contentHeight += 400;
                yield return null;
                // Two 32 px info rows follow; the first holds the ADS indicator in its left
                // quarter and the last interstitial info in the rest.
                AddObject("Last Ad Info", mainContentTran, out RectTransform additional, new Vector4(0, 1, 1, 1), new Rect(0, -contentHeight, 0, 32), 0.5f, 1);
                adsEnabledInfo = AddText(additional, Vector2.zero, new Vector2(0.25f, 1));
                adsEnabledInfo.color = Color.white;
                SetEnableADSIndicator(global::ManagerGoogle.IsAdmobEnabled());
                lastInterstitialInfo = AddText(additional, new Vector2(0.25f, 0), Vector2.one);
                lastInterstitialInfo.color = Color.white;
                lastInterstitialInfo.alignment = TextAnchor.MiddleLeft;
                UpdateLastInterInfo();
                contentHeight += 32;
                AddObject("Last rewarded Info", mainContentTran, out additional, new Vector4(0, 1, 1, 1), new Rect(0, -contentHeight, 0, 32), 0.5f, 1);
                lastRewardedInfo = AddText(additional, new Vector2(0.25f, 0), Vector2.one);
                lastRewardedInfo.color = Color.white;
                lastRewardedInfo.alignment = TextAnchor.MiddleLeft;
                // Called with an empty result just to fill the row's initial text.
                OnRewardedrResult(string.Empty);
                contentHeight += 32;
                yield return null;
                AddObject("AdsHeader", mainContentTran, out additional, new Vector4(0, 1, 1, 1), new Rect(0, -contentHeight, 0, 50), 0.5f, 1);
                // With stretched anchors, a sizeDelta of -6 makes each button 6 px smaller than
                // its anchor area, leaving a gap between buttons.
                Vector2 buttonSize = new Vector2(-6, -6);
                Button leftBtn = AddButton(additional, "<", OnSwapAdsLeft);
                RectTransform leftBtnTran = leftBtn.GetComponent<RectTransform>();
                leftBtnTran.anchorMin = Vector2.zero;
                leftBtnTran.anchorMax = new Vector2(0.15f, 1);
                leftBtnTran.sizeDelta = buttonSize;
                adsHeaderType = AddText(additional, new Vector4(0.3f, 0, 0.7f, 1), Rect.zero, 0.5f, 0.5f);
                adsHeaderType.color = Color.white;
                adsHeaderType.gameObject.AddComponent<Outline>();
                Button toggleBtn = AddButton(additional, "Toggle All", OnToggleAllAds);
                RectTransform toggleBtnTran = toggleBtn.GetComponent<RectTransform>();
                toggleBtnTran.anchorMin = new Vector2(0.7f, 0);
                toggleBtnTran.anchorMax = new Vector2(0.85f, 1);
                toggleBtnTran.sizeDelta = buttonSize;
                Button rightBtn = AddButton(additional, ">", OnSwapAdsRight);
                RectTransform rightBtnTran = rightBtn.GetComponent<RectTransform>();
                rightBtnTran.anchorMin = new Vector2(0.85f, 0);
                rightBtnTran.anchorMax = new Vector2(1, 1);
                rightBtnTran.sizeDelta = buttonSize;
                contentHeight += 50;
                // Example: with 185 after the text, adding 400, 32, 32 and 50 places mediation
                // rows from 699.
                mediationPosition = contentHeight;
                CreateAllMediation();
                // The status refresh is scheduled to repeat, with 5 seconds passed as its timing.
                DelayedCallHandler.InvokeRepeating(this, UpdateAdStatus, 5f, false);
                // Subscribing last means event handlers only run once every text field they write
                // has been created.
                SubscribeEvents();
            }

            /// <summary>
            /// Rebuilds every type when none is selected; otherwise it rebuilds only the selected
            /// type.
            /// </summary>
            private void OnRecreateMediationView()
            {
                if (lastAdsType == (AdType)255)
                {
                    CreateAllMediation();
                    return;
                }
                CreateMediationView(lastAdsType);
            }

            /// <summary>
            /// Rebuilds one type's view from the manager's current status array. If the type now
            /// has no statuses, its view is dropped and the selection moves to another remaining
            /// type or to none.
            /// </summary>
            private void CreateMediationView(AdType type)
            {
                MediationView oldView;
                // The old container is destroyed before the new one is made, so rows are never
                // duplicated.
                if (mediationViews.TryGetValue(type, out oldView))
                    Destroy(oldView.container);
                IAdStatus[] status = OBTAVEL.ADS.AdsInterop.manager.GetStatus(type);
                if (status == null || status.Length == 0)
                {
                    mediationViews.Remove(type);
                    // With no views left, the header shows "Empty Mediation" and the buttons that
                    // need a selection do nothing.
                    if (mediationViews.Count == 0)
                    {
                        lastAdsType = (AdType)255;
                        UpdateAdsHeaderLabel();
                    }
                    else if (lastAdsType == type)
                    {
                        // The removed type is already out of the dictionary, so the loop never
                        // matches it and ends with previous holding the last key enumerated, which
                        // then becomes selected.
                        AdType previous = (AdType)255;
                        AdType removed = lastAdsType;
                        foreach (AdType key in mediationViews.Keys)
                        {
                            if (key == removed && previous != (AdType)255)
                            {
                                lastAdsType = previous;
                                break;
                            }
                            previous = key;
                        }
                        if (lastAdsType == removed)
                            lastAdsType = previous;
                        mediationViews[lastAdsType].container.SetActive(true);
                        UpdateAdsHeaderLabel();
                    }
                    return;
                }
                MediationView view = new MediationView(type, mainContentTran);
                // CreateView returns the Y offset just below its last row.
                float height = view.CreateView(mediationPosition, status);
                // The content height only grows here, so removing rows never shrinks it.
                if (mainContentTran.sizeDelta.y < height)
                    mainContentTran.sizeDelta = new Vector2(0, height);
                mediationViews[type] = view;
                // A new view is visible only if it becomes or stays the selection; otherwise it
                // starts hidden.
                if (lastAdsType == (AdType)255)
                    lastAdsType = type;
                else if (lastAdsType != type)
                    view.container.SetActive(false);
                UpdateAdsHeaderLabel();
            }

            /// <summary>
            /// Rebuilds views for every AdType value in enum order. The first type with statuses
            /// becomes selected and the others start hidden.
            /// </summary>
            private void CreateAllMediation()
            {
                lastAdsType = (AdType)255;
                // No manager means nothing to list; the dictionary is cleared and the header shows
                // "Empty Mediation".
                if (OBTAVEL.ADS.AdsInterop.manager == null)
                {
                    mediationViews.Clear();
                    UpdateAdsHeaderLabel();
                    return;
                }
                float height = mediationPosition;
                foreach (AdType type in Enum.GetValues(typeof(AdType)))
                {
                    IAdStatus[] status = OBTAVEL.ADS.AdsInterop.manager.GetStatus(type);
                    if (status == null || status.Length == 0)
                        continue;
                    MediationView view = new MediationView(type, mainContentTran);
                    // Every view starts at mediationPosition and they overlap, so the tallest one
                    // sets the content height.
                    height = Math.Max(height, view.CreateView(mediationPosition, status));
                    mediationViews[type] = view;
                    if (lastAdsType == (AdType)255)
                        lastAdsType = type;
                    else
                        view.container.SetActive(false);
                }
                UpdateAdsHeaderLabel();
                // Set after the loop from the largest bottom found, or mediationPosition when no
                // type had statuses.
                mainContentTran.sizeDelta = new Vector2(0, height);
            }

            /// <summary>
            /// Flips ignore mode for every non-null status in the selected type.
            /// </summary>
            private void OnToggleAllAds()
            {
                if (lastAdsType != (AdType)255)
                    mediationViews[lastAdsType].ToggleAll();
            }

            /// <summary>
            /// Hides the current view and shows the next key in the dictionary's enumeration order.
            /// After the last key it wraps to the first, because found is set on the final pass and
            /// no later key replaces lastAdsType.
            /// </summary>
            private void OnSwapAdsRight()
            {
                if (lastAdsType == (AdType)255) return;
                mediationViews[lastAdsType].container.SetActive(false);
                AdType found = (AdType)255;
                AdType first = (AdType)255;
                foreach (AdType key in mediationViews.Keys)
                {
                    if (first == (AdType)255)
                        first = key;
                    if (found != (AdType)255)
                    {
                        lastAdsType = key;
                        break;
                    }
                    if (key == lastAdsType)
                        found = key;
                }
                // Still equal only when no later key existed, which is the wrap-around case.
                if (found == lastAdsType)
                    lastAdsType = first;
                mediationViews[lastAdsType].container.SetActive(true);
                UpdateAdsHeaderLabel();
            }

            /// <summary>
            /// Mirror of OnSwapAdsRight: shows the key enumerated just before the current one. From
            /// the first key, the loop runs to the end, and previous, now the last key, is chosen.
            /// </summary>
            private void OnSwapAdsLeft()
            {
                if (lastAdsType == (AdType)255) return;
                mediationViews[lastAdsType].container.SetActive(false);
                AdType previous = (AdType)255;
                AdType current = lastAdsType;
                foreach (AdType key in mediationViews.Keys)
                {
                    if (key == current && previous != (AdType)255)
                    {
                        lastAdsType = previous;
                        break;
                    }
                    previous = key;
                }
                // Unchanged only when the current key came first or was alone; previous then holds
                // the last key, so a single view simply stays shown.
                if (lastAdsType == current)
                    lastAdsType = previous;
                mediationViews[lastAdsType].container.SetActive(true);
                UpdateAdsHeaderLabel();
            }

            /// <summary>
            /// Shows the selected type, for example "Rewarded Ad", or "Empty Mediation" when
            /// nothing is selected.
            /// </summary>
            private void UpdateAdsHeaderLabel()
            {
                if (lastAdsType == (AdType)255)
                    adsHeaderType.text = "Empty Mediation";
                else
                    adsHeaderType.text = mediationViews[lastAdsType].type.ToString() + " Ad";
            }

            /// <summary>
            /// Static events hold on to this window's handlers until UnsubscribeEvents runs.
            /// </summary>
            private void SubscribeEvents()
            {
                AdEventsListener.OnAdEvent += OnAdStatusChanged;
                global::ManagerGoogle.OnAdsEnabled += SetEnableADSIndicator;
            }

            private void UnsubscribeEvents()
            {
                AdEventsListener.OnAdEvent -= OnAdStatusChanged;
                global::ManagerGoogle.OnAdsEnabled -= SetEnableADSIndicator;
            }

            /// <summary>
            /// Handlers are removed before leaving, so the static events stop calling into a window
            /// that is about to be destroyed.
            /// </summary>
            private void CloseWindow()
            {
                UnsubscribeEvents();
                global::ManagerGoogle.ResetLastInterstitialTime();
                SceneLoaderBase.SwitchToScene(backToSceneName);
            }

            /// <summary>
            /// The toggle means enabled, so the music group is muted when it is off.
            /// </summary>
            private void ToggleMusic(ChangeToggle toggle, bool isEnabled)
            {
                AudioController.GetGroup(StreamGroup.MUSIC).Mute(!isEnabled);
            }

            /// <summary>
            /// Schedules a test notification for 10 seconds later, then quits so the push arrives
            /// while the app is closed.
            /// </summary>
            private static void CallNotification()
            {
                new NativeNotifications.Builder("Test Title", "Test message")
                    .DelaySeconds(10)
                    .OpenIntent("NotificationPushAds")
                    .StyleType((int)OBTAVELSettings.settings.popul_notify_style)
                    .Background(OBTAVELSettings.settings.popul_notify_background_res)
                    .Build();
                Application.Quit();
            }

            /// <summary>
            /// Opens the market page URL provided by ConstSettings.
            /// </summary>
            private static void OnRateMe()
            {
                Application.OpenURL(ConstSettings.GetApplicationMarketURL());
            }

            /// <summary>
            /// Writes the toggle state straight into the global unlock flag.
            /// </summary>
            private void OnUnlockProgress(ChangeToggle toggle, bool enabled)
            {
                OBTAVELSettings.isUnlockedProgress = enabled;
            }

            /// <summary>
            /// Shows for example "ADS: True"; also called whenever ManagerGoogle raises
            /// OnAdsEnabled.
            /// </summary>
            private void SetEnableADSIndicator(bool enabled)
            {
                adsEnabledInfo.text = "ADS: " + enabled.ToString();
            }

            /// <summary>
            /// On shows the small banner and off hides it; the boolean arguments are passed through
            /// to ManagerGoogle.
            /// </summary>
            private static void OnToggledBanner(ChangeToggle toggle, bool isEnabled)
            {
                if (isEnabled)
                    global::ManagerGoogle.ShowSmallBanner(false);
                else
                    global::ManagerGoogle.HideSmallBanner(true);
            }

            /// <summary>
            /// The panel is hidden only when the ad actually starts, and ShowPanelAgain brings it
            /// back when the ad closes.
            /// </summary>
            private void OnShowRewarded()
            {
                if (global::ManagerGoogle.TryShowRewardedVideoAd(OnRewardedSuccses, OnRewardedFail, false))
                {
                    global::ManagerGoogle.OnRewardedClosed += ShowPanelAgain;
                    baseObject.SetActive(false);
                }
            }

            /// <summary>
            /// Both debug flags follow the toggle, and the running ads manager is told directly
            /// when one exists.
            /// </summary>
            private static void ToggleAdsDebug(ChangeToggle toggle, bool isEnabled)
            {
                OBTAVELSettings.settings.ads_manager_debug = isEnabled;
                OBTAVELSettings.settings.manager_google_debug = isEnabled;
                if (OBTAVEL.ADS.AdsInterop.manager != null)
                    OBTAVEL.ADS.AdsInterop.manager.SetDebugMode(isEnabled);
            }

            private void OnRewardedSuccses()
            {
                OnRewardedrResult("Success");
            }

            private void OnRewardedFail()
            {
                OnRewardedrResult("Fail");
            }

            /// <summary>
            /// Builds "Last Rewarded: " plus the outcome, followed by the manager's last rewarded
            /// info when it is not empty; without a manager, only the outcome is shown.
            /// </summary>
            private void OnRewardedrResult(string valid)
            {
                StringBuilder builder = new StringBuilder("Last Rewarded: ");
                builder.Append(valid);
                string result = OBTAVEL.ADS.AdsInterop.manager?.GetLastInfo(AdType.Rewarded);
                if (!string.IsNullOrEmpty(result))
                    builder.Append(' ').Append(result);
                lastRewardedInfo.text = builder.ToString();
            }

            /// <summary>
            /// Shared by both ad kinds: it removes itself from both closed events so it runs once
            /// per shown ad, then refreshes the interstitial info.
            /// </summary>
            private void ShowPanelAgain()
            {
                baseObject.SetActive(true);
                global::ManagerGoogle.OnRewardedClosed -= ShowPanelAgain;
                global::ManagerGoogle.OnInterstitialClosed -= ShowPanelAgain;
                UpdateLastInterInfo();
            }

            /// <summary>
            /// Same pattern as OnShowRewarded, but for an interstitial.
            /// </summary>
            private void OnShowInterstitial()
            {
                if (global::ManagerGoogle.ShowInterstitial(false))
                {
                    baseObject.SetActive(false);
                    global::ManagerGoogle.OnInterstitialClosed += ShowPanelAgain;
                }
            }

            /// <summary>
            /// Computes the flipped position of the current banner and notes whether it is at the
            /// bottom now. Example: BOTTOM_LEFT with isBot false gives TOP_LEFT; the banner moves,
            /// and the view takes the bottom 83% of the screen. TOP and any other value count as
            /// top and flip to BOTTOM.
            /// </summary>
            private void MoveBannerTopBot(ChangeToggle toggle, bool isBot)
            {
                AdPosition current_pos = global::ManagerGoogle.GetAdPos();
                bool is_currently_bot = false;
                switch (current_pos)
                {
                    case AdPosition.TOP_LEFT:
                        current_pos = AdPosition.BOTTOM_LEFT;
                        break;
                    case AdPosition.TOP_RIGHT:
                        current_pos = AdPosition.BOTTOM_RIGHT;
                        break;
                    case AdPosition.BOTTOM:
                        current_pos = AdPosition.TOP;
                        is_currently_bot = true;
                        break;
                    case AdPosition.BOTTOM_LEFT:
                        current_pos = AdPosition.TOP_LEFT;
                        is_currently_bot = true;
                        break;
                    case AdPosition.BOTTOM_RIGHT:
                        current_pos = AdPosition.TOP_RIGHT;
                        is_currently_bot = true;
                        break;
                    default:
                        current_pos = AdPosition.BOTTOM;
                        break;
                }
                // Nothing changes when the banner is already on the requested side.
                if (is_currently_bot == isBot) return;
                global::ManagerGoogle.RefreshSmallBanner(current_pos);

                // The parent is the view rect created in CreateGUI, and 0.17 and 0.83 leave room
                // for the banner on the other side.
                RectTransform mainTransform = (RectTransform)mainContentTran.parent;
                if (isBot)
                {
                    mainTransform.anchorMin = new Vector2(0, 0.17f);
                    mainTransform.anchorMax = Vector2.one;
                }
                else
                {
                    mainTransform.anchorMin = Vector2.zero;
                    mainTransform.anchorMax = new Vector2(1, 0.83f);
                }
            }

            /// <summary>
            /// Picks the right-hand position on the side chosen by bannerDownToggle.
            /// </summary>
            private void MoveBannerRight()
            {
                AdPosition new_pos = bannerDownToggle.isOn ? AdPosition.BOTTOM_RIGHT : AdPosition.TOP_RIGHT;
                global::ManagerGoogle.RefreshSmallBanner(new_pos);
            }

            /// <summary>
            /// Picks the centred position on the side chosen by bannerDownToggle.
            /// </summary>
            private void MoveBannerCenter()
            {
                AdPosition new_pos = bannerDownToggle.isOn ? AdPosition.BOTTOM : AdPosition.TOP;
                global::ManagerGoogle.RefreshSmallBanner(new_pos);
            }

            /// <summary>
            /// Picks the left-hand position on the side chosen by bannerDownToggle.
            /// </summary>
            private void MoveBannerLeft()
            {
                AdPosition new_pos = bannerDownToggle.isOn ? AdPosition.BOTTOM_LEFT : AdPosition.TOP_LEFT;
                global::ManagerGoogle.RefreshSmallBanner(new_pos);
            }

            /// <summary>
            /// Builds one rich-text status line. Example: a ready status at index 0 with status NEW
            /// gives "&lt;color=#008000ff&gt;1. id&lt;/color&gt;(Name)", with no ":STATUS" part and
            /// no error brackets. A null status shows "Pending".
            /// </summary>
            public static string GetStatusInfo(IAdStatus status, int index)
            {
                if (status == null) return "Pending";
                StringBuilder builder = new StringBuilder();
                // These four statuses are grey whatever the readiness; otherwise the line is green
                // when ready and red when not.
                if (status.status == ADS.Core.AdStatus.DEFECT_IP || status.status == ADS.Core.AdStatus.LOW_SIZE || status.status == ADS.Core.AdStatus.NO_BALANCE || status.status == ADS.Core.AdStatus.TRIAL)
                    builder.Append("<color=#646464ff>");
                else
                {
                    if (status.IsReady())
                        builder.Append("<color=#008000ff>");
                    else
                        builder.Append("<color=#ff0000ff>");
                }
                builder.Append(index + 1);
                builder.Append(". ");
                builder.Append(status.GetIdentifier());
                builder.Append("</color>");
                // NEW is left out to keep the line short; any other status is appended after a
                // colon.
                if (status.status != ADS.Core.AdStatus.NEW)
                    builder.Append(':').Append(status.status.ToString());
                // The mediation name is shortened through GetClassNameOnly.
                builder.Append('(').Append(GetClassNameOnly(status.GetMediationName())).Append(')');
                if (!string.IsNullOrEmpty(status.GetError()))
                    builder.Append('[').Append(status.GetError()).Append(']');
                return builder.ToString();
            }

            /// <summary>
            /// Polled refresh. If nothing has been built yet, it builds all views, which also
            /// covers a manager that appeared after the panel opened. Otherwise, when the manager
            /// returns the same array instance as a view holds, only the texts are redrawn; a
            /// different array rebuilds that type. Types that now return nothing are skipped.
            /// </summary>
            private void UpdateAdStatus()
            {
                if (OBTAVEL.ADS.AdsInterop.manager == null) return;
                if (mediationViews.Count == 0)
                {
                    CreateAllMediation();
                    return;
                }
                foreach (AdType type in Enum.GetValues(typeof(AdType)))
                {
                    IAdStatus[] status = OBTAVEL.ADS.AdsInterop.manager.GetStatus(type);
                    if (status == null || status.Length == 0)
                        continue;
                    MediationView view;
                    // This is a reference comparison, so a new array with the same contents still
                    // causes a rebuild.
                    if (mediationViews.TryGetValue(type, out view) && status == view.status)
                    {
                        for (int i = 0; i < status.Length; i++)
                            view.elements[i].text = GetStatusInfo(status[i], i);
                        continue;
                    }
                    CreateMediationView(type);
                }
            }

            /// <summary>
            /// Redraws only the row whose identifier matches and stops at the first match; a type
            /// without a view is built instead.
            /// </summary>
            private void OnAdStatusChanged(string identifier, AdType type, bool ready)
            {
                if (OBTAVEL.ADS.AdsInterop.manager == null) return;
                MediationView view;
                if (mediationViews.TryGetValue(type, out view))
                {
                    for (int i = 0; i < view.status.Length; i++)
                    {
                        if (view.status[i] != null && view.status[i].GetIdentifier() == identifier)
                        {
                            view.elements[i].text = GetStatusInfo(view.status[i], i);
                            return;
                        }
                    }
                }
                else
                {
                    CreateMediationView(type);
                }
            }

            /// <summary>
            /// Returns for example "Last Interstitial: info", or "Last Interstitial information not
            /// found" when the manager is missing or returns nothing.
            /// </summary>
            private string GetLastAdInfo(AdType type)
            {
                string defValue = OBTAVEL.ADS.AdsInterop.manager?.GetLastInfo(type);
                string proto = "Last " + type.ToString();
                return string.IsNullOrEmpty(defValue) ? proto + " information not found" : proto + ": " + defValue;
            }

            private void UpdateLastInterInfo()
            {
                lastInterstitialInfo.text = GetLastAdInfo(AdType.Interstitial);
            }

            /// <summary>
            /// Names longer than 12 characters are cut after the last dot, for example
            /// "Some.Namespace.Provider" gives "Provider". A long name without a dot stays whole,
            /// since LastIndexOf gives -1 and Substring(0) is used. Null or empty gives an empty
            /// string.
            /// </summary>
            public static string GetClassNameOnly(string fullName)
            {
                if (!string.IsNullOrEmpty(fullName))
                {
                    if (fullName.Length > 12)
                        return fullName.Substring(fullName.LastIndexOf('.') + 1);
                    else
                        return fullName;
                }
                return string.Empty;
            }

            /// <summary>
            /// Sets a product's purchase state by calling BillingManagerBase's non-public static
            /// purchase handlers through reflection. The toggle's label holds the SKU given when
            /// the toggle was created.
            /// </summary>
            private void ToggleIAPProduct(ChangeToggle toggle, bool isEnabled)
            {
                BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic;
                ProductProperties prop = BillingManagerBase.GetPropertyByName(toggle.label.text);
                if (isEnabled)
                {
                    // GetMethod returns null if no static non-public method has this name, and the
                    // Invoke call would then throw.
                    MethodInfo method = typeof(BillingManagerBase).GetMethod("PurchaseSucceded", flags);
                    method.Invoke(null, new object[] { prop.sku });
                }
                else
                {
                    MethodInfo method = typeof(BillingManagerBase).GetMethod("PurchaseCancelled", flags);
                    method.Invoke(null, new object[] { prop.sku });
                }
            }

            /// <summary>
            /// One ad type's list of status rows under a single container, so the whole list can be
            /// shown or hidden at once.
            /// </summary>
            private class MediationView
            {
                public readonly AdType type;
                public readonly GameObject container;
                public readonly RectTransform transform;
                /// <summary>
                /// Text rows parallel to status, with the same indices.
                /// </summary>
                public Text[] elements;
                /// <summary>
                /// The array instance last drawn; UpdateAdStatus compares against it by reference.
                /// </summary>
                public IAdStatus[] status;

                /// <summary>
                /// The container is created right away at zero size; its rows are added by
                /// CreateView.
                /// </summary>
                public MediationView(AdType type, RectTransform parent)
                {
                    this.type = type;
                    container = AddObject("Ads" + type.ToString(), parent, out transform, new Vector4(0, 1, 1, 1), Rect.zero, 0.5f, 1);
                }

                /// <summary>
                /// Adds a 60 px row per status, each placed 64 px below the previous one, and
                /// returns the offset after the last row. Example: 3 statuses from 699 put rows at
                /// 699, 763 and 827 and return 891.
                /// </summary>
                public float CreateView(float position, IAdStatus[] status)
                {
                    MediationInfo[] providers = AdsSettings.settings.providers;
                    this.status = status;
                    elements = new Text[status.Length];
                    for (int i = 0; i < status.Length; i++)
                    {
                        IAdStatus tempStatus = status[i];
                        // A null status is matched against providers as "empty".
                        string identifier = tempStatus == null ? "empty" : tempStatus.GetIdentifier();
                        GameObject networkObject = AddObject("NetworkOne", transform, out RectTransform networkTran, new Vector4(0, 1, 1, 1), new Rect(0, -position, 0, 60), 0.5f, 1);
                        // tempStatus is declared inside the loop, so each row's click handler
                        // captures its own status and toggles its ignore mode, skipping null ones.
                        networkObject.AddComponent<PointerClickHandler>().OnClick(p => tempStatus?.ToggleIgnoreMode());
                        networkObject.AddComponent<RawImage>().color = new Color(0.8f, 1f, 1f);
                        Text statusInfo = AddText(networkTran, new Vector4(0, 0.5f, 1, 1), Rect.zero, 0.5f, 0.5f);
                        statusInfo.text = GetStatusInfo(tempStatus, i);
                        elements[i] = statusInfo;
                        Text settingsInfo = AddText(networkTran, new Vector4(0, 0, 1, 0.5f), Rect.zero, 0.5f, 0.5f);
                        settingsInfo.resizeTextMinSize = 7;
                        settingsInfo.resizeTextMaxSize = 20;
                        // Shows the first provider whose identifier matches; with no match, the
                        // settings line stays blank.
                        for (int j = 0; j < providers.Length; j++)
                        {
                            if (providers[j].identifier == identifier)
                            {
                                settingsInfo.text = providers[j].settings;
                                break;
                            }
                        }
                        position += 64;
                    }
                    return position;
                }

                /// <summary>
                /// Expects status to be no longer than elements, since rows are indexed by
                /// position.
                /// </summary>
                public void RefreshStatus(IAdStatus[] status)
                {
                    for (int i = 0; i < status.Length; i++)
                        elements[i].text = GetStatusInfo(status[i], i);
                }

                /// <summary>
                /// Indices at or past the end and null entries are ignored.
                /// </summary>
                public void ToggleElement(int index)
                {
                    if (index < status.Length && status[index] != null)
                        status[index].ToggleIgnoreMode();
                }

                /// <summary>
                /// Null entries are skipped, so empty slots are never toggled.
                /// </summary>
                public void ToggleAll()
                {
                    for (int i = 0; i < status.Length; i++)
                    {
                        if (status[i] != null)
                            status[i].ToggleIgnoreMode();
                    }
                }
            }
        }
    }
}
