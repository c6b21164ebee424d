/// <summary>
/// The three ways a chest can be offered: Dialy, Ads and Bonus.
/// </summary>
public enum ChestSellType
{
    Dialy,
    Ads,
    Bonus
}
