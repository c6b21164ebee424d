/*
 * Holds the Unity-serialized configuration of one chest type, together with the rules for when it
 * can be opened. Daily and ad chests use a timestamp saved under a key built from the chest name.
 * SetTimeStamp writes it when the chest is opened, and GetRemainedTime reads it to compute the
 * wait left. Bonus chests instead need the shared bonus to reach its maximum. Accessors expose the
 * price, products, icon and flags to the reel and to Chests.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using Tanks.Data;
using Tanks.Utilities;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class ChestReference
{
    [SerializeField]
    [Header("Name of the chest")]
    private string mName;
    [SerializeField]
    [Header("Sell type options")]
    private ChestSellType mSellType;
    [SerializeField]
    [Header("Rarity options")]
    private ChestRarity mRarity;
    [Header("Change the price")]
    [SerializeField]
    private CurrencyOfferSerialize mPrice;
    [Header("Other options")]
    private Sprite mIcon;
    [SerializeField]
    private AudioClip mOpenSound;

    [SerializeField]
    private List<ChestProductPlacement> mProducts;

    [SerializeField]
    [Header("Bonus for EPIC chest")]
    private ObscuredInt mBonusValue = 100;
    public ObscuredBool mSpendBonus = false;

    [SerializeField]
    [Header("Can respin or not")]
    private ObscuredBool mEnableRespin = true;
    [SerializeField]
    [Header("Can X10 SPIN or not")]
    private ObscuredBool mEnableX10Spin = true;

    /// <summary>
    /// Wait between openings: 4 hours for timed chests in general, 20 minutes for ad chests.
    /// </summary>
    public static readonly TimeSpan sTimeToWait = new TimeSpan(4, 0, 0);
    public static readonly TimeSpan sTimeToWaitAds = new TimeSpan(0, 20, 0);

    public void SetTimeStamp()
    {
        SavedData.Instance.SetDateTime(SaveKeys.GetChestsLastOpenKey() + GetName(), UnbiasedTime.Instance.Now());
    }

    public DateTime GetTimeStamp()
    {
        return SavedData.Instance.GetDateTime(SaveKeys.GetChestsLastOpenKey() + GetName());
    }

    public TimeSpan GetSellTime()
    {
        if (mSellType == ChestSellType.Ads)
        {
            return sTimeToWaitAds;
        }
        return sTimeToWait;
    }

    public TimeSpan GetRemainedTime()
    {
        // Elapsed time is measured with UnbiasedTime against the saved stamp. If more than the
        // sell time has passed, the chest is ready. A stamp in the future makes the remainder
        // exceed the sell time, so the stamp is reset to now and the full wait returned. Example:
        // a 4-hour chest stamped 5 hours ahead gives elapsed -5 h and remainder 9 h, so it returns
        // 4 h.
        TimeSpan total = UnbiasedTime.Instance.Now() - GetTimeStamp();
        if (total > GetSellTime())
        {
            return TimeSpan.Zero;
        }
        TimeSpan remained = GetSellTime() - total;
        if (remained > GetSellTime())
        {
            SetTimeStamp();
            remained = GetSellTime();
        }
        return remained;
    }

    public bool PossibleToOpenNow()
    {
        // Daily and ad chests open when no time remains, including when exactly the sell time has
        // elapsed. Sell types other than Bonus are always openable.
        if (mSellType == ChestSellType.Dialy || mSellType == ChestSellType.Ads)
        {
            TimeSpan remainedTime = GetRemainedTime();
            bool possibleToOpen = remainedTime <= TimeSpan.Zero;
            return possibleToOpen;
        }
        else if (mSellType == ChestSellType.Bonus)
        {
            // Bonus chests unlock at ChestBonus.MAX_BONUS points, the same threshold at which Chests
            // stops adding bonus.
            if (ChestBonus.Bonus() < ChestBonus.MAX_BONUS)
            {
                return false;
            }
        }
        return true;
    }

    public Sprite GetIcon()
    {
        if (mIcon == null)
        {
            mIcon = Resources.Load<Sprite>("Chests/" + mName);
        }
        return mIcon;
    }

    public string GetName()
    {
        return mName;
    }

    public string GetDescription()
    {
        return ScriptLocalization.Get(GetName() + "Desc");
    }

    public CurrencyOfferSerialize GetPrice()
    {
        return mPrice;
    }

    public int GetBonusValue()
    {
        return mBonusValue;
    }

    public AudioClip GetOpenSound()
    {
        return mOpenSound;
    }

    public List<ChestProductPlacement> GetProducts()
    {
        return mProducts;
    }

    public ChestRarity GetRatiry()
    {
        return mRarity;
    }

    public ChestSellType GetSellType()
    {
        return mSellType;
    }

    public bool EnableRespin()
    {
        return mEnableRespin;
    }

    public bool EnableSpendBonus()
    {
        return mSpendBonus;
    }

    public bool EnableX10Spin()
    {
        return mEnableX10Spin;
    }
}
