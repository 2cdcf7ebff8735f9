/*
 * Shows a native dialog with a title, body and labelled buttons, and calls the optional dismiss
 * callback when it closes. Each MobileSystemDialogButton pairs a label with an optional action.
 * Only Android builds an MNPopup; on other platforms Show does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MobileSystemDialog
{
    private string _titleText;
    private string _bodyText;
    private Action _onDissmiss;
    private List<MobileSystemDialogButton> _buttons = new List<MobileSystemDialogButton>();

    public MobileSystemDialog(string titleText, string bodyText, List<MobileSystemDialogButton> buttons, Action onDissmiss = null)
    {
        _onDissmiss = onDissmiss;
        _titleText = titleText;
        _bodyText = bodyText;
        // The caller's list is kept by reference, so changing it before Show changes the buttons
        // shown.
        _buttons = buttons;
    }

    public void Show()
    {
        // A dialog without buttons is refused with an error log and never shown.
        if (_buttons == null || _buttons.Count == 0)
        {
            Debug.LogError("MobileSystemDialog _buttons.Count = 0");
            return;
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            var popup = new MNPopup(_titleText, _bodyText);
            foreach (var buton in _buttons)
            {
                // The wrapper's Action method is passed rather than the stored delegate, so a
                // button made without an action still has a callback, which does nothing.
                popup.AddAction(buton.ButtonLabel, buton.Action);
            }
            popup.AddDismissListener(() => { _onDissmiss?.Invoke(); });
            popup.Show();
        }
    }
}

public class MobileSystemDialogButton
{
    public string ButtonLabel;

    private Action _action;

    public MobileSystemDialogButton(string buttonLabel, Action action = null)
    {
        ButtonLabel = buttonLabel;
        _action = action;
    }

    public void Action()
    {
        _action?.Invoke();
    }
}
