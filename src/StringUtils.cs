/*
 * Formats whole numbers with comma thousands separators, as in chest prize counts.
 */
using System.Globalization;

public static class StringUtils
{
    /// <summary>
    /// Thousands separated: 2000 gives "2,000".
    /// </summary>
    public static string GetFormatedInt(int value)
    {
        // Invariant culture keeps commas whatever the device locale; -1500 gives "-1,500".
        return value.ToString("N0", CultureInfo.InvariantCulture);
    }
}
