/// <summary>
/// PlayerPrefs-like access over the save.
/// </summary>
public static class PlayerPrefsExtended
{
    public static bool SetInt(string key, int value)
    {
        SavedData.Instance.SetInt(key, value);
        return true;
    }

    public static bool HasKey(string key)
    {
        return SavedData.Instance.HasKey(key);
    }
}
