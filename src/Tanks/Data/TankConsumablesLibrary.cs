/*
 * Defines consumable shop items and a persistent singleton that stores them in a serialized array.
 * Each ConsumableTypeDefinition answers the ICustomizationItems queries: ownership through
 * PlayerInventory, localized text through I2 keys built from its id, and unlock eligibility by
 * comparing its offer's level requirement with the player level. The library looks entries up by
 * index or id and copies the array into new lists.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Tanks.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tanks.Data
{
    [Serializable]
    public struct ConsumableTypeDefinition : ICustomizationItems
    {
        public string id;
        public Sprite icon;
        public GameObject prefab;
        public ItemRarity rarity;
        public CurrencyOfferSerialize offer;
        public ConsumableType effectType;
        /// <summary>
        /// ObscuredFloat from the anti-cheat library keeps the value obscured in memory; the
        /// getters below convert it to a plain float.
        /// </summary>
        public ObscuredFloat effectAmount;
        public ObscuredFloat reloadTime;

        public AudioClip[] useSound;

        public CharactiristicsHolder GetCharacteristicsHolder()
        {
            return prefab.GetComponent<CharactiristicsHolder>();
        }

        public UpgradesHolder GetUpgradeHolder()
        {
            //Consumables dont upgrades atm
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

        /// <summary>
        /// Ownership is whatever PlayerInventory reports for this id.
        /// </summary>
        public bool IsBuyed()
        {
            return PlayerInventory.instance.HaveItem(id);
        }

        public RewardType GetRewardType()
        {
            return RewardType.Consumable;
        }

        public ItemRarity GetRarity()
        {
            return rarity;
        }

        public string GetLocalizedName()
        {
            return I2.Loc.ScriptLocalization.Get("Consumables/" + GetId()).Trim();
        }

        public string GetLocalizedDescription()
        {
            // The localized template gets the bold white name as {0} and the per-purchase amount
            // (10) as {1}.
            return string.Format(I2.Loc.ScriptLocalization.Get("Consumables/" + GetId() + "Description").Trim(), 
                "<b><color=white>" + GetLocalizedName() + "</color></b>",
                "<b><color=white>" + GetBuyIncrementValue() + "</color></b>");
        }

        public GameObject GetObject()
        {
            return null;
        }

        /// <summary>
        /// Each purchase grants 10 units, while turrets, tanks and upgrades return 1.
        /// </summary>
        public int GetBuyIncrementValue()
        {
            return 10;
        }

        /// <summary>
        /// Required level is 0 when there is no offer, otherwise the offer's level magnitude.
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

        public float GetReloadTime()
        {
            return reloadTime;
        }
        
        public float GetEffectAmount()
        {
            return effectAmount;
        }
        
        public AudioClip[] GetUseSounds()
        {
            return useSound;
        }

        public ConsumableType GetEffectType()
        {
            return effectType;
        }

        public bool HaveUpgrades()
        {
            return GetUpgradeHolder() != null;
        }

        public bool CanBeUnlocked()
        {
            // Unlockable only when not yet owned and the required level does not exceed the player
            // level; for example, a required level of 5 passes at player level 5 and fails at 4.
            return !IsBuyed() && !(GetRequiredLevel() > ShopUtilities.GetPlayerLevel());
        }
    }

    public class TankConsumablesLibrary : PersistentSingleton<TankConsumablesLibrary>
    {
        [SerializeField]
        private ConsumableTypeDefinition[] consumbalesDefinitions;

        protected override void Awake()
        {
            base.Awake();

            if (consumbalesDefinitions.Length == 0)
            {
                Debug.Log("<color=red>WARNING: No tanks have been defined in the Tank Library!</color>");
            }
        }

        public ConsumableTypeDefinition GetConsumableDataForIndex(int index)
        {
            // Logs when index is negative or index + 1 > Length (for example Length 3 and index 3
            // gives 4 > 3), but the access below still runs and throws for such indexes.
            if (index < 0 || index + 1 > consumbalesDefinitions.Length)
            {
                Debug.Log("<color=red>WARNING: Requested tank data index exceeds definition array bounds.</color>");
            }

            return consumbalesDefinitions[index];
        }

        /// <summary>
        /// Each struct is boxed into the interface for the comparison; returns the first id match
        /// or null.
        /// </summary>
        public ICustomizationItems GetConsumableById(string id)
        {
            ICustomizationItems items = null;
            for (int i = 0; i < consumbalesDefinitions.Length; i++)
            {
                ICustomizationItems consumableI = consumbalesDefinitions[i];
                if (consumableI.GetId() == id)
                {
                    items = consumableI;
                    break;
                }
            }
            return items;
        }

        public List<ICustomizationItems> GetConsumablesInterface()
        {
            List<ICustomizationItems> tmpConsumablesList = new List<ICustomizationItems>();

            int size = consumbalesDefinitions.Length;
            for (var i = 0; i < size; i++)
            {
                tmpConsumablesList.Add(consumbalesDefinitions[i]);
            }

            return tmpConsumablesList;
        }

        /// <summary>
        /// Returns a new list of struct copies, so changes to its elements do not reach the
        /// library's array.
        /// </summary>
        public List<ConsumableTypeDefinition> GetConsumables()
        {
            List<ConsumableTypeDefinition> tmpConsumablesList = new List<ConsumableTypeDefinition>();

            int size = consumbalesDefinitions.Length;
            for (var i = 0; i < size; i++)
            {
                tmpConsumablesList.Add(consumbalesDefinitions[i]);
            }

            return tmpConsumablesList;
        }

        public int GetNumberOfDefinitions()
        {
            return consumbalesDefinitions.Length;
        }
    }

}
