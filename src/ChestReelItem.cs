/*
 * Fills one reel slot from a placement. It looks the product up in Chests by its name, then shows
 * the product's icon, the placement's "x"-prefixed count, and a background tinted by the product's
 * rarity colour.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One product on the chest reel.
/// </summary>
public class ChestReelItem : MonoBehaviour
{
    [SerializeField]
    private Image mIcon;
    [SerializeField]
    private Text mCount;
    [SerializeField]
    private Image mBackground;

    public void LoadItem(ChestProductPlacement placement)
    {
        ChestProduct product = Chests.Instance.GetChestProduct(placement.GetProductName());
        mIcon.sprite = product.GetIcon();
        mCount.text = placement.GetCountString();
        mBackground.color = ChestProductRarityMethods.GetColor(product.GetRarity());
    }
}
