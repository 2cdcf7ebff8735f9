/*
 * Base for screen changes: gives subclasses the main camera's transform, and the base ChangeZone
 * never calls onComplete.
 */
using System;
using UnityEngine;

public class ColoringChangeScreenAnimation : MonoBehaviour
{
    protected Transform _mainCamera
    {
        get
        {
            return Camera.main.transform;
        }
    }

    public virtual void ChangeZone(Action onComplete)
    {

    }
}
