/// <summary>
/// Three item rarities, whose colours chest products reuse.
/// </summary>
public enum ItemRarity
{
    Common,
    Rare,
    Epic
}
