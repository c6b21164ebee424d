using UnityEngine;

/// <summary>
/// What the tank, turret, colour, upgrade and consumable definitions share.
/// </summary>
public interface ICustomizationItems
{
    CharactiristicsHolder GetCharacteristicsHolder();
    UpgradesHolder GetUpgradeHolder();
    string GetId();
    Sprite GetIcon();
    CurrencyOfferSerialize GetOffer();
    bool IsBuyed();
    RewardType GetRewardType();
    ItemRarity GetRarity();
    string GetLocalizedName();
    string GetLocalizedDescription();
    GameObject GetObject();
    int GetBuyIncrementValue();
    int GetRequiredLevel();
    bool HaveUpgrades();
    bool CanBeUnlocked();
}
