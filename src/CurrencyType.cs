/// <summary>
/// The currencies; TransferToCurrency uses each value's integer as its page index.
/// </summary>
public enum CurrencyType
{
    HARD,
    SOFT,
    SKILLPOINTS,
    PLATINUM,
    FREE
}
