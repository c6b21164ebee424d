using System;
using UnityEngine;

/// <summary>
/// ToCurrency is spent and FromCurrency received, mRate of FromCurrency for one ToCurrency.
/// </summary>
[Serializable]
public class CurrencyConversion
{
    public CurrencyType FromCurrency;
    public CurrencyType ToCurrency;
    [SerializeField]
    private int mRate;

    public int CountForConversion(int toAmount)
    {
        return toAmount * mRate;
    }

    /// <summary>
    /// ToCurrency that covers a FromCurrency shortfall, rounded up: 250 at 100 gives 3.
    /// </summary>
    public int NeedConvertForBuy(int shortfall)
    {
        return (shortfall + mRate - 1) / mRate;
    }
}
