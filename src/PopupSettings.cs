/*
 * Settings popup whose show and hide are animated with DOTween sequences. OnEnable resets the
 * background, buttons and texts to invisible, picks the authors block that fits the screen aspect
 * and loads the first-intro flag from preferences. OnShow fades in the background, scales up the
 * buttons, fades in the texts and then calls back, while OnHide runs the same steps in reverse
 * order. The first time the popup is ever shown the rate button breathes; on later shows the
 * more-games button does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using SmartLocalization;
using TMPro;
using UnityEngine;

public class PopupSettings : PopupScreenFullscreen
{
	private const string _firstIntroPrefsName = "PopupSettings.FirstIntro";
	/// <summary>
	/// Each animation step lasts this long, so show reaches its callback after three steps, about
	/// 0.75 s.
	/// </summary>
	private const float _stepTime = 0.25f;

	[Space(10), Header("Popup settings"), SerializeField]
    Transform _authors4x3;

    [SerializeField]
    Transform _authors16x9;

	[SerializeField] List<Transform> _buttons;
	[SerializeField] List<TextMeshPro> _texts;
    [SerializeField] ButtonBreath _rateTweener;
    [SerializeField] ButtonBreath _moreGamesTweener;

    SerializedPrefsBool _firstIntro;

    protected override void OnShow(Action callback)
    {
        var sequence = DOTween.Sequence();

        sequence.Append(mainBG.SetAlpha(1, _stepTime).SetEase(Ease.OutCubic));

        sequence.AppendCallback(() => 
        {
            // Button scaling is started from a callback rather than appended, so the following
            // interval is what holds the sequence while the buttons scale.
            _buttons.ForEach(obj => obj.DOScale(Vector3.one, _stepTime).SetEase(Ease.OutCubic));
        });

        sequence.AppendInterval(_stepTime);

        sequence.AppendCallback(() => 
        {
            _texts.ForEach(obj => obj.SetAlpha(1, _stepTime).SetEase(Ease.OutCubic));
        });

        sequence.AppendInterval(_stepTime);

        sequence.AppendCallback(() =>
        {
            if (callback != null)
                callback();
        });

        sequence.Play();

        // _firstIntro is created in OnEnable, so OnShow needs the object to have been enabled
        // first.
        if (_firstIntro.Value)
        {
            _rateTweener.StartBreath();
        }
        else
        {
            _moreGamesTweener.StartBreath();
        }

        // The flag is cleared after the choice is made, so every later show breathes the
        // more-games button.
        _firstIntro.Value = false;
    }

    protected override void OnHide(Action callback)
    {
        var sequence = DOTween.Sequence();

        sequence.AppendCallback(() =>
        {
            _texts.ForEach(obj => obj.SetAlpha(0, _stepTime).SetEase(Ease.InCubic));
        });

        sequence.AppendInterval(_stepTime);

        sequence.AppendCallback(() =>
        {
            _buttons.ForEach(obj => obj.DOScale(Vector3.zero, _stepTime).SetEase(Ease.InCubic));
        });

        sequence.AppendInterval(_stepTime);

        sequence.Append(mainBG.SetAlpha(0, _stepTime).SetEase(Ease.InCubic));

        // Hide takes 0.85 s in total: three 0.25 s steps plus this 0.1 s pause before the
        // callback.
        sequence.AppendInterval(0.1f);

        sequence.AppendCallback(() =>
        {
            if (callback != null)
                callback();
        });

        sequence.Play();
    }

    void OnEnable()
    {
        mainBG.SetAlpha(0);
        _buttons.ForEach(obj => obj.localScale = Vector3.zero);
        _texts.ForEach(obj => obj.SetAlpha(0));

        // Exactly one authors block is active: aspect ratios up to 4:3 use the 4x3 layout, and
        // wider ones use the 16x9 layout.
        _authors4x3.gameObject.SetActive(DeviceInfo.DeviceAspectRatio <= AspectRatio.Resolution4x3);
        _authors16x9.gameObject.SetActive(DeviceInfo.DeviceAspectRatio > AspectRatio.Resolution4x3);

        _firstIntro = new SerializedPrefsBool(_firstIntroPrefsName.EncryptToBase64(), true);
    }

    /// <summary>
    /// Editor helper, run from the inspector context menu, that refills both lists from children
    /// including inactive ones; buttons are found through their tk2dUIItem components.
    /// </summary>
    [ContextMenu("Find all buttons and texts")]
    void FindAllButtonsAndTexts()
    {
        _texts = GetComponentsInChildren<TextMeshPro>(true).ToList();
        _buttons = GetComponentsInChildren<tk2dUIItem>(true).Select(obj => obj.transform).ToList();
    }    
}
