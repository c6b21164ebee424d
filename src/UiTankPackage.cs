using System.Collections.Generic;
using Tanks.Data;
using UnityEngine;

/// <summary>
/// The shop's tank package tiles, one per tank_package SKU: a tank, a turret and a colour each.
/// </summary>
public class UiTankPackage : MonoBehaviour
{
    private static readonly string[,] sPackages =
    {
        { "Tank1", "Turret1", "Color1" },
        { "Tank7", "Turret2", "Color1" },
        { "Tank9", "Turret4", "Color2" },
        { "Tank7", "Turret4", "Color2" }
    };

    public static List<ICustomizationItems> GetPackageItems(int index)
    {
        List<ICustomizationItems> items = new List<ICustomizationItems>();
        items.Add(TankLibrary.Instance.GetTankById(sPackages[index, 0]));
        items.Add(TankTurretLibrary.Instance.GetTurretById(sPackages[index, 1]));
        items.Add(TankColorLibrary.Instance.GetColorById(sPackages[index, 2]));
        return items;
    }
}
