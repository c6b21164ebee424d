/// <summary>
/// Returns fixed key strings for stored values; SavedData reads InGameTimeElapsed to count played
/// time and to choose between saves.
/// </summary>
public class SaveKeys
{
    public static string GetInGameTimeElapsedKey()
    {
        return "InGameTimeElapsed";
    }

    public static string GetFreeGoldLastTimeWatchedKey()
    {
        return "FreeGoldWatch";
    }

    public static string GetAdsEnabled()
    {
        return "AdsEnabled";
    }

    public static string GetChestsLastOpenKey()
    {
        return "ChestLastOpen";
    }

    public static string GetChestBonusKey()
    {
        return "ChestBonus";
    }
}
