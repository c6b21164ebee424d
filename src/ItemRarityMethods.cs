/*
 * Maps an item rarity to a fixed opaque display colour: Rare and Epic each have their own, and
 * Common or any other value gets white. GetColorString passes that colour to Utilities.ColorToHex.
 * GetLocalization looks up the term for the rarity's name.
 */
using UnityEngine;

public static class ItemRarityMethods
{
    public static Color GetColor(ItemRarity rarity)
    {
        switch (rarity)
        {
            case ItemRarity.Rare:
                // The arguments are red, green, blue and alpha components in the 0 to 1 range.
                return new Color(0.2f, 0.6f, 1f, 1f);
            case ItemRarity.Epic:
                return new Color(0.7f, 0.3f, 1f, 1f);
            default:
                return Color.white;
        }
    }

    public static string GetColorString(ItemRarity rarity)
    {
        return Utilities.ColorToHex(GetColor(rarity));
    }

    /// <summary>
    /// The rarity's name, from the term "Rarity/&lt;rarity&gt;".
    /// </summary>
    public static string GetLocalization(ItemRarity rarity)
    {
        return I2.Loc.ScriptLocalization.Get("Rarity/" + rarity);
    }
}
