/*
 * Base for carousel items: it caches its Transform on first access and offers empty OnSelect and
 * OnDeselect hooks for subclasses.
 */
using UnityEngine;

public class BaseScrollItem : MonoBehaviour
{
    private Transform _transform;

    public Transform CatchedTransform
    {
        get
        {
            if (_transform == null)
            {
                _transform = transform;
            }

            return _transform;
        }
    }

    public virtual void OnSelect()
    {
    }

    public virtual void OnDeselect()
    {
    }
}
