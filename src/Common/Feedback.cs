using System;
using SmartLocalization;
using UnityEngine;

/// <summary>
/// Feedback by e-mail: texts from the language files and a mailto: link for the mail client.
/// </summary>
public static class Feedback
{
    public static void OpenMailTemplate(string email, string subject, string body)
    {
        Application.OpenURL("mailto:" + email + "?subject=" + Uri.EscapeDataString(subject ?? string.Empty) +
            "&body=" + Uri.EscapeDataString(body ?? string.Empty));
    }

    public static string GetFeedbackSubject()
    {
        return LanguageManager.Instance.GetTextValue("Feedback.Subject");
    }

    public static string GetRateFeedbackSubject()
    {
        return LanguageManager.Instance.GetTextValue("Feedback.RateSubject");
    }

    /// <summary>
    /// The body text holds {0} where the player's own text goes, followed by the device details.
    /// </summary>
    public static string GetFeedbackBody(string text)
    {
        var body = LanguageManager.Instance.GetTextValue("Feedback.Body");
        var playerText = text ?? string.Empty;
        var message = string.IsNullOrEmpty(body) ? playerText : string.Format(body, playerText);

        return message + "\n\n" + Application.platform + ", " + Screen.width + "x" + Screen.height +
            ", " + LocalizationController.CurrentLanguageCode;
    }
}
