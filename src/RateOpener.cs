/*
 * Button that shows the Push popup, passing as the third argument an action that loads the
 * coloring choice level.
 */
using System;
using Zenject;

public class RateOpener : AbstractButton
{
	[Inject]
    private LevelChanger _levelChanger = null;
	[Inject]
	private PopupManager _popupManager = null;

	protected override void ButtonAction()
    {
		_popupManager.ShowPopup(PopupId.Push, null, new Action(() => { _levelChanger.StartLoadLevel(LevelId.ColoringChoose, true); }));
    }
}
