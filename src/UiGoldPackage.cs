using UnityEngine;

/// <summary>
/// The shop's gold (HARD) package tiles, one per gold_package SKU.
/// </summary>
public class UiGoldPackage : MonoBehaviour
{
    private static readonly int[] sAmounts = { 100, 550, 1200, 2500, 6500 };

    public static int GetAmount(int index)
    {
        return sAmounts[index];
    }
}
