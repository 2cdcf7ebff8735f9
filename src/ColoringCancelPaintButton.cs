/*
 * Overrides ButtonAction with an empty body, so a press runs no action of its own.
 */
using UnityEngine;

public class ColoringCancelPaintButton : AbstractButton
{
    protected override void ButtonAction()
    {

    }
}
