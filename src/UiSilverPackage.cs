using UnityEngine;

/// <summary>
/// The shop's silver (SOFT) package tiles, one per silver_package SKU.
/// </summary>
public class UiSilverPackage : MonoBehaviour
{
    private static readonly int[] sAmounts = { 5000, 27500, 60000, 125000 };

    public static int GetAmount(int index)
    {
        return sAmounts[index];
    }
}
