/*
 * Each time it is enabled, shows a random sprite from the list, leaving out the one currently
 * displayed.
 */
using UnityEngine;
using Zenject;
using System.Collections.Generic;

public class LoadScreen : MonoBehaviour {
    
    [SerializeField] private tk2dSprite _charSprite;
    [SerializeField] private List<string> _charSpritesNames;

    void OnEnable () {
        _charSprite.SetSprite(_charSpritesNames.FindAll(obj => obj != _charSprite.CurrentSprite.name).GetRandomItem());
    }
}
