/*
 * Reparents this object under the main camera once, at Start.
 */
using UnityEngine;

public class AttacheObjectToCamera : MonoBehaviour
{
    private Transform transformCamera;

    void Start ()
    {
        transform.SetParent(Camera.main.transform);
    }
}
