/*
 * Defines turret shop items and a persistent singleton that holds them in a serialized array. Each
 * TankTurretDefinition reads its characteristics and upgrades from components on its turret
 * prefab, gets ownership from PlayerInventory and localized text from "Turrets/" keys, and is
 * unlockable when unowned and within the player's level. The library finds turrets by index or id
 * and can list them ordered by required level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tanks.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tanks.Data
{
    [Serializable]
    public struct TankTurretDefinition : ICustomizationItems
    {
        public string id;
        public Sprite icon;
        public TankTurret turretPrefab;
        public Rigidbody shell;
        public float minLaunchAngle;
        public float maxLaunchAngle;
		public ItemRarity rarity;
        public CurrencyOfferSerialize offer;
        public List<AudioClip> fireSounds;

        /// <summary>
        /// Components are looked up on the prefab on each call; HaveUpgrades is true only when the
        /// prefab carries an UpgradesHolder.
        /// </summary>
        public CharactiristicsHolder GetCharacteristicsHolder()
        {
            return turretPrefab.GetComponent<CharactiristicsHolder>();
        }

        public UpgradesHolder GetUpgradeHolder()
        {
            return turretPrefab.GetComponent<UpgradesHolder>();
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
            return RewardType.Turret;
        }

        public ItemRarity GetRarity()
        {
            return rarity;
        }

        public string GetLocalizedName()
        {
            return I2.Loc.ScriptLocalization.Get("Turrets/" + GetId()).Trim();
        }

        public string GetLocalizedDescription()
        {
            return I2.Loc.ScriptLocalization.Get("Turrets/" + GetId() + "Description").Trim();
        }

        public GameObject GetObject()
        {
            return turretPrefab.gameObject;
        }
        
        public int GetBuyIncrementValue()
        {
            return 1;
        }
        
        /// <summary>
        /// This is 0 without an offer, otherwise the offer's level magnitude; GetTurretsInterface
        /// sorts on this value.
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
        /// For example, a required level of 4 passes at player level 4 or more, provided the turret
        /// is not owned.
        /// </summary>
        public bool CanBeUnlocked()
        {
            return !IsBuyed() && !(GetRequiredLevel() > ShopUtilities.GetPlayerLevel());
        }
    }

		public class TankTurretLibrary : PersistentSingleton<TankTurretLibrary>
	{
		[SerializeField]
		private TankTurretDefinition[] m_TankTurrets;

		private List<TankTurretDefinition> m_TempList = new List<TankTurretDefinition>();
		
		protected override void Awake()
		{
			base.Awake();

			if (m_TankTurrets.Length == 0)
			{
				Debug.Log("<color=red>WARNING: No tank decorations have been defined in the Decorations Library!</color>");
			}
		}

		public TankTurretDefinition GetTurretForIndex(int index)
		{
			// The check only logs when index >= Length; negative or too-large indexes still throw
			// on the access below.
			if (index >= m_TankTurrets.Length)
			{
				Debug.Log("<color=red>WARNING: Requested index exceeds Decorations Library bounds!</color>");
			}

			return m_TankTurrets[index];
		}
		
		public ICustomizationItems GetTurretById(string id)
		{
			ICustomizationItems items = null;
			for (int i = 0; i < m_TankTurrets.Length; i++)
			{
				ICustomizationItems itemI = m_TankTurrets[i];
				if (itemI.GetId() == id)
				{
					items = itemI;
					break;
				}
			}
			
			return items;
		}

		/// <summary>
		/// Matches on id rather than on the whole struct, and returns -1 if no turret has that id.
		/// </summary>
		public int GetIndexForTurret(TankTurretDefinition item)
		{
			for (int i = 0; i < m_TankTurrets.Length; i++)
			{
				if (m_TankTurrets[i].id == item.id)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Sorting is on by default, and OrderBy is stable, so turrets with equal required levels
		/// keep array order; for example, levels 3, 0, 3 for A, B, C yield B, A, C.
		/// </summary>
		public List<ICustomizationItems> GetTurretsInterface(bool sorted = true)
		{
			List<ICustomizationItems> tmpList = new List<ICustomizationItems>();
			int size = m_TankTurrets.Length;
			for (int i = 0; i < size; i++)
			{
				tmpList.Add(m_TankTurrets[i]);
			}

			if (sorted)
			{
				tmpList = tmpList.OrderBy(x => x.GetRequiredLevel()).ToList();
			}
			
			return tmpList;
		}

		public int GetNumberOfDefinitions()
		{
			return m_TankTurrets.Length;
		}
	}
}
