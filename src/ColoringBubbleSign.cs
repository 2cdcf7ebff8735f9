/*
 * Each frame sets this object's local scale to the signs of its parent's world scale on x and y,
 * undoing a flip of the parent: a parent lossy x of -2 gives local x -1 and a world x of +2.
 */
using UnityEngine;


public class ColoringBubbleSign : MonoBehaviour
{
    private Transform _catchedParent;
    private Transform _catchedTransform;

    void Start()
    {
        _catchedParent = transform.parent;
        _catchedTransform = transform;
        CheckScale();
    }

    private void Update()
    {
        CheckScale();
    }

    void CheckScale()
    {
        // Skipped while the parent's local scale is exactly zero.
        if (_catchedParent.localScale == Vector3.zero) return;
        var sign = new Vector3(Mathf.Sign(_catchedParent.lossyScale.x), Mathf.Sign(_catchedParent.lossyScale.y), 1f);
        if (_catchedTransform.localScale != sign)
        {
            _catchedTransform.localScale = sign;
        }
    }
}
