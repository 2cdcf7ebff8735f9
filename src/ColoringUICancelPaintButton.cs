/*
 * Button that forwards its press to the coloring controller's cancel-paint handler.
 */
using UnityEngine;
using Zenject;

public class ColoringUICancelPaintButton : AbstractButton {

    [Inject]
    private ColoringController _coloringController;

    protected override void ButtonAction()
    {
        _coloringController.CancelPaintButtonPressed();
    }
}
