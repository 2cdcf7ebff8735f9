/*
 * Places this object just below a header text, then shifts it up by the serialized offset. It
 * waits for the end of the frame so the header's rendered height is available.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class PopupSettingsHardCode : MonoBehaviour
{
    [SerializeField] TextMeshPro _header;
    [SerializeField] float _offset;

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        transform.position = _header.transform.position - (Vector3.up * _header.renderedHeight);
        transform.position += Vector3.up * _offset;
    }
}
