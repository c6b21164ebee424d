/*
 * Static helpers that grant and charge what the shop deals in. Rewards go either to a
 * CurrencyBehaviour balance or to the PlayerInventory count by id. A premium package adds every
 * currency amount it lists. Prices come from an offer's first cost: CanBuyOffer compares that cost
 * with the current balance, and WithdrawMoneyAsOffer subtracts it. The player level is also read
 * here, from the save, and it picks the rank icon.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Grants and prices. The player level is the saved int "PlayerLevel".
/// </summary>
public static class ShopUtilities
{
    public static void AddCurrency(CurrencyType type, int amount, bool purchased)
    {
        CurrencyBehaviour.Instance.AddCurrency(type, amount);
    }

    /// <summary>
    /// Currencies go to their balance, items (count of them) to the inventory.
    /// </summary>
    public static void AddReward(RewardType type, string id, int count, bool notify, bool purchased = false)
    {
        switch (type)
        {
            case RewardType.Hard:
                AddCurrency(CurrencyType.HARD, count, purchased);
                break;
            case RewardType.Soft:
                AddCurrency(CurrencyType.SOFT, count, purchased);
                break;
            case RewardType.Platinum:
                AddCurrency(CurrencyType.PLATINUM, count, purchased);
                break;
            // Tank, Turret, Color and Consumable all land here, adding count to the inventory
            // under the id, so the id must be set for these types.
            default:
                PlayerInventory.instance.AddItem(id, count);
                break;
        }
    }

    public static void AddPackage(List<ICustomizationItems> items, bool notify, bool purchased)
    {
        foreach (ICustomizationItems item in items)
        {
            // Each item is granted as many as its GetBuyIncrementValue says, e.g. 1 for a colour.
            AddReward(item.GetRewardType(), item.GetId(), item.GetBuyIncrementValue(), notify, purchased);
        }
    }

    /// <summary>
    /// Adds every currency amount of the package.
    /// </summary>
    public static void AddPremiumOfferPackage(CurrencyOfferSerialize package, bool purchased)
    {
        foreach (CurrencyCost cost in package.GetCosts())
        {
            // The ObscuredInt cost converts to a plain int for the balance.
            AddCurrency(cost.Type, cost.Cost, purchased);
        }
    }

    public static int GetPlayerLevel()
    {
        return SavedData.Instance.GetInt("PlayerLevel", 1);
    }

    public static Sprite GetPlayerLevelRankIcon(int level)
    {
        // Builds the path from the level number, so level 5 loads "Ranks/Rank5".
        return Resources.Load<Sprite>("Ranks/Rank" + level);
    }

    public static CurrencyCost GetPriceByCurrencyOffer(CurrencyOfferSerialize offer)
    {
        // Only the first cost counts as the price, so the list must not be empty.
        return offer.GetCosts()[0];
    }

    public static bool CanBuyOffer(CurrencyOfferSerialize offer)
    {
        CurrencyCost cost = GetPriceByCurrencyOffer(offer);
        // The check passes when the balance at least equals the price: a balance of 250 against a
        // cost of 300 gives false.
        return CurrencyBehaviour.Instance.GetCurency(cost.Type).Value >= cost.Cost;
    }

    public static void WithdrawMoneyAsOffer(CurrencyCost cost)
    {
        // Subtracts the cost without checking the balance, so callers check CanBuyOffer first or
        // the balance can go below zero.
        CurrencyBehaviour.Instance.GetCurency(cost.Type).SpendValue(cost.Cost);
    }

    public static string ToMoneyFormat(int value)
    {
        return StringUtils.GetFormatedInt(value);
    }
}
