/*
 * Serializable holder for one ColoringImagePaintController. The parameterless constructor serves
 * Unity's serializer, and the other constructor sets the reference directly.
 */
using System;
using UnityEngine;

[Serializable]
public class ColoringImageGroupPaintingStage
{
    [SerializeField] private ColoringImagePaintController _imagePaintController;

    public ColoringImageGroupPaintingStage() {}

    public ColoringImageGroupPaintingStage(ColoringImagePaintController imagePaintController)
    {
        _imagePaintController = imagePaintController;
    }

    public ColoringImagePaintController ImagePaintController => _imagePaintController;
}
