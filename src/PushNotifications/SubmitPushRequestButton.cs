/*
 * A button that confirms the push request on the controller and then closes the top popup.
 */
using Zenject;

namespace PushNotifications
{
	public class SubmitPushRequestButton : AbstractButton
	{
		[Inject] private readonly PopupManager _popupManager;
		[Inject] private readonly PushController _pushController;

		protected override void ButtonAction()
		{
			_pushController.PushRequestConfirm();
			_popupManager.ClosePopup();
		}
	}
}
