/// <summary>
/// Saved totals, under "Stat_&lt;name&gt;".
/// </summary>
public class StatisticTracker
{
    public static readonly StatisticTracker Instance = new StatisticTracker();

    public void AddStatisticValue(string name, int value)
    {
        // Reads the saved total and writes it back increased: 5 plus 3 stores 8.
        SavedData.Instance.SetInt("Stat_" + name, SavedData.Instance.GetInt("Stat_" + name) + value);
    }
}
