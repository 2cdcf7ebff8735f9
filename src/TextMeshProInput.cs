/*
 * Text field drawn by a TextMeshPro object: a tap opens the touch-screen keyboard where supported,
 * and Update copies the keyboard's text into the cached value while it is active. Both the Text
 * setter and Update push the cached text to the display, show the placeholder only when the text
 * is null or empty, and raise OnTextChanged.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// MonoBehavior for control TextMeshPro-text field (including TouchScreenKeyboard).
/// </summary>
public class TextMeshProInput : AbstractButton
{
    [SerializeField]
    private TextMeshPro channelInputField;
    /// <summary>
    /// Empty-object is displayed in the absence of a text channel.
    /// </summary>
    [SerializeField]
    private GameObject emptyDisplayText;

    public event System.Action<string> OnTextChanged;

    private TouchScreenKeyboard keyboard;

    private string _cachedText = string.Empty;

    /// <summary>
    /// Get or set text of TextMeshProInput object.
    /// </summary>
    public string Text
    {
        get { return _cachedText; }
        set
        {
            // Setting the same text again changes nothing and raises no event.
            if (_cachedText != value)
            {
                _cachedText = value;
                channelInputField.text = _cachedText;
                // SetActive is called only when the placeholder state must change.
                if (emptyDisplayText.activeSelf != string.IsNullOrEmpty(_cachedText))
                {
                    emptyDisplayText.SetActive(string.IsNullOrEmpty(_cachedText));
                }
                if (OnTextChanged != null)
                {
                    OnTextChanged.Invoke(_cachedText);
                }
            }
        }
    }

    private void Update()
    {
        if (keyboard != null && keyboard.active)
        {
            // While the keyboard is active its text overwrites the cache every frame, including
            // any Text set meanwhile.
            _cachedText = keyboard.text;
        }
        // The display is written only when it differs from the cache, so a change already applied
        // by the Text setter raises no second event.
        if (!string.Equals(channelInputField.text, _cachedText))
        {
            channelInputField.text = _cachedText;
            if (emptyDisplayText.activeSelf != string.IsNullOrEmpty(_cachedText))
            {
                emptyDisplayText.SetActive(string.IsNullOrEmpty(_cachedText));
            }
            if (OnTextChanged != null)
            {
                OnTextChanged.Invoke(_cachedText);
            }
        }
    }

    protected override void ButtonAction()
    {
        InputFieldClick();
    }

    private void InputFieldClick()
    {
        // No keyboard opens while one is visible; the current text is the starting text, with
        // autocorrection, multiline and secure input off.
        if (TouchScreenKeyboard.isSupported && !TouchScreenKeyboard.visible)
        {
            keyboard = TouchScreenKeyboard.Open(_cachedText, TouchScreenKeyboardType.Default, false, false, false);
        }
    }
}
