/// <summary>
/// The two chest rarity tiers, Common and Epic.
/// </summary>
public enum ChestRarity
{
    Common,
    Epic
}
