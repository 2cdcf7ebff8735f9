// Stand-in for the native dialog plug-in's MNPopup (global namespace). Not its code; written from this game's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Show() prints the dialog and makes it Current; the host answers with HostPress(n): n = 1-based button in the
/// order added, 0 = dismiss (back key / tap outside). A button press does not call the dismiss listener.
/// </summary>
public class MNPopup
{
    public static MNPopup Current { get; private set; }

    static MNPopup() { Engine.Resetting += () => Current = null; }

    private readonly string title, message;
    private readonly List<KeyValuePair<string, Action>> actions = new List<KeyValuePair<string, Action>>();
    private Action dismiss;

    public MNPopup(string title, string message)
    {
        this.title = title;
        this.message = message;
    }

    public void AddAction(string title, Action callback) => actions.Add(new KeyValuePair<string, Action>(title, callback));

    public void AddDismissListener(Action callback) => dismiss = callback;

    public void Show()
    {
        Current = this;
        var buttons = string.Join(" ", actions.Select((a, i) => $"{i + 1}) {a.Key}"));
        Engine.Print($"[dialog] \"{title}\" \"{message}\" buttons: {buttons}");
    }

    /// <summary>Closes the open dialog, then runs the chosen button's action (or the dismiss listener for 0).</summary>
    public static void HostPress(int n)
    {
        var popup = Current;
        if (popup == null || n < 0 || n > popup.actions.Count)
        {
            Engine.Print(popup == null ? "[dialog] no dialog is open" : $"[dialog] no button {n}");
            return;
        }
        Current = null;
        if (n == 0)
        {
            Engine.Print("[dialog] dismissed");
            if (popup.dismiss != null) Engine.Safe(popup.dismiss);
            return;
        }
        var action = popup.actions[n - 1];
        Engine.Print($"[dialog] pressed {action.Key}");
        if (action.Value != null) Engine.Safe(action.Value);
    }
}
