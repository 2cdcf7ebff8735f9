using System.Collections.Generic;
using ArabicSupport;
using SmartLocalization;
using TMPro;
using UnityEngine;

/// <summary>
/// TextMeshPro labels showing the text of _key in the current language and font. Set again on every
/// language change while enabled.
/// </summary>
public class LocalizationLabel : MonoBehaviour
{
    [SerializeField]
    protected string _key;

    [SerializeField]
    protected List<TextMeshPro> _labels = new List<TextMeshPro>();

    protected virtual void OnEnable()
    {
        // Subscribes first, then applies the current language straight away.
        LocalizationController.OnLocalizationChange += SetLabel;

        SetLabel(LocalizationController.CurrentLanguageCode);
    }

    protected virtual void OnDisable()
    {
        LocalizationController.OnLocalizationChange -= SetLabel;
    }

    /// <summary>
    /// Arabic text is shaped and reversed, and the labels are switched to right to left.
    /// </summary>
    protected virtual void SetLabel(string languageCode)
    {
        var text = LanguageManager.Instance.GetTextValue(_key);
        var isRightToLeft = languageCode == "ar";
        if (isRightToLeft)
        {
            text = StringExtensions.ArabicReverseText(ArabicFixer.Fix(text, false, false));
        }

        // The font is left as it is when the controller has none loaded.
        var font = LocalizationController.Instance != null ? LocalizationController.Font : null;

        _labels.ForEach(a =>
        {
            a.isRightToLeftText = isRightToLeft;
            a.text = text;
            if (font != null)
            {
                a.font = font;
            }
        });
    }
}
