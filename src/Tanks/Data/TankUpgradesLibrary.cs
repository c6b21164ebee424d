/*
 * Defines upgrade items and a persistent singleton that stores them in a serialized array. Unlike
 * the other item kinds, TankUpgradesDefinition checks ownership with a PlayerPrefsExtended key
 * equal to its id, and it exposes no characteristics, upgrade holder or object. The library looks
 * upgrades up by index or id and returns them as a new ICustomizationItems list.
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
    public struct TankUpgradesDefinition : ICustomizationItems
	{
		public string id;
		public GameObject prefab;
		public Sprite icon;
		public UpgradeEffect effect;
		[Header("Use this onlu for some characteristics Changes")]
		public ObscuredFloat characterisicFieldValue;
		
		public ItemRarity rarity;
        public CurrencyOfferSerialize offer;

        /// <summary>
        /// There is no characteristics or upgrade holder, and HaveUpgrades below likewise returns
        /// false.
        /// </summary>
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

		/// <summary>
		/// Owned means a PlayerPrefsExtended key named by the id exists, not an inventory entry.
		/// </summary>
		public bool IsBuyed()
		{
			return PlayerPrefsExtended.HasKey(id);
		}

		public ItemRarity GetRarity()
		{
			return rarity;
		}

		public RewardType GetRewardType()
		{
			return RewardType.Color;
		}
		
		public string GetLocalizedName()
		{
			return I2.Loc.ScriptLocalization.Get("Upgrades/" + GetId()).Trim();
		}
		
		public string GetLocalizedDescription()
		{
			return I2.Loc.ScriptLocalization.Get("Upgrades/" + GetId() + "Description").Trim();
		}

		public GameObject GetObject()
		{
			return null;
		}
		
		public int GetBuyIncrementValue()
		{
			return 1;
		}

		public bool HaveUpgrades()
		{
			return false;
		}

        /// <summary>
        /// Requires the upgrade to be unowned and its required level to be at most the player
        /// level; with no offer the required level is 0.
        /// </summary>
        public bool CanBeUnlocked()
        {
            return !IsBuyed() && !(GetRequiredLevel() > ShopUtilities.GetPlayerLevel());
        }
    }


    public class TankUpgradesLibrary : PersistentSingleton<TankUpgradesLibrary>
	{
		[SerializeField]
		private TankUpgradesDefinition[] m_TankUpgrades;

		protected override void Awake()
		{
			base.Awake();

			if (m_TankUpgrades.Length == 0)
			{
				Debug.Log("<color=red>WARNING: No tank decorations have been defined in the Decorations Library!</color>");
			}
		}

		public TankUpgradesDefinition GetUpgradeForIndex(int index)
		{
			// The check only logs; out-of-range indexes still throw at the access below.
			if (index >= m_TankUpgrades.Length)
			{
				Debug.Log("<color=red>WARNING: Requested index exceeds Decorations Library bounds!</color>");
			}

			return m_TankUpgrades[index];
		}

		public ICustomizationItems GetUpgradeById(string id)
		{
			ICustomizationItems items = null;
			for (int i = 0; i < m_TankUpgrades.Length; i++)
			{
				ICustomizationItems itemI = m_TankUpgrades[i];
				if (itemI.GetId() == id)
				{
					items = itemI;
					break;
				}
			}
			
			return items;
		}

		/// <summary>
		/// Compares the given item's id with each upgrade id and returns the first matching index,
		/// or -1.
		/// </summary>
		public int GetIndexForUpgrade(TankColorDefinition item)
		{
			for (int i = 0; i < m_TankUpgrades.Length; i++)
			{
				if (m_TankUpgrades[i].id == item.id)
				{
					return i;
				}
			}
			
			return -1;
		}

		/// <summary>
		/// Builds a new list on each call, filled with boxed copies of the structs in array order.
		/// </summary>
		public List<ICustomizationItems> GetUpgradesInterface()
		{
			List<ICustomizationItems> tmpList = new List<ICustomizationItems>();
			int size = m_TankUpgrades.Length;
			for (int i = 0; i < size; i++)
			{
				tmpList.Add(m_TankUpgrades[i]);
			}

			return tmpList;
		}

		public int GetNumberOfDefinitions()
		{
			return m_TankUpgrades.Length;
		}
	}
}
