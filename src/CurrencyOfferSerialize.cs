/*
 * Serializable offer set in the inspector. It holds a cost type, a list of currency amounts and a
 * required level. ShopUtilities treats the first entry of the list as the price.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CurrencyOfferSerialize
{
    public ItemCostType _costType;
    [SerializeField]
    private List<CurrencyCost> mCosts;
    [SerializeField]
    private int mLevelMagnitude;

    public List<CurrencyCost> GetCosts()
    {
        return mCosts;
    }

    /// <summary>
    /// The player level the offer requires.
    /// </summary>
    public int GetLevelMagnitude()
    {
        return mLevelMagnitude;
    }
}
