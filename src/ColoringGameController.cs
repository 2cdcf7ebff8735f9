/*
 * Runs a coloring level's scene: it wires the ColoringController at Awake, places it under a pivot
 * and handles the ending. EndGame releases balloons, and each pop plays a short stretch of the end
 * melody and restarts a ten-second idle timer. The win comes when the melody has played out or
 * when no balloon is popped for ten seconds. Coroutines are started and stopped by name, which
 * lets each path cancel the others.
 */
using Ciplogic;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

[RequireComponent(typeof(ColoringController))]
public class ColoringGameController : MonoBehaviour
{
    [Inject]
    private IContentService _contentService;
    [Inject]
    private DiContainer _diContainer;
    [Inject]
    private PopupManager _popupManager;
    [Inject]
    private GameData _gameData;
    [Inject]
    private ColoringsConfigHolder _configHolder;
    [Inject]
    private BaloonEmitter _baloonEmitter;
    [Inject]
    private ColoringUIController _uiController;
    [Inject]
    private ColoringController _coloring;
    [Inject]
    private LevelChanger _levelChanger;
    [Inject]
    private AppTimeCounterService _appTimeCounterService;
   
    [SerializeField]
    private Transform _coloringPivot;
    [SerializeField]
    private ColoringPickGroupButton _bubbleFree;
    [SerializeField]
    private ColoringPickGroupButton _bubbleAds;
    [SerializeField]
    private ColoringPickGroupButton _bubbleInApp;
    [SerializeField]
    private AudioSource _endGameMelody;
    [SerializeField]
    private ColoringTutorialController _tutorialHand;

    private bool _endGameBaloonsStarted = false;
    private bool _gameEnded = false;
    private const float _timeToPlayMelodyForOnePop = 1.5f;

    public ColoringTutorialController TutorialHand
    {
        get
        {
            return _tutorialHand;
        }
    }

    private void Awake()
    {
        _coloring.SetBindings(_diContainer, _popupManager, _contentService, _gameData, this, _uiController);
        _coloring.SetBubblesPrefabs(_bubbleFree, _bubbleAds, _bubbleInApp);
        _coloring.Init();
    }

    void Start ()
    {
        SetupColoring();
    }

    private void SetupColoring()
    {
        _coloring.transform.SetParent(_coloringPivot);
        _coloring.transform.localPosition = Vector3.zero;
    }

    public void EndGame()
    {
        _coloring.DeactivateScreen();

        _baloonEmitter.StartBaloonsEmission(OnPopBaloon);
        StartCoroutine("AutoWinBaloons");

        UpdateEndGameMelodyVolume();
        StartCoroutine("CheckForEndEndGameMelodyPlaying");
        // Play and then Pause leave the clip paused at time 0, so the first pop starts it from the
        // beginning.
        _endGameMelody.Play();
        _endGameMelody.Pause();
        SoundManager.StopSound(SoundKeyType.tag, SoundManager.MusicTag, 0.2f);
    }

    /// <summary>
    /// Pops are ignored once the win has begun. Until then, each pop restarts the 1.5-second melody
    /// window and the ten-second idle timer, so quick pops keep the melody going without gaps.
    /// </summary>
    private void OnPopBaloon()
    {
        if (_gameEnded)
        {
            return;
        }

        StopCoroutine("PlayEndGameMelody");
        StartCoroutine("PlayEndGameMelody");

        StopCoroutine("AutoWinBaloons");
        StartCoroutine("AutoWinBaloons");
    }

    private IEnumerator PlayEndGameMelody()
    {
        // A paused clip resumes where it stopped. Play is used only while the clip is still at
        // time 0.
        if (_endGameMelody.time > 0)
        {
            _endGameMelody.UnPause();
        }
        else
        {
            _endGameMelody.Play();
        }

        // Records that a pop has happened. Without this flag, the primed clip, stopped at time 0,
        // would pass the end check before any pop.
        _endGameBaloonsStarted = true;

        yield return new WaitForSeconds(_timeToPlayMelodyForOnePop);

        _endGameMelody.Pause();
    }

    private IEnumerator CheckForEndEndGameMelodyPlaying()
    {
        yield return new WaitForSeconds(1f);

        // Between pops the clip is paused at a time above 0 and below its length, which does not
        // pass. The check passes once the clip has run out, with its time at 0 or at its full
        // length.
        yield return new WaitUntil(() => _endGameBaloonsStarted && _endGameMelody.isPlaying == false && (_endGameMelody.time == 0 || _endGameMelody.time >= _endGameMelody.clip.length));

        StopCoroutine("AutoWinBaloons");
        StartCoroutine("ColoringWin");
    }

    private IEnumerator ColoringWin()
    {
        _baloonEmitter.Interrupt();
        // Set before the wait, so pops that arrive during the win sequence are ignored.
        _gameEnded = true;
        AnalyticsEventSender.LogEventToAppMetrica("GAME", new List<string>() { string.Format("Location_{0}_{1}", (int)_gameData.ChoosedColoring, _gameData.ChoosedColoring.ToString()), string.Format("finish_L{0}_S{1}", (int)_gameData.ChoosedColoring, _coloring.StepsCount) });
        yield return new WaitForSeconds(1f);
        _gameData.CompleteColoring();

        // A counter of 1 or 3 for the chosen coloring shows the Recomend popup. Any other value,
        // such as 2, shows the Win popup.
        if (_gameData.CompleteCounter(_gameData.ChoosedColoring) == 1 || _gameData.CompleteCounter(_gameData.ChoosedColoring) == 3)
        {
            _popupManager.ShowPopup(PopupId.Recomend);
        }
        else
        {
            _popupManager.ShowPopup(PopupId.Win, null, true);
        }
    }

    private void UpdateEndGameMelodyVolume()
    {
        // Volume is all or nothing: 1 when the music group is on and 0 when it is off.
        // OnChangeSoundGroupState keeps it in step.
        _endGameMelody.volume = SoundManager.GetSoundGroupState(SoundGroup.music) ? 1 : 0;
    }

    private void OnChangeSoundGroupState(SoundGroup group, bool result)
    {
        UpdateEndGameMelodyVolume();
    }

    private void OnPopupClose(PopupId popupID)
    {
        // Only closing the Win popup after the game has ended leaves the level; closing Recomend
        // does not.
        if (_gameEnded && popupID == PopupId.Win)
        {
            _levelChanger.StartLoadLevel(LevelId.ColoringChoose, true);
        }
    }

    private IEnumerator AutoWinBaloons()
    {
        yield return new WaitForSeconds(10f);

        // Ten seconds have passed with no pop, so the melody check is cancelled and the win runs.
        StopCoroutine("CheckForEndEndGameMelodyPlaying");
        StartCoroutine("ColoringWin");
    }

    private void OnEnable()
    {
        _popupManager.OnPopupClose += OnPopupClose;
        SoundManager.OnChangeSoundGroupState += OnChangeSoundGroupState;
    }

    private void OnDisable()
    {
        _popupManager.OnPopupClose -= OnPopupClose;
        SoundManager.OnChangeSoundGroupState -= OnChangeSoundGroupState;
    }
}
