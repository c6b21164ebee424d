/// <summary>
/// How a characteristic value is displayed: as a plain number, or as a percentage with a multiplier
/// of 100 and a "%" symbol.
/// </summary>
public enum CharactiristicFieldValueType
{
    VALUE,
    PROCENT
}

public static class CharactiristicFieldValueTypeMethods
{
    /// <summary>
    /// Only PROCENT scales; for example, 0.25 × 100 is shown as 25 followed by "%".
    /// </summary>
    public static int GetMultiply(CharactiristicFieldValueType type)
    {
        switch (type)
        {
            case CharactiristicFieldValueType.PROCENT:
                return 100;
            default:
                return 1;
        }
    }

    public static string GetSymbool(CharactiristicFieldValueType type)
    {
        switch (type)
        {
            case CharactiristicFieldValueType.PROCENT:
                return "%";
            default:
                return string.Empty;
        }
    }
}
