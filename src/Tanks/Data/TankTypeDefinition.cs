/*
 * Describes one tank as a serializable ICustomizationItems entry. Characteristics and upgrades
 * come from components on displayPrefab, ownership from PlayerInventory, and names and
 * descriptions from "Tanks/" localization keys. The required level comes from the offer and,
 * together with the player level, decides whether the tank can be unlocked.
 */
using System;
using Tanks.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tanks.Data
{
    [Serializable]
    public struct TankTypeDefinition : ICustomizationItems
    {
        public string id;
        public string name;
        public string description;
        public Sprite icon;
        public GameObject displayPrefab;
        public int cost;
        [Header ("Characteristics")]
        public int armourRating;
        public int speedRating;
        public int refireRating;
        public ItemRarity rarity;
        public CurrencyOfferSerialize offer;

        private CharactiristicsHolder holder;

        /// <summary>
        /// GetComponent runs on each call, so a prefab without the component gives null.
        /// </summary>
        public CharactiristicsHolder GetCharacteristicsHolder()
        {
            return displayPrefab.GetComponent<CharactiristicsHolder>();
        }

        public UpgradesHolder GetUpgradeHolder()
        {
            return displayPrefab.GetComponent<UpgradesHolder>();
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
            return RewardType.Tank;
        }

        public ItemRarity GetRarity()
        {
            return rarity;
        }

        public string GetLocalizedName()
        {
            // Keys are "Tanks/" + id, and the same with "Description" appended; both results are
            // trimmed.
            return I2.Loc.ScriptLocalization.Get("Tanks/" + GetId()).Trim();
        }

        public string GetLocalizedDescription()
        {
            return I2.Loc.ScriptLocalization.Get("Tanks/" + GetId() + "Description").Trim();
        }

        public GameObject GetObject()
        {
            return displayPrefab;
        }

        public int GetBuyIncrementValue()
        {
            return 1;
        }

        /// <summary>
        /// Falls back to 0 when offer is null.
        /// </summary>
        public int GetRequiredLevel()
        {
            int levelMagnitude = 0;
            var offerSerialize = GetOffer();
            if (offerSerialize != null)
            {
                levelMagnitude = offerSerialize.GetLevelMagnitude();
            }

            return levelMagnitude;
        }

        public bool HaveUpgrades()
        {
            return GetUpgradeHolder() != null;
        }

        /// <summary>
        /// True only for a tank not yet owned whose required level is at most the player level; a
        /// required level of 6 at player level 5 gives false.
        /// </summary>
        public bool CanBeUnlocked()
        {
            return !IsBuyed() && !(GetRequiredLevel() > ShopUtilities.GetPlayerLevel());
        }
    }
}
