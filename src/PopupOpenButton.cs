/*
 * A button that opens the popup chosen in the inspector through the popup manager.
 */
using UnityEngine;
using Zenject;

public class PopupOpenButton : AbstractButton
{
	[Inject] private readonly PopupManager _popupManager;
	
	[SerializeField] private PopupId _popupId;
	
	protected override void ButtonAction()
	{
		_popupManager.ShowPopup(popupId: _popupId);
	}
}
