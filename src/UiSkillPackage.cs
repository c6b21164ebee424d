using UnityEngine;

/// <summary>
/// The shop's skill point package tiles, one per skill_package SKU.
/// </summary>
public class UiSkillPackage : MonoBehaviour
{
    private static readonly int[] sAmounts = { 10, 55, 120 };

    public static int GetAmount(int index)
    {
        return sAmounts[index];
    }
}
