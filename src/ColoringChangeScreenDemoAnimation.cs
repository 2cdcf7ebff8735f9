/*
 * Switches zones instantly: the camera jumps to the target's x and y, keeps its own z, and
 * onComplete runs before ChangeZone returns.
 */
using System;
using UnityEngine;

public class ColoringChangeScreenDemoAnimation : ColoringChangeScreenAnimation
{
    [SerializeField]
    private Transform _newMainCameraPos;

    public override void ChangeZone(Action onComplete)
    {
        _mainCamera.position = new Vector3(_newMainCameraPos.position.x, _newMainCameraPos.position.y, _mainCamera.position.z);

        if (onComplete != null)
        {
            onComplete();
        }
    }
}
