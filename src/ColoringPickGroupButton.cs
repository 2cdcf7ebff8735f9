/// <summary>
/// A pick button for an image group: a press asks the bound ColoringController to pick the group
/// set in SetBinding for painting, but only while activated. Deactivate also disables the collider
/// so that presses stop arriving.
/// </summary>
public class ColoringPickGroupButton : AbstractButton
{
    private ColoringController _coloringController;
    private ColoringImageGroupController _coloringImageGroup;
    private bool _chooseEnabled = true;

    public void Activate()
    {
        _chooseEnabled = true;
        Collider.enabled = true;
    }

    public void Deactivate()
    {
        _chooseEnabled = false;
        Collider.enabled = false;
    }

    protected override void ButtonAction()
    {
        if (!_chooseEnabled)
        {
            return;
        }

        _coloringController.PickImageForPaint(_coloringImageGroup);
    }

    public void SetBinding(ColoringController coloringController, ColoringImageGroupController coloringImageGroup)
    {
        _coloringController = coloringController;
        _coloringImageGroup = coloringImageGroup;
    }
}
