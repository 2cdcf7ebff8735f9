/*
 * Button that stores its configured coloring id as the chosen coloring in the injected GameData.
 */
using Zenject;
using UnityEngine;

public class ChooseColoringButton : AbstractButton
{
	[Inject]
	private GameData _gameData = null;

	[SerializeField]
	private ColoringID _coloringID = ColoringID.none;

	protected override void ButtonAction()
	{
		_gameData.ChoosedColoring = _coloringID;
	}
}
