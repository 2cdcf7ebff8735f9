/*
 * A button that closes the topmost popup through the popup manager.
 */
using Zenject;

public class PopupCloseButton : AbstractButton
{
	[Inject] private readonly PopupManager _popupManager;
	protected override void ButtonAction()
	{
		_popupManager.ClosePopup();
	}
}
