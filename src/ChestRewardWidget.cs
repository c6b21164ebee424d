/*
 * Shows a single won product. LoadItem fills the icon, upper-cased name, count text and rarity
 * colour from the product found through Chests, and hides the compensation panel. ShowCompensation
 * can then reveal that panel with the first cost of a compensation offer. Appear and Disappear
 * only fire animator triggers, and OnDissapearCompleted turns the whole object off.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestRewardWidget : MonoBehaviour
{
    [SerializeField]
    private Image mIcon;
    [SerializeField]
    private Text mName;
    [SerializeField]
    private Text mDescription;
    [SerializeField]
    private Image mBackground;
    [SerializeField]
    private RectTransform mCompensation;
    [SerializeField]
    private Image mCompensationIcon;
    [SerializeField]
    private Text mCompenstationValue;
    private ChestProductPlacement mProductPlacement;
    private ChestProduct mProduct;
    private Animator mAnimator;
    private Animator Animator
    {
        // Looked up on this object on first use and cached afterwards.
        get
        {
            if(mAnimator == null)
            {
                mAnimator = GetComponent<Animator>();
            }
            return mAnimator;
        }
    }

    public void LoadItem(ChestProductPlacement product)
    {
        mProductPlacement = product;
        // GetChestProduct returns null for an unknown name, so the placement's product name must
        // exist in Chests.
        mProduct = Chests.Instance.GetChestProduct(product.GetProductName());
        mIcon.sprite = mProduct.GetIcon();
        mName.text = mProduct.GetLocalizedName().ToUpper();
        mDescription.text = product.GetCountString();
        mBackground.color = ChestProductRarityMethods.GetColor(mProduct.GetRarity());
        HideCompensation();
    }

    public void HideCompensation()
    {
        mCompensation.gameObject.SetActive(false);
    }

    public void ShowCompensation(CurrencyOfferSerialize compenstaion)
    {
        CurrencyBehaviour currencyBehaviour = CurrencyBehaviour.Instance;
        // Since all currencies are cloned from the ScriptalbeObject Currency, all Currencies should be fetched from CurrencyBehaviour
        CurrencyCost cost = compenstaion.GetCosts()[0];
        Currency currency = currencyBehaviour.GetCurency(cost.Type);

        mCompensation.gameObject.SetActive(true);
        mCompensationIcon.sprite = currency.BigIcon;
        // The amount is wrapped in the currency's own colour.
        mCompenstationValue.text = "<color=" + Utilities.ColorToHex(currency.Color) + ">" + StringUtils.GetFormatedInt(cost.Cost) +"</color>";
    }

    public void Appear()
    {
        Animator.SetTrigger("Appear");
    }

    public void Disappear()
    {
        Animator.SetTrigger("Disappear");
    }

    public void OnDissapearCompleted()
    {
        gameObject.SetActive(false);
    }

    public void OnButtonTriggered()
    {
        // The widget's button only starts the hide animation; OnDissapearCompleted is what
        // deactivates the object.
        Disappear();
    }
}
