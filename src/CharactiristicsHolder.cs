using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The characteristics an item's prefab shows.
/// </summary>
public class CharactiristicsHolder : MonoBehaviour
{
    [SerializeField]
    private List<CharactiristicField> mFields;

    public List<CharactiristicField> GetAllFields()
    {
        return mFields;
    }
}
