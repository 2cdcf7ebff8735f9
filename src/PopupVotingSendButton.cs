/*
 * Button that forwards its press to the linked voting popup's send action.
 */
using UnityEngine;

public class PopupVotingSendButton : AbstractButton
{
    [SerializeField] PopupVoting _popupVoting;

    protected override void ButtonAction()
    {
        _popupVoting.SendButtonPressed();
    }
}
