using System;
using Tanks.Data;
using UnityEngine;

/// <summary>
/// An entry of UpgradesHolder: the id of an upgrade of TankUpgradesLibrary.
/// </summary>
[Serializable]
public class UpgradeReference
{
    [SerializeField]
    private string mUpgradeId;

    public ICustomizationItems GetUpgradeDefinition()
    {
        return TankUpgradesLibrary.Instance.GetUpgradeById(mUpgradeId);
    }
}
