/*
 * Serializable pairing of a LocalizationCode string with a FontAutoSizeMax float, both public
 * fields that the constructor sets together.
 */
using System;
 
[Serializable]
public class CustomTextMeshProParams
{
    public string LocalizationCode;

    public float FontAutoSizeMax;

    public CustomTextMeshProParams(string localizationCode, float fontAutoSizeMax)
    {
        LocalizationCode = localizationCode;
        FontAutoSizeMax = fontAutoSizeMax;
    }
}
