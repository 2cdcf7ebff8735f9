/*
 * Serializable pair that links a coloring id to the transform shown for it in the recommendation
 * popup; its text form is the id's name.
 */
using UnityEngine;

[System.Serializable]
public class PopupRecommendFiller 
{
    public ColoringID ColoringId;
    public Transform Filler;

    public override string ToString()
    {
        return ColoringId.ToString();
    }
}
