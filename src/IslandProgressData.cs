/*
 * Serializable per-step record of how many completed colorings a step needs, which sprites show
 * that step and where its win bubble attaches. Read-only properties expose the inspector fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class IslandProgressData
{
    public int CompleteCount { get { return _completeCount; } }
    public List<tk2dSprite> ColoredSprites { get { return _coloredSprites; } }
    public Transform BubblePivot { get { return _bubblePivot; } }

    [SerializeField]
    private int _completeCount;
    [SerializeField]
    private List<tk2dSprite> _coloredSprites;
    [SerializeField]
    private Transform _bubblePivot;
}
