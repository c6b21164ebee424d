using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop's premium packages: mPackages[i] holds the currencies of the package whose SKU is mPackageIds[i].
/// </summary>
public class MainMenuUiPackagesBehaviour : MonoBehaviour
{
    public static MainMenuUiPackagesBehaviour instance;

    [SerializeField]
    private List<string> mPackageIds;
    [SerializeField]
    private List<CurrencyOfferSerialize> mPackages;

    void Awake()
    {
        instance = this;
    }

    public CurrencyOfferSerialize GetPackageById(string id)
    {
        return mPackages[mPackageIds.IndexOf(id)];
    }
}
