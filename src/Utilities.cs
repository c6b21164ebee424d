/*
 * Small static helpers: an ads switch kept in SavedData, the store page opened by the app's
 * identifier, and colour to hex text. The ads switch reads as on until DisableAds writes false.
 */
using UnityEngine;

public static class Utilities
{
    public static bool AdsIsEnabled()
    {
        return SavedData.Instance.GetBool(SaveKeys.GetAdsEnabled(), true);
    }

    public static void DisableAds()
    {
        SavedData.Instance.SetBool(SaveKeys.GetAdsEnabled(), false);
    }

    public static void OpenStore()
    {
        Application.OpenURL("market://details?id=" + Application.identifier);
    }

    /// <summary>
    /// "#RRGGBB", for rich text colour tags.
    /// </summary>
    public static string ColorToHex(Color color)
    {
        return string.Format("#{0:X2}{1:X2}{2:X2}", ToByte(color.r), ToByte(color.g), ToByte(color.b));
    }

    static int ToByte(float value)
    {
        // Clamps to 0..1 before scaling. For example, 0.5 scales to 127.5, which rounds to the
        // even 128.
        return (int)System.Math.Round(System.Math.Clamp(value, 0f, 1f) * 255f);
    }
}
