/*
 * Rating popup. Each show increments a saved counter and logs the session time together with that
 * count. Tapping a star records a rating and fills only that star. A rating of three or less
 * brings up a text field and a send button, which opens a mail template; four or five leads to the
 * store rating through RateController. Closing before either path has succeeded asks for
 * confirmation in a native dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using SmartLocalization;
using TMPro;
using UnityEngine;
using Zenject;

public class PopupVoting : PopupScreenWindow
{
    [Inject] readonly IContentService _contentService;
    [Inject] PopupManager _popupManager;
    [Inject] AppTimeCounterService _timeCounterService;

    [SerializeField] Transform sendButton;
    [SerializeField] Transform sendButtonDisabled;
    [SerializeField] TextMeshProInput input;
    [SerializeField] List<GameObject> filledStars;
    [SerializeField] List<tk2dUIItem> stars;

    private SerializedPrefsInt _showCounter;
    /// <summary>
    /// Stays 0 until a star is tapped; after that it holds the 1-based position of the tapped star.
    /// </summary>
    int starsCount = 0;
    /// <summary>
    /// Set only by OpenMail and VotingTransition; while it is false, hiding goes through the
    /// confirmation dialog.
    /// </summary>
    bool userVotingSuccess = false;

    protected override void OnShow(Action callback)
    {
        base.OnShow(callback);

        _showCounter = new SerializedPrefsInt("Common.PopupVotingShowCounter", 0);
        _showCounter.Value++;

        var timeInMinutes = _timeCounterService.TotalSessionTimer / 60f;
        List<string> parameters = new List<string>();
        parameters.Add("Time_to_show_vote_(min)");
        parameters.Add(timeInMinutes < 1 ? "1" : timeInMinutes < 3 ? "1-3" : timeInMinutes < 5 ? "3-5" : timeInMinutes < 10 ? "5-10" : timeInMinutes < 30 ? "10-30" : "30+");
        parameters.Add(_showCounter.Value.ToString());
        AnalyticsEventSender.LogEventToAppMetrica("BASE", parameters);
    }

    protected override void OnHide(Action callback)
    {
        if (userVotingSuccess)
        {
            base.OnHide(callback);
        }
        else
        {
            // "Yes" performs the normal base hide with the callback; "No" and the dialog's dismiss
            // callback only re-enable tk2d UI input, leaving the popup open.
            var title = LanguageManager.Instance.GetTextValue("Common.Allert.Attention");
            var message = LanguageManager.Instance.GetTextValue("Popup.Rate.CloseWarning");
            List<MobileSystemDialogButton> buttons = new List<MobileSystemDialogButton>()
            {
                new MobileSystemDialogButton(LanguageManager.Instance.GetTextValue("Popup.Rate.CloseWarning.YesButton"), () => { base.OnHide(callback); }),
                new MobileSystemDialogButton(LanguageManager.Instance.GetTextValue("Popup.Rate.CloseWarning.NoButton"), () => { tk2dUIManager.Instance.InputEnabled = true; })
            };

            var alert = new MobileSystemDialog(title, message, buttons, () => { tk2dUIManager.Instance.InputEnabled = true; });
            alert.Show();
        }
    }

    void OnVotingTextChanged(string inputChanged)
    {
        // An empty text shows the disabled send button and any text shows the live one; SetActive
        // is called only when the state actually changes.
        if (sendButtonDisabled.gameObject.activeSelf != string.IsNullOrEmpty(input.Text))
            sendButtonDisabled.gameObject.SetActive(string.IsNullOrEmpty(input.Text));

        if (sendButton.gameObject.activeSelf != !string.IsNullOrEmpty(input.Text))
            sendButton.gameObject.SetActive(!string.IsNullOrEmpty(input.Text));
    }

    public void SendButtonPressed()
    {
        // Without a connection nothing is sent, and the transition lost-connection message is
        // used.
        InternetConnection.CheckConnection(progressCallback: OpenMail, failedCallback: null, lostMessage: InternetConnection.LostInternetMessage.transition);
    }

    void OpenMail()
    {
        // Mailing counts as a completed vote: this flag and RateController's voting flag are both
        // set before the popup closes 0.1 s later.
        userVotingSuccess = true;

        RateController.Instance.IsVotingAvailibale.Value = false;

        MailTransition();
        Invoke("RealHide", 0.1f);
    }

    void MailTransition()
    {
        Feedback.OpenMailTemplate("support@studio.example", Feedback.GetRateFeedbackSubject(), Feedback.GetFeedbackBody(input.Text));
    }

    void StarPressed(tk2dUIItem item)
    {
        // IndexOf returns -1 for an item not in the list, which gives 0; tapping the third star
        // gives 3.
        starsCount = stars.IndexOf(item) + 1;

        var timeInMinutes = _timeCounterService.TotalSessionTimer / 60f;
        List<string> parameters = new List<string>();
        parameters.Add("Time_to_tap_vote_(min)");
        parameters.Add(timeInMinutes < 1 ? "1" : timeInMinutes < 3 ? "1-3" : timeInMinutes < 5 ? "3-5" : timeInMinutes < 10 ? "5-10" : timeInMinutes < 30 ? "10-30" : "30+");
        parameters.Add(starsCount.ToString());
        AnalyticsEventSender.LogEventToAppMetrica("BASE", parameters);

        // Only the star at index starsCount - 1 stays filled; for example, a rating of 4 fills
        // index 3 and clears the rest.
        for (int i = 0; i < filledStars.Count; i++)
        {
            if (filledStars[i].activeSelf != (i == starsCount - 1))
                filledStars[i].SetActive(i == starsCount - 1);
        }

        // Ratings of 1 to 3 lead to feedback: all stars shrink over 0.5 s, and when the last one
        // finishes, the disabled send button and the input grow in.
        if (starsCount <= 3)
        {
            stars.ForEach(star =>
            {
                if (stars.Last() == star)
                {
                    star.transform.DOScale(Vector3.zero, 0.5f).OnComplete(() =>
                    {
                        sendButtonDisabled.gameObject.SetActive(true);
                        sendButtonDisabled.DOScale(Vector3.one, 0.5f);
                        input.transform.DOScale(Vector3.one, 0.5f);
                    });
                }
                else
                {
                    star.transform.DOScale(Vector3.zero, 0.5f);
                }
            });
        }
        else
        {
            // Ratings of 4 or 5 wait 0.2 s after a successful connection check before
            // VotingTransition runs.
            InternetConnection.CheckConnection(progressCallback: () => { Invoke("VotingTransition", 0.2f); }, failedCallback: null, lostMessage: InternetConnection.LostInternetMessage.transition);
        }
    }

    void VotingTransition()
    {
        userVotingSuccess = true;

        RateController.Instance.RateNow();

        // In the paid version the popup is not closed here.
        if (!_contentService.IsPaidVersion)
            Invoke("RealHide", 0.1f);
    }

    void RealHide()
    {
        _popupManager.ClosePopup();
    }

    void OnEnable()
    {
        // Every enable restores the initial state: input and disabled send button at zero scale,
        // no star filled and the live send button off.
        input.transform.localScale = Vector3.zero;
        sendButtonDisabled.localScale = Vector3.zero;

        filledStars.ForEach(star => star.SetActive(false));
        sendButton.gameObject.SetActive(false);

        input.OnTextChanged += OnVotingTextChanged;

        stars.ForEach(star =>
        {
            star.OnClickUIItem += StarPressed;
        });
    }

    void OnDisable()
    {
        // These handlers are added in OnEnable, so removing them here keeps repeated enable cycles
        // from stacking subscriptions.
        input.OnTextChanged -= OnVotingTextChanged;

        stars.ForEach(star =>
        {
            star.OnClickUIItem -= StarPressed;
        });
    }
}
