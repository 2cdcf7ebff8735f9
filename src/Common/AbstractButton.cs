using UnityEngine;

/// <summary>
/// Base of the tk2d buttons: a click of the tk2dUIItem on this object runs ButtonPressed, which runs
/// ButtonAction. Subscribed only while enabled.
/// </summary>
public abstract class AbstractButton : MonoBehaviour
{
    private tk2dUIItem _uiItem;
    private Collider _collider;

    /// <summary>
    /// The hit area of the button; turning it off stops taps reaching the button at all.
    /// </summary>
    protected Collider Collider => _collider;

    protected virtual void Awake()
    {
        _uiItem = GetComponent<tk2dUIItem>();
        _collider = GetComponent<Collider>();
    }

    protected virtual void OnEnable()
    {
        if (_uiItem != null)
        {
            _uiItem.OnClick += ButtonPressed;
        }
    }

    protected virtual void OnDisable()
    {
        if (_uiItem != null)
        {
            _uiItem.OnClick -= ButtonPressed;
        }
    }

    protected virtual void ButtonPressed()
    {
        ButtonAction();
    }

    protected virtual void ButtonAction()
    {
    }
}
