/*
 * Fills a scrollable list with one row per prize of a multi-spin. LoadWin first destroys the rows
 * of the previous call, then clones the row template under mContent for each product. A row whose
 * earnings flag is false also shows the compensation of that product from Chests. products and
 * earnings are parallel lists, so earnings needs at least as many entries as products.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prizes of a multi-spin, one row each; a prize not earned shows its compensation.
/// </summary>
public class ChestMultiWinWindow : MonoBehaviour
{
    [SerializeField]
    private RectTransform mContent;
    [SerializeField]
    private ChestRewardWidget mRowReference;

    private List<ChestRewardWidget> mRows = new List<ChestRewardWidget>();

    public void LoadWin(List<ChestProductPlacement> products, List<bool> earnings)
    {
        foreach (ChestRewardWidget row in mRows)
        {
            // Unity's Destroy removes the old rows at the end of the frame, and the list is
            // cleared now, so only the new rows are tracked.
            Destroy(row.gameObject);
        }
        mRows.Clear();
        for (int i = 0; i < products.Count; i++)
        {
            ChestRewardWidget row = Instantiate(mRowReference, mContent);
            row.LoadItem(products[i]);
            if (!earnings[i])
            {
                row.ShowCompensation(Chests.Instance.GetChestProduct(products[i].GetProductName()).GetCompensation());
            }
            // Clones are activated explicitly, so the template can stay inactive.
            row.gameObject.SetActive(true);
            mRows.Add(row);
        }
    }

    public void OnCloseButtonTriggered()
    {
        gameObject.SetActive(false);
    }
}
