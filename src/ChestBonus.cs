/// <summary>
/// Bonus points earned by opening chests; the epic chest opens at MAX_BONUS.
/// </summary>
public static class ChestBonus
{
    public const int MAX_BONUS = 3000;

    public static int Bonus()
    {
        return SavedData.Instance.GetInt(SaveKeys.GetChestBonusKey());
    }

    /// <summary>
    /// Adds the points; true when the total reaches MAX_BONUS.
    /// </summary>
    public static bool EarnBonus(int value)
    {
        int bonus = Bonus() + value;
        SavedData.Instance.SetInt(SaveKeys.GetChestBonusKey(), bonus);
        return bonus >= MAX_BONUS;
    }

    public static void Clear()
    {
        SavedData.Instance.SetInt(SaveKeys.GetChestBonusKey(), 0);
    }
}
