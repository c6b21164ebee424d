using UnityEngine;

/// <summary>
/// A currency's look; its balance is the saved int "Cur_&lt;Type&gt;".
/// </summary>
public class Currency : ScriptableObject
{
    public CurrencyType Type;
    public Sprite Icon;
    public Sprite BigIcon;
    public Color Color;

    public int Value
    {
        get { return SavedData.Instance.GetInt("Cur_" + Type); }
        set { SavedData.Instance.SetInt("Cur_" + Type, value); }
    }

    public void SpendValue(int value)
    {
        Value -= value;
    }

    /// <summary>
    /// The localization term of its name.
    /// </summary>
    public override string ToString()
    {
        return "Currency/" + Type;
    }
}
