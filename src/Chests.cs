/*
 * Central registry for chest data. It holds the product and chest lists, looks them up by name,
 * records chest openings against the shared bonus, and grants won products. Instance creates the
 * object from the Chests prefab in Resources on first access and keeps it across scene loads, and
 * any later copy destroys itself in Awake. EarnChestProductPlacement grants a product through
 * ShopUtilities. For a tank, turret or colour already owned, it pays the compensation currency
 * instead and returns false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Tanks.Data;
using Tanks.Audio;
using Tanks.Utilities;
using CodeStage.AntiCheat.ObscuredTypes;

public class Chests : MonoBehaviour
{
    private static Chests sInstance;
    public const string EPIC_CHEST = "ChestEpic";

    [Header("All products for chest reels you can find here")]
    [SerializeField]
    private List<ChestProduct> mProducts;
    [Header("All chest types and create one you can here")]
    [SerializeField]
    private List<ChestReference> mChests;
    [SerializeField]
    private AudioClip EarnEpicChestSound;

    public static Chests Instance
    {
        get
        {
            // If the prefab is active, its Awake registers the copy during Instantiate, and
            // SetInstance then sets the same values again.
            if (sInstance == null)
            {
                Chests prefab = Resources.Load<Chests>("Chests");
                sInstance = Instantiate(prefab);
                SetInstance(sInstance);
            }
            return sInstance;
        }
    }

    void Awake()
    {
        if (sInstance == null)
        {
            SetInstance(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    static void SetInstance(Chests chests)
    {
        sInstance = chests;
        sInstance.name = "Chests";
        DontDestroyOnLoad(sInstance.gameObject);
    }

    public ChestReference GetChestReference(string chestName)
    {
        // Linear search by name that returns null when nothing matches. The first match wins when
        // names repeat.
        foreach (ChestReference chest in mChests)
        {
            if (chest.GetName() == chestName)
            {
                return chest;
            }
        }
        return null;
    }

    public ChestProduct GetChestProduct(string productName)
    {
        foreach (ChestProduct product in mProducts)
        {
            if (product.GetName() == productName)
            {
                return product;
            }
        }
        return null;
    }

    public void OnChestOpened(string chestName, int count = 1)
    {
        // Stamps the opening time, then either clears the bonus for chests that spend it or adds
        // bonus value times count. For example, a value of 100 with count 10 adds 1000 in one
        // EarnBonus call. The epic sound plays when EarnBonus reports the maximum was reached.
        ChestReference chestReference = GetChestReference(chestName);
        chestReference.SetTimeStamp();
        if (chestReference.EnableSpendBonus())
        {
            SpendBonus();
        }
        else
        {
            int bonus = ChestBonus.Bonus();
            // No points are added at or above ChestBonus.MAX_BONUS.
            if (bonus >= ChestBonus.MAX_BONUS)
            {
                return;
            }
            bool isMaxed = ChestBonus.EarnBonus(chestReference.GetBonusValue() * count);
            if (isMaxed)
            {
                UIAudioManager.Instance.PlayButtonEffect(EarnEpicChestSound);
            }
        }
    }

    public void SpendBonus()
    {
        ChestBonus.Clear();
    }

    public bool CheckForAlreadyAquired(ChestProduct product)
    {
        bool result = false;
        // Only tanks, turrets and colours can already be owned. Every other type reports false, so
        // currency and item rewards are always granted.
        switch (product.GetProductType())
        {
            case ChestProductType.Tank:
                result = TankLibrary.Instance.GetTankById(product.GetName()).IsBuyed();
                break;
            case ChestProductType.Turret:
                result = TankTurretLibrary.Instance.GetTurretById(product.GetName()).IsBuyed();
                break;
            case ChestProductType.Color:
                result = TankColorLibrary.Instance.GetColorById(product.GetName()).IsBuyed();
                break;
        }
        return result;
    }

    public bool EarnChestProductPlacement(ChestProductPlacement placement, bool sound = true)
    {
        ChestProduct product = GetChestProduct(placement.GetProductName());
        // SpinCount passes false, so none of its ten picks plays an earn sound.
        if (sound)
        {
            AudioClip earnSound = product.GetEarnSound();
            if (earnSound != null)
            {
                UIAudioManager.Instance.PlayButtonEffect(earnSound, 0.4F);
            }
        }
        if (CheckForAlreadyAquired(product))
        {
            // Compensation is the first cost of the product's offer. The false result tells
            // callers the product itself was not given.
            if (product.HaveCompenstaion())
            {
                CurrencyOfferSerialize compenstaion = product.GetCompensation();
                CurrencyCost cost = compenstaion.GetCosts()[0];
                ObscuredInt value = cost.Cost;
                CurrencyBehaviour.Instance.AddCurrency(cost.Type, value);
            }
            return false;
        }
        // Currency rewards use the placement's count, while tanks, turrets, colours and
        // consumables give one of the named product. PremiumAccount and unknown types only log an
        // error, yet the method still returns true.
        switch (product.GetProductType())
        {
            case ChestProductType.Gold:
                ShopUtilities.AddReward(RewardType.Hard, string.Empty, placement.GetCount(), false);
                break;
            case ChestProductType.Money:
                ShopUtilities.AddReward(RewardType.Soft, string.Empty, placement.GetCount(), false);
                break;
            case ChestProductType.Platinum:
                ShopUtilities.AddReward(RewardType.Platinum, string.Empty, placement.GetCount(), false);
                break;
            case ChestProductType.Tank:
                ShopUtilities.AddReward(RewardType.Tank, product.GetName(), 1, false);
                break;
            case ChestProductType.Turret:
                ShopUtilities.AddReward(RewardType.Turret, product.GetName(), 1, false);
                break;
            case ChestProductType.Color:
                ShopUtilities.AddReward(RewardType.Color, product.GetName(), 1, false);
                break;
            case ChestProductType.PremiumAccount:
                Debug.LogError("Premium account");
                break;
            case ChestProductType.Items:
                ShopUtilities.AddReward(RewardType.Consumable, product.GetName(), 1, false);
                break;
            default:
                Debug.LogError("Unknown product type! " + product.GetProductType());
                break;
        }
        return true;
    }
}
