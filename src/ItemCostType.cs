/// <summary>
/// Whether an offer is paid with earned currency or with real money.
/// </summary>
public enum ItemCostType
{
    EarnedMoney,
    RealMoney
}
