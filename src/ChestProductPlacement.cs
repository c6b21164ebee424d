using System;
using UnityEngine;

/// <summary>
/// A product on a chest's reel: how many of it are won and the chance of drawing it.
/// </summary>
[Serializable]
public class ChestProductPlacement
{
    [SerializeField]
    private string mProductName;
    [SerializeField]
    private int mCount = 1;
    [SerializeField]
    private float mChance;

    public string GetProductName()
    {
        return mProductName;
    }

    public int GetCount()
    {
        return mCount;
    }

    public float GetChance()
    {
        return mChance;
    }

    public string GetCountString()
    {
        return "x" + StringUtils.GetFormatedInt(mCount);
    }
}
