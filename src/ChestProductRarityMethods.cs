using UnityEngine;

/// <summary>
/// Chest products use the item rarities, so they take the items' colours.
/// </summary>
public static class ChestProductRarityMethods
{
    public static Color GetColor(ItemRarity rarity)
    {
        return ItemRarityMethods.GetColor(rarity);
    }
}
