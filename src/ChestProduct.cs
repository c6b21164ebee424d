using System;
using UnityEngine;
using I2.Loc;

/// <summary>
/// A prize of the chest reels. Tank, turret, colour and item prizes are named by their item id.
/// </summary>
[Serializable]
public class ChestProduct
{
    [SerializeField]
    private string mName;
    [SerializeField]
    private ChestProductType mType;
    [SerializeField]
    private ItemRarity mRarity;
    [SerializeField]
    private AudioClip mEarnSound;
    [SerializeField]
    private CurrencyOfferSerialize mCompensation;
    private Sprite mIcon;

    public string GetName()
    {
        return mName;
    }

    public ChestProductType GetProductType()
    {
        return mType;
    }

    public ItemRarity GetRarity()
    {
        return mRarity;
    }

    public AudioClip GetEarnSound()
    {
        return mEarnSound;
    }

    public bool HaveCompenstaion()
    {
        return mCompensation != null;
    }

    /// <summary>
    /// Paid instead of the prize when it is already owned.
    /// </summary>
    public CurrencyOfferSerialize GetCompensation()
    {
        return mCompensation;
    }

    public Sprite GetIcon()
    {
        if (mIcon == null)
        {
            // Loaded lazily from Resources/ChestProducts/<name> and cached.
            mIcon = Resources.Load<Sprite>("ChestProducts/" + mName);
        }
        return mIcon;
    }

    public string GetLocalizedName()
    {
        return ScriptLocalization.Get("Products/" + mName);
    }
}
