/*
 * On press, checks the internet connection and, on success, opens a mail template with the
 * feedback subject and a body built from an empty string.
 */
using UnityEngine;

public class FeedbackButon : AbstractButton
{
    protected override void ButtonAction()
    {
        InternetConnection.CheckConnection(InternetSuccesses, null, InternetConnection.LostInternetMessage.transition);
    }

    void InternetSuccesses()
    {
        Transition();
    }

    void Transition()
    {
        Feedback.OpenMailTemplate("support@torravoou.com", Feedback.GetFeedbackSubject(), Feedback.GetFeedbackBody(string.Empty));
    }
}
