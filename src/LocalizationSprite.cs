/*
 * Swaps every listed tk2dSprite to a per-language sprite named from _key and the language code,
 * both on enable and on each LocalizationController change, and stops listening when disabled.
 */
using System.Collections.Generic;
using UnityEngine;
 
public class LocalizationSprite : MonoBehaviour
{
    [SerializeField]
    protected string _key;

    [SerializeField]
    protected List<tk2dSprite> _sprites = new List<tk2dSprite>();

    private void OnEnable()
    {
        LocalizationController.OnLocalizationChange += SetSprite;
        
        SetSprite(LocalizationController.CurrentLanguageCode);
    }

    private void OnDisable()
    {
        LocalizationController.OnLocalizationChange -= SetSprite;
    }

    protected virtual void SetSprite(string languageCode)
    {
        // Example: _key "flag" with code "ru" requests "flag_ru", so the sprite collection needs
        // one entry for each language code.
        var spriteName = $"{_key}_{languageCode}";
        
        _sprites.ForEach(a =>
        {
            a.SetSprite(spriteName);
        });
    }  
}
