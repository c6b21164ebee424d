using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The currencies and their conversions; created from Resources/CurrencyBehaviour when first asked for.
/// </summary>
public class CurrencyBehaviour : MonoBehaviour
{
    private static CurrencyBehaviour sInstance;

    [SerializeField]
    private List<Currency> mCurrencies;
    [SerializeField]
    private List<CurrencyConversion> mConversions;

    public static CurrencyBehaviour Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = Instantiate(Resources.Load<CurrencyBehaviour>("CurrencyBehaviour"));
                DontDestroyOnLoad(sInstance.gameObject);
            }
            return sInstance;
        }
    }

    void Awake()
    {
        for (int i = 0; i < mCurrencies.Count; i++)
        {
            mCurrencies[i] = Instantiate(mCurrencies[i]);
        }
    }

    public Currency GetCurency(CurrencyType type)
    {
        foreach (Currency currency in mCurrencies)
        {
            if (currency.Type == type)
            {
                return currency;
            }
        }
        return null;
    }

    public void AddCurrency(CurrencyType type, int value)
    {
        GetCurency(type).Value += value;
    }

    /// <summary>
    /// The conversion that gives the currency type, or null.
    /// </summary>
    public CurrencyConversion GetCurencyConversion(CurrencyType type)
    {
        foreach (CurrencyConversion conversion in mConversions)
        {
            if (conversion.FromCurrency == type)
            {
                return conversion;
            }
        }
        return null;
    }

    /// <summary>
    /// Spends count of ToCurrency and adds what it converts into to FromCurrency.
    /// </summary>
    public void MakeConverstion(CurrencyConversion conversion, int count)
    {
        GetCurency(conversion.ToCurrency).SpendValue(count);
        AddCurrency(conversion.FromCurrency, conversion.CountForConversion(count));
    }
}
