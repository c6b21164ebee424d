using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The upgrades an item's prefab offers.
/// </summary>
public class UpgradesHolder : MonoBehaviour
{
    [SerializeField]
    private List<UpgradeReference> mUpgrades;

    public List<UpgradeReference> GetUpgradeList()
    {
        return mUpgrades;
    }
}
