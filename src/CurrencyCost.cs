/*
 * Serializable pair of a currency type and an amount stored as an ObscuredInt.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class CurrencyCost
{
    public CurrencyType Type;
    public ObscuredInt Cost;
}
