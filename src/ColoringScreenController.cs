/*
 * Manages one screen of a coloring level: its required stages, a randomly trimmed set of optional
 * stages and the stages set aside for ads. SetBindings must run before Init, because Init reads
 * game data through the bound ColoringController. Between EnterToScreen and ExitFromScreen, Update
 * adds up play time, and the exit logs it as a minute bucket under a stored flag kept per coloring
 * and screen. MoveToNextScreen logs the exit, disables the pick buttons and passes onComplete to
 * the zone change animation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

#pragma warning disable RefactoringEssentials.ConvertIfToOrExpression

public class ColoringScreenController : MonoBehaviour
{
    /// <summary>
    /// In both event names, {0} is the chosen coloring's number and {1} is the screen number.
    /// </summary>
    private const string _startScreenEventName = "start_L{0}_S{1}";
    private const string _timeToFinishEventName = "Time_to_finish_L{0}_S{1}";

    [SerializeField]
    private ColoringChangeScreenAnimation _changeZoneAnim;

    [FormerlySerializedAs("_screenGroupsCount")]
    [SerializeField]
    private int _optionalScreenStagesCount;
    [SerializeField]
    private int _optionalScreenStagesCountOnFirstEnter;
    [SerializeField]
    private int _adsScreenStagesCount;
    [SerializeField]
    private int _adsScreenStagesCountOnFirstEnter;

    [SerializeField]
    private List<ColoringImageGroupController> _screenStages;
    [SerializeField]
    private List<ColoringImageGroupController> _optionalScreenStages;

    private ColoringController _coloringController;

    private int _screenNumber;
    private SerializedPrefsBool _coloringTimeEventSended;
    private bool _coloringInProgress = false;
    private float _coloringTime = 0f;

    /// <summary>
    /// Builds a new list on each call, required stages first, so callers can change it without
    /// touching this screen's lists.
    /// </summary>
    public List<ColoringImageGroupController> AllObjects
    {
        get
        {
            var result = _screenStages.ToList();
            result.AddRange(_optionalScreenStages);
            return result;
        }
    }

    /// <summary>
    /// A first enter means the Picnic coloring with no completed games. That case selects the
    /// OnFirstEnter stage counts.
    /// </summary>
    private bool _firstEnter
    {
        get
        {
            if (_coloringController.GameData.ChoosedColoring == ColoringID.Picnic)
            {
                return _coloringController.GameData.CompletedGames == 0;
            }

            return false;
        }
    }

    public bool IsComplete
    {
        get
        {
            // Optional stages trimmed during Init are no longer in the list, so they do not count.
            // With both lists empty, this returns true.
            return _screenStages.TrueForAll(obj => obj.IsGroupCompleteColoring) && _optionalScreenStages.TrueForAll(obj => obj.IsGroupCompleteColoring);
        }
    }

    public void Init(List<ColoringImageGroupController> previouslyScreenItems, int screenNumber)
    {
        _screenNumber = screenNumber;
        // The flag's key includes the coloring and the screen number, so each screen of each
        // coloring has its own finish-time flag.
        _coloringTimeEventSended = new SerializedPrefsBool($"Event.L{(int)_coloringController.GameData.ChoosedColoring}.P{_screenNumber}.FinishTimerSended", false);

        CalculateOptionalStages();
        CalculateAdsStages(previouslyScreenItems);
        SetupBubbles();
    }

    private void CalculateOptionalStages()
    {
        // Example: with 4 required stages, 3 optional stages and a limit of 5, two random optional
        // stages are removed and hidden. Required stages are never removed, so once no optional
        // stage is left the loop stops, even above the limit.
        var maxStagesCount = _firstEnter ? _optionalScreenStagesCountOnFirstEnter : _optionalScreenStagesCount;

        while (_screenStages.Count + _optionalScreenStages.Count > maxStagesCount)
        {
            if (_optionalScreenStages.IsNullOrEmpty())
            {
                return;
            }

            var deletingItem = _optionalScreenStages.RemoveRandomItem();
            deletingItem.gameObject.SetActive(false);
        }
    }

    private void CalculateAdsStages(List<ColoringImageGroupController> previouslyScreenItems)
    {
        var adsCount = _firstEnter ? _adsScreenStagesCountOnFirstEnter : _adsScreenStagesCount;

        if (adsCount == 0)
        {
            return;
        }

        var allItems = _screenStages.ToList();
        allItems.AddRange(_optionalScreenStages);
        // Stages that were on the previous screen are left out of the ad choice.
        allItems = allItems.FindAll(obj => !previouslyScreenItems.Contains(obj));

        for (int i = 0; i < adsCount; i++)
        {
            // The list of Free stages is rebuilt on each pass, and a null pick sets nothing.
            var randomItem = allItems.FindAll(obj => obj.State == ColoringImageGroupState.Free).GetRandomItem();
            if (randomItem != null)
            {
                randomItem.SetForAds();
            }
        }
    }

    private void SetupBubbles()
    {
        _screenStages.ForEach(obj => obj.Init());
        _optionalScreenStages.ForEach(obj => obj.Init());
    }

    public void SetBindings(IContentService contentService, ColoringController coloringController)
    {
        _coloringController = coloringController;

        _screenStages.ForEach(obj => obj.SetBindings(contentService, coloringController));
        _optionalScreenStages.ForEach(obj => obj.SetBindings(contentService, coloringController));
    }

    public void ResetBubbles()
    {
        _screenStages.ForEach(obj => obj.OnUnlockAll());
        _optionalScreenStages.ForEach(obj => obj.OnUnlockAll());
    }

    public void EnterToScreen()
    {
        AnalyticsEventSender.LogEventToAppMetrica("GAME", new List<string>() { string.Format("Location_{0}_{1}", (int)_coloringController.GameData.ChoosedColoring, _coloringController.GameData.ChoosedColoring.ToString()), string.Format(_startScreenEventName, (int)_coloringController.GameData.ChoosedColoring, _screenNumber) });
        _coloringInProgress = true;
    }

    public void ActivateColoringPick()
    {
        _screenStages.ForEach(obj => obj.ActivatePickButton());
        _optionalScreenStages.ForEach(obj => obj.ActivatePickButton());
    }

    public void ExitFromScreen()
    {
        // Time stops adding up even when the event was sent earlier.
        _coloringInProgress = false;

        if (_coloringTimeEventSended.Value)
        {
            return;
        }

        // Time is bucketed in minutes. For example, 150 seconds gives 2.5, which falls in 1-3, and
        // 600 seconds gives exactly 10, which falls in 10+.
        AnalyticsEventSender.LogEventToAppMetrica("GAME", new List<string>() { string.Format("Location_{0}_{1}", (int)_coloringController.GameData.ChoosedColoring, _coloringController.GameData.ChoosedColoring.ToString()),
                                                                                string.Format(_timeToFinishEventName, (int)_coloringController.GameData.ChoosedColoring, _screenNumber),
                                                                                _coloringTime / 60 < 1 ? "0-1" : (_coloringTime / 60 < 3 ? "1-3" : (_coloringTime / 60 < 10 ? "3-10" : "10+")) });
        _coloringTimeEventSended.Value = true;
    }

    public void DeactivateColoringPick()
    {
        _screenStages.ForEach(obj => obj.DeactivatePickButton());
        _optionalScreenStages.ForEach(obj => obj.DeactivatePickButton());
    }

    public virtual void MoveToNextScreen(Action onComplete)
    {
        ExitFromScreen();
        _screenStages.ForEach(obj => obj.DeactivatePickButton());
        _optionalScreenStages.ForEach(obj => obj.DeactivatePickButton());
        Debug.Log("Move to next screen");
        _changeZoneAnim.ChangeZone(onComplete);
    }

    private void Update()
    {
        // The total is never reset here, so entering the screen again continues the same count.
        if (_coloringInProgress)
        {
            _coloringTime += Time.deltaTime;
        }
    }

    public void PaintAllToRandomColor()
    {
        _screenStages.ForEach(obj => obj.PaintToRandomColor());
        _optionalScreenStages.ForEach(obj => obj.PaintToRandomColor());
    }
}
