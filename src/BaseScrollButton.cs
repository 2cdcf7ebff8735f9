/*
 * Button that forwards its press to a scroll handler, calling ScrollToRight when _toRight is set
 * and ScrollToLeft otherwise.
 */
using UnityEngine;

public class BaseScrollButton : AbstractButton
{
    [SerializeField] private BaseScrollEventHandler _scroll;
    [SerializeField] private bool _toRight;

    protected override void ButtonAction()
    {
        if (_toRight)
        {
            _scroll.ScrollToRight();
        }
        else
        {
            _scroll.ScrollToLeft();
        }
    }
}
