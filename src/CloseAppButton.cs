/*
 * Shows a native confirmation dialog with localized texts before quitting the app.
 */
using SmartLocalization;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class CloseAppButton : AbstractButton
{
    /// <summary>
    /// Guards against stacking dialogs. Only the "No" button resets it, so after Quit the flag
    /// stays set.
    /// </summary>
    private bool _isShowed;

    /// <summary>
    /// A new dialog object is built on each read, so its texts follow the current language.
    /// </summary>
    private MobileSystemDialog CloseAppDialog
    {
        get
        {
            return new MobileSystemDialog(
                LanguageManager.Instance.GetTextValue("Common.Allert.Attention"),
                LanguageManager.Instance.GetTextValue("Common.Allert.CloseApp.Body"),
                new List<MobileSystemDialogButton>() {
                    new MobileSystemDialogButton(LanguageManager.Instance.GetTextValue("Common.Allert.CloseApp.Yes"), CloseApp),
                    new MobileSystemDialogButton(LanguageManager.Instance.GetTextValue("Common.Allert.CloseApp.No"), ClosePopup)
                },
                CloseApp
            );
        }
    }

    /// <summary>
    /// Lets other code request the same dialog without a click.
    /// </summary>
    public void RequestCloseApp()
    {
        ButtonAction();
    }

    protected override void ButtonAction()
    {
        if (!_isShowed)
        {
            _isShowed = true;
            CloseAppDialog.Show();
        }
    }

    void CloseApp() {
        Application.Quit();
    }

    void ClosePopup()
    {
        _isShowed = false;
    }
}
