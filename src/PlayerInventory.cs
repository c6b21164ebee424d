/// <summary>
/// Owned items: the count of each id is saved under "Inv_&lt;id&gt;".
/// </summary>
public class PlayerInventory
{
    public static readonly PlayerInventory instance = new PlayerInventory();

    public bool HaveItem(string id)
    {
        return GetCount(id) > 0;
    }

    public int GetCount(string id)
    {
        return SavedData.Instance.GetInt("Inv_" + id);
    }

    public void AddItem(string id, int count)
    {
        SavedData.Instance.SetInt("Inv_" + id, GetCount(id) + count);
    }
}
