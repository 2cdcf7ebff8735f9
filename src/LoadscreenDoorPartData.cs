/*
 * Serializable inspector record of a Transform and two Vector3 values, ShowWp and HideWp, exposed
 * through read-only properties; nothing here moves the Transform.
 */
using System;
using UnityEngine;
 
[Serializable]
public class LoadscreenDoorPartData
{
    [SerializeField]
    private Transform _part;
 
    [SerializeField]
    private Vector3 _showWp;
 
    [SerializeField]
    private Vector3 _hideWp;
 
    public Transform Part {
        get {
            return _part;
        }
    }
 
    public Vector3 ShowWp {
        get { return _showWp; }
    }
 
    public Vector3 HideWp {
        get { return _hideWp; }
    }
}
