/*
 * Shows progress on one coloring's island by tinting each step's sprites white once the step is
 * reached and black before that, and plays a win sequence for the step just reached. Start checks
 * each IslandProgressData against GameData's completion counter. When the game has just been
 * completed for this coloring and the counter equals a step's count exactly, Start clears the
 * completed flag and runs WinAnimation instead of tinting. The sequence locks input and the
 * scroll, runs fireworks and a pulsing bubble until a tap, colours the sprites, scrolls on to the
 * next island, then restores input and may show the rate popup.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class IslandProgressVisualizer : MonoBehaviour
{
	[Inject]
    private PopupManager _popupManager = null;
	[Inject]
	private ColoringRateRequestChecker _rateRequestChecker = null;
	[Inject]
	private GameData _gameData = null;

    [SerializeField]
    private ColoringID _coloringId = ColoringID.none;
    [SerializeField]
    private List<IslandProgressData> _progressData;
    [SerializeField]
    private int _currentIslandNumber;
    [SerializeField]
    private Transform _bubble;
    [SerializeField]
    private Transform _playButton;
    [SerializeField]
    private SoftClosingScroll _scroll;

    [Header("Grats Particles")]
    [SerializeField]
    private List<ParticleSystem> _effects;

    private void Start()
    {
        _progressData.ForEach((IslandProgressData progressData) =>
        {
            // A step is reached once the counter is at least its CompleteCount; for example, a
            // counter of 3 reaches steps needing 1, 2 or 3 but not 4.
            bool stepComplete = progressData.CompleteCount <= _gameData.CompleteCounter(_coloringId);

			if (_gameData.GameComplete
				&& _gameData.ChoosedColoring == _coloringId
                && progressData.CompleteCount == _gameData.CompleteCounter(_coloringId))
			{
                // The flag is cleared at once, so a later entry with the same CompleteCount is
                // tinted instead of animating a second time.
                _gameData.GameComplete = false;

                StartCoroutine(WinAnimation(progressData.BubblePivot, progressData.ColoredSprites));
			}
			else
			{
                progressData.ColoredSprites.ForEach(obj => obj.color = stepComplete ? Color.white : Color.black);
			}
        });
    }

	private IEnumerator WinAnimation(Transform bubblePivot, List<tk2dSprite> sprites)
	{
		// UI input and scrolling stay off for the whole sequence and are turned back on together
		// at its end.
		tk2dUIManager.Instance.InputEnabled = false;

		_playButton.localScale = Vector3.zero;

		_scroll.MoveToPos(_currentIslandNumber);
        _scroll.IsScrollActive = false;

        // Started by name so that StopCoroutine("Fireworks") can stop it later.
        StartCoroutine("Fireworks");

        Transform bubbleInstance = Instantiate(_bubble);
        bubbleInstance.SetParent(bubblePivot);
		bubbleInstance.localPosition = Vector3.zero;
        bubbleInstance.localScale = Vector3.zero;
        // The bubble grows from zero to full scale over 0.5 s after a 0.5 s delay, finishing
        // within the 1.3 s wait that follows.
        bubbleInstance.DOScale(Vector3.one, 0.5f).SetDelay(0.5f).SetEase(Ease.OutCubic);

        yield return new WaitForSeconds(1.3f);

        StartCoroutine("PulseObjects", new List<Transform>() { bubbleInstance });

        // Waits for any touch or a left mouse click.
        yield return new WaitUntil(() => {  return Input.touchCount > 0 || Input.GetMouseButtonDown(0); });

        StopCoroutine("PulseObjects");

        // Kills any pulse tweens still running on the bubble before it is hidden.
        if (DOTween.IsTweening(bubbleInstance))
        {
            DOTween.Kill(bubbleInstance);
        }

        bubbleInstance.gameObject.SetActive(false);

        sprites.ForEach(obj => TK2DExtensions.SetColor(obj, Color.white, 1));
       
		yield return new WaitForSeconds(2);

        // Two seconds after the sprites start turning white, the scroll moves on to the following
        // island.
        _scroll.MoveToPos(_currentIslandNumber + 1, 1);

        yield return new WaitForSeconds(1);
		StopCoroutine("Fireworks");
		_playButton.localScale = Vector3.one;
		Destroy(bubbleInstance.gameObject);
		tk2dUIManager.Instance.InputEnabled = true;
		_scroll.IsScrollActive = true;

		// The rate popup appears only when the checker allows it, and the checker is then told
		// that it was shown.
		if (_rateRequestChecker.CheckRequest())
		{
			_popupManager.ShowPopup(PopupId.Rate);
			_rateRequestChecker.RequestPopupWasShown();
		}
	}

	private IEnumerator Fireworks()
	{
		while (true)
		{
			// Plays each effect in turn, 0.4 s apart, and repeats until stopped; with three
			// effects, one cycle lasts 1.2 s.
			foreach (var efx in _effects)
			{
				efx.Play();
				yield return new WaitForSeconds(0.4f);
			}
		}
	}

	private IEnumerator PulseObjects(List<Transform> objects)
	{
		while (true)
		{
			// Each pass yoyos the objects to 1.2× scale six times at 0.25 s each, which takes 1.5
			// s, then waits 2 s before the next pass.
			objects.ForEach((obj) => obj.DOScale(Vector3.one*1.2f, 0.25f).SetEase(Ease.InOutCubic).SetLoops(6, LoopType.Yoyo));
			yield return new WaitForSeconds(2);
		}
	}
}
