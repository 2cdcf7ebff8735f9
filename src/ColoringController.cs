/*
 * Runs a chain of coloring screens, from picking an image group through painting it stage by stage
 * to moving on to the next screen. SetBindings must come before Init, because Init uses the bound
 * UI controller and content service. Init prepares every screen and opens the first.
 * PickImageForPaint gates each tap and then paints at once, waits for a rewarded ad, or shows a
 * purchase popup, depending on the group's state. While painting, Next and Previous move between
 * the group's stages, and Cancel or the last Next ends painting. A finished screen leads to a win
 * popup, whose close triggers the move to the next screen; after the last screen, Next ends the
 * game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Advertisment;
using DG.Tweening;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Zenject;

public class ColoringController : MonoBehaviour 
    {
        // event
        public event Action OnScreenTransitionStarted;
        public event Action OnScreenTransitionComplete;
        /// <summary>
        /// Holds the one pending action to run when a reward tagged with _rewardAdsTag arrives.
        /// Each new ad request replaces it, and it is cleared after it runs or when the ad path
        /// fails.
        /// </summary>
        private event Action _onRewardRecieved;
        /// <summary>
        /// Passed to Show as the ad tag and compared case-insensitively in OnRewardRecieved, so
        /// only rewards carrying this tag open a group.
        /// </summary>
        private const string _rewardAdsTag = "Common.OpenPaintingForAds";

        // binds
        private DiContainer _container;
        private PopupManager _popupManager;
        private IContentService _contentService;
        private ColoringGameController _gameController;
        private ColoringUIController _uiController;

        // props
        [SerializeField] private List<ColoringScreenController> _screens;
        [SerializeField] private List<string> _wellDoneLines = new List<string>();                                                     
        private string _popupShow = "popup_winShow";  
        private ColoringScreenController _currentScreen;
        /// <summary>
        /// One pool per bubble kind; GetRightBubble picks which pool serves a group.
        /// </summary>
        private GenericPool<ColoringPickGroupButton> _bubbleFreePool;
        private GenericPool<ColoringPickGroupButton> _bubbleAdsPool;
        private GenericPool<ColoringPickGroupButton> _bubbleInAppPool;
        private ColoringImageGroupController _currentPaintingImageGroupController;
        private GameData _gameData;
        /// <summary>
        /// Together with _isWaitingForWinPopup and _isWaitingForReward, this blocks new picks in
        /// PickImageForPaint while set.
        /// </summary>
        private bool _isPaintingInProgress;
        /// <summary>
        /// Persisted flag that starts true. It is cleared the first time a later stage is entered,
        /// so the tutorial hand in GoToNextStage shows only once.
        /// </summary>
        private SerializedPrefsBool _nextStageFirstEnter;
        private bool _isWaitingForWinPopup;
        private bool _isWaitingForReward;
        private int _stepsCount;

        // accessors
        public GameData GameData => _gameData;
        public bool IsPaintingInProgress => _isPaintingInProgress;
        /// <summary>
        /// True only when every screen is complete; an empty list also yields true.
        /// </summary>
        private bool EndOfGame => _screens.TrueForAll(obj => obj.IsComplete);
        private bool EndOfScreen => _currentScreen.IsComplete;
        public int StepsCount => _stepsCount;


        // methods
        public void SetBindings(DiContainer container, PopupManager popupManager, IContentService contentService, GameData gameData, ColoringGameController gameController, ColoringUIController uiController)
        {
            _container = container;
            _gameController = gameController;
            _contentService = contentService;
            _gameData = gameData;
            _popupManager = popupManager;
            _uiController = uiController;

            // Each call adds these handlers again, so this is meant to run once. OnEnable adds
            // them again after a disable.
            _popupManager.OnPopupClose += OnPopupClose;

            _contentService.OnUnlockAll += OnUnlockAll;
        }

        /// <summary>
        /// Must run before any group asks for a bubble, because GetRightBubble reads these pools.
        /// </summary>
        public void SetBubblesPrefabs(ColoringPickGroupButton bubbleFree, ColoringPickGroupButton bubbleAds, ColoringPickGroupButton bubbleInApp)
        { 
            _bubbleAdsPool = new GenericPool<ColoringPickGroupButton>(_container, bubbleAds.gameObject, 5, transform);
            _bubbleFreePool = new GenericPool<ColoringPickGroupButton>(_container, bubbleFree.gameObject, 10, transform);
            _bubbleInAppPool = new GenericPool<ColoringPickGroupButton>(_container, bubbleInApp.gameObject, 10, transform);
        }

        public void Init()
        {
            // Reads the stored value under this key, with true as the default when nothing is
            // stored.
            _nextStageFirstEnter = new SerializedPrefsBool("Common.FirstEnterSecondStage", true);
            _stepsCount = _screens.Count;
            List<ColoringImageGroupController> allImageGroupControllers = new List<ColoringImageGroupController>();
            for (var i = 0; i < _screens.Count; i++)
            {
                ColoringScreenController screen = _screens[i];
                // Picking is switched off on every screen here; only the first screen is switched
                // back on at the end of Init.
                screen.DeactivateColoringPick();
                screen.SetBindings(_contentService, this);
                // Each screen gets the groups of all earlier screens plus its one-based number,
                // and its own groups are added afterwards. For example, the third screen sees the
                // groups of screens one and two.
                screen.Init(allImageGroupControllers, i + 1);
                allImageGroupControllers.AddRange(screen.AllObjects);
            }

            // Camera settings are recorded before the first screen is entered, and again after
            // each screen transition, for RestoreCamera to use after painting.
            _uiController.RememberCameraParams();
            
            // First throws when _screens is empty.
            _currentScreen = _screens.First();
            _currentScreen.EnterToScreen();
            _currentScreen.ActivateColoringPick();
        }

        public ColoringPickGroupButton GetRightBubble(ColoringImageGroupController imageGroupController)
        {
            switch (imageGroupController.State)
            {
                case ColoringImageGroupState.Free:
                    return _bubbleFreePool.GetObjectFromPool();
                case ColoringImageGroupState.Ads:
                    // An Ads group gets a free bubble once everything is unlocked or its ad has
                    // been watched. An InApp group gets one only once everything is unlocked.
                    if (_contentService.IsUnlockAll || imageGroupController.AdsWatched)
                        return _bubbleFreePool.GetObjectFromPool();
                    return _bubbleAdsPool.GetObjectFromPool();
                case ColoringImageGroupState.InApp:
                    if (_contentService.IsUnlockAll)
                        return _bubbleFreePool.GetObjectFromPool();
                    return _bubbleInAppPool.GetObjectFromPool();
            }
            
            // Reached for any state value other than the three handled above.
            return null;
        }

        private void OnUnlockAll()
        {
            // Bubbles are rebuilt on every screen, so locked groups now get the bubble for their
            // new lock status.
            _screens.ForEach(obj => obj.ResetBubbles());

            // Unfinished InApp groups on the current screen get their pick buttons back, since
            // they can now be painted.
            _currentScreen.AllObjects.FindAll(obj => obj.State == ColoringImageGroupState.InApp && !obj.IsGroupCompleteColoring)
                .ForEach(obj => obj.ActivatePickButton());

            if (!_isPaintingInProgress && !EndOfScreen)
                _uiController.HideNextButton(false);
        }

        public void PickImageForPaint(ColoringImageGroupController imageGroupController)
        {
            // Taps are ignored while an ad reward or the win popup is pending, while painting is
            // in progress, or when the group has picking turned off.
            if (_isWaitingForReward || _isWaitingForWinPopup || _isPaintingInProgress || imageGroupController.PickDisabled) return;
            
            switch (imageGroupController.State)
            {
                case ColoringImageGroupState.Free:
                    PickImage(imageGroupController);
                    break;

                case ColoringImageGroupState.Ads:
                    if (_contentService.IsUnlockAll || imageGroupController.AdsWatched) PickImage(imageGroupController);
                    else
                    {
                        // The pending action opens the group with adsWatched set, which marks it
                        // as watched and swaps its bubble to the free one.
                        _onRewardRecieved = () => { PickImage(imageGroupController, true); };

                        _isWaitingForReward = true;
                        // After 2 seconds the waiting flag is cleared so that taps work again. The
                        // pending action stays set, so a reward that arrives later still opens the
                        // group, unless a newer ad request has replaced it.
                        Invoke(nameof(RewardProtectionDisabler), 2);

                        InternetConnection.CheckConnection(
                            () =>
                            {
                                // When an ad is shown, the result comes back through
                                // OnRewardRecieved.
                                if (AdvertismentController.Instance.IsAvailable(AdType.Rewarded))
                                    AdvertismentController.Instance.Show(AdType.Rewarded, _rewardAdsTag);
                                else
                                {
                                    // With no ad available, the timer is stopped and the flag
                                    // cleared at once, instead of waiting the 2 seconds.
                                    _isWaitingForReward = false;
                                    CancelInvoke(nameof(RewardProtectionDisabler));
                                        
                                    MobileSystemDialog dialog = new MobileSystemDialog(LanguageManager.Instance.GetTextValue("Common.Allert.Attention"),
                                        LanguageManager.Instance.GetTextValue("Common.NoAds"),
                                        new List<MobileSystemDialogButton>
                                        {
                                            new MobileSystemDialogButton("OK", imageGroupController.WatchAdsFailed)
                                        },
                                            imageGroupController.WatchAdsFailed);

                                    dialog.Show();
                                        
                                    _onRewardRecieved = null;
                                    imageGroupController.WatchAdsFailed();
                                }
                            },
                            () =>
                            {
                                // On this path the pending action is dropped, so no reward can
                                // open the group, and the group is told the ad failed through the
                                // message's callback.
                                _isWaitingForReward = false;
                                CancelInvoke(nameof(RewardProtectionDisabler));
                                _onRewardRecieved = null;

                                InternetConnection.ShowLostInternetMessage(InternetConnection.LostInternetMessage.watchAds, imageGroupController.WatchAdsFailed);
                            },
                            InternetConnection.LostInternetMessage.none);
                    }
                    break;

                case ColoringImageGroupState.InApp:
                    if (_contentService.IsUnlockAll) PickImage(imageGroupController);
                    else _popupManager.ShowPopup(PopupId.FullVersion, null, new Action(() => DeclineBuy(imageGroupController)), new Action(() => PickImage(imageGroupController)));
                    break;
            }
        }

        private void PickImage(ColoringImageGroupController imageGroupController, bool adsWatched = false)
        {
            if (adsWatched) imageGroupController.AdsWatched = true;

            // Picking on the screen is switched off during painting; CancelPaintButtonPressed and
            // CompleteCurrentColoring turn it back on after their buttons hide.
            DeactivateScreen();

            imageGroupController.PrepeareForPainting();

            _currentPaintingImageGroupController = imageGroupController;
            _uiController.PaintImageGroup(imageGroupController, null);
            _uiController.ShowCancelColoringButton();

            _isPaintingInProgress = true;

            // Music is lowered to 0.2 while painting, and CompleteCurrentColoring and
            // CancelPaintButtonPressed set it back to 1.
            BgMusicController.MusicVolume = .2f;
            SoundManager.ChangeSoundVolume(SoundKeyType.tag, SoundManager.MusicTag, .2f, .5f);
            imageGroupController.StartPaint();
        }

        private void DeclineBuy(ColoringImageGroupController imageGroupController)
        {
            imageGroupController.DeclineBuy();

            // A declined InApp group counts as complete while locked, so declining the last open
            // group can finish the screen and bring up Next.
            if (EndOfGame || EndOfScreen) _uiController.ShowNextButton();
        }

        public void PreviousButtonPressed()
        {
            if (_isPaintingInProgress && IsCurrentColoringObjectHasPreviousStage)
                GoToPreviousStage();
        }
        
        public void NextButtonPressed()
        {
            // While painting, Next moves to the next stage or finishes the group on its last
            // stage. Otherwise it ends the game or starts the win sequence.
            if (_isPaintingInProgress)
            {
                if (IsCurrentColoringObjectHasNextStage)
                    GoToNextStage();
                else
                    CompleteCurrentColoring();
            }
            else
            {
                _uiController.HideNextButton(false);
                
                // EndOfGame is checked first, because on the last screen both conditions hold and
                // the game should end instead of showing a win popup.
                if (EndOfGame)
                {
                    _currentScreen.ExitFromScreen();
                    _gameController.EndGame();
                }

                else if (EndOfScreen)
                {
                    DeactivateScreen();
                    // OnPopupClose reads this flag when the Win popup closes and then moves to the
                    // next screen.
                    _isWaitingForWinPopup = true;
                    StartCoroutine(ShowPopupWin());
                }
            }
        }

        public void CancelPaintButtonPressed()
        {
            _currentPaintingImageGroupController.DeclinePaint();

            BgMusicController.MusicVolume = 1;
            SoundManager.ChangeSoundVolume(SoundKeyType.tag, SoundManager.MusicTag, 1, .5f);

            // ActivateScreen runs as the callback once the buttons have hidden, so picking comes
            // back only after the UI has settled.
            _uiController.HideColoringButtons(ActivateScreen, true);
            _uiController.HideCancelColoringButton();
            _uiController.HidePreviousButton(true);
            _uiController.RestoreCamera();

            if (EndOfGame || EndOfScreen) _uiController.ShowNextButton();

            _isPaintingInProgress = false;
            _isWaitingForWinPopup = false;
        }

        private IEnumerator ShowPopupWin()
        {
            SoundManager.PlaySound(_popupShow);
            SoundManager.PlayVoice(_wellDoneLines.GetRandomItem(), "", null);
            
            // The popup appears one second after the sound and voice line start.
            yield return new WaitForSeconds(1f);
            _popupManager.ShowPopup(PopupId.Win);
        }
        
        private void CompleteCurrentColoring()
        {
            _currentPaintingImageGroupController.CompletePaint();

            BgMusicController.MusicVolume = 1;
            SoundManager.ChangeSoundVolume(SoundKeyType.tag, SoundManager.MusicTag, 1, .5f);

            _uiController.HideColoringButtons(ActivateScreen);
            _uiController.HideCancelColoringButton();
            _uiController.HidePreviousButton();
            _uiController.RestoreCamera();
            
            // Finishing a group may complete the screen or the game, and the Next button is the
            // only way forward from either.
            if (EndOfGame || EndOfScreen)
                _uiController.ShowNextButton();

            _isPaintingInProgress = false;
            _isWaitingForWinPopup = false;
        }

        private void GoToNextStage()
        {
            _currentPaintingImageGroupController.SelectNextStage();
            // The new stage is prepared before the buttons hide, so it is ready when
            // PaintImageGroup runs in the callback.
            _currentPaintingImageGroupController.PrepeareForPainting();

            _uiController.HidePreviousButton(false);
            _uiController.HideColoringButtons(() =>
            {
                _uiController.PaintImageGroup(_currentPaintingImageGroupController, () =>
                {
                    if (_nextStageFirstEnter.Value)
                    {
                        _gameController.TutorialHand.ShowHelp();
                        _nextStageFirstEnter.Value = false;
                    }
                });
 
                // Previous is offered only when the stage just entered has already been painted.
                if (_currentPaintingImageGroupController.IsCurrentStagePainted) _uiController.ShowPreviousButton();
            }, false);
        }

        private void GoToPreviousStage()
        {
            // SelectPreviousStage reverts the current stage before stepping back, so the work on
            // that stage is undone.
            _currentPaintingImageGroupController.SelectPreviousStage();

            _uiController.HidePreviousButton(false);
            _uiController.HideColoringButtons(() =>
            {
                _uiController.PaintImageGroup(_currentPaintingImageGroupController, null);

                // From the first stage there is nowhere further back, so Previous stays hidden
                // there.
                if (_currentPaintingImageGroupController.IsCurrentStagePainted && _currentPaintingImageGroupController.HasPreviousStage) _uiController.ShowPreviousButton();
            }, false);
        }

        private bool IsCurrentColoringObjectHasNextStage => _currentPaintingImageGroupController.HasNextStage;
        private bool IsCurrentColoringObjectHasPreviousStage => _currentPaintingImageGroupController.HasPreviousStage;

        private void MoveToNextScreen()
        {
            // This event fires even on the last screen, where the method returns without a
            // transition and OnScreenTransitionComplete is never raised.
            OnScreenTransitionStarted?.Invoke();
            
            int currentScreenIndex = _screens.IndexOf(_currentScreen);

            if (currentScreenIndex >= _screens.Count - 1) return;
            var previousScreen = _currentScreen;
            if (_screens.Count > currentScreenIndex + 1)
                _currentScreen = _screens[currentScreenIndex + 1];
            else _currentScreen = null;

            // The old screen runs the transition animation and calls ScrenTransitionComplete when
            // it ends; by then _currentScreen already points to the next screen.
            previousScreen.MoveToNextScreen(ScrenTransitionComplete);

        }

        private void OnPopupClose(PopupId popup)
        {
            // The flag keeps a Win popup closed for any other reason from moving to the next
            // screen.
            if (_isWaitingForWinPopup && popup == PopupId.Win)
            {
                MoveToNextScreen();

                _isWaitingForWinPopup = false;
            }
        }

        private void ScrenTransitionComplete()
        {
            // The camera settings of the new screen are recorded before that screen is entered.
            _uiController.RememberCameraParams();

            if (_currentScreen != null)
                _currentScreen.EnterToScreen();

            ActivateScreen();

            OnScreenTransitionComplete?.Invoke();
        }

        private void ActivateScreen()
        {
            if (_currentScreen != null) _currentScreen.ActivateColoringPick();
        }

        public void DeactivateScreen()
        {
            if (_currentScreen != null) _currentScreen.DeactivateColoringPick();
        }

        public Transform GetRandomNotPaintedObject()
        {
            if (_currentScreen == null) return null;

            // Returns null when there is no current screen or when the random pick gives nothing.
            var group = _currentScreen.AllObjects.Where(obj => !obj.IsGroupCompleteColoring).ToList().GetRandomItem();

            if (group == null) return null;
            return group.transform;
        }

        private void RewardProtectionDisabler()
        {
            _isWaitingForReward = false;
        }
            
        private void OnRewardRecieved(int amount, string tag)
        {
            // The amount is not used; only a matching tag together with a pending action triggers
            // the paint.
            if (string.Equals(tag, _rewardAdsTag, StringComparison.OrdinalIgnoreCase) && (_onRewardRecieved != null))
            {
                _onRewardRecieved();
                _onRewardRecieved = null;
                    
                _gameController.TutorialHand.HideHelp();
                _isWaitingForReward = false;
                // The reward arrived, so the 2-second fallback is no longer needed.
                CancelInvoke(nameof(RewardProtectionDisabler));
            }
        }
            
        private void OnEnable()
        {
            // The popup and content handlers removed in OnDisable are added again here once
            // SetBindings has run; the first time SetBindings adds them.
            AdvertismentController.Instance.OnRewardRecieved += OnRewardRecieved;
            if (_popupManager == null) return;
            _popupManager.OnPopupClose += OnPopupClose;
            _contentService.OnUnlockAll += OnUnlockAll;
        }

        private void OnDisable()
        {
            // This assumes SetBindings has run; otherwise _popupManager is null here.
            _popupManager.OnPopupClose -= OnPopupClose;

            _contentService.OnUnlockAll -= OnUnlockAll;
            AdvertismentController.Instance.OnRewardRecieved -= OnRewardRecieved;
        }
        
        
        private void ColorAllObjects()
        {
            _currentScreen.PaintAllToRandomColor();
            _uiController.ShowNextButton();
        }
        // unity methods
        void Update()
        {
        }
    }
