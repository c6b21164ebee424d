/*
 * Serializable description of one item characteristic, set in the inspector: an id, whether the UI
 * shows it, its value and maximum possible value, and a value type that
 * CharactiristicFieldValueTypeMethods turns into a display multiplier and symbol.
 */
using System;
using UnityEngine;

[Serializable]
public class CharactiristicField
{
    [SerializeField]
    private string mId;
    [SerializeField]
    private bool mShowUI;
    [SerializeField]
    private float mValue;
    [SerializeField]
    private float mMaxPossibleValue;
    [SerializeField]
    private CharactiristicFieldValueType mValueType;

    public bool GetShowUI()
    {
        return mShowUI;
    }

    public string GetId()
    {
        return mId;
    }

    public float GetValue()
    {
        return mValue;
    }

    public CharactiristicFieldValueType GetValueType()
    {
        return mValueType;
    }

    public float GetMaxPossibleValue()
    {
        return mMaxPossibleValue;
    }
}
