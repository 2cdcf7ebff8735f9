using System;
using UnityEngine;

/// <summary>
/// Screen shapes from narrow to wide, so they can be compared with &lt; and &gt;.
/// </summary>
public enum DeviceAspectRatio
{
    ratio_4x3,
    ratio_16x9,
    ratio_2x1
}

public static class AspectRatio
{
    public const DeviceAspectRatio Resolution4x3 = DeviceAspectRatio.ratio_4x3;
}

/// <summary>
/// Screen shape of the device, read from the current screen size (long side over short side).
/// </summary>
public class DeviceInfo
{
    private const float MaxRatio4x3 = 1.4f;
    private const float MaxRatio16x9 = 1.9f;

    public static DeviceAspectRatio DeviceAspectRatio
    {
        get
        {
            float longSide = Math.Max(Screen.width, Screen.height);
            float shortSide = Math.Max(1, Math.Min(Screen.width, Screen.height));
            var ratio = longSide / shortSide;

            if (ratio <= MaxRatio4x3)
            {
                return DeviceAspectRatio.ratio_4x3;
            }

            return ratio <= MaxRatio16x9 ? DeviceAspectRatio.ratio_16x9 : DeviceAspectRatio.ratio_2x1;
        }
    }
}
