/*
 * A colour as a shop item. Ownership is whether the player inventory holds its id, and the
 * required level comes from its offer, or 0 without one. It has no characteristics, upgrades or
 * scene object, and each purchase adds one. As a struct, it is copied when it is handed out as an
 * ICustomizationItems.
 */
using System;
using UnityEngine;

namespace Tanks.Data
{
    /// <summary>
    /// Colour shop item; owned through the player inventory, terms "Colors/&lt;id&gt;".
    /// </summary>
    [Serializable]
    public struct TankColorDefinition : ICustomizationItems
    {
        public string id;
        public Sprite icon;
        public ItemRarity rarity;
        public CurrencyOfferSerialize offer;

        public CharactiristicsHolder GetCharacteristicsHolder()
        {
            return null;
        }

        public UpgradesHolder GetUpgradeHolder()
        {
            return null;
        }

        public string GetId()
        {
            return id;
        }

        public Sprite GetIcon()
        {
            return icon;
        }

        public CurrencyOfferSerialize GetOffer()
        {
            return offer;
        }

        public bool IsBuyed()
        {
            return PlayerInventory.instance.HaveItem(id);
        }

        public RewardType GetRewardType()
        {
            return RewardType.Color;
        }

        public ItemRarity GetRarity()
        {
            return rarity;
        }

        public string GetLocalizedName()
        {
            // Names and descriptions are trimmed of surrounding whitespace; a description's term
            // is the id followed by "Description".
            return I2.Loc.ScriptLocalization.Get("Colors/" + GetId()).Trim();
        }

        public string GetLocalizedDescription()
        {
            return I2.Loc.ScriptLocalization.Get("Colors/" + GetId() + "Description").Trim();
        }

        public GameObject GetObject()
        {
            return null;
        }

        public int GetBuyIncrementValue()
        {
            return 1;
        }

        public int GetRequiredLevel()
        {
            int levelMagnitude = 0;
            // A colour with no offer needs level 0, so any player level meets it.
            if (offer != null)
            {
                levelMagnitude = offer.GetLevelMagnitude();
            }
            return levelMagnitude;
        }

        public bool HaveUpgrades()
        {
            return false;
        }

        public bool CanBeUnlocked()
        {
            // Needs both: not owned, and required level at most the player level. A required level
            // of 5 against player level 3 gives false; at player level 5 it gives true.
            return !IsBuyed() && !(GetRequiredLevel() > ShopUtilities.GetPlayerLevel());
        }
    }
}
