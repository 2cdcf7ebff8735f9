/*
 * ScriptableObject holding inspector-set ColoringConfig entries; Configs returns that list itself,
 * not a copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColoringsConfigHolder : ScriptableObject
{
    public const string ResourcesLoadPath = "Configs/ColoringsConfig";

    [SerializeField]
    private List<ColoringConfig> _configs;

    public List<ColoringConfig> Configs
    {
        get
        {
            return _configs;
        }
    }
}
