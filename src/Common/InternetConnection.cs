using System;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

/// <summary>
/// Connection check before anything that needs the network. Without a connection the failure
/// callback runs and, unless the message kind is none, a localized system dialog tells the player.
/// </summary>
public static class InternetConnection
{
    /// <summary>
    /// What the player was trying to do; each kind has its own dialog text.
    /// </summary>
    public enum LostInternetMessage
    {
        none,
        transition,
        watchAds,
        messageBox,
        popup
    }

    private const string TitleKey = "LostInternet.Title";
    private const string ButtonKey = "LostInternet.Ok";
    private const string BodyKeyPrefix = "LostInternet.";

    private static bool IsConnected => Application.internetReachability != NetworkReachability.NotReachable;

    public static void CheckConnection(Action progressCallback, Action failedCallback, LostInternetMessage lostMessage)
    {
        if (IsConnected)
        {
            progressCallback?.Invoke();
            return;
        }

        failedCallback?.Invoke();

        if (lostMessage != LostInternetMessage.none)
        {
            ShowLostInternetMessage(lostMessage, null);
        }
    }

    /// <summary>
    /// The callback runs when the dialog is closed, by its button or by dismissing it.
    /// </summary>
    public static void ShowLostInternetMessage(LostInternetMessage message, Action callback)
    {
        var dialog = new MobileSystemDialog(LanguageManager.Instance.GetTextValue(TitleKey),
            LanguageManager.Instance.GetTextValue(BodyKeyPrefix + message),
            new List<MobileSystemDialogButton>
            {
                new MobileSystemDialogButton(LanguageManager.Instance.GetTextValue(ButtonKey), callback)
            },
            callback);

        dialog.Show();
    }
}
