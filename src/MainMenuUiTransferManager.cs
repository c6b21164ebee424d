using UnityEngine;

/// <summary>
/// Moves the main menu to a shop page: one page per currency, in CurrencyType order.
/// </summary>
public class MainMenuUiTransferManager : MonoBehaviour
{
    public static MainMenuUiTransferManager Instance;

    [SerializeField]
    private GameObject[] mCurrencyPages;

    private void Awake()
    {
        Instance = this;
    }

    public void TransferToCurrency(CurrencyType type)
    {
        for (int i = 0; i < mCurrencyPages.Length; i++)
        {
            mCurrencyPages[i].SetActive(i == (int)type);
        }
    }
}
