/*
 * Language selection button tied to LocalizationController, not LocalizationManager. While
 * enabled, it follows the static OnLocalizationChange event and shows an active or inactive look
 * depending on whether the current code equals its localizationCode. Pressing it asks the
 * controller to switch to that code, and the resulting change event refreshes every enabled
 * button.
 */
using System.ComponentModel.Design;

using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LocalizationChangerButton : AbstractButton
{
    [SerializeField]
    protected string localizationCode;

    [SerializeField]
    protected tk2dSprite _stateSprite;

    [SerializeField]
    protected List<GameObject> _activeStateObjects;

    [SerializeField]
    protected List<GameObject> _inativeStateObjects;

    [SerializeField]
    private Color32 activeColor = new Color32(143, 202, 0, 255);

    [SerializeField]
    private Color32 inactiveColor = new Color32(195, 201, 188, 255);
    
    protected override void OnEnable()
    {
        base.OnEnable();

        // Applied once before subscribing, so the look is correct at once and not only after the
        // next change.
        OnLocalizationChanged(LocalizationController.CurrentLanguageCode);

        LocalizationController.OnLocalizationChange += OnLocalizationChanged;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        // The event is static, so unsubscribing here is what stops it from keeping and calling a
        // disabled or destroyed button.
        LocalizationController.OnLocalizationChange -= OnLocalizationChanged;
    }

    protected virtual void OnLocalizationChanged(string languageCode)
    {
        var isActive = languageCode == localizationCode;

        if (_stateSprite != null)
        {
            _stateSprite.color = isActive ? activeColor : inactiveColor;
        }

        // Both lists must be non-null; on a match the active list is shown and the inactive list
        // hidden, and the reverse otherwise.
        _activeStateObjects.ForEach(a =>
        {
            a.SetActive(isActive);
        });

        _inativeStateObjects.ForEach(a =>
        {
            a.SetActive(!isActive);
        });
    }

    protected override void ButtonAction()
    {
        if (localizationCode == LocalizationController.CurrentLanguageCode)
        {
            return;
        }

        LocalizationController.Instance.ChangeLanguage(localizationCode);
    }
}
